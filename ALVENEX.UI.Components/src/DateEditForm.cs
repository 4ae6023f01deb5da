/*
 * A modal form for picking a date with a ucDateTime control. While it is open, the control's title
 * shows the current system date, kept up to date through SystemClock's change event. The form
 * subscribes to that event in the constructor and unsubscribes when it closes. On confirm it
 * either writes the picked date to the system clock or just records it, and it sets
 * DialogResult.OK only when that step succeeds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.OS;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Components
{
    public class DateEditForm : ucForm
    {
        /// <summary>
        /// Designer container that Dispose releases when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.ucDateTime1 = new ucDateTime();
            this.TitleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.SuspendLayout();
            // 
            // ucDateTime1
            // 
            this.ucDateTime1.CurrentDate = new System.DateTime(2017, 4, 20, 17, 42, 37, 0);
            this.ucDateTime1.CurrentTime = System.TimeSpan.Parse("00:00:00");
            this.ucDateTime1.DateType = ALVENEX.UI.Components.DateType.YearMonthDay;
            this.ucDateTime1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.ucDateTime1.Location = new System.Drawing.Point(15, 85);
            this.ucDateTime1.MaxHour = 23;
            this.ucDateTime1.MaxHours = 9999;
            this.ucDateTime1.MaxYear = 2099;
            this.ucDateTime1.MinHour = 0;
            this.ucDateTime1.MinHours = 0;
            this.ucDateTime1.MinYear = 2000;
            this.ucDateTime1.Name = "ucDateTime1";
            this.ucDateTime1.Size = new System.Drawing.Size(500, 350);
            this.ucDateTime1.TabIndex = 4;
            this.ucDateTime1.TitleText = "";
            // 
            // TitleBar
            // 
            this.TitleBar.Image = null;
            this.TitleBar.LocalizableTitleKeyword = "";
            this.TitleBar.Location = new System.Drawing.Point(0, 0);
            this.TitleBar.Name = "TitleBar";
            this.TitleBar.TabIndex = 3;
            this.TitleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.LocalizableTitleKeyword = "ATC_Setup_DateTime_Date";
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // DateEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.ucDateTime1);
            this.Controls.Add(this.TitleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DateEditForm";
            this.Text = "ATC_Edit_DateEditForm";
            this.ResumeLayout(false);
        }

        #endregion

        private ucToolBar toolBar;
        private ucTitleBar TitleBar;
        private ucDateTime ucDateTime1;

        /// <summary>
        /// Current date
        /// </summary>
        public DateTimeEx CurrentDateEx
        {
            get
            {
                return currentDate;
            }
        }

        /// <summary>
        /// Current date
        /// </summary>
        public DateTime CurrentDate
        {
            get
            {
                // Returns the stored value with its time of day dropped, so a value of 5:30 pm on
                // a given day comes back as midnight of that day.
                return new DateTime(currentDate.Year, currentDate.Month, currentDate.Day);
            }
        }

        /// <summary>
        /// Starts at the current moment; every constructor overwrites it with the date it was
        /// passed.
        /// </summary>
        private DateTimeEx currentDate = DateTimeEx.Now;
        /// <summary>
        /// Caption text
        /// </summary>
        public string Title
        {
            get { return TitleBar.Title; }
            set
            {
                // The keyword is cleared before the literal text is assigned, so the title bar is
                // left with this text and no keyword.
                TitleBar.LocalizableTitleKeyword = null;
                TitleBar.Title = value;
            }
        }

        /// <summary>
        /// When true, Ok_Click writes the picked date to the system clock; when false it only
        /// stores the date and closes.
        /// </summary>
        bool isSetSystemDate = false;
        /// <summary>
        /// Constructor
        /// </summary>
        public DateEditForm(bool isSetDate, DateTimeEx dt)
        {
            InitializeComponent();

            this.isSetSystemDate = isSetDate;
            currentDate = dt;
            this.SuspendLayout();

            // Only the date part goes to the picker; the time of day is taken from the clock again
            // when the date is applied.
            this.ucDateTime1.CurrentDate = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day);
            this.toolBar.BottomButton.Tapped += new EventHandler(this.Ok_Click);
            // With no dialog result on the button, tapping it does not close the form by itself;
            // only Ok_Click sets the result.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;

            //观察系统时间
            SystemClock.OnDateTimeChanged += new OnDateTimeChangedHandler(SystemClock_OnDateTimeChanged);
            // Called once directly so the title shows the given date at once, without waiting for
            // the first clock event.
            SystemClock_OnDateTimeChanged(this, currentDate);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="isSetSystemDate">is set system date</param>
        public DateEditForm(bool isSetSystemDate) : this(isSetSystemDate, DateTimeEx.Now) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dt">Date</param>
        public DateEditForm(DateTimeEx dt) : this(true, dt) { }

        /// <summary>
        /// Constructor
        /// </summary>
        public DateEditForm() : this(true, DateTimeEx.Now) { }

        private void SystemClock_OnDateTimeChanged(object sender, DateTimeEx dt)
        {
            // The title is changed through UIHelper.UIThreadSafe so the control is updated on the
            // form's thread.
            UIHelper.UIThreadSafe(this, () => { ucDateTime1.TitleText = dt.ToDateString(); });
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // A new delegate for the same method and target is equal to the one added, so this
            // removes the subscription; otherwise the static event would keep calling into and
            // holding this form.
            SystemClock.OnDateTimeChanged -= new OnDateTimeChangedHandler(SystemClock_OnDateTimeChanged);
        }

        /// <summary>
        /// Ok
        /// </summary>
        private void Ok_Click(object sender, EventArgs e)
        {
            currentDate = ucDateTime1.CurrentDate;
            if (isSetSystemDate)
            {
                DateTimeEx dt = DateTimeEx.Now;
                // Combines the picked year, month and day with the current hour, minute and
                // second, so changing the date leaves the clock time alone. If SetSystemTime
                // returns false, no result is set and the form stays open.
                if (SystemClock.SetSystemTime(new DateTimeEx(ucDateTime1.CurrentDate.Year, ucDateTime1.CurrentDate.Month, ucDateTime1.CurrentDate.Day,
                    dt.Hour, dt.Minute, dt.Second)))
                {
                    base.DialogResult = DialogResult.OK;
                }
            }
            else
                base.DialogResult = DialogResult.OK;
        }
    }
}
