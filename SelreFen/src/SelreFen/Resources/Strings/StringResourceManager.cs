// Language files: one UTF-8 text file per language in the root folder, named
// <language name>.txt, e.g. "en-US.txt" or "zh-CN.txt". Each line is
//     key=value
// The key runs up to the first '='; both sides are trimmed of spaces at their ends. Empty lines
// and lines starting with '#' are skipped. In a value, \n, \r, \t and \\ stand for a new line, a
// carriage return, a tab and a backslash; everything else (such as {0}) is taken as written.
// When a key appears twice the later line wins.
using System;
using System.IO;

namespace SelreFen.Resources.Strings
{
    /// <summary>
    /// Looks strings up in the current language's file under a root folder (format above).
    /// </summary>
    public class StringResourceManager
    {
        private readonly string rootPath;
        private StringResource currentStringResource;

        /// <summary>
        /// rootPath may be a plain folder or a "file:" URI such as an assembly's CodeBase gives.
        /// </summary>
        public StringResourceManager(string rootPath)
        {
            if (rootPath.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                rootPath = new Uri(rootPath).LocalPath;
            this.rootPath = rootPath;
        }

        /// <summary>
        /// The language loaded by SetCurrentLanguage, or null before one is loaded.
        /// </summary>
        public StringResource CurrentStringResource
        {
            get { return currentStringResource; }
        }

        /// <summary>
        /// Loads the language's file and makes it current; with no such file the current
        /// language stays.
        /// </summary>
        public void SetCurrentLanguage(string langName)
        {
            StringResource resource = LoadStringResourceInfo(langName);
            if (resource != null)
                currentStringResource = resource;
        }

        /// <summary>
        /// The language's file as read, without making it current; null when there is none.
        /// </summary>
        public StringResource LoadStringResourceInfo(string langName)
        {
            string file = Path.Combine(rootPath, langName + ".txt");
            if (string.IsNullOrEmpty(langName) || !System.IO.File.Exists(file))
                return null;
            return new StringResource(langName, System.IO.File.ReadAllLines(file, System.Text.Encoding.UTF8));
        }

        /// <summary>
        /// The current language's text for name; name itself when no language is loaded or the
        /// key is missing, so the gap shows on screen.
        /// </summary>
        public string GetString(string name)
        {
            string value;
            if (currentStringResource != null && currentStringResource.TryGetString(name, out value))
                return value;
            return name;
        }
    }
}
