namespace ALVENEX.Documenting.Types
{
    /// <summary>
    /// How a switch under test acts: it switches back by itself (Absolute) or must be reset.
    /// </summary>
    public enum SwitchType
    {
        Absolute = 0,
        Reset = 1
    }
}
