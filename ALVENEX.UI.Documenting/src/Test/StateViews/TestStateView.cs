/*
 * Abstract base for objects that run a TestForm in one state of a test. It gives subclasses
 * shortcuts to the form's running info, its F1 to F6 buttons and its test method, all read live
 * from the form. Show and Hide are empty hooks for subclasses to override. SwitchTestingView swaps
 * in the form's next testing view, and Dispose drops the form reference.
 */
using System;
using ALVENEX.UI.Documenting.Test.Methods;
using ALVENEX.UI.Documenting.Test.TestingViews;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Documenting.Test.StateViews
{
    abstract class TestStateView : IDisposable
    {
        #region Private Fields

        private TestForm co_TestForm;

        #endregion


        #region Protected Properties

        protected TestForm TestForm { get => co_TestForm; private set => co_TestForm = value; }

        /// <summary>
        /// Each of these shortcuts reads through TestForm, so they throw once Dispose has cleared
        /// it.
        /// </summary>
        protected ALVENEX.Documenting.Runtime.TRunningInfo RunningInfo { get { return this.TestForm.RunningInfo; } }

        protected ucButton F1 { get { return this.TestForm.btnF1; } }
        protected ucButton F2 { get { return this.TestForm.btnF2; } }
        protected ucButton F3 { get { return this.TestForm.btnF3; } }
        protected ucButton F4 { get { return this.TestForm.btnF4; } }
        protected ucButton F5 { get { return this.TestForm.btnF5; } }
        protected ucButton F6 { get { return this.TestForm.btnF6; } }

        protected TestMethod TestMethod { get { return this.TestForm.TestMethod; } }

        #endregion Protected Properties


        #region Constructors

        public TestStateView(TestForm testForm)
        {
            this.TestForm = testForm;
        }

        #endregion Constructors


        #region Public Methods

        public virtual void Show()
        {
        }

        public virtual void Hide()
        {
        }

        /// <summary>
        /// Its signature matches EventHandler, so it can be attached directly to a control event.
        /// </summary>
        public virtual void SwitchTestingView(object sender, EventArgs e)
        {
            var nextView = this.TestForm.NextTestingView;
            SetTestingView(nextView, true);
        }

        protected void SetTestingView(ucTestingView testingView, bool visible)
        {
            // If the current view were passed in, it would be shown and then hidden again by the
            // next lines.
            if(testingView != null && testingView != this.TestForm.CurrentTestingView)
            {
                // Layout is suspended so both visibility changes settle in a single layout pass.
                this.TestForm.SuspendLayout();

                testingView.Visible = visible;
                // CurrentTestingView must already be set, or this line throws.
                this.TestForm.CurrentTestingView.Visible = false;

                this.TestForm.CurrentTestingView = testingView;

                this.TestForm.ResumeLayout();
            }
        }
        #endregion Public Methods

        #region IDispose

        ~TestStateView()
        {
            Dispose(false);
        }

        /// <summary>
        /// The finalizer passes false, so only an explicit Dispose call clears the form reference.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if(disposing)
            {
                this.TestForm = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
