namespace ALVENEX.UI.Setup.Service
{
    using System;
    
    
    public partial class CalibrationSelectForm : ALVENEX.Windows.Forms.ucForm
    {
        
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.panel = new ALVENEX.Windows.Forms.ucPanel();
            this.liCalDueDate = new ALVENEX.Windows.Forms.ucListItem();
            this.liEntry = new ALVENEX.Windows.Forms.ucListItem();
            this.liSelfCal = new ALVENEX.Windows.Forms.ucListItem();
            this.liTempCalHistory = new ALVENEX.Windows.Forms.ucListItem();
            this.liCalibrationInterval = new ALVENEX.Windows.Forms.ucListItem();
            this.liTempCal = new ALVENEX.Windows.Forms.ucListItem();
            this.liACVoltCal = new ALVENEX.Windows.Forms.ucListItem();
            this.liControllerCal = new ALVENEX.Windows.Forms.ucListItem();
            this.liTouchCal = new ALVENEX.Windows.Forms.ucListItem();
            this.liAxialUniformityCal = new ALVENEX.Windows.Forms.ucListItem();
            this.liElectricCal = new ALVENEX.Windows.Forms.ucListItem();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.AutoScroll = true;
            this.panel.Controls.Add(this.liCalDueDate);
            this.panel.Controls.Add(this.liEntry);
            this.panel.Controls.Add(this.liSelfCal);
            this.panel.Controls.Add(this.liTempCalHistory);
            this.panel.Controls.Add(this.liCalibrationInterval);
            this.panel.Controls.Add(this.liTempCal);
            this.panel.Controls.Add(this.liACVoltCal);
            this.panel.Controls.Add(this.liControllerCal);
            this.panel.Controls.Add(this.liTouchCal);
            this.panel.Controls.Add(this.liAxialUniformityCal);
            this.panel.Controls.Add(this.liElectricCal);
            this.panel.Location = new System.Drawing.Point(0, 55);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(540, 425);
            // 
            // liCalDueDate
            // 
            this.liCalDueDate.LocalizableHeadTextKeyword = "ATC_CalDueDate_Enable";
            this.liCalDueDate.Location = new System.Drawing.Point(5, 756);
            this.liCalDueDate.Name = "liCalDueDate";
            this.liCalDueDate.Size = new System.Drawing.Size(530, 55);
            this.liCalDueDate.TabIndex = 12;
            this.liCalDueDate.Tapped += new System.EventHandler(this.liCalDueDate_Tapped);
            // 
            // liEntry
            // 
            this.liEntry.HeadText = "Calibration Data Entry";
            this.liEntry.LocalizableHeadTextKeyword = "ATC_Calibration_Temp_EntryCalibration";
            this.liEntry.Location = new System.Drawing.Point(5, 426);
            this.liEntry.Name = "liEntry";
            this.liEntry.Size = new System.Drawing.Size(530, 55);
            this.liEntry.TabIndex = 11;
            this.liEntry.Text = "ucListItem1";
            this.liEntry.Tapped += new System.EventHandler(this.liEntry_Tapped);
            // 
            // liSelfCal
            // 
            this.liSelfCal.HeadText = "Self Calibration";
            this.liSelfCal.LocalizableHeadTextKeyword = "";
            this.liSelfCal.Location = new System.Drawing.Point(5, 206);
            this.liSelfCal.Name = "liSelfCal";
            this.liSelfCal.Size = new System.Drawing.Size(530, 55);
            this.liSelfCal.TabIndex = 10;
            this.liSelfCal.Text = "ucListItem1";
            this.liSelfCal.Tapped += new System.EventHandler(this.liSelfCal_Tapped);
            // 
            // liTempCalHistory
            // 
            this.liTempCalHistory.HeadText = "Calibration History";
            this.liTempCalHistory.LocalizableHeadTextKeyword = "ATC_Calibration_Temp_History";
            this.liTempCalHistory.Location = new System.Drawing.Point(5, 481);
            this.liTempCalHistory.Name = "liTempCalHistory";
            this.liTempCalHistory.Size = new System.Drawing.Size(530, 55);
            this.liTempCalHistory.TabIndex = 9;
            this.liTempCalHistory.Text = "ucListItem1";
            this.liTempCalHistory.Tapped += new System.EventHandler(this.liTempCalHistory_Click);
            // 
            // liCalibrationInterval
            // 
            this.liCalibrationInterval.HeadText = "Calibration interval";
            this.liCalibrationInterval.LocalizableHeadTextKeyword = "ATC_Calibration_CalibrationInterval";
            this.liCalibrationInterval.Location = new System.Drawing.Point(5, 591);
            this.liCalibrationInterval.Name = "liCalibrationInterval";
            this.liCalibrationInterval.Size = new System.Drawing.Size(530, 55);
            this.liCalibrationInterval.TabIndex = 7;
            this.liCalibrationInterval.Text = "ucListItem1";
            this.liCalibrationInterval.Visible = false;
            // 
            // liTempCal
            // 
            this.liTempCal.HeadText = "Temperature Calibration";
            this.liTempCal.LocalizableHeadTextKeyword = "ATC_Calibration_TemperatureCalibration";
            this.liTempCal.Location = new System.Drawing.Point(5, 316);
            this.liTempCal.Name = "liTempCal";
            this.liTempCal.Size = new System.Drawing.Size(530, 55);
            this.liTempCal.TabIndex = 6;
            this.liTempCal.Text = "ucListItem1";
            this.liTempCal.Tapped += new System.EventHandler(this.liTemperatureCal_Click);
            // 
            // liACVoltCal
            // 
            this.liACVoltCal.HeadText = "AC volt calibration";
            this.liACVoltCal.LocalizableHeadTextKeyword = "ATC_Calibration_AC_Volt";
            this.liACVoltCal.Location = new System.Drawing.Point(5, 536);
            this.liACVoltCal.Name = "liACVoltCal";
            this.liACVoltCal.Size = new System.Drawing.Size(530, 55);
            this.liACVoltCal.TabIndex = 5;
            this.liACVoltCal.Text = "ucListItem1";
            this.liACVoltCal.Visible = false;
            this.liACVoltCal.Tapped += new System.EventHandler(this.liACVoltCal_Click);
            // 
            // liControllerCal
            // 
            this.liControllerCal.HeadText = "Controller calibration";
            this.liControllerCal.LocalizableHeadTextKeyword = "ATC_Calibration_Controller";
            this.liControllerCal.Location = new System.Drawing.Point(5, 701);
            this.liControllerCal.Name = "liControllerCal";
            this.liControllerCal.Size = new System.Drawing.Size(530, 55);
            this.liControllerCal.TabIndex = 3;
            this.liControllerCal.Text = "ucListItem1";
            this.liControllerCal.Visible = false;
            this.liControllerCal.Tapped += new System.EventHandler(this.liControllerCal_Click);
            // 
            // liTouchCal
            // 
            this.liTouchCal.HeadText = "Touch screen calibration";
            this.liTouchCal.LocalizableHeadTextKeyword = "ATC_Calibration_Touch";
            this.liTouchCal.Location = new System.Drawing.Point(5, 646);
            this.liTouchCal.Name = "liTouchCal";
            this.liTouchCal.Size = new System.Drawing.Size(530, 55);
            this.liTouchCal.TabIndex = 2;
            this.liTouchCal.Text = "ucListItem1";
            this.liTouchCal.Visible = false;
            this.liTouchCal.Tapped += new System.EventHandler(this.liTouchCal_Click);
            // 
            // liAxialUniformityCal
            // 
            this.liAxialUniformityCal.HeadText = "Axial uniformity calibration";
            this.liAxialUniformityCal.LocalizableHeadTextKeyword = "ATC_Calibration_TempField";
            this.liAxialUniformityCal.Location = new System.Drawing.Point(5, 371);
            this.liAxialUniformityCal.Name = "liAxialUniformityCal";
            this.liAxialUniformityCal.Size = new System.Drawing.Size(530, 55);
            this.liAxialUniformityCal.TabIndex = 1;
            this.liAxialUniformityCal.Text = "ucListItem1";
            this.liAxialUniformityCal.Tapped += new System.EventHandler(this.liAxialUniformityCal_Click);
            // 
            // liElectricCal
            // 
            this.liElectricCal.HeadText = "Electric calibration";
            this.liElectricCal.LocalizableHeadTextKeyword = "ATC_Calibration_Electric";
            this.liElectricCal.Location = new System.Drawing.Point(5, 261);
            this.liElectricCal.Name = "liElectricCal";
            this.liElectricCal.Size = new System.Drawing.Size(530, 55);
            this.liElectricCal.TabIndex = 0;
            this.liElectricCal.Tapped += new System.EventHandler(this.liElectricCal_Click);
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
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // CalibrationSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CalibrationSelectForm";
            this.Text = "ATC_Setup_CalibrationsSelectForm";
            this.Load += new System.EventHandler(this.CalibrationSelectForm_Load);
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        
        #region Components
        
        /// <summary>
        /// The title bar.
        /// </summary>
        private ALVENEX.UI.Components.ucTitleBar titleBar;
        
        /// <summary>
        /// The tool bar.
        /// </summary>
        private ALVENEX.UI.Components.ucToolBar toolBar;
        
        /// <summary>
        /// The panel.
        /// </summary>
        private ALVENEX.Windows.Forms.ucPanel panel;
        
        /// <summary>
        /// 电气校准菜单
        /// </summary>
        private ALVENEX.Windows.Forms.ucListItem liElectricCal;
        
        /// <summary>
        /// AxialUniformityCal.
        /// </summary>
        private ALVENEX.Windows.Forms.ucListItem liAxialUniformityCal;
        
        /// <summary>
        /// TouchCal.
        /// </summary>
        private ALVENEX.Windows.Forms.ucListItem liTouchCal;
        
        /// <summary>
        /// ControllerCal.
        /// </summary>
        private ALVENEX.Windows.Forms.ucListItem liControllerCal;
        
        /// <summary>
        /// ACVoltCal.
        /// </summary>
        private ALVENEX.Windows.Forms.ucListItem liACVoltCal;
        
        /// <summary>
        /// TempCal.
        /// </summary>
        private ALVENEX.Windows.Forms.ucListItem liTempCal;
        
        /// <summary>
        /// CalibrationInterval
        /// </summary>
        private ALVENEX.Windows.Forms.ucListItem liCalibrationInterval;
        
        /// <summary>
        /// 历史校准记录 
        /// </summary>
        private ALVENEX.Windows.Forms.ucListItem liTempCalHistory;
        
        /// <summary>
        /// 自校准界面
        /// </summary>
        private ALVENEX.Windows.Forms.ucListItem liSelfCal;

        private ALVENEX.Windows.Forms.ucListItem liEntry;
        private ALVENEX.Windows.Forms.ucListItem liCalDueDate;

        #endregion
        
        #region User methods
        
        #region User properties
        
        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get
            {
                return this.titleBar.Title;
            }
            set
            {
                this.titleBar.Title = value;
            }
        }
        
        #endregion
        #endregion
    }
}
