/*
 * Shows a controller's built-in sensor values in a borderless form. The constructor builds the
 * controls with InitializeComponent, then copies R0, A, B, C and a date from the InnerPtSensorInfo
 * it receives into the tail text of five list items. Nothing in the form updates them afterwards.
 */
using ALVENEX.Module.Controller;
using ALVENEX.UI.Components;
using ALVENEX.Resources;
using SelreFen.Application.Core;

namespace ALVENEX.UI.Base.Main
{
    /// <summary>
    /// 控制器低阶内置传感器信息
    /// </summary>
    public class ControllerSensorInfoForm : ALVENEX.Windows.Forms.ucForm
    {
        /// <summary>
        /// Read-only view of the controller's built-in sensor: R0, coefficients a, b, c and the
        /// calibration date.
        /// </summary>
        private InnerPtSensorInfo innerSensor;
        private ucToolBar toolBar;
        private ucTitleBar titleBar;
        /// <summary>
        /// Each list item is 530 by 55 and sits 55 pixels below the one before it, from y 55 to
        /// 275, so the five rows stack without gaps.
        /// </summary>
        private ALVENEX.Windows.Forms.ucListItem liR0;
        private ALVENEX.Windows.Forms.ucListItem liA;
        private ALVENEX.Windows.Forms.ucListItem liB;
        private ALVENEX.Windows.Forms.ucListItem liC;
        private ALVENEX.Windows.Forms.ucListItem liDate;

        /// <summary>
        /// 窗口标题
        /// </summary>
        public string Title
        {
            // Title reads and writes the title bar directly, so it works only once
            // InitializeComponent has created titleBar.
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        private System.ComponentModel.IContainer components = null;
        public ControllerSensorInfoForm(InnerPtSensorInfo rtdInfo)
        {
            InitializeComponent();

            innerSensor = rtdInfo;

            // The list items are filled only after InitializeComponent has created them. Before
            // that they are null. A null rtdInfo throws here.
            this.SuspendLayout();

            this.liR0.TailText = innerSensor.R0.ToString();
            this.liA.TailText = innerSensor.A.ToString();
            this.liB.TailText = innerSensor.B.ToString();
            this.liC.TailText = innerSensor.C.ToString();
            // Year is passed as is. Month and Day are cast to int for DateTimeEx.
            DateTimeEx dtEx = new DateTimeEx(innerSensor.Year, (int)innerSensor.Month, (int)innerSensor.Day);
            this.liDate.TailText = dtEx.ToDateString();

            // Passing false ends the layout suspension without forcing an immediate layout pass.
            this.ResumeLayout(false);
        }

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
            this.toolBar = new ucToolBar();
            this.titleBar = new ucTitleBar();
            this.liR0 = new ALVENEX.Windows.Forms.ucListItem();
            this.liA = new ALVENEX.Windows.Forms.ucListItem();
            this.liB = new ALVENEX.Windows.Forms.ucListItem();
            this.liC = new ALVENEX.Windows.Forms.ucListItem();
            this.liDate = new ALVENEX.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ((ALVENEX.UI.Components.TitleButtons)(0));
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            // 
            // liR0
            // 
            this.liR0.HeadText = "R0";
            this.liR0.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liR0.LocalizableHeadTextKeyword = "";
            this.liR0.Location = new System.Drawing.Point(5, 55);
            this.liR0.Name = "liR0";
            this.liR0.Size = new System.Drawing.Size(530, 55);
            this.liR0.TabIndex = 3;
            this.liR0.Text = "ucListItem1";
            // 
            // liA
            // 
            this.liA.HeadText = "a";
            this.liA.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liA.LocalizableHeadTextKeyword = "";
            this.liA.Location = new System.Drawing.Point(5, 110);
            this.liA.Name = "liA";
            this.liA.Size = new System.Drawing.Size(530, 55);
            this.liA.TabIndex = 3;
            this.liA.Text = "ucListItem1";
            // 
            // liB
            // 
            this.liB.HeadText = "b";
            this.liB.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liB.LocalizableHeadTextKeyword = "";
            this.liB.Location = new System.Drawing.Point(5, 165);
            this.liB.Name = "liB";
            this.liB.Size = new System.Drawing.Size(530, 55);
            this.liB.TabIndex = 3;
            this.liB.Text = "ucListItem1";
            // 
            // liC
            // 
            this.liC.HeadText = "c";
            this.liC.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liC.LocalizableHeadTextKeyword = "";
            this.liC.Location = new System.Drawing.Point(5, 220);
            this.liC.Name = "liC";
            this.liC.Size = new System.Drawing.Size(530, 55);
            this.liC.TabIndex = 3;
            this.liC.Text = "ucListItem1";
            // 
            // liDate
            // 
            this.liDate.HeadText = "Date";
            this.liDate.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liDate.LocalizableHeadTextKeyword = "ATC_Setup_DateTime_Date";
            this.liDate.Location = new System.Drawing.Point(5, 275);
            this.liDate.Name = "liDate";
            this.liDate.Size = new System.Drawing.Size(530, 55);
            this.liDate.TabIndex = 3;
            this.liDate.Text = "ucListItem1";
            // 
            // ControllerSensorInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liDate);
            this.Controls.Add(this.liC);
            this.Controls.Add(this.liB);
            this.Controls.Add(this.liA);
            this.Controls.Add(this.liR0);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ControllerSensorInfoForm";
            this.Text = "ATC_Setup_InnerSensorInfoForm";
            this.ResumeLayout(false);
        }
    }
}
