/*
 * Stores PV and temperature field calibration points as JSON; Load reads the whole file back and
 * Save writes the whole file.
 */
using System.IO;
using Newtonsoft.Json;

namespace ALVENEX.Module.Controller.Features
{
    /// <summary>
    /// 温场与PV校准点，以JSON文件保存
    /// </summary>
    public class TempFieldCalibrationInfo
    {
        public float[] PVCalpoints { get; set; }
        public float[] TempFieldFacCalpoints { get; set; }
        public int[] TempFieldFacDDIndex { get; set; }

        public static TempFieldCalibrationInfo Load(string path)
        {
            // This throws if the file cannot be read.
            return JsonConvert.DeserializeObject<TempFieldCalibrationInfo>(File.ReadAllText(path));
        }

        public void Save(string path)
        {
            string dir = Path.GetDirectoryName(path);
            // A bare file name has an empty directory part, so no folder is created and the file
            // lands in the working directory.
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            File.WriteAllText(path, JsonConvert.SerializeObject(this));
        }
    }
}
