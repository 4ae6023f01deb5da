namespace ALVENEX.UI.Setup
{
    partial class DateTimeForm
    {
        private System.ComponentModel.IContainer components = null;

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
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.liDateFormat = new ALVENEX.Windows.Forms.ucListItem();
            this.liDateSeparator = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.liDate = new ALVENEX.Windows.Forms.ucListItem();
            this.liTime = new ALVENEX.Windows.Forms.ucListItem();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.li24HourTime = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.liTimeZone = new ALVENEX.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Date & Time";
            // 
            // liDateFormat
            // 
            this.liDateFormat.HeadText = "Date Format";
            this.liDateFormat.LocalizableHeadTextKeyword = "ATC_Setup_DateTime_DateFormat";
            this.liDateFormat.Location = new System.Drawing.Point(5, 165);
            this.liDateFormat.Name = "liDateFormat";
            this.liDateFormat.Size = new System.Drawing.Size(530, 55);
            this.liDateFormat.TabIndex = 3;
            this.liDateFormat.Tapped += new System.EventHandler(this.liDateFormat_Click);
            // 
            // liDateSeparator
            // 
            this.liDateSeparator.Border = true;
            this.liDateSeparator.HeadText = "Date Separator";
            this.liDateSeparator.LocalizableHeadTextKeyword = "ATC_Setup_DateTime_Separator";
            this.liDateSeparator.LocalizeableOptionsTextKeywords = null;
            this.liDateSeparator.Location = new System.Drawing.Point(5, 220);
            this.liDateSeparator.Name = "liDateSeparator";
            this.liDateSeparator.OptionsTexts = null;
            this.liDateSeparator.Size = new System.Drawing.Size(530, 55);
            this.liDateSeparator.TabIndex = 2;
            this.liDateSeparator.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.liDateSeparator_OnOptionsSelectedChanged);
            // 
            // liDate
            // 
            this.liDate.HeadText = "Date";
            this.liDate.LocalizableHeadTextKeyword = "ATC_Setup_DateTime_Date";
            this.liDate.Location = new System.Drawing.Point(5, 110);
            this.liDate.Name = "liDate";
            this.liDate.Size = new System.Drawing.Size(530, 55);
            this.liDate.TabIndex = 1;
            this.liDate.TailText = "2000-1-1";
            this.liDate.Tapped += new System.EventHandler(this.liDate_Click);
            // 
            // liTime
            // 
            this.liTime.HeadText = "Time";
            this.liTime.LocalizableHeadTextKeyword = "ATC_Setup_DateTime_Time";
            this.liTime.Location = new System.Drawing.Point(5, 55);
            this.liTime.Name = "liTime";
            this.liTime.Size = new System.Drawing.Size(530, 55);
            this.liTime.TabIndex = 0;
            this.liTime.TailText = "11:11";
            this.liTime.Tapped += new System.EventHandler(this.liTime_Click);
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            // 
            // li24HourTime
            // 
            this.li24HourTime.Border = true;
            this.li24HourTime.LocalizableHeadTextKeyword = "24HourTime";
            this.li24HourTime.LocalizeableOptionsTextKeywords = new string[] {
                "ATC_On",
                "ATC_Off"};
            this.li24HourTime.Location = new System.Drawing.Point(5, 275);
            this.li24HourTime.Name = "li24HourTime";
            this.li24HourTime.OptionsTexts = new string[] {
                "",
                ""};
            this.li24HourTime.Size = new System.Drawing.Size(530, 55);
            this.li24HourTime.TabIndex = 4;
            this.li24HourTime.Text = "ucListOptionsItem1";
            this.li24HourTime.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.li24HourTime_OnOptionsSelectedChanged);
            // 
            // liTimeZone
            // 
            this.liTimeZone.LocalizableHeadTextKeyword = "TimeZone";
            this.liTimeZone.Location = new System.Drawing.Point(5, 330);
            this.liTimeZone.Name = "liTimeZone";
            this.liTimeZone.Size = new System.Drawing.Size(530, 55);
            this.liTimeZone.TabIndex = 5;
            this.liTimeZone.Text = "ucListItem1";
            this.liTimeZone.Tapped += new System.EventHandler(this.liTimeZone_Tapped);
            // 
            // DateTimeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liTimeZone);
            this.Controls.Add(this.li24HourTime);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.liTime);
            this.Controls.Add(this.liDate);
            this.Controls.Add(this.liDateSeparator);
            this.Controls.Add(this.liDateFormat);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DateTimeForm";
            this.Text = "ATC_Setup_DateTimeForm";
            this.ResumeLayout(false);
        }

        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.Windows.Forms.ucListItem liDateFormat;
        private ALVENEX.Windows.Forms.ucListOptionsItem liDateSeparator;
        private ALVENEX.Windows.Forms.ucListItem liDate;
        private ALVENEX.Windows.Forms.ucListItem liTime;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucListOptionsItem li24HourTime;
        private ALVENEX.Windows.Forms.ucListItem liTimeZone;
    }
}
