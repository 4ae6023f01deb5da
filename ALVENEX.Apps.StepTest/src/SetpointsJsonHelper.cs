/*
 * 
 * 在 Sample期步階設置步階 UI中, 使用一個Newtonsoft.Json 的函式庫來做初步的 Config 管理。
 * 
 */

using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace ALVENEX.Apps.StepTest
{
    public class SetpointsJsonHelper
    {
        /// <summary>
        /// Path of the single config file under the profiles folder; ReadJson and SaveJson both
        /// read and write only this file.
        /// </summary>
        private static string path = string.Format("{0}\\Applications\\StepTest\\StepTests.config", ALVENEX.Core.FilePath.Profiles);

        public static void ReadJson(out SetpointsJson json)
        {
            JsonSerializerSettings localSetting = new JsonSerializerSettings();
            // With TypeNameHandling.All, type names are written into the JSON and used again when
            // reading. ReadJson and SaveJson therefore use the same setting, so that what one
            // writes the other can read back as a SetpointsJson.
            localSetting.TypeNameHandling = TypeNameHandling.All;

            json = new SetpointsJson();

            // On first run there is no file: the folder is created if needed and a default
            // SetpointsJson is written. The caller receives that default, and later calls take the
            // read branch.
            if (!File.Exists(path))
            {
                string directory = Path.GetDirectoryName(path);
                if (!Directory.Exists(directory))
                    Directory.CreateDirectory(directory);

                using (StreamWriter writer = new StreamWriter(path, false, Encoding.UTF8))
                {
                    string content = JsonConvert.SerializeObject(json, Formatting.Indented, localSetting);
                    writer.Write(content);
                }
            }
            else
            {
                using (StreamReader reader = new StreamReader(path, Encoding.UTF8))
                {
                    string content = reader.ReadToEnd();
                    // The deserialized object replaces the default instance created above, so the
                    // out parameter carries the stored values.
                    json = (SetpointsJson)JsonConvert.DeserializeObject(content, typeof(SetpointsJson),localSetting);
                }
            }
        }

        public static void SaveJson(SetpointsJson json)
        {
            //刪除文件檢查
            if (File.Exists(path))
            {
                // The existing file is removed first, so the file then holds only the newly
                // serialized content.
                File.Delete(path);
            }

            JsonSerializerSettings localSetting = new JsonSerializerSettings();
            localSetting.TypeNameHandling = TypeNameHandling.All;
            using (StreamWriter writer = new StreamWriter(path, false, Encoding.UTF8))
            {
                string content = JsonConvert.SerializeObject(json, Formatting.Indented, localSetting);
                writer.Write(content);
            }
        }
    }
}
