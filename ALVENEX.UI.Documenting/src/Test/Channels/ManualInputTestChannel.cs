using ALVENEX.Core.Module;
using ALVENEX.Documenting.Runtime;
using SelreFen.Application.Core;

namespace ALVENEX.UI.Documenting.Test.Channels
{
    /// <summary>
    /// A channel under test whose readings are typed in (a manual instrument): PV holds the last value entered.
    /// </summary>
    class ManualInputTestChannel : TestChannel
    {
        internal ManualInputChannel Channel { get; private set; }

        /// <summary>
        /// The result list the typed readings go into (set by the view that takes them).
        /// </summary>
        public TRunningProcessResultPointList RunningProcessResultPointList { get; set; }

        public override System.Drawing.Image Image { get { return Channel.Image; } }
        public override TValue IndicatingValue { get { return new TValue(Channel.PV, Channel.Decimals); } }
        public override string OptionsText { get { return Channel.RangeText; } }
        public override string PVText { get { return Channel.PVText; } }
        public override string UnitText { get { return Channel.UnitName; } }

        public double PV
        {
            get { return Channel.PV; }
            set
            {
                Channel.SetPVValue(value);
                TriggerPVTextChangedEvent(PVText);
            }
        }

        public ManualInputTestChannel(TRunningInfo runningInfo, ManualInputChannel channel)
            : base(runningInfo)
        {
            Channel = channel;
        }
    }
}
