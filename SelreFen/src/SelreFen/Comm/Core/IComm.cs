namespace SelreFen.Comm.Core
{
    /// <summary>
    /// A byte channel to a device, used by the protocol dispatchers.
    /// </summary>
    public interface IComm
    {
        bool IsOpen { get; }

        /// <summary>
        /// Number of received bytes waiting to be read.
        /// </summary>
        int Available { get; }

        /// <summary>
        /// Opens the channel; true when it is open afterwards.
        /// </summary>
        bool Connect();

        void Close();

        byte ReadByte();

        int Read(byte[] buffer, int size);

        int Read(byte[] buffer, int offset, int size);

        void Write(byte[] buffer);

        void Write(byte[] buffer, int offset, int size);

        void DiscardInputBuffer();

        void DiscardOutputBuffer();
    }
}
