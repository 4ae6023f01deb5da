/*
 * Defines the fixed set of electric units, each pairing an Id and display Name with a quantity
 * letter and a factor to the base unit of that quantity.
 */
using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// An electric unit: a quantity (current, voltage, resistance) and its factor to the base unit.
    /// </summary>
    public class ElectricUnit : Unit
    {
        public static readonly ElectricUnit mA = new ElectricUnit(1211, "mA", 'A', 0.001);
        public static readonly ElectricUnit V = new ElectricUnit(1240, "V", 'V', 1);
        public static readonly ElectricUnit mV = new ElectricUnit(1243, "mV", 'V', 0.001);
        public static readonly ElectricUnit ohm = new ElectricUnit(1281, "Ω", 'R', 1);
        public static readonly ElectricUnit kohm = new ElectricUnit(1282, "kΩ", 'R', 1000);

        private readonly char _Quantity;
        /// <summary>
        /// Factor scales a value to the base unit: 2.2 kΩ × 1000 = 2200 Ω, and 2200 Ω back in kΩ is
        /// 2200 / 1000 = 2.2.
        /// </summary>
        private readonly double _Factor;

        private ElectricUnit(int id, string name, char quantity, double factor)
            : base(id, name)
        {
            _Quantity = quantity;
            _Factor = factor;
        }

        internal char Quantity
        {
            get { return _Quantity; }
        }

        internal double Factor
        {
            get { return _Factor; }
        }
    }
}
