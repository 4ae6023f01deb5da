namespace ALVENEX.Documenting.Types
{
    /// <summary>
    /// Whether the error of an instrument is taken on its input side or on its output side.
    /// </summary>
    public enum ErrorMode
    {
        Input = 0,
        Output = 1
    }
}
