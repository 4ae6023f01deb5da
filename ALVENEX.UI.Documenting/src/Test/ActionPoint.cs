/*
 * Pairs a value with the process direction it applies to; the constructor sets both, and public
 * setters let callers change either later.
 */
using SelreFen.Application.Core; using ALVENEX.Documenting.Types;

namespace ALVENEX.UI.Documenting.Test
{
    public class ActionPoint
    {
        private TValue _actionValue;

        public TValue ActionValue
        {
            get { return _actionValue; }
            set { _actionValue = value; }
        }
        private ProcessDirection _direction;

        public ProcessDirection Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }
        /// <summary>
        /// With no parameterless constructor, every instance is created with both parts given.
        /// </summary>
        public ActionPoint(TValue actionValue, ProcessDirection direction) {
            this.ActionValue = actionValue;
            this.Direction = direction;
        }
    }
}
