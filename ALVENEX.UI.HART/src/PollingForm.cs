/*
 * Shows a modal dialog that polls a range of HART polling addresses on one channel, lists the
 * devices that answer, and connects to the one the user taps. Static ShowBox creates the single
 * instance in entity, shows it modally and then disposes it, so the static helpers can reach the
 * form only while the dialog is open. Loading the form starts the search: SearchDevice queues one
 * async call per address on AsyncHartWorker, the callback polls that address and adds any device
 * to listA on the UI thread, and the list box pulls its pages from listA. Tapping a row runs
 * ConnectToDevices, which connects and starts a 100 ms timer. The timer's tick reads the tag,
 * range and sensor limits and closes the dialog with OK if the reads succeed. Stopping a search,
 * starting one and closing the form all clear the worker's queue.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Reflection;
using SelreFen.OS;
using SelreFen.OS.Async;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using ALVENEX.Core.Module;
using ALVENEX.Module.Electric;
using ALVENEX.FieldBus.HART;
using ALVENEX.FieldBus.HART.Device;
using ALVENEX.FieldBus.HARTDD;
using ALVENEX.UI.Components;

namespace ALVENEX.UI.HART
{
    /// <summary>
    /// 轮询界面
    /// </summary>
    public partial class PollingForm : ucForm
    {
        #region Singleton
        /// <summary>
        /// Holds the one open form. ShowBox sets it for as long as ShowDialog runs and sets it back
        /// to null afterwards, so the static helpers return false or fall back when no dialog is
        /// showing.
        /// </summary>
        private static volatile PollingForm entity = null;

        public static PollingForm Entity
        {
            get
            {
                return entity;
            }
        }
        #endregion

        #region properties
        /// <summary>
        /// When true, message boxes are skipped and a missing DD file no longer blocks a connect.
        /// Only ConnetToDevice sets it, and it stays set for the rest of this form's life.
        /// </summary>
        private bool remoteOperation = false;
        /// <summary>
        /// Together with endAddress this is the inclusive address range that SearchDevice polls.
        /// The constructor taking a range overwrites both defaults.
        /// </summary>
        private byte startAddress = 0;

        private byte endAddress = 15;

        /// <summary>
        /// Read by RightButton_Click: false means the next click starts a search and true means it
        /// stops one. SearchDevice flips it at the end of every call.
        /// </summary>
        private bool _IsSearchStarted = false;

        /// <summary>
        /// Milliseconds the polling callback sleeps before polling address 0. ShowBox sets it after
        /// construction and before the dialog loads.
        /// </summary>
        private int delayTime = 0;

        private Electricity _Electricity = Electricity.Entity;
        private ElectricalHartChannel hartChannelA = null;
        /// <summary>
        /// False when the form is built with a null channel A. In that case no address is queued
        /// and ConnectToDevices does nothing.
        /// </summary>
        private bool isCHAEnable = true;

        /// <summary>
        /// One list row: the polled device plus the DeviceType and Tag text read when it was added.
        /// Both strings stay empty if reading them fails.
        /// </summary>
        public class PollingItem
        {
            public string DeviceType = string.Empty;
            public string Tag = string.Empty;
            public HartUniversalDevice Device = null;
            public PollingItem(string deviceType, string tag, HartUniversalDevice device)
            {
                DeviceType = deviceType;
                Tag = tag;
                Device = device;
            }
        }

        /// <summary>
        /// The row tapped last, which Onok_Click hands to ConnectToDevices. listA backs the list
        /// box and holds at most one row per polling address.
        /// </summary>
        PollingItem itemA = null;
        List<PollingItem> listA = new List<PollingItem>();
        ucListBox liBoxA = new ucListBox();

        #endregion

        #region timer

        /// <summary>
        /// Created anew on each successful connect. While it is Enabled, ConnectToDevices refuses
        /// another connect, and its first tick disables it.
        /// </summary>
        Timer connectTimer = null;
        /// <summary>
        /// Counts the extra read attempts in connectTimer_Tick.
        /// </summary>
        int callBackCount = 0;

        #endregion


        #region IBox Implementation
        /// <summary>
        /// 
        /// </summary>
        private PollingForm(ElectricalHartChannel channelA, ElectricalHartChannel channelB)
        {
            InitializeComponent();
            this.SuspendLayout();
            
            if (null != channelA)
            {
                hartChannelA = channelA;
                isCHAEnable = true;
            }
            else
            {
                isCHAEnable = false;
            }

            this.btnSearch.Image = ImagesManager.SearchStart;
            this.btnSearch.Tapped += new EventHandler(RightButton_Click);
            animationBox.Images = ImagesManager.Loadings;
            animationBox.Visible = false;
            
            toolBar.BottomButton.DialogResult = DialogResult.None;
            
            _IsSearchStarted = false;
            
            liBoxA.Location = new Point(5, 60);
            liBoxA.Size = new Size(530, 360);
            liBoxA.AutoScroll = true;
            liBoxA.Parent = this;
            
            // Starts at 16 rows. AddDeviceA and SearchDevice then replace this with listA's actual
            // count.
            this.liBoxA.TotalItemCount = 16;
            // The list box pulls rows through GetData, draws them through DrawItem and reports
            // taps through OnItemClicked, all of them backed by listA.
            this.liBoxA.GetData = new ucListBox.GetDataHandler(PageListA_GetPageData);
            this.liBoxA.DrawItem = new ucListBox.DrawItemHandler(PageList_OnDrawItem);
            this.liBoxA.OnItemClicked = new ucListBox.OnItemClickedHanlder(PageListA_OnItemClicked);
            this.liBoxA.Visible = true;
            this.liBoxA.Name = "liBoxA";
            this.liBoxA.ItemStyle = ListItemStyle.None;
            
            this.ResumeLayout(false);
        }

        private PollingForm(byte start, byte end, ElectricalHartChannel channelA, ElectricalHartChannel channelB)
            : this(channelA, channelB)
        {
            startAddress = start;
            endAddress = end;
        }

        private void PollingForm_Load(object sender, EventArgs e)
        {
            if (isCHAEnable)
            {
                // The channel keeps PollingDisaEnable set while the dialog is open, and OnClosed
                // clears it.
                hartChannelA.PollingDisaEnable = true;
            }
            AsyncHartWorker.Entity.ClearList();

            List<HartUniversalDevice> listDevices = new List<HartUniversalDevice>();

            try
            {
                    Type hariType = typeof(HartUniversalDevice);

                    if (isCHAEnable)
                    {
                        // The channel's connected devices and its device list are cleared first,
                        // so the loop below sees only what remains in that list after Clear.
                        hartChannelA.HART.ClearAllConnectedDevices();
                        hartChannelA.HART.Devices.Clear();

                        listDevices = hartChannelA.HART.Devices;
                    }

                foreach (HartUniversalDevice device in listDevices)
                {
                    string tag = string.Empty;
                    string devType = string.Empty;

                    try
                    {
                        // DeviceType and Tag are read by reflection. If either read throws, the
                        // device is still added with whatever strings were read before the
                        // failure.
                        devType = hariType.GetProperty("DeviceType").GetGetMethod().Invoke(device, null).ToString();
                        tag = hariType.GetProperty("Tag").GetGetMethod().Invoke(device, null).ToString();
                        this.AddDeviceA(device, devType, tag);
                    }
                    catch
                    {
                        this.AddDeviceA(device, devType, tag);
                    }
                }

                // Because _IsSearchStarted is false at this point, this call starts the search.
                // The catch path starts it too, so a failure while listing devices does not keep
                // polling from beginning.
                this.RightButton_Click(null, EventArgs.Empty);
            }
            catch
            {
                this.RightButton_Click(null, EventArgs.Empty);
            }
        }

        private Image GetTailImage(LBItem item)
        {
            return null;
        }

        private void Onok_Click(object sender, EventArgs e)
        {
            if (isCHAEnable)
            {
               // A connect runs only when a row has been selected.
               if (null != itemA) ConnectToDevices(itemA.Device, null);
            }
            // Without channel A the modal dialog closes with OK at once. Otherwise connectTimer_Tick closes
            // it once the connected device's info has been read.
            if (!isCHAEnable) this.DialogResult = DialogResult.OK;
        }

        protected override void OnClosed(EventArgs e)
        {
            // Clears PollingDisaEnable, closes any connect splash left open and drops the queued
            // poll calls.
            if (isCHAEnable) hartChannelA.PollingDisaEnable = false;
            ISplashingBox.CloseBox();
            AsyncHartWorker.Entity.ClearList();
        }

        #endregion

        #region functions

        private void AddDeviceA(HartUniversalDevice hartDevice, string deviceType, string tag)
        {
            // Null devices, and devices whose PollingAddress already has a row, are ignored.
            // Otherwise the row is appended and the list box gets the new count and is redrawn.
            if (null != hartDevice && !IsDeviceExist(hartDevice))
            {
                PollingItem item = new PollingItem(deviceType, tag, hartDevice);
                listA.Add(item);
                this.liBoxA.TotalItemCount = listA.Count;
                this.liBoxA.Update();
            }
        }

        private bool IsDeviceExist(HartUniversalDevice hartDevice)
        {
            bool isExist = false;

            foreach (PollingItem item in this.listA)
            {
                // Duplicates are detected only by PollingAddress, through a linear scan of listA.
                if (item.Device.PollingAddress == hartDevice.PollingAddress)
                {
                    return true;
                }
            }

            return isExist;
        }

        private void PageListA_OnItemClicked(LBItem lbItem)
        {
            PollingItem item = lbItem.BindingContext as PollingItem;
            if (item != null)
            {
                // Tapping a row both selects it and starts the connect; there is no separate
                // confirmation step.
                this.itemA = item;
                this.Onok_Click(item, new EventArgs());
            }
        }

        private List<object> PageListA_GetPageData(int index, int count)
        {
            int totalCount = listA.Count;
            // Clamps the page to the end of listA. For example, with 5 rows, index 4 and count 3,
            // restCount is 5 - 4 = 1 and only row 4 is returned.
            int restCount = index + count > totalCount ? totalCount - index : count;
            List<PollingItem> ranges = listA.GetRange(index, restCount);
            List<object> result = ranges.ConvertAll<object>(x => x);
            return result;
        }

        static void PageList_OnDrawItem(Graphics g, LBItem lbItem)
        {
            PollingItem item = lbItem.BindingContext as PollingItem;
            Font f = lbItem.TextFont;
            Brush b = lbItem.TextBrush;
            Rectangle r = lbItem.Rect;

            // The address fills the left half of the row. The device type and the tag are stacked
            // in the right half, whose area begins 15 px left of center; for a 530 px row that is
            // x = 250 with a width of 250.
            string sPollingAddress = item.Device.PollingAddress.ToString();

            g.DrawString(sPollingAddress, f, b, new Rectangle(r.Left, r.Top, r.Width / 2, r.Height), ucGenericPageList<HartItemInfo, HartItemInfo>.MiddleLeftFormat);
            g.DrawString(item.DeviceType, f, b, new Rectangle(r.Left + r.Width / 2 - 15, r.Top, r.Width / 2 - 15, r.Height / 2), ucGenericPageList<HartItemInfo, HartItemInfo>.MiddleRightFormat);
            g.DrawString(item.Tag, f, b, new Rectangle(r.Left + r.Width / 2 - 15, r.Top + r.Height / 2, r.Width / 2 - 15, r.Height / 2), ucGenericPageList<HartItemInfo, HartItemInfo>.MiddleRightFormat);
        }

        private void RightButton_Click(object sender, EventArgs e)
        {
            // Passes the current flag, so false starts a search and true stops the one running.
            this.SearchDevice(this._IsSearchStarted);
        }

        private void btnStopSearch_Click(object sender, EventArgs e)
        {
            // Always stops the search, whatever the flag holds.
            this.SearchDevice(true);
        }

        /// <summary>
        /// 停止或开始查找工作
        /// </summary>
        /// <param name="isSearchStarted">如果是开始查询，则为true，如果停止则为false</param>
        private void SearchDevice(byte start, byte end, bool isSearchStarted)
        {
            // The new range takes effect only when this call starts a search.
            startAddress = start;
            endAddress = end;

            this.SearchDevice(isSearchStarted);
        }

        private void SearchDevice(bool isSearchStarted)
        {
            this._IsSearchStarted = isSearchStarted;
            // Starting and stopping both clear the worker's queue, so stopping drops every address
            // not yet polled.
            AsyncHartWorker.Entity.ClearList();
            AsyncHartWorker.Entity.Start();

            if (!this._IsSearchStarted)
            {
                // A new search begins with an empty list.
                listA.Clear();
                this.liBoxA.TotalItemCount = 0;
                this.liBoxA.Update();

                // Queues one call per address, with the address as its Param; for example, 0..15
                // queues 16 calls. Calls are queued only if channel A is enabled and its
                // ChannelCode is HART_1; otherwise none run and no callback ends the search.
                for (byte i = startAddress; i <= endAddress; i++)
                {
                    if (isCHAEnable && hartChannelA.ChannelCode == ElectricalChannelCode.HART_1)
                    {
                        ALVENEX.Module.Electric.AsyncHartWorker.Entity.AddA(new XAsyncCall(i, new XAsyncCallBack(PollingHartCHADevcieCallBack), 3, null));
                    }
                }

                UIHelper.UIThread(this, () =>
                {
                    this.btnSearch.Image = ImagesManager.SearchStop;

                });
            }
            else
            {
                // Stopping hides the progress animation and the address label and restores the
                // start image.
                this.animationBox.Visible = false;
                this.lbAddress.Visible = false;
                this.btnSearch.Image = ImagesManager.SearchStart;
            }
            // Leaves the flag as the opposite of the argument, so after a start the next toggle
            // stops.
            this._IsSearchStarted = !this._IsSearchStarted;
        }

        #endregion

        /// <summary>
        /// hart设备连接工作
        /// </summary>
        /// <param name="deviceA"></param>
        /// <param name="deviceB"></param>
        void ConnectToDevices(HartUniversalDevice deviceA, HartUniversalDevice deviceB)
        {
            // Does nothing if both devices are null or if an earlier connect is still waiting on
            // its timer.
            if ((null == deviceA && null == deviceB) || null != connectTimer && connectTimer.Enabled)
                return;

            HartDDDevice xDeviceA = null;
            HartDDDevice xDeviceB = null;
            string fileNameA = string.Empty;
            string fileNameB = string.Empty;
            bool isdontConnectA = false;
            bool isdontConnectB = false;

            // Only deviceA is processed. If channel A is disabled or deviceA is null, both flags
            // stay false and the method returns at the check below.
            if (isCHAEnable && null != deviceA)
            {
                xDeviceA = new HartDDDevice(hartChannelA.HART, deviceA.IdentifierInfo);
                fileNameA = xDeviceA.FindDDfilePath();
                // isdontConnectA true means the connect goes ahead. It is false only when the user
                // is prompted (not remote and no DD file found) and answers No. The prompt turns
                // asterisks in the localized text into line breaks.
                if (!remoteOperation && string.IsNullOrEmpty(fileNameA) && IMessageBox.Show("CH1" + StringsManager.GetString("ATC_HART_DDNotFound").Replace("*", "\r\n"), StringsManager.GetString("ATC_HART"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    isdontConnectA = false;
                }
                else
                {
                    isdontConnectA = true;
                }
            }

            if (!isdontConnectA && !isdontConnectB) return;

            // If the connect fails, a message is shown unless the call is remote. No timer starts,
            // so the dialog stays open.
            if (isCHAEnable && !hartChannelA.ConnectToHartDevice(xDeviceA, false))
            {
                if (!remoteOperation) IMessageBox.Show(StringsManager.GetString("ATC_HART_ConnecttingFailed"), StringsManager.GetString("ATC_HART"), MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
            else
            {
                // The info reads are deferred to the timer's first tick, after the splash box
                // below has been shown.
                connectTimer = new Timer();
                connectTimer.Tick += new EventHandler(connectTimer_Tick);
                connectTimer.Interval = 100;
                connectTimer.Enabled = true;

                // With the flag true, this call stops a running search and clears the queue before
                // the device info is read.
                if (_IsSearchStarted) RightButton_Click(null, EventArgs.Empty);

                ISplashingBox.ShowBox(this, StringsManager.GetString("ATC_HART_Connectting"), StringsManager.GetString("ATC_HART"));
            }
        }

        void connectTimer_Tick(object sender, EventArgs e)
        {
            // The loop makes at most four reads: the post-increment test runs 0<3, 1<3 and 2<3,
            // then 3<3 fails after the fourth read.
            callBackCount = 0;
            XAsyncCallResult result = XAsyncCallResult.Reject;
            if (isCHAEnable)
            {
                do
                {
                    result = GetHartDeviceInfo(hartChannelA.HART);
                    if (result == XAsyncCallResult.Accept) break;
                } while (callBackCount++ < 3);
            }
            else
            {
                result = XAsyncCallResult.Accept;
            }

            // Disabling the timer makes the tick run once per connect and lets ConnectToDevices
            // accept a new call.
            ISplashingBox.CloseBox();
            connectTimer.Enabled = false;

            // On success, setting DialogResult closes the modal form and ShowBox returns OK. On
            // failure the dialog stays open for another attempt.
            if (result == XAsyncCallResult.Accept)
                this.DialogResult = DialogResult.OK;
            else if (!remoteOperation)
                IMessageBox.Show(StringsManager.GetString("ATC_HART_ConnecttingFailed"), StringsManager.GetString("ATC_HART"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        #region async work CallBack Funtion
        /// <see cref="XAsyncCallBack">
        void PollingHartCHADevcieCallBack(XAsyncCall call, out XAsyncCallResult callResult)
        {
            // The result stays Reject unless polling completes without throwing; the catch below
            // swallows the exception.
            callResult = XAsyncCallResult.Reject;
            // Param is the address that SearchDevice boxed into the call.
            byte pollingAddress = (byte)call.Param;

            // UI updates go through UIHelper. The first call reveals the animation and the label,
            // and the label then shows the address being polled.
            UIHelper.UIThreadSafe(this, () =>
            {
                if (!this.animationBox.Visible)
                {
                    this.animationBox.Visible = true;
                    this.lbAddress.Visible = true;
                }

                this.lbAddress.Text = pollingAddress.ToString();
            });

            try
            {
                // The delay applies only before address 0, so it occurs only in searches whose
                // range starts at 0.
                if (pollingAddress == 0 && delayTime > 0)
                    System.Threading.Thread.Sleep(delayTime);

                // A null result adds no row, but the end-of-range check below still runs.
                HartUniversalDevice device = hartChannelA.StartToPollDevice(pollingAddress);

                UIHelper.UIThreadSafe(this, () =>
                {
                    if (null != device)
                    {
                        string tag = string.Empty;
                        string devType = string.Empty;

                        try
                        {
                            // Reflection here uses the device's runtime type rather than
                            // HartUniversalDevice.
                            devType = device.GetType().GetProperty("DeviceType").GetGetMethod().Invoke(device, null).ToString();
                            tag = device.GetType().GetProperty("Tag").GetGetMethod().Invoke(device, null).ToString();
                            this.AddDeviceA(device, devType, tag);
                        }
                        catch
                        {
                            this.AddDeviceA(device, devType, tag);
                        }
                    }

                    // Reaching endAddress stops the search, which restores the start button and
                    // clears the queue.
                    if (pollingAddress == this.endAddress)
                    {
                        this.SearchDevice(true);
                    }
                });

                callResult = XAsyncCallResult.Accept;
            }
            catch
            {

            }
        }


        /// <summary>
        /// Checks the tag, then LRV/URV, then the sensor limits; each group's read command is sent
        /// only if a parameter is not yet good. It returns Reject at the first failed reply and
        /// Accept once all three groups pass. For each pair, only the first parameter's read
        /// command is sent, and IsGood is not checked again after sending.
        /// </summary>
        static XAsyncCallResult GetHartDeviceInfo(Hart HART)
        {
            // 连接到一个设备后，大多信息不能访问 直到知道dd文件

            XAsyncCallResult result = XAsyncCallResult.Reject;

            try
            {
                ALVENEX.FieldBus.HARTDD.Parser.Common.Param deviceTag = HART.OnlineHartDDDevice.FindParam("Tag");
                HartError ackTag;
                if (!deviceTag.IsGood)
                {
                    ackTag = HART.OnlineHartDDDevice.SendCommand(deviceTag.ReadCommand, null);
                    if (!ackTag.IsNoError)
                    {
                        return result;
                    }
                }

                ALVENEX.FieldBus.HARTDD.Parser.Common.Param lrv  = HART.OnlineHartDDDevice.FindParam("LRV");
                ALVENEX.FieldBus.HARTDD.Parser.Common.Param urv = HART.OnlineHartDDDevice.FindParam("URV");
                if (!lrv.IsGood || !urv.IsGood)
                {
                    ackTag = HART.OnlineHartDDDevice.SendCommand(lrv.ReadCommand, null);
                    if (!ackTag.IsNoError)
                    {
                        return result;
                    }
                }

                ALVENEX.FieldBus.HARTDD.Parser.Common.Param sensorLowerLimit = HART.OnlineHartDDDevice.FindParam("SensorLowerLimit");
                ALVENEX.FieldBus.HARTDD.Parser.Common.Param sensorUpperLimit = HART.OnlineHartDDDevice.FindParam("SensorUpperLimit");
                if (!sensorLowerLimit.IsGood || !sensorUpperLimit.IsGood)
                {
                    ackTag = HART.OnlineHartDDDevice.SendCommand(sensorLowerLimit.ReadCommand, null);
                    if (!ackTag.IsNoError)
                    {
                        return result;
                    }
                }

                result = XAsyncCallResult.Accept;
            }
            catch (HartException)
            {
                // Only HartException is turned into Reject. Any other exception propagates to
                // connectTimer_Tick.
                result = XAsyncCallResult.Reject;
            }

            return result;
        }

        #endregion

        #region static funcitonality

        /// <summary>
        /// The argument is negated, so true starts a search and false stops it. It returns false if
        /// no dialog is open or if the toggle throws.
        /// </summary>
        public static bool StartPolling(bool search)
        {
            try
            {
                if (null == Entity) return false;

                Entity.SearchDevice(!(search));
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static bool StartHartPolling(ElectricalHartChannel channel, byte start, byte end, int PollingDelayTime)
        {
            // PollingDisaEnable is set only around channel.Load, then cleared before the dialog
            // opens; loading the form sets it again.
            channel.PollingDisaEnable = true;
            channel.Load();
            channel.PollingDisaEnable = false;

            // On OK the channel starts reading HART and true is returned; otherwise polling is
            // restarted on the channel and false is returned.
            if(ShowBox(start, end, PollingDelayTime, channel, null) == DialogResult.OK)
            {
                channel.StartToReadHart(false);
                return true;
            }
            else
            {
                channel.PollingDisaEnable = false;
                channel.StartToPollDevice();
                return false;
            }
        }

        public static void StopHartPolling()
        {
            if (null == Entity) return;
            StartPolling(false);
        }

        public static bool ConnectToHartDevice(HartUniversalDevice device)
        {
            if (null == Entity)
            {
                // Without an open dialog the device is connected directly on CHA_HART; otherwise
                // the connect goes through the form in remote mode.
                return ElectricalChannel.CHA_HART.ConnectToHartDevice(device, false);
            }
            else
            {
                return PollingForm.ConnetToDevice(device, null);
            }
        }

        public static bool ConnetToDevice(HartUniversalDevice deviceA, HartUniversalDevice deviceB)
        {
            if (null == entity || (null == deviceA && null == deviceB))
                return false;
            // Switches the form to remote mode, which suppresses every later prompt and message.
            // It returns true once the connect is handed off, even if the connect is then refused
            // or fails.
            entity.remoteOperation = true;
            entity.ConnectToDevices(deviceA, deviceB);
            return true;
        }

        public static DialogResult ShowBoxA(ElectricalHartChannel channelA)
        {
            // The convenience overloads poll addresses 0..15 with no delay.
            return PollingForm.ShowBox(0, 15, 0, channelA, null);
        }
        public static DialogResult ShowBoxB(ElectricalHartChannel channelB)
        {
            // With channel A null, no address is polled and the list stays empty.
            return PollingForm.ShowBox(0, 15, 0, null, channelB);
        }
        public static DialogResult ShowBox(ElectricalHartChannel channelA, ElectricalHartChannel channelB)
        {
            return PollingForm.ShowBox(0, 15, 0, channelA, channelB);
        }
        public static DialogResult ShowBox(byte startAddress, byte endAddress, int delayTime, ElectricalHartChannel channelA, ElectricalHartChannel channelB)
        {
            // Closes any dialog left open so that only one instance exists.
            PollingForm.CloseBox();

            PollingForm.entity = new PollingForm(startAddress, endAddress, channelA, channelB);
            // Set before ShowDialog because loading the form starts the search, which reads this
            // delay.
            entity.delayTime = delayTime;
            // Blocks until DialogResult is set or the form closes, then the form is disposed and
            // entity is cleared.
            DialogResult result = PollingForm.entity.ShowDialog();
            PollingForm.entity.Dispose();
            PollingForm.entity = null;
            return result;
        }

        public static void CloseBox()
        {
            try
            {
                // Closes and disposes any open form. Exceptions are swallowed so that callers such
                // as ShowBox continue.
                if (null != PollingForm.entity)
                {
                    PollingForm.entity.Close();
                    PollingForm.entity.Dispose();
                    PollingForm.entity = null;
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // The connect timer is not part of components, so it is disposed here separately.
                if (null != this.connectTimer)
                {
                    this.connectTimer.Dispose();
                    this.connectTimer = null;
                }
            }
            base.Dispose(disposing);
        }

        #region designing

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The animation and the address label stay hidden until the first polling callback; the
        /// label then shows the address currently polled.
        /// </summary>
        private ucAnimation animationBox;

        private ucLabel lbAddress;

        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ucToolButton btnSearch;
        private ucTitleBar titleBar;

        /// <summary>
        /// Lays out the toolbar, title bar and progress controls. The device list box is created in
        /// the constructor, and the Load handler wired here starts the search.
        /// </summary>
        private void InitializeComponent()
        {
            this.animationBox = new ALVENEX.Windows.Forms.ucAnimation();
            this.lbAddress = new ALVENEX.Windows.Forms.ucLabel();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.btnSearch = new ALVENEX.Windows.Forms.ucToolButton();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // animationBox
            // 
            this.animationBox.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.animationBox.Location = new System.Drawing.Point(185, 420);
            this.animationBox.Name = "animationBox";
            this.animationBox.Size = new System.Drawing.Size(200, 30);
            this.animationBox.TabIndex = 1;
            this.animationBox.Visible = false;
            // 
            // lbAddress
            // 
            this.lbAddress.Font = new Font("Lucida Sans Unicode", 16F, FontStyle.Regular);
            this.lbAddress.Location = new System.Drawing.Point(8, 95);
            this.lbAddress.Name = "lbAddress";
            this.lbAddress.Size = new System.Drawing.Size(60, 33);
            this.lbAddress.TabIndex = 2;
            this.lbAddress.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            this.lbAddress.Visible = false;
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnSearch);
            this.toolBar.Controls.Add(this.lbAddress);
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            // 
            // btnSearch
            // 
            this.btnSearch.IsDownBorder = true;
            this.btnSearch.IsUpBorder = true;
            this.btnSearch.Location = new Point(8, 161);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new Size(80, 80);
            this.btnSearch.TabIndex = 11;
            this.btnSearch.TransParent = true;
            // 
            // titleBar
            // 
            this.titleBar.HomeButtonVisible = false;
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "ATC_HART_Device";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 2;
            this.titleBar.Title = "Device list";

            // 
            // PollingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.animationBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PollingForm";
            this.Load += new EventHandler(this.PollingForm_Load);
	        this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
