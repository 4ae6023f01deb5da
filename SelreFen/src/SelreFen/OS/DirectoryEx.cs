using System.IO;

namespace SelreFen.OS
{
    public static class DirectoryEx
    {
        /// <summary>
        /// Copies a folder with its sub folders, overwriting files of the same name; a missing
        /// source copies nothing.
        /// </summary>
        public static void Copy(string sourceDir, string targetDir)
        {
            if (!Directory.Exists(sourceDir)) return;
            Directory.CreateDirectory(targetDir);
            foreach (string file in Directory.GetFiles(sourceDir))
            {
                File.Copy(file, Path.Combine(targetDir, Path.GetFileName(file)), true);
            }
            foreach (string dir in Directory.GetDirectories(sourceDir))
            {
                Copy(dir, Path.Combine(targetDir, Path.GetFileName(dir)));
            }
        }
    }
}
