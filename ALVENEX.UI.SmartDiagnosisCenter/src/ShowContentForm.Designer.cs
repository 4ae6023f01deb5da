namespace ALVENEX.UI.SmartDiagnosisCenter
{
    partial class ShowContentForm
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
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.pnlItem = new ALVENEX.Windows.Forms.ucPanel();
            this.lblContent = new System.Windows.Forms.Label();
            this.pnlItem.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TabIndex = 1;
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            // 
            // titleBar
            // 
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            // 
            // pnlItem
            // 
            this.pnlItem.AutoScroll = true;
            this.pnlItem.Controls.Add(this.lblContent);
            this.pnlItem.Location = new System.Drawing.Point(0, 55);
            this.pnlItem.Name = "pnlItem";
            this.pnlItem.Size = new System.Drawing.Size(540, 425);
            // 
            // lblContent
            // 
            this.lblContent.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lblContent.ForeColor = ALVENEX.Resources.ThemesManager.Theme.ForeColor;
            this.lblContent.Location = new System.Drawing.Point(30, 62);
            this.lblContent.Name = "lblContent";
            this.lblContent.Size = new System.Drawing.Size(486, 287);
            // 
            // ShowContentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnlItem);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ShowContentForm";
            this.Text = "DiagnosisCenterForm";
            this.pnlItem.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private System.Windows.Forms.Label lblContent;
        internal ALVENEX.Windows.Forms.ucPanel pnlItem;
    }
}
