using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.Apps.Snapshot
{
    partial class ExportToUSBForm
    {
        private ucToolBar ucToolBar1;
        private ucTitleBar titleBar;
        private ucLabel lblMsg;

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
            this.ucToolBar1 = new ucToolBar();
            this.titleBar = new ucTitleBar();
            this.lblMsg = new ucLabel();
            this.SuspendLayout();
            // 
            // ucToolBar1
            // 
            this.ucToolBar1.Location = new System.Drawing.Point(540, 0);
            this.ucToolBar1.Name = "ucToolBar1";
            this.ucToolBar1.TitleButtons = TitleButtons.LeftCustomRightCustom;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "ATC_Apps_ExportData";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "Export Data";
            // 
            // lblMsg
            // 
            this.lblMsg.LocalizableTextKeyword = "ATC_Apps_USBQuery";
            this.lblMsg.Location = new System.Drawing.Point(70, 160);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(400, 200);
            this.lblMsg.TabIndex = 3;
            this.lblMsg.Text = "Please insert USB disk.";
            this.lblMsg.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // ExportToUSBForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.ucToolBar1);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.lblMsg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ExportToUSBForm";
            this.Text = "ExportToUSBForm";
            this.ResumeLayout(false);
        }
    }
}
