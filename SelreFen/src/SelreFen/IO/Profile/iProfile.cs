using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace SelreFen.IO.Profile
{
    /// <summary>
    /// INI profile file: "[Section]" lines followed by "key=value" lines; lines starting with ';'
    /// or '#' are comments. Sections and keys match case-insensitively. Every call reads the file
    /// again and every change writes it back at once, so several instances on one file stay in
    /// step. Comments and line order are kept.
    /// </summary>
    public class iProfile
    {
        private static readonly object fileLock = new object();
        private readonly string fileName;

        public iProfile(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// Reads a value; defaultValue when the file, section or key is missing.
        /// </summary>
        public string GetValue(string section, string key, string defaultValue)
        {
            lock (fileLock)
            {
                List<string> lines = ReadLines();
                int index = FindKey(lines, section, key);
                if (index < 0)
                    return defaultValue;
                string line = lines[index];
                return line.Substring(line.IndexOf('=') + 1).Trim();
            }
        }

        public string GetValue(string section, string key)
        {
            return GetValue(section, key, string.Empty);
        }

        /// <summary>
        /// Writes a value (its text in the current culture), adding the section and key when
        /// missing. Returns false when the file cannot be written.
        /// </summary>
        public bool SetValue(string section, string key, object value)
        {
            string text = Convert.ToString(value);
            lock (fileLock)
            {
                List<string> lines = ReadLines();
                int index = FindKey(lines, section, key);
                if (index >= 0)
                {
                    lines[index] = key + "=" + text;
                }
                else
                {
                    int start = FindSection(lines, section);
                    if (start < 0)
                    {
                        if (lines.Count > 0 && lines[lines.Count - 1].Trim().Length > 0)
                            lines.Add(string.Empty);
                        lines.Add("[" + section + "]");
                        lines.Add(key + "=" + text);
                    }
                    else
                    {
                        // After the last non-blank line of the section.
                        int end = SectionEnd(lines, start);
                        while (end > start + 1 && lines[end - 1].Trim().Length == 0)
                            end--;
                        lines.Insert(end, key + "=" + text);
                    }
                }
                return WriteLines(lines);
            }
        }

        public bool DeleteKey(string section, string key)
        {
            lock (fileLock)
            {
                List<string> lines = ReadLines();
                int index = FindKey(lines, section, key);
                if (index < 0)
                    return false;
                lines.RemoveAt(index);
                return WriteLines(lines);
            }
        }

        /// <summary>
        /// Removes the sections named, with all their keys.
        /// </summary>
        public bool DeleteSections(params string[] sections)
        {
            lock (fileLock)
            {
                List<string> lines = ReadLines();
                foreach (string section in sections)
                {
                    int start = FindSection(lines, section);
                    if (start >= 0)
                        lines.RemoveRange(start, SectionEnd(lines, start) - start);
                }
                return WriteLines(lines);
            }
        }

        /// <summary>
        /// Reads "key=value" from a ';'-separated text such as launch arguments
        /// ("ServicePath=\Temp;ShowResult=False"). The first matching key wins, keys are trimmed and
        /// compared case-insensitively, later '=' signs stay in the value; a missing key gives "".
        /// </summary>
        public static string GetValueFrom(string text, string key)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            foreach (string part in text.Trim('"').Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0 && part.Substring(0, eq).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                    return part.Substring(eq + 1).Trim();
            }
            return string.Empty;
        }

        /// <summary>
        /// Writes every [iProfileKey] property of obj (public or not, inherited too) into the
        /// section named after obj's class.
        /// </summary>
        public static bool Save(string fileName, object obj)
        {
            iProfile profile = new iProfile(fileName);
            string section = obj.GetType().Name;
            bool ok = true;
            foreach (KeyValuePair<string, PropertyInfo> key in GetKeys(obj.GetType()))
            {
                object value = key.Value.GetValue(obj, null);
                string text = value is IFormattable ? ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture) : Convert.ToString(value);
                ok &= profile.SetValue(section, key.Key, text);
            }
            return ok;
        }

        /// <summary>
        /// Fills the [iProfileKey] properties of obj from the section named after obj's class; a
        /// property whose key is missing or unreadable keeps its value.
        /// </summary>
        public static bool Load(string fileName, object obj)
        {
            iProfile profile = new iProfile(fileName);
            string section = obj.GetType().Name;
            bool ok = true;
            foreach (KeyValuePair<string, PropertyInfo> key in GetKeys(obj.GetType()))
            {
                string text = profile.GetValue(section, key.Key, null);
                MethodInfo setter = key.Value.GetSetMethod(true);
                if (text == null || setter == null)
                    continue;
                Type type = key.Value.PropertyType;
                try
                {
                    object value = type.IsEnum ? Enum.Parse(type, text, true) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                    setter.Invoke(obj, new object[] { value });
                }
                catch (FormatException)
                {
                    ok = false;
                }
                catch (ArgumentException)
                {
                    ok = false;
                }
                catch (OverflowException)
                {
                    ok = false;
                }
            }
            return ok;
        }

        private static List<KeyValuePair<string, PropertyInfo>> GetKeys(Type type)
        {
            List<KeyValuePair<string, PropertyInfo>> keys = new List<KeyValuePair<string, PropertyInfo>>();
            HashSet<string> seen = new HashSet<string>();
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (PropertyInfo property in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object[] attributes = property.GetCustomAttributes(typeof(iProfileKeyAttribute), true);
                    if (attributes.Length == 0 || !seen.Add(property.Name))
                        continue;
                    string key = ((iProfileKeyAttribute)attributes[0]).Key;
                    keys.Add(new KeyValuePair<string, PropertyInfo>(string.IsNullOrEmpty(key) ? property.Name : key, property));
                }
            }
            return keys;
        }

        private List<string> ReadLines()
        {
            List<string> lines = new List<string>();
            if (System.IO.File.Exists(fileName))
                lines.AddRange(System.IO.File.ReadAllLines(fileName, Encoding.UTF8));
            return lines;
        }

        private bool WriteLines(List<string> lines)
        {
            try
            {
                int slash = fileName.LastIndexOfAny(new char[] { '\\', '/' });
                if (slash > 0)
                    Directory.CreateDirectory(fileName.Substring(0, slash));
                System.IO.File.WriteAllLines(fileName, lines.ToArray(), Encoding.UTF8);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        private static bool IsSection(string line, out string name)
        {
            string t = line.Trim();
            name = null;
            if (t.Length < 2 || t[0] != '[' || t[t.Length - 1] != ']')
                return false;
            name = t.Substring(1, t.Length - 2).Trim();
            return true;
        }

        private static int FindSection(List<string> lines, string section)
        {
            string name;
            for (int i = 0; i < lines.Count; i++)
            {
                if (IsSection(lines[i], out name) && name.Equals(section, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Index of the next section header after start, or the line count.
        /// </summary>
        private static int SectionEnd(List<string> lines, int start)
        {
            string name;
            int i = start + 1;
            while (i < lines.Count && !IsSection(lines[i], out name))
                i++;
            return i;
        }

        private static int FindKey(List<string> lines, string section, string key)
        {
            int start = FindSection(lines, section);
            if (start < 0)
                return -1;
            int end = SectionEnd(lines, start);
            for (int i = start + 1; i < end; i++)
            {
                string t = lines[i].TrimStart();
                if (t.StartsWith(";") || t.StartsWith("#"))
                    continue;
                int eq = t.IndexOf('=');
                if (eq > 0 && t.Substring(0, eq).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
