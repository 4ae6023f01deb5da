/*
 * Shows the live readings of the electrical board's two channels and swaps its layout whenever the
 * loaded channels change. Board events are handed to UIHelper.UIThread before any label or view is
 * touched. Channel and initialization changes go through UpdateChannels, which picks a view mode,
 * fills the labels, then sets ViewMode between SuspendLayout and ResumeLayout so the new view lays
 * itself out once. Measurement events only refresh the readings. Each view change tells the parent
 * window how many sub-windows the pane now needs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SelreFen.OS;

using ALVENEX.Module.Electric;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Base.Main.ElectricityViews;

namespace ALVENEX.UI.Base.Main
{
    /// <summary>
    /// The electricity pane of the main window: channel A and B readings of the electrical
    /// measurement board, laid out by an ElectricityView chosen from the loaded channels. The item
    /// button opens the electrical channel settings; a tap on a reading opens its channel setting.
    /// </summary>
    public class ucElectricity : ucUserControl
    {
        /// <summary>
        /// Starts at None, so the first view built is the empty layout until the board reports its
        /// channels. The setter compares against this field, so assigning the same mode again does
        /// nothing.
        /// </summary>
        private ElectricityViewMode viewMode = ElectricityViewMode.None;
        private ElectricityView view = null;
        private Point mousePoint = Point.Empty;

        public ucElectricity()
        {
            this.InitializeComponent();
            // Assigned through View rather than ViewMode because the mode is unchanged and the
            // setter would skip it. No parent is notified here; OnParentChanged sends that message
            // once the control is parented.
            this.View = ElectricityViewManager.GetView(this.viewMode, this);
            if (!Utility.IsDesignTime)
            {
                Electricity.Entity.OnMeasuringValueChanged += this.Electricity_OnMeasuringValueChanged;
                Electricity.Entity.OnChannelChanged += this.Electricity_OnChannelChanged;
                Electricity.Entity.OnChannelParamsChanged += this.Electricity_OnChannelChanged;
                // The initializer may finish before or after the pane is built; either way the
                // view follows the channels then loaded.
                if (Electricity.IsElectricityInitializedFinish)
                    this.OnElectricityInitialized(Electricity.IsElectricityInitializedOk);
                else
                    Electricity.OnElectricityInitialized += this.OnElectricityInitialized;
            }
        }

        #region Properties

        /// <summary>
        /// Reads the board's current channel A setting on every call; true only for an mA channel.
        /// </summary>
        public bool IsCHAMMA
        {
            get { return Electricity.Entity.CHA.Item == ElectricalChannelItem.mA; }
        }

        public bool IsCHBMMA
        {
            get { return Electricity.Entity.CHB.Item == ElectricalChannelItem.mA; }
        }

        /// <summary>
        /// Sent to the parent as the message's last argument; 0 while there is no view.
        /// </summary>
        public int SubWndCount
        {
            get { return this.View != null ? this.View.SubWndCount : 0; }
        }

        internal ElectricityViewMode ViewMode
        {
            get { return this.viewMode; }
            set
            {
                // Only a real change builds a new view, so repeated UpdateChannels calls with the
                // same channels keep the current view and send no message.
                if (this.viewMode != value)
                {
                    this.viewMode = value;
                    this.View = ElectricityViewManager.GetView(value, this);
                    // Skipped before the control has a parent; OnParentChanged sends the same
                    // notice when one is attached.
                    if (this.Parent != null) Native.SendMessage(this.Parent.Handle, WM.RELAYOUT_MDICLIENT_NOTIFY, this.Handle, (IntPtr)this.SubWndCount);
                }
            }
        }

        private ElectricityView View
        {
            get { return this.view; }
            set
            {
                // The old view's tap handlers go with it, so only the new layout answers taps.
                if (this.view != null) this.view.RegisterClicks(false);
                this.view = value;
            }
        }

        /// <summary>
        /// Where the last tap went down, in this control's coordinates.
        /// </summary>
        public Point MousePoint()
        {
            return this.mousePoint;
        }

        #endregion

        #region Events

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Stored before the base call, so MouseDown subscribers that read MousePoint already
            // see this tap's position.
            this.mousePoint = new Point(e.X, e.Y);
            base.OnMouseDown(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The background, border and view are composed off-screen in a bitmap the size of the
            // control, then copied to the screen with a single DrawImage.
            Bitmap formImage = new Bitmap(this.Width, this.Height);
            Graphics gSrc = Graphics.FromImage(formImage);
            gSrc.Clear(this.BackColor);
            if (this.Border)
            {
                Pen borderPen = new Pen(this.BorderColor, this.BorderWidth);
                gSrc.DrawLine(borderPen, 0, 0, this.Width, 0);
                borderPen.Dispose();
            }
            if (this.View != null) this.View.OnDraw(gSrc);
            e.Graphics.DrawImage(formImage, 0, 0);
            gSrc.Dispose();
            formImage.Dispose();
        }

        protected override void OnParentChanged(EventArgs e)
        {
            // A newly attached parent is told the current sub-window count at once. When the
            // control is removed, Parent is null and nothing is sent.
            if (this.Parent != null)
                Native.SendMessage(this.Parent.Handle, WM.RELAYOUT_MDICLIENT_NOTIFY, this.Handle, (IntPtr)this.SubWndCount);
            base.OnParentChanged(e);
        }

        public override void ResumeLayout(bool bPerformLayout)
        {
            // The view rearranges its controls before the base resumes, so ResumeLayout(true) lays
            // out controls that are already in place. UpdateChannels depends on this after
            // switching views.
            if (this.View != null) this.View.RelayOut();
            base.ResumeLayout(bPerformLayout);
        }

        private void OnElectricityInitialized(bool bInit)
        {
            // UpdateChannels rereads the initialization state from Electricity itself, so success
            // and failure take the same path here.
            UIHelper.UIThread(this, delegate()
            {
                this.UpdateChannels();
            });
        }

        private void Electricity_OnChannelChanged(Electricity sender, bool isChAChanged, bool isChBChanged)
        {
            UIHelper.UIThread(this, delegate()
            {
                this.UpdateChannels();
            });
        }

        private void Electricity_OnMeasuringValueChanged(Electricity sender, double chAValue, double chBValue, double cjcATemperature, double cjcBTemperature)
        {
            UIHelper.UIThread(this, delegate()
            {
                // Both channels are refreshed from the board's channel objects, not from the
                // event's values. Colour, unit and stable mark therefore follow the same rules as
                // in UpdateChannels.
                this.ShowReading(Electricity.Entity.CHA, this.lblCHAPV, this.lblCHAUnit, this.lblCHASV, this.lblCHACJC, this.lblCHAStabled);
                this.ShowReading(Electricity.Entity.CHB, this.lblCHBPV, this.lblCHBUnit, this.lblCHBSV, this.lblCHBCJC, this.lblCHBStabled);
            });
        }

        private void btnItem_Click(object sender, EventArgs e)
        {
            // While the pane is locked, taps on the item button or either menu button do nothing.
            if (this.Locked) return;
            using (ElectricitySettingsForm form = new ElectricitySettingsForm())
            {
                form.ShowDialog();
            }
            // Runs after the dialog closes, whatever its result, so the layout matches the
            // channels as they are now set.
            this.UpdateChannels();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Picks the layout from the loaded channels: none while the board is off, the HART layout
        /// for a HART channel A, both channels when both are in use, else the one in use.
        /// </summary>
        private void UpdateChannels()
        {
            ElectricityViewMode mode;
            // While the board is disabled or failed to initialize, only the view is cleared; the
            // labels keep their last text.
            if (!Electricity.Enabled || !Electricity.IsElectricityInitializedOk)
            {
                mode = ElectricityViewMode.None;
            }
            else
            {
                ElectricalChannel cha = Electricity.Entity.CHA;
                ElectricalChannel chb = Electricity.Entity.CHB;
                // HART on channel A takes precedence even when channel B is in use. With A = mA, B
                // = None and IsTwoChannelsAttached false, the result is SingleA. A = None with B
                // in use gives SingleB. Both None also falls through to SingleA.
                if (cha.Item == ElectricalChannelItem.HART)
                    mode = ElectricityViewMode.HART;
                else if (Electricity.Entity.IsTwoChannelsAttached || (cha.Item != ElectricalChannelItem.None && chb.Item != ElectricalChannelItem.None))
                    mode = ElectricityViewMode.Dual;
                else if (cha.Item == ElectricalChannelItem.None && chb.Item != ElectricalChannelItem.None)
                    mode = ElectricityViewMode.SingleB;
                else
                    mode = ElectricityViewMode.SingleA;

                this.lblCHAOptions.Text = cha.Name;
                this.lblCHBOptions.Text = chb.Name;
                this.ShowReading(cha, this.lblCHAPV, this.lblCHAUnit, this.lblCHASV, this.lblCHACJC, this.lblCHAStabled);
                this.ShowReading(chb, this.lblCHBPV, this.lblCHBUnit, this.lblCHBSV, this.lblCHBCJC, this.lblCHBStabled);
            }
            // ResumeLayout(true) runs View.RelayOut through the override above, and Invalidate
            // repaints the new layout.
            this.SuspendLayout();
            this.ViewMode = mode;
            this.ResumeLayout(true);
            this.Invalidate();
        }

        private void ShowReading(ElectricalChannel ch, ucLabel lblPV, ucLabel lblUnit, ucLabel lblSV, ucLabel lblCJC, ucLabel lblStabled)
        {
            // A None channel shows the same "------" placeholder the reading labels start with.
            // Only the reading, unit and stable mark are reset here.
            if (ch.Item == ElectricalChannelItem.None)
            {
                lblPV.Text = "------";
                lblUnit.Text = string.Empty;
                lblStabled.Image = null;
                return;
            }
            lblPV.Text = ch.PVText;
            lblPV.ForeColor = ch.IsPVOverRange ? ThemesManager.Theme.ErrorTextClr : ThemesManager.Theme.HighlightTextClr;
            lblUnit.Text = ch.UnitName;
            // The set value is followed directly by its unit name, or by nothing when the channel
            // has no SV unit. The label is emptied when SV is hidden.
            lblSV.Text = ch.SVVisible ? string.Format("{0}{1}", ch.SVText, ch.SVUnit != null ? ch.SVUnit.Name : string.Empty) : string.Empty;
            TCChannel tc = ch as TCChannel;
            // Cold-junction text needs both CJCVisible and a thermocouple channel; any other
            // channel type gets an empty label.
            lblCJC.Text = ch.CJCVisible && tc != null ? tc.CJCInfoText : string.Empty;
            lblStabled.Image = ch.PVStabled ? ImagesManager.MainScreen_Stabled : null;
        }

        #endregion

        #region Components

        /// <summary>
        /// Fixed layout for a 640 x 200 pane. Channel A's row starts at y 2 and channel B's at y
        /// 106. All three buttons share btnItem_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnItem = new ALVENEX.Windows.Forms.ucToolButton();
            this.btnCHAMenu = new ALVENEX.Windows.Forms.ucToolButton();
            this.btnCHBMenu = new ALVENEX.Windows.Forms.ucToolButton();
            this.loadingBox = new ALVENEX.Windows.Forms.ucAnimation();
            this.SuspendLayout();
            this.btnItem.IsRightBorder = true;
            this.btnItem.Location = new Point(0, 2);
            this.btnItem.Name = "btnItem";
            this.btnItem.Size = new Size(100, 196);
            this.btnItem.TransParent = true;
            this.btnItem.Image = ImagesManager.Ch_CH1;
            this.btnItem.Tapped += new EventHandler(this.btnItem_Click);
            this.btnCHAMenu.Location = new Point(590, 2);
            this.btnCHAMenu.Name = "btnCHAMenu";
            this.btnCHAMenu.Size = new Size(45, 40);
            this.btnCHAMenu.TransParent = true;
            this.btnCHAMenu.Image = ImagesManager.Menu_Collapse;
            this.btnCHAMenu.Tapped += new EventHandler(this.btnItem_Click);
            this.btnCHBMenu.Location = new Point(590, 106);
            this.btnCHBMenu.Name = "btnCHBMenu";
            this.btnCHBMenu.Size = new Size(45, 40);
            this.btnCHBMenu.TransParent = true;
            this.btnCHBMenu.Image = ImagesManager.Menu_Collapse;
            this.btnCHBMenu.Tapped += new EventHandler(this.btnItem_Click);
            this.loadingBox.Location = new Point(300, 60);
            this.loadingBox.Size = new Size(60, 60);
            this.loadingBox.Visible = false;

            this.lblCHAOptions = NewLabel("lblCHAOptions", new Point(110, 2), new Size(190, 30), Alignment.MiddleLeft);
            this.lblCHAOptions.Image = ImagesManager.Ch_CH1_Item;
            this.lblCHAOptions.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
            this.lblCHBOptions = NewLabel("lblCHBOptions", new Point(110, 106), new Size(190, 30), Alignment.MiddleLeft);
            this.lblCHBOptions.Image = ImagesManager.Ch_CH2_Item;
            this.lblCHBOptions.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
            this.lblCHAPV = NewNumericLabel("lblCHAPV", new Point(170, 60));
            this.lblCHBPV = NewNumericLabel("lblCHBPV", new Point(170, 140));
            this.lblCHAUnit = NewLabel("lblCHAUnit", new Point(455, 55), new Size(90, 30), Alignment.TopLeft);
            this.lblCHBUnit = NewLabel("lblCHBUnit", new Point(455, 135), new Size(90, 30), Alignment.TopLeft);
            this.lblCHASV = NewLabel("lblCHASV", new Point(440, 2), new Size(140, 30), Alignment.MiddleRight);
            this.lblCHBSV = NewLabel("lblCHBSV", new Point(440, 106), new Size(140, 30), Alignment.MiddleRight);
            this.lblCHACJC = NewLabel("lblCHACJC", new Point(310, 2), new Size(130, 30), Alignment.MiddleLeft);
            this.lblCHBCJC = NewLabel("lblCHBCJC", new Point(310, 106), new Size(130, 30), Alignment.MiddleLeft);
            this.lblCHAStabled = NewLabel("lblCHAStabled", new Point(458, 85), new Size(22, 18), Alignment.MiddleCenter);
            this.lblCHBStabled = NewLabel("lblCHBStabled", new Point(458, 165), new Size(22, 18), Alignment.MiddleCenter);
            this.lblCHAMin = NewLabel("lblCHAMin", new Point(105, 60), new Size(65, 18), Alignment.MiddleLeft);
            this.lblCHAMax = NewLabel("lblCHAMax", new Point(105, 78), new Size(65, 18), Alignment.MiddleLeft);
            this.lblCHAAvg = NewLabel("lblCHAAvg", new Point(105, 96), new Size(65, 18), Alignment.MiddleLeft);
            this.lblCHBMin = NewLabel("lblCHBMin", new Point(105, 140), new Size(65, 18), Alignment.MiddleLeft);
            this.lblCHBMax = NewLabel("lblCHBMax", new Point(105, 158), new Size(65, 18), Alignment.MiddleLeft);
            this.lblCHBAvg = NewLabel("lblCHBAvg", new Point(105, 176), new Size(65, 18), Alignment.MiddleLeft);
            this.lblCHASwitchValue1 = NewLabel("lblCHASwitchValue1", new Point(445, 55), new Size(140, 30), Alignment.MiddleLeft);
            this.lblCHASwitchValue2 = NewLabel("lblCHASwitchValue2", new Point(445, 87), new Size(140, 30), Alignment.MiddleLeft);
            this.lblCHBSwitchValue1 = NewLabel("lblCHBSwitchValue1", new Point(445, 135), new Size(140, 30), Alignment.MiddleLeft);
            this.lblCHBSwitchValue2 = NewLabel("lblCHBSwitchValue2", new Point(445, 167), new Size(140, 30), Alignment.MiddleLeft);

            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.loadingBox);
            this.Controls.Add(this.btnCHAMenu);
            this.Controls.Add(this.btnCHBMenu);
            foreach (Control c in new Control[] { this.lblCHAOptions, this.lblCHBOptions, this.lblCHAPV, this.lblCHBPV, this.lblCHAUnit, this.lblCHBUnit,
                this.lblCHASV, this.lblCHBSV, this.lblCHACJC, this.lblCHBCJC, this.lblCHAStabled, this.lblCHBStabled, this.lblCHAMin, this.lblCHAMax,
                this.lblCHAAvg, this.lblCHBMin, this.lblCHBMax, this.lblCHBAvg, this.lblCHASwitchValue1, this.lblCHASwitchValue2,
                this.lblCHBSwitchValue1, this.lblCHBSwitchValue2 })
            {
                this.Controls.Add(c);
            }
            this.Controls.Add(this.btnItem);
            this.Name = "ucElectricity";
            this.Size = new Size(640, 200);
            this.ResumeLayout(false);
        }

        private static ucLabel NewLabel(string name, Point location, Size size, Alignment alignment)
        {
            ucLabel label = new ucLabel();
            label.Alignment = alignment;
            label.Location = location;
            label.Name = name;
            label.Size = size;
            label.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            return label;
        }

        /// <summary>
        /// Reading labels are 280 x 48, right-aligned and start with the "------" placeholder that
        /// ShowReading also uses.
        /// </summary>
        private static ucNumericLabel NewNumericLabel(string name, Point location)
        {
            ucNumericLabel label = new ucNumericLabel();
            label.Alignment = Alignment.MiddleRight;
            label.Location = location;
            label.Name = name;
            label.Size = new Size(280, 48);
            label.Text = "------";
            label.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            return label;
        }

        internal ucToolButton btnItem;
        internal ucToolButton btnCHAMenu;
        internal ucToolButton btnCHBMenu;
        internal ucAnimation loadingBox;
        internal ucLabel lblCHAOptions;
        internal ucLabel lblCHBOptions;
        internal ucNumericLabel lblCHAPV;
        internal ucNumericLabel lblCHBPV;
        internal ucLabel lblCHAUnit;
        internal ucLabel lblCHBUnit;
        internal ucLabel lblCHASV;
        internal ucLabel lblCHBSV;
        internal ucLabel lblCHACJC;
        internal ucLabel lblCHBCJC;
        internal ucLabel lblCHAStabled;
        internal ucLabel lblCHBStabled;
        internal ucLabel lblCHAMin;
        internal ucLabel lblCHAMax;
        internal ucLabel lblCHAAvg;
        internal ucLabel lblCHBMin;
        internal ucLabel lblCHBMax;
        internal ucLabel lblCHBAvg;
        internal ucLabel lblCHASwitchValue1;
        internal ucLabel lblCHASwitchValue2;
        internal ucLabel lblCHBSwitchValue1;
        internal ucLabel lblCHBSwitchValue2;

        #endregion
    }
}
