/*
 * Serves board self-test commands that arrive as SCPI text. Initialize clears the listener's
 * commands and sets up its units, status-register masks, logging and beep hooks. It also hands
 * incoming command text to ProcessForwardPressureModuleCommand. Texts starting with "255:" are
 * split by ProccessASCIICommand into a header and an optional parameter and dispatched to one test
 * handler. The handler's short result text is sent back to the client: OK, NO, ERROR1 or a
 * reading. CommandTest runs the same dispatch directly on a string. The handlers share no fields;
 * each queries its own device.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

using ALVENEX.Communication;
using ALVENEX.Communication.Comm;
using ALVENEX.Core;
using ALVENEX.Core.Platform;
using ALVENEX.Wlan.BT.Lrd;
using ALVENEX.Wlan.WIFI.Lrd;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Controller;

using SelreFen.Comm.Core;
using SelreFen.Protocols.SCPI;
using SelreFen.IO.Log;
using SelreFen.OS;
using ALVENEX.Core.Utils;
using SelreFen.OS.Platform;
using SelreFen.Application.Core;
using Tools.ScreenCheck;
using i2csdk;

namespace Tool.MainBoardCheck.SCommandsCollection
{
    public class SCPICommand
    {
        /// <summary>
        /// Runs the same dispatch the SCPI handler uses, so a test can be driven from a plain
        /// string such as "255:R:Volt5".
        /// </summary>
        public static string CommandTest(string cmd)
        {
            return ProccessASCIICommand(cmd);
        }

        private static string ProccessASCIICommand(string cmd)
        {
            
                try
                {
                    // Group 1 is one to three digits, R or W, and an alphanumeric name; group 2 is
                    // whatever follows the next colon. The pattern is not anchored, so leading
                    // text is skipped. For "255:W:BACKLIGHT:80", group 1 is "255:W:BACKLIGHT" and
                    // group 2 is "80"; for "255:R:Volt5" group 2 is empty.
                    Match mat = Regex.Match(cmd.Trim(), @"([0-9]{1,3}:[RW]:[0-9a-zA-Z]+)(?::(.*))*");

                    if (!mat.Success && mat.Groups.Count < 2) return "ERROR";

                    string mainCommand = mat.Groups[1].Value;
                    string param = mat.Groups[2].Value;
                    // Matching is exact and case-sensitive, so "255:r:volt5" finds no case; any
                    // header not listed here ends at the "N/A" return.
                    switch (mainCommand)
                    {
                        case "255:W:TRTC":
                            return WriteTestRTC();
                        case "255:W:TSD":
                            return WriteTestTSD();
                        case "255:W:TUDISK":
                            return WriteTestUsbDisk();
                        case "255:W:TUsbSlave":
                            return TestUsbSlave();
                        case "255:W:TWIFI":
                            return WriteTestWFII();
                        case "255:W:TBLE":
                            return WriteTestBLE();
                        case "255:W:TELE":
                            return WriteTestElectricity();
                        case "255:W:TCTRL":
                            return WriteTestController();
                        case "255:W:BACKLIGHT":
                            return WriteBacklight(param); 
                        case "255:R:Volt3p3":
                            return GetVolt3p3();
                        case "255:R:Volt5":
                            return GetVolt5();
                        case "255:R:Volt12":
                            return GetVolt12();
                        case "255:R:Volt24":
                            return GetVolt24();
                        case "255:W:TDisplay":
                            return WriteTestDisplay();
                        case "255:W:TRegIO":
                            return WriteRegistorIO();
                    }
                }
                catch
                {
                    // Any exception while parsing or inside a handler, including a null cmd
                    // failing at Trim, becomes the reply "ERROR".
                    return "ERROR";
                }
            return "N/A";
        }

        /// <summary>
        /// Wires this class into the shared SCPI listener; ProcessForwardPressureModuleCommand is
        /// private and only assigned here, so no "255:" text is handled before this call.
        /// </summary>
        public static void Initialize()
        {
            // 清除命令
            ALVENEX.Communication.SCPI.SCPICommand.InitialSystemCommands();

            // Registers voltage suffixes, each with its factor relative to "v". For example, "mv"
            // carries 1e-3, so 500 mv scales to 0.5 v.
            ScpiListener.Entity.AddUnits(
                /**
                * Volts(v)
                */
                new UnitInfo(UnitType.Volt, "nv", "v", 1e-9),
                new UnitInfo(UnitType.Volt, "uv", "v", 1e-6),
                new UnitInfo(UnitType.Volt, "mv", "v", 1e-3),
                new UnitInfo(UnitType.Volt, "v", "v", 1),
                new UnitInfo(UnitType.Volt, "kv", "v", 1e3),
                new UnitInfo(UnitType.Volt, "mav", "v", 1e6)
                );

            ScpiListener.Entity.MaxCountOfErrorQueue = 50;

            ScpiListener.Entity.StatusByteEnable
                = StatusByteEnableRegister.QUES
                | StatusByteEnableRegister.OPER
                | StatusByteEnableRegister.MAV
                | StatusByteEnableRegister.ESB
                | StatusByteEnableRegister.MSS;

            ScpiListener.Entity.StandardEventStatusEnable
                = StandardEventStatusEnableRegister.OPC
                | StandardEventStatusEnableRegister.DDE
                | StandardEventStatusEnableRegister.EXE
                | StandardEventStatusEnableRegister.CME
                | StandardEventStatusEnableRegister.PON;

            // ORs in the power-on bit, so the standard event register starts out reporting a
            // power-on. PON is also enabled above, so it counts toward the event summary bit.
            ScpiListener.Entity.StandardEventStatus |= StandardEventStatusRegister.PON;

            ScpiListener.Entity.QuestionableDataStatusEnable
                = QuestionableDataStatusEnableRegister.OverTemperature
                | QuestionableDataStatusEnableRegister.MeasurementInProgress;

            ScpiListener.Entity.OperationStatusEnable
                = OperationStatusEnableRegister.MeasureInProgress;


            ScpiListener.Entity.LogInfo = LogHelper.WriteInfo;
            ScpiListener.Entity.LogError = LogHelper.WriteError;

            // The handler's true or false return tells the listener whether this class consumed
            // the command text.
            ScpiListener.Entity.ProcessCommandHandle = ProcessForwardPressureModuleCommand;

            ScpiListener.Entity.BeepAction = BeepError;

            
        }

        private static void BeepError()
        {
            ALVENEX.Core.Sound.Error();
        }

        /// <summary>
        /// Formats the error as code,"name;header param", with underscores in the enum name turned
        /// into spaces, then beeps and logs it. The absolute code picks the queue: 200–299 goes to
        /// Execution and 300–399 to Device_Specific; any other code is logged but not queued. For a
        /// hypothetical -250 named Bad_Value with header H and no parameter, data is -250,"Bad
        /// Value;H" and it goes to Execution.
        /// </summary>
        private static void AddMessageToErrorQueue(CustomError error, CommandInfo commandInfo)
        {
            BeepError();

            string param = string.Format("{0} {1}", commandInfo.HeaderPart, commandInfo.ParamPart);

            string data = string.Format("{0},\"{1};{2}\"",
                            (int)error, error.ToString().Replace("_", " "), param.Trim());

            LogHelper.WriteError(typeof(SCPICommand), data);

            if (Math.Abs((int)error) >= 200 && Math.Abs((int)error) <= 299)
            {
                ScpiListener.Entity.AddItemToErrorQueue(data, ErrorType.Execution);
            }
            else if (Math.Abs((int)error) >= 300 && Math.Abs((int)error) <= 399)
            {
                ScpiListener.Entity.AddItemToErrorQueue(data, ErrorType.Device_Specific);
            }
        }

        /// <summary>
        /// Same formatting as the CustomError overload, but every execution error is queued as
        /// Execution with no range check.
        /// </summary>
        private static void AddMessageToErrorQueue(ExecutionError error, CommandInfo commandInfo)
        {
            BeepError();

            string param = string.Format("{0} {1}", commandInfo.HeaderPart, commandInfo.ParamPart);

            string data = string.Format("{0},\"{1};{2}\"",
                            (int)error, error.ToString().Replace("_", " "), param.Trim());

            LogHelper.WriteError(typeof(SCPICommand), data);

            ScpiListener.Entity.AddItemToErrorQueue(data, ErrorType.Execution);
        }

        /// <summary>
        /// Same formatting; always queued as Device_Specific.
        /// </summary>
        private static void AddMessageToErrorQueue(DeviceSpecificError error, CommandInfo commandInfo)
        {
            BeepError();

            string param = string.Format("{0} {1}", commandInfo.HeaderPart, commandInfo.ParamPart);

            string data = string.Format("{0},\"{1};{2}\"",
                            (int)error, error.ToString().Replace("_", " "), param.Trim());

            LogHelper.WriteError(typeof(SCPICommand), data);

            ScpiListener.Entity.AddItemToErrorQueue(data, ErrorType.Device_Specific);
        }

        /// <summary>
        /// Same formatting; always queued as Command.
        /// </summary>
        private static void AddMessageToErrorQueue(CommandError error, CommandInfo commandInfo)
        {
            BeepError();

            string param = string.Format("{0} {1}", commandInfo.HeaderPart, commandInfo.ParamPart);

            string data = string.Format("{0},\"{1};{2}\"",
                            (int)error, error.ToString().Replace("_", " "), param.Trim());

            LogHelper.WriteError(typeof(SCPICommand), data);

            ScpiListener.Entity.AddItemToErrorQueue(data, ErrorType.Command);
        }



        #region command handles

        /// <summary>
        /// Claims only texts beginning with "255:" and returns true for them; anything else returns
        /// false. The dispatcher replies "N/A" or "ERROR" when no handler result exists. The empty
        /// check only skips a send when a handler returns empty text, which here can only come from
        /// the voltage readings.
        /// </summary>
        private static bool ProcessForwardPressureModuleCommand(string fullCommandText, IClient client)
        {
            if(fullCommandText.StartsWith("255:"))
            {
                string message = ProccessASCIICommand(fullCommandText);

                if (!string.IsNullOrEmpty(message))
                    client.Send(message);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the external clock over I2C twice, two seconds apart. "OK" means the seconds value
        /// changed, "ERROR2" means it stayed the same, and "ERROR1" means either read failed. The
        /// wrap also counts as a change: 58 becoming 0 passes.
        /// </summary>
        private static string WriteTestRTC()
        {

            I2CDriver i2c = new I2CDriver();
            i2c.Initialize();
            SYSTEMTIME st = new SYSTEMTIME(DateTime.Now);

            if (GetSysTime(out st, i2c))
            {
                // The wait ensures a running clock ticks at least once between the two reads.
                System.Threading.Thread.Sleep(2000);
                SYSTEMTIME st1 = new SYSTEMTIME(DateTime.Now);
                if (GetSysTime(out st1, i2c))
                {
                    if (st1.wSecond != st.wSecond)
                    {
                        return "OK";
                    }
                    else
                        return "ERROR2";
                }
                else
                {
                    return "ERROR1";
                }
            }
            else
            {
                return "ERROR1";
            }

        }

        /// <summary>
        /// 读取外部时钟
        /// </summary>
        /// <param name="i2c">i2c driver handle</param>
        private static bool GetSysTime(out SYSTEMTIME lpTime, I2CDriver i2c)
        {
            // lpTime is preset from UTC time only so the out value is assigned on every path.
            // Callers must check the bool before using it.
            lpTime = new SYSTEMTIME(DateTime.UtcNow);
            try
            {
                const byte SECONDS_REG_ADDR = (byte)0xA2;

                byte[] value = new byte[8];
                // Reads an 8-byte block. Bytes 0–6 hold seconds, minutes, hours, day, weekday,
                // month with a century flag in bit 7, and year. Every field except weekday goes
                // through BCD2DEC.
                if (i2c.Read(i2c.Handle, SECONDS_REG_ADDR, 0x01, (byte)value.Length, ref value))
                {
                    // The masks drop flag bits before conversion: a seconds byte of 0xD9 masks to
                    // 0x59 and decodes to 59.
                    lpTime.wSecond = BCD2DEC((byte)(value[0] & 0x7F));
                    lpTime.wMinute = BCD2DEC((byte)(value[1] & 0x7F));
                    lpTime.wHour = BCD2DEC((byte)(value[2] & 0x3F));
                    lpTime.wDay = BCD2DEC((byte)(value[3] & 0x3F));
                    lpTime.wDayOfWeek = (byte)(value[4] & 0x07);
                    lpTime.wMonth = BCD2DEC((byte)(value[5] & 0x1F));
                    // Bit 7 of the raw month byte, masked out of the month above, selects 1900 or
                    // 2000 as the base added to the decoded year byte.
                    if ((value[5] & 0x80) == 0x80) // 如果是20世纪
                    {
                        lpTime.wYear = (UInt16)((UInt16)BCD2DEC(value[6]) + 1900);
                    }
                    else                           // 否则，就是21世纪
                    {
                        lpTime.wYear = (UInt16)((UInt16)BCD2DEC(value[6]) + 2000);
                    }
                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Packed BCD to binary: high nibble times ten plus low nibble, so 0x47 gives 47. Nibbles
        /// above 9 are not rejected, so 0x1F gives 25.
        /// </summary>
        private static byte BCD2DEC(byte b)
        {
            return (byte)(((b >> 4) * 10) + (b & 0xF));
        }

        /// <summary>
        /// Writes testData as ASCII to diskName\testFileName, reads it back, and returns true only
        /// if the text matches; the finally block deletes the test file. A missing diskName folder
        /// returns false. An exception while opening the first stream is not caught here and
        /// reaches the dispatcher's "ERROR".
        /// </summary>
        private static bool IsDiskOk(string diskName, string testFileName, string testData)
        {
            if (!Directory.Exists(diskName)) return false;

            string path = string.Format(@"{0}\{1}", diskName, testFileName);

            FileStream fs;

            // Truncate empties an existing file, so leftover content from an earlier run cannot
            // lengthen the read-back and fail the comparison.
            FileMode fm = (!File.Exists(path)) ? FileMode.Create : FileMode.Truncate;

            if (!File.Exists(path))
            {
                // Creates any missing folder on the path, such as one named inside testFileName.
                string dir = Path.GetDirectoryName(path);
                if (dir.Length > 0)
                    Directory.CreateDirectory(dir);

                fs = new FileStream(path, FileMode.Create);
            }
            else
                fs = new FileStream(path, fm);

            

            try
            {
                byte[] data = System.Text.Encoding.ASCII.GetBytes(testData);

                fs.Write(data, 0, data.Length);

                // Closing before reopening flushes the written bytes, so the second stream reads
                // them back.
                fs.Close();
                FileStream fsv = new FileStream(path, FileMode.Open);

                data = new byte[fsv.Length];
                fsv.Position = 0;
                fsv.Read(data, 0, data.Length);
                fsv.Close();

                string v = System.Text.Encoding.ASCII.GetString(data, 0, data.Length);
                if (string.Equals(v, testData))
                    return true;
            }
            catch { }
            finally
            {
                File.Delete(path);
            }
            return false;
        }

        private static string WriteTestTSD()
        {
            // Embedding the current time makes each run's content differ from any file an earlier
            // run left behind.
            string data = string.Format("SDTest{0}",DateTime.Now);
            return IsDiskOk(@"Storage_Card", "TSD.txt", data) ? "OK" : "NO";
        }

        private static string WriteTestUsbDisk()
        {
            string data = string.Format("UsbTest{0}", DateTime.Now);
            return IsDiskOk(@"Hard Disk", "UsbTest.txt", data) ? "OK" : "NO";
        }

        private static string TestUsbSlave()
        {
            return "NO";
        }

        private static string WriteTestWFII()
        {
            if (!string.IsNullOrEmpty(WLAN.Entity.GetFrameworkVersion()))
            {
                return "OK";
            }
            return "NO";
        }

        private static string WriteTestBLE()
        {
            string bluetoothStackVersion = string.Empty;
            string ldcStackVersion = string.Empty;
            // Only the query's success matters; both version strings are discarded.
            if (BT.Entity.GetStackVersions(ref bluetoothStackVersion, ref ldcStackVersion))
            {
                return "OK";
            }

            return "NO";
        }

        private static string WriteTestElectricity()
        {
            iVersion ver;
            // A successful firmware version request to the module counts as "OK"; the returned
            // version is discarded.
            return Electricity.Commands.GetFirmwareVersion(out ver) ? "OK" : "NO";
        }

        private static string WriteTestController()
        {
            iVersion ver;
            return Controller.Commands.GetFirmwareVersion(out ver) ? "OK" : "NO";
        }

        /// <summary>
        /// Parses the parameter as an unsigned percentage: "255:W:BACKLIGHT: 60" gives 60. Empty,
        /// negative or non-numeric text yields "NO". No upper bound is checked here.
        /// </summary>
        private static string WriteBacklight(string strParam)
        {
            uint percent;
            string result;

            if (string.IsNullOrEmpty(strParam))
            {
                result = "NO";
            }
            else
            {
                try
                {
                    percent = uint.Parse(strParam.Trim());
                    BackLight.SetBackLightPercent(percent);
                    result = "OK";
                }
                catch
                {
                    result = "NO";
                }
            }

            return result;
        }

        /// <summary>
        /// GetVolt3p3 reads channel 0, GetVolt5 channel 3, GetVolt12 channel 2 and GetVolt24
        /// channel 1, so the channel numbers do not follow the voltage order; the text is returned
        /// unchanged.
        /// </summary>
        private static string GetVolt3p3()
        {
            return PlatformHelper.ADCChannel0VoltageText;
        }

        private static string GetVolt5()
        {
            return PlatformHelper.ADCChannel3VoltageText;
        }

        private static string GetVolt12()
        {
            return PlatformHelper.ADCChannel2VoltageText;
        }

        private static string GetVolt24()
        {
            return PlatformHelper.ADCChannel1VoltageText;
        }

        private static string WriteTestHart()
        {
            return "NO";
        }

        /// <summary>
        /// Holds back the command reply until the modal form is closed, then reports "OK" whatever
        /// the dialog result was.
        /// </summary>
        private static string WriteTestDisplay()
        {
            AudioTestForm.Entity.ShowDialog();
            return "OK";
        }

        /// <summary>
        /// After EnableGPIO3_17(false), the diagnosis input must read LOW. Only then is
        /// EnableGPIO3_17(true) called, after which it must read HIGH. A failed enable call or
        /// either wrong level gives "NO".
        /// </summary>
        private static string WriteRegistorIO()
        {
            bool result = false;
            if (MemRawUtil.EnableGPIO3_17(false))
            {
                result = GPIO.GetLevel(Gpios.GPIO_B_Diagnosis) == GPIOLevel.LOW;
            }
            

            if (result && MemRawUtil.EnableGPIO3_17(true))
            {
                result = GPIO.GetLevel(Gpios.GPIO_B_Diagnosis) == GPIOLevel.HIGH;
            }

            return result ? "OK" : "NO";
        }

        #endregion
    }
}
