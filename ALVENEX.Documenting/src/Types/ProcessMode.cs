namespace ALVENEX.Documenting.Types
{
    /// <summary>
    /// How the test points of a process test are run: each point once where it stands, rising only,
    /// rising then falling, or falling only.
    /// </summary>
    public enum ProcessMode
    {
        Static = 0,
        Up = 1,
        UpDown = 2,
        Down = 3
    }
}
