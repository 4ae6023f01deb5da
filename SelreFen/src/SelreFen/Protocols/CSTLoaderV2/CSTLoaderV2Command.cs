/*
 * A loader request telegram. Its header bytes are master, slave, command and the block length, and
 * the base class's Frame turns them into the bytes sent.
 */
namespace SelreFen.Protocols.CSTLoaderV2
{
    /// <summary>
    /// A loader request, see <see cref="CSTLoaderV2Telegram"/> for the frame.
    /// </summary>
    public class CSTLoaderV2Command : CSTLoaderV2Telegram
    {
        public CSTLoaderV2Command(byte master, byte slave, byte command)
            : this(master, slave, command, null)
        {
        }

        public CSTLoaderV2Command(byte master, byte slave, byte command, byte[] block)
            : base(master, slave, command, block)
        {
        }

        public override byte[] Telegram
        {
            // The length goes high byte first: a 300-byte block gives 0x01 then 0x2C.
            get { return Frame(new byte[] { Master, Slave, Command, (byte)(Block.Length >> 8), (byte)Block.Length }); }
        }
    }
}
