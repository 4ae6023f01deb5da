using ALVENEX.FieldBus.HARTDD;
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
