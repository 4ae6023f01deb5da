namespace ALVENEX.Documenting.Types
{
    /// <summary>
    /// What an instrument input or output range measures.
    /// </summary>
    public enum IOType
    {
        Temperature = 0,
        Current = 1,
        Voltage = 2,
        Resistance = 3,
        Switch = 4
    }
}
