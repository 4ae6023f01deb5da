namespace ALVENEX.Documenting.Types
{
    /// <summary>
    /// What a HART transmitter test checks: the analog output (mA), the digital process value (in the
    /// input unit), the process value in the output unit, or the percent of range.
    /// </summary>
    public enum HartProcessType
    {
        AO = 0,
        PV = 1,
        HartOutput = 2,
        Hart = 3
    }
}
