/*
 * Lists the temperature sensors of one category chosen at construction, and lets the user open,
 * add, import, copy or delete them through modal dialogs. The category is kept in sensorCheck, and
 * the matching static refresh method queries TableUUTSensor, refills currentSensors and returns
 * sensorsType. sensorsType maps each listed sensor object to a heading string, which is drawn on
 * the row and also decides which editor dialog a click opens. The list box pulls rows page by page
 * from currentSensors, so after each dialog closes a Reload method rebuilds both collections and
 * resets TotalItemCount before calling Update. BackToMain and NameRepetitionCheck are static
 * helpers that use no form state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ALVENEX.Core;
using ALVENEX.Core.Settings;
using ALVENEX.Core.Module;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Controller;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Sensors;
using SelreFen.SensorLib.Enums;

namespace ALVENEX.UI.Base.Sensors
{
    public partial class SensorMgrForm : ucForm
    {
        /// <summary>
        /// Created in code rather than in the designer; the constructor places it below the title
        /// bar, left of the tool bar at x 540, and wires its callbacks to this form's methods.
        /// </summary>
        private ucListBox lbCurrentSensors = new ucListBox();
        /// <summary>
        /// Backing store for the list box rows. Each refresh clears it and refills it in place,
        /// inserting every match at index 0, so rows appear in reverse query order: a query
        /// returning A, B, C is listed as C, B, A.
        /// </summary>
        private List<TemperatureSensorInfo> currentSensors = new List<TemperatureSensorInfo>();
        /// <summary>
        /// Keyed by the sensor objects themselves, so a lookup succeeds only with an instance held
        /// in the current currentSensors. Every refresh replaces this map and that list together,
        /// which keeps them in step.
        /// </summary>
        private Dictionary<object, string> sensorsType = new Dictionary<object, string>();
        /// <summary>
        /// Drives which refresh, add, import, delete and copy path runs. It is set once, in
        /// CheckSensorType.
        /// </summary>
        private SensorsCheck sensorCheck = SensorsCheck.RTDs;

        /// <summary>
        /// CheckSensorType has to run before TotalItemCount is read from currentSensors. Otherwise
        /// the list box would start with a count of zero.
        /// </summary>
        public SensorMgrForm(SensorsCheck sc)
        {
            InitializeComponent();
            // Paired with ResumeLayout(false) at the end of the constructor, so the repositioning
            // of the list box and buttons below is applied as one layout pass.
            this.SuspendLayout();
            CheckSensorType(sc);
            this.btnAdd.Image = ALVENEX.Resources.ImagesManager.File_Add;
            this.btnImport.Image = ImagesManager.File_Open;
            this.lbCurrentSensors.Location = new System.Drawing.Point(5, 60);
            this.lbCurrentSensors.Size = new System.Drawing.Size(530, 420);
            this.lbCurrentSensors.AutoScroll = true;
            this.lbCurrentSensors.Parent = this;
            this.lbCurrentSensors.TotalItemCount = currentSensors.Count;
            this.lbCurrentSensors.GetData = this.ListBox_GetPageData;
            this.lbCurrentSensors.DrawItem = this.ListBox_OnDrawItem;
            this.lbCurrentSensors.OnItemClicked = this.ListBox_OnItemClicked;
            this.lbCurrentSensors.Visible = true;
            this.lbCurrentSensors.GetTailImage = GetTailImage;
            this.lbCurrentSensors.Name = "lbCurrentSensors";
            // The bottom tool bar button opens the display settings dialog through
            // DisplaySetupClick. Its DialogResult is set to None here.
            this.toolBar.BottomButton.Visible = true;
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(this.DisplaySetupClick);
            this.toolBar.BottomButton.Image = ImagesManager.Setting;
            this.btnDelete.Image = ALVENEX.Resources.ImagesManager.File_Delete;
            this.btnCopy.Image = ALVENEX.Resources.ImagesManager.File_Copy;
            // Buttons are stacked by setting each visible button's Top to the Bottom of the one
            // above it, so a hidden button leaves no gap. With btnAdd at Top 80 and height 80,
            // RTDs puts btnDelete at 160. SPRT, CVD, Smart and standard TC lists put Copy at 160,
            // Import at 240 and Delete at 320. The default case, reached by NTCs, puts Copy at 160
            // and Delete at 240.
            switch ( sc )
            {
                case SensorsCheck.RTDs:
                    btnCopy.Visible = false;
                    btnImport.Visible = false;
                    btnDelete.Top = btnAdd.Bottom;
                    break;
                case SensorsCheck.SPRTs:
                case SensorsCheck.CVDs:
                case SensorsCheck.Smart:
                case SensorsCheck.StandardTCs:
                    btnCopy.Visible = true;
                    btnCopy.Top = btnAdd.Bottom;
                    btnImport.Visible = true;
                    btnImport.Top = btnCopy.Bottom;
                    btnDelete.Top = btnImport.Bottom;
                    break;
                default:
                    btnCopy.Visible = true;
                    btnCopy.Top = btnAdd.Bottom;
                    btnImport.Visible = false;                 
                    btnDelete.Top = btnCopy.Bottom;
                    break;
            }
            this.ResumeLayout(false);
        }

        /// <summary>
        /// After the modal settings dialog closes, this list and two other shared entities redraw,
        /// so each of them shows whatever the dialog changed.
        /// </summary>
        private void DisplaySetupClick(object sender, EventArgs e)
        {
            using (SensorsDisplayMgrForm sdmf = new SensorsDisplayMgrForm())
            {
                sdmf.Title = StringsManager.GetString( StringsConstants.ATC_Sensor_DisplaySetting );
                sdmf.ShowDialog();
            }
            this.lbCurrentSensors.Update();
            ExternalReferenceChannel.Entity.RefreshDisplay();
            Electricity.Entity.RefrehSensorName();
        }

        /// <summary>
        /// Stores the category and loads its sensors. A value outside the six handled cases leaves
        /// currentSensors and sensorsType as they were. The Import visibility set here can be
        /// overwritten later by the constructor's own switch.
        /// </summary>
        private void CheckSensorType(SensorsCheck sc)
        {
            sensorCheck = sc;
            switch (sc)
            {
                case SensorsCheck.RTDs:
                    sensorsType = RTDRefresh( ref currentSensors );
                    break;
                case SensorsCheck.SPRTs:
                    sensorsType = SPRTRefresh( ref currentSensors );
                    break; 
                case SensorsCheck.CVDs:
                    sensorsType = CVDRefresh( ref currentSensors );
                    break;
                case SensorsCheck.NTCs:
                    sensorsType = NTCRefresh( ref currentSensors );
                    break;
                case SensorsCheck.Smart:
                    sensorsType = SmartRefresh( ref currentSensors );
                    break;
                case SensorsCheck.StandardTCs:
                    sensorsType = StandardRefresh( ref currentSensors );
                    break;
            }
            if ( sc == SensorsCheck.RTDs || sc == SensorsCheck.NTCs || sc == SensorsCheck.StandardTCs)
                btnImport.Visible = false; 
            else if ( sc == SensorsCheck.CVDs || sc == SensorsCheck.SPRTs || sc == SensorsCheck.Smart ) 
                btnImport.Visible = true;            
        }

        #region ---Refresh Sensors---

        /// <summary>
        /// Collects the read-only sensors shown in the Smart list in two passes. The first pass is
        /// a filtered query for read-only SPRTs. The second pass is an unfiltered query whose
        /// RTDCVD entries are kept only when they are read-only. Because the CVDs are inserted at
        /// index 0 after the SPRTs, CVD rows come first. Each half gets its own heading, so the
        /// click handler can tell them apart.
        /// </summary>
        private static Dictionary<object, string> SmartRefresh(ref List<TemperatureSensorInfo> sensors)
        {
            sensors.Clear();
            Dictionary<object, string> sensorsType = new Dictionary<object, string>();
            SearchCondition sc = new SearchCondition();
            // The condition asks for the SPRT type with the read-only flag enabled and set to
            // true. The loop below still checks the type of each result.
            sc.SearchAll = false;
            sc.Types.Add( SensorType.SPRTSensor );
            sc.IsReadOnlyEnable = true;
            sc.IsReadOnly = true;
            List<TemperatureSensorInfo> sis = TableUUTSensor.GetSensorInfo( sc );
            foreach ( TemperatureSensorInfo ti in sis )
            {
                if ( ti.Type == SensorType.SPRTSensor )
                {
                    // Dictionary.Add rejects a key already present, so each returned sensor object
                    // must be distinct.
                    sensors.Insert( 0, ti );
                    sensorsType.Add( ti, SensorInfosMgr.SmartSPRTHead );
                }
            }
            // Second query without a condition. Type and read-only state are filtered in code
            // instead.
            sis = TableUUTSensor.GetSensorInfo();
            foreach ( TemperatureSensorInfo ti in sis )
            {
                if ( ti.Type == SensorType.RTDCVDSensor )
                {
                    if ( ti.IsReadOnly )
                    {
                        sensors.Insert( 0, ti );
                        sensorsType.Add( ti, SensorInfosMgr.SmartCVDHead );
                    }
                }
            }
            
            return sensorsType;
        }

        /// <summary>
        /// NTC list: both NTC type values are accepted whatever their read-only state, and all of
        /// them share NTCHead.
        /// </summary>
        private static Dictionary<object, string> NTCRefresh(ref List<TemperatureSensorInfo> sensors)
        {
            sensors.Clear();
            Dictionary<object, string> sensorsType = new Dictionary<object, string>();
            List<TemperatureSensorInfo> sis = TableUUTSensor.GetSensorInfo();
            foreach ( TemperatureSensorInfo ti in sis )
            {
                if ( ti.Type == SensorType.NTCSensor || ti.Type == SensorType.NTC_SH2Sensor )
                {
                    sensors.Insert( 0, ti );
                    sensorsType.Add( ti, SensorInfosMgr.NTCHead );
                }
            }
            return sensorsType;
        }

        /// <summary>
        /// CVD list: the RTDCVD sensors that are not read-only. These are the complement of the
        /// read-only CVDs that SmartRefresh collects.
        /// </summary>
        private static Dictionary<object, string> CVDRefresh(ref List<TemperatureSensorInfo> sensors)
        {
            sensors.Clear();
            Dictionary<object, string> sensorsType = new Dictionary<object, string>();
            List<TemperatureSensorInfo> sis = TableUUTSensor.GetSensorInfo();
            foreach ( TemperatureSensorInfo ti in sis )
            {
                if ( ti.Type == SensorType.RTDCVDSensor )
                {
                    if ( !ti.IsReadOnly )
                    {
                        sensors.Insert( 0, ti );
                        sensorsType.Add( ti, SensorInfosMgr.CVDHead );
                    }
                }
            }
            return sensorsType;
        }

        /// <summary>
        /// RTD list: RTDSensor entries that are not read-only, each given RTDHead.
        /// </summary>
        private static Dictionary<object, string> RTDRefresh(ref List<TemperatureSensorInfo> sensors)
        {
            sensors.Clear();
            Dictionary<object, string> sensorsType = new Dictionary<object, string>();
            List<TemperatureSensorInfo> sis = TableUUTSensor.GetSensorInfo();
            foreach ( TemperatureSensorInfo ti in sis )
            {
                if ( ti.Type == SensorType.RTDSensor )
                {
                    if ( !ti.IsReadOnly )
                    {
                        sensors.Insert( 0, ti );
                        sensorsType.Add( ti, SensorInfosMgr.RTDHead );
                    }
                }
            }
            return sensorsType;
        }

        /// <summary>
        /// Same query shape as the first pass of SmartRefresh, but with IsReadOnly false, so it
        /// selects the editable SPRTs.
        /// </summary>
        private static Dictionary<object, string> SPRTRefresh(ref List<TemperatureSensorInfo> sensors)
        {
            sensors.Clear();
            Dictionary<object, string> sensorsType = new Dictionary<object, string>();
            SearchCondition sc = new SearchCondition();
            sc.SearchAll = false;
            sc.Types.Add( SensorType.SPRTSensor );
            sc.IsReadOnlyEnable = true;
            sc.IsReadOnly = false;
            List<TemperatureSensorInfo> sis = TableUUTSensor.GetSensorInfo( sc );
            foreach ( TemperatureSensorInfo ti in sis )
            {
                if ( ti.Type == SensorType.SPRTSensor )
                {
                    sensors.Insert( 0, ti );
                    sensorsType.Add( ti, SensorInfosMgr.SPRTHead );
                }
            }
            return sensorsType;
        }

        /// <summary>
        /// Standard thermocouple list. Both StandardTCSensor and TCStandardSensor are requested and
        /// kept, and both get the single STCHead heading.
        /// </summary>
        private static Dictionary<object, string> StandardRefresh( ref List<TemperatureSensorInfo> sensors )
        {
            sensors.Clear();
            Dictionary<object, string> sensorsType = new Dictionary<object, string>();
            SearchCondition sc = new SearchCondition();
            sc.SearchAll = false;
            sc.Types.Add( SensorType.StandardTCSensor );
            sc.Types.Add( SensorType.TCStandardSensor );
            sc.IsReadOnlyEnable = true;
            sc.IsReadOnly = false;
            List<TemperatureSensorInfo> sis = TableUUTSensor.GetSensorInfo( sc );
            foreach ( TemperatureSensorInfo ti in sis )
            {
                if ( ti.Type == SensorType.StandardTCSensor || ti.Type == SensorType.TCStandardSensor )
                {
                    sensors.Insert( 0, ti );
                    sensorsType.Add( ti, SensorInfosMgr.STCHead );
                }
            }
            return sensorsType;
        }
        #endregion

        #region ---ListBox相关事件---

        /// <summary>
        /// Serves one page of rows to the list box, clamping the page at the end of the list. With
        /// 25 sensors, index 20 and count 10, the size becomes 25 - 20 = 5 and items 20 to 24 are
        /// returned. ConvertAll hands the rows over as plain objects, typed as the list box
        /// expects.
        /// </summary>
        private List<object> ListBox_GetPageData(int index, int count)
        {
            int total = currentSensors.Count;
            int size = index + count > total ? total - index : count;
            List<TemperatureSensorInfo> list = currentSensors.GetRange( index, size );
            List<object> lbList = list.ConvertAll<object>( x => x );

            return lbList;
        }

        /// <summary>
        /// Each row has two columns. The heading is drawn over the whole item rectangle, aligned
        /// middle-left. Name and serial number are drawn on two half-height lines in a column that
        /// starts at a fixed x of 200, not at the item's left edge.
        /// </summary>
        private void ListBox_OnDrawItem(Graphics g, LBItem lbItem)
        {
            TemperatureSensorInfo tsInfo = lbItem.BindingContext as TemperatureSensorInfo;

            int left = lbItem.Rect.Left;
            int top = lbItem.Rect.Top;
            left = 200;
            if ( tsInfo != null )
            {
                #region 是否绘制类型
                Brush brush = new SolidBrush( SensorInfosMgr.HeadTextCustomColor );
                // The heading comes from sensorsType through the row's bound object. This works
                // because the rows are the same instances held in currentSensors.
                g.DrawString( sensorsType[ tsInfo ], lbItem.TextFont, brush, lbItem.Rect, ucGenericPageList<string, string>.MiddleLeftFormat );
                #endregion

                #region 注释内容
                // A separate Font is built so that shrinking it below does not change the item's
                // own TextFont.
                Font lTextFont = new Font( lbItem.TextFont.Name, lbItem.TextFont.Size, lbItem.TextFont.Style );
                RectangleF nameR = new RectangleF( left, top, lbItem.Rect.Width - left, lbItem.Rect.Height / 2 );
                RectangleF snR = new RectangleF( left, top + lbItem.Rect.Height / 2, lbItem.Rect.Width - left, lbItem.Rect.Height / 2 );
                // The longer string, counted in characters, sets the font size. Name and SN are
                // then drawn in the same size and line up.
                string temp = tsInfo.Name.Length >= tsInfo.SN.Length ? tsInfo.Name : tsInfo.SN;	//比较哪个字符串比较长，以长的那个为准
                Size mSizeMax = g.MeasureString( temp, lTextFont ).ToSize();

                //压缩字符串模式
                while ( mSizeMax.Width > lbItem.Rect.Width - left && lTextFont.Size > 9f )
                {
                    // The font shrinks one point at a time while the measured width exceeds the
                    // column width (Rect.Width - 200), stopping at 9 points even if the text still
                    // does not fit. With a 330-pixel column and text 400 pixels wide at 12 points,
                    // it tries 11, 10 and then 9.
                    lTextFont = new Font( lTextFont.Name, lTextFont.Size - 1, lTextFont.Style );
                    mSizeMax = g.MeasureString( temp, lTextFont ).ToSize();
                }

                //压缩文字模式
                g.DrawString( tsInfo.Name, lTextFont, lbItem.TextBrush, nameR, ucGenericPageList<string, string>.MiddleLeftFormat );
                g.DrawString( tsInfo.SN, lTextFont, lbItem.TextBrush, snR, ucGenericPageList<string, string>.MiddleLeftFormat );
                #endregion
            }
        }

        /// <summary>
        /// Rows have no tail image.
        /// </summary>
        private static Image GetTailImage(LBItem item)
        {
            return null;
        }

        /// <summary>
        /// The row's heading picks the editor dialog and the list to reload. Each branch reloads
        /// after the dialog closes, whatever result it returns, so edits saved inside the dialog
        /// show up in the list.
        /// </summary>
        private void ListBox_OnItemClicked(LBItem item)
        {
            TemperatureSensorInfo tsInfo = item.BindingContext as TemperatureSensorInfo;
            string name = (tsInfo != null ? tsInfo.Name : string.Empty);

            if (sensorsType[tsInfo].Equals( SensorInfosMgr.RTDHead ))
            {
                // The full sensor record is loaded by Id. The cast with "as" gives null if the
                // stored record is not an RTDSensor.
                RTDSensor rs = TableUUTSensor.GetSensor( tsInfo.Id ) as RTDSensor;
                using ( SensorsRTDInfoForm sRTD = new SensorsRTDInfoForm( rs, false) )
                    if ( sRTD.ShowDialog() == DialogResult.OK )
                    { }
                ReloadRTDs();
            }
            else if ( sensorsType[ tsInfo ].Equals( SensorInfosMgr.CVDHead ) )
            {
                RTDCVDSensor rs = TableUUTSensor.GetSensor( tsInfo.Id ) as RTDCVDSensor;
                using ( SensorsCVDInfoForm sCVD = new SensorsCVDInfoForm( rs ) )
                    if ( sCVD.ShowDialog() == DialogResult.Cancel )
                        DialogResult = DialogResult.Cancel;
                ReloadCVDs();
            }
            else if ( sensorsType[ tsInfo ].Equals( SensorInfosMgr.SmartCVDHead ) )
            {
                // Read-only CVDs listed under the Smart category open in the Smart editor, not the
                // CVD editor.
                RTDCVDSensor rs = TableUUTSensor.GetSensor( tsInfo.Id ) as RTDCVDSensor;
                using ( SensorsSmartInfoForm sSmart = new SensorsSmartInfoForm( rs ) )
                    if ( sSmart.ShowDialog() == DialogResult.OK )
                    { }
                ReloadSmarts();
            }
            else if ( sensorsType[ tsInfo ].Equals( SensorInfosMgr.SPRTHead ) )
            {
                SPRTSensor rs = TableUUTSensor.GetSensor( tsInfo.Id ) as SPRTSensor;
                using ( SensorsSPRTInfoForm sSPRT = new SensorsSPRTInfoForm( rs ) )
                    if ( sSPRT.ShowDialog() == DialogResult.OK )
                    { }
                ReloadSPRTs();
            }
            else if ( sensorsType[ tsInfo ].Equals( SensorInfosMgr.SmartSPRTHead ) )
            {
                SPRTSensor rs = TableUUTSensor.GetSensor( tsInfo.Id ) as SPRTSensor;
                using ( SensorsSmartInfoForm sSmart = new SensorsSmartInfoForm( rs ) )
                    if ( sSmart.ShowDialog() == DialogResult.OK )
                    { }
                ReloadSmarts();
            }
            else if ( sensorsType[ tsInfo ].Equals( SensorInfosMgr.NTCHead ) )
            {
                // NTC records are passed on uncast, because the NTC editor takes the base
                // TemperatureSensorInfo.
                TemperatureSensorInfo rs = TableUUTSensor.GetSensor( tsInfo.Id );
                using ( SensorsNTCInfoForm sNTC = new SensorsNTCInfoForm( rs ) )
                    if ( sNTC.ShowDialog() == DialogResult.OK )
                    { }
                ReloadNTCs();
            }
            else if ( sensorsType[ tsInfo ].Equals( SensorInfosMgr.SmartCVDHead ) || sensorsType[ tsInfo ].Equals( SensorInfosMgr.SmartSPRTHead ) )
            {
                TemperatureSensorInfo rs = TableUUTSensor.GetSensor( tsInfo.Id );
                using ( SensorsSmartInfoForm sSmart = new SensorsSmartInfoForm( rs ) )
                    if ( sSmart.ShowDialog() == DialogResult.OK )
                    { }
                ReloadSmarts();
            }
            else if ( sensorsType[ tsInfo ].Equals( SensorInfosMgr.STCHead ) )
            {
                // Standard TC records are cast to TCStandardSensor, even though the list holds
                // both standard TC type values.
                TCStandardSensor rs = TableUUTSensor.GetSensor( tsInfo.Id ) as TCStandardSensor;
                using ( SensorsStandardTCInfoForm sSTC = new SensorsStandardTCInfoForm( rs ) )
                    if ( sSTC.ShowDialog() == DialogResult.OK )
                    { }
                ReloadStandardTCs();
            }
        }

        #region ---刷新Sensor列表---

        /// <summary>
        /// Each Reload method repeats the same three steps for one category. The refresh replaces
        /// currentSensors and sensorsType, then TotalItemCount is reset so paging does not ask past
        /// the new end, and Update redraws the list.
        /// </summary>
        private void ReloadRTDs()
        {
            sensorsType = RTDRefresh( ref currentSensors );
            this.lbCurrentSensors.TotalItemCount = currentSensors.Count;
            this.lbCurrentSensors.Update();
        }
        private void ReloadCVDs()
        {
            sensorsType = CVDRefresh( ref currentSensors );
            this.lbCurrentSensors.TotalItemCount = currentSensors.Count;
            this.lbCurrentSensors.Update();
        }
        private void ReloadSPRTs()
        {
            sensorsType = SPRTRefresh( ref currentSensors );
            this.lbCurrentSensors.TotalItemCount = currentSensors.Count;
            this.lbCurrentSensors.Update();
        }
        private void ReloadSmarts()
        {
            sensorsType = SmartRefresh( ref currentSensors );
            this.lbCurrentSensors.TotalItemCount = currentSensors.Count;
            this.lbCurrentSensors.Update();
        }
        private void ReloadNTCs()
        {
            sensorsType = NTCRefresh( ref currentSensors );
            this.lbCurrentSensors.TotalItemCount = currentSensors.Count;
            this.lbCurrentSensors.Update();
        }
        private void ReloadStandardTCs()
        {
            sensorsType = StandardRefresh( ref currentSensors );
            this.lbCurrentSensors.TotalItemCount = currentSensors.Count;
            this.lbCurrentSensors.Update();
        }
        #endregion 
        #endregion

        /// <summary>
        /// Closes the application windows stacked above the main window, back down to the nearest
        /// menu window. It collects the window texts of all windows above the main window whose
        /// class name matches the given class string. If any collected text fails to match the
        /// ATC_Menu, ATC_Setup or ATC_Edit pattern, it returns without closing anything. Otherwise
        /// it walks the handles in reverse of the order they were added and posts WM_CLOSE to each,
        /// stopping at the first ATC_Menu window, which stays open. This form's own text,
        /// ATC_Setup_SensorMgrForm, matches the pattern.
        /// </summary>
        internal static void BackToMain()
        {
            #region---返回到最上栈的菜单界面---
            // Any exception ends the method without being rethrown. Close messages already posted
            // are not taken back.
            try
            {
                // The same 256-character buffer is reused for each class name and then for the
                // window text of that same handle.
                StringBuilder windowClass = new StringBuilder(256);
                Dictionary<IntPtr, string> title = new Dictionary<IntPtr, string>();
                // The walk starts at the main "ALVENEX" window and uses GW_HWNDPREV, which moves
                // toward windows above it in the z-order. The loop ends when no previous window is
                // left and the handle is zero.
                IntPtr hwndTop = SelreFen.OS.Native.FindWindow(null, "ALVENEX");
                while (true)
                {
                    hwndTop = SelreFen.OS.Native.GetWindow(hwndTop, SelreFen.OS.GW.HWNDPREV);
                    if (hwndTop.ToInt64() == 0) break;
                    SelreFen.OS.Native.GetClassName(hwndTop, windowClass, windowClass.Capacity);
                    if ( windowClass.ToString().Equals("#NETCF_AGL_BASE_", StringComparison.OrdinalIgnoreCase) )
                    {
                        SelreFen.OS.Native.GetWindowText(hwndTop, windowClass, windowClass.Capacity);
                        title.Add(hwndTop, windowClass.ToString());
                    }
                }
                // Example: the texts ATC_Menu_Main, ATC_Setup_SensorMgrForm and a window whose
                // text does not start with ATC_ make this condition true, so nothing is closed.
                if (title.Values.Any((wndTxt) => { return !Regex.IsMatch(wndTxt, @"ATC_(Menu|Setup|Edit).*", RegexOptions.IgnoreCase); }))
                    return;
                // Example: if the windows were added as ATC_Menu_A, ATC_Setup_B, ATC_Edit_C, the
                // reversed walk closes C, then B, and stops at A. PostMessage returns without
                // waiting for the window to close.
                foreach (IntPtr hwnd in title.Keys.Reverse())
                    if (Regex.IsMatch(title[hwnd], @"ATC_Menu.*", RegexOptions.IgnoreCase))
                        break;
                    else
                        SelreFen.OS.Native.PostMessage(hwnd, (uint)SelreFen.OS.WM.CLOSE, IntPtr.Zero, IntPtr.Zero);
            }
            catch { }
            #endregion
        }

        /// <summary>
        /// Forwards to the title bar, so callers can label the form after construction.
        /// </summary>
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }
        
        /// <summary>
        /// Returns false as soon as it finds a clash and true if there is none. The isName flag
        /// tells the caller whether the clash was on the name (true) or on the serial number
        /// (false). The name is first compared with every user RTD name, whatever the display mode
        /// or category. Stored sensors of the given category are then searched, comparing names in
        /// Name mode and serial numbers otherwise, ignoring case in both. Example: in SN mode,
        /// "A12" against a stored "a12" returns false with isName false.
        /// </summary>
        public static bool NameRepetitionCheck( string name, string sn, SensorDisplay displayMode, SensorsCheck type, out bool isName )
        {
            isName = true;
            foreach ( SelreFen.Formulae.Temperature.RTDS.RTD rt in SelreFen.Formulae.Temperature.RTDS.RTD.UserRTDs )
            {
                if ( name.Equals( rt.Name, StringComparison.OrdinalIgnoreCase ) )
                    return false;
            }
            SearchCondition sc = new SearchCondition();
            sc.SearchAll = false;
            sc.IsReadOnlyEnable = true;
            // Only the Smart category searches read-only sensors, which matches the read-only sets
            // that SmartRefresh lists.
            sc.IsReadOnly = type == SensorsCheck.Smart;
            switch ( type )
            {
                case SensorsCheck.RTDs:
                    sc.Types.Add( SensorType.RTDSensor );
                    break;
                case SensorsCheck.NTCs:
                    sc.Types.Add( SensorType.NTCSensor );
                    sc.Types.Add( SensorType.NTC_SH2Sensor );
                    break;
                case SensorsCheck.CVDs:
                    sc.Types.Add( SensorType.RTDCVDSensor );
                    break;
                case SensorsCheck.SPRTs:
                    sc.Types.Add( SensorType.SPRTSensor );
                    break;
                case SensorsCheck.Smart:
                    sc.Types.Add( SensorType.SPRTSensor );
                    sc.Types.Add( SensorType.RTDCVDSensor );
                    break;
                case SensorsCheck.StandardTCs:
                    sc.Types.Add( SensorType.StandardTCSensor );
                    sc.Types.Add( SensorType.TCStandardSensor );
                    break;
            }
            List<TemperatureSensorInfo> sis = TableUUTSensor.GetSensorInfo( sc );
            foreach ( TemperatureSensorInfo ti in sis )
            {
                if ( displayMode == SensorDisplay.Name )
                {
                    if ( ti.Name.Equals( name, StringComparison.OrdinalIgnoreCase ) )
                        return false;
                }
                else
                {
                    if ( ti.SN.Equals( sn, StringComparison.OrdinalIgnoreCase ) )
                    {
                        isName = false;
                        return false;
                    }
                }
            }
            return true;
        }

        #region Form Control Events

        #region -------Add-----
        /// <summary>
        /// Add dispatches on the category fixed at construction. A value outside the six cases does
        /// nothing.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            switch (sensorCheck)
            {
                case SensorsCheck.RTDs:
                    AddRTD_Click();
                    break;
                case SensorsCheck.SPRTs:
                    AddSPRT_Click();
                    break;
                case SensorsCheck.CVDs:
                    AddCVD_Click();
                    break;
                case SensorsCheck.NTCs:
                    AddNTC_Click();
                    break;
                case SensorsCheck.Smart:
                    AddSmart_Click();
                    break;
                case SensorsCheck.StandardTCs:
                    AddStandardTC_Click();
                    break;
            }
        }

        /// <summary>
        /// Opens a blank Smart editor without setting a title, then reloads the Smart list whatever
        /// the result.
        /// </summary>
        private void AddSmart_Click()
        {
            using ( SensorsSmartInfoForm sSmart = new SensorsSmartInfoForm() )
                if ( sSmart.ShowDialog() == DialogResult.OK )
                { }
            ReloadSmarts();
        }

        /// <summary>
        /// The new-sensor title is built from the localized "New" string and the category name,
        /// joined by a space. The list reloads after the dialog closes, whether it was confirmed or
        /// not.
        /// </summary>
        private void AddCVD_Click()
        {
            using ( SensorsCVDInfoForm sCVD = new SensorsCVDInfoForm() )
            {
                sCVD.Title = string.Format( "{0} {1}", StringsManager.GetString( StringsConstants.ATC_New ),
                    StringsManager.GetString( StringsConstants.ATC_Sensor_CVD ) );
                if ( sCVD.ShowDialog() == DialogResult.OK )
                { }
            }
            ReloadCVDs();
        }

        private void AddSPRT_Click()
        {
            using ( SensorsSPRTInfoForm sSPRT = new SensorsSPRTInfoForm() )
            {
                sSPRT.Title = string.Format( "{0} {1}", StringsManager.GetString( StringsConstants.ATC_New ),
                    StringsManager.GetString( StringsConstants.ATC_Sensor_SPRT ) );
                if ( sSPRT.ShowDialog() == DialogResult.OK )
                { }
            }
            ReloadSPRTs();
        }

        private void AddStandardTC_Click()
        {
            using ( SensorsStandardTCInfoForm sSTC = new SensorsStandardTCInfoForm() )
            {
                sSTC.Title = string.Format( "{0} {1}", StringsManager.GetString( StringsConstants.ATC_New ),
                    StringsManager.GetString( StringsConstants.ATC_Sensor_StandardTC ) );
                if ( sSTC.ShowDialog() == DialogResult.OK )
                { }
            }
            ReloadStandardTCs();
        }

        private void AddNTC_Click()
        {
            using ( SensorsNTCInfoForm sNTC = new SensorsNTCInfoForm() )
            {
                sNTC.Title = string.Format( "{0} {1}", StringsManager.GetString( StringsConstants.ATC_New ),
                    StringsManager.GetString( StringsConstants.ATC_Sensor_Thermistor ) );
                if ( sNTC.ShowDialog() == DialogResult.OK )
                { }
            }
            ReloadNTCs();
        }

        /// <summary>
        /// A new RTD starts from a template picked from the user RTD list. Only
        /// temperature-convertible RTDs are offered, and each is added to listbx, nameList,
        /// allNamelist and allSNlist at the same index. The dialog's SelectedIndex therefore
        /// addresses all four lists. allSNlist also holds the RTD names, so the chosen name is
        /// passed to the editor as its serial number. The editor opens only if a template and an R0
        /// value were both obtained.
        /// </summary>
        private void AddRTD_Click()
        {
            List<string> nameList = new List<string>();
            List<string> allNamelist = new List<string>();
            List<string> allSNlist = new List<string>();
            Dictionary<string, Guid> allinfoDictionary = new Dictionary<string, Guid>();

            List<object> listbx = new List<object>();
            Dictionary<object, string> dicCopy = new Dictionary<object, string>();
            #region 获得预置RTD和用户RTD列表
            foreach (SelreFen.Formulae.Temperature.RTDS.RTD rtds in SelreFen.Formulae.Temperature.RTDS.RTD.UserRTDs)
            {
                if (rtds.IsTemperatureConvertible)
                {
                    listbx.Add(rtds);
                    allSNlist.Add(rtds.Name);
                    nameList.Add( rtds.Name );
                    allNamelist.Add( rtds.Name );
                    // The heading map lets the selection dialog draw each template row under
                    // StandardRTDHead.
                    dicCopy.Add( rtds, SensorInfosMgr.StandardRTDHead );
                }
            }
            #endregion

            SelreFen.Formulae.Temperature.RTDS.RTD rtd = null;
            string rtdSN = string.Empty;
            // NaN marks "no R0 yet". It stays NaN when the selection dialog is cancelled, which
            // skips the editor below.
            double r0 = double.NaN;

            using ( SensorsRTDCopySelectForm cs = new SensorsRTDCopySelectForm( StringsManager.GetString( StringsConstants.ATC_Sensor_ChooseToCopy ), nameList.ToArray(), listbx.ToArray(), dicCopy, allNamelist.ToArray() ) )
            {

                if (cs.ShowDialog() == DialogResult.OK)
                {
                    // The selected name is looked up again through RTD.GetRTDByName. On success,
                    // R0 is taken from the RTD that was found.
                    string s = allNamelist.ToArray()[cs.SelectedIndex];
                    rtdSN = allSNlist.ToArray()[cs.SelectedIndex];
                    rtd = SelreFen.Formulae.Temperature.RTDS.RTD.GetRTDByName( s, true );
                    if (rtd == null)
                    {
                        Guid forCopyId = (allinfoDictionary[nameList[cs.SelectedIndex]]);
                        RTDSensor rs = TableUUTSensor.GetSensor(forCopyId) as RTDSensor;

                        if (rs != null)
                        {
                            // Here the template is found by its official name, BaseSensorName, and
                            // R0 comes from the stored sensor instead of from the RTD.
                            rtd = SelreFen.Formulae.Temperature.RTDS.RTD.GetRTDByOfficalName(rs.BaseSensorName, true);
                            r0 = rs.R0;
                        }
                    }
                    else
                    {
                        r0 = rtd.R0;
                    }
                }
            }
            
            // Both the template and R0 must be present. Otherwise the method ends without opening
            // an editor or reloading.
            if (rtd != null && !double.IsNaN(r0))
            {
                using ( SensorsRTDInfoForm sRTD = new SensorsRTDInfoForm(rtd, r0, rtdSN) )
                {
                    sRTD.Title = string.Format( "{0} {1}", StringsManager.GetString( StringsConstants.ATC_New ),
                    StringsManager.GetString( StringsConstants.ATC_Sensor_RTD ) );
                    if ( sRTD.ShowDialog() == DialogResult.OK )
                    { }
                }
                ReloadRTDs();
            }
            else
            {
            }
        }
        #endregion

        #region ---Import---
        /// <summary>
        /// Import offers sensors from a different set than the one this list shows, then opens the
        /// chosen one in this category's editor with the second constructor argument set to true.
        /// Smart imports from the editable SPRTs and CVDs. SPRTs import from the read-only SPRTs,
        /// and CVDs from the read-only CVDs. Other categories do nothing.
        /// </summary>
        private void btnImput_Click(object sender, EventArgs e)
        {
            TemperatureSensorInfo currentSensor = null;

            switch (sensorCheck)
            {
                case SensorsCheck.Smart:
                    #region  将CVD和SPRT合并并显示
                    List<TemperatureSensorInfo> tsp = new List<TemperatureSensorInfo>();
                    // The candidates are refreshed into fresh local lists, so currentSensors and
                    // sensorsType keep describing the rows on screen.
                    Dictionary<object, string> s1 = SPRTRefresh( ref tsp );
                    List<TemperatureSensorInfo> tcvd = new List<TemperatureSensorInfo>();
                    Dictionary<object, string> s2 = CVDRefresh( ref tcvd );
                    // The two heading maps are merged so the selection dialog can label both SPRT
                    // and CVD candidates.
                    Dictionary<object, string> snt = new Dictionary<object, string>();
                    foreach ( KeyValuePair<object, string> v in s1 )
                        snt.Add( v.Key, v.Value );
                    foreach ( KeyValuePair<object, string> v in s2 )
                        snt.Add( v.Key, v.Value );
                    tsp.AddRange( tcvd );
                    using ( SensorsSelectForm select = new SensorsSelectForm( tsp, snt ) )
                    {
                        select.Title = string.Format( "{0}{1}", StringsManager.GetString( StringsConstants.ATC_Sensor_Import ),
                            StringsManager.GetString( StringsConstants.ATC_Sensor_Smart ) );
                        if ( select.ShowDialog() == DialogResult.OK )
                        {
                            currentSensor = select.CurrentSensorInfo;
                        }
                    }
                    #endregion
                    if ( currentSensor != null )
                    {
                        // The selection holds a list entry, so the full record is reloaded by Id
                        // before being passed to the editor.
                        currentSensor = TableUUTSensor.GetSensor( currentSensor.Id );
                        using ( SensorsSmartInfoForm sSmart = new SensorsSmartInfoForm( currentSensor, true ) )
                        {
                            if ( sSmart.ShowDialog() == DialogResult.OK )
                            { }
                        }
                        ReloadSmarts();
                    }
                    break;
                case SensorsCheck.SPRTs:
                    List<TemperatureSensorInfo> tis = new List<TemperatureSensorInfo>();
                    // SmartRefresh returns read-only CVDs and SPRTs together; the loop below keeps
                    // only the SPRTs, while the full heading map is still passed to the dialog.
                    Dictionary<object, string> sis = SmartRefresh( ref tis );
                    List<TemperatureSensorInfo> tis1 = new List<TemperatureSensorInfo>();
                    foreach ( TemperatureSensorInfo t in tis )
                        if ( t.Type == SensorType.SPRTSensor )
                            tis1.Add( t );
                    currentSensor = null;
                    using ( SensorsSelectForm select = new SensorsSelectForm( tis1, sis ) )
                    {
                        select.Title = string.Format( "{0}{1}", StringsManager.GetString( StringsConstants.ATC_Sensor_Import ),
                            StringsManager.GetString( StringsConstants.ATC_Sensor_SPRT ) );
                        if ( select.ShowDialog() == DialogResult.OK )
                            currentSensor = select.CurrentSensorInfo;
                    }
                    if ( currentSensor != null )
                    {
                        currentSensor = TableUUTSensor.GetSensor( currentSensor.Id );
                        using ( SensorsSPRTInfoForm sSPRT = new SensorsSPRTInfoForm( currentSensor as SPRTSensor, true ) )
                        {
                            sSPRT.ShowDialog();
                            ReloadSPRTs();
                        }
                    }
                    break;
                case SensorsCheck.CVDs:
                    List<TemperatureSensorInfo> ti1 = new List<TemperatureSensorInfo>();
                    // Same approach as the SPRT case, this time keeping only the read-only RTDCVD
                    // entries from the Smart query.
                    Dictionary<object, string> si1 = SmartRefresh( ref ti1 );
                    List<TemperatureSensorInfo> ti2 = new List<TemperatureSensorInfo>();
                    foreach ( TemperatureSensorInfo t in ti1 )
                        if ( t.Type == SensorType.RTDCVDSensor )
                            ti2.Add( t );
                    currentSensor = null;
                    using ( SensorsSelectForm select = new SensorsSelectForm( ti2, si1 ) )
                    {
                        select.Title = string.Format( "{0}{1}", StringsManager.GetString( StringsConstants.ATC_Sensor_Import ),
                            StringsManager.GetString( StringsConstants.ATC_Sensor_CVD ) );
                        if ( select.ShowDialog() == DialogResult.OK )
                            currentSensor = select.CurrentSensorInfo;
                    }
                    if ( currentSensor != null )
                    {
                        currentSensor = TableUUTSensor.GetSensor( currentSensor.Id );
                        using ( SensorsCVDInfoForm sCVD = new SensorsCVDInfoForm( currentSensor as RTDCVDSensor, true ) )
                        {
                            sCVD.ShowDialog();
                            ReloadCVDs();
                        }
                    }
                    break;
            }
        }
        #endregion 
        
        #region ---Delete---

        /// <summary>
        /// Deleting SPRT, CVD, Smart or standard TC sensors can require a password. When sensor
        /// data security is enabled and a data password is set, a failed check returns before the
        /// delete dialog opens. RTDs and NTCs skip the check. After the dialog, the list of the
        /// current category is rebuilt.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            string securityPassword;
            switch ( sensorCheck )
            {
                case SensorsCheck.SPRTs:
                case SensorsCheck.CVDs:
                case SensorsCheck.Smart:
                case SensorsCheck.StandardTCs:
                    if ( AuthorityManager.EnabledSensorDataSecurity )
                    {
                        securityPassword = AuthorityManager.DataPassword;
                        if ( !String.IsNullOrEmpty( securityPassword ) )
                        {
                            if ( !ALVENEX.UI.Components.AuthorityManagerHelper.CheckPassword( securityPassword, new string[] { AuthorityManager.FacturerAdminPassword }, null ) )
                                return;
                        }
                    }
                    break;
            }
            // The delete dialog gets an array copy of the current rows plus the category, and
            // works on that copy rather than on the field.
            using ( SensorDeleteForm delete = new SensorDeleteForm( currentSensors.ToArray(), sensorCheck ) )
            {
                delete.Title = StringsManager.GetString( StringsConstants.ATC_Sensor_Delete );
                delete.ShowDialog();
            }
            // Reloading after the dialog drops any deleted sensors, whatever the dialog returned.
            switch ( sensorCheck )
            {
                case SensorsCheck.RTDs:
                    ReloadRTDs();
                    break;
                case SensorsCheck.NTCs:
                    ReloadNTCs();
                    break;
                case SensorsCheck.CVDs:
                    ReloadCVDs();
                    break;
                case SensorsCheck.SPRTs:
                    ReloadSPRTs();
                    break;
                case SensorsCheck.Smart:
                    ReloadSmarts();
                    break;
                case SensorsCheck.StandardTCs:
                    ReloadStandardTCs();
                    break;
            }
            this.lbCurrentSensors.Update();
        }
        #endregion

        #region ---Copy---
        /// <summary>
        /// Copy lets the user pick one of the rows now shown, reloads its full record by Id, and
        /// opens it in the category's editor with the second argument true. The list is reloaded
        /// once the editor closes. The RTD category has no case here, and the constructor hides the
        /// copy button for RTDs.
        /// </summary>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            TemperatureSensorInfo currentSensor = null;
            // The current row list and heading map are passed as they are, so the dialog shows the
            // same headings as this form's list.
            using ( SensorsSelectForm select = new SensorsSelectForm( currentSensors, sensorsType ) )
            {
                select.Title = StringsManager.GetString( StringsConstants.ATC_Sensor_TitleToCopy );
                if ( select.ShowDialog() == DialogResult.OK )
                {
                    currentSensor = select.CurrentSensorInfo;
                }
            }
            if ( currentSensor != null )
            {
                // The record is fetched again so the editor gets the full sensor type. Each case
                // below casts it to the type that editor expects.
                currentSensor = TableUUTSensor.GetSensor( currentSensor.Id );
                switch ( sensorCheck )
                {
                    case SensorsCheck.SPRTs:
                        using ( SensorsSPRTInfoForm sSPRT = new SensorsSPRTInfoForm( currentSensor as SPRTSensor, true ) )
                        {
                            sSPRT.ShowDialog();
                            ReloadSPRTs();
                        }
                        break;
                    case SensorsCheck.CVDs:
                        using ( SensorsCVDInfoForm sCVD = new SensorsCVDInfoForm( currentSensor as RTDCVDSensor, true ) )
                        {
                            sCVD.ShowDialog();
                            ReloadCVDs();
                        }
                        break;

                    case SensorsCheck.NTCs:
                        using ( SensorsNTCInfoForm sNTC = new SensorsNTCInfoForm( currentSensor, true ) )
                        {
                            sNTC.ShowDialog();
                            ReloadNTCs();
                        }
                        break;

                    case SensorsCheck.Smart:
                        using ( SensorsSmartInfoForm sSmart = new SensorsSmartInfoForm( currentSensor, true ) )
                        {
                            sSmart.ShowDialog();
                            ReloadSmarts();
                        }
                        break;
                    case SensorsCheck.StandardTCs:
                        using ( SensorsStandardTCInfoForm sSTC = new SensorsStandardTCInfoForm( currentSensor as TCStandardSensor, true ) )
                        {
                            sSTC.ShowDialog();
                            ReloadStandardTCs();
                        }
                        break;
                }
            }
        }
        #endregion
        #endregion


    }
}
