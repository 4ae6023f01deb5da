/*
 * Combines a manual-input table and a contact table and shows at most one of them at a time. The
 * constructor builds both from the shared channels and subscribes to running-point changes. On
 * each change the handler records whether the new point is a process point and, if this view is
 * visible, shows the manual-input table for process points and the contact table for any other
 * point. The Visible override applies the same choice when this view is shown or hidden, and
 * Dispose releases both child views.
 */
using System.Windows.Forms;
using System.Drawing;
using ALVENEX.Documenting.Runtime;
using TRunningState = ALVENEX.Documenting.Runtime.TRunningState;
using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.Resources;
using SelreFen.OS;
namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    internal class ucMixtureManualInputAndContactTableTestingView : ucTableTestingView
    {
        private ucSingleManualInputTableTestingView _ManualInputTableView;

        private ucContactTableTestingView _ContactTableView;

        /// <summary>
        /// Starts as true, so the manual-input table is the one shown until the first running-point
        /// change.
        /// </summary>
        private bool _IsProcessPointTest = true;

        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                // Setting the same value again does nothing, so the children keep their current
                // visibility. Hiding this view hides both children.
                if (base.Visible != value)
                {
                    base.Visible = value;
                    if (IsProcessPointTest)
                    {
                        ManualInputTableView.Visible = base.Visible;
                        ContactTableView.Visible = false;
                    }
                    else
                    {
                        ManualInputTableView.Visible = false;
                        ContactTableView.Visible = base.Visible;
                    }
                }
            }
        }
        protected bool IsProcessPointTest
        {
            get
            {
                return _IsProcessPointTest;
            }
            set
            {
                if (_IsProcessPointTest != value)
                {
                    _IsProcessPointTest = value;
                }
            }
        }

        private ucSingleManualInputTableTestingView ManualInputTableView
        {
            get { return _ManualInputTableView; }
            set { _ManualInputTableView = value; }
        }
        private ucContactTableTestingView ContactTableView { get { return _ContactTableView; } set { _ContactTableView = value; } }
        public ucMixtureManualInputAndContactTableTestingView(Test.TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel, SwitchTestChannel swTestCh, SwitchTestChannel secondSwTestCh)
            : base(testForm, refChannel, uutChannel)
        {
            ManualInputTableView = new ucSingleManualInputTableTestingView(testForm, refChannel, uutChannel);
            // The contact table gets both switch channels but not the UUT channel. The
            // manual-input table gets the reference and UUT channels.
            ContactTableView = new ucContactTableTestingView(testForm, refChannel, swTestCh, secondSwTestCh);
            InitializeEvents(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Each child is set to null after it is disposed, so a second Dispose call skips
                // it.
                if(ManualInputTableView!=null)
                {
                    ManualInputTableView.Dispose();
                    ManualInputTableView = null;
                }
                if (ContactTableView != null)
                {
                    ContactTableView.Dispose();
                    ContactTableView = null;
                }
            }
            base.Dispose(disposing);
        }

        protected override void CreatTable(Control parent, Point location, Size sz)
        {
          
        }
        protected override void InitializeEvents(bool isRegister)
        {
            if (isRegister)
            {
                this.RunningInfo.RunningPoints.OnRunningPointChanged += new RunningPointChangedHandler(RunningPoints_OnRunningPointChanged);
            }
            else
            {
                // Removing a newly created delegate works because delegates compare equal when
                // their target and method match.
                this.RunningInfo.RunningPoints.OnRunningPointChanged -= new RunningPointChangedHandler(RunningPoints_OnRunningPointChanged);
            }
        }

        protected override void SynchronizeData()
        {
        }
        protected void RunningPoints_OnRunningPointChanged(TRunningPointList sender, TRunningPoint curPoint, TRunningPoint prePoint, RunningPointChangedType changedType)
        {
            // The work runs through UIHelper.UIThread with TestForm, because WinForms controls
            // should only be changed from the thread that owns them.
            UIHelper.UIThread(this.TestForm, delegate
                 {
                     // The flag is updated even while this view is hidden, so a later Visible =
                     // true shows the right child. For example, if the new point is not a process
                     // point, the contact table appears once the view is shown.
                     IsProcessPointTest = curPoint is TProcessRunningPoint;
                     // While this view is hidden nothing is toggled, and both children stay hidden
                     // as the Visible setter left them.
                     if (Visible)
                     {
                         if (IsProcessPointTest)
                         {
                             ContactTableView.Visible = false;
                             ManualInputTableView.Visible = Visible;
                         }
                         else
                         {
                             ContactTableView.Visible = Visible;
                             ManualInputTableView.Visible = false;
                         }
                     }
                 });
        }
    }
}
