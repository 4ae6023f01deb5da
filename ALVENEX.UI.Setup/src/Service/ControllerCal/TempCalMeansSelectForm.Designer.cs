namespace ALVENEX.UI.Setup.Service.ControllerCal
{
    partial class TempCalMeansSelectForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TempCalMeansSelectForm));
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.btnRestore = new ALVENEX.Windows.Forms.ucToolButton();
            this.btnAsLeft = new ALVENEX.Windows.Forms.ucToolButton();
            this.liManualCal = new ALVENEX.Windows.Forms.ucListItem();
            this.liAutoCal = new ALVENEX.Windows.Forms.ucListItem();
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
            this.toolBar.Controls.Add(this.btnRestore);
            this.toolBar.Controls.Add(this.btnAsLeft);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            // 
            // btnRestore
            // 
            this.btnRestore.Image = ALVENEX.Resources.ImagesManager.Restore;
            this.btnRestore.IsDownBorder = true;
            this.btnRestore.Location = new System.Drawing.Point(8, 80);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(80, 80);
            this.btnRestore.TabIndex = 2;
            this.btnRestore.TransParent = true;
            this.btnRestore.Tapped += new System.EventHandler(this.btnRestoreTapped);
            // 
            // btnAsLeft
            // 
            this.btnAsLeft.IsDownBorder = true;
            this.btnAsLeft.LocalizableTextKeyword = "ATC_Task_AsLeft";
            this.btnAsLeft.Location = new System.Drawing.Point(8, 160);
            this.btnAsLeft.Name = "btnAsLeft";
            this.btnAsLeft.Size = new System.Drawing.Size(80, 80);
            this.btnAsLeft.TabIndex = 2;
            this.btnAsLeft.Text = "As Left";
            this.btnAsLeft.TransParent = true;
            this.btnAsLeft.Visible = false;
            this.btnAsLeft.Tapped += new System.EventHandler(this.btnAsLeft_Tapped);
            // 
            // liManualCal
            // 
            this.liManualCal.HeadText = "Manual calibration";
            this.liManualCal.IsSpecial = false;
            this.liManualCal.LocalizableHeadTextKeyword = "ATC_Calibration_Temp_ManualCal";
            this.liManualCal.Location = new System.Drawing.Point(5, 60);
            this.liManualCal.Name = "liManualCal";
            this.liManualCal.Size = new System.Drawing.Size(530, 120);
            this.liManualCal.TabIndex = 2;
            this.liManualCal.Text = "ucListItem1";
            this.liManualCal.Tapped += new System.EventHandler(this.liManualCal_Tapped);
            // 
            // liAutoCal
            // 
            this.liAutoCal.HeadText = "Automatic calibration";
            this.liAutoCal.IsSpecial = false;
            this.liAutoCal.LocalizableHeadTextKeyword = "ATC_Calibration_Temp_AutoCal";
            this.liAutoCal.Location = new System.Drawing.Point(5, 180);
            this.liAutoCal.Name = "liAutoCal";
            this.liAutoCal.Size = new System.Drawing.Size(530, 120);
            this.liAutoCal.TabIndex = 2;
            this.liAutoCal.Text = "ucListItem1";
            this.liAutoCal.Tapped += new System.EventHandler(this.liAutoCal_Tapped);
            // 
            // TempCalMeansSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liAutoCal);
            this.Controls.Add(this.liManualCal);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TempCalMeansSelectForm";
            this.Text = "TempCalMeansSelectForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucListItem liManualCal;
        private ALVENEX.Windows.Forms.ucListItem liAutoCal;
        private ALVENEX.Windows.Forms.ucToolButton btnRestore;
        private ALVENEX.Windows.Forms.ucToolButton btnAsLeft;
    }
}
