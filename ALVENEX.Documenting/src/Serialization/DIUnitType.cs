namespace ALVENEX.Documenting.Serialization
{
    /// <summary>
    /// The kind of a stored unit, telling how to find it again when an instrument is loaded.
    /// </summary>
    public enum DIUnitType
    {
        Empty = 0,
        Temperature = 1,
        Electric = 2,
        Textual = 3
    }
}
