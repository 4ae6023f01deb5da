namespace ALVENEX.Documenting.Types
{
    /// <summary>
    /// The direction a test point is approached in: rising or falling set values.
    /// </summary>
    public enum ProcessDirection
    {
        UP = 0,
        DOWN = 1
    }
}
