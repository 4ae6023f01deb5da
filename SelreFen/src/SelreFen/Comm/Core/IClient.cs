namespace SelreFen.Comm.Core
{
    /// <summary>
    /// A remote peer that sent a command (serial port, TCP, UDP, Bluetooth ...); replies go back
    /// through it.
    /// </summary>
    public interface IClient
    {
        /// <summary>
        /// Sends a text reply; the client appends its own terminator.
        /// </summary>
        void Send(string message);

        /// <summary>
        /// Sends raw bytes as they are.
        /// </summary>
        void Send(byte[] bytes);
    }
}
