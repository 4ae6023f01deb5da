using SelreFen.Application.Core;

namespace ALVENEX.Core.Module
{
    /// <summary>
    /// One change of a switch: its new state and the temperature read when it changed.
    /// </summary>
    public struct SwitchAction
    {
        public SwitchStatus Status;
        public TValue Value;
        public Unit Unit;

        public SwitchAction(SwitchStatus status)
            : this(status, TValue.Undefined, Unit.Empty)
        {
        }

        public SwitchAction(SwitchStatus status, TValue value, Unit unit)
        {
            Status = status;
            Value = value;
            Unit = unit;
        }

        public SwitchAction(SwitchStatus status, double value, int decimals, Unit unit)
            : this(status, new TValue(value, decimals), unit)
        {
        }
    }
}
