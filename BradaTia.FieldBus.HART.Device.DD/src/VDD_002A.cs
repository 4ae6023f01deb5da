/*
 * Specializes the pressure transmitter so that setting TrimRestore sends command 140 with one data
 * byte, and registers a reply parser for 140 that returns NoError for every frame.
 */
using ALVENEX.FieldBus.HART;
using ALVENEX.FieldBus.HART.Device;

namespace BradaTia.FieldBus.HART.Device.DD {
  public class VDD_002A : ALVENEX.FieldBus.HART.Device.HartPresureTransmitterDevice {
    public VDD_002A(Hart hart, ALVENEX.FieldBus.HART.Device.UniqueIdentifier uniqIdentifier)
      : base(hart, uniqIdentifier) {
      // Sensor Trim (140)
      base.SensorTrimCommandParsers[140] = new CommandParserHandler(Command140_Parser);
    }

    // (140) Sensor Trim
    public ALVENEX.FieldBus.HART.HartError Command140_Parser(HartFrame rcvFrame) {
      return HartError.NoError;
    }

    public override byte TrimRestore {
      set {
        HartError error;
        // The assigned value becomes the command's single data byte.
        byte[] paramtersBuffer = new byte[] { value };
        error = SendCommand(140, paramtersBuffer);
        // A returned error surfaces as a HartException thrown from the property setter.
        if (!HartError.IsNullOrNoError(error))
          throw new ALVENEX.FieldBus.HART.HartException(error);
      }
    }
  }
}
