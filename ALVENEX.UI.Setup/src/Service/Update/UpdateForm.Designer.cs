namespace ALVENEX.UI.Setup.Service.Update
{
    partial class UpdateForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.ucLabel1 = new ALVENEX.Windows.Forms.ucLabel();
            this.liUsbUpdate = new ALVENEX.Windows.Forms.ucListItem();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.SuspendLayout();
            // 
            // ucLabel1
            // 
            this.ucLabel1.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F);
            this.ucLabel1.LocalizableTextKeyword = "ATC_Update_USBQuery";
            this.ucLabel1.Location = new System.Drawing.Point(5, 165);
            this.ucLabel1.Name = "ucLabel1";
            this.ucLabel1.Size = new System.Drawing.Size(530, 165);
            this.ucLabel1.TabIndex = 6;
            this.ucLabel1.Text = "Please insert USB disk.";
            this.ucLabel1.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // liUsbUpdate
            // 
            this.liUsbUpdate.HeadText = "Update by USB";
            this.liUsbUpdate.LocalizableHeadTextKeyword = "ATC_Services_UsbUpdate";
            this.liUsbUpdate.Location = new System.Drawing.Point(5, 55);
            this.liUsbUpdate.Name = "liUsbUpdate";
            this.liUsbUpdate.Size = new System.Drawing.Size(530, 55);
            this.liUsbUpdate.TabIndex = 9;
            this.liUsbUpdate.Visible = false;
            this.liUsbUpdate.Tapped += new System.EventHandler(this.liUsbUpdate_Click);
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 10;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.toolBar.LocalizableTitleKeyword = "ATC_Update_Service_Update";
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TabIndex = 1;
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            // 
            // UpdateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.liUsbUpdate);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.ucLabel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "UpdateForm";
            this.Text = "ATC_Setup_UpdateForm";
            this.ResumeLayout(false);

        }

        #endregion

        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucLabel ucLabel1;
        private ALVENEX.Windows.Forms.ucListItem liUsbUpdate;

        private ALVENEX.UI.Components.ucTitleBar titleBar;
    }
}
