namespace ALVENEX.Module.Electric.Enums
{
    /// <summary>What a switch channel reads: a dry contact, an NPN or PNP output, or a voltage.</summary>
    public enum SwitchCategory
    {
        Switch = 0,
        Switch_NPN = 1,
        Switch_PNP = 2,
        Switch_V = 3
    }
}
