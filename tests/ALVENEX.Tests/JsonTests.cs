/*
 * Checks that the JSON converter fills private fields when it is given a field-name prefix,
 * ignores keys it cannot place, and leaves unset fields at their initial values.
 */
using System.IO;
using System.Text;
using Xunit;

namespace ALVENEX.Tests
{
    public class JsonTests
    {
        /// <summary>
        /// Only private fields with getters, so the values can only be filled by matching "_" plus
        /// each JSON key to a field name.
        /// </summary>
        private class Options
        {
            private bool _ShowResult = true;
            private bool _MatchFirmware = true;
            private string _AppName = "ALVENEX";

            public bool ShowResult { get { return _ShowResult; } }
            public bool MatchFirmware { get { return _MatchFirmware; } }
            public string AppName { get { return _AppName; } }
        }

        [Fact]
        public void DeserializesPrefixedFieldsKeepingDefaults()
        {
            byte[] json = Encoding.UTF8.GetBytes("{ \"ShowResult\": false, \"AppName\": \"X\", \"Unknown\": 1 }");
            // "Unknown" has no field and must not throw; MatchFirmware is absent and must keep its
            // initial true.
            Options options = SelreFen.JSON.Converter.Deserialize<Options>(new MemoryStream(json), "_");
            Assert.False(options.ShowResult);
            Assert.Equal("X", options.AppName);
            Assert.True(options.MatchFirmware);
        }
    }
}
