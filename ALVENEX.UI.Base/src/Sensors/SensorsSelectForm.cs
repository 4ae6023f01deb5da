/*
 * Shows a dialog that lists temperature sensor infos, each with a type heading and a description,
 * and reports the one the user clicks. The constructor keeps the caller's sensor list and type map
 * and wires a virtual list box to them. Paging slices the list, drawing looks up each row's
 * heading in the type map, and a click records the row's object and sets DialogResult to OK.
 * Callers set Title before showing the dialog and read CurrentSensorInfo after it returns.
 * CurrentSensorInfo stays null until a row bound to a TemperatureSensorInfo is clicked.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ALVENEX.Core;
using ALVENEX.Core.Module;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

using SelreFen.Formulae.Temperature;
using SelreFen.SensorLib;

namespace ALVENEX.UI.Base.Sensors
{
    /// <summary>
    /// 用于给标准温度传感器选择或新增传感器
    /// </summary>
    public class SensorsSelectForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;

        /// <summary>
        /// Null until a row is clicked; then it holds that row's bound object.
        /// </summary>
        private TemperatureSensorInfo currentSensorInfo = null;

        private List<TemperatureSensorInfo> sourceSensors = new List<TemperatureSensorInfo>();
        private Dictionary<object, string> sensorsType = new Dictionary<object, string>();

        private System.ComponentModel.IContainer components = null;
        private ucListBox lbCurrentSensors = new ucListBox();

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
            // SensorsSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SensorsSelectForm";
            this.Text = "ATC_Setup_SensorsSelectForm";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 当前选择的标准温度传感器元素
        /// </summary>
        public TemperatureSensorInfo CurrentSensorInfo
        {
            get
            {
                return currentSensorInfo;
            }
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            // Forwards to the title bar; the constructor takes no title, so callers set it here.
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// 构建显示标准温度传感器的对话框
        /// </summary>
        /// <param name="sensors"></param>
        /// <param name="sensorTypes"></param>
        public SensorsSelectForm(List<TemperatureSensorInfo> sensors, Dictionary<object, string> sensorTypes)
        {
            InitializeComponent();

            // Both are kept by reference, not copied. Later changes by the caller show up on the
            // next page fetch or draw, while TotalItemCount keeps the count read below.
            this.sourceSensors = sensors;
            this.sensorsType = sensorTypes;

            // Placed at y 60 directly on the form, below the 60-pixel band the title bar occupies.
            lbCurrentSensors.Location = new System.Drawing.Point(5, 60);
            lbCurrentSensors.Size = new Size(530, 420);
            lbCurrentSensors.AutoScroll = true;
            lbCurrentSensors.Parent = this;
            lbCurrentSensors.TotalItemCount = sourceSensors.Count;
            lbCurrentSensors.GetData = this.PageList_GetPageData;
            lbCurrentSensors.DrawItem = this.PageList_OnDrawItem;
            lbCurrentSensors.OnItemClicked = this.PageList_OnItemClicked;
            lbCurrentSensors.Visible = true;
            lbCurrentSensors.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);
            lbCurrentSensors.Name = "lbCurrentSensors";
        }

        private List<object> PageList_GetPageData(int index, int count)
        {
            int sensorCounts = sourceSensors.Count;
            // Clamps the last page: with 12 sensors, index 10 and count 5 gives 12 - 10 = 2 rows.
            int readCounts = index + count > sensorCounts ? sensorCounts - index : count;
            List<TemperatureSensorInfo> slicedSensors = default(List<TemperatureSensorInfo>);
            slicedSensors = sourceSensors.GetRange(index, readCounts);
            // The list box works with object rows, so each sensor info is upcast.
            var infos = slicedSensors.ConvertAll(i => (object)i);
            return infos;
        }

        private void PageList_OnDrawItem(Graphics g, LBItem lbItem)
        {
            int x = lbItem.Rect.Left;
            int y = lbItem.Rect.Top;
            string showStr = string.Empty;
            x = 200;
            Brush brs;
            TemperatureSensor tempSensor = default(TemperatureSensor);
            // Rows bound to a TemperatureSensorInfo get the custom heading color and text from
            // GetSensorInfoShowStr; any other row is treated as a TemperatureSensor and shows its
            // Name under the industry color.
            if (lbItem.BindingContext is TemperatureSensorInfo)
            {
                var mSensor = lbItem.BindingContext as TemperatureSensorInfo;
                brs = new SolidBrush(SensorInfosMgr.HeadTextCustomColor);
                // Every drawn object must be a key in sensorsType, or the lookup throws
                // KeyNotFoundException.
                g.DrawString(sensorsType[mSensor], lbItem.TextFont, brs, lbItem.Rect, ucGenericPageList<string, string>.MiddleLeftFormat);
                showStr = SensorInfosMgr.GetSensorInfoShowStr(mSensor);
            }
            else
            {
                tempSensor = lbItem.BindingContext as TemperatureSensor;
                showStr = tempSensor.Name;
                brs = new SolidBrush(SensorInfosMgr.HeadTextIndustyColor);
                g.DrawString(sensorsType[tempSensor], lbItem.TextFont, brs, lbItem.Rect, ucGenericPageList<string, string>.MiddleLeftFormat);
            }
            // The description column always starts at x 200, so it lines up with the headings
            // drawn at the row's left edge.
            g.DrawString(showStr, lbItem.TextFont, lbItem.TextBrush, new Rectangle(x, y, lbItem.Rect.Width, lbItem.Rect.Height), ucGenericPageList<string, string>.MiddleLeftFormat);
        }

        private static Image GetTailImage(LBItem item)
        {
            // No row shows a trailing image.
            return null;
        }

        private void PageList_OnItemClicked(LBItem item)
        {
            // The as cast yields null for a row not bound to a TemperatureSensorInfo, yet the
            // dialog still closes with OK, so callers must check CurrentSensorInfo for null.
            currentSensorInfo = item.BindingContext as TemperatureSensorInfo;
            DialogResult = DialogResult.OK;
        }
    }
}
