namespace ALVENEX.Documenting.Types
{
    /// <summary>
    /// The number of wires an RTD is connected with.
    /// </summary>
    public enum Wire
    {
        Two = 2,
        Three = 3,
        Four = 4
    }
}
