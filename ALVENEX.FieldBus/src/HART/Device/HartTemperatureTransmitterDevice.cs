using System.Collections.Generic;
using ALVENEX.FieldBus.HARTDD;
using ALVENEX.FieldBus.HARTDD.Device;
using ALVENEX.FieldBus.HARTDD.Parser.FDI.Device;
using SelreFen.Application.Core;

namespace ALVENEX.FieldBus.HART.Device
{
    /// <summary>
    /// A temperature transmitter. The trim mode and a fixed cold junction value are device
    /// specific; the device classes that have them override these members.
    /// </summary>
    public class HartTemperatureTransmitterDevice : HartDDDevice
    {
        /// <summary>Response code 64: command not implemented.</summary>
        protected static readonly HartError CommandNotImplemented = HartError.FromResponseCode(64);

        public HartTemperatureTransmitterDevice(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
        }

        /// <summary>Whether sensor 1 offers a fixed cold junction value; a plain transmitter has none.</summary>
        public virtual bool IsCJCFixedValueEnable01
        {
            get { return false; }
        }

        /// <summary>Whether sensor 2 offers a fixed cold junction value; a plain transmitter has none.</summary>
        public virtual bool IsCJCFixedValueEnable02
        {
            get { return false; }
        }

        /// <summary>Whether the device has a second sensor input; a plain transmitter has one input.</summary>
        public virtual bool IsSecondSensorEnable
        {
            get { return false; }
        }

        /// <summary>Whether a 2-wire lead offset can be set for sensor 1 and 2; a plain transmitter has none.</summary>
        public virtual bool IsSensor2WireOffsetEnabled01
        {
            get { return false; }
        }

        public virtual bool IsSensor2WireOffsetEnabled02
        {
            get { return false; }
        }

        /// <summary>The class of the sensor type set for input 1 and 2; undefined for a plain transmitter.</summary>
        public virtual SensorClass SensorClassType01
        {
            get { return SensorClass.Undefine; }
        }

        public virtual SensorClass SensorClassType02
        {
            get { return SensorClass.Undefine; }
        }

        /// <summary>
        /// The device's names of its setting values, by the byte the device uses (sensor types of input 1
        /// or 2, wirings, cold junction types and units, sensor units, sensor status); a plain transmitter
        /// names none, so its values show as numbers.
        /// </summary>
        public virtual Dictionary<byte, string> GetSensorNames(int sensor) { return new Dictionary<byte, string>(); }
        public virtual Dictionary<byte, string> GetWiresNames() { return new Dictionary<byte, string>(); }
        public virtual Dictionary<byte, string> Get2WireName() { return new Dictionary<byte, string>(); }
        public virtual Dictionary<byte, string> GetSensor02WiresNames() { return new Dictionary<byte, string>(); }
        public virtual Dictionary<byte, string> GetCJCTypeNames(int sensor) { return new Dictionary<byte, string>(); }
        public virtual Dictionary<byte, string> GetCJCUnitNames() { return new Dictionary<byte, string>(); }
        public virtual Dictionary<byte, string> GetSensorTCUnitNames() { return new Dictionary<byte, string>(); }
        public virtual Dictionary<byte, string> GetSensorRTDUnitNames() { return new Dictionary<byte, string>(); }
        public virtual Dictionary<byte, string> GetSensorResistanceUnitNames() { return new Dictionary<byte, string>(); }
        public virtual Dictionary<byte, string> GetSensorElectricUnitNames() { return new Dictionary<byte, string>(); }
        protected virtual Dictionary<byte, string> GetSensorStatusNames() { return new Dictionary<byte, string>(); }

        static string Name(Dictionary<byte, string> names, byte value)
        {
            string name;
            return names.TryGetValue(value, out name) ? name : value.ToString();
        }

        public string GetSensorName(int sensor, byte value) { return Name(GetSensorNames(sensor), value); }
        public string GetWiresName(byte value) { return Name(GetWiresNames(), value); }
        public string GetCJCTypeName(int sensor, byte value) { return Name(GetCJCTypeNames(sensor), value); }
        public string GetCJCUnitName(byte value) { return Name(GetCJCUnitNames(), value); }
        public string GetSensorStatusName(byte value) { return Name(GetSensorStatusNames(), value); }

        /// <summary>The name of a sensor unit, from whichever unit list holds it.</summary>
        public string GetSensorUnitName(byte value)
        {
            foreach (Dictionary<byte, string> names in new[] { GetSensorTCUnitNames(), GetSensorRTDUnitNames(), GetSensorResistanceUnitNames(), GetSensorElectricUnitNames() })
            {
                if (names.ContainsKey(value)) return names[value];
            }
            return value.ToString();
        }

        /// <summary>What the device tells of its trim range; a plain transmitter tells nothing.</summary>
        public virtual TrimInfoMode DeviceTrimInfoMode
        {
            get { return TrimInfoMode.No; }
        }

        /// <summary>The unit the device gives its sensor values in.</summary>
        public virtual Unit TargetTrimSensorSystemUnit
        {
            get { return TemperatureUnit.C; }
        }

        /// <summary>The unit the trim points are written in.</summary>
        public virtual Unit ConformTrimUnit
        {
            get { return TemperatureUnit.C; }
        }

        protected virtual HartError WriteSensorTrimMode(byte mode)
        {
            return CommandNotImplemented;
        }
    }
}
