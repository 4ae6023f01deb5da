/*
 * Lets the user edit a time of day, either to set the system clock or just to confirm a value. The
 * constructor picks the 24-hour or 12-hour editor from DateTimeEx.Is24HourFormat, seeds both with
 * the given time, and wires the toolbar's bottom button to Ok_Click. While open, the form listens
 * to SystemClock.OnDateTimeChanged and shows the current clock time as both editors' title text.
 * It stops listening in OnClosing.
 */
using System;
using System.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using SelreFen.OS;

namespace ALVENEX.UI.Components
{
    public class TimeEditForm : ucForm
    {
        private System.ComponentModel.IContainer components = null;
        private ucToolBar toolBar;
        private ucTitleBar titleBar;
        private ucDateTime ucDateTime1;
        private ucDateTime12 ucDateTimeIn12Hour;

        #region member fields

        /// <summary>
        /// Returns the time given to the constructor; the edited values stay in the editor controls
        /// and are not copied here.
        /// </summary>
        public SelreFen.Application.Core.DateTimeEx CurrentTime
        { get { return currentTime; } }

        private SelreFen.Application.Core.DateTimeEx currentTime = SelreFen.Application.Core.DateTimeEx.Now;

        private bool _Is24HourTime = true;
        /// <summary>
        /// The setter acts only on a change. The field starts true, matching the designer state
        /// (24-hour editor visible, 12-hour hidden). Assigning true leaves the controls as they
        /// are, and assigning false swaps which editor shows.
        /// </summary>
        private bool Is24HourTime {
            get { return _Is24HourTime; }
            set
            {
                if (value != _Is24HourTime)
                {
                    _Is24HourTime = value;

                    if (_Is24HourTime)
                    {
                        this.ucDateTime1.Visible = true;
                        this.ucDateTimeIn12Hour.Visible = false;

                    }
                    else
                    {
                        this.ucDateTime1.Visible = false;
                        this.ucDateTimeIn12Hour.Visible = true;
                    }
                }

            }
        }

        #endregion

        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }

        private bool isSetSystemTime = false;
        /// <summary>
        /// 时间编辑页
        /// </summary>
        /// <param name="setTime">是否为设置本机时间</param>
        /// <param name="dt">待编辑的时间</param>
        public TimeEditForm(bool setTime, SelreFen.Application.Core.DateTimeEx dt)
        {
            InitializeComponent();

            this.currentTime = dt;
            this.isSetSystemTime = setTime;

            this.Is24HourTime = SelreFen.Application.Core.DateTimeEx.Is24HourFormat;

            SuspendLayout();
            this.toolBar.BottomButton.Tapped += Ok_Click;
            // The toolbar's default CancelOk layout gives this button an OK result. Clearing it
            // means a tap does not set the dialog result by itself, so Ok_Click alone decides,
            // including staying open when setting the clock fails.
            this.toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.ucDateTime1.CurrentTime = new TimeSpan(this.CurrentTime.Hour, this.CurrentTime.Minute, this.CurrentTime.Second);
            this.ucDateTimeIn12Hour.CurrentTime = (DateTime)dt;

            SelreFen.Application.Core.SystemClock.OnDateTimeChanged += SystemClock_OnDateTimeChanged;
            // Called once directly so the title text shows a time before the first clock event
            // arrives.
            SystemClock_OnDateTimeChanged(this, this.currentTime);

            ResumeLayout(false);
        }

        public TimeEditForm(bool setTime) : this(setTime, SelreFen.Application.Core.DateTimeEx.Now) { }

        public TimeEditForm(SelreFen.Application.Core.DateTimeEx dt) : this(true, dt) { }

        public TimeEditForm() : this(true, SelreFen.Application.Core.DateTimeEx.Now) { }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolBar = new ucToolBar();
            this.titleBar = new ucTitleBar();
            this.ucDateTime1 = new ucDateTime();
            this.ucDateTimeIn12Hour = new ucDateTime12();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.LocalizableTitleKeyword = "ATC_Setup_DateTime_Time";
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            // 
            // ucDateTime1
            // 
            this.ucDateTime1.CurrentDate = new System.DateTime(2017, 4, 21, 11, 53, 35, 601);
            this.ucDateTime1.CurrentTime = System.TimeSpan.Parse("00:00:00");
            this.ucDateTime1.DateType = DateType.HourMinuteSecond;
            this.ucDateTime1.ForeColor = System.Drawing.Color.FromArgb(150, 150, 150);
            this.ucDateTime1.Location = new System.Drawing.Point(15, 80);
            this.ucDateTime1.MaxHour = 23;
            this.ucDateTime1.MaxHours = 9999;
            this.ucDateTime1.MaxYear = 2099;
            this.ucDateTime1.MinHour = 0;
            this.ucDateTime1.MinHours = 0;
            this.ucDateTime1.MinYear = 2000;
            this.ucDateTime1.Name = "ucDateTime1";
            this.ucDateTime1.Size = new System.Drawing.Size(500, 350);
            this.ucDateTime1.TabIndex = 3;
            this.ucDateTime1.TitleText = "";
            // 
            // ucDateTimeIn12Hour
            // 
            this.ucDateTimeIn12Hour.Font = new System.Drawing.Font("Lucida Sans Unicode", 22F, System.Drawing.FontStyle.Regular);
            this.ucDateTimeIn12Hour.Location = new System.Drawing.Point(15, 80);
            this.ucDateTimeIn12Hour.Name = "ucDateTimeIn12Hour";
            this.ucDateTimeIn12Hour.TabIndex = 3;
            this.ucDateTimeIn12Hour.TitleText = "";
            this.ucDateTimeIn12Hour.Visible = false;
            // 
            // TimeEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.ucDateTime1);
            this.Controls.Add(this.ucDateTimeIn12Hour);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TimeEditForm";
            this.Text = "ATC_Edit_TimeEditForm";
            this.ResumeLayout(false);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            SelreFen.Application.Core.SystemClock.OnDateTimeChanged -= SystemClock_OnDateTimeChanged;
        }

        private void SystemClock_OnDateTimeChanged(object sender, SelreFen.Application.Core.DateTimeEx dt)
        {
            // The update runs through UIHelper.UIThreadSafe with this form as target and writes
            // the same string to both editors, so whichever one is visible shows it.
            UIHelper.UIThreadSafe(this, () =>
            {
                this.ucDateTimeIn12Hour.TitleText = this.ucDateTime1.TitleText = dt.ToTimeString();
            });
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            if (this.isSetSystemTime)
            {
                // The date comes from the clock now, not from the edited value, so only hour,
                // minute and second change: confirming 08:30:00 sets today's date at 08:30:00.
                SelreFen.Application.Core.DateTimeEx curDt = SelreFen.Application.Core.DateTimeEx.Now;
                bool retR = false;
                if (this.Is24HourTime)
                {
                    retR = SelreFen.Application.Core.SystemClock.SetSystemTime(
                        new SelreFen.Application.Core.DateTimeEx(curDt.Year, curDt.Month, curDt.Day,
                        this.ucDateTime1.CurrentTime.Hours, this.ucDateTime1.CurrentTime.Minutes, this.ucDateTime1.CurrentTime.Seconds));
                }
                else
                {
                    retR = SelreFen.Application.Core.SystemClock.SetSystemTime(
                       new SelreFen.Application.Core.DateTimeEx(curDt.Year, curDt.Month, curDt.Day,
                       this.ucDateTimeIn12Hour.CurrentTime.Hour, this.ucDateTimeIn12Hour.CurrentTime.Minute, this.ucDateTimeIn12Hour.CurrentTime.Second));
                }

                // If SetSystemTime returns false, DialogResult is left alone and the form stays
                // open for another try.
                if (retR)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                }

            }
            else
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
