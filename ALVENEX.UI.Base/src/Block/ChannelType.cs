namespace ALVENEX.UI.Base.Block
{
    /// <summary>
    /// The kind of the standard's channel; the order is that of the RTD/TC options.
    /// </summary>
    public enum ChannelType
    {
        RTD,
        TC
    }
}
