using System.Collections.Generic;
using SelreFen.Comm.Dispatcher;
using SelreFen.CRC;

namespace SelreFen.Protocols.CSTLoaderV2
{
    /// <summary>
    /// A telegram of the CST loader protocol V2 (the boards' flash loader, master 0x81 to slave).
    ///
    /// Command frame (multi-byte fields big-endian):
    ///   0  2  header 55 AA (<see cref="HEADER"/>)
    ///   2  1  master address
    ///   3  1  slave address
    ///   4  1  command code (COMMAND_...)
    ///   5  2  N, length of the data block
    ///   7  2  CRC over bytes 0 .. 6
    ///   then, when N > 0: the N data bytes and a CRC over them
    /// Response frame:
    ///   0  2  header 55 AA
    ///   2  1  master address
    ///   3  1  slave address
    ///   4  1  command code of the request minus <see cref="RESPONSE_OFFSET"/> (0xF2 is answered by 0xD2)
    ///   5  2  N, length of the data block
    ///   7  1  status, <see cref="STATUS_OK"/> when carried out
    ///   8  2  CRC over bytes 0 .. 7
    ///   then, when N > 0: the N data bytes and a CRC over them
    /// Every CRC is <see cref="CRCCoding.BigEndianCoding"/> (CRC-16/CCITT-FALSE), high byte first.
    /// </summary>
    public abstract class CSTLoaderV2Telegram : ITelegram
    {
        public static readonly byte[] HEADER = new byte[] { 0x55, 0xAA };

        public const byte COMMAND_DEV_SOFT_RESET = 0xF0;
        public const byte COMMAND_GET_DOWNLOAD_PARAM = 0xF1;
        public const byte COMMAND_GET_LOADER_VERSION = 0xF2;
        public const byte COMMAND_GET_FIRMWARE_VERSION = 0xF3;
        public const byte COMMAND_CALC_FW_CHECKSUM = 0xF4;
        public const byte COMMAND_CHANGE_BAUDRATE = 0xF5;
        public const byte COMMAND_ERASE_FLASH = 0xF6;
        public const byte COMMAND_DOWNLOAD_DATA = 0xF7;
        public const byte COMMAND_COMPLETE = 0xF8;
        public const byte COMMAND_EXIT_LOADER = 0xF9;

        public const byte RESPONSE_OFFSET = 0x20;
        public const byte STATUS_OK = 0x21;

        protected CSTLoaderV2Telegram(byte master, byte slave, byte command, byte[] block)
        {
            Master = master;
            Slave = slave;
            Command = command;
            Block = block ?? new byte[0];
        }

        public byte Master { get; private set; }

        public byte Slave { get; private set; }

        public byte Command { get; private set; }

        public byte[] Block { get; private set; }

        public abstract byte[] Telegram { get; }

        /// <summary>
        /// Header, the given fields, the header CRC, then the block and its CRC when there is one.
        /// </summary>
        protected byte[] Frame(byte[] fields)
        {
            CRCEntity crc = new CRCEntity(CRCCoding.BigEndianCoding);
            List<byte> frame = new List<byte>(HEADER);
            frame.AddRange(fields);
            uint sum = crc.Sum(frame);
            frame.Add((byte)(sum >> 8));
            frame.Add((byte)sum);
            if (Block.Length > 0)
            {
                frame.AddRange(Block);
                sum = crc.Sum(Block);
                frame.Add((byte)(sum >> 8));
                frame.Add((byte)sum);
            }
            return frame.ToArray();
        }
    }
}
