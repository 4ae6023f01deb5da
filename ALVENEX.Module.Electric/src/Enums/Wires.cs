namespace ALVENEX.Module.Electric.Enums
{
    /// <summary>The wiring of a resistance sensor.</summary>
    public enum Wires
    {
        Two = 2,
        Three = 3,
        Four = 4
    }
}
