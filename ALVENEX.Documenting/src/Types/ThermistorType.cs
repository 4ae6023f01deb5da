namespace ALVENEX.Documenting.Types
{
    /// <summary>
    /// The type of a thermistor instrument.
    /// </summary>
    public enum ThermistorType
    {
        PT100 = 0
    }
}
