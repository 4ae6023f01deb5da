namespace ALVENEX.Documenting.Types
{
    /// <summary>
    /// How a tolerance is given: relative to the span, relative to the reading, or as an absolute value.
    /// </summary>
    public enum ErrorType
    {
        RELATIVETOSPAN = 0,
        RELATIVETOREADING = 1,
        ABSOLUTE = 2
    }
}
