namespace ALVENEX.UI.Setup.Service.Update.ControllingInfo
{
    partial class OtherInfoForm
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
            this.pnl = new ALVENEX.Windows.Forms.ucPanel();
            this.liCompressorHeatingPwm = new ALVENEX.Windows.Forms.ucListItem();
            this.liCompressorHeatingTarget = new ALVENEX.Windows.Forms.ucListItem();
            this.liCompressorHeatingNormal = new ALVENEX.Windows.Forms.ucListItem();
            this.liACFrequency = new ALVENEX.Windows.Forms.ucListItem();
            this.liVoltageFor24V = new ALVENEX.Windows.Forms.ucListItem();
            this.liVoltageFor12V = new ALVENEX.Windows.Forms.ucListItem();
            this.liVoltageForD3_3V = new ALVENEX.Windows.Forms.ucListItem();
            this.liVoltageFor5V = new ALVENEX.Windows.Forms.ucListItem();
            this.liALVENEXTemperature = new ALVENEX.Windows.Forms.ucListItem();
            this.pnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Other Info";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // pnl
            // 
            this.pnl.AutoScroll = true;
            this.pnl.Controls.Add(this.liCompressorHeatingPwm);
            this.pnl.Controls.Add(this.liCompressorHeatingTarget);
            this.pnl.Controls.Add(this.liCompressorHeatingNormal);
            this.pnl.Controls.Add(this.liACFrequency);
            this.pnl.Controls.Add(this.liVoltageFor24V);
            this.pnl.Controls.Add(this.liVoltageFor12V);
            this.pnl.Controls.Add(this.liVoltageForD3_3V);
            this.pnl.Controls.Add(this.liVoltageFor5V);
            this.pnl.Controls.Add(this.liALVENEXTemperature);
            this.pnl.Location = new System.Drawing.Point(0, 55);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(540, 425);
            // 
            // liCompressorHeatingPwm
            // 
            this.liCompressorHeatingPwm.HeadText = "CompressorHeatingPwm";
            this.liCompressorHeatingPwm.IsSpecial = false;
            this.liCompressorHeatingPwm.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liCompressorHeatingPwm.LocalizableHeadTextKeyword = "";
            this.liCompressorHeatingPwm.Location = new System.Drawing.Point(0, 320);
            this.liCompressorHeatingPwm.Name = "liCompressorHeatingPwm";
            this.liCompressorHeatingPwm.Size = new System.Drawing.Size(536, 40);
            this.liCompressorHeatingPwm.TabIndex = 9;
            // 
            // liCompressorHeatingTarget
            // 
            this.liCompressorHeatingTarget.HeadText = "CompressorHeatingTarget";
            this.liCompressorHeatingTarget.IsSpecial = false;
            this.liCompressorHeatingTarget.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liCompressorHeatingTarget.LocalizableHeadTextKeyword = "";
            this.liCompressorHeatingTarget.Location = new System.Drawing.Point(0, 280);
            this.liCompressorHeatingTarget.Name = "liCompressorHeatingTarget";
            this.liCompressorHeatingTarget.Size = new System.Drawing.Size(536, 40);
            this.liCompressorHeatingTarget.TabIndex = 8;
            // 
            // liCompressorHeatingNormal
            // 
            this.liCompressorHeatingNormal.HeadText = "IsCompressorHeatingNormal";
            this.liCompressorHeatingNormal.IsSpecial = false;
            this.liCompressorHeatingNormal.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liCompressorHeatingNormal.LocalizableHeadTextKeyword = "";
            this.liCompressorHeatingNormal.Location = new System.Drawing.Point(0, 240);
            this.liCompressorHeatingNormal.Name = "liCompressorHeatingNormal";
            this.liCompressorHeatingNormal.Size = new System.Drawing.Size(536, 40);
            this.liCompressorHeatingNormal.TabIndex = 7;
            // 
            // liACFrequency
            // 
            this.liACFrequency.HeadText = "ACFrequency";
            this.liACFrequency.IsSpecial = false;
            this.liACFrequency.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liACFrequency.LocalizableHeadTextKeyword = "";
            this.liACFrequency.Location = new System.Drawing.Point(0, 200);
            this.liACFrequency.Name = "liACFrequency";
            this.liACFrequency.Size = new System.Drawing.Size(536, 40);
            this.liACFrequency.TabIndex = 6;
            // 
            // liVoltageFor24V
            // 
            this.liVoltageFor24V.HeadText = "VoltageFor24V";
            this.liVoltageFor24V.IsSpecial = false;
            this.liVoltageFor24V.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liVoltageFor24V.LocalizableHeadTextKeyword = "";
            this.liVoltageFor24V.Location = new System.Drawing.Point(0, 160);
            this.liVoltageFor24V.Name = "liVoltageFor24V";
            this.liVoltageFor24V.Size = new System.Drawing.Size(536, 40);
            this.liVoltageFor24V.TabIndex = 5;
            // 
            // liVoltageFor12V
            // 
            this.liVoltageFor12V.HeadText = "VoltageFor12V";
            this.liVoltageFor12V.IsSpecial = false;
            this.liVoltageFor12V.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liVoltageFor12V.LocalizableHeadTextKeyword = "";
            this.liVoltageFor12V.Location = new System.Drawing.Point(0, 40);
            this.liVoltageFor12V.Name = "liVoltageFor12V";
            this.liVoltageFor12V.Size = new System.Drawing.Size(536, 40);
            this.liVoltageFor12V.TabIndex = 4;
            // 
            // liVoltageForD3_3V
            // 
            this.liVoltageForD3_3V.HeadText = "VoltageForD3_3V";
            this.liVoltageForD3_3V.IsSpecial = false;
            this.liVoltageForD3_3V.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liVoltageForD3_3V.LocalizableHeadTextKeyword = "";
            this.liVoltageForD3_3V.Location = new System.Drawing.Point(0, 80);
            this.liVoltageForD3_3V.Name = "liVoltageForD3_3V";
            this.liVoltageForD3_3V.Size = new System.Drawing.Size(536, 40);
            this.liVoltageForD3_3V.TabIndex = 3;
            // 
            // liVoltageFor5V
            // 
            this.liVoltageFor5V.HeadText = "VoltageFor5V";
            this.liVoltageFor5V.IsSpecial = false;
            this.liVoltageFor5V.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liVoltageFor5V.LocalizableHeadTextKeyword = "";
            this.liVoltageFor5V.Location = new System.Drawing.Point(0, 120);
            this.liVoltageFor5V.Name = "liVoltageFor5V";
            this.liVoltageFor5V.Size = new System.Drawing.Size(536, 40);
            this.liVoltageFor5V.TabIndex = 2;
            // 
            // liALVENEXTemperature
            // 
            this.liALVENEXTemperature.HeadText = "ALVENEXTemperature";
            this.liALVENEXTemperature.IsSpecial = false;
            this.liALVENEXTemperature.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liALVENEXTemperature.LocalizableHeadTextKeyword = "";
            this.liALVENEXTemperature.Location = new System.Drawing.Point(0, 0);
            this.liALVENEXTemperature.Name = "liALVENEXTemperature";
            this.liALVENEXTemperature.Size = new System.Drawing.Size(536, 40);
            this.liALVENEXTemperature.TabIndex = 1;
            // 
            // OtherInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "OtherInfoForm";
            this.Text = "OtherInfoForm";
            this.pnl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucPanel pnl;
        private ALVENEX.Windows.Forms.ucListItem liALVENEXTemperature;
        private ALVENEX.Windows.Forms.ucListItem liACFrequency;
        private ALVENEX.Windows.Forms.ucListItem liVoltageFor24V;
        private ALVENEX.Windows.Forms.ucListItem liVoltageFor12V;
        private ALVENEX.Windows.Forms.ucListItem liVoltageForD3_3V;
        private ALVENEX.Windows.Forms.ucListItem liVoltageFor5V;
        private ALVENEX.Windows.Forms.ucListItem liCompressorHeatingPwm;
        private ALVENEX.Windows.Forms.ucListItem liCompressorHeatingTarget;
        private ALVENEX.Windows.Forms.ucListItem liCompressorHeatingNormal;
    }
}
