/*
 * Handles the SCPI commands for system settings: measurement decimals, returning the display to
 * its home window, themes, captcha display, the temperature unit, electric and controller
 * calibration data, and stored calibration periods. Every handler takes a CommandInfo whose
 * ParamInfo holds positional parameters and returns true on success. On failure it queues an error
 * through AddMessageToErrorQueue and returns false. Query results are written to
 * ScpiListener.Entity's output buffer. Most calibration handlers first call CheckRole, which reads
 * the role from parameter 0 and the password from parameter 1, so their own data starts at index
 * 2. Factory-role controller writes also reset ControllerCalibrationSetting and refresh the
 * factory record held by TempCalibrationDataMgr.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ALVENEX.Core;
using ALVENEX.Core.Settings;
using ALVENEX.Core.Platform;
using ALVENEX.Core.ControllerCalibration;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Controller;
using ALVENEX.Resources.Themes;
using SelreFen.Application.Core;
using SelreFen.OS;
using SelreFen.Protocols.SCPI;

namespace ALVENEX.SCPI
{
    public partial class SCPICommand
    {
        /// <summary>
        /// Applies one decimal count to both the milliampere and voltage readings and records it as
        /// the current/voltage resolution. Any exception, from parsing or from the setters, queues
        /// ParameterError. If a later setter throws, the earlier ones have already taken effect.
        /// </summary>
        private static bool SetCHElectricItemsDecimals(CommandInfo commandInfo)
        {
            try
            {
                int decNum = int.Parse(commandInfo.ParamInfo[0].Value);

                Module.Electric.Electricity.Entity.SetMilliAmpereDecimals(decNum);
                Module.Electric.Electricity.Entity.SetVoltageDecimals(decNum);

                Module.Electric.ElectricitySettings.CurrentVoltageResolution = decNum;

                return true;
            }
            catch (Exception)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
        }

        /// <summary>
        /// Answers "1" when IsDisplayBackToHome finds no extra windows open, otherwise "0".
        /// </summary>
        private static bool QueryDisplayBackToHome(CommandInfo commandInfo)
        {            
            ScpiListener.Entity.WriteToOutBuffer(IsDisplayBackToHome() ? "1" : "0");
            return true;
        }

        /// <summary>
        /// Asks DisplayBackToHome to close the stacked windows. A false result, which happens while
        /// a "Please wait" window is present, becomes Execution_Error.
        /// </summary>
        private static bool SetDisplayBackToHome(CommandInfo commandInfo)
        {
            if (!DisplayBackToHome())
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Walks the window chain with GW.HWNDPREV, starting from the window titled "ALVENEX" and
        /// stopping at a zero handle. It counts windows of the given class whose titles do not
        /// match ATC_Menu.*. The result is true only when none are found, e.g. a chain holding only
        /// an ATC_Menu window yields true.
        /// </summary>
        private static bool IsDisplayBackToHome()
        {
            // This one buffer holds the class name first and is then overwritten with the window
            // text, so its ToString must be read right after each call.
            StringBuilder cn = new StringBuilder(256);
            Dictionary<IntPtr, string> CurrWins = new Dictionary<IntPtr, string>();

            IntPtr h = Native.FindWindow(null, "ALVENEX");
            while (true)
            {
                h = Native.GetWindow(h, GW.HWNDPREV);
                if (h.ToInt64() == 0)
                    break;

                Native.GetClassName(h, cn, cn.Capacity);

                // Only windows with this exact class name (compared case-insensitively) are
                // considered; all other windows in the chain are skipped.
                if (cn.ToString().Equals("#NETCF_AGL_BASE_", StringComparison.OrdinalIgnoreCase))
                {
                    Native.GetWindowText(h, cn, cn.Capacity);

                    if (!Regex.IsMatch(cn.ToString(), "ATC_Menu.*",
                        RegexOptions.IgnoreCase))
                        CurrWins.Add(h, cn.ToString());
                }
            }

            return CurrWins.Count == 0;
        }

        /// <summary>
        /// Collects the same chain as IsDisplayBackToHome but keeps every window of that class,
        /// including the ATC_Menu ones. The ATC_Menu windows are then used as the stopping point
        /// for closing.
        /// </summary>
        private static bool DisplayBackToHome()
        {
            StringBuilder cn = new StringBuilder(256);
            Dictionary<IntPtr, string> CurrWins = new Dictionary<IntPtr, string>();

            IntPtr h = Native.FindWindow(null, "ALVENEX");
            while (true)
            {
                h = Native.GetWindow(h, GW.HWNDPREV);
                if (h.ToInt64() == 0)
                    break;

                Native.GetClassName(h, cn, cn.Capacity);

                if (cn.ToString().Equals("#NETCF_AGL_BASE_", StringComparison.OrdinalIgnoreCase))
                {
                    Native.GetWindowText(h, cn, cn.Capacity);
                    CurrWins.Add(h, cn.ToString());
                }
            }

            // Refuses to close anything while any collected title contains "Please wait"; the
            // caller turns this false into an execution error.
            if (CurrWins.Values.Any(s => s.Contains("Please wait")))
                return false;

            // Goes through the handles in reverse order of collection and posts WM.CLOSE to each
            // until the first ATC_Menu.* title is reached. Windows past that point stay open. The
            // method returns true as soon as the messages are posted, without waiting for the
            // windows to close.
            foreach (IntPtr win in CurrWins.Keys.Reverse())
            {
                if (Regex.IsMatch(CurrWins[win], "ATC_Menu.*",
                        RegexOptions.IgnoreCase))
                    break;

                // try last in → first out
                Native.PostMessage(win, (uint)WM.CLOSE, IntPtr.Zero, IntPtr.Zero);
            }
        
            return true;
        }

        private static bool GetSystemThemeName(CommandInfo commandInfo)
        {
            // Returns the stored theme name as it is, with no quoting.
            ScpiListener.Entity.WriteToOutBuffer(SystemSettings.SelectedThemeName);
            return true;
        }

        /// <summary>
        /// Joins all theme names with commas, e.g. ["Dark","Light"] gives "Dark,Light". An empty
        /// list writes an empty string.
        /// </summary>
        private static bool GetSystemThemesAllName(CommandInfo commandInfo)
        {
            string[] themeNames = ThemeResourceManager.GetThemeNames();
            string themeNameAll = string.Empty;            
            if (themeNames.Length > 0)
            {
                themeNameAll = themeNames[0];
                for (int i = 1; i < themeNames.Length; i++)
                {
                    themeNameAll += String.Format(",{0}",themeNames[i]);
                }               
            }

            ScpiListener.Entity.WriteToOutBuffer(themeNameAll);
            return true;
        }

        /// <summary>
        /// Matches parameter 0 against the available theme names, ignoring case, and stores the
        /// canonical spelling from the list, not the spelling the client sent.
        /// </summary>
        private static bool SetSystemTheme(CommandInfo commandInfo)
        {
            string inputThemeName = commandInfo.ParamInfo[0].Value;
            string[] themeNames = ThemeResourceManager.GetThemeNames();
            foreach (string themeName in themeNames)
            {
                if(String.Equals(inputThemeName,themeName,StringComparison.CurrentCultureIgnoreCase))
                {
                    SystemSettings.SelectedThemeName = themeName;
                    // Rebooting is the default. Only a non-empty second parameter other than "1"
                    // (e.g. "0") saves the theme without rebooting. A missing parameter, an empty
                    // one, or an exception while reading it all keep the reboot.
                    bool reboot = true;
                    try
                    {
                        if (commandInfo.ParamInfo.Length > 1)
                        {
                            if (!string.IsNullOrEmpty(commandInfo.ParamInfo[1].Value))
                            {
                                reboot = commandInfo.ParamInfo[1].Value.Equals("1", StringComparison.OrdinalIgnoreCase);
                            }
                        }
                    }
                    catch { }
                    if (reboot)
                    {
                        PlatformHelper.ReBoot();
                    }
                    return true;
                }
            }

            // Reached only when no theme name matched; nothing has been saved in that case.
            AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
            return false;
        }

        /// <summary>
        /// Raised by DisplayCaptcha with the show/hide flag, the captcha text and the validity
        /// period in milliseconds.
        /// </summary>
        public static event CaptchaBoxEventHandler CaptchaBoxEvent;

        /// <summary>
        /// Requires an active server link. It then expects parameter 0 to be exactly "1" or "0",
        /// parameter 1 to be non-empty captcha text, and parameter 2 to be a whole number of
        /// minutes. Each failed check queues an error before any event is raised.
        /// </summary>
        private static bool DisplayCaptcha(CommandInfo commandInfo)
        {
            if(!ALVENEX.CloudClient.LinkToServer.LinkProfile.LinkedToServer)
            {
                AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                return false;
            }

            bool isDisplay = false;
            if (commandInfo.ParamInfo[0].Value == "1") isDisplay = true;
            else if (commandInfo.ParamInfo[0].Value == "0") isDisplay = false;
            else
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }

            string captcha = string.Empty;
            if (!string.IsNullOrEmpty(commandInfo.ParamInfo[1].Value))
                captcha = commandInfo.ParamInfo[1].Value;
            else
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }

            // The 2 is always overwritten on success, because a failed parse returns early.
            int validity = 2;
            try
            {
                validity = int.Parse(commandInfo.ParamInfo[2].Value);
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            // Minutes are converted to milliseconds, e.g. 2 becomes 2*60*1000 = 120000. Values
            // above 35791 exceed the int range in this arithmetic. With no subscriber the command
            // still returns true.
            if (CaptchaBoxEvent != null)
                CaptchaBoxEvent(isDisplay, captcha, validity * 60 * 1000);

            return true;
        }

        private static bool GetSystemTemperatureUnit(CommandInfo commandInfo)
        {
            // Replies in the form "Name,Id" from the stored unit.
            string strUnit = string.Format("{0},{1}", SystemSettings.SystemTemperatureUnit.Name, SystemSettings.SystemTemperatureUnit.Id);
            ScpiListener.Entity.WriteToOutBuffer(strUnit);
            return true;
        }

        private static bool SetSystemTemperatureUnit(CommandInfo commandInfo)
        {            
            SelreFen.Application.Core.TemperatureUnit sTemp = null;

            // A numeric parameter is rounded with DecimalRound and looked up as a unit id. Any
            // other parameter has its quotes trimmed and is looked up by name. A null lookup
            // result in either case means ParameterError.
            if (commandInfo.ParamInfo[0].Type == ParameterType.Decimal)
            {
                int intUnit = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[0].Value));
                sTemp = SelreFen.Application.Core.TemperatureUnit.Parse(intUnit);
            }
            else
            {
                string strValue = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
                sTemp = SelreFen.Application.Core.TemperatureUnit.Parse(strValue);
            }            

            if (sTemp == null )
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }

            SystemSettings.SystemTemperatureUnit = sTemp;
            return true;
        }

        /// <summary>
        /// Parameter layout: 0 is the role and 1 the password (checked later by CheckRole), 2 is
        /// the unit id (0 to 35), 3 is the engineering unit type, 4 is the point count, 5 and 6 are
        /// the calibration and actual lists, and 7 to 9 are year, month and day.
        /// </summary>
        private static bool SetCalibrateData(CommandInfo commandInfo)
        {
            byte unitId = byte.Parse(commandInfo.ParamInfo[2].Value);
            if (unitId > 35)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            ushort engUnitstype = ushort.Parse(commandInfo.ParamInfo[3].Value);
            byte pointCount = byte.Parse(commandInfo.ParamInfo[4].Value);
            // A zero count is refused because it would create empty point arrays.
            if (pointCount == 0)
            {
                AddMessageToErrorQueue(CommandError.ParameterNotAllowed, commandInfo);
                return false;
            }
            float[] calPoints = new float[pointCount];
            // Substring(1, Length-2) strips the first and last characters of the list, e.g.
            // "{0,50,100}" becomes "0,50,100". Only the first pointCount entries are read. A list
            // with fewer entries throws out of the method instead of queuing an error.
            string listCalPoints = commandInfo.ParamInfo[5].Value.Substring(1, commandInfo.ParamInfo[5].Value.Length - 2);
            string[] strCalPoints = listCalPoints.Split(',');
            for (int i = 0; i < calPoints.Length; i++)
            {
                calPoints[i] = float.Parse(strCalPoints[i]);
            }

            float[] actuals = new float[pointCount];
            string listActualsPoints = commandInfo.ParamInfo[6].Value.Substring(1, commandInfo.ParamInfo[6].Value.Length - 2);
            string[] strActualsPoints = listActualsPoints.Split(',');
            for (int i = 0; i < actuals.Length; i++)
            {
                actuals[i] = float.Parse(strActualsPoints[i]);
            }
            int year = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[7].Value));
            int month = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[8].Value));
            int day = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[9].Value));
            // The date parts are rounded from floats and combined with the current time of day,
            // then parsed. An impossible date such as month 13 fails to parse and is reported as
            // Data_out_of_Range.
            string strTime = String.Format("{0}-{1}-{2} {3}", year, month, day, DateTime.Now.ToLongTimeString());
            DateTime time = new DateTime();
            try
            {
                time = DateTime.Parse(strTime);
            }
            catch (Exception)
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_Range, commandInfo);
                return false;
            }
            ElectricCalibrationData electricCalibrationData = new ElectricCalibrationData(unitId, engUnitstype, calPoints, actuals, time);
            CalibrationRole calibrationRole;
            // The role and password are checked only after all the data has parsed, so malformed
            // data reports its own error before any password error.
            if (!CheckRole(commandInfo, out calibrationRole))
                return false;
            // The stored type follows the role: F for factory, U for user.
            electricCalibrationData.Type = calibrationRole == CalibrationRole.Factory ?
                (byte)ElectricCalibrationDataType.F : (byte)ElectricCalibrationDataType.U;

            // save.
            if (!Electricity.Commands.SetCalibrationData(calibrationRole, electricCalibrationData))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Checks the role before reading the unit id. This lets a User request decline to return
        /// data that is stored as factory type: in that case it succeeds with no output.
        /// </summary>
        private static bool GetCalibrationData(CommandInfo commandInfo)
        {
            CalibrationRole calibrationRole;
            if (!CheckRole(commandInfo, out calibrationRole))
                return false;
            byte unitID = byte.Parse(commandInfo.ParamInfo[2].Value);
            if (unitID > 35)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            ElectricCalibrationData userCalData = new ElectricCalibrationData();
            bool found;
            if (!Electricity.Commands.GetCalibrationData(calibrationRole, unitID, out found, out userCalData))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            // A successful read that finds no record for the unit is reported as
            // DataCorruptOrStale.
            if (!found)
            {
                AddMessageToErrorQueue(ExecutionError.DataCorruptOrStale, commandInfo);
                return false;
            }
            if (calibrationRole == CalibrationRole.User && userCalData.IsFactoryType)
                return true;

            // Each calibration point and each actual value is followed by a comma, so the format
            // joins them directly before the date. For unit 3 with points 0,100 and actuals
            // 0.1,99.9 the reply is "3,2,0,100,0.1,99.9,Y,M,D".
            StringBuilder calpoints = new StringBuilder();
            for (int j = 0; j < userCalData.CalPoints.Length; j++)
            {
                calpoints.Append(userCalData.CalPoints[j].ToString() + ",");
            }
            StringBuilder actlist = new StringBuilder();
            for (int j = 0; j < userCalData.Actuals.Length; j++)
            {
                actlist.Append(userCalData.Actuals[j].ToString() + ",");
            }
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1},{2}{3}{4},{5},{6}", userCalData.UnitID, userCalData.CalPointCount, calpoints.ToString(), actlist.ToString(), userCalData.Date.Year, userCalData.Date.Month, userCalData.Date.Day));
            return true;
        }
        /// <summary>
        /// Takes only a unit id (0 to 35) as parameter 0, with no role or password check. A failed
        /// restore queues Execution_Error.
        /// </summary>
        private static bool RestoreToFactorCalibration(CommandInfo commandInfo)
        {
            ushort unitID = ushort.Parse(commandInfo.ParamInfo[0].Value);
            if (unitID > 35)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            if (!Electricity.Commands.RestoreCalibration(unitID))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Succeeds only when the read reports success and also returns non-null data. Both other
        /// cases give Execution_error.
        /// </summary>
        private static bool GetControllerIndicationCalData(CommandInfo commandInfo)
        {
            CalibrationRole calibrationRole;
            if (!CheckRole(commandInfo, out calibrationRole))
                return false;
            ControllerCalibrationData pCalData = null;
            if (Controller.Commands.GetSelfCalibrationFinally(out pCalData, calibrationRole))
            {
                if (pCalData != null)
                {
                    string list = GetControllerCalString(pCalData);
                    ScpiListener.Entity.WriteToOutBuffer(list);
                    return true;
                }
            }
            AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
            return false;

        }

        /// <summary>
        /// Parameters 2 to 8 are parsed by GetControllerCalData. When that returns null after
        /// queuing its own error, a ParameterError is queued as well.
        /// </summary>
        private static bool SetControllerIndicationCalDataIncrement(CommandInfo commandInfo)/*增量校准*/
        {
            CalibrationRole calibrationRole;
            if (!CheckRole(commandInfo, out calibrationRole))
                return false;
            ControllerCalibrationData controllerCalibrationData = GetControllerCalData(commandInfo);
            if (controllerCalibrationData == null)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            // Overrides the F type that GetControllerCalData assigns, so a User write is stored as
            // U.
            controllerCalibrationData.Type = calibrationRole == CalibrationRole.Factory ? (byte)ControllerCalibrationDataType.F : (byte)ControllerCalibrationDataType.U;
            if (!Controller.Commands.SetSelfCalibrationIncrement(controllerCalibrationData))
            {
                AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                return false;
            }
            else
            {
                // User writes end here. Factory writes go on to clear the user-calibration
                // selection and refresh the factory record.
                if (calibrationRole == CalibrationRole.User)
                    return true;

                try
                {
                    // Setting rowid 0 and UserCalibrated false means no user calibration stays
                    // selected after factory data changes.
                    ControllerCalibrationSetting.UsedCalibrationRowid = 0;
                    ControllerCalibrationSetting.UserCalibrated = false;

                    CalibrationDataInfo factoryCalInfo = new CalibrationDataInfo(CalibrationDataInfo.FactoryGuid, DataType.SelfCalibration, string.Empty, string.Empty, string.Empty, new byte[] { }, DateTimeEx.Now.Date);
                    ControllerCalibrationData fcd = null;
                    // Reads back the final factory data after the increment is applied and stores
                    // its datagram as the factory entry. Any exception in this step is swallowed,
                    // so the command still reports success.
                    Controller.Commands.GetSelfCalibrationFinally(out fcd, CalibrationRole.Factory);
                    factoryCalInfo.IndicationData = fcd.Datagram;
                    TempCalibrationDataMgr.UpdateOtherCalDataInfo(factoryCalInfo, CalibrationDataInfo.FactoryGuid);
                }
                catch { }

                return true;
            }
        }
        /// <summary>
        /// Follows the same flow as the incremental handler, but the parameters are parsed by
        /// GetControllerCalDataAbs, and the role is passed on to the absolute write.
        /// </summary>
        private static bool SetControllerIndicationCalDataAbsolute(CommandInfo commandInfo)/*绝对校准*/
        {
            CalibrationRole calibrationRole;
            if (!CheckRole(commandInfo, out calibrationRole))
                return false;
            ControllerCalibrationData controllerCalibrationData = GetControllerCalDataAbs(commandInfo);

            if (controllerCalibrationData == null)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            controllerCalibrationData.Type = calibrationRole == CalibrationRole.Factory ? (byte)ControllerCalibrationDataType.F : (byte)ControllerCalibrationDataType.U;
            if (!Controller.Commands.SetSelfCalibrationAbsolute(controllerCalibrationData, calibrationRole))
            {
                AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                return false;
            }
            else
            {
                if (calibrationRole == CalibrationRole.User)
                    return true;

                try
                {
                    ControllerCalibrationSetting.UsedCalibrationRowid = 0;
                    ControllerCalibrationSetting.UserCalibrated = false;

                    // Unlike the incremental path, the factory record takes the datagram of the
                    // data just sent, with no read-back.
                    TempCalibrationDataMgr.UpdateOtherCalDataInfo(new CalibrationDataInfo(CalibrationDataInfo.FactoryGuid, DataType.SelfCalibration, string.Empty, string.Empty, string.Empty, new byte[] { }, DateTimeEx.Now.Date) { IndicationData = controllerCalibrationData.Datagram }, CalibrationDataInfo.FactoryGuid);
                }
                catch { }

                return true;
            }
        }

        /// <summary>
        /// Accepts only the factory admin password in parameter 0, with no role parameter, so the
        /// data starts at index 1. The write still uses the User role with type U.
        /// </summary>
        private static bool SetControllerIndicationSecondOrderCalDataAbsolute(CommandInfo commandInfo)/*二阶校准*/
        {
            CalibrationRole calibrationRole = CalibrationRole.User;
            if (commandInfo.ParamInfo[0].Value.Equals(AuthorityManager.FacturerAdminPassword, StringComparison.OrdinalIgnoreCase))
            {

            }
            else
            {
                AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
                return false;
            }

            // Parameter layout: 1 is the unit type, 2 the point count, 3 and 4 the braced
            // calibration and actual lists, and 5 to 7 the date parts. These are parsed the same
            // way as in SetCalibrateData.
            ushort UnitType = ushort.Parse(commandInfo.ParamInfo[1].Value);
            byte pointCount = byte.Parse(commandInfo.ParamInfo[2].Value);
            if (pointCount == 0)
            {
                AddMessageToErrorQueue(CommandError.ParameterNotAllowed, commandInfo);
                return false;
            }
            float[] calPoints = new float[pointCount];
            string listCalPoints = commandInfo.ParamInfo[3].Value.Substring(1, commandInfo.ParamInfo[3].Value.Length - 2);
            string[] strCalPoints = listCalPoints.Split(',');
            for (int i = 0; i < calPoints.Length; i++)
            {
                calPoints[i] = float.Parse(strCalPoints[i]);
            }

            float[] actuals = new float[pointCount];
            string listActualsPoints = commandInfo.ParamInfo[4].Value.Substring(1, commandInfo.ParamInfo[4].Value.Length - 2);
            string[] strActualsPoints = listActualsPoints.Split(',');
            for (int i = 0; i < actuals.Length; i++)
            {
                actuals[i] = float.Parse(strActualsPoints[i]);
            }
            int year = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[5].Value));
            int month = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[6].Value));
            int day = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[7].Value));
            string strTime = String.Format("{0}-{1}-{2} {3}", year, month, day, DateTime.Now.ToLongTimeString());
            DateTime time = new DateTime();
            try
            {
                time = DateTime.Parse(strTime);
            }
            catch (Exception)
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_Range, commandInfo);
                return false;
            }
            ControllerCalibrationData controllerCalibrationData = new ControllerCalibrationData(UnitType, calPoints, actuals, time);
            controllerCalibrationData.Type = (byte)ControllerCalibrationDataType.U;
            if (!Controller.Commands.SetSelfCalibrationAbsolute(controllerCalibrationData, calibrationRole))
            {
                AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                return false;
            }
            return true;
        }


        private static bool GetPeriodCount(CommandInfo commandInfo)
        {
            // Replies with the number of stored calibration records as a plain integer.
            int segs = TempCalibrationDataMgr.GetTotalCount();

            ScpiListener.Entity.WriteToOutBuffer(String.Format("{0}", segs));
            return true;
        }

        private static bool GetPeriodHeaders(CommandInfo commandInfo)
        {
            //编号，名称，修改日期
            List<CalibrationHeader> hdrs = TempCalibrationDataMgr.GetCalibrationDataHeaders();
            List<string> headerInfos = new List<string>();
            foreach (CalibrationHeader hdr in hdrs)
            {
                // Each header becomes "Id,Name,shortDate,Operator,Note,DataType", with the type as
                // a byte. Every header, including the last, is followed by ';', e.g.
                // "a,...;b,...;".
                string sr = String.Format("{0},{1},{2},{3},{4},{5}", hdr.Id, hdr.Name, hdr.CalibrateDate.ToShortDateString(), hdr.Operator, hdr.Note, (byte)hdr.DataType);
                headerInfos.Add(sr);
            }
            StringBuilder infolist = new StringBuilder();
            foreach (string hdr in headerInfos)
            {
                infolist.Append(String.Format("{0};", hdr));
            }

            ScpiListener.Entity.WriteToOutBuffer(infolist.ToString());
            return true;
        }
        /// <summary>
        /// Parameter 0 must parse as a Guid, otherwise ParameterError. The matching record's
        /// indication bytes are parsed back into controller data and written in the same text form
        /// as GetControllerIndicationCalData.
        /// </summary>
        private static bool GetPeriodCalInfo(CommandInfo commandInfo)
        {
            Guid rowid;
            try
            {
                rowid = new Guid(commandInfo.ParamInfo[0].Value);
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }

            CalibrationDataInfo cdi = TempCalibrationDataMgr.GetCalDataInfo(rowid);
            ControllerCalibrationData cd = ControllerCalibrationData.Parse(cdi.IndicationData);
            string listStr = GetControllerCalString(cd);
            ScpiListener.Entity.WriteToOutBuffer(String.Format("{0}", listStr));
            return true;
        }
        /// <summary>
        /// Returns the restore result directly and never queues an error, even on false.
        /// </summary>
        private static bool SelfCalibrationDataRestore(CommandInfo commandInfo)
        {
            byte unitId = byte.Parse(commandInfo.ParamInfo[0].Value);
            return Controller.Commands.RestoreControllerCalibrationInfo(unitId);
        }
        /// <summary>
        /// Wraps the values in double quotes as a comma list. The trailing comma is removed only
        /// when at least one value was added, e.g. [1,2.5] gives "\"1,2.5\"", and null or empty
        /// gives "\"\"".
        /// </summary>
        private static string GetListQuoteStr(float[] datas)
        {
            StringBuilder strs = new StringBuilder();
            strs.Append('\"');
            if (datas != null)
            {
                foreach (float v in datas)
                {
                    strs.Append(v.ToString());
                    strs.Append(',');
                }
                if (datas.Length > 0)
                    strs.Remove((strs.Length - 1), 1);
            }
            strs.Append('\"');
            return strs.ToString();
        }

        /// <summary>
        /// Parameter 0 holds the setpoint list and parameter 1 the index list, each with its braces
        /// stripped. All checks finish before ResetTempFieldCalSetpoints is called, so any bad
        /// value leaves the setpoints unchanged and queues ParameterError.
        /// </summary>
        private static bool ResetTempFieldFacCalSetpoints(CommandInfo commandInfo)
        {
            try
            {
                string setpointList = commandInfo.ParamInfo[0].Value;
                setpointList = setpointList.Substring(1, setpointList.Length - 2);
                string indexList = commandInfo.ParamInfo[1].Value;
                indexList = indexList.Substring(1, indexList.Length - 2);

                string[] setpointTexts = setpointList.Split(',');
                string[] indexTexts = indexList.Split(',');

                float[] sps = new float[setpointTexts.Length];
                int[] spis = new int[indexTexts.Length];

                for (int i = 0; i < setpointTexts.Length; i++)
                {
                    float v = float.Parse(setpointTexts[i]);
                    // Each setpoint must lie within InnerLRV to InnerURV inclusive; one value
                    // outside that range rejects the whole command.
                    if (v >= ALVENEX.Module.Controller.Controller.Entity.InnerLRV && v <= ALVENEX.Module.Controller.Controller.Entity.InnerURV)
                        sps[i] = v;
                    else
                        throw new Exception();
                }

                for (int i = 0; i < indexTexts.Length; i++)
                {
                    int v = int.Parse(indexTexts[i]);
                    // Each index must point into the setpoint list, e.g. with three setpoints only
                    // 0, 1 and 2 are accepted.
                    if (v >= 0 && v < setpointTexts.Length)
                        spis[i] = v;
                    else
                        throw new Exception();
                }

                Controller.Entity.ResetTempFieldCalSetpoints(sps, spis);

                return true;
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
        }

        /// <summary>
        /// "Manufactor" in parameter 0 (any case) selects Factory, and parameter 1 must then equal
        /// the admin password, ignoring case. Any other role text selects User, and parameter 1 is
        /// hashed with GetPasswordMD5 and compared to DataPassword. The role is assigned even when
        /// the password fails, so callers must act only on a true return.
        /// </summary>
        private static bool CheckRole(CommandInfo commandInfo, out CalibrationRole role)
        {
            role = CalibrationRole.User;
            if (commandInfo.ParamInfo[0].Value.Equals("Manufactor", StringComparison.OrdinalIgnoreCase))
            {
                role = CalibrationRole.Factory;
                if (commandInfo.ParamInfo[1].Value.Equals(AuthorityManager.FacturerAdminPassword, StringComparison.OrdinalIgnoreCase))
                {
                }
                else
                {
                    AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
                    return false;
                }
            }
            else
            {
                role = CalibrationRole.User;
                if (AuthorityManager.DataPassword.Equals(AuthorityManager.GetPasswordMD5(commandInfo.ParamInfo[1].Value), StringComparison.OrdinalIgnoreCase))
                {
                }
                else
                {
                    AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
                    return false;
                }
            }

            return true;
        }

        private static ControllerCalibrationData GetControllerCalData(CommandInfo commandInfo)
        {
            /***
             * <UnitType>，<PointCount>，{<actuallist>}，{<e>}
             * UnitType：ushort；对应单位枚举类型中的枚举值。
            <PointCount>：byte；点数
            {<actuallist>}：List<float>；控制器实际测量值
            {<e>}：List<float>；校准点偏差值，列表数目须与>PointCount值相同
            <date>：DateTime；校准时间
                该条可完成新增数据校准
            */
            ushort UnitType = ushort.Parse(commandInfo.ParamInfo[2].Value);
            // Parameter layout: 2 is the unit type, 3 the count, 4 the actuals, 5 the increments,
            // and 6 to 8 the date. A zero count or an unparsable date queues an error and returns
            // null. Other parse failures throw to the caller.
            byte pointCount = byte.Parse(commandInfo.ParamInfo[3].Value);
            if (pointCount == 0)
            {
                AddMessageToErrorQueue(CommandError.ParameterNotAllowed, commandInfo);
                return null;
            }

            float[] actuals = new float[pointCount];
            string listActualsPoints = commandInfo.ParamInfo[4].Value.Substring(1, commandInfo.ParamInfo[4].Value.Length - 2);
            string[] strActualsPoints = listActualsPoints.Split(',');
            for (int i = 0; i < actuals.Length; i++)
            {
                actuals[i] = float.Parse(strActualsPoints[i]);
            }

            // The increment list is read the same way as the actuals, with the outer characters
            // stripped and only the first pointCount entries used.
            float[] increments = new float[pointCount];
            string listIncrementsPoints = commandInfo.ParamInfo[5].Value.Substring(1, commandInfo.ParamInfo[5].Value.Length - 2);
            string[] strIncrementsPoints = listIncrementsPoints.Split(',');
            for (int i = 0; i < increments.Length; i++)
            {
                increments[i] = float.Parse(strIncrementsPoints[i]);
            }
            int year = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[6].Value));
            int month = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[7].Value));
            int day = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[8].Value));
            string strTime = String.Format("{0}-{1}-{2} {3}", year, month, day, DateTime.Now.ToLongTimeString());
            DateTime time = new DateTime();
            try
            {
                time = DateTime.Parse(strTime);
            }
            catch (Exception)
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_Range, commandInfo);
                return null;
            }
            ControllerCalibrationData controllerCalibrationData = new ControllerCalibrationData(UnitType, actuals, increments, time);
            // The type starts as F; callers set it again from the role.
            controllerCalibrationData.Type = (byte)ControllerCalibrationDataType.F;
            return controllerCalibrationData;
        }
    }
}
