using ALVENEX.Documenting.Runtime;
using ALVENEX.Module.Electric;
using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.UI.Documenting.Test.Methods;
using ALVENEX.UI.Documenting.Test.TestingViews;

namespace ALVENEX.UI.Documenting.Test
{
    /// <summary>
    /// The test of a switch: the controller sweeps each contact point of the task from its start to its end value
    /// and the switch channel's first action on the way is recorded (the contact test of SingleUUTWithContactTestMethod);
    /// the views show the switch channel with its chart and the table of the recorded actions.
    /// </summary>
    public class SwitchTestForm : TypicalTestForm
    {
        public SwitchTestForm(string title, TRunningInfo runningInfo)
            : base(title, runningInfo)
        {
        }

        protected override void InitializeTestingViewAndMethods()
        {
            RefTestChannel refChannel = new RefTestChannel(RunningInfo);
            SwitchTestChannel swChannel = new SwitchTestChannel(RunningInfo, RunningInfo.IndicatingChannels[0] as SwitchChannel);

            TestMethod = new SingleUUTWithContactTestMethod(this, RunningInfo, refChannel, null);
            ucTestingView channelView = new ucSwitchTestingView(this, refChannel, swChannel);
            TestingViewList.Add(channelView);
            TestingViewList.Add(new ucContactTableTestingView(this, refChannel, swChannel, null));
            CurrentTestingView = channelView;
        }
    }
}
