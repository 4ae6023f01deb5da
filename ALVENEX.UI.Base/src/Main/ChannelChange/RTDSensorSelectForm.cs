/*
 * A modal picker that lets the user choose a temperature sensor from paged lists on four tabs:
 * RTD, SPRT, CVD and thermistor. RefreshSensors reads sensor records from TableUUTSensor into one
 * list per group and, when the temperature-convertible filter is off, also reads user RTDs from
 * RTD.UserRTDs. It records in sensorsType a heading string for each item. The constructors then
 * connect each ucListBox to its own page-data callback and to the shared draw and click callbacks.
 * A click stores the chosen sensor in Sensor and SN and closes the dialog with OK. The edit button
 * opens a sensor manager for the current tab and then reloads the lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;
using ALVENEX.UI.Base.Sensors;
using ALVENEX.UI.Components;
using ALVENEX.Core.Module;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.UI.Base.Main.ChannelChange {
    public partial class RTDSensorSelectForm : ucForm {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="isOnlyTemperatureConvertible">
        /// 用于指明呗选传感器的类型
        /// 如果为<c>false</c>除了显示温度传感器外，还将显示"非数据转换"传感器信息；
        /// 如果为<c>true</c>则只显示温度传感器
        /// </param>
        public RTDSensorSelectForm(bool isOnlyTemperatureConvertible) {
            // InitializeComponent must run first, because it creates the tab pages that the list
            // boxes are parented to below.
            InitializeComponent();

            this.SuspendLayout();

            toolBar.TitleButtons = TitleButtons.LeftCustomRightCustom;
            this.btnEdit.Image = ImagesManager.Edit;
            // The flag is kept so that btnEdit_Click can reload the lists with the same filter.
            this.IsTemperatureConvertible = isOnlyTemperatureConvertible;
            // The lists must be loaded before the TotalItemCount assignments below read their
            // counts.
            this.RefreshSensors(isOnlyTemperatureConvertible);
            this.lbRTD.Location = new System.Drawing.Point(5, 0);
            this.lbRTD.Size = new System.Drawing.Size(530, 425);
            this.lbRTD.AutoScroll = true;
            this.lbRTD.Parent = this.tpRTDs;
            // The RTD count comes from totaleRTDs, which holds the database RTD records plus any
            // user RTDs that RefreshSensors added.
            this.lbRTD.TotalItemCount = this.totaleRTDs.Count;
            // All four list boxes share PageList_OnDrawItem, PageList_OnItemClicked and
            // GetTailImage; only the page-data callback differs from tab to tab.
            this.lbRTD.GetData = PageListRTD_GetPageData;
            this.lbRTD.DrawItem = PageList_OnDrawItem;
            this.lbRTD.OnItemClicked = PageList_OnItemClicked;
            this.lbRTD.Visible = true;
            this.lbRTD.GetTailImage = GetTailImage;
            this.lbRTD.Name = "lbPRT";

            this.lbSPRT.Location = new System.Drawing.Point(5, 0);
            this.lbSPRT.Size = new System.Drawing.Size(530, 425);
            this.lbSPRT.AutoScroll = true;
            this.lbSPRT.Parent = this.tpSPRTs;
            this.lbSPRT.TotalItemCount = sensorSPRTs.Count;
            this.lbSPRT.GetData = PageListSPRT_GetPageData;
            this.lbSPRT.DrawItem = PageList_OnDrawItem;
            this.lbSPRT.OnItemClicked = PageList_OnItemClicked;
            this.lbSPRT.Visible = true;
            this.lbSPRT.GetTailImage = GetTailImage;
            this.lbSPRT.Name = "lbSPRT";

            this.lbCVD.Location = new System.Drawing.Point(5, 0);
            this.lbCVD.Size = new System.Drawing.Size(530, 425);
            this.lbCVD.AutoScroll = true;
            this.lbCVD.Parent = this.tpCVDs;
            this.lbCVD.TotalItemCount = this.sensorCVDs.Count;
            this.lbCVD.GetData = PageListCVD_GetPageData;
            this.lbCVD.DrawItem = PageList_OnDrawItem;
            this.lbCVD.OnItemClicked = PageList_OnItemClicked;
            this.lbCVD.Visible = true;
            this.lbCVD.GetTailImage = GetTailImage;
            this.lbCVD.Name = "lbCVD";

            this.lbThermistor.Location = new System.Drawing.Point(5, 0);
            this.lbThermistor.Size = new System.Drawing.Size(530, 425);
            this.lbThermistor.AutoScroll = true;
            this.lbThermistor.Parent = this.tpThermistor;
            this.lbThermistor.TotalItemCount = this.sensorThermistors.Count;

            this.lbThermistor.GetData = PageListThermistor_GetPageData;
            this.lbThermistor.DrawItem = PageList_OnDrawItem;
            this.lbThermistor.OnItemClicked = PageList_OnItemClicked;
            this.lbThermistor.Visible = true;
            this.lbThermistor.GetTailImage = GetTailImage;
            this.lbThermistor.Name = "lbThermistor";

            // Layout was suspended above and is resumed with ResumeLayout(false), so no layout
            // pass is forced right away.
            this.tabControl.SelectedIndex = 0;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 构造函数：根据传感器类型进行更为详细的过滤
        /// </summary>
        /// <param name="isOnlyTemperatureConvertible">
        /// 用于指明呗选传感器的类型
        /// 如果为<c>false</c>除了显示温度传感器外，还将显示"非数据转换"传感器信息；
        /// 如果为<c>true</c>则只显示温度传感器
        /// </param>
        /// <param name="stypes">用于指明此函参数中需要显示的其他类型传感器</param>
        public RTDSensorSelectForm(bool isOnlyTemperatureConvertible, List<SensorType> stypes,bool sensorEditable)
        {
            InitializeComponent();

            this.SuspendLayout();

            toolBar.TitleButtons = TitleButtons.LeftCustomRightCustom;
            this.btnEdit.Image = ImagesManager.Edit;
            // Unlike the other constructor, this one lets the caller hide the edit button.
            this.btnEdit.Visible = sensorEditable;
            this.IsTemperatureConvertible = isOnlyTemperatureConvertible;
            this.RefreshSensors(isOnlyTemperatureConvertible);
            // A group's list box is set up only when stypes names its type. Otherwise its tab page
            // is removed from the tab control and the list box field stays without a parent.
            if (stypes.Contains(SensorType.RTDSensor))
            {
                this.lbRTD.Location = new System.Drawing.Point(5, 0);
                this.lbRTD.Size = new System.Drawing.Size(530, 425);
                this.lbRTD.AutoScroll = true;
                this.lbRTD.Parent = this.tpRTDs;
                this.lbRTD.TotalItemCount = this.totaleRTDs.Count;
                this.lbRTD.GetData = PageListRTD_GetPageData;
                this.lbRTD.DrawItem = PageList_OnDrawItem;
                this.lbRTD.OnItemClicked = PageList_OnItemClicked;
                this.lbRTD.Visible = true;
                this.lbRTD.GetTailImage = GetTailImage;
                this.lbRTD.Name = "lbPRT";
            }
            else
            {
                // Removing pages changes the tab indexes, but btnEdit_Click reads each page's Tag
                // (0 to 3), so its mapping from tab to sensor group still holds.
                this.tpRTDs.Visible = false;
                this.tabControl.Controls.Remove(this.tpRTDs);
            }

            if (stypes.Contains(SensorType.SPRTSensor))
            {
                this.lbSPRT.Location = new System.Drawing.Point(5, 0);
                this.lbSPRT.Size = new System.Drawing.Size(530, 425);
                this.lbSPRT.AutoScroll = true;
                this.lbSPRT.Parent = this.tpSPRTs;
                this.lbSPRT.TotalItemCount = sensorSPRTs.Count;
                this.lbSPRT.GetData = PageListSPRT_GetPageData;
                this.lbSPRT.DrawItem = PageList_OnDrawItem;
                this.lbSPRT.OnItemClicked = PageList_OnItemClicked;
                this.lbSPRT.Visible = true;
                this.lbSPRT.GetTailImage = GetTailImage;
                this.lbSPRT.Name = "lbSPRT";
            }
            else
            {
                this.tpSPRTs.Visible = false;
                this.tabControl.Controls.Remove(this.tpSPRTs);
            }

            if (stypes.Contains(SensorType.RTDCVDSensor))
            {
                this.lbCVD.Location = new System.Drawing.Point(5, 0);
                this.lbCVD.Size = new System.Drawing.Size(530, 425);
                this.lbCVD.AutoScroll = true;
                this.lbCVD.Parent = this.tpCVDs;
                this.lbCVD.TotalItemCount = this.sensorCVDs.Count;
                this.lbCVD.GetData = PageListCVD_GetPageData;
                this.lbCVD.DrawItem = PageList_OnDrawItem;
                this.lbCVD.OnItemClicked = PageList_OnItemClicked;
                this.lbCVD.Visible = true;
                this.lbCVD.GetTailImage = GetTailImage;
                this.lbCVD.Name = "lbCVD";
            }
            else
            {
                this.tpCVDs.Visible = false;
                this.tabControl.Controls.Remove(this.tpCVDs);
            }

            //NTC列表
            if (stypes.Contains(SensorType.NTCSensor) ||
                stypes.Contains(SensorType.NTC_SH1Sensor) ||
                stypes.Contains(SensorType.NTC_SH2Sensor) ||
                stypes.Contains(SensorType.TC))
            {
                // The thermistor tab is kept when stypes names any of NTCSensor, NTC_SH1Sensor,
                // NTC_SH2Sensor or TC.
                this.lbThermistor.Location = new System.Drawing.Point(5, 0);
                this.lbThermistor.Size = new System.Drawing.Size(530, 425);
                this.lbThermistor.AutoScroll = true;
                this.lbThermistor.Parent = this.tpThermistor;
                this.lbThermistor.TotalItemCount = this.sensorThermistors.Count;
                this.lbThermistor.GetData = PageListThermistor_GetPageData;
                this.lbThermistor.DrawItem = PageList_OnDrawItem;
                this.lbThermistor.OnItemClicked = PageList_OnItemClicked;
                this.lbThermistor.Visible = true;
                this.lbThermistor.GetTailImage = GetTailImage;
                this.lbThermistor.Name = "lbThermistor";
            }
            else
            {
                this.tpThermistor.Visible = false;
                this.tabControl.Controls.Remove(this.tpThermistor);
            }
            // Index 0 is the first page that was not removed. For example, with RTD and SPRT
            // excluded, it is the CVD tab.
            this.tabControl.SelectedIndex = 0;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 刷新传感器的列表
        /// </summary>
        /// <param name="IsTemperatureConvertible">指明是否进行进行温度数据转换的过滤，如果不进行过滤，则返回的列表中有可能存在一些非温度传感器 </param>
        private void RefreshSensors(bool IsTemperatureConvertible)
        {
            // Everything is cleared first because this method also runs again after editing. A
            // second call therefore starts with empty lists, and sensorsType.Add meets no keys
            // left from the previous call.
            sensorCVDs.Clear();
            sensorRTDs.Clear();
            sensorSPRTs.Clear();
            sensorThermistors.Clear();
            sensorsType.Clear();
            industryRs.Clear();
            //查询所有无需自己输入公式即可进行温度转换的传感器
            SearchCondition scond = new SearchCondition();
            scond.SearchAll = false;
            scond.IsReadOnlyEnable = true;
            scond.IsReadOnly = false;
            List<TemperatureSensorInfo> listSensorInfo = TableUUTSensor.GetSensorInfo(scond);
            // The loop walks the results backwards and inserts each match at index 0, so each
            // group list keeps the order of listSensorInfo. For example, with results [A, B], B is
            // inserted to give [B], then A is inserted at index 0 to give [A, B].
            for (int i = listSensorInfo.Count - 1; i >= 0; i--)
            {
                TemperatureSensorInfo info1 = listSensorInfo[i];
                // Each summary is replaced by the full object from
                // TableUUTSensor.GetSensor(info1.Id). That object becomes both the list item and
                // the sensorsType key, so drawing and clicking work on the full sensor.
                if (info1.Type == SensorType.RTDCVDSensor) {
                    RTDCVDSensor sensor1 = TableUUTSensor.GetSensor(info1.Id) as RTDCVDSensor;
                    this.sensorCVDs.Insert(0, sensor1);
                    // The CVD heading depends on the summary's IsReadOnly flag: SmartCVDHead when
                    // it is set, CVDHead otherwise. The SPRT branch reads the same flag from the
                    // loaded sensor instead.
                    sensorsType.Add(sensor1, info1.IsReadOnly ? SensorInfosMgr.SmartCVDHead : SensorInfosMgr.CVDHead);

                }else if(info1.Type == SensorType.RTDSensor)
                {
                    RTDSensor sensor3 = TableUUTSensor.GetSensor(info1.Id) as RTDSensor;
                    this.sensorRTDs.Insert(0, sensor3);
                    sensorsType.Add(sensor3, SensorInfosMgr.RTDHead);
                }
                else if (info1.Type == SensorType.NTCSensor || info1.Type == SensorType.NTC_SH1Sensor || info1.Type == SensorType.NTC_SH2Sensor || info1.Type == SensorType.TC)
                {
                    // In this group, only entries that match one of the two inner branches are
                    // added to sensorThermistors, and each gets the NTCHead heading.
                    TemperatureSensorInfo info = TableUUTSensor.GetSensor(info1.Id);
                    if(info.Type == SensorType.NTCSensor)
                    {
                        NTCSensor sensor = info as NTCSensor;
                        this.sensorThermistors.Insert(0, info);
                        sensorsType.Add(info, SensorInfosMgr.NTCHead);
                    }else if(info1.Type == SensorType.NTC_SH2Sensor)
                    {
                        NTC_SH2Sensor sensor = info as NTC_SH2Sensor;
                        this.sensorThermistors.Insert(0, info);
                        sensorsType.Add(info, SensorInfosMgr.NTCHead);
                    }
                }
                else if (info1.Type == SensorType.SPRTSensor)
                {
                    SPRTSensor sensor2 = TableUUTSensor.GetSensor(info1.Id) as SPRTSensor;
                    this.sensorSPRTs.Insert(0, sensor2);
                    sensorsType.Add(sensor2, sensor2.IsReadOnly ? SensorInfosMgr.SmartSPRTHead : SensorInfosMgr.SPRTHead);
                }
            }
            // User RTDs are added only when the form was opened without the
            // temperature-convertible filter, and then only those that are not convertible
            // themselves. Each gets an empty heading, which PageList_OnDrawItem treats as its
            // marker.
            foreach (RTD item in RTD.UserRTDs)
            {
                if (!IsTemperatureConvertible && !item.IsTemperatureConvertible) {
                    this.sensorsType.Add(item, string.Empty);
                    this.industryRs.Add(item);
                }
            }
        }
        /// <summary>
        /// 全部的RTD数据
        /// </summary>
        private List<Object> totaleRTDs {
            // Each read builds a new list with the database RTDs first and industryRs after them.
            // PageListRTD_GetPageData reads it twice, once for the count and once for GetRange.
            get {
                List<Object> lstTotale = new List<object>();
                lstTotale.AddRange(sensorRTDs.ConvertAll(x => (object)x));
                lstTotale.AddRange(industryRs.ConvertAll(x => (object)x));
                return lstTotale;
            }
        }

        /// <summary>
        /// The sensor the user picked, set only by PageList_OnItemClicked. It stays null until an
        /// item is clicked.
        /// </summary>
        public TemperatureSensor Sensor {
            get { return _sensor; }
            private set { _sensor = value; }
        }

        /// <summary>
        /// Holds the serial number of a database sensor, or the Name of a user RTD. It is empty
        /// until an item is clicked.
        /// </summary>
        public string SN {
            get { return _sn; }
            private set { _sn = value; }
        }

        #region Private fields

        // Cache the sensor that the user selected
        TemperatureSensor _sensor = null;

        string _sn = string.Empty;

        /// <summary>
        /// Maps each listed object to the heading drawn at the left of its row. The keys are the
        /// same object references the lists hold, so PageList_OnDrawItem can look up the row's
        /// BindingContext directly.
        /// </summary>
        Dictionary<object, string> sensorsType = new Dictionary<object, string>();
        /// <summary>
        /// The list boxes are created here rather than in the designer, and the constructors place
        /// them on the tab pages.
        /// </summary>
        ucListBox lbRTD = new ucListBox();
        ucListBox lbSPRT = new ucListBox();
        ucListBox lbCVD = new ucListBox();
        ucListBox lbThermistor = new ucListBox();
        /// <summary>
        /// RTD传感器
        /// </summary>
        List<TemperatureSensorInfo> sensorRTDs = new List<TemperatureSensorInfo>();
        List<TemperatureSensorInfo> sensorSPRTs = new List<TemperatureSensorInfo>();
        List<TemperatureSensorInfo> sensorCVDs = new List<TemperatureSensorInfo>();
        /// <summary>
        /// NTC传感器
        /// </summary>
        List<TemperatureSensorInfo> sensorThermistors = new List<TemperatureSensorInfo>();
        /// <summary>
        /// 工业通用传感器列表
        /// </summary>
        List<RTD> industryRs = new List<RTD>();

        /// <summary>
        /// This is the constructor's filter flag, reused when btnEdit_Click reloads the sensors.
        /// </summary>
        private bool IsTemperatureConvertible = false;
        #endregion

        /// <summary>
        /// Paging callback: it returns up to count items starting at index, and clips the last
        /// page. For example, with 23 items, index 20 and count 10: 20 + 10 &gt; 23, so
        /// currentCount is 3 and items 20 to 22 are returned.
        /// </summary>
        private List<object> PageListRTD_GetPageData(
            int index, int count) {
            int totle = totaleRTDs.Count;

            int currentCount =
                (index + count) > totle ? (totle - index) : count;

            List<Object> sensList =
                totaleRTDs.GetRange(index, currentCount);

            List<object> data = sensList.ConvertAll(x => (object)x);
            return data;
        }

        /// <summary>
        /// The SPRT, CVD and thermistor callbacks use the same clipping as the RTD one, each
        /// against its own list.
        /// </summary>
        private List<object> PageListSPRT_GetPageData(
            int index, int count) {
            int totle = sensorSPRTs.Count;

            int currentCount =
                (index + count) > totle ? (totle - index) : count;

            List<TemperatureSensorInfo> sensList =
                sensorSPRTs.GetRange(index, currentCount);

            List<object> data = sensList.ConvertAll(x => (object)x);
            return data;
        }

        private List<object> PageListCVD_GetPageData(
            int index, int count) {
            int totle = sensorCVDs.Count;

            int currentCount =
                (index + count) > totle ? (totle - index) : count;

            List<TemperatureSensorInfo> sensList =
                sensorCVDs.GetRange(index, currentCount);

            List<object> data = sensList.ConvertAll(x => (object)x);
            return data;
        }

        private List<object> PageListThermistor_GetPageData(
            int index, int count) {
            int totle = sensorThermistors.Count;

            int currentCount =
                (index + count) > totle ? (totle - index) : count;

            List<TemperatureSensorInfo> sensList =
                sensorThermistors.GetRange(index, currentCount);

            List<object> data = sensList.ConvertAll(x => (object)x);
            return data;
        }

        

        /// <summary>
        /// Each row is drawn in two parts. The heading from sensorsType starts at the row's own
        /// rectangle, and the sensor description starts at a fixed x of 200, level with the row's
        /// top.
        /// </summary>
        private void PageList_OnDrawItem(Graphics g, LBItem lbItem) {
            TemperatureSensorInfo sensor = lbItem.BindingContext as TemperatureSensorInfo;
            //获取绘制字符的起始位置 
            int X = lbItem.Rect.Left;
            int Y = lbItem.Rect.Top;
            // A fixed x keeps the description column aligned across rows, whatever the row's left
            // edge is.
            X = 200;
            string str = string.Empty;
            // Database sensors are described by SensorInfosMgr.GetSensorInfoShowStr. Any other
            // item is cast to RTD and shows its Name.
            if (sensor != null) {
                str = SensorInfosMgr.GetSensorInfoShowStr(sensor);
            } else {
                str = (lbItem.BindingContext as RTD).Name;
            }
            Brush brush = new SolidBrush(SensorInfosMgr.HeadTextCustomColor);
            string strHead = sensorsType[lbItem.BindingContext];
            // An empty heading marks a user RTD. It is drawn as StandardRTDHead in the industry
            // color, while every other heading uses the custom color.
            if (string.IsNullOrEmpty(strHead)) {
                strHead = SensorInfosMgr.StandardRTDHead;
                brush = new SolidBrush(SensorInfosMgr.HeadTextIndustyColor);
            }
            g.DrawString(strHead, lbItem.TextFont, brush, lbItem.Rect, ucGenericPageList<string, string>.MiddleLeftFormat);
            g.DrawString(str, lbItem.TextFont, lbItem.TextBrush, new Rectangle(X, Y, lbItem.Rect.Width, lbItem.Rect.Height), ucGenericPageList<string, string>.MiddleLeftFormat);
        }

        /// <summary>
        /// Returns null for every item, so no row gets a tail image.
        /// </summary>
        private static Image GetTailImage(LBItem item) {
            Image image = null;
            return image;
        }

        /// <summary>
        /// 列表项单击响应函数
        /// </summary>
        /// <param name="lbItem">被单击的列表项</param> 
        private void PageList_OnItemClicked(LBItem lbItem) {
            // A database record is turned into a TemperatureSensor by SensorInfosMgr.GetSensor and
            // its SN is taken. A user RTD is stored directly as Sensor, with its Name used as SN.
            TemperatureSensorInfo info = lbItem.BindingContext as TemperatureSensorInfo;
            if (info != null) {
                this.Sensor = SensorInfosMgr.GetSensor(info);
                this.SN = info.SN;
            } else {
                RTD rtd = lbItem.BindingContext as RTD;
                this.Sensor = rtd;
                this.SN = (rtd!=null)?rtd.Name:string.Empty;
            }
            // Setting DialogResult closes the dialog with OK, and the caller then reads Sensor and
            // SN.
            this.DialogResult = DialogResult.OK;
        }

        private void btnEdit_Click(object sender, EventArgs e) {
            SensorsCheck sensorCheck = SensorsCheck.RTDs;
            string title= string.Empty;
            // The manager filter and title come from the selected tab's Tag (0 RTD, 1 SPRT, 2 CVD,
            // 3 thermistor, as set in the designer). Any other tag returns without opening the
            // manager.
            switch ((int)this.tabControl.SelectedTab.Tag) {
                case 0:
                    sensorCheck = SensorsCheck.RTDs;
                    title = SensorInfosMgr.RTDHead;
                    break;
                case 1:
                    sensorCheck = SensorsCheck.SPRTs;
                    title = SensorInfosMgr.SPRTHead;
                    break;
                case 2:
                    sensorCheck = SensorsCheck.CVDs;
                    title = SensorInfosMgr.CVDHead;
                    break;
                case 3:
                    sensorCheck = SensorsCheck.NTCs;
                    title = SensorInfosMgr.NTCHead;
                    break;
                default:
                    return;
            }
            using (var form = new SensorMgrForm(sensorCheck)) {
                form.Title = title;
                // The lists are reloaded below whatever result the manager returns.
                if (form.ShowDialog() == DialogResult.OK) { 
                    
                }
                // After the reload, only the selected tab's list box gets its new count and an
                // Update call. The other tabs keep the counts they were given when the form was
                // built.
                this.RefreshSensors(this.IsTemperatureConvertible);
                // Any exception raised while resetting the count or updating the list box is
                // caught and ignored.
                try {
                    switch ((int)this.tabControl.SelectedTab.Tag) {
                        case 0:
                            this.lbRTD.TotalItemCount = this.totaleRTDs.Count;
                            this.lbRTD.Update();
                            break;
                        case 1:
                            this.lbSPRT.TotalItemCount = this.sensorSPRTs.Count;
                            this.lbSPRT.Update();
                            break;
                        case 2:
                            this.lbCVD.TotalItemCount = this.sensorCVDs.Count;
                            this.lbCVD.Update();
                            break;
                        case 3:
                            this.lbThermistor.TotalItemCount = this.sensorThermistors.Count;
                            this.lbThermistor.Update();
                            break;
                    }
                } catch {
                }
            }
        }
    }
}
