using ALVENEX.FieldBus.HARTDD;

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

        protected virtual HartError WriteSensorTrimMode(byte mode)
        {
            return CommandNotImplemented;
        }
    }
}
