namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// The quantity a unit suffix belongs to.
    /// </summary>
    public enum UnitType
    {
        Volt
    }
}
