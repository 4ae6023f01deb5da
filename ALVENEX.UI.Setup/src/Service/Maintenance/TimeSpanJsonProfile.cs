/*
 * Keeps lists of items in JSON files split by period, with one file per year, month or day picked
 * from a date. Add and Delete build the file path from a folder, a base name and a date. They load
 * the file through LoadProfile, change the Data list, then write the whole profile back through
 * SaveProfile. A missing file is created holding an empty profile, so the first Add for a period
 * starts from an empty list.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SelreFen.IO.Log;

namespace ALVENEX.UI.Setup.Service.Maintenance
{
    public class TimeSpanJsonProfile<T>
    {
        public List<T> Data
        {
            get
            {
                return this._data;
            }

            set
            {
                this._data = value;
            }
        }

        private List<T> _data = new List<T>();

        public TimeSpanJsonProfile()
        {
            
        }
        /// <summary>
        /// Builds "name_suffix.json", where Year gives suffix yyyy, Month gives yyyy-MM and Day
        /// gives yyyy-MM-dd. Any other period leaves the suffix empty, giving "name_.json".
        /// </summary>
        private static string GetFileNameByDateTime(string fileName,PeriodType periodType,DateTime date)
        {
            string appendStr = string.Empty;
            switch (periodType)
            {
                case PeriodType.Year:
                    appendStr = date.ToString("yyyy");
                    break;
                case PeriodType.Month:
                    appendStr = date.ToString("yyyy-MM");
                    break;
                case PeriodType.Day:
                    appendStr = date.ToString("yyyy-MM-dd");
                    break;
            }
            return string.Format("{0}_{1}.json", fileName, appendStr);
        }
        /// <summary>
        /// Returns true with an empty profile when the file was missing. Returns false when
        /// deserialization yields null or when any exception is thrown, and the exception message
        /// is logged.
        /// </summary>
        public static bool LoadProfile(string filePath, out TimeSpanJsonProfile<T> jsonProfile)
        {
            jsonProfile = new TimeSpanJsonProfile<T>();
            try
            {
                if (File.Exists(filePath) == false)
                {
                    string p_PkgFileDir = Path.GetDirectoryName(filePath);
                    if (!Directory.Exists(p_PkgFileDir))
                    {
                        Directory.CreateDirectory(p_PkgFileDir);
                    }
                    // File.Create returns an open stream, and disposing it at once lets
                    // SaveProfile open the same file for writing.
                    using (File.Create(filePath)) { }
                    SaveProfile(filePath, jsonProfile);
                    return true;
                }

                var p_Settings = new JsonSerializerSettings();
                // Type names are not used to choose types when reading, so the target type comes
                // from T.
                p_Settings.TypeNameHandling = TypeNameHandling.None;
                using (StreamReader sr = new StreamReader(filePath, Encoding.UTF8))
                {
                    string json = sr.ReadToEnd();
                    jsonProfile = JsonConvert.DeserializeObject(json, typeof(TimeSpanJsonProfile<T>), p_Settings) as TimeSpanJsonProfile<T>;
                }
                return (jsonProfile != null);
            }
            catch (Exception p_Ex)
            {
                LogHelper.WriteDebug(typeof(TimeSpan), "LoadProfile:" + p_Ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Rewrites the whole file (no append) as indented JSON with type names on every object.
        /// Creating a missing file happens outside the try, so failures there reach the caller,
        /// while write failures return false without logging.
        /// </summary>
        public static bool SaveProfile(string filePath,TimeSpanJsonProfile<T> jsonProfile)
        {
            if (File.Exists(filePath) == false)
            {
                using (File.Create(filePath)) { }
            }
            try
            {
                using (StreamWriter sw = new StreamWriter(filePath, false, Encoding.UTF8))
                {
                    var p_Settings = new JsonSerializerSettings();
                    p_Settings.TypeNameHandling = TypeNameHandling.All;
                    string json = JsonConvert.SerializeObject(jsonProfile, Newtonsoft.Json.Formatting.Indented, p_Settings);
                    sw.Write(json);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool Add(T value,string folder,string fileName,PeriodType periodType,DateTime time)
        {
            // Folder and file name are joined with a backslash. For example, "logs" and
            // "log_2024.json" give "logs\log_2024.json".
            string filePath = string.Format(@"{0}\{1}", folder, GetFileNameByDateTime(fileName,periodType,time));
            TimeSpanJsonProfile<T> jsonProfile;
            if(LoadProfile(filePath,out jsonProfile))
            {
                // Appends to the end without checking for duplicates.
                jsonProfile.Data.Add(value);
               return SaveProfile(filePath, jsonProfile);
            }
            return false;
        }
        public static bool Delete(T value, string folder, string fileName, PeriodType periodType, DateTime time)
        {
            string filePath = string.Format(@"{0}\{1}", folder, GetFileNameByDateTime(fileName, periodType, time));
            TimeSpanJsonProfile<T> jsonProfile;
            if (LoadProfile(filePath, out jsonProfile))
            {
                // Items are matched by their ToString text rather than Equals, and only the first
                // match is removed.
                int index = jsonProfile.Data.FindIndex((t) => { return t.ToString() == value.ToString(); });
                if (index < 0)
                {
                    // No match leaves the file untouched and reports false.
                    return false;
                }
                jsonProfile.Data.RemoveAt(index);
                return SaveProfile(filePath, jsonProfile);
            }
            return false;
        }


    }
}
