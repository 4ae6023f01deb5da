namespace ALVENEX.UI.SmartDiagnosisCenter.DiagnosisFuncs
{
    partial class OtherInfoForm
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
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.pnl = new ALVENEX.Windows.Forms.ucPanel();
            this.liALVENEXTemperature = new ALVENEX.Windows.Forms.ucListItem();
            this.liVoltageFor5V = new ALVENEX.Windows.Forms.ucListItem();
            this.liVoltageForD3_3V = new ALVENEX.Windows.Forms.ucListItem();
            this.liVoltageFor12V = new ALVENEX.Windows.Forms.ucListItem();
            this.liVoltageFor24V = new ALVENEX.Windows.Forms.ucListItem();
            this.liACFrequency = new ALVENEX.Windows.Forms.ucListItem();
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
            // liALVENEXTemperature
            // 
            this.liALVENEXTemperature.HeadText = "ALVENEXTemperature";
            this.liALVENEXTemperature.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liALVENEXTemperature.LocalizableHeadTextKeyword = "";
            this.liALVENEXTemperature.Location = new System.Drawing.Point(0, 0);
            this.liALVENEXTemperature.Name = "liALVENEXTemperature";
            this.liALVENEXTemperature.Size = new System.Drawing.Size(536, 40);
            this.liALVENEXTemperature.TabIndex = 1;
            // 
            // liVoltageFor5V
            // 
            this.liVoltageFor5V.HeadText = "VoltageFor5V";
            this.liVoltageFor5V.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liVoltageFor5V.LocalizableHeadTextKeyword = "";
            this.liVoltageFor5V.Location = new System.Drawing.Point(0, 120);
            this.liVoltageFor5V.Name = "liVoltageFor5V";
            this.liVoltageFor5V.Size = new System.Drawing.Size(536, 40);
            this.liVoltageFor5V.TabIndex = 2;
            // 
            // liVoltageForD3_3V
            // 
            this.liVoltageForD3_3V.HeadText = "VoltageForD3_3V";
            this.liVoltageForD3_3V.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liVoltageForD3_3V.LocalizableHeadTextKeyword = "";
            this.liVoltageForD3_3V.Location = new System.Drawing.Point(0, 80);
            this.liVoltageForD3_3V.Name = "liVoltageFor5_85V";
            this.liVoltageForD3_3V.Size = new System.Drawing.Size(536, 40);
            this.liVoltageForD3_3V.TabIndex = 3;
            // 
            // liVoltageFor12V
            // 
            this.liVoltageFor12V.HeadText = "VoltageFor12V";
            this.liVoltageFor12V.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liVoltageFor12V.LocalizableHeadTextKeyword = "";
            this.liVoltageFor12V.Location = new System.Drawing.Point(0, 40);
            this.liVoltageFor12V.Name = "liVoltageFor12V";
            this.liVoltageFor12V.Size = new System.Drawing.Size(536, 40);
            this.liVoltageFor12V.TabIndex = 4;
            // 
            // liVoltageFor24V
            // 
            this.liVoltageFor24V.HeadText = "VoltageFor24V";
            this.liVoltageFor24V.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liVoltageFor24V.LocalizableHeadTextKeyword = "";
            this.liVoltageFor24V.Location = new System.Drawing.Point(0, 160);
            this.liVoltageFor24V.Name = "liVoltageFor24V";
            this.liVoltageFor24V.Size = new System.Drawing.Size(536, 40);
            this.liVoltageFor24V.TabIndex = 5;
            // 
            // liACFrequency
            // 
            this.liACFrequency.HeadText = "ACFrequency";
            this.liACFrequency.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liACFrequency.LocalizableHeadTextKeyword = "";
            this.liACFrequency.Location = new System.Drawing.Point(0, 200);
            this.liACFrequency.Name = "liACFrequency";
            this.liACFrequency.Size = new System.Drawing.Size(536, 40);
            this.liACFrequency.TabIndex = 6;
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

        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucPanel pnl;
        private ALVENEX.Windows.Forms.ucListItem liALVENEXTemperature;
        private ALVENEX.Windows.Forms.ucListItem liACFrequency;
        private ALVENEX.Windows.Forms.ucListItem liVoltageFor24V;
        private ALVENEX.Windows.Forms.ucListItem liVoltageFor12V;
        private ALVENEX.Windows.Forms.ucListItem liVoltageForD3_3V;
        private ALVENEX.Windows.Forms.ucListItem liVoltageFor5V;
    }
}
