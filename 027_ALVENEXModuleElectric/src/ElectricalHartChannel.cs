using System;
using ALVENEX.FieldBus.HART;
using ALVENEX.FieldBus.HART.Device;
using ALVENEX.Module.Electric.Enums;
using SelreFen.OS.Async;

namespace ALVENEX.Module.Electric
{
    /// <summary>
    /// Channel A in HART mode: the board reads the loop current (mA) as the channel's PV, and the
    /// HART master on the board's modem line polls the transmitter on the loop and reads its tag,
    /// range and dynamic variables through AsyncHartWorker.
    /// </summary>
    public class ElectricalHartChannel : ElectricalChannel
    {
        const string HartPortName = "COM1";
        const byte LastPollingAddress = 15;

        internal ElectricalHartChannel(ElectricalChannelItem item, ChannelGroup isCHAGroup, string name, short unitId, double lrv, double urv, double lowerLimit, double upperLimit, int digits, int minDigits, int maxDigits, int deciamls)
            : base(item, isCHAGroup, name, unitId, lrv, urv, lowerLimit, upperLimit, digits, minDigits, maxDigits, deciamls)
        {
            HART = new Hart(HartPortName);
        }

        public Hart HART { get; private set; }

        /// <summary>While set, loading the channel does not start polling.</summary>
        public bool PollingDisaEnable { get; set; }

        public HartUniversalDevice ConnectedDevice { get; private set; }

        public bool IsHartConnected
        {
            get { return ConnectedDevice != null; }
        }

        public string DeviceTag { get; private set; }
        public byte RangeUnitCode { get; private set; }
        public float DeviceLRV { get; private set; }
        public float DeviceURV { get; private set; }
        public float LoopCurrent { get; private set; }
        public byte DevicePVUnitCode { get; private set; }
        public float DevicePV { get; private set; }

        public delegate void OnHartDeviceConnectedHandler(ElectricalHartChannel sender, HartUniversalDevice device, bool isConnected);
        public event OnHartDeviceConnectedHandler OnHartDeviceConnected;

        public void DeviceConnectedPublished(HartUniversalDevice device, bool isConnected)
        {
            ConnectedDevice = isConnected ? device : null;
            if (OnHartDeviceConnected != null)
                OnHartDeviceConnected(this, device, isConnected);
        }

        /// <summary>Polls one address with command 0; null when no device answers there.</summary>
        public HartUniversalDevice StartToPollDevice(byte pollingAddress)
        {
            return HART.Poll(pollingAddress);
        }

        /// <summary>
        /// Queues the polling of addresses 0 to 15 on the HART worker. The first device that answers
        /// is connected and then read.
        /// </summary>
        public void StartToPollDevice()
        {
            if (PollingDisaEnable) return;
            AsyncHartWorker.Entity.ClearListA();
            AsyncHartWorker.Entity.AddA(new XAsyncCall((byte)0, new XAsyncCallBack(PollCallBack), 3, null));
            AsyncHartWorker.Entity.Start();
        }

        void PollCallBack(XAsyncCall call, out XAsyncCallResult callResult)
        {
            callResult = XAsyncCallResult.Succeed;
            byte address = (byte)call.Param;
            HartUniversalDevice device = HART.Poll(address);
            call.RequiredToCall = false;
            if (device != null)
            {
                if (ConnectToHartDevice(device, true))
                    return;
            }
            // The next address is polled after this one, round and round until a device answers.
            AsyncHartWorker.Entity.AddA(new XAsyncCall((byte)(address >= LastPollingAddress ? 0 : address + 1), new XAsyncCallBack(PollCallBack), 3, null));
        }

        /// <summary>Reads the tag (13) and the range (15) of the device and makes it the connected one.</summary>
        public bool ConnectToHartDevice(HartUniversalDevice device, bool isStartToRead)
        {
            if (device == null) return false;
            try
            {
                DeviceTag = device.Tag;
                byte unit;
                float lrv, urv;
                if (!device.ReadRange(out unit, out lrv, out urv).IsNoError) return false;
                RangeUnitCode = unit;
                DeviceLRV = lrv;
                DeviceURV = urv;
            }
            catch (HartException)
            {
                return false;
            }
            DeviceConnectedPublished(device, true);
            if (isStartToRead) StartToReadHart(false);
            return true;
        }

        public void StartToReadHart()
        {
            StartToReadHart(true);
        }

        /// <summary>Queues the cyclic read of the connected device's dynamic variables (command 3).</summary>
        public void StartToReadHart(bool isClearList)
        {
            if (ConnectedDevice == null) return;
            if (isClearList) AsyncHartWorker.Entity.ClearListA();
            AsyncHartWorker.Entity.AddA(new XAsyncCall(ConnectedDevice, new XAsyncCallBack(ReadCallBack), 3, null));
            AsyncHartWorker.Entity.Start();
        }

        void ReadCallBack(XAsyncCall call, out XAsyncCallResult callResult)
        {
            HartUniversalDevice device = call.Param as HartUniversalDevice;
            float loopCurrent, pv;
            byte unit;
            if (device != ConnectedDevice || !device.ReadDynamicVariables(out loopCurrent, out unit, out pv).IsNoError)
            {
                callResult = XAsyncCallResult.Cancel;
                return;
            }
            LoopCurrent = loopCurrent;
            DevicePVUnitCode = unit;
            DevicePV = pv;
            callResult = XAsyncCallResult.Succeed;
        }

        public void StopToReadHart()
        {
            AsyncHartWorker.Entity.ClearListA();
        }

        /// <summary>Drops the queued polls and reads of this channel.</summary>
        public void ClearHartProcessItemEvents()
        {
            AsyncHartWorker.Entity.ClearListA();
        }
    }
}
