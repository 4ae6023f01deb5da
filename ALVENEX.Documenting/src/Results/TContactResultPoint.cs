using SelreFen.Application.Core;
using ALVENEX.Core.Module;
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Serialization.DIResults;

namespace ALVENEX.Documenting.Results
{
    /// <summary>
    /// A recorded switch action: the state the contact went to and the temperature it did so at.
    /// </summary>
    public class TContactResultPoint : TResultPoint
    {
        private SwitchStatus _status;
        private TValue _actionValue = TValue.Undefined;

        public SwitchStatus SWState { get { return _status; } set { _status = value; } }
        public TValue ActionValue { get { return _actionValue; } set { _actionValue = value; } }

        public TContactResultPoint(TRunningPoint runningPoint, SwitchStatus status, TValue actionValue)
            : base(runningPoint)
        {
            SWState = status;
            ActionValue = actionValue;
        }

        public TContactResultPoint(DIContactResultPoint diResultPoint)
            : base(diResultPoint)
        {
            SWState = (SwitchStatus)diResultPoint.Status;
            ActionValue = new TValue(diResultPoint.ActionValue, diResultPoint.ActionDecimals);
        }

        protected override bool IsEmpty
        {
            get { return ActionValue.IsNaN; }
        }

        /// <summary>
        /// The error of the switch point: the action value against the set value.
        /// </summary>
        public override ErrorResult GetErrorResult(IError iError)
        {
            return iError.CalculateError(SetValue, SetValue, ActionValue);
        }

        protected override DIResultPoint ConverToDIResultPoint()
        {
            return new DIContactResultPoint(this);
        }
    }
}
