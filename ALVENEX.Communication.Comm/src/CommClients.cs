/*
 * Brings up the command channels and routes what arrives on each of them into the SCPI listener's
 * command buffer, together with the client object it came in on. CommClients is a static
 * coordinator. Its initialize call starts the UDP and TCP servers and the wired USB client, plus a
 * device monitor that opens or closes the COM10 serial client as that port is attached or removed.
 * On OS major version 7 it also waits for the WLAN card before starting WLAN and the detected kind
 * of Bluetooth. iSerialClient is a lazily created SerialPort singleton that cuts incoming bytes
 * into commands at CR, LF or NUL and learns the terminator to append to replies, while
 * BluetoothAdapter and EthernetAdapter wrap adapters chosen by name.
 */
namespace ALVENEX.Communication.Comm
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Threading;
    using System.IO.Ports;
    using System.Net.Sockets;

    using ALVENEX.Wlan.WIFI.Lrd;
    using ALVENEX.Wlan.BT.Lrd;
    using ALVENEX.BTLE;
    using ALVENEX.Core.Utils;

    using Microsoft.Win32;
    using Laird.WIFI.SDK;

    public static class CommClients
    {
        #region Fileds

        /// <summary>
        /// Created on the first initialize call and never reset by this class; it watches the
        /// stream, block-driver and USB-serial device classes for attach and detach events.
        /// </summary>
        private static SelreFen.OS.Devices.CEDeviceMonitor DeviceMonitorInstance = null;
        #endregion

        #region init comm resource


        /// <summary>
        /// Initializes the communication clients.
        /// </summary>
        public static void CommClientsInitialize()
        {
            //Initialize Network
            InitializeNetSocket();
            InitializeUsbClient(true);

            try
            {
                // The monitor is built once, so a later initialize call reuses it.
                if (DeviceMonitorInstance == null)
                {
                    Guid[] guids = new Guid[3];
                    guids[0] = SelreFen.OS.Devices.CEDeviceMonitor.DEVCLASS_STREAM_GUID;
                    guids[1] = SelreFen.OS.Devices.CEDeviceMonitor.BLOCK_DRIVER_GUID;
                    guids[2] = SelreFen.OS.Devices.CEDeviceMonitor.USBSER_CLASS_GUID;
                    DeviceMonitorInstance = new SelreFen.OS.Devices.CEDeviceMonitor(guids, false);
                }
                // This subscription sits outside the null check and is added on each call, so each
                // further initialize call adds another handler.
                DeviceMonitorInstance.OnDeviceNotifications += new SelreFen.OS.Devices.DeviceNotificationEventHandler(DeviceMonitor_OnDeviceNotifications);

                // Opens COM10 if it is already listed at this point; later attach and remove
                // events go through the notification handler instead.
                string[] ports = SerialPort.GetPortNames();
                for (int i = 0; i < ports.Length; i++)
                {
                    if (ports[i] == "$device\\COM10")
                    {
                        InitializeUSB_COM10Client(true);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                SelreFen.IO.Log.LogHelper.WriteDebug(typeof(int), ex.Message + ex.StackTrace);
            }

            // // compact wifi version master
            if (System.Environment.OSVersion.Version.Major == 7)
            {
                // Polls the card state up to 60 times at 100 ms intervals, about six seconds in
                // all, until it leaves its default value.
                int i = 1 * 60;
                CF10G_STATUS cf10g_status = new CF10G_STATUS();
                while (i-- > 0)
                {
                    WLAN.Entity.GetCurrentStatus(ref cf10g_status);
                    if (cf10g_status.cardState != default(CARDSTATE))
                    {
                        SelreFen.IO.Log.LogHelper.WriteInfo(typeof(CommClients), cf10g_status.cardState.ToString());

                        // Logs roughly how long the wait took in milliseconds. On the first poll i
                        // has already dropped from 60 to 59, so (60 - 59) * 100 = 100 is written.
                        SelreFen.IO.Log.LogHelper.WriteInfo(typeof(CommClients), ((1 * 60 - i) * 100).ToString());
                        break;
                    }
                    else
                    {
                        Thread.Sleep(100);
                    }
                }

                // The state is still the default after all polls; it is logged and start-up
                // carries on regardless.
                if (cf10g_status.cardState == default(CARDSTATE))
                {
                    SelreFen.IO.Log.LogHelper.WriteInfo(typeof(CommClients), cf10g_status.cardState.ToString());
                }

                //// wifi+bt
                SelreFen.IO.Log.LogHelper.WriteInfo(typeof(CommClients), "InitializeWLAN Starting");

                // Exceptions from WLAN or Bluetooth start-up are discarded without a log entry,
                // and any steps after the failing one in this block are skipped.
                try
                {
                    WLAN.InitializeWLAN(ALVENEX.Core.Settings.ALVENEXHost.WLANEnable);
                    // BtTypes is assigned only here, so outside this OS branch it stays Unknow and
                    // both availability flags read false.
                    BtTypes = GetBluetoothType();
                    InitializeBluetooth(ALVENEX.Core.Settings.ALVENEXHost.BTEnable, BtTypes);
                }
                catch
                {
                }
            }
        }

        #region usb to serial device monitors


        /// <summary>
        /// Reacts only to the COM10 device name, and the attached flag decides whether the port is
        /// opened or closed.
        /// </summary>
        private static void DeviceMonitor_OnDeviceNotifications(object sender, SelreFen.OS.Devices.CEDeviceNotificationEventArgs e)
        {
            if (e.Name == "$device\\COM10") InitializeUSB_COM10Client(e.Attached);
        }

        /// <summary>
        /// When enable is true and the port is not yet open, it is configured from the
        /// USB-to-serial settings and opened. Otherwise the handler is removed and the port closed.
        /// Failures in both paths are logged rather than thrown.
        /// </summary>
        public static void InitializeUSB_COM10Client(bool enable)
        {
            if (enable)
            {
                if (!iUsbClient.Entity_COM10.IsOpen)
                {
                    try
                    {
                        SelreFen.IO.Log.LogHelper.WriteInfo(typeof(CommClients), "Local: Initialize USB COM 10 SerialClient");

                        iUsbClient.Entity_COM10.BaudRate = ALVENEX.Core.Settings.Configs.USBToSerialSettings.BaudRate;
                        iUsbClient.Entity_COM10.Parity = ALVENEX.Core.Settings.Configs.USBToSerialSettings.Parity;
                        iUsbClient.Entity_COM10.DataBits = ALVENEX.Core.Settings.Configs.USBToSerialSettings.DataBits;
                        iUsbClient.Entity_COM10.StopBits = ALVENEX.Core.Settings.Configs.USBToSerialSettings.StopBits;

                        // Removing before adding leaves one handler from this method even when the
                        // device is attached again and again.
                        iUsbClient.Entity_COM10.OnUsbCommandReceived -= new iUsbClient.OnUsbCommandReceivedEventHandler(iUsbClient_Com10_OnCommandReceived);
                        iUsbClient.Entity_COM10.OnUsbCommandReceived += new iUsbClient.OnUsbCommandReceivedEventHandler(iUsbClient_Com10_OnCommandReceived);

                        iUsbClient.Entity_COM10.Open();
                    }
                    catch (Exception ex)
                    {
                        SelreFen.IO.Log.LogHelper.WriteInfo(typeof(CommClients), ex.Message);
                        SelreFen.IO.Log.LogHelper.WriteInfo(typeof(CommClients), ex.StackTrace);
                    }
                }
            }
            else
            {
                try
                {
                    iUsbClient.Entity_COM10.OnUsbCommandReceived -= new iUsbClient.OnUsbCommandReceivedEventHandler(iUsbClient_Com10_OnCommandReceived);
                    iUsbClient.Entity_COM10.Close();
                }
                catch (Exception ex)
                {
                    SelreFen.IO.Log.LogHelper.WriteWarn(typeof(CommClients), string.Format("USB COM 10 Removed:{0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// Each complete command from COM10 is queued together with the COM10 client.
        /// </summary>
        private static void iUsbClient_Com10_OnCommandReceived(byte[] buffer)
        {
            SelreFen.Protocols.SCPI.ScpiListener.Entity.WriteToCommandBuffer(buffer, iUsbClient.Entity_COM10);
        }




        #endregion

        #region init inner bluetooth device

        /// <summary>
        /// Stays Unknow until the result of GetBluetoothType is assigned during initialization.
        /// </summary>
        private static BluetoothTypes btTypes = BluetoothTypes.Unknow;
        public static BluetoothTypes BtTypes
        {
            get { return btTypes; }
            set { btTypes = value; }
        }
        /// <summary>
        /// True only when Bluetooth is enabled in the host settings and the detected chip is
        /// LairdBT; BLEAvaliable is the same test for the BLE type.
        /// </summary>
        public static bool BTAvaliable { get { return ALVENEX.Core.Settings.ALVENEXHost.BTEnable && BtTypes == BluetoothTypes.LairdBT; } }

        public static bool BLEAvaliable { get { return ALVENEX.Core.Settings.ALVENEXHost.BTEnable && BtTypes == BluetoothTypes.BLE; } }

        /// <summary>
        /// Subkey under HKEY_CURRENT_USER that caches the detected chip type, followed by the name
        /// of the value inside it.
        /// </summary>
        public static readonly string BluetoothTypeFlag = @"ALVENEX\BluetoothTypeFlag";
        public static readonly string BluetoothTypeFlagValue = "BluetoothTypeFlag";

        /// <summary>
        /// Returns the cached chip type when the registry value exists; otherwise probes the chip
        /// once and stores the result, so later starts skip the probe.
        /// </summary>
        public static BluetoothTypes GetBluetoothType()
        {
            BluetoothTypes btType = BluetoothTypes.Unknow;
            RegistryKey rk = null;
            try
            {
                // The key is opened writable because the probe result may be written back below.
                rk = Registry.CurrentUser.OpenSubKey(BluetoothTypeFlag, true);

                if (rk == null)
                {
                    rk = Registry.CurrentUser.CreateSubKey(BluetoothTypeFlag);
                }
                else
                {
                    if (rk.GetValue(BluetoothTypeFlagValue) != null)
                    {
                        // The stored DWord is cast straight to BluetoothTypes, so the 1 or 2
                        // written below comes back as whichever member carries that number. The
                        // finally block still closes the key on this early return.
                        btType = (BluetoothTypes)rk.GetValue(BluetoothTypeFlagValue);
                        return btType;
                    }
                }
                // A return of 1359 from switching the radio to DUT mode is taken as the BLE chip
                // and stored as 1; any other return is stored as 2 for the standard chip.
                if (ALVENEX.Wlan.BT.Lrd.BT.BthSetMode(RadioMode.DUT_MODE) == 1359)
                {
                    //Bluetooth low energy chip.
                    rk.SetValue(BluetoothTypeFlagValue, 1, RegistryValueKind.DWord);
                    btType = BluetoothTypes.BLE;
                }
                else
                {
                    //Standard Bluetooth chip.
                    rk.SetValue(BluetoothTypeFlagValue, 2, RegistryValueKind.DWord);
                    btType = BluetoothTypes.LairdBT;
                }
            }
            catch (Exception ex)
            {
                // On any error Unknow is returned, and the next call repeats the lookup.
                SelreFen.IO.Log.LogHelper.WriteInfo(typeof(CommClients), "GetBluetoothType(): " + ex.Message);
                return BluetoothTypes.Unknow;
            }
            finally
            {
                if (rk != null)
                {
                    rk.Close();
                }
            }
            return btType;
        }

        /// <summary>
        /// Initializes the bluetooth module
        /// </summary>
        /// <param name="enabled">True to enabled the bluetooth module;otherwise,false.</param>
        /// <param name="btType">The type of the bluetooth chip.</param>
        public static void InitializeBluetooth(bool enabled, BluetoothTypes btType)
        {
            bool success;
            // For a BLE chip, the system Bluetooth service is stopped and the Bluetooth GPIO
            // enabled whether enabled is true or false; only the module and receive-handler calls
            // get the flag. Unknow matches neither branch, so nothing is done for it.
            if (btType == BluetoothTypes.BLE)
            {
                success = SystemServices.StopBluetoothService();
                success = MemRawUtil.EnableBluetootGPIO(true);
                BLE.InitializeBLEModule(enabled);
                InitializeBLESlave(enabled);
            }
            else if (btType == BluetoothTypes.LairdBT)
            {
                // For the standard chip, the socket server is started and the radio is opened or
                // closed to match the saved profile; disabling only closes it.
                if (enabled)
                {
                    BT.Entity.BSSInitialize();
                    InitializeBluetoothSocket();
                    if (ALVENEX.Core.Configs.Settings.BTSettingProfile.IsOpened)
                        BT.Entity.Open();
                    else
                        BT.Entity.Close();
                }
                else
                {
                    BT.Entity.Close();
                }
            }
        }



        #endregion
        #region init wired local comm


        /// <summary>
        /// Enabling attaches the handler and opens the USB client, logging any failure. Disabling
        /// detaches and closes without a try block, so its exceptions reach the caller.
        /// </summary>
        public static void InitializeUsbClient(bool enabled)
        {
            if (enabled)
            {
                try
                {
                    SelreFen.IO.Log.LogHelper.WriteInfo(typeof(CommClients), "Local: Initialize SerialClient");

                    // Unlike the COM10 client, nothing is removed before adding, so each enabling
                    // call adds one more handler.
                    iUsbClient.Entity.OnUsbCommandReceived += new iUsbClient.OnUsbCommandReceivedEventHandler(iUsbClient_OnCommandReceived);

                    iUsbClient.Entity.Open();
                }
                catch (Exception ex)
                {
                    SelreFen.IO.Log.LogHelper.WriteInfo(typeof(CommClients), ex.Message);
                    SelreFen.IO.Log.LogHelper.WriteInfo(typeof(CommClients), ex.StackTrace);
                }
            }
            else
            {
                iUsbClient.Entity.OnUsbCommandReceived -= new iUsbClient.OnUsbCommandReceivedEventHandler(iUsbClient_OnCommandReceived);
                iUsbClient.Entity.Close();
            }

        }
        /// <summary>
        /// Each USB command is queued with the USB client as its source.
        /// </summary>
        private static void iUsbClient_OnCommandReceived(byte[] buffer)
        {
            SelreFen.Protocols.SCPI.ScpiListener.Entity.WriteToCommandBuffer(buffer, iUsbClient.Entity);
        }






        /// <summary>
        /// Starts a UDP listener and a TCP server, both on port 8000. Each one forwards received
        /// buffers together with the connection they came from.
        /// </summary>
        private static void InitializeNetSocket()
        {
            SelreFen.IO.Log.LogHelper.WriteInfo(typeof(CommClients), "Local: Initialize NetSocket");
            IEthernetUdpSocket udpServer = null;
            udpServer = new IEthernetUdpSocket(8000);
            udpServer.OnUdpCommandReceived += new IEthernetUdpSocket.OnUdpCommandReceivedEventHandler(iUdpServer_OnUdpCommandReceived);
            udpServer.Start();

            ////tcp
            IEthernetTcpServer tcpServer = null;
            tcpServer = new IEthernetTcpServer(8000);
            tcpServer.OnTcpServerReceived += new IEthernetTcpServer.OnTcpServerReceivedEventHandler(iTcpServer_OnTcpServerReceived);
            tcpServer.Start();

        }

        /// <summary>
        /// TCP, UDP and Bluetooth input all end in the same SCPI command buffer; the client
        /// argument tells the listener which connection sent the bytes.
        /// </summary>
        private static void iTcpServer_OnTcpServerReceived(byte[] buffer, SelreFen.Comm.Core.IClient socket)
        {
            SelreFen.Protocols.SCPI.ScpiListener.Entity.WriteToCommandBuffer(buffer, socket);
        }

        private static void iUdpServer_OnUdpCommandReceived(byte[] buffer, SelreFen.Comm.Core.IClient socket)
        {
            SelreFen.Protocols.SCPI.ScpiListener.Entity.WriteToCommandBuffer(buffer, socket);
        }


        /// <summary>
        /// Called from InitializeBluetooth only for the standard chip and only when Bluetooth is
        /// enabled.
        /// </summary>
        private static void InitializeBluetoothSocket()
        {
            SelreFen.IO.Log.LogHelper.WriteInfo(typeof(CommClients), "Local: Initialize BluetoothSocket");
            IBluetoothServer btServer = null;
            btServer = new IBluetoothServer();
            btServer.OnBtServerReceived += new IBluetoothServer.OnBtServerReceivedEventHandler(iBluetoothServer_OnBtServerReceived);
            btServer.Start();
        }

        private static void iBluetoothServer_OnBtServerReceived(byte[] buffer, SelreFen.Comm.Core.IClient socket)
        {
            SelreFen.Protocols.SCPI.ScpiListener.Entity.WriteToCommandBuffer(buffer, socket);
        }


        #endregion



        /// <summary>
        /// Closes the fixed serial port and the USB client. The two disable calls then detach the
        /// received-command handlers and close USB and COM10.
        /// </summary>
        public static void ExitThread()
        {
            iSerialClient.Entity.Close();
            if (iUsbClient.Entity.IsOpen)
                iUsbClient.Entity.Close();

            InitializeUsbClient(false);
            InitializeUSB_COM10Client(false);
        }




        #endregion

        /// <summary>
        /// Enabling only attaches the receive handler, removing it first so it is not doubled.
        /// Disabling detaches it and closes the module without catching errors.
        /// </summary>
        public static void InitializeBLESlave(bool enabled)
        {
            if (enabled)
            {
                try
                {
                    SelreFen.IO.Log.LogHelper.WriteInfo(typeof(CommClients), "Local: Initialize BLE module");

                    BLE.Entity.OnReceivedDataChangedEvent -= new ReceivedDataChangedEventHandler(iBLESlave_OnCommandReceived);
                    BLE.Entity.OnReceivedDataChangedEvent += new ReceivedDataChangedEventHandler(iBLESlave_OnCommandReceived);
                }
                catch (Exception ex)
                {
                    SelreFen.IO.Log.LogHelper.WriteInfo(typeof(CommClients), ex.Message);
                    SelreFen.IO.Log.LogHelper.WriteInfo(typeof(CommClients), ex.StackTrace);
                }
            }
            else
            {
                BLE.Entity.OnReceivedDataChangedEvent -= new ReceivedDataChangedEventHandler(iBLESlave_OnCommandReceived);
                BLE.Entity.CloseModule();
            }
        }

        /// <summary>
        /// BLE delivers text, so the message is encoded as UTF-8 bytes before it is queued with the
        /// BLE entity as its source.
        /// </summary>
        private static void iBLESlave_OnCommandReceived(string message)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(message);
            SelreFen.Protocols.SCPI.ScpiListener.Entity.WriteToCommandBuffer(buffer, BLE.Entity);
        }
    }


    /// <summary>
    /// Lazily created instance bound to the adapter named BTPAN1.
    /// </summary>
    public class BluetoothAdapter : SelreFen.OS.Net.EthernetClass
    {
        public static BluetoothAdapter Entity
        {
            get
            {
                if (entity == null)
                    entity = new BluetoothAdapter();
                return entity;
            }
        }

        public BluetoothAdapter() : base("BTPAN1")
        {
        }

        private static BluetoothAdapter entity = null;
    }
    /// <summary>
    /// A SerialPort that also serves as a command client. The constructor hooks DataReceived, so
    /// incoming bytes are split into commands and raised through OnSerialCommandReceived, and Send
    /// replies with the learned terminator appended.
    /// </summary>
    public class iSerialClient : SerialPort, SelreFen.Comm.Core.IClient
    {
        #region Events


        public event OnSerialCommandReceivedEventHandler OnSerialCommandReceived;
        #endregion

        #region Fields


        private static iSerialClient _entity = null;
        private static object syncObject = new object();
        /// <summary>
        /// Replaced by the receive path with the CR, LF or NUL sequence that ended the last
        /// command; Send appends it, and it starts as CR.
        /// </summary>
        string terminator = "\r";
        /// <summary>
        /// Holds the bytes of the command being assembled and persists between DataReceived events,
        /// so a command that arrives in pieces is joined.
        /// </summary>
        List<byte> buffer = new List<byte>();
        #endregion


        #region  Delegates


        public delegate void OnSerialCommandReceivedEventHandler(byte[] buffer);

        #endregion



        #region Constructors


        protected iSerialClient(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
            : base(portName, baudRate, parity, dataBits, stopBits)
        {
            this.DataReceived += new SerialDataReceivedEventHandler(iSerialClient_DataReceived);
        }

        #endregion


        #region Properties


        public string Terminator
        {
            get { return terminator; }
            set { terminator = value; }
        }

        /// <summary>
        /// A double-checked lock creates the one instance on COM5 at 9600 baud with 8 data bits, no
        /// parity and one stop bit, plus a 5000 ms write timeout.
        /// </summary>
        public static iSerialClient Entity
        {
            get
            {
                if (_entity == null)
                {
                    lock (syncObject)
                    {
                        if (_entity == null) _entity = new iSerialClient("COM5", 9600, Parity.None, 8, StopBits.One);

                        _entity.WriteTimeout = 5000;
                    }
                }
                return _entity;
            }
        }

        #endregion


        #region Public Methods


        public void Open()
        {
            base.Open();
            SerialDataReceivedPump.Start(this);
        }


        public void Close()
        {
            base.Close();
        }


        /// <summary>
        /// Writes nothing while the port is closed and discards write errors, so callers get no
        /// sign of failure.
        /// </summary>
        public void Send(string message)
        {
            try
            {
                if (this.IsOpen)
                {
                    this.Write(string.Format("{0}{1}", message, this.Terminator));
                }
            }
            catch
            {
            }
        }

        public void Send(byte[] bytes)
        {
            try
            {
                if (this.IsOpen)
                {
                    this.Write(bytes, 0, bytes.Length);
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Synchronous request and response. It holds the instance lock, which the receive path
        /// also takes before raising a command, and sets Blocked so the receive handler leaves
        /// incoming bytes for this loop to read.
        /// </summary>
        public string SendCommand(string command, string breakFlag, int emptyOutCount)
        {
            try
            {
                lock (this)
                {
                    if (!this.IsOpen) return string.Empty;
                    Blocked = true;
                    string returnMessage = string.Empty;
                    this.DiscardInBuffer();

                    this.Write(string.Format("{0}", command));

                    // j counts consecutive empty 20 ms polls, and any text received resets it.
                    // With emptyOutCount 5, about 100 ms of silence ends the wait. An empty
                    // breakFlag matches at index 0, so the loop ends after the first poll.
                    int j = 0;
                    while (true)
                    {
                        SelreFen.OS.OSThread.Sleep(20);
                        string temp = this.ReadExisting();
                        if (temp == string.Empty)
                        {
                            if (++j >= emptyOutCount) break;
                        }
                        else
                        {
                            j = 0;
                            returnMessage += temp;
                        }

                        if (returnMessage.IndexOf(breakFlag) != -1)
                        {
                            break;
                        }
                    }
                    Blocked = false;
                    return returnMessage;
                }
            }
            catch
            {
                // Any error, including a null breakFlag, clears Blocked and returns an empty
                // string.
                Blocked = false;
                return string.Empty;
            }
        }

        /// <summary>
        /// Loopback check. The receive handler is detached so the echo is not taken as a command,
        /// the flag text is written, and after 10 ms the input must equal it exactly; a partial
        /// echo counts as failure.
        /// </summary>
        public bool IsSuccsssAutoTest()
        {
            try
            {
                bool success = false;

                this.DataReceived -= new SerialDataReceivedEventHandler(iSerialClient_DataReceived);


                string _testflag = "AUTOTESTING";
                this.DiscardInBuffer();
                this.DiscardOutBuffer();

                this.Write(_testflag);
                SelreFen.OS.OSThread.Sleep(10);
                string temp = this.ReadExisting();
                if (temp.Equals(_testflag))
                {
                    success = true;
                }

                this.DataReceived += new SerialDataReceivedEventHandler(iSerialClient_DataReceived);

                return success;
            }
            catch
            {
                // Removing and then adding leaves one handler, whether the failure came before or
                // after the earlier detach.
                this.DataReceived -= new SerialDataReceivedEventHandler(iSerialClient_DataReceived);
                this.DataReceived += new SerialDataReceivedEventHandler(iSerialClient_DataReceived);
                return false;
            }
        }

        #endregion


        #region Private Methods


        /// <summary>
        /// Set only inside SendCommand, for the length of its exchange.
        /// </summary>
        private bool blocked = false;
        public bool Blocked
        {
            get { return blocked; }
            private set { blocked = value; }
        }

        private void iSerialClient_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            SerialportEntry_DataReceived();
        }
        private void SerialportEntry_DataReceived()
        {
            // While SendCommand runs, bytes stay in the driver buffer for it to read.
            if (Blocked) return;

            while (this.BytesToRead > 0)
            {
                byte data = (byte)this.ReadByte();

                #region 原数据除SCPI小结尾的部分(去除无效字符)
                // CR, LF or NUL ends a command, and terminator bytes that arrive with an empty
                // buffer are skipped.
                if (data == 0x0A || data == 0x0D || data == 0x00)
                {
                    if (buffer.Count <= 0) continue;

                    // The first terminator byte becomes the reply terminator. After a 2 ms pause,
                    // a following terminator byte is appended to it, while any other byte starts
                    // the next command. For "*IDN?\r\n" the event gets "*IDN?" and the terminator
                    // becomes "\r\n".
                    terminator = ((char)data).ToString();

                    byte[] buf = buffer.ToArray();
                    buffer.Clear();
                    System.Threading.Thread.Sleep(2);
                    if (this.BytesToRead > 0)
                    {
                        byte nextData = (byte)this.ReadByte();
                        if (nextData == 0x0A || nextData == 0x0D || nextData == 0x00)
                        {
                            terminator += ((char)nextData).ToString();
                        }
                        else
                        {
                            buffer.Add(nextData);
                        }
                    }

                    // Raised under the lock that SendCommand holds, so dispatch waits until any
                    // running exchange has finished.
                    lock (this)
                    {
                        if (OnSerialCommandReceived != null)
                        {
                            OnSerialCommandReceived(buf);
                        }
                    }
                    continue;
                }
                buffer.Add(data);

                #endregion
            }
            return;
        }
        #endregion
    }

    /// <summary>
    /// Lazily created instance bound to the adapter named CPSW3G1.
    /// </summary>
    public class EthernetAdapter : SelreFen.OS.Net.EthernetClass
    {
        public static EthernetAdapter Entity
        {
            get
            {
                if (entity == null)
                    entity = new EthernetAdapter();
                return entity;
            }
        }

        public EthernetAdapter()
            : base("CPSW3G1")
        {
        }

        /// <summary>
        /// The MAC address as hex text, e.g. 00155D012345.
        /// </summary>
        public new string PhysicalAddress
        {
            // Hides the base property so callers get text instead of the address object.
            get { return base.PhysicalAddress.ToString(); }
        }

        private static EthernetAdapter entity = null;
    }
}
