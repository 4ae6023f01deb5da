namespace ALVENEX.UI.Setup.Service.ElectricalCalibration
{
    partial class SwitchZeroProcessForm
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
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.lblStatus = new ALVENEX.Windows.Forms.ucNumericLabel();
            this.lblValue = new ALVENEX.Windows.Forms.ucNumericLabel();
            this.lblUnit = new ALVENEX.Windows.Forms.ucLabel();
            this.btnZero = new ALVENEX.Windows.Forms.ucButton();
            this.btnCancelZero = new ALVENEX.Windows.Forms.ucButton();
            this.lblChannelName = new ALVENEX.Windows.Forms.ucLabel();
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
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(110, 145);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(280, 48);
            this.lblStatus.TabIndex = 2;
            this.lblStatus.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblValue
            // 
            this.lblValue.Alignment = ALVENEX.Windows.Forms.Alignment.BottomLeft;
            this.lblValue.Location = new System.Drawing.Point(110, 230);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(280, 48);
            this.lblValue.TabIndex = 3;
            this.lblValue.Text = "0.000";
            this.lblValue.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblUnit
            // 
            this.lblUnit.Location = new System.Drawing.Point(409, 218);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(60, 60);
            this.lblUnit.TabIndex = 4;
            this.lblUnit.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // btnZero
            // 
            this.btnZero.LocalizableTextKeyword = "ATC_Zero";
            this.btnZero.Location = new System.Drawing.Point(110, 335);
            this.btnZero.Name = "btnZero";
            this.btnZero.Size = new System.Drawing.Size(160, 80);
            this.btnZero.TabIndex = 5;
            this.btnZero.Text = "Zero";
            this.btnZero.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageAboveText;
            this.btnZero.TransParent = true;
            this.btnZero.Tapped += new System.EventHandler(this.btnZero_Click);
            // 
            // btnCancelZero
            // 
            this.btnCancelZero.LocalizableTextKeyword = "ATC_Cancel";
            this.btnCancelZero.Location = new System.Drawing.Point(309, 335);
            this.btnCancelZero.Name = "btnCancelZero";
            this.btnCancelZero.Size = new System.Drawing.Size(160, 80);
            this.btnCancelZero.TabIndex = 6;
            this.btnCancelZero.Text = "Cancel";
            this.btnCancelZero.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageAboveText;
            this.btnCancelZero.TransParent = true;
            this.btnCancelZero.Tapped += new System.EventHandler(this.btnCancelZero_Click);
            // 
            // lblChannelName
            // 
            this.lblChannelName.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblChannelName.Location = new System.Drawing.Point(1, 1);
            this.lblChannelName.Name = "lblChannelName";
            this.lblChannelName.Size = new System.Drawing.Size(80, 52);
            this.lblChannelName.TabIndex = 12;
            this.lblChannelName.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblChannelName.Transparent = true;
            // 
            // SwitchZeroProcessForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.btnCancelZero);
            this.Controls.Add(this.btnZero);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.lblChannelName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SwitchZeroProcessForm";
            this.Text = "SwitchZeroProcessForm";
            this.Text = "ATC_Setup_SwitchZeroProcessForm";
            this.ResumeLayout(false);

        }

        #endregion

        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucNumericLabel lblStatus;
        private ALVENEX.Windows.Forms.ucNumericLabel lblValue;
        private ALVENEX.Windows.Forms.ucLabel lblUnit;
        private ALVENEX.Windows.Forms.ucButton btnZero;
        private ALVENEX.Windows.Forms.ucButton btnCancelZero;
        private ALVENEX.Windows.Forms.ucLabel lblChannelName;
    }
}
