namespace ALVENEX.UI.Setup.Service {
    partial class ControllerCalibrationSelectForm {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.liR = new ALVENEX.Windows.Forms.ucListItem();
            this.limV = new ALVENEX.Windows.Forms.ucListItem();
            this.liSensorCal = new ALVENEX.Windows.Forms.ucListItem();
            this.liControlResistance = new ALVENEX.Windows.Forms.ucListItem();
            this.liControlmV = new ALVENEX.Windows.Forms.ucListItem();
            this.licorrRes = new ALVENEX.Windows.Forms.ucListItem();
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
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = true;
            // 
            // liR
            // 
            this.liR.HeadText = "Resistance calibration";
            this.liR.LocalizableHeadTextKeyword = "ATC_Calibration_ControlR";
            this.liR.Location = new System.Drawing.Point(5, 60);
            this.liR.Name = "liR";
            this.liR.Size = new System.Drawing.Size(530, 55);
            this.liR.TabIndex = 7;
            this.liR.Text = "ucListItem1";
            this.liR.Visible = false;
            this.liR.Tapped += new System.EventHandler(this.liR_Click);
            // 
            // limV
            // 
            this.limV.HeadText = "mV calibration";
            this.limV.LocalizableHeadTextKeyword = "ATC_Calibration_ControlmV";
            this.limV.Location = new System.Drawing.Point(5, 115);
            this.limV.Name = "limV";
            this.limV.Size = new System.Drawing.Size(530, 55);
            this.limV.TabIndex = 8;
            this.limV.Text = "ucListItem1";
            this.limV.Visible = false;
            this.limV.Tapped += new System.EventHandler(this.limV_Click);
            // 
            // liSensorCal
            // 
            this.liSensorCal.HeadText = "Sensor calibration";
            this.liSensorCal.LocalizableHeadTextKeyword = "ATC_Calibration_Sensor";
            this.liSensorCal.Location = new System.Drawing.Point(5, 170);
            this.liSensorCal.Name = "liSensorCal";
            this.liSensorCal.Size = new System.Drawing.Size(530, 55);
            this.liSensorCal.TabIndex = 10;
            this.liSensorCal.Text = "ucListItem1";
            this.liSensorCal.Visible = false;
            this.liSensorCal.Tapped += new System.EventHandler(this.liSensorCal_Click);
            // 
            // liControlResistance
            // 
            this.liControlResistance.HeadText = "R(Ω)";
            this.liControlResistance.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liControlResistance.LocalizableHeadTextKeyword = "";
            this.liControlResistance.Location = new System.Drawing.Point(5, 225);
            this.liControlResistance.Name = "liControlResistance";
            this.liControlResistance.Size = new System.Drawing.Size(530, 55);
            this.liControlResistance.TabIndex = 12;
            this.liControlResistance.Text = "ucListItem1";
            // 
            // liControlmV
            // 
            this.liControlmV.HeadText = "mV";
            this.liControlmV.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liControlmV.LocalizableHeadTextKeyword = "";
            this.liControlmV.Location = new System.Drawing.Point(5, 280);
            this.liControlmV.Name = "liControlmV";
            this.liControlmV.Size = new System.Drawing.Size(530, 55);
            this.liControlmV.TabIndex = 12;
            this.liControlmV.Text = "ucListItem1";
            // 
            // licorrRes
            // 
            this.licorrRes.HeadText = "RS(Ω)";
            this.licorrRes.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.licorrRes.LocalizableHeadTextKeyword = "";
            this.licorrRes.Location = new System.Drawing.Point(5, 335);
            this.licorrRes.Name = "licorrRes";
            this.licorrRes.Size = new System.Drawing.Size(530, 55);
            this.licorrRes.TabIndex = 14;
            this.licorrRes.Text = "ucListItem1";
            this.licorrRes.Tapped += new System.EventHandler(this.licorrRes_Tapped);
            // 
            // ControllerCalibrationSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.licorrRes);
            this.Controls.Add(this.liControlmV);
            this.Controls.Add(this.liControlResistance);
            this.Controls.Add(this.liSensorCal);
            this.Controls.Add(this.limV);
            this.Controls.Add(this.liR);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ControllerCalibrationSelectForm";
            this.Text = "ATC_Setup_ControllerCalibration";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ControllerCalibrationSelectForm_Closing);
            this.ResumeLayout(false);

        }

        #endregion

        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.Windows.Forms.ucListItem liR;
        private ALVENEX.Windows.Forms.ucListItem limV;
        private ALVENEX.Windows.Forms.ucListItem liSensorCal;
        private ALVENEX.Windows.Forms.ucListItem liControlResistance;
        private ALVENEX.Windows.Forms.ucListItem liControlmV;
        private ALVENEX.Windows.Forms.ucListItem licorrRes;
    }
}
