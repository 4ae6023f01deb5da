namespace ALVENEX.Documenting.Types
{
    /// <summary>
    /// A transmitter with an analog output only or one read over HART.
    /// </summary>
    public enum TransmitterType
    {
        Analog = 0,
        Hart = 1
    }
}
