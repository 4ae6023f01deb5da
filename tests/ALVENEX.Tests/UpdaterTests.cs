/*
 * Checks that UpdateHelper.UpdateProfiles writes an option into an ini file that does not exist
 * yet only when OverWrite is set. The option for a.ini creates it with K=1. The option for b.ini
 * has no OverWrite, so the file is never created.
 */
using System.IO;
using System.Text;
using App.Updater;
using SelreFen.IO.Profile;
using Xunit;

namespace ALVENEX.Tests
{
    public class UpdaterTests
    {
        [Fact]
        public void UpdateIniProfileOptionsWriteOnlyWhereProfileExistsOrOverWrite()
        {
            string dir = Path.Combine(Path.GetTempPath(), "UpdaterTests" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string written = Path.Combine(dir, "a.ini"), skipped = Path.Combine(dir, "b.ini");
            string ini = "{ \"ProfileOptions\": ["
                + "{ \"Path\": \"" + written + "\", \"Section\": \"General\", \"Key\": \"K\", \"Value\": \"1\", \"OverWrite\": true },"
                + "{ \"Path\": \"" + skipped + "\", \"Section\": \"General\", \"Key\": \"K\", \"Value\": \"2\" } ] }";
            // The options are deserialized from an in-memory JSON string, so the paths are built
            // from the per-run temp folder.
            UpdateOptions options = SelreFen.JSON.Converter.Deserialize<UpdateOptions>(new MemoryStream(Encoding.UTF8.GetBytes(ini)), "_");

            UpdateHelper.UpdateProfiles(dir, options);

            Assert.Equal("1", new iProfile(written).GetValue("General", "K"));
            Assert.False(File.Exists(skipped));
            // The folder name has a new Guid each run, so leftovers from other runs never collide.
            Directory.Delete(dir, true);
        }
    }
}
