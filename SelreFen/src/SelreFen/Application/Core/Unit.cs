using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// A unit of measure, known by its Id (as stored in profiles and databases) and its display Name.
    /// </summary>
    public class Unit
    {
        /// <summary>
        /// The unit of a value that has none (a switch state, an unused channel).
        /// </summary>
        public static readonly Unit Empty = new Unit(32767, string.Empty);

        private readonly int _Id;
        private readonly string _Name;
        private bool _Enabled = true;

        public Unit(int id, string name)
        {
            _Id = id;
            _Name = name;
            Units.Register(this);
        }

        public int Id
        {
            get { return _Id; }
        }

        public string Name
        {
            get { return _Name; }
        }

        /// <summary>
        /// Whether the unit can be picked where units are offered (ucUnit).
        /// </summary>
        public bool Enabled
        {
            get { return _Enabled; }
            set { _Enabled = value; }
        }

        /// <summary>
        /// A unit the user made (a TextualUnit) rather than one of the built-in units.
        /// </summary>
        public virtual bool IsCustomized
        {
            get { return false; }
        }

        /// <summary>
        /// Converts value from one unit to another; see Units.Convert.
        /// </summary>
        public static double Convert(double value, Unit from, Unit to)
        {
            return Units.Convert(value, from, to);
        }

        public override string ToString()
        {
            return _Name;
        }
    }
}
