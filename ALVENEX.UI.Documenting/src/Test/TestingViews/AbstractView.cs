/*
 * Base for the test screen views that run on a TestForm, holding the form together with a
 * reference channel and a UUT channel. The F1 to F6 buttons, RunningInfo and TestMethod are not
 * stored here but read from the form on each access. The constructor stores the form first,
 * because RunningInfo depends on it. The constructor then hands a manual input channel the form's
 * first running result point list.
 */
using System;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Resources;
using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.UI.Documenting.Test.Methods;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Documenting.Test.TestingViews
{


    internal abstract partial class ucTestingView
    {
        private TestForm _testForm = null;
        public TestForm TestForm
        {
            get { return this._testForm; }
            private set { this._testForm = value; }
        }

        /// <summary>
        /// Each button getter reads TestForm on every call, so it needs the form passed to the
        /// constructor to be non-null.
        /// </summary>
        public ucButton F1 { get { return this.TestForm.btnF1; } }

        public ucButton F2 { get { return this.TestForm.btnF2; } }

        public ucButton F3 { get { return this.TestForm.btnF3; } }

        public ucButton F4 { get { return this.TestForm.btnF4; } }

        public ucButton F5 { get { return this.TestForm.btnF5; } }

        public ucButton F6 { get { return this.TestForm.btnF6; } }

        public virtual System.Drawing.Image Image { get { return null; } }

        /// <summary>
        /// By default this only stores and returns the _Visible flag, which starts false.
        /// Subclasses may override it.
        /// </summary>
        public virtual Boolean Visible { get { return this._Visible; } set { this._Visible = value; } }

        public TRunningInfo RunningInfo { get { return this.TestForm.RunningInfo; } }

        public TestMethod TestMethod { get { return this.TestForm.TestMethod; } }
    }

    partial class ucTestingView
    {
        private RefTestChannel _refChannel = null;
        protected RefTestChannel RefChannel
        {
            get { return this._refChannel; }
            private set { this._refChannel = value; }
        }

        private TestChannel _uutChannel = null;
        protected TestChannel UUTChannel
        {
            get { return this._uutChannel; }
            private set { this._uutChannel = value; }
        }

        private Boolean _Visible = false;

        public ucTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel)
        {
            this.TestForm = testForm;
            this.RefChannel = refChannel;
            this.UUTChannel = uutChannel;

            // RunningInfo reads TestForm, so this check only works after TestForm has been
            // assigned above.
            if (this.UUTChannel is ManualInputTestChannel)
            {
                ManualInputTestChannel manualInputChannel =this.UUTChannel as ManualInputTestChannel;
                manualInputChannel.RunningProcessResultPointList = this.RunningInfo.FirstRunningResultPointList;
            }
        }

        /// <summary>
        /// The base view reports false. Subclasses override this to advance a reading index.
        /// </summary>
        public virtual Boolean SetReadingIndexAdd() { return false; }
    }

    partial class ucTestingView
    {
        /// <summary>
        /// The finalizer passes false, so the disposing branch is skipped.
        /// </summary>
        ~ucTestingView() { this.Dispose(false); }

        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
            }
        }

        public void Dispose() { }
    }

    partial class ucTestingView
    {
        /// <summary>
        /// RepeatIndex is zero-based, so the title shows it plus one. For RepeatIndex 0 and
        /// SetValue 5 it gives "&lt;ATC_Test_Repeats text&gt; 1: 5". A null point gives an empty
        /// string.
        /// </summary>
        protected String GetModelessNumericBoxTitle(TRunningPoint runningPoint) { if (runningPoint != null) return String.Format("{0} {1}: {2}", StringsManager.GetString("ATC_Test_Repeats"), runningPoint.RepeatIndex + 1, runningPoint.SetValue.ToString()); else return String.Empty; }
    }

    internal abstract class ucChannelTestingView : ucTestingView
    {
        /// <summary>
        /// Channel views supply the GraphicView image instead of the base null.
        /// </summary>
        public override System.Drawing.Image Image { get { return ImagesManager.GraphicView; } }

        public ucChannelTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel)
            : base(testForm, refChannel, uutChannel)
        {
        }
    }
}
