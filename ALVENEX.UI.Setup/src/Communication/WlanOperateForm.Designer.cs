namespace ALVENEX.UI.Setup.Communication
{
    partial class WlanOperateForm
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
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.btnConnect = new ALVENEX.Windows.Forms.ucRadioButton();
            this.btnDelete = new ALVENEX.Windows.Forms.ucRadioButton();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "ATC_WLAN_SelectOperation";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 9;
            this.titleBar.Title = "";
            // 
            // btnConnect
            // 
            this.btnConnect.Image = null;
            this.btnConnect.LocalizableTextKeyword = "ATC_WLAN_ConnectToPoint";
            this.btnConnect.Location = new System.Drawing.Point(5, 56);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(530, 65);
            this.btnConnect.TabIndex = 11;
            this.btnConnect.Tapped += new System.EventHandler(this.btnConnect_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Image = null;
            this.btnDelete.LocalizableTextKeyword = "ATC_WLAN_DeletePoint";
            this.btnDelete.Location = new System.Drawing.Point(5, 126);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(530, 65);
            this.btnDelete.TabIndex = 12;
            this.btnDelete.Tapped += new System.EventHandler(this.btnDelete_Click);
            // 
            // WlanOperateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.btnDelete);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "WlanOperateForm";
            this.Text = "ATC_Setup_WlanInfoForm";
            this.ResumeLayout(false);

        }

        #endregion
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.Windows.Forms.ucRadioButton btnConnect;
        private ALVENEX.Windows.Forms.ucRadioButton btnDelete;
    }
}
