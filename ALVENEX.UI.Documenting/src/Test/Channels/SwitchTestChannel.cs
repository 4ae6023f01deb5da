/*
 * Wraps an electrical SwitchChannel for a test. It reports the channel's image, range text and
 * switch status, with defaults when there is no channel. It passes each status-change event from
 * the channel to the base class through TriggerSwitchStatusChangedEvent. The subscription is made
 * in the constructor and removed in Dispose.
 */
using ALVENEX.Core.Module;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Module.Electric;

namespace ALVENEX.UI.Documenting.Test.Channels
{
    /// <summary>
    /// A switch (contact) under test on an electrical switch channel: passes on each switch action the channel records.
    /// </summary>
    class SwitchTestChannel : TestChannel
    {
        internal SwitchChannel Channel { get; private set; }

        public override System.Drawing.Image Image
        {
            get
            {
                if (Channel == null) return null;
                // Channels in the CHA group show CH1Image; all others show CH2Image.
                return Channel.IsInCHAGroup ? Electricity.CH1Image : Electricity.CH2Image;
            }
        }

        public override string OptionsText { get { return Channel == null ? string.Empty : Channel.RangeText; } }

        /// <summary>
        /// With no channel, the status is reported as Open.
        /// </summary>
        public SwitchStatus Status { get { return Channel == null ? SwitchStatus.Open : Channel.SwichStatu; } }

        public SwitchTestChannel(TRunningInfo runningInfo, SwitchChannel channel)
            : base(runningInfo)
        {
            Channel = channel;
            if (Channel != null)
            {
                // Removing before adding leaves exactly one subscription of this handler. Removing
                // a handler that was never added does nothing.
                Channel.OnSwitchStatusChanged -= Channel_OnSwitchStatusChanged;
                Channel.OnSwitchStatusChanged += Channel_OnSwitchStatusChanged;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribes so the channel no longer holds this object and stops calling it once it
            // is disposed.
            if (disposing && Channel != null)
                Channel.OnSwitchStatusChanged -= Channel_OnSwitchStatusChanged;
            base.Dispose(disposing);
        }

        private void Channel_OnSwitchStatusChanged(object sender, ref SwitchAction swAction)
        {
            // The action is passed on by ref, so anything the base class does to it reaches the
            // code that raised the event.
            TriggerSwitchStatusChangedEvent(ref swAction);
        }
    }
}
