/*
 * Holds one set of as-found controller points and writes it as a small CSV file in the AsFound
 * folder under user data, named after the record's date to the second. The file starts with lines
 * for date, role, and sensor name and serial, then a SetPoint,Actual header. One line per setpoint
 * and actual pair follows.
 */
using System;
using System.IO;
using System.Text;
using ALVENEX.Core;
using SelreFen.Application.Core;

namespace ALVENEX.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// Controller points saved as found: setpoints, actual values, date and reference sensor.
    /// </summary>
    public class ControllerPVAsFoundData
    {
        public static readonly string Folder = FilePath.UserData + @"\AsFound";

        public ControllerPVAsFoundData(float[] calPoints, float[] actualValues, DateTime date)
        {
            CalPoints = calPoints;
            ActualValues = actualValues;
            Date = date;
        }

        public float[] CalPoints { get; private set; }
        public float[] ActualValues { get; private set; }
        public DateTime Date { get; private set; }
        public string ExtSensorName { get; set; }
        public string ExtSensorSN { get; set; }

        /// <summary>
        /// Two saves with the same date to the second target the same file name, so the later one
        /// replaces the earlier.
        /// </summary>
        public static bool Save(ControllerPVAsFoundData data, CalibrationRole role)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("Date,{0:yyyy-MM-dd HH:mm:ss}\r\nRole,{1}\r\nSensor,{2},{3}\r\nSetPoint,Actual\r\n",
                    data.Date, role, data.ExtSensorName, data.ExtSensorSN);
                // Only pairs present in both arrays are written, e.g. 5 setpoints with 4 actual
                // values give 4 rows and the fifth setpoint is left out.
                for (int i = 0; i < data.CalPoints.Length && i < data.ActualValues.Length; i++)
                {
                    sb.AppendFormat("{0},{1}\r\n", data.CalPoints[i], data.ActualValues[i]);
                }
                Directory.CreateDirectory(Folder);
                File.WriteAllText(Folder + "\\" + data.Date.ToString("yyyyMMddHHmmss") + ".csv", sb.ToString());
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
