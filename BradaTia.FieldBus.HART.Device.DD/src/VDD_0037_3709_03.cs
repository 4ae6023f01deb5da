using ALVENEX.FieldBus.HART;
using ALVENEX.FieldBus.HART.Device;

namespace BradaTia.FieldBus.HART.Device.DD
{
    /// <summary>
    /// The temperature transmitter of device type 0x0037, revision 03; the earlier revisions
    /// derive from it.
    /// </summary>
    public class VDD_0037_3709_03 : HartTemperatureTransmitterDevice
    {
        public VDD_0037_3709_03(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
        }
    }
}
