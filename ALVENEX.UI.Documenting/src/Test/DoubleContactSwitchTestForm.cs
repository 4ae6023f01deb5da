/*
 * Sets up a double contact switch test: one reference channel, two switch test channels that wrap
 * the same first indicating channel, a contact test method, and a panel view plus a contact table
 * view. TypicalTestForm's constructor calls the override during base construction.
 */
using ALVENEX.Documenting.Runtime;
using ALVENEX.Module.Electric;
using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.UI.Documenting.Test.Methods;
using ALVENEX.UI.Documenting.Test.TestingViews;

namespace ALVENEX.UI.Documenting.Test
{
    /// <summary>
    /// The test of a double contact switch: as SwitchTestForm, with the two contacts' panels side by side (both read
    /// on the task's switch channel).
    /// </summary>
    public class DoubleContactSwitchTestForm : TypicalTestForm
    {
        public DoubleContactSwitchTestForm(string title, TRunningInfo runningInfo)
            : base(title, runningInfo)
        {
        }

        protected override void InitializeTestingViewAndMethods()
        {
            RefTestChannel refChannel = new RefTestChannel(RunningInfo);
            // Index 0 is read without a length check; `as` gives null when that channel is not a
            // SwitchChannel.
            SwitchChannel channel = RunningInfo.IndicatingChannels[0] as SwitchChannel;
            SwitchTestChannel first = new SwitchTestChannel(RunningInfo, channel);
            // Both contacts share one SwitchChannel instance.
            SwitchTestChannel second = new SwitchTestChannel(RunningInfo, channel);

            TestMethod = new SingleUUTWithContactTestMethod(this, RunningInfo, refChannel, null);
            ucTestingView channelView = new ucDoubleContactSwitchTestView(this, refChannel, first, second);
            TestingViewList.Add(channelView);
            TestingViewList.Add(new ucContactTableTestingView(this, refChannel, first, second));
            // The panel view is shown first.
            CurrentTestingView = channelView;
        }
    }
}
