namespace ALVENEX.Module.Electric.Enums
{
    /// <summary>The channel group of the electrical board: channel A, channel B, the reference input.</summary>
    public enum ChannelGroup
    {
        CHA = 0,
        CHB = 1,
        CHRef = 2
    }
}
