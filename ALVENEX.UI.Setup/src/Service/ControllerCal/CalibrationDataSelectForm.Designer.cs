namespace ALVENEX.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// 校准数据选择窗口
    /// </summary>
    public partial class CalibrationDataSelectForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.btnInput = new ALVENEX.Windows.Forms.ucToolButton();
            this.btnDelete = new ALVENEX.Windows.Forms.ucToolButton();
            this.btnExport = new ALVENEX.Windows.Forms.ucToolButton();
            this.liUserCaldata = new ALVENEX.Windows.Forms.ucListItem();
            this.lblPeriodTitle = new ALVENEX.Windows.Forms.ucLabel();
            this.toolBar.SuspendLayout();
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
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnInput);
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Controls.Add(this.btnExport);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            // 
            // btnInput
            // 
            this.btnInput.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnInput.IsDownBorder = true;
            this.btnInput.Location = new System.Drawing.Point(8, 240);
            this.btnInput.Name = "btnInput";
            this.btnInput.Size = new System.Drawing.Size(80, 80);
            this.btnInput.TabIndex = 4;
            this.btnInput.TransParent = false;
            this.btnInput.Visible = false;
            this.btnInput.Tapped += new System.EventHandler(this.btnInput_Tapped);
            // 
            // btnDelete
            // 
            this.btnDelete.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new System.Drawing.Point(8, 80);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(80, 80);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.TransParent = false;
            this.btnDelete.Tapped += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnExport
            // 
            this.btnExport.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnExport.IsDownBorder = true;
            this.btnExport.Location = new System.Drawing.Point(8, 160);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(80, 80);
            this.btnExport.TabIndex = 3;
            this.btnExport.TransParent = false;
            this.btnExport.Visible = false;
            this.btnExport.Tapped += new System.EventHandler(this.btnExport_Tapped);
            // 
            // liUserCaldata
            // 
            this.liUserCaldata.HeadText = "User calibration data";
            this.liUserCaldata.IsSpecial = false;
            this.liUserCaldata.LocalizableHeadTextKeyword = "ATC_Calibration_UserCalData";
            this.liUserCaldata.Location = new System.Drawing.Point(5, 60);
            this.liUserCaldata.Name = "liUserCaldata";
            this.liUserCaldata.Size = new System.Drawing.Size(530, 110);
            this.liUserCaldata.TabIndex = 3;
            this.liUserCaldata.Text = "ucListItem1";
            this.liUserCaldata.Tapped += new System.EventHandler(this.liUserCaldata_Click);
            // 
            // lblPeriodTitle
            // 
            this.lblPeriodTitle.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblPeriodTitle.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblPeriodTitle.LocalizableTextKeyword = "ATC_Calibration_PeriodData";
            this.lblPeriodTitle.Location = new System.Drawing.Point(5, 170);
            this.lblPeriodTitle.Name = "lblPeriodTitle";
            this.lblPeriodTitle.Size = new System.Drawing.Size(530, 30);
            this.lblPeriodTitle.TabIndex = 5;
            this.lblPeriodTitle.Text = "Period calibration data";
            this.lblPeriodTitle.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // CalibrationDataSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.lblPeriodTitle);
            this.Controls.Add(this.liUserCaldata);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CalibrationDataSelectForm";
            this.Text = "CalibrationDataSelectForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        
        /// <summary>
        /// 标题栏控件
        /// </summary>
        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucToolButton btnDelete;
        private ALVENEX.Windows.Forms.ucListItem liUserCaldata;
        private ALVENEX.Windows.Forms.ucLabel lblPeriodTitle;
        private ALVENEX.Windows.Forms.ucToolButton btnInput;
        private ALVENEX.Windows.Forms.ucToolButton btnExport;
    }
}
