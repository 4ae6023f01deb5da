/*
 * Shows a borderless dialog for editing a duration as hours, minutes and seconds. The constructor
 * loads the given span into the embedded date-time control and its title, and tapping the
 * toolbar's bottom button copies the control's value back and closes the dialog with OK. Days are
 * folded into hours and fractions of a second are dropped.
 */
namespace ALVENEX.UI.Components
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using ALVENEX.Resources;
    using ALVENEX.Core;
    using SelreFen.Application.Core;
    using SelreFen.Conversion;

    public class TimeSpanEditForm : ALVENEX.Windows.Forms.ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucDateTime ucDateTime1;

        public TimeSpan TimeSpan
        {
            get { return this.timeSpan; }
        }

        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }

        private TimeSpan timeSpan = TimeSpan.Zero;

        private System.ComponentModel.IContainer components = null;

        public TimeSpanEditForm(TimeSpan ts)
        {
            this.InitializeComponent();

            // Set before the control is filled, because that step reads the value back through the
            // TimeSpan property.
            this.timeSpan = ts;

            this.SuspendLayout();

            this.toolBar.BottomButton.Tapped += new EventHandler(this.Ok_Click);
            // With None, the button does not close the form by itself, so Ok_Click can store the
            // value before setting OK.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;

            // Whole days become hours; for example 1.02:30:15.5 shows as 26:30:15, without the
            // half second.
            this.ucDateTime1.CurrentTime = new TimeSpan((int)this.TimeSpan.TotalHours, this.TimeSpan.Minutes, this.TimeSpan.Seconds);
            this.ucDateTime1.TitleText = string.Format("{0}:{1}:{2}", (int)ts.TotalHours, ts.Minutes, ts.Seconds); 

            this.ResumeLayout(false);
        }

        public TimeSpanEditForm()
            : this(TimeSpan.Zero)
        {
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            DateTimeEx now = DateTimeEx.Now;

            // Until this handler runs, TimeSpan still returns the value passed to the constructor.
            this.timeSpan = new TimeSpan((int)this.ucDateTime1.CurrentTime.TotalHours, this.ucDateTime1.CurrentTime.Minutes, this.ucDateTime1.CurrentTime.Seconds);

            this.DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.ucDateTime1 = new ucDateTime();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TabIndex = 1;
            // 
            // ucDateTime1
            // 
            this.ucDateTime1.CurrentDate = new System.DateTime(2017, 4, 21, 13, 58, 21, 416);
            this.ucDateTime1.CurrentTime = System.TimeSpan.Parse("00:00:00");
            this.ucDateTime1.DateType = DateType.TimeSpan;
            this.ucDateTime1.Location = new System.Drawing.Point(15, 85);
            this.ucDateTime1.MaxHour = 23;
            this.ucDateTime1.MaxHours = 9999;
            this.ucDateTime1.MaxYear = 2099;
            this.ucDateTime1.MinHour = 0;
            this.ucDateTime1.MinHours = 0;
            this.ucDateTime1.MinYear = 2000;
            this.ucDateTime1.Name = "ucDateTime1";
            this.ucDateTime1.Size = new System.Drawing.Size(500, 350);
            this.ucDateTime1.TabIndex = 2;
            this.ucDateTime1.TitleText = "";
            // 
            // TimeSpanEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.ucDateTime1);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TimeSpanEditForm";
            this.Text = "TimeSpanEditForm";
            this.ResumeLayout(false);

        }

        #endregion


    }
}
