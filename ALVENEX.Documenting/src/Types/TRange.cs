/*
 * Describes an instrument range and converts it to and from the stored DIRange. Span and ToString
 * are derived from Lrv and Urv, and UnitText makes a missing unit print as nothing. Converting to
 * DIRange records the unit's kind so that converting back can rebuild the unit: textual units are
 * rebuilt from their name, and all other units are looked up by id.
 */
using SelreFen.Application.Core;
using ALVENEX.Documenting.Serialization;

namespace ALVENEX.Documenting.Types
{
    /// <summary>
    /// The input or output range of an instrument: lower and upper range values in a unit, shown
    /// with Decimals; stored as a DIRange.
    /// </summary>
    public class TRange
    {
        private IOType _type;
        private double _lrv;
        private double _urv;
        private int _decimals;
        private int _digits;
        private double _resolution;
        private Unit _unit;

        public IOType Type { get { return _type; } set { _type = value; } }
        public double Lrv { get { return _lrv; } set { _lrv = value; } }
        public double Urv { get { return _urv; } set { _urv = value; } }
        public int Decimals { get { return _decimals; } set { _decimals = value; } }
        public int Digits { get { return _digits; } set { _digits = value; } }
        public double Resolution { get { return _resolution; } set { _resolution = value; } }
        public Unit Unit { get { return _unit; } set { _unit = value; } }

        public double Span
        {
            // Urv minus Lrv, so 4 to 20 gives 16. A range whose Urv is below its Lrv gives a
            // negative span, which the transfer functions divide by.
            get { return Urv - Lrv; }
        }

        public string UnitText
        {
            get { return Unit == null ? string.Empty : Unit.Name; }
        }

        /// <summary>
        /// The range as the task screens show it, e.g. "(4~20)mA".
        /// </summary>
        public override string ToString()
        {
            return string.Format("({0}~{1}){2}", Lrv, Urv, UnitText);
        }

        public TRange(IOType type, double lrv, double urv, int decimals, int digits, double resolution, Unit unit)
        {
            Type = type;
            Lrv = lrv;
            Urv = urv;
            Decimals = decimals;
            Digits = digits;
            Resolution = resolution;
            Unit = unit;
        }

        public static implicit operator DIRange(TRange range)
        {
            if (range == null)
                return null;
            // A null unit is stored as Unit.Empty, so the DIUnit below is always built.
            Unit unit = range.Unit ?? Unit.Empty;
            // The kind follows the unit's runtime type, checked in this order. Any other Unit
            // subclass is stored with the Empty kind and is later looked up by id.
            DIUnitType unitType = unit is TemperatureUnit ? DIUnitType.Temperature
                : unit is ElectricUnit ? DIUnitType.Electric
                : unit is TextualUnit ? DIUnitType.Textual : DIUnitType.Empty;
            return new DIRange(range.Type, range.Lrv, range.Urv, range.Decimals, range.Digits, range.Resolution,
                new DIUnit(unit.Id, unit.Name, unit.Name, unit.Name, unitType, unit.IsCustomized, 0, 0));
        }

        public static implicit operator TRange(DIRange range)
        {
            if (range == null)
                return null;
            Unit unit = Unit.Empty;
            if (range.Unit != null)
            {
                // Textual units are rebuilt from the stored name. Any other kind is looked up by
                // id, and an id that Units does not know gives Unit.Empty, as does a null stored
                // unit.
                if (range.Unit.UnitType == DIUnitType.Textual)
                    unit = new TextualUnit(range.Unit.Name);
                else
                    unit = Units.GetUnitById(range.Unit.Id) ?? Unit.Empty;
            }
            return new TRange(range.Type, range.Lrv, range.Urv, range.Decimals, range.Digits, range.Resolution, unit);
        }
    }
}
