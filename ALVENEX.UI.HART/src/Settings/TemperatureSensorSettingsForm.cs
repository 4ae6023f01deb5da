/*
 * Shows and edits the sensor settings of a HART temperature transmitter as a scrolling list with
 * one row for each child of a HartMenu. The constructor captures the menu, the channel and the
 * online DD device. InitialForm then reads the critical parameters synchronously, caches both
 * sensor classes and wires the write-finished handler. OnLoad builds the rows and queues
 * background reads through AsyncHartWorker for values not yet good. Which rows are visible is
 * recomputed from parameter tags, the cached sensor classes and the device's enable flags.
 * Clicking an editable row opens a dialog and writes the new value on a new thread;
 * SensorSettingFinished then returns to the UI thread to recount rows, close the splash and report
 * errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ALVENEX.FieldBus.HART;
using ALVENEX.FieldBus.HART.Device;
using ALVENEX.FieldBus.HARTDD.Device;
using ALVENEX.FieldBus.HARTDD.Parser.Common;
using ALVENEX.Module.Electric;
using static ALVENEX.Module.Electric.AsyncHartWorker;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Resources;
using ALVENEX.UI.Base;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;
using SelreFen.OS.Async;

namespace  ALVENEX.UI.HART.Settings
{
    public class TemperatureSensorSettingsForm : ucForm
    {
        #region Fields

        /// <summary>
        /// Created in InitializeComponent; OnLoad sets its title from the localized key built from
        /// the menu label.
        /// </summary>
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Every device read and write goes through this channel's online DD device. The channel's
        /// group also decides whether background reads are queued.
        /// </summary>
        private ElectricalHartChannel hartChannel = null;
        /// <summary>
        /// This holds every menu item; visibleItems is the visible subset.
        /// </summary>
        private List<HartItemInfo> menuItems = new List<HartItemInfo>();

        /// <summary>
        /// Set to true when an editable row is clicked. It is set back to false on the UI thread at
        /// the end of SensorSettingFinished.
        /// </summary>
        private bool isWriting = false;
          

        /// <summary>
        /// Null until InitialForm succeeds, when it is bound to SensorSettingFinished. The write
        /// threads raise it once their attempt is over, so a write started before InitialForm would
        /// invoke a null delegate.
        /// </summary>
        private event SensorSettingFinishedEventHandler SensorSettingWritten;

        /// <summary>
        /// A virtual list. It keeps no rows of its own and pulls slices through GetData.
        /// TotalItemCount must therefore be reset whenever a read or write could change which rows
        /// are visible.
        /// </summary>
        private ucListBox pageList = new ucListBox();

        /// <summary>
        /// Fixed at construction. Only when it is true are background reads queued with AddA and
        /// the worker list cleared in Dispose. Otherwise rows that are not yet good keep whatever
        /// value their param already holds.
        /// </summary>
        private bool isInCHAGroup = true;
          

        /// <summary>
        /// Cached copies of the device's sensor classes for sensor 1 and sensor 2. They drive row
        /// filtering and the choice of unit and wiring lists. They are refreshed whenever a
        /// SensorType01 or SensorType02 read succeeds, from background reads, write threads and the
        /// UI thread.
        /// </summary>
        private SensorClass sensorClass01 = SensorClass.Undefine;
        private SensorClass sensorClass02 = SensorClass.Undefine;
          
        /// <summary>
        /// Hands the outcome of a write from the write thread to SensorSettingFinished. It is reset
        /// to null at the start of every write, so a stale error is never reported twice.
        /// </summary>
        private Exception writeSensorSettingException = null;

        /// <summary>
        /// Null when the online device is not a HartTemperatureTransmitterDevice, and InitialForm
        /// then refuses to initialise. visibleItems, the dialogs and the drawing all dereference
        /// it.
        /// </summary>
        private HartTemperatureTransmitterDevice hTempDevice = null;

        /// <summary>
        /// Supplies the rows: each entry of its ChildMenuList becomes one HartItemInfo, and that
        /// entry's Tag carries the Param.
        /// </summary>
        private HartMenu imenu = null;

        #endregion


        #region Getters and setters

        /// <summary>
        /// This list is rebuilt from menuItems on every read, so the visible rows always follow the
        /// current sensorClass01/02 and the device enable flags. A caller that needs the count and
        /// the rows to agree should read it once.
        /// </summary>
        private List<object> visibleItems
        {
            // A row first passes a tag filter. It passes if its Param.Tag is empty, or if the
            // '|'-separated tags contain the sensor-1 class token or the sensor-2 token followed
            // by "02". Example: with sensor 1 RTD and sensor 2 TC, a tag "Ohm|RTD" passes through
            // sensor 1, "TC02" passes through sensor 2, and "mV" is dropped.
            get
            {
                List<object> listView = new List<object>();
                foreach (HartItemInfo item in menuItems)
                {
                    // String.Split always returns at least one element. An empty tag therefore
                    // becomes a single empty entry, which the next condition accepts; && binds
                    // tighter than ||, so that test is one alternative of the three.
                    string[] tags = (item.Tag as Param).Tag.Split('|');
                    if (tags == null || tags.Length == 0 || tags.Length == 1 && string.IsNullOrEmpty(tags[0])
                        || tags.Contains(GetSensorClassStr(sensorClass01))
                        || tags.Contains(string.Format("{0}02", GetSensorClassStr(sensorClass02))))
                    {
                        // Rows that pass the tag filter then face rules by name. Each `{ } else
                        // continue;` keeps the row when the condition holds and drops it
                        // otherwise.
                        if (item.Name.Equals("CJCFixedValue01", StringComparison.OrdinalIgnoreCase))
                        {
                            // The fixed cold-junction value and its unit are shown only for a
                            // thermocouple sensor whose fixed-value mode the device reports as
                            // enabled.
                            if (sensorClass01 == SensorClass.TC && hTempDevice.IsCJCFixedValueEnable01)
                            { }
                            else continue;
                        }
                        else if (item.Name.Equals("CJCType01", StringComparison.OrdinalIgnoreCase))
                        {
                            // The cold-junction type is shown for any thermocouple sensor, whether
                            // or not the fixed value is enabled.
                            if (sensorClass01 == SensorClass.TC)
                            { }
                            else continue;
                        }
                        else if (item.Name.Equals("CJCUnit01", StringComparison.OrdinalIgnoreCase))
                        {
                            if (sensorClass01 == SensorClass.TC && hTempDevice.IsCJCFixedValueEnable01)
                            { }
                            else continue;
                        }
                          
                        else if (item.Name.Equals("Sensor2WireOffset01", StringComparison.OrdinalIgnoreCase))
                        {
                            // The two-wire offset applies only to Ohm and RTD sensors, and only
                            // when the device reports it enabled for sensor 1.
                            if ((sensorClass01 == SensorClass.Ohm || sensorClass01 == SensorClass.RTD) && hTempDevice.IsSensor2WireOffsetEnabled01)
                            { }
                            else continue;
                        }
                        else if (item.Name.Contains("02"))
                        {
                            if (hTempDevice.IsSecondSensorEnable)
                            {
                                // Same rules as sensor 1, using sensorClass02 and the 02 enable
                                // flags. Other 02 rows, such as SensorType02, pass once the second
                                // sensor is enabled.
                                if (item.Name.Equals("CJCFixedValue02", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (sensorClass02 == SensorClass.TC && hTempDevice.IsCJCFixedValueEnable02)
                                    { }
                                    else continue;
                                }
                                else if (item.Name.Equals("CJCType02", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (sensorClass02 == SensorClass.TC)
                                    { }
                                    else continue;
                                }
                                else if (item.Name.Equals("CJCUnit02", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (sensorClass02 == SensorClass.TC && hTempDevice.IsCJCFixedValueEnable02)
                                    { }
                                    else continue;
                                }
                                
                                else if (item.Name.Equals("Sensor2WireOffset02", StringComparison.OrdinalIgnoreCase))
                                {
                                    if ((sensorClass02 == SensorClass.Ohm || sensorClass02 == SensorClass.RTD) && hTempDevice.IsSensor2WireOffsetEnabled02)
                                    { }
                                    else continue;
                                }
                                
                            }
                            else continue;
                        }  
                        // Rows are added in menuItems order, so the visible order always follows
                        // the menu order.
                        listView.Add(item);
                    }
                }
                return listView;
            }
        }
        #endregion

        #region Constructors & Destructors

        /// <summary>
        /// Only captures state. No device traffic happens here, and InitialForm must be called
        /// before the form is shown or written to.
        /// </summary>
        public TemperatureSensorSettingsForm(HartMenu menu, ElectricalHartChannel channel)
            : base()
        {
            InitializeComponent();
            this.imenu = menu;
            this.hartChannel = channel;
            // The group is sampled once, so a later change to the channel's group does not affect
            // this form's queuing or cleanup.
            isInCHAGroup = channel.ChannelParams.IsCHAGroup == ChannelGroup.CHA;
              
            // Entity comes from the static import of AsyncHartWorker. Its list is cleared before
            // InitializePages queues this form's reads.
            Entity.ClearList();

            // The as-cast leaves hTempDevice null for any other device type.
            hTempDevice = hartChannel.HART.OnlineHartDDDevice as HartTemperatureTransmitterDevice;
        }


        /// <summary>
        /// Returns true only when menu, device and channel are all present. In that case the
        /// critical params have been read, the sensor classes cached and the finish handler wired.
        /// On false, nothing has been read and OnLoad, which dereferences imenu, must not run.
        /// </summary>
        public bool InitialForm()
        {
            bool ret = false;
            if (imenu != null && hTempDevice != null && hartChannel != null)
            {
                // This blocks the calling thread for one read per qualifying param. A
                // HartException is swallowed per param, but any other exception leaves InitialForm
                // without returning.
                this.InitialCriticalParams(imenu);
                   // Without this the write threads' final SensorSettingWritten call would throw a
                   // NullReferenceException.
                   this.SensorSettingWritten = new SensorSettingFinishedEventHandler(SensorSettingFinished);
                 ret = true;
            }
            return ret;
        }

        /// <summary>
        /// The rows are built inside SuspendLayout/ResumeLayout so that adding the list box does
        /// not trigger intermediate layouts. base.OnLoad runs afterwards, so Load subscribers see a
        /// populated list.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.SuspendLayout();
            titleBar.Title = StringsManager.GetString(string.Format("ATC_HART_{0}", imenu.Label));
            this.InitializePages(imenu);
            this.ResumeLayout(false);
            base.OnLoad(e);
        }

        /// <summary>
        /// Reads every child param that has a read command, skipping second-sensor names while the
        /// second sensor is disabled. Example: with SensorType01, SensorType02 and Wires02 and the
        /// second sensor off, only SensorType01 is read. The classes are copied after the loop so
        /// they reflect the fresh SensorType answers.
        /// </summary>
        private void InitialCriticalParams(HartMenu menu)
        {
            foreach (HartMenu hartMenu in menu.ChildMenuList)
            {
                // Children whose Tag is not a Param are skipped here.
                Param item = hartMenu.Tag as Param;

                if (item == null)
                    continue;

                if (item.ReadCommand != null && (!item.Name.Contains("02") || hTempDevice.IsSecondSensorEnable))
                {
                    try
                    {
                        hTempDevice.SendCommand(item.ReadCommand, item.ReadCommand.GetRequestData());
                    }
                    catch (HartException)
                    {
                        // A failed read just moves on to the next param. That row is later queued
                        // for a background read if it is still not good.
                        continue;
                    }
                }
            }
            sensorClass01 = hTempDevice.SensorClassType01;
            sensorClass02 = hTempDevice.SensorClassType02;
        }


        /// <summary>
        /// Builds menuItems, marks the readout rows read-only, queues background reads for values
        /// that are missing or must be refreshed, and then configures and attaches the list box.
        /// </summary>
        private void InitializePages(HartMenu menu)
        {
            foreach (HartMenu hartMenu in menu.ChildMenuList)
            {
                // A hard cast: a null Tag is skipped below, but a Tag of another type throws
                // InvalidCastException.
                Param param = (Param)hartMenu.Tag;
                if (param == null)
                    continue;
                HartItemInfo meunItem = new HartItemInfo(hartMenu.Name, hartMenu.Label, false);
                meunItem.Tag = param;
                // Editability starts from the DD write flag and is then forced off for the names
                // listed below.
                meunItem.IsCanEdit = param.IsCanWrite;
                // Sensor values, statuses, limits and minimum span stay read-only on this page
                // even if the DD marks them writable. Their rows show no arrow and ignore clicks.
                if (param.Name.Equals("SensorValue01", StringComparison.OrdinalIgnoreCase)
                    || param.Name.Equals("SensorValue02", StringComparison.OrdinalIgnoreCase)
                    || param.Name.Equals("SensorStatus01", StringComparison.OrdinalIgnoreCase)
                    || param.Name.Equals("SensorStatus02", StringComparison.OrdinalIgnoreCase)
                    || param.Name.Equals("SensorLowerLimit01", StringComparison.OrdinalIgnoreCase)
                    || param.Name.Equals("SensorLowerLimit02", StringComparison.OrdinalIgnoreCase)
                    || param.Name.Equals("SensorMinSpan01", StringComparison.OrdinalIgnoreCase)
                    || param.Name.Equals("SensorMinSpan02", StringComparison.OrdinalIgnoreCase)
                    || param.Name.Equals("SensorUpperLimit01", StringComparison.OrdinalIgnoreCase)
                    || param.Name.Equals("SensorUpperLimit02", StringComparison.OrdinalIgnoreCase))
                {
                    meunItem.IsCanEdit = false;
                }
                menuItems.Add(meunItem);

                // Info-storage params are queued even when already good, so they are fetched again
                // each time the page is built. GetProcessValueTextNew likewise never treats a good
                // Info param as done without reading it.
                if (!param.IsGood || param.Storeage == StoreType.Info)
                {
                    XAsyncCall xAsyncCall = new XAsyncCall(param.Name, GetProcessValueTextNew,
                        param.Storeage == StoreType.Info ? -1 : 1);
                    // Outside ChannelGroup.CHA the call object is built but never queued.
                    if (isInCHAGroup)
                    {
                        Entity.AddA(xAsyncCall);
                    }
                }
            }

            // The list sits below the title bar inside the 640x480 client area. With 419 pixels of
            // height and 50-pixel rows, about 8 rows show at once (419 / 50 = 8.38).
            pageList.AutoScroll = true;   
            pageList.Location = new System.Drawing.Point(5, 61);                  
            pageList.Size = new System.Drawing.Size(530, 419);                     
            pageList.ItemHeight = 50;
            pageList.ItemStyle = ListItemStyle.None;
            // The count comes from the filtered view, not from menuItems.
            pageList.TotalItemCount = visibleItems.Count;
            // GetData pulls page slices from the filtered view and DrawItem paints each row.
            // OnItemClicked is assigned rather than added, so it replaces any earlier click
            // handler.
            pageList.GetData += new ucListBox.GetDataHandler(PageList_GetPageData);
            pageList.DrawItem += new ucListBox.DrawItemHandler(PageList_OnDrawItem);
            pageList.OnItemClicked = new ucListBox.OnItemClickedHanlder(PageList_OnItemClicked);
            // The parent is set last, so the control joins the form only after it is fully
            // configured.
            pageList.Parent = this;
        }


        /// <summary>
        /// Worker callback. call.Param is the param name given to XAsyncCall. A good non-Info param
        /// succeeds without traffic. Otherwise its read command is sent, and the call succeeds only
        /// when the device answers without error and the param is then good. Any exception yields
        /// Failed. In every case the finally block posts a recount to the UI thread.
        /// </summary>
        public void GetProcessValueTextNew(XAsyncCall call, out XAsyncCallResult callResult)
        {
            string paramName = (string)call.Param;
            Param param;

            callResult = XAsyncCallResult.Failed;
            try
            {
                // The param is looked up by name on the online device each time, not taken from a
                // row's Tag.
                param = hartChannel.HART.OnlineHartDDDevice.FindParam(paramName);
                if (param.IsGood && param.Storeage != StoreType.Info)
                {
                    callResult = XAsyncCallResult.Succeed;
                }
                else if (param.ReadCommand != null)
                {
                    HartError hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.ReadCommand, null);
                    // A SensorType answer can change the sensor class, and with it which rows are
                    // visible. That is why the class cache is refreshed here, before the recount
                    // in the finally block.
                    if (hartError.IsNoError && param.IsGood)
                    {
                        if (paramName.Equals("SensorType01", StringComparison.OrdinalIgnoreCase))
                        {
                            sensorClass01 = hTempDevice.SensorClassType01;
                        }
                        if (paramName.Equals("SensorType02", StringComparison.OrdinalIgnoreCase))
                        {
                            sensorClass02 = hTempDevice.SensorClassType02;
                        }
                        callResult = XAsyncCallResult.Succeed;
                    }
                }
            }
            catch (Exception)
            {
                callResult = XAsyncCallResult.Failed;
            }
            finally
            {
                // The list box is touched only through UIHelper.UIThread. The recount runs even on
                // failure, so the row count always tracks the current class cache.
                UIHelper.UIThread(this, delegate
                    {
                        pageList.TotalItemCount = this.visibleItems.Count;
                        pageList.Update();
                    }, delegate { });
            }
        }

        /// <summary>
        /// Only editable rows react. The param comes from the online device by row name and must be
        /// a PropertyParam with a non-null Value. Names for fractional values open a 3-decimal
        /// numeric box, SensorSN names open an integer box, and all others open a radio list of
        /// device-provided choices. After OK, a splash is shown and the write runs on a new thread.
        /// </summary>
        private void PageList_OnItemClicked(LBItem lbItem)
        {
            if (lbItem.BindingContext == null)
                return;
            HartItemInfo item = lbItem.BindingContext as HartItemInfo;

            if (item.IsCanEdit)
            {
                Thread thread = null;
                var editFlag = false;
                this.isWriting = true;
                // A null result here makes both the is-test and the as-test fail, so no dialog
                // opens.
                var param = hartChannel.HART.OnlineHartDDDevice.FindParam(item.Name);

                if (param is PropertyParam && (param as PropertyParam).Value != null)
                {
                    if (item.Name.Equals("CJCFixedValue01", StringComparison.OrdinalIgnoreCase)
                        || item.Name.Equals("CJCFixedValue02", StringComparison.OrdinalIgnoreCase)
                        || item.Name.Equals("Sensor2WireOffset01", StringComparison.OrdinalIgnoreCase)
                        || item.Name.Equals("Sensor2WireOffset02", StringComparison.OrdinalIgnoreCase)
                        || item.Name.Equals("SensorDamping01", StringComparison.OrdinalIgnoreCase)
                        || item.Name.Equals("SensorDamping02", StringComparison.OrdinalIgnoreCase))
                    {
                        ThreadStart start = null;
                        // The float dialog serves the cold-junction fixed values, two-wire offsets
                        // and damping of both sensors.
                        using (var nb = new NumericBox())
                        {
                            nb.Title = StringsManager.GetString(string.Format("ATC_HART_{0}", item.Label));
                            // Unboxing to float requires Value to hold a boxed float. Any other
                            // boxed type throws InvalidCastException out of this click handler.
                            nb.Value = (float)(param as PropertyParam).Value;
                            nb.Decimals = 3;
                            if (nb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                // The splash stays open until SensorSettingFinished or OnClosing
                                // closes it.
                                ISplashingBox.ShowBox(this, StringsManager.GetString("ATC_HART_Apply_Setting"), StringsManager.GetString("ATC_HART"));
                                if (start == null)
                                {
                                    start = delegate
                                    {
                                        this.writeSensorSettingException = null;
                                        // The new value is set on writeParam, the result of Clone,
                                        // and that object is what is written, refreshed and passed
                                        // to SensorSettingWritten.
                                        Param writeParam = param.Clone();
                                        // When SetValue returns -1 nothing is sent. The event is
                                        // still raised so the splash closes, and because the
                                        // exception field is null no message appears.
                                        if(writeParam.SetValue(nb.ValueF) == -1)
                                        {
                                            this.SensorSettingWritten(writeParam);
                                            return;
                                        }
                                        try
                                        {
                                            HartError hartError = this.hartChannel.HART.OnlineHartDDDevice.SendCommand(writeParam.WriteCommand, writeParam.WriteCommand.GetRequestData());
                                            editFlag = true;

                                            if (editFlag)
                                            {
                                                // Related params are refreshed before the error
                                                // check, so even a device error response triggers
                                                // the related re-reads and class updates.
                                                FreshRelatedItem(writeParam);
                                            }
                                            if (!hartError.IsNoError)
                                            {
                                                // A non-OK response is turned into a HartException
                                                // so the catch stores it. SensorSettingFinished then
                                                // unwraps it to show the response code.
                                                throw new HartException(hartError);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Any exception is only stored here, including ones
                                            // thrown inside FreshRelatedItem. It is reported later
                                            // on the UI thread.
                                            this.writeSensorSettingException = ex;
                                        }
                                        finally
                                        {
                                            // Raised on every path out of the try block, success
                                            // or failure, so the UI thread always gets the chance
                                            // to recount rows and close the splash.
                                            this.SensorSettingWritten(writeParam);
                                        }
                                    };
                                }

                                // Each confirmed edit starts its own thread. A new Thread is a
                                // foreground thread by default, so it keeps the process alive
                                // until the write returns.
                                thread = new Thread(start);
                                thread.Start();
                            }
                        }
                    }
                    else if (item.Name.Equals("SensorSN01", StringComparison.OrdinalIgnoreCase)
                             || item.Name.Equals("SensorSN02", StringComparison.OrdinalIgnoreCase))
                    {
                        ThreadStart start = null;
                        using (var nb = new NumericBox())
                        {
                            nb.Title = StringsManager.GetString(string.Format("ATC_HART_{0}", item.Label));
                            // Serial numbers are edited as whole numbers, and unboxing requires
                            // Value to hold a boxed uint.
                            nb.Value = (uint)(param as PropertyParam).Value;
                            nb.Style = TextStyle.Integer;
                            nb.Decimals = 0;
                            if (nb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                ISplashingBox.ShowBox(this, StringsManager.GetString("ATC_HART_Apply_Setting"), StringsManager.GetString("ATC_HART"));
                                if (start == null)
                                {
                                    start = delegate
                                    {
                                        this.writeSensorSettingException = null;
                                        Param writeParam = param.Clone();
                                        // The dialog value is cast to uint, so any fractional part
                                        // is dropped before SetValue.
                                        if (writeParam.SetValue((uint)nb.Value) == -1)
                                        {
                                            this.SensorSettingWritten(writeParam);
                                            return;
                                        }
                                        try
                                        {
                                            HartError hartError = this.hartChannel.HART.OnlineHartDDDevice.SendCommand(writeParam.WriteCommand, writeParam.WriteCommand.GetRequestData());
                                            editFlag = true;

                                            if (editFlag)
                                            {
                                                FreshRelatedItem(writeParam);
                                            }
                                            if (!hartError.IsNoError)
                                            {
                                                throw new HartException(hartError);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            this.writeSensorSettingException = ex;
                                        }
                                        finally
                                        {
                                            this.SensorSettingWritten(writeParam);
                                        }
                                    };
                                }

                                thread = new Thread(start);
                                thread.Start();
                            }
                        }
                    }
                    else
                    {
                        // The dialog shows the entries of dic in dictionary order. iParams maps
                        // each list index back to its byte code, and defaultIndex marks the
                        // current value, or -1 if none matches. Example: dic {5:"A", 7:"B"} with a
                        // current value of 7 gives names ["A","B"], iParams {0:5, 1:7} and
                        // defaultIndex 1; choosing index 0 writes 5.
                        List<string> names = new List<string>();
                        var iParams = new Dictionary<int, byte>();
                        int i = 0;
                        var dic = new Dictionary<byte, string>();
                        if (item.Name.Equals("Wires01", StringComparison.OrdinalIgnoreCase))
                        {
                            // Thermocouple and mV sensors are offered only the two-wire table.
                            // Other classes get the full wiring list.
                            if (sensorClass01 == SensorClass.TC || sensorClass01 == SensorClass.TC_COMMON)
                            {
                                dic = hTempDevice.Get2WireName();
                            }
                            else
                                dic = hTempDevice.GetWiresNames();
                        }
                        else if (item.Name.Equals("CJCType01", StringComparison.OrdinalIgnoreCase))
                        {
                            // The argument selects the sensor, 1 or 2, for the cold-junction type
                            // names.
                            dic = hTempDevice.GetCJCTypeNames(1);
                        }
                        else if (item.Name.Equals("CJCType02", StringComparison.OrdinalIgnoreCase))
                        {
                            dic = hTempDevice.GetCJCTypeNames(2);
                        }
                        else if (item.Name.Equals("CJCUnit01", StringComparison.OrdinalIgnoreCase)
                            || item.Name.Equals("CJCUnit02", StringComparison.OrdinalIgnoreCase))
                        {
                            dic = hTempDevice.GetCJCUnitNames();
                        }
                        else if (item.Name.Equals("SensorType01", StringComparison.OrdinalIgnoreCase))
                        {
                            dic = hTempDevice.GetSensorNames(1);
                        }
                        else if (item.Name.Equals("SensorType02", StringComparison.OrdinalIgnoreCase))
                        {
                            dic = hTempDevice.GetSensorNames(2);
                        }

                        else if (item.Name.Equals("SensorUnit01", StringComparison.OrdinalIgnoreCase))
                        {
                            if (sensorClass01 == SensorClass.TC)
                            {
                                dic = hTempDevice.GetSensorTCUnitNames();
                            }
                            else if (sensorClass01 == SensorClass.Ohm)
                            {
                                dic = hTempDevice.GetSensorResistanceUnitNames();
                            }
                            else if (sensorClass01 == SensorClass.TC_COMMON)
                            {
                                dic = hTempDevice.GetSensorElectricUnitNames();
                            }
                            else if (sensorClass01 == SensorClass.RTD)
                            {
                                dic = hTempDevice.GetSensorRTDUnitNames();
                            }

                        }

                        else if (item.Name.Equals("SensorUnit02", StringComparison.OrdinalIgnoreCase))
                        {
                            if (sensorClass02 == SensorClass.TC)
                            {
                                dic = hTempDevice.GetSensorTCUnitNames();
                            }
                            else if (sensorClass02 == SensorClass.Ohm)
                            {
                                dic = hTempDevice.GetSensorResistanceUnitNames();
                            }
                            else if (sensorClass02 == SensorClass.TC_COMMON)
                            {
                                dic = hTempDevice.GetSensorElectricUnitNames();
                            }
                            else if (sensorClass02 == SensorClass.RTD)
                            {
                                dic = hTempDevice.GetSensorRTDUnitNames();
                            }

                        }  
                          
                        else if (item.Name.Equals("Wires02", StringComparison.OrdinalIgnoreCase))
                        {
                            // Sensor 2 follows the same rule as Wires01, but its non-thermocouple
                            // list comes from GetSensor02WiresNames.
                            if (sensorClass02 == SensorClass.TC || sensorClass02 == SensorClass.TC_COMMON)
                            {
                                dic = hTempDevice.Get2WireName();
                            }
                            else
                                dic = hTempDevice.GetSensor02WiresNames();
                        }

                        PropertyParam pParam = param as PropertyParam;
                        int defaultIndex = -1;
                        foreach (KeyValuePair<byte, string> name in dic)
                        {
                            names.Add(name.Value);
                            iParams.Add(i, name.Key);
                            // Unboxing to byte requires Value to hold a boxed byte. Any other
                            // boxed type throws InvalidCastException here.
                            if (pParam != null && name.Key == (byte)pParam.Value)
                            {
                                defaultIndex = i;
                            }
                            i++;
                        }

                        ThreadStart start = null;

                        using (var rlf = new RadioListForm(StringsManager.GetString(string.Format("ATC_HART_{0}", item.Label)), names.ToArray(), defaultIndex))
                        {
                            if (rlf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                ISplashingBox.ShowBox(this, StringsManager.GetString("ATC_HART_Apply_Setting"), StringsManager.GetString("ATC_HART"));
                                if (start == null)
                                {
                                    start = delegate
                                    {
                                        this.writeSensorSettingException = null;
                                        Param writeParam = param.Clone();
                                        // The selected list index is translated back through
                                        // iParams to the device's byte code before it is set.
                                        if (writeParam.SetValue(iParams[rlf.SelectedIndex]) == -1)
                                            return;
                                        try
                                        {
                                            HartError hartError = this.hartChannel.HART.OnlineHartDDDevice.SendCommand(writeParam.WriteCommand, writeParam.WriteCommand.GetRequestData());
                                            editFlag = true;
                                            if (editFlag)
                                            {
                                                FreshRelatedItem(writeParam);
                                            }
                                            if (!hartError.IsNoError)
                                            {
                                                throw new HartException(hartError);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            this.writeSensorSettingException = ex;
                                        }
                                        finally
                                        {
                                            this.SensorSettingWritten(writeParam);
                                        }
                                    };
                                }
                                // Like the numeric branches, the write runs off the UI thread on
                                // its own new thread.
                                thread = new Thread(start);
                                thread.Start();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the write thread after each write. It updates the class cache when a SensorType
        /// was written, then synchronously re-reads every refresh-related and unit-related param
        /// that is not good and has a read command. A failed or still-bad read falls back to a
        /// queued background read. Exceptions other than HartException escape to the write thread's
        /// catch.
        /// </summary>
        private void FreshRelatedItem(Param param)
        {
            if (param is PropertyParam)
            {
                // This runs before the two loops below, whose IsGood checks skip any related param
                // that is still good.
                param.ResetRelatedParamsStatus();
            }
            // The class is taken from the device right after the write, before any related reads,
            // so later reads in this call already see the new class.
            if (param.Name.Equals("SensorType01", StringComparison.OrdinalIgnoreCase))
            {
                sensorClass01 = hTempDevice.SensorClassType01;
            }
            if (param.Name.Equals("SensorType02", StringComparison.OrdinalIgnoreCase))
            {
                sensorClass02 = hTempDevice.SensorClassType02;
            }

            if (param.RefreshRelatedParams != null && param.RefreshRelatedParams.Count > 0)
            {
                if (param.RefreshRelatedParams != null)
                    foreach (Param refParam in param.RefreshRelatedParams)
                    {
                        // Params that are already good cost no traffic.
                        if (refParam.IsGood)
                        {
                            continue;
                        }
                        if (refParam.ReadCommand == null)
                        {
                            continue;
                        }
                        try
                        {
                            HartError hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(refParam.ReadCommand, refParam.ReadCommand.GetRequestData());
                            // A read counts only when the device answers without error and the
                            // param becomes good. Anything else is handed to the background queue.
                            if (hartError.IsNoError && refParam.IsGood)
                            {
                                if (refParam.Name.Equals("SensorType01", StringComparison.OrdinalIgnoreCase))
                                {
                                    sensorClass01 = hTempDevice.SensorClassType01;
                                }
                                if (refParam.Name.Equals("SensorType02", StringComparison.OrdinalIgnoreCase))
                                {
                                    sensorClass02 = hTempDevice.SensorClassType02;
                                }
                            }
                            else
                            {
                                BackUpAsyncRead(refParam);
                            }
                        }
                        catch (HartException ex)
                        {
                            // A HartException does not abort the loop; the remaining related
                            // params are still read.
                            BackUpAsyncRead(refParam);
                        }
                    }
            }

            // Unit-related params follow the same read, class-update and fallback rules as the
            // refresh-related ones above.
            if (param.UnitRelatedParams != null && param.UnitRelatedParams.Count > 0)
            {
                if (param.UnitRelatedParams != null)
                    foreach (Param unitParam in param.UnitRelatedParams)
                    {
                        if (unitParam.IsGood)
                        {
                            continue;
                        }
                        if (unitParam.ReadCommand == null)
                        {
                            continue;
                        }
                        try
                        {
                            HartError hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(unitParam.ReadCommand, unitParam.ReadCommand.GetRequestData());
                            if (hartError.IsNoError && unitParam.IsGood)
                            {
                                if (unitParam.Name.Equals("SensorType01", StringComparison.OrdinalIgnoreCase))
                                {
                                    sensorClass01 = hTempDevice.SensorClassType01;
                                }
                                if (unitParam.Name.Equals("SensorType02", StringComparison.OrdinalIgnoreCase))
                                {
                                    sensorClass02 = hTempDevice.SensorClassType02;
                                }
                            }
                            else
                            {
                                BackUpAsyncRead(unitParam);
                            }
                        }
                        catch (HartException ex)
                        {
                            BackUpAsyncRead(unitParam);
                        }
                    }
            }
        }

        /// <summary>
        /// This works on one snapshot of visibleItems so the count and the range agree. Example: total 12,
        /// index 10, count 5 gives actual 2. An index past the end makes GetRange throw; the
        /// exception is swallowed and null is returned.
        /// </summary>
        private List<object> PageList_GetPageData(int index, int count)
        {
            List<object> pages = null;

            List<object> list = this.visibleItems;
            int total = list.Count;
            int actual = index + count > total ? total - index : count;
            try
            {
                pages = list.GetRange(index, actual);
            }
            catch (Exception) { }

            return pages;
        }

        /// <summary>
        /// Maps a sensor class to the token used in Param.Tag, with TC_COMMON mapped to "mV".
        /// Classes not listed, such as Undefine, give an empty string. For sensor 2, visibleItems
        /// appends "02", so TC becomes "TC02".
        /// </summary>
        private static string GetSensorClassStr(SensorClass type)
        {
            string ret = string.Empty;

            switch (type)
            {
                case SensorClass.Ohm:
                    ret = "Ohm";
                    break;
                case SensorClass.RTD:
                    ret = "RTD";
                    break;
                case SensorClass.TC_COMMON:
                    ret = "mV";
                    break;
                case SensorClass.TC:
                    ret = "TC";
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Paints one row: an arrow on the right for editable rows, the localized label on the left
        /// and a value formatted by param type. When label and value fit on one line they are drawn
        /// side by side. Otherwise each font shrinks by up to 2 points, and if either still does
        /// not fit the row splits into a label line and a value line.
        /// </summary>
        private void PageList_OnDrawItem(System.Drawing.Graphics g, LBItem lbItem)
        {
            HartItemInfo info = lbItem.BindingContext as HartItemInfo;
            System.Drawing.Rectangle rect = lbItem.Rect;
            System.Drawing.Font font = lbItem.TextFont;
            System.Drawing.Brush brush = lbItem.TextBrush;
            System.Drawing.Image image = null;
            if (info.IsCanEdit)
            {
                // Only editable rows get the arrow. Its width is reserved on the right of the
                // value area.
                image = ImagesManager.DetailArrow;
            }
            int imageWidth = 0;
            int imageHeight = 0;

            if (image != null)
            {
                imageWidth = image.Width;
                imageHeight = image.Height;
                // The arrow is placed 2 pixels from the right edge and centred vertically.
                GraphicsHelper.DrawImageWithDefaultColorKey(g, image,
                    new System.Drawing.Rectangle(rect.Left + rect.Width - 2 - image.Width, rect.Top + (rect.Height - image.Height) / 2,
                    image.Width, image.Height), Alignment.MiddleCenter);
            }

            // Label keys are "ATC_HART_" plus the trimmed menu label.
            string textId = string.Format("ATC_HART_{0}", info.Label.Trim());
            string textLabel = StringsManager.GetString(textId);
            string textValue = string.Empty;

            // Menu rows and rows without a Tag draw only the label across the whole row (see the
            // else branch at the end).
            if (!info.IsMenu && info.Tag != null)
            {
                Param param = (Param)info.Tag;
                textValue = param.ToString();
                if (textValue == null) textValue = string.Empty;
                textValue = textValue.TrimEnd();
                if (param is EnumParam || param is PropertyEnumParam)
                {
                    string id = string.Format("ATC_HART_{0}", textValue);
                    string value = StringsManager.GetString(id);
                    // Enum values are localized through "ATC_HART_" plus the value. Without a
                    // translation, underscores become spaces, so "Two_Wire" shows as "Two Wire".
                    textValue = string.IsNullOrEmpty(value) ? textValue.Replace('_', ' ') : value;
                }
                else if (param is DateParam)
                {
                    try
                    {
                        // A value that DateTime.Parse rejects stays as the raw text.
                        textValue = DateTimeEx.ToDateString(DateTime.Parse(textValue));
                    }
                    catch { }
                }
                else if (param is SingleParam || param is DoubleParam)
                {
                    try
                    {
                        // Parses param.ToString() again rather than the trimmed text. Parse
                        // failures leave the raw text.
                        double value = double.Parse(param.ToString());
                        textValue = TextConverter.Format(value, 6);
                    }
                    catch { }
                }
                else if (param is PropertyParam)
                {
                    if ((param as PropertyParam).Value != null)
                    {
                        if (param.Name.Equals("SensorType01", StringComparison.OrdinalIgnoreCase))
                        {
                            // The device turns the raw byte code into a display name; the first
                            // argument selects sensor 1 or 2.
                            textValue = hTempDevice.GetSensorName(1, (byte)(param as PropertyParam).Value);
                        }
                        else if (param.Name.Equals("SensorType02", StringComparison.OrdinalIgnoreCase))
                        {
                            textValue = hTempDevice.GetSensorName(2, (byte)(param as PropertyParam).Value);
                        }
                            
                        else if (param.Name.Equals("Wires01", StringComparison.OrdinalIgnoreCase)
                            || param.Name.Equals("Wires02", StringComparison.OrdinalIgnoreCase))
                        {
                            textValue = hTempDevice.GetWiresName((byte)(param as PropertyParam).Value);
                        }
                        else if (param.Name.Equals("CJCType01", StringComparison.OrdinalIgnoreCase))
                        {
                            textValue = hTempDevice.GetCJCTypeName(1, (byte)(param as PropertyParam).Value);
                        }
                        else if (param.Name.Equals("CJCType02", StringComparison.OrdinalIgnoreCase))
                        {
                            textValue = hTempDevice.GetCJCTypeName(2, (byte)(param as PropertyParam).Value);
                        }
                        else if (param.Name.Equals("CJCUnit01", StringComparison.OrdinalIgnoreCase)
                            || param.Name.Equals("CJCUnit02", StringComparison.OrdinalIgnoreCase))
                        {
                            textValue = hTempDevice.GetCJCUnitName((byte)(param as PropertyParam).Value);
                        }
                        else if (param.Name.Equals("SensorUnit01", StringComparison.OrdinalIgnoreCase)
                            || param.Name.Equals("SensorUnit02", StringComparison.OrdinalIgnoreCase))
                        {
                            textValue = hTempDevice.GetSensorUnitName((byte)(param as PropertyParam).Value);
                            
                        }
                          
                        else if (param.Name.Equals("SensorStatus01", StringComparison.OrdinalIgnoreCase)
                            || param.Name.Equals("SensorStatus02", StringComparison.OrdinalIgnoreCase))
                        {
                            textValue = hTempDevice.GetSensorStatusName((byte)(param as PropertyParam).Value);

                        }

                    }

                }

                // An empty value draws the label alone across the full row width.
                if (string.IsNullOrEmpty(textValue))

                {
                    g.DrawString(textLabel, font, brush, new System.Drawing.Rectangle(rect.Left, rect.Top, rect.Width, rect.Height), ucGenericPageList<HartItemInfo, HartItemInfo>.MiddleLeftFormat);
                }

                else
                {

                    var sizeAll = g.MeasureString(textLabel + textValue, font);
                    var sizeLabel = g.MeasureString(textLabel, font);
                    var sizeValue = g.MeasureString(textValue, font);
                    // The fallback layout splits the row in half, and the value half loses the
                    // arrow width plus 5 pixels. Example: width 520 with a 20-pixel arrow gives a
                    // 260-pixel label column and a 235-pixel value column.
                    int widthLabel = rect.Width / 2;
                    int widthValue = rect.Width / 2 - imageWidth - 5;
                    // This decides between the single-line layout and the shrink-and-split path
                    // below.
                    if (sizeAll.Width > rect.Width - imageWidth - 5)
                    {
                        bool labelDrawed = false;
                        bool valueDrawed = false;
                        System.Drawing.Font fontLabel = font;
                        System.Drawing.Font tmpFontLabel;
                        // The label shrinks 1 point per step until it fits its half. If it is
                        // still too wide after 2 points, labelDrawed selects the two-line layout.
                        // Example: a 10-point label that is still too wide at 8 points goes to two
                        // lines.
                        while (sizeLabel.Width > widthLabel)
                        {
                            tmpFontLabel = fontLabel;
                            fontLabel = new System.Drawing.Font(tmpFontLabel.Name, tmpFontLabel.Size - 1, tmpFontLabel.Style);
                            sizeLabel = g.MeasureString(textLabel, fontLabel);
                            if (valueDrawed)
                            {
                                tmpFontLabel.Dispose();
                                tmpFontLabel = null;
                            }
                            else
                            {
                                // valueDrawed becomes true once fontLabel is a font created here.
                                // Only then are the replaced intermediate fonts disposed, never
                                // the caller's font.
                                valueDrawed = true;
                            }
                            if (font.Size - fontLabel.Size == 2 && sizeLabel.Width > widthLabel)
                            {
                                labelDrawed = true;
                                break;
                            }
                        }

                        bool valueFontCreated = false;
                        System.Drawing.Font fontValue = font;
                        // The value gets at most two 1-point shrinks. If it is still too wide
                        // after them, labelDrawed again selects the two-line layout.
                        while (sizeValue.Width > widthValue && font.Size - fontValue.Size < 2)
                        {
                            tmpFontLabel = fontValue;
                            fontValue = new System.Drawing.Font(tmpFontLabel.Name, tmpFontLabel.Size - 1, tmpFontLabel.Style);
                            sizeValue = g.MeasureString(textValue, fontValue);
                            if (valueFontCreated)
                            {
                                tmpFontLabel.Dispose();
                                tmpFontLabel = null;
                            }
                            else
                            {
                                valueFontCreated = true;
                            }
                            if (font.Size - fontValue.Size == 2 && sizeValue.Width > widthValue)
                            {
                                labelDrawed = true;
                                break;
                            }
                        }


                        // When both texts fit after shrinking, the label is drawn in the left half
                        // and the value right-aligned in the right half, short of the arrow.
                        if (!labelDrawed)
                        {
                            g.DrawString(textLabel, fontLabel, brush, new System.Drawing.Rectangle(rect.Left, rect.Top, widthLabel, rect.Height), ucGenericPageList<HartItemInfo, HartItemInfo>.MiddleLeftFormat);
                            g.DrawString(textValue, fontValue, brush, new System.Drawing.Rectangle(rect.Left + rect.Width / 2, rect.Top, widthValue, rect.Height), ucGenericPageList<HartItemInfo, HartItemInfo>.MiddleRightFormat);
                        }
                        else
                        {
                            // Two-line layout: the label goes in the top half across the full
                            // width, and the value right-aligned in the bottom half, clear of the
                            // arrow.
                            g.DrawString(textLabel, fontLabel, brush, new System.Drawing.Rectangle(rect.Left, rect.Top, rect.Width, rect.Height / 2), ucGenericPageList<HartItemInfo, HartItemInfo>.MiddleLeftFormat);
                            if (valueDrawed)
                                fontLabel.Dispose();
                            g.DrawString(textValue, fontValue, brush, new System.Drawing.Rectangle(rect.Left, rect.Top + rect.Height / 2, rect.Width - imageWidth - 5, rect.Height / 2), ucGenericPageList<HartItemInfo, HartItemInfo>.MiddleRightFormat);
                            if (valueFontCreated)
                                fontValue.Dispose();
                        }
                    }
                    else
                    {
                        // Each width is the measured width plus 1, to absorb the float-to-int
                        // truncation. Example: a label measuring 120.4 gets 121 pixels, and the
                        // value fills the rest of the row short of the arrow and the 5-pixel
                        // margin.
                        widthLabel = (int)sizeLabel.Width + 1;
                        widthValue = (int)sizeValue.Width + 1;
                        g.DrawString(textLabel, font, brush, new System.Drawing.Rectangle(rect.Left, rect.Top, widthLabel, rect.Height), ucGenericPageList<HartItemInfo, HartItemInfo>.MiddleLeftFormat);
                        g.DrawString(textValue, font, brush, new System.Drawing.Rectangle(rect.Left + widthLabel, rect.Top, rect.Width - widthLabel - imageWidth - 5, rect.Height), ucGenericPageList<HartItemInfo, HartItemInfo>.MiddleRightFormat);
                    }
                }
            }
            else
            {
                g.DrawString(textLabel, font, brush, new System.Drawing.Rectangle(rect.Left, rect.Top, rect.Width, rect.Height), ucGenericPageList<HartItemInfo, HartItemInfo>.MiddleLeftFormat);
            }
        }


        /// <summary>
        /// Runs on the UI thread after a failed write. It first re-reads the param's value from the
        /// device, falling back to a background read. It then shows the error: a localized
        /// "ATC_HART_Error_" text when one exists, otherwise the raw description or message.
        /// </summary>
        private void ManageWritingError(HartError error, Param param)
        {
            if (param != null && param.ReadCommand != null)
            {
                // This read is synchronous, so the UI thread waits for the device's answer before
                // the message box appears.
                HartError hartError = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.ReadCommand, null);
                if (hartError.IsNoError && param.IsGood)
                {
                    if (param.Name.Equals("SensorType01", StringComparison.OrdinalIgnoreCase))
                    {
                        sensorClass01 = hTempDevice.SensorClassType01;
                    }
                    if (param.Name.Equals("SensorType02", StringComparison.OrdinalIgnoreCase))
                    {
                        sensorClass02 = hTempDevice.SensorClassType02;
                    }
                }
                else
                {
                    BackUpAsyncRead(param);
                }
            }


            if (error != null)
            {

                if (string.IsNullOrEmpty(error.Message))
                {
                    // An error without a message is decoded against the write command that
                    // produced it, giving a response code whose description selects the localized
                    // text.
                    ResponseCode responseCode = hartChannel.HART.OnlineHartDDDevice.GetResponseCode(error, param.WriteCommand);
                    var strResponse = StringsManager.GetString("ATC_HART_Error_" + responseCode.Description);
                    IMessageBox.Show(string.IsNullOrEmpty(strResponse) ? responseCode.Description : strResponse,
                                     StringsManager.GetString("ATC_HART"), System.Windows.Forms.MessageBoxButtons.OK,
                                     responseCode.CodeType == ResponseCodeClass.Warning ? System.Windows.Forms.MessageBoxIcon.Information : System.Windows.Forms.MessageBoxIcon.Warning);
                }
                else
                {

                    var strResponse = StringsManager.GetString("ATC_HART_Error_" + error.Message);

                    IMessageBox.Show(string.IsNullOrEmpty(strResponse) ? error.Message : strResponse,
                                     StringsManager.GetString("ATC_HART"), System.Windows.Forms.MessageBoxButtons.OK,
                                     error.IsWarning ? System.Windows.Forms.MessageBoxIcon.Warning : System.Windows.Forms.MessageBoxIcon.Information);
                }
            }
        }


        /// <summary>
        /// Queues the same GetProcessValueTextNew callback used when the page was built. The value
        /// is then fetched again off the UI thread, and the row count is refreshed when that read
        /// completes. Nothing is queued outside ChannelGroup.CHA or when the param has no read
        /// command.
        /// </summary>
        protected void BackUpAsyncRead(Param p)
        {
            if (p != null && p.ReadCommand != null)
            {
                XAsyncCall xAsyncCall = new XAsyncCall(p.Name, GetProcessValueTextNew,
                    p.Storeage == StoreType.Info ? -1 : 1);
                if (isInCHAGroup)
                {
                    Entity.AddA(xAsyncCall);
                }
            }
        }

        private delegate void SensorSettingFinishedEventHandler(Param param);

        private delegate void MethodInvoker();

        /// <summary>
        /// Raised on the write thread and marshalled to the UI thread. It recounts rows, because a
        /// write can change the sensor class, closes the splash and reports any stored error. A
        /// HartException, directly or as the inner exception, goes to ManageWritingError. Any other
        /// exception is shown with its type name as the caption. isWriting is cleared last.
        /// </summary>
        private void SensorSettingFinished(Param param)
        {
            UIHelper.UIThread(this, delegate()
            {
                pageList.TotalItemCount = visibleItems.Count;
                ISplashingBox.CloseBox();
                if (writeSensorSettingException != null)
                {
                    if (writeSensorSettingException is HartException)
                    {
                        HartError err = (writeSensorSettingException as HartException).Error;
                        ManageWritingError(err, param);
                    }
                    else if (writeSensorSettingException.InnerException != null
                        && writeSensorSettingException.InnerException is HartException)
                    {
                        HartError err = (writeSensorSettingException.InnerException as HartException).Error;
                        ManageWritingError(err, param);
                    }
                    else
                    {
                        IMessageBox.Show(writeSensorSettingException.Message, writeSensorSettingException.GetType().ToString(),
                                         System.Windows.Forms.MessageBoxButtons.OK,
                                         System.Windows.Forms.MessageBoxIcon.Information);
                    }
                }
                isWriting = false;
            });
        }

        /// <summary>
        /// Besides the designer components, the worker's list is cleared with ClearListA, the
        /// counterpart of the AddA calls this form makes in ChannelGroup.CHA.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (isInCHAGroup)
            {
                ALVENEX.Module.Electric.AsyncHartWorker.Entity.ClearListA();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Recounts rows and closes any open splash box before the base class handles closing.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            pageList.TotalItemCount = visibleItems.Count;
            ISplashingBox.CloseBox();
            base.OnClosing(e);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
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
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            //
            // TemperatureSensorSettingsForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TemperatureSensorSettingsForm";
            this.Text = "TemperatureSensorSettings";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
