using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Threading;
using SelreFen.Application.Core;
using SelreFen.IO.Log;
using SelreFen.Protocols.SCPI;

namespace ALVENEX.BTLE
{
    /// <summary>
    /// The BLE module on COM2 (BLESalve). OpenModule configures it with the AT commands of
    /// BLESettingProfile, reads its device information ("D") and version ("V") and puts it into
    /// MLDP mode, where every received line is a remote command (OnReceivedDataChangedEvent) and
    /// replies are sent back in packets of BLESettingProfile.PackSize bytes.
    /// </summary>
    public class BLE : SelreFen.Comm.Core.IClient
    {
        public static readonly BLE Entity = new BLE();

        public event ReceivedDataChangedEventHandler OnReceivedDataChangedEvent;

        private readonly BLESalve salve = new BLESalve("COM2", 115200, Parity.None, 8, StopBits.One);
        private readonly Dictionary<string, string> deviceInfo = new Dictionary<string, string>();
        private readonly StringBuilder received = new StringBuilder();
        private readonly object sync = new object();
        private WorkMode workMode = WorkMode.CMD;
        private readonly Timer liveDataTimer;

        private BLE()
        {
            // Each upload is the DATA:LIVe? answer, sent to the peer as the listener sends replies.
            liveDataTimer = new Timer(state => ScpiListener.Entity.WriteToCommandBuffer(Encoding.ASCII.GetBytes("DATA:LIVe?"), this));
            deviceInfo["BTA="] = string.Empty;
            deviceInfo["Name="] = string.Empty;
            salve.OnSerialDataReceivedEvent += new SerialDataReceivedHanlder(Salve_OnSerialDataReceivedEvent);
        }

        public static void InitializeBLEModule(bool enabled)
        {
            if (enabled && BLESettingProfile.Enabled)
                Entity.IsInitialize = Entity.OpenModule();
            else
                Entity.CloseModule();
        }

        public bool IsInitialize { get; private set; }

        public bool IsModuleOpened { get; private set; }

        /// <summary>
        /// The lines of the module's "D" dump by their key, each value the whole line (e.g.
        /// DeviceInfo["BTA="] is "BTA=001EC01A2B3C").
        /// </summary>
        public Dictionary<string, string> DeviceInfo
        {
            get { return deviceInfo; }
        }

        public string FwVersion { get; private set; } = string.Empty;

        public string HwVersion { get; private set; } = string.Empty;

        public bool LiveDataUpload { get; private set; }

        public bool OpenModule()
        {
            if (!salve.StartListen())
                return false;
            workMode = WorkMode.CMD;
            string[] settings = { BLESettingProfile.SR, BLESettingProfile.SE, BLESettingProfile.SS, BLESettingProfile.ST,
                BLESettingProfile.PS, BLESettingProfile.PC_1, BLESettingProfile.PC_2, BLESettingProfile.PC_3, BLESettingProfile.PC_4,
                BLESettingProfile.SUW_1, BLESettingProfile.SUW_2, BLESettingProfile.SUW_3, BLESettingProfile.SUW_4 };
            foreach (string setting in settings)
                SendCommand(setting);
            if (!string.IsNullOrEmpty(BLESettingProfile.SN))
                SendCommand(BLESettingProfile.SN);
            foreach (string line in SendCommand("D").Split('\r', '\n'))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                    deviceInfo[line.Substring(0, eq + 1)] = line.Trim();
            }
            string[] version = SendCommand("V").Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            FwVersion = version.Length > 0 ? version[0].Trim() : string.Empty;
            HwVersion = version.Length > 1 ? version[1].Trim() : string.Empty;
            IsModuleOpened = SendCommand("I").Length > 0;
            if (IsModuleOpened)
                workMode = WorkMode.MLDP;
            else
                salve.StopListen();
            return IsModuleOpened;
        }

        public bool CloseModule()
        {
            try
            {
                salve.StopListen();
            }
            catch (Exception ex)
            {
                LogHelper.WriteInfo(typeof(BLE), ex.Message);
            }
            IsModuleOpened = false;
            workMode = WorkMode.CMD;
            return true;
        }

        /// <summary>
        /// Forgets the module's bonded peers: factory reset of its connection data (level Part),
        /// of all its settings for the manufactory role.
        /// </summary>
        public void ClearRegistryInfo(Roles role)
        {
            FactoryResetLevel level = role == Roles.Manufactory ? FactoryResetLevel.All : FactoryResetLevel.Part;
            if (IsModuleOpened)
                SendCommand(level == FactoryResetLevel.All ? "SF,2" : "SF,1");
        }

        /// <summary>
        /// Starts or stops the periodic upload of live data, every interval milliseconds.
        /// </summary>
        public bool DataLiveUpLoadStatusChanged(bool status, int interval)
        {
            if (!IsModuleOpened)
                return false;
            BLESettingProfile.TimeIntervalLivedataMillisecond = interval;
            LiveDataUpload = status;
            liveDataTimer.Change(status ? interval : Timeout.Infinite, interval);
            return true;
        }

        /// <summary>
        /// Sends one AT command in command mode and returns what the module answered within
        /// 500 ms.
        /// </summary>
        private string SendCommand(string command)
        {
            lock (sync)
                received.Length = 0;
            salve.Write(Encoding.ASCII.GetBytes(command + "\r"));
            // The answer is taken once it has stopped growing for 200 ms, or after 3 s.
            int length = 0, quiet = 0;
            for (int waited = 0; waited < 3000 && (length == 0 || quiet < 200); waited += 50)
            {
                Thread.Sleep(50);
                int now;
                lock (sync)
                    now = received.Length;
                quiet = now == length ? quiet + 50 : 0;
                length = now;
            }
            lock (sync)
            {
                string answer = received.ToString();
                received.Length = 0;
                return answer;
            }
        }

        private void Salve_OnSerialDataReceivedEvent()
        {
            string text = salve.Client.ReadExisting();
            List<string> lines = new List<string>();
            lock (sync)
            {
                received.Append(text);
                if (workMode != WorkMode.MLDP)
                    return;
                string all = received.ToString();
                int end;
                while ((end = all.IndexOfAny(new char[] { '\r', '\n' })) >= 0)
                {
                    if (end > 0)
                        lines.Add(all.Substring(0, end));
                    all = all.Substring(end + 1);
                }
                received.Length = 0;
                received.Append(all);
            }
            foreach (string line in lines)
            {
                if (OnReceivedDataChangedEvent != null)
                    OnReceivedDataChangedEvent(line);
            }
        }

        public void Send(string message)
        {
            if (!string.IsNullOrEmpty(message))
                Send(Encoding.UTF8.GetBytes(message + "\r\n"));
        }

        /// <summary>
        /// Writes in packets of PackSize bytes, PackIntervalMillisecond apart, one message at a
        /// time (the live data upload writes from its timer, replies from the receiving thread).
        /// </summary>
        public void Send(byte[] bytes)
        {
            if (bytes == null || !IsModuleOpened)
                return;
            int size = Math.Max(1, BLESettingProfile.PackSize);
            lock (salve)
            {
                for (int offset = 0; offset < bytes.Length; offset += size)
                {
                    if (offset > 0)
                        Thread.Sleep(BLESettingProfile.PackIntervalMillisecond);
                    salve.Client.Write(bytes, offset, Math.Min(size, bytes.Length - offset));
                }
            }
        }
    }
}
