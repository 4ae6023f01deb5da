using System;
using ALVENEX.FieldBus.HART;
using ALVENEX.FieldBus.HART.Device;
using ALVENEX.FieldBus.HARTDD;
using ALVENEX.FieldBus.HARTDD.Parser.Common;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Resources;
using SelreFen.Application.Core;
using SelreFen.OS.Async;

namespace ALVENEX.Module.Electric
{
    /// <summary>
    /// Channel A in HART mode: the board measures the loop current, and the HART master on the board's
    /// modem line (COM1) polls the transmitter on the loop, connects to it and reads the chosen device
    /// variable through AsyncHartWorker. The channel's PV is that variable while a device is connected,
    /// else the loop current.
    /// </summary>
    public class ElectricalHartChannel : ElectricalChannel
    {
        const string HartPortName = "COM1";
        const byte LastPollingAddress = 15;

        private HartProcessItem proccessItem = HartProcessItem.PV;
        private double devicePV = double.NaN;
        private Unit deviceUnit = null;
        private byte supplyMode = 0;

        internal ElectricalHartChannel(ElectricalChannelItem item, ChannelGroup isCHAGroup, string name, short unitId, double lrv, double urv, double lowerLimit, double upperLimit, int digits, int minDigits, int maxDigits, int deciamls)
            : base(item, isCHAGroup, name, unitId, lrv, urv, lowerLimit, upperLimit, digits, minDigits, maxDigits, deciamls, string.Empty, ImagesManager.Ch_Hart, ImagesManager.Ch_Hart)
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

        /// <summary>Set once the range, units and transfer function of the connected device have been read.</summary>
        public bool IsHartProcessInfoInitialled { get; private set; }

        public HartProcessItem ProccessItem
        {
            get { return proccessItem; }
        }

        /// <summary>The loop current the board measures (mA).</summary>
        public double LoopCurrent { get; private set; }

        public int PvDecimal
        {
            get { return Decimals; }
        }

        /// <summary>The unit of the device's PV; null until it has been read.</summary>
        public Unit PVUnit
        {
            get { return ToUnit(ParamValue("PVUnit")); }
        }

        /// <summary>The transfer function of the device's output (0 linear, 1 square root).</summary>
        public byte TransferFunction
        {
            get { return (byte)Math.Max(0, ParamValue("TransferFunction")); }
        }

        /// <summary>0: the calibrator supplies the loop (24 V with its resistor); 1: an external supply.</summary>
        public byte SupplyMode
        {
            get { return supplyMode; }
            set
            {
                if (Electricity.Entity.SetSupply24VState(value == 0))
                    supplyMode = value;
            }
        }

        /// <summary>The device's range, e.g. "(0 ~ 100)℃"; the channel's own range text until it has been read.</summary>
        public string BaseRangeText
        {
            get
            {
                double lower, upper;
                Unit unit;
                if (!GetHartRange(out lower, out upper, out unit)) return RangeTextWithoutUnit;
                return string.Format("({0} ~ {1}){2}", lower, upper, unit == null ? string.Empty : unit.Name);
            }
        }

        public override Unit Unit
        {
            get { return IsShowingDeviceValue && deviceUnit != null ? deviceUnit : base.Unit; }
        }

        /// <summary>The channel's limits (-31 ~ 31) are the loop current's; a device variable has none here.</summary>
        public override double LowerLimit
        {
            get { return IsShowingDeviceValue ? double.MinValue : base.LowerLimit; }
        }

        public override double UpperLimit
        {
            get { return IsShowingDeviceValue ? double.MaxValue : base.UpperLimit; }
        }

        bool IsShowingDeviceValue
        {
            get { return IsHartConnected && proccessItem != HartProcessItem.LoopCurrent && !double.IsNaN(devicePV); }
        }

        /// <summary>The board's reading is the loop current; the PV is the device variable while one is read.</summary>
        public override bool SetProcessValues(params double[] processValues)
        {
            LoopCurrent = processValues.Length > 0 ? processValues[0] : double.NaN;
            if (IsShowingDeviceValue)
                return base.SetProcessValues(devicePV, devicePV, devicePV, devicePV);
            return base.SetProcessValues(processValues);
        }

        public bool SetProccessItem(string item)
        {
            HartProcessItem value;
            try
            {
                value = (HartProcessItem)Enum.Parse(typeof(HartProcessItem), item, true);
            }
            catch (ArgumentException)
            {
                return false;
            }
            return SetProccessItem(value);
        }

        /// <summary>Chooses the value the channel shows; a device variable needs a connected device.</summary>
        public bool SetProccessItem(HartProcessItem item)
        {
            if (item != HartProcessItem.LoopCurrent && !IsHartConnected) return false;
            proccessItem = item;
            devicePV = double.NaN;
            deviceUnit = null;
            if (IsHartConnected) StartToReadHart(true);
            return true;
        }

        /// <summary>The device's lower and upper range values and their unit; false until they have been read.</summary>
        public bool GetHartRange(out double lower, out double upper, out Unit unit)
        {
            double pv, extra;
            return GetHartRange(out lower, out upper, out pv, out extra, out unit);
        }

        /// <summary>Also gives the last PV read and the percent of range.</summary>
        public bool GetHartRange(out double lower, out double upper, out double pv, out double extraValue, out Unit unit)
        {
            lower = upper = pv = extraValue = double.NaN;
            unit = null;
            HartDDDevice device = HART.OnlineHartDDDevice;
            if (device == null) return false;
            Param lrv = device.FindParam("LRV");
            Param urv = device.FindParam("URV");
            if (!lrv.IsGood || !urv.IsGood) return false;
            lower = (float)((PropertyParam)lrv).Value;
            upper = (float)((PropertyParam)urv).Value;
            unit = ToUnit(ParamValue("RangeUnit"));
            Param pvParam = device.FindParam("PV");
            if (pvParam.IsGood) pv = (float)((PropertyParam)pvParam).Value;
            Param percent = device.FindParam("PercentOfRange");
            if (percent.IsGood) extraValue = (float)((PropertyParam)percent).Value;
            return true;
        }

        /// <summary>Polls one address with command 0; null when no device answers there.</summary>
        public HartUniversalDevice StartToPollDevice(byte pollingAddress)
        {
            return HART.Poll(pollingAddress);
        }

        /// <summary>
        /// Queues the polling of addresses 0 to 15 on the HART worker, round and round, until a device
        /// answers; that device is connected and then read.
        /// </summary>
        public void StartToPollDevice()
        {
            if (PollingDisaEnable) return;
            AsyncHartWorker.Entity.ClearListA();
            AsyncHartWorker.Entity.AddA(new XAsyncCall((byte)0, new XAsyncCallBack(PollCallBack), 1, null));
            AsyncHartWorker.Entity.Start();
        }

        /// <summary>Queues one poll of each address from start to end; the devices found are listed in HART.Devices.</summary>
        public void StartToPollDevice(byte start, byte end)
        {
            AsyncHartWorker.Entity.ClearListA();
            for (int address = start; address <= end; address++)
                AsyncHartWorker.Entity.AddA(new XAsyncCall((byte)address, new XAsyncCallBack(PollOnceCallBack), 1, null));
            AsyncHartWorker.Entity.Start();
        }

        void PollOnceCallBack(XAsyncCall call, out XAsyncCallResult callResult)
        {
            HART.Poll((byte)call.Param);
            callResult = XAsyncCallResult.Succeed;
        }

        void PollCallBack(XAsyncCall call, out XAsyncCallResult callResult)
        {
            callResult = XAsyncCallResult.Succeed;
            byte address = (byte)call.Param;
            HartUniversalDevice device = HART.Poll(address);
            if (device != null && ConnectToHartDevice(device, true))
                return;
            AsyncHartWorker.Entity.AddA(new XAsyncCall((byte)(address >= LastPollingAddress ? 0 : address + 1), new XAsyncCallBack(PollCallBack), 1, null));
        }

        /// <summary>
        /// Makes the device the connected one: reads its tag (13), then its range, units and transfer
        /// function; false when it does not answer.
        /// </summary>
        public bool ConnectToHartDevice(HartUniversalDevice device, bool isStartToRead)
        {
            if (device == null) return false;
            HartDDDevice ddDevice = device as HartDDDevice ?? new HartDDDevice(HART, device.IdentifierInfo);
            try
            {
                Param tag = ddDevice.FindParam("Tag");
                if (!ddDevice.SendCommand(tag.ReadCommand).IsNoError) return false;
            }
            catch (HartException)
            {
                return false;
            }
            HART.OnlineHartDDDevice = ddDevice;
            DeviceConnectedPublished(ddDevice, true);
            IsHartProcessInfoInitialled = false;
            ReadHartProcessInfo();
            if (isStartToRead) StartToReadHart(false);
            return true;
        }

        /// <summary>Queues the reading of the connected device's range, units and transfer function.</summary>
        public void StartToReadHartProcessInfo()
        {
            if (!IsHartConnected) return;
            AsyncHartWorker.Entity.AddA(new XAsyncCall(ConnectedDevice, new XAsyncCallBack(ProcessInfoCallBack), 1, null));
            AsyncHartWorker.Entity.Start();
        }

        void ProcessInfoCallBack(XAsyncCall call, out XAsyncCallResult callResult)
        {
            callResult = call.Param == ConnectedDevice && ReadHartProcessInfo() ? XAsyncCallResult.Succeed : XAsyncCallResult.Cancel;
        }

        bool ReadHartProcessInfo()
        {
            HartDDDevice device = HART.OnlineHartDDDevice;
            if (device == null) return false;
            try
            {
                if (!device.SendCommand(device.FindParam("URV").ReadCommand).IsNoError) return false;
                if (!device.SendCommand(device.FindParam("PV").ReadCommand).IsNoError) return false;
            }
            catch (HartException)
            {
                return false;
            }
            IsHartProcessInfoInitialled = true;
            return true;
        }

        public void StartToReadHart()
        {
            StartToReadHart(true);
        }

        /// <summary>Queues the cyclic read of the chosen device variable of the connected device.</summary>
        public void StartToReadHart(bool isClearList)
        {
            if (ConnectedDevice == null) return;
            if (isClearList) AsyncHartWorker.Entity.ClearListA();
            AsyncHartWorker.Entity.AddA(new XAsyncCall(ConnectedDevice, new XAsyncCallBack(ReadCallBack), -1, null));
            AsyncHartWorker.Entity.Start();
        }

        void ReadCallBack(XAsyncCall call, out XAsyncCallResult callResult)
        {
            callResult = XAsyncCallResult.Cancel;
            HartDDDevice device = call.Param as HartDDDevice;
            if (device == null || device != ConnectedDevice || proccessItem == HartProcessItem.LoopCurrent) return;
            Param value = device.FindParam(proccessItem.ToString());
            if (!device.SendCommand(value.ReadCommand).IsNoError || !value.IsGood) return;
            devicePV = (float)((PropertyParam)value).Value;
            string unitName = proccessItem == HartProcessItem.PVAO ? "mA" : proccessItem == HartProcessItem.PercentOfRange ? "%" : null;
            deviceUnit = unitName != null ? Units.GetUnitByName(unitName) : ToUnit(ParamValue(proccessItem + "Unit"));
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

        /// <summary>Makes the device the connected one, or with false forgets the connected device.</summary>
        public void DeviceConnectedPublished(HartUniversalDevice device, bool isConnected)
        {
            ConnectedDevice = isConnected ? device : null;
            if (!isConnected)
            {
                HART.OnlineHartDDDevice = null;
                IsHartProcessInfoInitialled = false;
                devicePV = double.NaN;
                deviceUnit = null;
            }
        }

        /// <summary>Writes the PV unit of the connected device (command 44); false when it is refused or not answered.</summary>
        public bool SetPVUnit(Unit unit)
        {
            return WriteParams(new[] { "PVUnit" }, new object[] { (byte)ToHartUnitCode(unit) });
        }

        /// <summary>Reads again the values the unit changes (range and PV) in the new unit.</summary>
        public bool RefreshParam(Unit unit)
        {
            HartDDDevice device = HART.OnlineHartDDDevice;
            if (device == null || ToHartUnitCode(unit) < 0) return false;
            return ReadHartProcessInfo();
        }

        /// <summary>Writes the range of the connected device in unit (command 35).</summary>
        public bool SetHartRange(double lower, double upper, Unit unit)
        {
            return WriteParams(new[] { "RangeUnit", "URV", "LRV" }, new object[] { (byte)ToHartUnitCode(unit), (float)upper, (float)lower });
        }

        /// <summary>Writes the transfer function of the connected device (command 47).</summary>
        public bool SetTransferFunction(ALVENEX.Documenting.TxFunctions.XferFunType functionType)
        {
            return WriteParams(new[] { "TransferFunction" }, new object[] { (byte)functionType });
        }

        /// <summary>
        /// Sends the write command of the named variables with the given values, then reads the range and PV back.
        /// </summary>
        bool WriteParams(string[] names, object[] values)
        {
            HartDDDevice device = HART.OnlineHartDDDevice;
            if (device == null || Array.IndexOf(values, (byte)255) >= 0) return false;
            try
            {
                Param first = device.FindParam(names[0]);
                Command command = first.WriteCommand;
                if (command == null) return false;
                for (int i = 0; i < names.Length; i++)
                {
                    Param original = device.FindParam(names[i]);
                    Param copy = original.Clone();
                    if (copy.SetValue(values[i]) == -1) return false;
                    command = command.WithRequestParam(original, copy);
                }
                if (!device.SendCommand(command, command.GetRequestData()).IsNoError) return false;
            }
            catch (HartException)
            {
                return false;
            }
            return ReadHartProcessInfo();
        }

        /// <summary>The HART unit code of a unit (the codes ToUnit knows); -1 for another unit.</summary>
        static int ToHartUnitCode(Unit unit)
        {
            for (int code = 0; code < 256; code++)
                if (unit != null && ToUnit(code) == unit) return code;
            return -1;
        }

        /// <summary>The numeric value of a variable of the connected device; -1 when it has not been read.</summary>
        int ParamValue(string name)
        {
            HartDDDevice device = HART.OnlineHartDDDevice;
            PropertyParam p = device == null ? null : device.FindParam(name) as PropertyParam;
            return p == null || !p.IsGood ? -1 : Convert.ToInt32(p.Value);
        }

        /// <summary>The unit of a HART unit code (common table); null for a code without one here.</summary>
        static Unit ToUnit(int hartUnitCode)
        {
            switch (hartUnitCode)
            {
                case 32: return TemperatureUnit.C;
                case 33: return TemperatureUnit.F;
                case 35: return TemperatureUnit.K;
                case 36: return ElectricUnit.mV;
                case 39: return ElectricUnit.mA;
                case 58: return ElectricUnit.V;
            }
            return null;
        }
    }
}
