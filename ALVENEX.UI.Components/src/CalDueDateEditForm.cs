/*
 * Lets the user pick a calibration due date. The constructor loads ATCCalibration.CalDueDate into
 * the date control. Tapping the tool bar's bottom button writes the chosen date back to
 * ATCCalibration.CalDueDate and sets DialogResult to OK.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using ALVENEX.Core.Settings;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using SelreFen.OS;

namespace ALVENEX.UI.Components
{
    public class CalDueDateEditForm : ucForm
    {
        private ucDateTime dateTime;

        private ucTitleBar titleBar;

        private ucToolBar toolBar;

        /// <summary>
        /// Reads ATCCalibration.CalDueDate rather than the control, and keeps only year, month and
        /// day, so any time of day is dropped.
        /// </summary>
        public DateTime CalDueDate
        {
            get
            {
                return new DateTime(ATCCalibration.CalDueDate.Year, ATCCalibration.CalDueDate.Month, ATCCalibration.CalDueDate.Day);
            }
        }

        public String Title
        {
            get { return this.titleBar.Title; }
            // The keyword must be cleared first: ucTitleBar.Title returns a localized string
            // whenever the keyword is non-empty and resolves, and that string would hide the text
            // set here.
            set { this.titleBar.LocalizableTitleKeyword = null; this.titleBar.Title = value; }
        }

        private IContainer components = null;

        public CalDueDateEditForm()
        {
            this.InitializeComponent();
            // This runs after InitializeComponent, so the stored date replaces the designer's
            // placeholder date and time; the control's year range is limited to 2000 through 2099
            // in InitializeComponent.
            this.dateTime.CurrentDate = new DateTime(ATCCalibration.CalDueDate.Year, ATCCalibration.CalDueDate.Month, ATCCalibration.CalDueDate.Day);
            this.dateTime.TitleText = ATCCalibration.CalDueDate.ToString("yyyy-MM-dd", DateTimeFormatInfo.InvariantInfo);

            //解决点击Finsh钮后 也会触发OK键的问题。
            this.toolBar.BottomButton.Tapped += new EventHandler(Ok_Click);
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            ATCCalibration.CalDueDate = this.dateTime.CurrentDate;

            this.DialogResult = DialogResult.OK;
        }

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
            this.dateTime = new ALVENEX.UI.Components.ucDateTime();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.SuspendLayout();
            // 
            // dateTime
            // 
            this.dateTime.CurrentDate = new System.DateTime(2019, 4, 15, 16, 25, 7, 830);
            this.dateTime.CurrentTime = System.TimeSpan.Parse("00:00:00");
            this.dateTime.DateType = ALVENEX.UI.Components.DateType.YearMonthDay;
            this.dateTime.ForeColor = System.Drawing.Color.FromArgb(150, 150, 150);
            this.dateTime.Location = new System.Drawing.Point(15, 85);
            this.dateTime.MaxHour = 23;
            this.dateTime.MaxHours = 9999;
            this.dateTime.MaxYear = 2099;
            this.dateTime.MinHour = 0;
            this.dateTime.MinHours = 0;
            this.dateTime.MinYear = 2000;
            this.dateTime.Name = "dateTime";
            this.dateTime.Size = new System.Drawing.Size(500, 350);
            this.dateTime.TabIndex = 0;
            this.dateTime.TitleText = "";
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
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // CalDueDateEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.dateTime);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CalDueDateEditForm";
            this.Text = "CalDueDateEditForm";
            this.ResumeLayout(false);

        }
    }
}
