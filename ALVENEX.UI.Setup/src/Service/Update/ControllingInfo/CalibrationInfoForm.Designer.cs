namespace ALVENEX.UI.Setup.Service.Update.ControllingInfo
{
    partial class CalibrationInfoForm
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
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.pnl = new ALVENEX.Windows.Forms.ucPanel();
            this.liResistance = new ALVENEX.Windows.Forms.ucListItem();
            this.liRTDOffset = new ALVENEX.Windows.Forms.ucListItem();
            this.liCurrent = new ALVENEX.Windows.Forms.ucListItem();
            this.liADId = new ALVENEX.Windows.Forms.ucListItem();
            this.liACVoltRaw = new ALVENEX.Windows.Forms.ucListItem();
            this.liMilliVoltageRaw = new ALVENEX.Windows.Forms.ucListItem();
            this.liResistanceRaw = new ALVENEX.Windows.Forms.ucListItem();
            this.liMilliVoltage = new ALVENEX.Windows.Forms.ucListItem();
            this.pnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "Calibration Info";
            // 
            // pnl
            // 
            this.pnl.AutoScroll = true;
            this.pnl.Controls.Add(this.liRTDOffset);
            this.pnl.Controls.Add(this.liCurrent);
            this.pnl.Controls.Add(this.liADId);
            this.pnl.Controls.Add(this.liACVoltRaw);
            this.pnl.Controls.Add(this.liMilliVoltageRaw);
            this.pnl.Controls.Add(this.liResistanceRaw);
            this.pnl.Controls.Add(this.liMilliVoltage);
            this.pnl.Controls.Add(this.liResistance);
            this.pnl.Location = new System.Drawing.Point(0, 55);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(540, 425);
            // 
            // liResistance
            // 
            this.liResistance.HeadText = "Resistance(Ω)";
            this.liResistance.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liResistance.LocalizableHeadTextKeyword = "";
            this.liResistance.Location = new System.Drawing.Point(0, 0);
            this.liResistance.Name = "liResistance";
            this.liResistance.Size = new System.Drawing.Size(536, 40);
            this.liResistance.TabIndex = 1;
            this.liResistance.Text = "ucListItem1";
            // 
            // liRTDOffset
            // 
            this.liRTDOffset.HeadText = "RTDOffset";
            this.liRTDOffset.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liRTDOffset.LocalizableHeadTextKeyword = "";
            this.liRTDOffset.Location = new System.Drawing.Point(0, 280);
            this.liRTDOffset.Name = "liRTDOffset";
            this.liRTDOffset.Size = new System.Drawing.Size(536, 40);
            this.liRTDOffset.TabIndex = 8;
            this.liRTDOffset.Text = "ucListItem1";
            // 
            // liCurrent
            // 
            this.liCurrent.HeadText = "Current";
            this.liCurrent.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liCurrent.LocalizableHeadTextKeyword = "";
            this.liCurrent.Location = new System.Drawing.Point(0, 240);
            this.liCurrent.Name = "liCurrent";
            this.liCurrent.Size = new System.Drawing.Size(536, 40);
            this.liCurrent.TabIndex = 7;
            this.liCurrent.Text = "ucListItem1";
            // 
            // liADId
            // 
            this.liADId.HeadText = "ADId";
            this.liADId.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liADId.LocalizableHeadTextKeyword = "";
            this.liADId.Location = new System.Drawing.Point(0, 200);
            this.liADId.Name = "liADId";
            this.liADId.Size = new System.Drawing.Size(536, 40);
            this.liADId.TabIndex = 6;
            this.liADId.Text = "ucListItem1";
            // 
            // liACVoltRaw
            // 
            this.liACVoltRaw.HeadText = "ACVoltRaw(V)";
            this.liACVoltRaw.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liACVoltRaw.LocalizableHeadTextKeyword = "";
            this.liACVoltRaw.Location = new System.Drawing.Point(0, 160);
            this.liACVoltRaw.Name = "liACVoltRaw";
            this.liACVoltRaw.Size = new System.Drawing.Size(536, 40);
            this.liACVoltRaw.TabIndex = 5;
            this.liACVoltRaw.Text = "ucListItem1";
            // 
            // liMilliVoltageRaw
            // 
            this.liMilliVoltageRaw.HeadText = "MilliVoltageRaw(mV)";
            this.liMilliVoltageRaw.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liMilliVoltageRaw.LocalizableHeadTextKeyword = "";
            this.liMilliVoltageRaw.Location = new System.Drawing.Point(0, 120);
            this.liMilliVoltageRaw.Name = "liMilliVoltageRaw";
            this.liMilliVoltageRaw.Size = new System.Drawing.Size(536, 40);
            this.liMilliVoltageRaw.TabIndex = 4;
            this.liMilliVoltageRaw.Text = "ucListItem1";
            // 
            // liResistanceRaw
            // 
            this.liResistanceRaw.HeadText = "ResistanceRaw(Ω)";
            this.liResistanceRaw.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liResistanceRaw.LocalizableHeadTextKeyword = "";
            this.liResistanceRaw.Location = new System.Drawing.Point(0, 80);
            this.liResistanceRaw.Name = "liResistanceRaw";
            this.liResistanceRaw.Size = new System.Drawing.Size(536, 40);
            this.liResistanceRaw.TabIndex = 3;
            this.liResistanceRaw.Text = "ucListItem1";
            // 
            // liMilliVoltage
            // 
            this.liMilliVoltage.HeadText = "MilliVoltage(mV)";
            this.liMilliVoltage.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liMilliVoltage.LocalizableHeadTextKeyword = "";
            this.liMilliVoltage.Location = new System.Drawing.Point(0, 40);
            this.liMilliVoltage.Name = "liMilliVoltage";
            this.liMilliVoltage.Size = new System.Drawing.Size(536, 40);
            this.liMilliVoltage.TabIndex = 2;
            this.liMilliVoltage.Text = "ucListItem1";
            // 
            // CalibrationInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CalibrationInfoForm";
            this.Text = "CalibrationInfoForm";
            this.pnl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.Windows.Forms.ucPanel pnl;
        private ALVENEX.Windows.Forms.ucListItem liResistance;
        private ALVENEX.Windows.Forms.ucListItem liRTDOffset;
        private ALVENEX.Windows.Forms.ucListItem liCurrent;
        private ALVENEX.Windows.Forms.ucListItem liADId;
        private ALVENEX.Windows.Forms.ucListItem liACVoltRaw;
        private ALVENEX.Windows.Forms.ucListItem liMilliVoltageRaw;
        private ALVENEX.Windows.Forms.ucListItem liResistanceRaw;
        private ALVENEX.Windows.Forms.ucListItem liMilliVoltage;
    }
}
