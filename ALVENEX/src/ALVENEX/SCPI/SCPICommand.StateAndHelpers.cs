/*
 * Holds the static state shared by the SCPICommand partial class and the helpers its command
 * handlers call. Captcha display is queued onto the main form's thread, so SCPI threads never wait
 * on the UI. A device-library record converts to and from JSON through Json.NET. Window texts are
 * checked against the menu, setup and edit string keys. Controller calibration moves between the
 * parameters of a command and a ControllerCalibrationData object, and from that object to a
 * comma-separated text block.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

using Newtonsoft.Json;

using ALVENEX.CloudClient.LinkToServer;
using ALVENEX.Core;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.UI.Components;
using ALVENEX.Windows;

using SelreFen.Protocols.SCPI;

namespace ALVENEX.SCPI
{
    public partial class SCPICommand
    {
        private static string programName = string.Empty;
        private static byte searchState = 0;
        private static Dictionary<string, string> btDevices = new Dictionary<string, string>();
        private static string test = string.Empty;
        private static string valueBuffer = string.Empty;
        private static bool isForwardShow = false;
        private static bool isToolingUpdating = false;
        private static ElectricalHartChannel hartChannel = ElectricalChannel.CHA_HART;
        private static ALVENEX.CloudClient.LinkToServer.LiveData _liveData = new ALVENEX.CloudClient.LinkToServer.LiveData();
        private static SelreFen.MqttR.Client.DeviceInfo _deviceInfo = new SelreFen.MqttR.Client.DeviceInfo();
        private static CaptchaBoxEventHandler captchaBoxHandler = null;

        /// <summary>
        /// Shows the captcha on the main window's thread for validity milliseconds; a code shown
        /// before is closed first, and isDisplay false only closes it.
        /// </summary>
        private static void ShowCaptchaBox(bool isDisplay, string captcha, int validity)
        {
            // BeginInvoke queues the work on the UI thread and returns at once. Closing the
            // previous box before showing the new one keeps at most one such box open.
            Program.MainForm.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate
            {
                IMessageBox.CloseMessageBox();
                if (isDisplay)
                    IMessageBox.Show(captcha, ALVENEX.Resources.StringsManager.GetString("ATC_CloudServices"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information, validity);
            });
        }

        #region 其它辅助方法
        public class DDLibInfo
        {
            public int VID { get; set; }

            public int PID { get; set; }

            public string Version { get; set; }

            public string VersionDate { get; set; }

            /// <summary>
            /// Json.NET throws on malformed JSON and returns null for the JSON literal null.
            /// </summary>
            public static DDLibInfo Deserialize(string dataStr)
            {
                return JsonConvert.DeserializeObject<DDLibInfo>(dataStr);
            }

            public static string Serialize(DDLibInfo ddLibInfo)
            {
                return JsonConvert.SerializeObject(ddLibInfo);
            }
        }

        private static bool IsNotMenuWindowText(string wndTxt)
        {
            // The match is case-insensitive and unanchored, so any text containing ATC_Menu,
            // ATC_Setup or ATC_Edit anywhere, for example "X ATC_SetupDate", counts as a menu
            // window and yields false.
            return !Regex.IsMatch(wndTxt, "ATC_(Menu|Setup|Edit).*", RegexOptions.IgnoreCase);
        }
        
        #endregion

        #region Return application controller calibration data
        /// <summary>
        /// Reads parameter 2 as the unit id and 3 as the point count, then three lists (points,
        /// actuals, displays) and the year, month and day. Each list loses its first and last
        /// character and is split on commas, so a count of 3 with "(1.5,2,3)" gives 1.5, 2 and 3.
        /// Only the first count entries are read. A count of 0 or an invalid date queues an error
        /// and returns null; other malformed input throws from Parse or the array index.
        /// </summary>
        private static Module.Controller.ControllerCalibrationData GetControllerCalDataAbs(CommandInfo commandInfo)
        {
            ushort unitId = ushort.Parse(commandInfo.ParamInfo[2].Value);
            byte calPointCount = byte.Parse(commandInfo.ParamInfo[3].Value);
            if (calPointCount == 0)
            {
                AddMessageToErrorQueue(CommandError.ILLEAGAL_VARIABLE_TYPE, commandInfo);
                return null;
            }

            float[] calPoints = new float[calPointCount];
            string calPointsStr = commandInfo.ParamInfo[4].Value.Substring(1, commandInfo.ParamInfo[4].Value.Length - 2);
            string[] calPointsStrAry = calPointsStr.Split(',');
            for (int i = 0; i < calPoints.Length; ++i)
            {
                calPoints[i] = float.Parse(calPointsStrAry[i]);
            }

            float[] actuals = new float[calPointCount];
            string actualString = commandInfo.ParamInfo[5].Value.Substring(1, commandInfo.ParamInfo[5].Value.Length - 2);
            string[] actualValueStrAry = actualString.Split(',');
            for (int i = 0; i < actuals.Length; ++i)
            {
                actuals[i] = float.Parse(actualValueStrAry[i]);
            }

            float[] displays = new float[calPointCount];
            string displayString = commandInfo.ParamInfo[6].Value.Substring(1, commandInfo.ParamInfo[6].Value.Length - 2);
            string[] displayValueStrAry = displayString.Split(',');
            for (int i = 0; i < displays.Length; ++i)
            {
                displays[i] = float.Parse(displayValueStrAry[i]);
            }

            // Year, month and day arrive as numbers, are rounded to ints and are joined with the
            // current time into text for DateTime.Parse. A month of 13, for instance, makes Parse
            // fail and queues Data_out_of_Range.
            int drYr = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[7].Value));
            int drMo = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[8].Value));
            int drDd = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[9].Value));
            string dtxTime = string.Format("{0}-{1}-{2} {3}", drYr, drMo, drDd, DateTime.Now.ToLongTimeString());
            DateTime calDate = new DateTime();
            try
            {
                calDate = DateTime.Parse(dtxTime);
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_Range, commandInfo);
                return null;
            }

            // Every result built here gets Type 70.
            return new Module.Controller.ControllerCalibrationData(
                unitId, calPoints, actuals, displays, calDate)
            {
                Type = 70
            };
        }

        /// <summary>
        /// Starts the block with the unit id and point count, then the buffered values, each
        /// followed by a comma, so they join straight onto the next field. The year, month and day
        /// close the block, separated by commas.
        /// </summary>
        private static string GetControllerCalString(ControllerCalibrationData calData)
        {
            StringBuilder sb0 = new StringBuilder();
            for (int i = 0; i < calData.CalPoints.Length; i++)
            {
                sb0.Append(calData.CalPoints[i] + ",");
            }
            StringBuilder sb1 = new StringBuilder();
            for (int i = 0; i < calData.Actuals.Length; i++)
            {
                sb1.Append(calData.Actuals[i] + ",");
            }
            StringBuilder sb2 = new StringBuilder();
            for (int i = 0; i < calData.Displays.Length; i++)
            {
                sb1.Append(calData.Displays[i] + ",");
            }
            string calDataBlock = String.Format("{0},{1},{2}{3}{4}{5},{6},{7}",
                calData.UnitID, calData.CalPointCount, sb0.ToString(), sb1.ToString(), sb2.ToString(),
                calData.Date.Year, calData.Date.Month, calData.Date.Day);
            return calDataBlock;
        }
        #endregion
    }
}
