namespace ALVENEX.Documenting.Types
{
    /// <summary>
    /// How the test points of a process test are run: each point once where it stands, rising only,
    /// or rising then falling.
    /// </summary>
    public enum ProcessMode
    {
        Static = 0,
        Up = 1,
        UpDown = 2
    }
}
