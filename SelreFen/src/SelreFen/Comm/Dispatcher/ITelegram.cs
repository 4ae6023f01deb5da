namespace SelreFen.Comm.Dispatcher
{
    /// <summary>
    /// A request or response of a board protocol.
    /// </summary>
    public interface ITelegram
    {
        /// <summary>
        /// The complete frame as it goes on the wire.
        /// </summary>
        byte[] Telegram { get; }
    }
}
