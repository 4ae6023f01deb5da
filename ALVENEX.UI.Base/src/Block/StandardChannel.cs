namespace ALVENEX.UI.Base.Block
{
    /// <summary>
    /// The electrical channel that measures the standard; the order is that of the CH1/CH2 options.
    /// </summary>
    public enum StandardChannel
    {
        CH1,
        CH2
    }
}
