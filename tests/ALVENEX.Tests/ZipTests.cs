/*
 * Builds a password-protected zip package with two entries, each holding its own name as content,
 * and then checks ZipHelper.Extract. A wrong password returns false. The right one extracts every
 * entry. A folder filter extracts only the entries under that folder and keeps their relative
 * path. Each test instance gets its own temp folder, which Dispose removes.
 */
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using SelreFen.IO.Zip;
using Xunit;

namespace ALVENEX.Tests
{
    public class ZipTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "zip-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ExtractsPasswordProtectedPackage()
        {
            Directory.CreateDirectory(folder);
            string package = Path.Combine(folder, "pack.PCBUPDATE");
            // Disposing the stream at the end of the using block finishes the archive before any
            // extraction is attempted.
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(package)))
            {
                zip.Password = "secret";
                foreach (string name in new[] { "Update.ini", "app.ddlibraryupdater/lib/dd.bin" })
                {
                    zip.PutNextEntry(new ZipEntry(name));
                    byte[] data = Encoding.ASCII.GetBytes(name);
                    zip.Write(data, 0, data.Length);
                }
            }

            ZipHelper helper = new ZipHelper();
            Assert.False(helper.Extract(package, "wrong", Path.Combine(folder, "bad")));
            Assert.True(helper.Extract(package, "secret", Path.Combine(folder, "all")));
            Assert.Equal("Update.ini", File.ReadAllText(Path.Combine(folder, "all", "Update.ini")));
            // The filter is written with backslashes and separators on both ends, yet it matches
            // the entry stored with forward slashes.
            Assert.True(helper.Extract(package, "secret", Path.Combine(folder, "dd"), @"\app.ddlibraryupdater\"));
            // The matched entry keeps its full path, including the app.ddlibraryupdater folder,
            // under the target directory.
            Assert.True(File.Exists(Path.Combine(folder, "dd", "app.ddlibraryupdater", "lib", "dd.bin")));
            Assert.False(File.Exists(Path.Combine(folder, "dd", "Update.ini")));
        }
    }
}
