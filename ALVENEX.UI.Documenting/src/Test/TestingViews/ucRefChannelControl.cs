/*
 * Displays a reference channel's live value and controller state, and reacts to that channel's
 * events and, for an external reference, to the sensor's online status. The constructor subscribes
 * the handlers and Dispose removes them. Each handler routes its work through UIHelper.UIThread
 * with a second delegate that detaches that same handler from TestChannel. The value, over-range
 * and stable handlers recolour or refill lblValue, and the value handler also refreshes the status
 * button and stable time. The Size property moves the value row between a compact and a tall
 * layout.
 */
using System.Drawing;
using SelreFen.OS;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.UI.Components;
using ALVENEX.Resources;
using ALVENEX.Module.Controller;

namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    /// <summary>
    /// Shows the reference channel's value, unit, controller status, fan, power and stable time.
    /// Warns when the external reference sensor goes offline.
    /// </summary>
    internal class ucRefChannelControl : ucChannelControl
    {
        #region InitializeComponent
        protected ucLabel lblUnit;
        /// <summary>
        /// Holds the value text, and its ForeColor is written by both the stable and the over-range
        /// handlers.
        /// </summary>
        protected ucNumericLabel lblValue;
        internal ucLabel lblOptions;
        internal ucProgressFanButton btnControlStatus;
        internal ucLabel lblRefSensorName;
        internal ucLabel lblTime;
        internal ucLabel lblSetPoint;

        /// <summary>
        /// The final this.Size call goes through the hiding Size setter. At height 230 it takes the
        /// tall branch, which confirms Tops 95, 95 and 90 and recomputes lblTime.Top as 135.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblUnit = new ucLabel();
            this.lblValue = new ucNumericLabel();
            this.lblOptions = new ucLabel();
            this.lblSetPoint = new ucLabel();
            this.btnControlStatus = new ucProgressFanButton();
            this.lblRefSensorName = new ucLabel();
            this.lblTime = new ucLabel();
            this.SuspendLayout();
            // 
            // lblUnit
            // 
            this.lblUnit.Alignment = Alignment.MiddleLeft;
            this.lblUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Bold);
            this.lblUnit.Location = new System.Drawing.Point(335, 94);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(60, 40);
            this.lblUnit.TabIndex = 2;
            this.lblUnit.Text = "Unit";
            this.lblUnit.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // lblValue
            // 
            this.lblValue.Alignment = Alignment.MiddleRight;
            this.lblValue.Font = new System.Drawing.Font("Arial", 46F, System.Drawing.FontStyle.Bold);
            this.lblValue.Location = new System.Drawing.Point(110, 95);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(220, 60);
            this.lblValue.TabIndex = 7;
            this.lblValue.Text = "------";
            this.lblValue.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // lblOptions
            // 
            this.lblOptions.Alignment = Alignment.MiddleLeft;
            this.lblOptions.Location = new System.Drawing.Point(2, 1);
            this.lblOptions.Name = "lblOptions";
            this.lblOptions.Size = new System.Drawing.Size(50, 30);
            this.lblOptions.TabIndex = 11;
            this.lblOptions.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
            // 
            // lblSetPoint
            // 
            this.lblSetPoint.Alignment = Alignment.MiddleLeft;
            this.lblSetPoint.Location = new System.Drawing.Point(53, 1);
            this.lblSetPoint.Name = "lblSetPoint";
            this.lblSetPoint.Size = new System.Drawing.Size(150, 30);
            this.lblSetPoint.TabIndex = 10;
            this.lblSetPoint.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
            // 
            // btnControlStatus
            // 
            this.btnControlStatus.BackColor = System.Drawing.Color.Black;
            this.btnControlStatus.FanSpeed = 0D;
            this.btnControlStatus.Location = new System.Drawing.Point(450, 90);
            this.btnControlStatus.Name = "btnControlStatus";
            this.btnControlStatus.Progress = 0D;
            this.btnControlStatus.TabIndex = 12;
            this.btnControlStatus.Text = "ucProgressButton1";
            this.btnControlStatus.TransParent = true;
            // 
            // lblRefSensorName
            // 
            this.lblRefSensorName.Alignment = Alignment.MiddleRight;
            this.lblRefSensorName.IsEllipsis = true;
            this.lblRefSensorName.Location = new System.Drawing.Point(355, 1);
            this.lblRefSensorName.Name = "lblRefSensorName";
            this.lblRefSensorName.Size = new System.Drawing.Size(180, 30);
            this.lblRefSensorName.TabIndex = 13;
            this.lblRefSensorName.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
            // 
            // lblTime
            // 
            this.lblTime.Alignment = Alignment.MiddleLeft;
            this.lblTime.Location = new System.Drawing.Point(335, 135);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(90, 20);
            this.lblTime.TabIndex = 14;
            this.lblTime.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // ucRefChannelControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblOptions);
            this.Controls.Add(this.lblSetPoint);
            this.Controls.Add(this.btnControlStatus);
            this.Controls.Add(this.lblRefSensorName);
            this.Controls.Add(this.lblTime);
            this.Name = "ucRefChannelControl";
            this.Size = new System.Drawing.Size(538, 230);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// This hides the base Size with new. The layout switch runs only when Size is set through
        /// a ucRefChannelControl reference, not through a base-class reference.
        /// </summary>
        public new Size Size
        {
            get { return base.Size; }
            set
            {
                // An unchanged size skips the whole repositioning, so assigning the same size
                // again moves nothing.
                if (base.Size != value)
                {
                    base.Size = value;
                    // A height of 150 or less selects the compact layout with the value row moved
                    // up.
                    if (base.Size.Height <= 150)
                    {
                        // In the compact layout the value bottom is 60 + 60 = 120, so the time
                        // label lands at Top 100.
                        lblValue.Top = 60;
                        lblUnit.Top = 60;
                        // In both layouts the status button sits 4 pixels above the value row.
                        btnControlStatus.Top = 56;
                    }
                    else
                    {
                        lblValue.Top = 95;
                        lblUnit.Top = 95;
                        btnControlStatus.Top = 90;
                    }
                    // Bottom-aligns the time under the value: value Top 95 plus height 60 gives
                    // 155, minus the time height 20 gives Top 135.
                    lblTime.Top = lblValue.Bottom - lblTime.Height;
                }
            }
        }

        /// <summary>
        /// Last controller tick applied. Power and fan are updated only when the tick changes.
        /// </summary>
        private long tickCounter = 0;

        /// <summary>
        /// refCh and its Controller must be non-null, because both are dereferenced here.
        /// InitializeComponent runs before the subscriptions, so the labels exist before any
        /// handler can touch them.
        /// </summary>
        public ucRefChannelControl(RefTestChannel refCh) :
            base(refCh)
        {
            InitializeComponent();

            refCh.OnPVTextChanged += new TestChannel.OnPVTextChangeHandler(refCh_OnPVTextChanged);
            refCh.OnPVOverRanged += new TestChannel.OnPVOverRangeHandler(refCh_OnPVOverRanged);
            refCh.OnStableChanged += new TestChannel.OnStableChangeHandler(refCh_OnStabledChanged);

            // Only an external reference reports online status. The -= before += keeps a single
            // subscription.
            if (!refCh.Controller.IsInternalReference)
            {
                ExternalReferenceChannel.Entity.OnlineStatusChanged -= new OnlineStatusChangedHandler(OnPRTOnlineChanged);
                ExternalReferenceChannel.Entity.OnlineStatusChanged += new OnlineStatusChangedHandler(OnPRTOnlineChanged);
            }
            // These reflect the channel as it is at construction. OnPRTOnlineChanged overwrites
            // them if the external sensor later goes offline.
            lblOptions.Image = refCh.Image;
            lblUnit.Text = refCh.UnitText;
            if (!refCh.Controller.IsInternalReference) lblRefSensorName.Text = ExternalReferenceChannel.Entity.Name;
        }

        /// <summary>
        /// Removing the sensor handler also runs for an internal reference, where it was never
        /// added. Removing an absent delegate leaves the event unchanged.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detach from the channel and sensor events so they no longer reach this control
                // once it is disposed.
                TestChannel.OnPVTextChanged -= new TestChannel.OnPVTextChangeHandler(refCh_OnPVTextChanged);
                TestChannel.OnPVOverRanged -= new TestChannel.OnPVOverRangeHandler(refCh_OnPVOverRanged);
                TestChannel.OnStableChanged -= new TestChannel.OnStableChangeHandler(refCh_OnStabledChanged);
                ExternalReferenceChannel.Entity.OnlineStatusChanged -= new OnlineStatusChangedHandler(OnPRTOnlineChanged);
            }

            // The base is disposed only after every subscription is removed.
            base.Dispose(disposing);
        }


        private void refCh_OnStabledChanged(TestChannel testCh, bool stabled)
        {
            // The first delegate does the UI work on lblValue. The second detaches this handler
            // from TestChannel, and only when TestChannel is non-null.
            UIHelper.UIThread(lblValue,
                             () =>
                             {
                                 // The stable and over-range handlers both set the value colour,
                                 // so the later event decides it.
                                 Color foreColor = stabled ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.HighlightTextClr;
                                 lblValue.ForeColor = foreColor;
                             },
                             () => { if (TestChannel != null) TestChannel.OnStableChanged -= new TestChannel.OnStableChangeHandler(refCh_OnStabledChanged); });
        }

        private void refCh_OnPVOverRanged(TestChannel testCh, bool isOverRange)
        {
            UIHelper.UIThread(lblValue,
                              () =>
                              {
                                  // Clearing over-range always restores the highlight colour,
                                  // whatever the stable state was.
                                  Color foreColor = isOverRange ? ThemesManager.Theme.AlarmTextClr : ThemesManager.Theme.HighlightTextClr;
                                  lblValue.ForeColor = foreColor;
                              },
                              () => { if (TestChannel != null) TestChannel.OnPVOverRanged -= new TestChannel.OnPVOverRangeHandler(refCh_OnPVOverRanged); });
        }

        private void refCh_OnPVTextChanged(TestChannel testCh, string pvText)
        {
            UIHelper.UIThread(lblValue,
                             () =>
                             {
                                 lblValue.Text = pvText;
                                 // For a channel that is not a RefTestChannel, only the text is
                                 // updated, and the button and time stay as they were.
                                 RefTestChannel refTestCh = testCh as RefTestChannel;
                                 if (refTestCh != null)
                                 {
                                     // Status follows every value update. Power and fan follow
                                     // only new live data.
                                     btnControlStatus.Status = refTestCh.Controller.StatusFurnace;
                                     // tickCounter starts at 0, so a first live-data tick of, say,
                                     // 7 updates power and fan and stores 7. Later values with
                                     // tick 7 leave them alone.
                                     if (refTestCh.Controller.Livedata.TickCounter != tickCounter)
                                     {
                                         btnControlStatus.Progress = refTestCh.Controller.OutputPowerPercent;
                                         btnControlStatus.FanSpeed = refTestCh.Controller.FanSpeedPercent;
                                         tickCounter = refTestCh.Controller.Livedata.TickCounter;
                                     }

                                     // The time is refreshed on every value update, not only on
                                     // new ticks.
                                     lblTime.Text = refTestCh.Controller.StabledTimeText;
                                     // The time turns to the stable colour once the controller
                                     // reports the target reached, and uses the info colour
                                     // otherwise.
                                     lblTime.ForeColor = refTestCh.Controller.TargetArrived ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.InfoTextClr;
                                 }
                             },
                             () => { if (TestChannel != null) TestChannel.OnPVTextChanged -= new TestChannel.OnPVTextChangeHandler(refCh_OnPVTextChanged); });
        }

        void OnPRTOnlineChanged(ExternalReferenceChannel ch, bool isOnline)
        {
            // This handler passes only the UI delegate, so it has no detaching fallback like the
            // channel handlers.
            UIHelper.UIThread(this, () =>
            {
                // Only the offline transition acts. The bar warns, then falls back to the
                // channel's own image and unit and clears the sensor name. Coming back online
                // changes nothing here.
                if (!isOnline)
                {
                    // The labels are reset only after the Show call returns.
                    IMessageBox.Show(StringsManager.GetString("ATC_Msg_Controller_ExtRefToIntRef"), StringsManager.GetString("ATC_ExSensor_Msg_Title"), 
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    // Without a TestChannel the warning still appears, but the image, unit and
                    // sensor name keep their external-sensor values.
                    if (this.TestChannel != null)
                    {
                        lblOptions.Image = this.TestChannel.Image;
                        lblUnit.Text = this.TestChannel.UnitText;
                        lblRefSensorName.Text = string.Empty;
                    }
                }
            });
        }
    }
}
