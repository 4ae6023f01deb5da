/*
 * Checks the profile store: writing sections and keys and reading them back through a second
 * instance, parsing name=value launch arguments, and saving or loading the properties of an object
 * marked with attributes. Each test instance gets its own temporary folder, and xUnit's call to
 * Dispose after each test deletes it.
 */
using System;
using System.IO;
using SelreFen.IO.Profile;
using Xunit;

namespace ALVENEX.Tests
{
    public class ProfileTests : IDisposable
    {
        /// <summary>
        /// Unique per instance because xUnit builds a new object for every test.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "iprofile-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        [Fact]
        public void WritesReadsBackAndFallsBackToDefaults()
        {
            string file = Path.Combine(folder, "Config", "SystemSettings.config");
            // The file and its Config folder do not exist yet, so GetValue returns the given
            // default "220".
            iProfile profile = new iProfile(file);
            Assert.Equal("220", profile.GetValue("PowerGrid", "PowerVoltage", "220"));

            // The int and bool values are written as text; the second instance below reads them
            // back from the file.
            Assert.True(profile.SetValue("PowerGrid", "PowerVoltage", 110));
            Assert.True(profile.SetValue("General", "TouchBeep", false));
            Assert.True(profile.SetValue("PowerGrid", "PowerFrequency", 50));

            iProfile other = new iProfile(file);
            // Section and key names are matched without regard to case.
            Assert.Equal("110", other.GetValue("powergrid", "POWERVOLTAGE", "220"));
            // false is stored in a form that bool.Parse accepts.
            Assert.False(bool.Parse(other.GetValue("General", "TouchBeep", "true")));
            // The two-argument GetValue gives an empty string for a key that is missing.
            Assert.Equal(string.Empty, other.GetValue("General", "Missing"));

            other.DeleteKey("PowerGrid", "PowerVoltage");
            other.DeleteSections("General");
            // profile is expected to see the deletions made through other, so it must read the
            // file again rather than reuse earlier values.
            Assert.Equal("220", profile.GetValue("PowerGrid", "PowerVoltage", "220"));
            Assert.Equal("true", profile.GetValue("General", "TouchBeep", "true"));
            // The key that was not deleted survives the key and section deletions.
            Assert.Equal("50", profile.GetValue("PowerGrid", "PowerFrequency", "60"));
        }

        [Fact]
        public void GetValueFromReadsLaunchArguments()
        {
            // A quoted list of name=value pairs separated by semicolons. Names match without
            // regard to case, only the first '=' splits a pair (Key=a=b gives a=b), and a missing
            // name gives an empty string.
            string args = "\"ServicePath=\\Temp\\Update;ShowResult=False;Key=a=b\"";
            Assert.Equal("\\Temp\\Update", iProfile.GetValueFrom(args, "servicepath"));
            Assert.Equal("False", iProfile.GetValueFrom(args, "ShowResult"));
            Assert.Equal("a=b", iProfile.GetValueFrom(args, "Key"));
            Assert.Equal(string.Empty, iProfile.GetValueFrom(args, "NeedComfirm"));
        }

        /// <summary>
        /// Only properties with iProfileKey are saved. Key = "SensorName" replaces the property
        /// name, and a protected property with a private setter is saved too.
        /// </summary>
        [iProfileContract]
        private class Channel
        {
            [iProfileKey]
            public DayOfWeek Wire { get; set; }

            [iProfileKey(Key = "SensorName")]
            protected string SensorNameInProfile { get; private set; }

            [iProfileKey]
            public float Overproof { get; set; }

            public string Name
            {
                get { return SensorNameInProfile; }
                set { SensorNameInProfile = value; }
            }
        }

        [Fact]
        public void SavesAndLoadsMarkedProperties()
        {
            string file = Path.Combine(folder, "Electricity_A.config");
            Channel saved = new Channel { Wire = DayOfWeek.Friday, Name = "PT100", Overproof = 0.05f };
            // Save writes the marked properties; Load below fills them into a new object.
            iProfile.Save(file, saved);

            Channel loaded = new Channel();
            iProfile.Load(file, loaded);
            Assert.Equal(DayOfWeek.Friday, loaded.Wire);
            Assert.Equal("PT100", loaded.Name);
            Assert.Equal(0.05f, loaded.Overproof);
            // The section is named after the class and the key after the Key given in the
            // attribute.
            Assert.Equal("PT100", new iProfile(file).GetValue("Channel", "SensorName", null));
        }
    }
}
