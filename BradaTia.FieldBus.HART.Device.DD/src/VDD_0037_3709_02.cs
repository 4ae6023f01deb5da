/*
 * Extends VDD_0037_3709_03, replacing its sensor trim mode write with a no-op that reports
 * success.
 */
using ALVENEX.FieldBus.HART;
using ALVENEX.FieldBus.HART.Device;

namespace BradaTia.FieldBus.HART.Device.DD
{
  public class VDD_0037_3709_02 : VDD_0037_3709_03
  {
    public VDD_0037_3709_02(ALVENEX.FieldBus.HART.Hart hart, UniqueIdentifier uniqIdentifier)
      : base(hart, uniqIdentifier)
    {
    }

    protected override HartError WriteSensorTrimMode(byte mode)
    {
      // The mode argument is ignored.
      return HartError.NoError;
    }
  }
}
