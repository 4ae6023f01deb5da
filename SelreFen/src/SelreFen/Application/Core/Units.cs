using System;
using System.Collections.Generic;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// The table of the units that exist, by Id and by Name, and conversion between them.
    /// </summary>
    public static class Units
    {
        private static readonly Dictionary<int, Unit> byId = new Dictionary<int, Unit>();

        internal static void Register(Unit unit)
        {
            // Textual units are made on the fly with one shared Id; only the declared units are listed.
            if (unit is TextualUnit)
                return;
            lock (byId)
            {
                if (!byId.ContainsKey(unit.Id))
                    byId.Add(unit.Id, unit);
            }
        }

        private static void EnsureDeclared()
        {
            // Touching the classes runs their static initializers, which register their units.
            if (TemperatureUnit.C == null || ElectricUnit.mA == null || Unit.Empty == null)
                return;
        }

        /// <summary>
        /// The unit with this Id, or null when there is none.
        /// </summary>
        public static Unit GetUnitById(int id)
        {
            EnsureDeclared();
            Unit unit;
            lock (byId)
            {
                return byId.TryGetValue(id, out unit) ? unit : null;
            }
        }

        /// <summary>
        /// The unit with this Name, or null when there is none.
        /// </summary>
        public static Unit GetUnitByName(string name)
        {
            EnsureDeclared();
            lock (byId)
            {
                foreach (Unit unit in byId.Values)
                {
                    if (unit.Name == name)
                        return unit;
                }
            }
            return null;
        }

        /// <summary>
        /// Temperatures convert through Celsius (212 ℉ gives 100 ℃), electric units of one quantity
        /// by their factors (1.5 V gives 1500 mV). Any other pair, or a null unit, leaves the value
        /// as it is.
        /// </summary>
        public static double Convert(double value, Unit from, Unit to)
        {
            if (from == null || to == null || from.Id == to.Id)
                return value;
            TemperatureUnit tFrom = from as TemperatureUnit;
            TemperatureUnit tTo = to as TemperatureUnit;
            if (tFrom != null && tTo != null)
                return tTo.ConvertFromCelsius(tFrom.ConvertToCelsius(value));
            ElectricUnit eFrom = from as ElectricUnit;
            ElectricUnit eTo = to as ElectricUnit;
            if (eFrom != null && eTo != null && eFrom.Quantity == eTo.Quantity)
                return value * eFrom.Factor / eTo.Factor;
            return value;
        }

        public static float Convert(float value, Unit from, Unit to)
        {
            return (float)Convert((double)value, from, to);
        }
    }
}
