/*
 * Holds one action value together with the process direction it was taken in. The constructor sets
 * both through properties that store whatever they are given, and both can be replaced later.
 */
using ALVENEX.Core.Module;
using ALVENEX.Documenting.Types;
using ALVENEX.Core;
using SelreFen.Application.Core;

using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Runtime;

namespace ALVENEX.UI.Documenting.Test
{
    /// <summary>
    /// A measured action value paired with the process direction in which it was taken.
    /// </summary>
    public class ActionPoints
    {

        private TValue _actionValue;
        public TValue ActionValue
        {
            get
            {
                return _actionValue;
            }
            set
            {
                _actionValue = value;
            }
        }
        private ProcessDirection _direction;
        public ProcessDirection Direction
        {
            get
            {
                return _direction;
            }
            set
            {
                _direction = value;
            }
        }

        /// <summary>
        /// Neither argument is checked; both are stored as given.
        /// </summary>
        public ActionPoints(TValue actionValue, ProcessDirection direction)
        {
            ActionValue = actionValue;
            Direction = direction;
        }
    }
}
