/*
 * Compares a smart probe's data with its library record row by row, below a selector that chooses
 * which one to use. The constructor converts the library record through SensorInfosMgr so both
 * sides expose the same fields. AddRow stacks one row per field and colours the rows that differ.
 * On OK the chosen side is returned as a TemperatureSensorInfo, and the probe side is converted
 * only if it is the one picked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ALVENEX.Core.Module;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

using SelreFen.SensorLib;

namespace ALVENEX.UI.Base.Main
{
    /// <summary>
    /// 外部智能传感器信息对比: the data read from the smart probe beside the library record with the
    /// same name and SN, one row per field ("probe | library"). The user picks which one the
    /// reference uses; OK returns it as CurrentSensorInfo.
    /// </summary>
    public class ExternalSmartSensorComparisonForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListOptionsItem liSource;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Kept in its smart form and converted only when the probe is chosen.
        /// </summary>
        private readonly SmartReferenceSensorInfo probeSensor;
        private readonly TemperatureSensorInfo librarySensor;

        /// <summary>
        /// Stays null when the dialog is cancelled.
        /// </summary>
        private TemperatureSensorInfo currentSensorInfo = null;

        /// <summary>
        /// The chosen record; null until OK.
        /// </summary>
        public TemperatureSensorInfo CurrentSensorInfo
        {
            get { return currentSensorInfo; }
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        public ExternalSmartSensorComparisonForm(SmartReferenceSensorInfo exSensor, TemperatureSensorInfo onlineSensor, bool isSoftReOnline)
        {
            InitializeComponent();

            this.probeSensor = exSensor;
            this.librarySensor = onlineSensor;

            this.SuspendLayout();
            SmartReferenceSensorInfo library = SensorInfosMgr.GetSmartSensorInfo(onlineSensor);

            // The rows start under liSource at 110. Fourteen rows of 55 run down to 880, past the
            // 480 height, so the form's AutoScroll lets them scroll.
            int top = liSource.Bottom;
            top = AddRow("Name", exSensor.Name, library.Name, top);
            top = AddRow("SN", exSensor.SN, library.SN, top);
            top = AddRow("R0/Rtp", exSensor.R0_Rtp.ToString(), library.R0_Rtp.ToString(), top);
            top = AddRow("W660_323", exSensor.W660_323.ToString(), library.W660_323.ToString(), top);
            top = AddRow("A", exSensor.A.ToString(), library.A.ToString(), top);
            top = AddRow("B", exSensor.B.ToString(), library.B.ToString(), top);
            top = AddRow("C", exSensor.C.ToString(), library.C.ToString(), top);
            top = AddRow("D", exSensor.D.ToString(), library.D.ToString(), top);
            top = AddRow("A4", exSensor.A4.ToString(), library.A4.ToString(), top);
            top = AddRow("B4", exSensor.B4.ToString(), library.B4.ToString(), top);
            top = AddRow("TMin", exSensor.TMin.ToString(), library.TMin.ToString(), top);
            top = AddRow("TMax", exSensor.TMax.ToString(), library.TMax.ToString(), top);
            top = AddRow("Date", exSensor.Date.ToString(), library.Date.ToString(), top);
            // The last row's bottom is not needed, so the return value is dropped.
            AddRow("Indate days", exSensor.IndateDays.ToString(), library.IndateDays.ToString(), top);

            // Option 0 is the probe, option 1 the library record, which is the default.
            liSource.SelectedIndex = 1;

            // The button must not close the dialog on its own, so the tap handler runs first.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Returns the new row's bottom, which becomes the next row's top. The comparison is on the
        /// formatted text, so two values count as equal when their printed strings match.
        /// </summary>
        private int AddRow(string head, string probe, string library, int top)
        {
            ucListItem item = new ucListItem();
            item.HeadText = head;
            item.ItemStyle = ListItemStyle.None;
            item.Location = new Point(5, top);
            item.Size = new Size(530, 55);
            item.TailText = string.Format("{0} | {1}", probe, library);
            // A field that differs is shown in the custom colour.
            if (probe != library)
            {
                item.TailTextColor = SensorInfosMgr.HeadTextCustomColor;
            }
            item.Parent = this;
            return item.Bottom;
        }

        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            // Index 0 converts the probe into a TemperatureSensorInfo. Any other index returns the
            // library object that was passed in, unchanged.
            currentSensorInfo = liSource.SelectedIndex == 0 ? SensorInfosMgr.GetSensorInfo(probeSensor) : librarySensor;
            // Setting DialogResult closes the modal dialog with OK.
            DialogResult = DialogResult.OK;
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
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.liSource = new ucListOptionsItem();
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
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ((ALVENEX.UI.Components.TitleButtons)(0));
            // 
            // liSource
            // 
            this.liSource.HeadText = "Use";
            this.liSource.Location = new System.Drawing.Point(5, 55);
            this.liSource.Name = "liSource";
            this.liSource.Size = new System.Drawing.Size(530, 55);
            this.liSource.OptionsTexts = new string[] { "Probe", "Library" };
            this.liSource.OptionCount = 2;
            // 
            // ExternalSmartSensorComparisonForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liSource);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ExternalSmartSensorComparisonForm";
            this.Text = "ATC_Setup_ExternalSmartSensorComparisonForm";
            this.ResumeLayout(false);
        }
    }
}
