namespace ALVENEX.Documenting.Types
{
    /// <summary>
    /// What a HART transmitter test checks: the analog output or the digital process value.
    /// </summary>
    public enum HartProcessType
    {
        AO = 0,
        PV = 1
    }
}
