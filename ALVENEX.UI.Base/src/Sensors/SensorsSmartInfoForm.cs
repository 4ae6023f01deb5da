/*
 * Displays a smart reference probe's record, SPRT or CVD, as read-only rows, and can keep that
 * record in the sensor library. The constructors chain to one that stores the options and builds
 * rows top-down, each AddRow returning the y position for the next. The parameterless constructor
 * first reads the probe through the electrical board. No row can be edited, so OK only decides
 * whether the record is added before the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ALVENEX.Core.Module;
using ALVENEX.Module.Electric;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;

namespace ALVENEX.UI.Base.Sensors
{
    /// <summary>
    /// 智能传感器信息: the record of a smart reference probe (CVD or SPRT), as stacked 530 x 55
    /// rows. OK keeps the record in the sensor library when it is not there yet (a probe read from
    /// the wire) or when it is a copy.
    /// </summary>
    public class SensorsSmartInfoForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucPanel panel;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The record shown and stored; its Id is replaced when a copy is kept.
        /// </summary>
        private readonly TemperatureSensorInfo sensorInfo;
        private readonly bool isCopy;
        private readonly bool isReadOnly;
        /// <summary>
        /// Gates CurrentSmartSensorInfo. Every constructor except the four-argument one sets it
        /// true.
        /// </summary>
        private readonly bool isSmartReference;

        /// <summary>
        /// 当前传感器信息
        /// </summary>
        public TemperatureSensorInfo CurrentSensorInfo
        {
            get { return sensorInfo; }
        }

        /// <summary>
        /// The probe data of the shown record; null when the reference is not a smart probe.
        /// </summary>
        public SmartReferenceSensorInfo CurrentSmartSensorInfo
        {
            // Converted from sensorInfo on every read rather than cached.
            get { return isSmartReference ? SensorInfosMgr.GetSmartSensorInfo(sensorInfo) : null; }
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// The record of the smart probe on the reference input, as read from it now; an empty
        /// smart CVD record (which OK does not store) when no probe answers.
        /// </summary>
        public SensorsSmartInfoForm()
            : this(ReadProbe())
        {
        }

        public SensorsSmartInfoForm(TemperatureSensorInfo info)
            : this(info, false)
        {
        }

        public SensorsSmartInfoForm(TemperatureSensorInfo info, bool isCopy)
            : this(info, isCopy, false, true)
        {
        }

        public SensorsSmartInfoForm(TemperatureSensorInfo info, bool isCopy, bool isReadOnly, bool isSmartReference)
        {
            InitializeComponent();

            this.sensorInfo = info;
            this.isCopy = isCopy;
            this.isReadOnly = isReadOnly;
            this.isSmartReference = isSmartReference;

            this.SuspendLayout();
            // Any type other than SPRT gets the CVD heading.
            titleBar.Title = info.Type == SensorType.SPRTSensor ? SensorInfosMgr.SmartSPRTHead : SensorInfosMgr.SmartCVDHead;

            int top = 0;
            top = AddRow("ATC_Sensor_Name", "Name", info.Name, top);
            top = AddRow("ATC_Sensor_SN", "SN", info.SN, top);
            // Coefficient rows follow the record's class: eight for SPRT, four for CVD. Other
            // classes get none and go straight from SN to TMin.
            if (info is SPRTSensor)
            {
                SPRTSensor s = (SPRTSensor)info;
                top = AddRow("", "Rtp", s.Rtp.ToString(), top);
                top = AddRow("", "W660_323", s.W660_323.ToString(), top);
                top = AddRow("", "a", s.a.ToString(), top);
                top = AddRow("", "b", s.b.ToString(), top);
                top = AddRow("", "c", s.c.ToString(), top);
                top = AddRow("", "d", s.d.ToString(), top);
                top = AddRow("", "a4", s.a4.ToString(), top);
                top = AddRow("", "b4", s.b4.ToString(), top);
            }
            else if (info is RTDCVDSensor)
            {
                RTDCVDSensor cvd = (RTDCVDSensor)info;
                top = AddRow("", "R0", cvd.R0.ToString(), top);
                top = AddRow("", "A", cvd.A.ToString(), top);
                top = AddRow("", "B", cvd.B.ToString(), top);
                top = AddRow("", "C", cvd.C.ToString(), top);
            }
            top = AddRow("", "TMin", info.TMin.ToString(), top);
            top = AddRow("", "TMax", info.TMax.ToString(), top);
            top = AddRow("ATC_Setup_DateTime_Date", "Date", info.CalibrateDate.ToShortDateString(), top);
            top = AddRow("", "Indate days", info.IndateDays.ToString(), top);
            // The return value is dropped because Note is the last row.
            AddRow("", "Note", info.Note, top);

            // The button must not close the dialog on its own, so the tap handler runs first.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);
            this.ResumeLayout(false);
        }

        private static TemperatureSensorInfo ReadProbe()
        {
            SmartReferenceSensorInfo smart;
            // A failed probe read and a failed conversion both fall back to a record built from a
            // fresh probe structure with SensorType 0x01.
            TemperatureSensorInfo info = Electricity.Commands.GetPRTInfo(out smart) ? SensorInfosMgr.GetSensorInfo(smart) : null;
            return info ?? SensorInfosMgr.GetSensorInfo(new SmartReferenceSensorInfo() { SensorType = 0x01 });
        }

        /// <summary>
        /// Each row is 55 high, so rows land at 0, 55, 110 and so on, and the return value is the
        /// next row's top. Setting Parent adds the item to the panel.
        /// </summary>
        private int AddRow(string keyword, string head, string tail, int top)
        {
            ucListItem item = new ucListItem();
            item.HeadText = head;
            item.LocalizableHeadTextKeyword = keyword;
            item.ItemStyle = ListItemStyle.None;
            item.Location = new Point(5, top);
            item.Size = new Size(530, 55);
            item.TailText = tail;
            item.Parent = panel;
            return item.Bottom;
        }

        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            // Read-only forms store nothing, and neither do unnamed records.
            if (!isReadOnly && !string.IsNullOrEmpty(sensorInfo.Name))
            {
                // A copy always gets a new Id and is added, leaving the original record untouched.
                if (isCopy)
                {
                    sensorInfo.Id = Guid.NewGuid();
                    TableUUTSensor.AddSensor(sensorInfo);
                }
                else if (TableUUTSensor.GetSensor(sensorInfo.Id) == null)
                {
                    // Reached only when the Id is missing from the table, as for a record read
                    // from the probe. A record already stored is neither added again nor updated.
                    TableUUTSensor.AddSensor(sensorInfo);
                }
            }
            // The dialog closes with OK whether or not anything was stored, so the result does not
            // tell callers which happened.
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
            this.panel = new ucPanel();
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
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.CancelOk;
            // 
            // panel
            // 
            this.panel.AutoScroll = true;
            this.panel.Location = new System.Drawing.Point(0, 55);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(540, 425);
            // 
            // SensorsSmartInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SensorsSmartInfoForm";
            this.Text = "ATC_Setup_SensorsSmartInfoForm";
            this.ResumeLayout(false);
        }
    }
}
