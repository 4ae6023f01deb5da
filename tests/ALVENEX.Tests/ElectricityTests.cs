using ALVENEX.FieldBus.HART;
using ALVENEX.FieldBus.HART.Device;
using Xunit;

namespace ALVENEX.Tests
{
    public class ElectricityTests
    {
        [Fact]
        public void HartFrameRoundTripsAndRejectsCorruption()
        {
            HartFrame request = HartFrame.Request(new byte[] { 0x11, 0x2A, 0x00, 0x01, 0x02 }, 13, null);
            byte[] bytes = request.ToBytes(5);
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x82, 0x91, 0x2A, 0x00, 0x01, 0x02, 13, 0, 0x82 ^ 0x91 ^ 0x2A ^ 0x01 ^ 0x02 ^ 13 }, bytes);

            HartFrame reply = HartFrame.Response(request, 0, 0x40, HartFrame.PackAscii("TT-101", 6));
            byte[] replyBytes = reply.ToBytes(2);
            HartFrame parsed;
            Assert.Equal(replyBytes.Length, HartFrame.TryParse(replyBytes, replyBytes.Length, out parsed));
            Assert.True(parsed.IsResponse && parsed.IsLongAddress);
            Assert.Equal(0x40, parsed.DeviceStatus);
            Assert.Equal("TT-101", HartFrame.UnpackAscii(parsed.Payload, 0, 6));
            Assert.Equal(0, HartFrame.TryParse(replyBytes, replyBytes.Length - 1, out parsed));

            replyBytes[12] ^= 0x04;
            Assert.Equal(-1, HartFrame.TryParse(replyBytes, replyBytes.Length, out parsed));
        }
    }
}
