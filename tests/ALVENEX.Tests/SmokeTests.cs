using Xunit;

namespace ALVENEX.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void SelreFenLoads()
        {
            Assert.Equal("SelreFen", typeof(SelreFen.MqttR.Client.MessageType).Assembly.GetName().Name);
        }
    }
}
