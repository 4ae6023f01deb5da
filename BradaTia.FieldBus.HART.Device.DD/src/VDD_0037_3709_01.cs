/*
 * Extends VDD_0037_3709_02 unchanged, except that IsCJCFixedValueEnable01 always reports the
 * option as off.
 */
using ALVENEX.FieldBus.HART;
using ALVENEX.FieldBus.HART.Device;

namespace BradaTia.FieldBus.HART.Device.DD
{
  public class VDD_0037_3709_01 : VDD_0037_3709_02
  {
    public VDD_0037_3709_01(ALVENEX.FieldBus.HART.Hart hart, UniqueIdentifier uniqIdentifier)
      : base(hart, uniqIdentifier)
    {
    }

    public override bool IsCJCFixedValueEnable01
    {
      get
      {
        // Constant false; the base implementation is never consulted.
        return false;
      }
    }
  }
}
