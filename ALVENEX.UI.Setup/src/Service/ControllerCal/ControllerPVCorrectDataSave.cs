using System.Collections.Generic;
using System.IO;
using System.Text;
using ALVENEX.Core;

namespace ALVENEX.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// The points taken during a PV correction, written to a CSV file as each one is taken.
    /// </summary>
    public class ControllerPVCorrectDataSave
    {
        public static readonly string FileName = FilePath.UserData + @"\ControllerPVCorrect.csv";

        public List<float> SetPoints = new List<float>();
        public List<float> IntRefValues = new List<float>();
        public List<float> ExtRefValues = new List<float>();

        public void Save()
        {
            StringBuilder sb = new StringBuilder("SetPoint,IntRef,ExtRef\r\n");
            for (int i = 0; i < SetPoints.Count; i++)
            {
                sb.AppendFormat("{0},{1},{2}\r\n", SetPoints[i], IntRefValues[i], ExtRefValues[i]);
            }
            Directory.CreateDirectory(FilePath.UserData);
            File.WriteAllText(FileName, sb.ToString());
        }
    }
}
