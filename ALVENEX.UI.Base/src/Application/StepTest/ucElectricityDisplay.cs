/*
 * Shows live readings for two electrical channels and an external reference in a panel of labels.
 * The constructor creates all the labels and adds them. It then asks ElectricityDisplayViewManager
 * for the view of the current mode, and that view places and draws them. Outside design time it
 * subscribes to Electricity.Entity.OnMeasuringValueChanged. Each event refreshes both channels
 * through ShowReading and then the reference. Setting ViewMode or IsSimpleMode re-runs the view's
 * layout. Dispose removes the same subscription.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SelreFen.OS;

using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Base.Application.StepTest
{
    /// <summary>
    /// The readings panel of the step test: channel 1, channel 2 and the reference, each a group of
    /// labels that the ElectricityDisplayView of ViewMode shows, hides and places, in the standard
    /// (540 wide) or the simple (270 wide) layout.
    /// </summary>
    public class ucElectricityDisplay : ucUserControl
    {
        /// <summary>
        /// Starts at None, so the constructor fetches the None view before any ViewMode is
        /// assigned.
        /// </summary>
        private ElectricityDisplayViewMode viewMode = ElectricityDisplayViewMode.None;
        /// <summary>
        /// RelayOut, OnPaint and SubWndCount use this without a null check, so the constructor must
        /// fill it before the first paint.
        /// </summary>
        private ElectricityDisplayView view = null;
        private bool isSimpleMode = false;

        public ucElectricityDisplay()
        {
            // No locations are set here; the view places the labels. The three PV labels show
            // "------" until the first reading arrives.
            this.lblCH1 = NewLabel(new ucLabel(), "lblCH1", "CH1", new Size(45, 30));
            this.lblCH1Options = NewLabel(new ucLabel(), "lblCH1Options", string.Empty, new Size(190, 30));
            this.lblCH1PV = NewLabel(new ucNumericLabel(), "lblCH1PV", "------", new Size(120, 40));
            this.lblCH1Unit = NewLabel(new ucLabel(), "lblCH1Unit", string.Empty, new Size(80, 30));
            this.lblCH1Stabled = NewLabel(new ucLabel(), "lblCH1Stabled", string.Empty, new Size(22, 18));
            this.lblCH1CJC = NewLabel(new ucLabel(), "lblCH1CJC", string.Empty, new Size(130, 30));
            this.lblCH1SV = NewLabel(new ucLabel(), "lblCH1SV", string.Empty, new Size(140, 30));
            this.lblCH2 = NewLabel(new ucLabel(), "lblCH2", "CH2", new Size(45, 30));
            this.lblCH2Options = NewLabel(new ucLabel(), "lblCH2Options", string.Empty, new Size(190, 30));
            this.lblCH2PV = NewLabel(new ucNumericLabel(), "lblCH2PV", "------", new Size(120, 40));
            this.lblCH2Unit = NewLabel(new ucLabel(), "lblCH2Unit", string.Empty, new Size(80, 30));
            this.lblCH2Stabled = NewLabel(new ucLabel(), "lblCH2Stabled", string.Empty, new Size(22, 18));
            this.lblCH2CJC = NewLabel(new ucLabel(), "lblCH2CJC", string.Empty, new Size(130, 30));
            this.lblCH2SV = NewLabel(new ucLabel(), "lblCH2SV", string.Empty, new Size(140, 30));
            this.lblRef = NewLabel(new ucLabel(), "lblRef", "REF", new Size(45, 30));
            this.lblRefPV = NewLabel(new ucNumericLabel(), "lblRefPV", "------", new Size(120, 40));
            this.lblRefUnit = NewLabel(new ucLabel(), "lblRefUnit", string.Empty, new Size(80, 30));
            // Layout is suspended while the 17 labels are added, so their additions do not each
            // trigger a layout pass.
            this.SuspendLayout();
            foreach (Control c in new Control[] { this.lblCH1, this.lblCH1Options, this.lblCH1PV, this.lblCH1Unit, this.lblCH1Stabled, this.lblCH1CJC,
                this.lblCH1SV, this.lblCH2, this.lblCH2Options, this.lblCH2PV, this.lblCH2Unit, this.lblCH2Stabled, this.lblCH2CJC, this.lblCH2SV,
                this.lblRef, this.lblRefPV, this.lblRefUnit })
            {
                this.Controls.Add(c);
            }
            this.Name = "ucElectricityDisplay";
            this.Size = new Size(540, 150);
            this.ResumeLayout(false);
            // Fetched only after the labels exist, because the manager is handed this control.
            this.view = ElectricityDisplayViewManager.GetView(this.viewMode, this);
            // Dispose tests the same flag, so the subscription and the unsubscription always stay
            // paired.
            if (!Utility.IsDesignTime)
            {
                Electricity.Entity.OnMeasuringValueChanged += this.Electricity_OnMeasuringValueChanged;
            }
        }

        /// <summary>
        /// Every set re-runs the layout, even when the value is unchanged.
        /// </summary>
        public bool IsSimpleMode
        {
            get { return this.isSimpleMode; }
            set
            {
                this.isSimpleMode = value;
                this.RelayOut();
            }
        }

        public ElectricityDisplayViewMode ViewMode
        {
            get { return this.viewMode; }
            set
            {
                this.viewMode = value;
                // A view is fetched again on every set, and the layout is re-run with the view
                // that was just fetched.
                this.view = ElectricityDisplayViewManager.GetView(value, this);
                this.RelayOut();
            }
        }

        public int SubWndCount
        {
            get { return this.view.SubWndCount; }
        }

        /// <summary>
        /// The view moves the labels while layout is suspended. ResumeLayout(true) then forces one
        /// layout pass, and Invalidate makes OnPaint call the view's OnDraw again.
        /// </summary>
        private void RelayOut()
        {
            this.SuspendLayout();
            this.view.RelayOut();
            this.ResumeLayout(true);
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The view draws after the base paint, so its drawing lands on top of the background.
            this.view.OnDraw(e.Graphics);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !Utility.IsDesignTime)
            {
                // Electricity.Entity outlives this control, so the handler is removed here to stop
                // events reaching a disposed panel.
                Electricity.Entity.OnMeasuringValueChanged -= this.Electricity_OnMeasuringValueChanged;
            }
            base.Dispose(disposing);
        }

        private void Electricity_OnMeasuringValueChanged(Electricity sender, double chAValue, double chBValue, double cjcATemperature, double cjcBTemperature)
        {
            // The event's numeric arguments are not used. The body goes through UIHelper.UIThread
            // with this control, and it rereads every value from the channel and reference
            // entities.
            UIHelper.UIThread(this, delegate()
            {
                ShowReading(Electricity.Entity.CHA, this.lblCH1PV, this.lblCH1Unit, this.lblCH1Stabled, this.lblCH1SV, this.lblCH1CJC);
                ShowReading(Electricity.Entity.CHB, this.lblCH2PV, this.lblCH2Unit, this.lblCH2Stabled, this.lblCH2SV, this.lblCH2CJC);
                ExternalReferenceChannel reference = ExternalReferenceChannel.Entity;
                this.lblRefPV.Text = reference.PVText;
                // An over-range reading switches the PV to the theme's error colour. Any other
                // reading uses the highlight colour.
                this.lblRefPV.ForeColor = reference.IsPVOverRange ? ThemesManager.Theme.ErrorTextClr : ThemesManager.Theme.HighlightTextClr;
                this.lblRefUnit.Text = reference.Unit.Name;
            });
        }

        /// <summary>
        /// A label is only written when there is something to show for it. When SVVisible is false,
        /// the SV label keeps its last text. The CJC label is cleared unless the channel is a
        /// TCChannel with CJCVisible set.
        /// </summary>
        private static void ShowReading(ElectricalChannel ch, ucLabel lblPV, ucLabel lblUnit, ucLabel lblStabled, ucLabel lblSV, ucLabel lblCJC)
        {
            lblPV.Text = ch.PVText;
            lblPV.ForeColor = ch.IsPVOverRange ? ThemesManager.Theme.ErrorTextClr : ThemesManager.Theme.HighlightTextClr;
            lblUnit.Text = ch.UnitName;
            lblStabled.Image = ch.PVStabled ? ImagesManager.MainScreen_Stabled : null;
            if (ch.SVVisible)
                lblSV.Text = string.Format("{0}{1}", ch.SVText, ch.SVUnit != null ? ch.SVUnit.Name : string.Empty);
            TCChannel tc = ch as TCChannel;
            lblCJC.Text = tc != null && ch.CJCVisible ? tc.CJCInfoText : string.Empty;
        }

        /// <summary>
        /// Returns the same instance typed as T, so the ucNumericLabel fields can take the result
        /// without a cast.
        /// </summary>
        private static T NewLabel<T>(T label, string name, string text, Size size) where T : ucLabel
        {
            label.Name = name;
            label.Text = text;
            label.Size = size;
            label.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            return label;
        }

        internal ucLabel lblCH1;
        internal ucLabel lblCH1Options;
        internal ucNumericLabel lblCH1PV;
        internal ucLabel lblCH1Unit;
        internal ucLabel lblCH1Stabled;
        internal ucLabel lblCH1CJC;
        internal ucLabel lblCH1SV;
        internal ucLabel lblCH2;
        internal ucLabel lblCH2Options;
        internal ucNumericLabel lblCH2PV;
        internal ucLabel lblCH2Unit;
        internal ucLabel lblCH2Stabled;
        internal ucLabel lblCH2CJC;
        internal ucLabel lblCH2SV;
        internal ucLabel lblRef;
        internal ucNumericLabel lblRefPV;
        internal ucLabel lblRefUnit;
    }
}
