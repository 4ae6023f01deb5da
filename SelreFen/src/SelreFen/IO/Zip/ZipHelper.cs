using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace SelreFen.IO.Zip
{
    /// <summary>
    /// Extracts password-protected zip packages (service packs, update packages) with SharpZipLib.
    /// </summary>
    public class ZipHelper
    {
        /// <summary>
        /// Extracts every entry of the package into targetPath (created when missing). Returns false
        /// when the package is missing, damaged or the password is wrong.
        /// </summary>
        public bool Extract(string zipFileName, string password, string targetPath)
        {
            return Extract(zipFileName, password, targetPath, null);
        }

        /// <summary>
        /// As Extract, but only the entries under the folder entryFolder of the package
        /// (e.g. @"\app.ddlibraryupdater\"), each to the same relative place under targetPath.
        /// </summary>
        public bool Extract(string zipFileName, string password, string targetPath, string entryFolder)
        {
            string folder = string.IsNullOrEmpty(entryFolder) ? string.Empty : entryFolder.Replace('\\', '/').Trim('/') + "/";
            try
            {
                using (ZipFile zip = new ZipFile(zipFileName))
                {
                    zip.Password = password;
                    foreach (ZipEntry entry in zip)
                    {
                        string name = entry.Name.Replace('\\', '/');
                        if (!name.StartsWith(folder, StringComparison.OrdinalIgnoreCase))
                            continue;
                        // An entry may not climb out of the target folder ("../x").
                        if (Array.IndexOf(name.Split('/'), "..") >= 0)
                            return false;
                        string path = Path.Combine(targetPath, name);
                        if (entry.IsDirectory)
                        {
                            Directory.CreateDirectory(path);
                            continue;
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        using (Stream input = zip.GetInputStream(entry))
                        using (FileStream output = System.IO.File.Create(path))
                        {
                            input.CopyTo(output);
                        }
                    }
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (ZipException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
