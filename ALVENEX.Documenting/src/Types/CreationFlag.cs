namespace ALVENEX.Documenting.Types
{
    /// <summary>
    /// Where an instrument or a task was made: on the calibrator or sent by a remote program (SCPI).
    /// </summary>
    public enum CreationFlag
    {
        Local = 0,
        Remote = 1
    }
}
