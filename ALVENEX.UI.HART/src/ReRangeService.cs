/*
 * Builds a fixed 640x480 borderless screen with a right-docked toolbar, a HART process-variable
 * panel, a current test-module panel, a numeric entry field and three stacked tab buttons. The
 * constructor runs InitializeComponent first, which creates and places every control. It then
 * hands the HART channel to the PV panel, sizes the entry field and sets the toolbar's bottom
 * image. Last, it shows the buttons only for a channel that can source.
 */
using System;
using System.Windows.Forms;
using ALVENEX.Core.Module;
using ALVENEX.Module.Electric;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.UI.HART.Components;

namespace ALVENEX.UI.HART
{
    /// <summary>
    /// 更量程服务界面类
    /// </summary>
    public class ReRangeService : ucForm
    {
        private ucToolBar toolBar;
        private ucHartPV tmPV;
        private ucTestModules tmCurrent;
        /// <summary>
        /// Accepts -9999.99 to 9999.99 with two decimals in six digits.
        /// </summary>
        private ucNumericUpDownLabel ucNumericUpDownLabel1;
        private ucTabButton btnControl;
        private ucTabButton btnMeasure;
        private ucTabButton btnVent;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 公共构造
        /// </summary>
        /// <param name="channel">测试模块</param>
        /// <param name="hartChannel">HART类接口</param>
        public ReRangeService(TemperatureChannel channel,
            ElectricalHartChannel hartChannel)
        {
            InitializeComponent();
            // Assigned after InitializeComponent, which creates tmPV; before it the field is null.
            tmPV.HartChannel = hartChannel;
            // Layout stays suspended while sizes and visibility change, so one pass runs at
            // ResumeLayout.
            this.SuspendLayout();
            // The designer sets no Size for this control, so it is sized here.
            ucNumericUpDownLabel1.Size = new System.Drawing.Size(444, 190);
            toolBar.BottomButton.Image = ImagesManager.Send;

            // Vent is the top button of the stack and Control the bottom one, so they take the
            // left and right end tab styles.
            btnVent.TabButtonType = TabButtonType.Left;
            btnControl.TabButtonType = TabButtonType.Right;
            // The three buttons show only when the channel can source.
            btnControl.Visible = btnMeasure.Visible = btnVent.Visible =
                channel.IsCanSource;

            this.ResumeLayout();
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null and only the base
            // disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolBar = new ucToolBar();
            this.tmPV = new ucHartPV();
            this.tmCurrent = new ucTestModules();
            this.ucNumericUpDownLabel1 = new ucNumericUpDownLabel();
            this.btnControl = new ucTabButton();
            this.btnMeasure = new ucTabButton();
            this.btnVent = new ucTabButton();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Dock = DockStyle.Right;
            this.toolBar.LocalizableTitleKeyword = "ATC_HART_ReRange";
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TabIndex = 3;
            this.toolBar.TitleButtons = TitleButtons.LeftBackRightCustom;
            // 
            // tmPV
            // 
            this.tmPV.DataBits = 6;
            this.tmPV.Decimal = -1;
            this.tmPV.Hart = null;
            this.tmPV.HartProcessName = null;
            this.tmPV.Location = new System.Drawing.Point(3, 3);
            this.tmPV.Name = "tmPV";
            this.tmPV.Size = new System.Drawing.Size(241, 220);
            this.tmPV.TabIndex = 13;
            // 
            // tmCurrent
            // 
            this.tmCurrent.DisplayUnit = null;
            this.tmCurrent.Location = new System.Drawing.Point(3, 229);
            this.tmCurrent.Name = "tmCurrent";
            this.tmCurrent.Size = new System.Drawing.Size(241, 220);
            this.tmCurrent.TabIndex = 14;
            // 
            // ucNumericUpDownLabel1
            // 
            this.ucNumericUpDownLabel1.Decimals = 2;
            this.ucNumericUpDownLabel1.Digits = 6;
            this.ucNumericUpDownLabel1.Location = new System.Drawing.Point(250, 3);
            this.ucNumericUpDownLabel1.MaxValue = 9999.99F;
            this.ucNumericUpDownLabel1.MinValue = -9999.99F;
            this.ucNumericUpDownLabel1.Name = "ucNumericUpDownLabel1";
            this.ucNumericUpDownLabel1.TabIndex = 15;
            this.ucNumericUpDownLabel1.Text = "ucNumericUpDownLabel1";
            this.ucNumericUpDownLabel1.Zoomable = false;
            // 
            // btnControl
            // 
            this.btnControl.Font = new System.Drawing.Font("Lucida Sans Unicode", 18F, System.Drawing.FontStyle.Bold);
            this.btnControl.LocalizableTextKeyword = "ATC_Control";
            this.btnControl.Location = new System.Drawing.Point(261, 343);
            this.btnControl.Name = "btnControl";
            this.btnControl.Size = new System.Drawing.Size(157, 66);
            this.btnControl.TabIndex = 18;
            this.btnControl.Text = "Control";
            this.btnControl.TransParent = false;
            // 
            // btnMeasure
            // 
            this.btnMeasure.Font = new System.Drawing.Font("Lucida Sans Unicode", 18F, System.Drawing.FontStyle.Bold);
            this.btnMeasure.LocalizableTextKeyword = "ATC_Measure";
            this.btnMeasure.Location = new System.Drawing.Point(260, 271);
            this.btnMeasure.Name = "btnMeasure";
            this.btnMeasure.Size = new System.Drawing.Size(158, 66);
            this.btnMeasure.TabIndex = 17;
            this.btnMeasure.Text = "Measure";
            this.btnMeasure.TransParent = false;
            // 
            // btnVent
            // 
            this.btnVent.Font = new System.Drawing.Font("Lucida Sans Unicode", 18F, System.Drawing.FontStyle.Bold);
            this.btnVent.LocalizableTextKeyword = "ATC_Vent";
            this.btnVent.Location = new System.Drawing.Point(261, 199);
            this.btnVent.Name = "btnVent";
            this.btnVent.Size = new System.Drawing.Size(157, 66);
            this.btnVent.TabIndex = 16;
            this.btnVent.Text = "Vent";
            this.btnVent.TransParent = false;
            // 
            // ReRangeService
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.btnControl);
            this.Controls.Add(this.btnMeasure);
            this.Controls.Add(this.btnVent);
            this.Controls.Add(this.ucNumericUpDownLabel1);
            this.Controls.Add(this.tmCurrent);
            this.Controls.Add(this.tmPV);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ReRangeService";
            this.Text = "ReRange";
            this.ResumeLayout(false);
        }
    }
}
