namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// A unit suffix numeric parameters may carry: "5mv" is read as 5 * 1e-3 in the base unit "v".
    /// </summary>
    public class UnitInfo
    {
        public UnitInfo(UnitType type, string name, string baseUnit, double factor)
        {
            Type = type;
            Name = name;
            BaseUnit = baseUnit;
            Factor = factor;
        }

        public UnitType Type { get; private set; }

        /// <summary>
        /// The suffix as received (compared without case).
        /// </summary>
        public string Name { get; private set; }

        public string BaseUnit { get; private set; }

        /// <summary>
        /// Value in the base unit of one of this unit.
        /// </summary>
        public double Factor { get; private set; }
    }
}
