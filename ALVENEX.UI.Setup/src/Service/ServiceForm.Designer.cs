namespace ALVENEX.UI.Setup.Service
{
    partial class ServiceForm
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
            this.titileBar = new ALVENEX.UI.Components.ucTitleBar();
            this.liCalibration = new ALVENEX.Windows.Forms.ucListItem();
            this.liFactoryReset = new ALVENEX.Windows.Forms.ucListItem();
            this.liMaintenance = new ALVENEX.Windows.Forms.ucListItem();
            this.liUpdateService = new ALVENEX.Windows.Forms.ucListItem();
            this.pictureNewZip = new ALVENEX.Windows.Forms.ucPictureBox();
            this.liDiagnosisCenter = new ALVENEX.Windows.Forms.ucListItem();
            this.liUpdateService.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // titileBar
            // 
            this.titileBar.Image = null;
            this.titileBar.LocalizableTitleKeyword = "";
            this.titileBar.Location = new System.Drawing.Point(0, 0);
            this.titileBar.Name = "titileBar";
            this.titileBar.TabIndex = 1;
            this.titileBar.Title = "";
            // 
            // liCalibration
            // 
            this.liCalibration.HeadImageVisible = true;
            this.liCalibration.HeadText = "Calibration";
            this.liCalibration.IsSpecial = false;
            this.liCalibration.LocalizableHeadTextKeyword = "ATC_Services_Calibration";
            this.liCalibration.Location = new System.Drawing.Point(5, 55);
            this.liCalibration.Name = "liCalibration";
            this.liCalibration.Size = new System.Drawing.Size(530, 55);
            this.liCalibration.TabIndex = 2;
            this.liCalibration.Tapped += new System.EventHandler(this.liCalibration_Click);
            // 
            // liFactoryReset
            // 
            this.liFactoryReset.HeadImageVisible = true;
            this.liFactoryReset.HeadText = "Restore";
            this.liFactoryReset.IsSpecial = false;
            this.liFactoryReset.LocalizableHeadTextKeyword = "ATC_Services_Restore";
            this.liFactoryReset.Location = new System.Drawing.Point(5, 110);
            this.liFactoryReset.Name = "liFactoryReset";
            this.liFactoryReset.Size = new System.Drawing.Size(530, 55);
            this.liFactoryReset.TabIndex = 3;
            this.liFactoryReset.Tapped += new System.EventHandler(this.liFactoryReset_Click);
            // 
            // liMaintenance
            // 
            this.liMaintenance.HeadImageVisible = true;
            this.liMaintenance.IsSpecial = false;
            this.liMaintenance.LocalizableHeadTextKeyword = "ATC_Setup_Maintenance";
            this.liMaintenance.Location = new System.Drawing.Point(5, 165);
            this.liMaintenance.Name = "liMaintenance";
            this.liMaintenance.Size = new System.Drawing.Size(530, 55);
            this.liMaintenance.TabIndex = 4;
            this.liMaintenance.Text = "ucListItem2";
            this.liMaintenance.Tapped += new System.EventHandler(this.liMaintenance_Click);
            // 
            // liUpdateService
            // 
            this.liUpdateService.Controls.Add(this.pictureNewZip);
            this.liUpdateService.HeadImageVisible = true;
            this.liUpdateService.IsSpecial = false;
            this.liUpdateService.LocalizableHeadTextKeyword = "ATC_Services_Update";
            this.liUpdateService.Location = new System.Drawing.Point(5, 275);
            this.liUpdateService.Name = "liUpdateService";
            this.liUpdateService.Size = new System.Drawing.Size(530, 55);
            this.liUpdateService.TabIndex = 6;
            this.liUpdateService.Text = "ucListItem2";
            this.liUpdateService.Tapped += new System.EventHandler(this.liUpdateService_Tapped);
            // 
            // pictureNewZip
            // 
            this.pictureNewZip.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.pictureNewZip.Image = null;
            this.pictureNewZip.Location = new System.Drawing.Point(450, 10);
            this.pictureNewZip.Name = "pictureNewZip";
            this.pictureNewZip.Size = new System.Drawing.Size(60, 35);
            this.pictureNewZip.TabIndex = 0;
            this.pictureNewZip.Text = "ucPictureBox1";
            // 
            // liDiagnosisCenter
            // 
            this.liDiagnosisCenter.HeadImageVisible = true;
            this.liDiagnosisCenter.IsSpecial = false;
            this.liDiagnosisCenter.LocalizableHeadTextKeyword = "ATC_SmartDiagnosisCenter";
            this.liDiagnosisCenter.Location = new System.Drawing.Point(5, 220);
            this.liDiagnosisCenter.Name = "liDiagnosisCenter";
            this.liDiagnosisCenter.Size = new System.Drawing.Size(530, 55);
            this.liDiagnosisCenter.TabIndex = 8;
            this.liDiagnosisCenter.Text = "ucListItem2";
            this.liDiagnosisCenter.Tapped += new System.EventHandler(this.liDiagnosisCenter_Tapped);
            // 
            // ServiceForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liDiagnosisCenter);
            this.Controls.Add(this.liUpdateService);
            this.Controls.Add(this.liMaintenance);
            this.Controls.Add(this.liFactoryReset);
            this.Controls.Add(this.liCalibration);
            this.Controls.Add(this.titileBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ServiceForm";
            this.Text = "ATC_Setup_ServiceForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ServiceForm_Closing);
            this.liUpdateService.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.UI.Components.ucTitleBar titileBar;
        private ALVENEX.Windows.Forms.ucListItem liCalibration;
        private ALVENEX.Windows.Forms.ucListItem liFactoryReset;
        private ALVENEX.Windows.Forms.ucListItem liMaintenance;
        private ALVENEX.Windows.Forms.ucListItem liUpdateService;
        private ALVENEX.Windows.Forms.ucPictureBox pictureNewZip;
        private ALVENEX.Windows.Forms.ucListItem liDiagnosisCenter;
    }
}
