/*
 * Stores one set of annealing parameters per sensor as an indented JSON file named after the
 * sensor under DirPath, and reads, deletes and seeds those files. Save, Load and Delete are
 * static, and the sensor name serves both as the key and as the file name. CreateDefaultConfig
 * writes a file for each of four built-in sensor names only where none exists yet, and
 * IsDefaultConfig checks a name against the same four-entry list. Errors are swallowed: Save
 * reports false, Load returns null and Delete does nothing.
 */
namespace ALVENEX.Apps.Annealing
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using Newtonsoft.Json;
    using ALVENEX.Core;
    

    public class AnnealingConfig
    {
        /// <summary>
        /// If this folder is missing, Save's writer throws and Save returns false, so
        /// AnnealingApp.Open creates the folder before anything is saved.
        /// </summary>
        public static readonly string DirPath = string.Format(@"{0}\Applications\Annealing", FilePath.Profiles);

        public string SensorName
        {
            get
            {
                return this.sensorName;
            }
            set
            {
                this.sensorName = value;
            }
        }

        public double AnnealingTemperature
        {
            get
            {
                return annealingTemperature;
            }
            set
            {
                this.annealingTemperature = value;
            }
        }

        public double CoolingTemperature
        {
            get
            {
                return this.coolingTemperature;
            }
            set
            {
                this.coolingTemperature = value;
            }
        }

        public TimeSpan AnnealingTime
        {
            get
            {
                return this.annealingTime;
            }
            set
            {
                this.annealingTime = value;
            }
        }

        /// <summary>
        /// Serialized with the other properties but never set in this class, so it stays 0 unless a
        /// caller or a loaded file sets it, including for the seeded defaults.
        /// </summary>
        public int CoolingRate
        {
            get
            {
                return this.coolingRate;
            }
            set
            {
                this.coolingRate = value;
            }
        }
        
        /// <summary>
        /// Field defaults apply to configs built through the constructor: 660 annealing, 480
        /// cooling and 3600 s (one hour) annealing time; CreateDefaultConfig overrides three of
        /// them.
        /// </summary>
        string sensorName = "";
        double annealingTemperature = 660;
        double coolingTemperature = 480;
        TimeSpan annealingTime = TimeSpan.FromSeconds(3600);
        int coolingRate = 0;

        public AnnealingConfig(string sensor)
        {
            this.sensorName = sensor;
        }

        /// <summary>
        /// 保存
        /// </summary>
        public static bool Save(AnnealingConfig config)
        {
            // For sensor X the path is {DirPath}\X.config, so two configs with the same sensor
            // name share one file and the last save wins.
            string filename = string.Format(@"{0}\{1}.config", DirPath, config.sensorName);
            // This delete sits outside the try block, so an exception here reaches the caller, and
            // if the later write fails the sensor is left with no file.
            if (File.Exists(filename))//如果有此json文件则删除
            {
                File.Delete(filename);
            }

            try
            {
                // Load reads with TypeNameHandling.None and targets AnnealingConfig directly, so
                // the type names written here do not choose the loaded type.
                JsonSerializerSettings setting = new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.All,
                };
                // Passing false overwrites rather than appends, and UTF-8 matches the encoding
                // Load reads with.
                using (StreamWriter sw = new StreamWriter(filename, false, System.Text.Encoding.UTF8))
                {
                    string json = JsonConvert.SerializeObject(config, Newtonsoft.Json.Formatting.Indented, setting);
                    sw.Write(json);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 读取
        /// </summary>
        public static AnnealingConfig Load(string sensorName)
        {
            string filename = string.Format(@"{0}\{1}.config", DirPath, sensorName);
            // A missing file and a read or parse error both give null, so callers cannot tell them
            // apart and must handle null.
            if (File.Exists(filename))
            {
                try
                {
                    using (StreamReader sr = new StreamReader(filename, System.Text.Encoding.UTF8))
                    {
                        string json = sr.ReadToEnd();
                        var setting = new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.None };
                        return JsonConvert.DeserializeObject<AnnealingConfig>(json, setting);
                    }
                }
                catch
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 按名称删除
        /// </summary>
        public static void Delete(string SensorName)
        {
            string filename = string.Format(@"{0}\{1}.config", DirPath, SensorName);
            // A missing file and any I/O error are both silent, so the caller gets no sign of
            // whether anything was removed.
            try
            {
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }
            }
            catch
            { }
        }


        /// <summary>
        /// 创建默认退火配置表.
        /// </summary>
        public static void CreateDefaultConfig()
        {
            // These are the same four names as in IsDefaultConfig, so changing one list without
            // the other makes IsDefaultConfig disagree with the seeded files.
            List<String> lst_defsensors = new List<string>();
            lst_defsensors.Add("AccuMac 1760");
            lst_defsensors.Add("AccuMac 1751");
            lst_defsensors.Add("Fluke 5626");
            lst_defsensors.Add("Fluke 5609");

            foreach(var sensor in lst_defsensors)
            {
                var filePath = string.Format(@"{0}\{1}.config", DirPath, sensor);
                // Only absent files are written, so an edited config for a built-in sensor
                // survives repeated calls on every app open.
                if(!File.Exists(filePath))
                {
                    // Seeded values are 660 annealing, 7200 s (two hours) and cooling 23, while
                    // CoolingRate stays 0; Save's result is not checked.
                    var config                   = new AnnealingConfig(sensor);
                    config.annealingTemperature  = 660;
                    config.annealingTime         = TimeSpan.FromSeconds(7200);
                    config.CoolingTemperature    = 23;
                    Save(config);
                }
            }
        }

        /// <summary>
        /// 当前传感器是否是默认的退火参数.
        /// </summary>
        public static bool IsDefaultConfig(string SensorName)
        {
            List<String> lst_defsensors = new List<string>();
            lst_defsensors.Add("AccuMac 1760");
            lst_defsensors.Add("AccuMac 1751");
            lst_defsensors.Add("Fluke 5626");
            lst_defsensors.Add("Fluke 5609");

            // The match is exact and case-sensitive, so a name differing only in letter case or
            // spacing is not treated as a default.
            return lst_defsensors.Contains(SensorName);
        }
    }
}
