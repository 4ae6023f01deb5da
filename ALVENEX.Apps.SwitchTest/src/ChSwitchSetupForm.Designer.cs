namespace ALVENEX.Apps.SwitchTest
{
    partial class ChSwitchSetupForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.liSwitchType = new ALVENEX.Windows.Forms.ucListItem();
            this.liChannelOpen = new ALVENEX.Windows.Forms.ucListOptionsItem();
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
            // 
            // liSwitchType
            // 
            this.liSwitchType.HeadText = "Switch Type";
            this.liSwitchType.LocalizableHeadTextKeyword = "ATC_Task_SwitchTypes";
            this.liSwitchType.Location = new System.Drawing.Point(5, 115);
            this.liSwitchType.Name = "liSwitchType";
            this.liSwitchType.Size = new System.Drawing.Size(530, 55);
            this.liSwitchType.TabIndex = 25;
            this.liSwitchType.Tapped += new System.EventHandler(this.liSwitchType_Click);
            // 
            // liChannelOpen
            // 
            this.liChannelOpen.Border = true;
            this.liChannelOpen.HeadText = "Channel enable";
            this.liChannelOpen.LocalizableHeadTextKeyword = "ATC_Applications_SwitchTest_ChannelEnable";
            this.liChannelOpen.LocalizeableOptionsTextKeywords = new string[] {
        "ATC_On",
        "ATC_Off"};
            this.liChannelOpen.Location = new System.Drawing.Point(5, 60);
            this.liChannelOpen.Name = "liChannelOpen";
            this.liChannelOpen.OptionsTexts = new string[] {
        "ON",
        "OFF"};
            this.liChannelOpen.Size = new System.Drawing.Size(530, 55);
            this.liChannelOpen.TabIndex = 26;
            this.liChannelOpen.Text = "ucListOptionsItem1";
            this.liChannelOpen.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.liChannelOpen_OnOptionsSelectedChanged);
            // 
            // ChSwitchSetupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liChannelOpen);
            this.Controls.Add(this.liSwitchType);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ChSwitchSetupForm";
            this.Text = "ChSwitchSetupForm";
            this.ResumeLayout(false);

        }
        #endregion

        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucListItem liSwitchType;
        private ALVENEX.Windows.Forms.ucListOptionsItem liChannelOpen;
    }
}
