/*
 * Handles remote SCPI commands that read or change the link server settings, live-data reporting
 * and simulation, display brightness, language, display decimals, and stored instrument, task and
 * result records. Each handler reads its arguments from commandInfo.ParamInfo by position and
 * replies through ScpiListener.Entity.WriteToOutBuffer. On bad input a handler adds an entry to
 * the error queue and returns false. Most settings are held in static profile and settings
 * classes, so a setter's change is seen by the matching query and by any other code reading the
 * same property.
 */
using System;
using System.Collections.Generic;
using SelreFen.Conversion;
using SelreFen.Protocols.SCPI;
using SelreFen.IO.Log;
using ALVENEX.Core.Platform;
using ALVENEX.Core.Settings;
using ALVENEX.SDC.Serialization;
using ALVENEX.Documenting;
using ALVENEX.Documenting.Serialization.DIResults;
using System.Threading;
using System.Reflection;
using ALVENEX.UI.Components;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.Core;
using SelreFen.MqttR.Client;
using SelreFen.MqttR.Client.Serialization;
using ALVENEX.CloudClient.LinkToServer;
using ALVENEX.LiveDataLog;
using System.Security.Cryptography.X509Certificates;
namespace ALVENEX.SCPI
{
    /// <summary>
    /// PCB命令集
    /// </summary>
    public partial class SCPICommand
    {
        #region Test
        /// <summary>
        /// Replies "0" when the stored company name contains, in any letter case, the provider name
        /// tested below, and "1" for any other name. Because SetLinkPlatform writes exactly one of
        /// two preset names, the reply echoes the last value passed to SetLinkPlatform.
        /// </summary>
        private static bool GetLinkPlatform(CommandInfo commandInfo)
        {
            string companyName = LinkProfile.CompanyName;
            if (companyName.ToLower().Contains("telveria"))
            {
                ScpiListener.Entity.WriteToOutBuffer("0");
            }
            else
            {
                ScpiListener.Entity.WriteToOutBuffer("1");
            }
            return true;
        }
        /// <summary>
        /// A parameter of exactly "1" loads the first preset of company name, broker host, port and
        /// update server. Any other value, including "0" or an unknown string, loads the second
        /// preset. Both presets use port 8870. The first preset's name lacks the substring
        /// GetLinkPlatform looks for, so it reads back as "1".
        /// </summary>
        private static bool SetLinkPlatform(CommandInfo commandInfo)
        {
            if (commandInfo.ParamInfo[0].Value.Equals("1"))
            {
                LinkProfile.CompanyName = "const";
                LinkProfile.ServerIP = "broker.partner.example";
                LinkProfile.ServerPort = 8870;

                UpdateProfile.ServerUrl = "api.partner.example";
            }
            else
            {
                LinkProfile.CompanyName = "telveria";
                LinkProfile.ServerIP = "broker.telveria.example";
                LinkProfile.ServerPort = 8870;

                UpdateProfile.ServerUrl = "api.telveria.example";
            }
            return true;
        }

        /// <summary>
        /// Reports the broker host from LinkProfile. SetLinkServerURL and SetLinkPlatform both
        /// write this same property.
        /// </summary>
        private static bool GetLinkServerURL(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(LinkProfile.ServerIP);
            return true;
        }
        /// <summary>
        /// Stores the parameter as given, with no format check. A later SetLinkPlatform call
        /// overwrites it with a preset host.
        /// </summary>
        private static bool SetLinkServerURL(CommandInfo commandInfo)
        {
            LinkProfile.ServerIP = commandInfo.ParamInfo[0].Value;
            return true;
        }

        /// <summary>
        /// Reports the update server address. SetLinkOTAServerURL and SetLinkPlatform both write
        /// this property.
        /// </summary>
        private static bool GetLinkOTAServerURL(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(UpdateProfile.ServerUrl);
            return true;
        }

        /// <summary>
        /// Stores the parameter unchanged. A later SetLinkPlatform call replaces it with that
        /// preset's update address.
        /// </summary>
        private static bool SetLinkOTAServerURL(CommandInfo commandInfo)
        {
            UpdateProfile.ServerUrl = commandInfo.ParamInfo[0].Value;
            return true;
        }
        #endregion

        #region Test
        /// <summary>
        /// Refreshes the shared _liveData snapshot before reading its Version, so the version and
        /// payload come from the same refresh. The reply has the form "version,base64", where
        /// base64 is the protobuf encoding of the snapshot. The same text is also written to the
        /// info log.
        /// </summary>
        private static bool GetLiveData(CommandInfo commandInfo)
        {
            _liveData.InitialData();
            string featureSupportVerson = _liveData.Version;
            ProtobufSerializer protobufSerializer = new ProtobufSerializer();
            byte[] livedataByte = protobufSerializer.Serialize(_liveData);
            string livedatePB = Convert.ToBase64String(livedataByte);
            LogHelper.WriteInfo(typeof(SCPICommand), string.Format("DATA:Live?: {0},version: {1}", livedatePB,featureSupportVerson));
            ScpiListener.Entity.WriteToOutBuffer($"{featureSupportVerson},{livedatePB}");
            return true;
        }

        /// <summary>
        /// The first parameter turns uploading on only when it is exactly "1". The optional second
        /// parameter replaces the default interval of 1000 and must lie in 1000 to 100000
        /// inclusive. For example, "1,500" and "1,200000" are both rejected with Data_out_of_Range,
        /// while "1" alone uses 1000.
        /// </summary>
        private static bool SetUpLoadLiveData(CommandInfo commandInfo)
        {
            bool status = false;
            int uploadInterval = 1000;
            try
            {
                status = commandInfo.ParamInfo[0].Value.Equals("1");

                // An absent or empty second parameter keeps the default. A non-numeric one makes
                // int.Parse throw, and the catch below reports it.
                if (commandInfo.ParamInfo.Length > 1 && !string.IsNullOrEmpty(commandInfo.ParamInfo[1].Value))
                {
                    uploadInterval = int.Parse(commandInfo.ParamInfo[1].Value);
                    if (uploadInterval < 1000 || uploadInterval > 100000)
                    {
                        AddMessageToErrorQueue(ExecutionError.Data_out_of_Range, commandInfo);
                        return false;
                    }
                }
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_Range, commandInfo);
                return false;
            }
            // The BLE module decides whether the change took effect. A false return is reported as
            // an execution error, not a range error.
            if (BTLE.BLE.Entity.DataLiveUpLoadStatusChanged(status, uploadInterval))
            {
                return true;
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                return false;
            }
        }

        /// <summary>
        /// Refreshes _deviceInfo, encodes it as protobuf, then as Base64, and replies with that
        /// text alone, with no version prefix.
        /// </summary>
        private static bool GetDeviceInfo(CommandInfo commandInfo)
        {
            _deviceInfo.InitialData();
            ProtobufSerializer protobufSerializer = new ProtobufSerializer();
            var deviceInfoByte = protobufSerializer.Serialize(_deviceInfo);
            string deviceInfoPB = Convert.ToBase64String(deviceInfoByte);
            LogHelper.WriteInfo(typeof(SCPICommand), "DATA:DEViceinfo?: " + deviceInfoPB);
            ScpiListener.Entity.WriteToOutBuffer(deviceInfoPB);
            return true;
        }

        /// <summary>
        /// Both parameters must be present and the first must parse as a ushort. Any failure, such
        /// as "70000" or a missing second value, is caught and reported as Data_out_of_Range.
        /// </summary>
        private static bool SetExceptionTestEnable(CommandInfo commandInfo)
        {
            try
            {
                ushort error = ushort.Parse(commandInfo.ParamInfo[0].Value);
                bool isAutoLog = commandInfo.ParamInfo[1].Value.Equals("1", StringComparison.OrdinalIgnoreCase);
                return true;
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_Range, commandInfo);
                return false;
            }
        }

        /// <summary>
        /// Only "1" enables logging. The Writer null check stops a repeated enable from
        /// initializing the logger a second time. Any other value uninitializes it, even when it
        /// was never started.
        /// </summary>
        private static bool SetLiveDataLogState(CommandInfo commandInfo)
        {
            bool enable = commandInfo.ParamInfo[0].Value == "1";
            if (enable)
            {
                if (LiveDataLogger.Writer == null)
                {
                    LiveDataLogger.Initialize(FilePath.LiveDataLogFilePath);
                }
            }
            else
            {
                LiveDataLogger.Uninitialize();
            }
            return true;
        }

        #region SimulateLiveData

        /// <summary>
        /// Decodes the Base64 parameter into a LiveDataProto and copies it into the controller's
        /// simulation buffers through SetSimulateLivedata. A bad Base64 string, a protobuf decode
        /// error or a missing parameter returns false, and adds no entry to the error queue.
        /// </summary>
        public static bool SetSimulateLiveData(CommandInfo commandInfo)
        {
            try
            {
                string base64Str = commandInfo.ParamInfo[0].Value;
                ProtobufSerializer protobufSerializer = new ProtobufSerializer();
                var livedataByte = Convert.FromBase64String(base64Str);
                LiveDataProto livedatePB = protobufSerializer.Deserialize<LiveDataProto>(livedataByte);
                SetSimulateLivedata(livedatePB);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the snapshot with GetPBFromLivedata and replies with its protobuf bytes as
        /// Base64. Any exception returns false without an error-queue entry.
        /// </summary>
        public static bool GetSimulateLiveData(CommandInfo commandInfo)
        {
            try
            {
                var livedate = GetPBFromLivedata();
                ProtobufSerializer protobufSerializer = new ProtobufSerializer();
                var livedatePB = protobufSerializer.Serialize(livedate);
                string base64Str = Convert.ToBase64String(livedatePB);
                ScpiListener.Entity.WriteToOutBuffer(base64Str);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Copies Controller.Entity.Livedata field by field into a new LiveDataProto. DiagnosisData
        /// is created first so the diagnosis section below always has an object to fill. The field
        /// pairings, including the proto's own spellings such as BlowerRargetSpeedPwm, must match
        /// those in SetSimulateLivedata for a value to survive a round trip.
        /// </summary>
        public static LiveDataProto GetPBFromLivedata()
        {
            LiveDataProto livedatePB = new LiveDataProto();
            livedatePB.DiagnosisData = new DiagnosisLiveDataProto();
            ALVENEX.Module.Controller.LiveData live = Controller.Entity.Livedata;
            //Header
            livedatePB.TickCounter = live.TickCounter;
            livedatePB.DataType = live.DataType;
            //status
            livedatePB.MeasureConfig = live.MeasureConfig;
            livedatePB.Status = live.Status;
            //Controller
            livedatePB.TargetTemperature = live.TargetTemperature;
            livedatePB.CurrentTemperatureRaw = live.CurrentTemperatureRaw;
            livedatePB.CurrentTemperatureCalibrated = live.CurrentTemperatureCalibrated;
            livedatePB.IntRefTemperature = live.IntRefTemperature;
            livedatePB.ExtRefTemperature = live.ExtRefTemperature;
            livedatePB.TargetSlewRate = live.TargetSlewRate;
            livedatePB.CurrentSlewRate = live.CurrentSlewRate;
            livedatePB.BoardTargetTemperature = live.BoardTargetTemperature;
            livedatePB.BoardCurrentTemperatureRaw = live.BoardCurrentTemperatureRaw;
            livedatePB.EnvironmentTemperature = live.EnvironmentTemperature;
            livedatePB.KcoupleTemperature = live.KcoupleTemperature;

            livedatePB.BlenderTargetSpeed = live.BlenderTargetSpeed;
            livedatePB.BlenderCurrentSpeed = live.BlenderCurrentSpeed;
            livedatePB.BlenderCoolingFanSpeed = live.BlenderCoolingFanSpeed;
            livedatePB.BlenderCurrent = live.BlenderCurrent;

            livedatePB.BlenderValveValue = live.BlenderValveValue;

            livedatePB.ExtHeatingPwm = live.ExtHeatingPwm;
            livedatePB.IntHeatingPwm = live.IntHeatingPwm;

            //压缩机
            livedatePB.CompressorTargetFrequency = live.CompressorTargetFrequency;
            livedatePB.CompressorCurrentFrequency = live.CompressorCurrentFrequency;
            livedatePB.CompressorOutTemperature = live.CompressorOutTemperature;
            livedatePB.CompressorInTemperature = live.CompressorInTemperature;
            livedatePB.CompressorBodyTemperature = live.CompressorBodyTemperature;
            livedatePB.CompressorCurrent = live.CompressorCurrent;
            livedatePB.CompressorErrorstate = live.CompressorErrorState;
            livedatePB.MainFanTargetSpeed = live.MainFanTargetSpeed;
            livedatePB.MainFanSpeed = live.MainFanSpeed;
            livedatePB.BlowerRargetSpeedPwm = live.BlowerTargetSpeedPwm;
            livedatePB.BlowerSpeed = live.BlowerSpeed;
            livedatePB.AcVoltage = live.AcVoltage;
            livedatePB.AcFrequency = live.AcFrequency;

            livedatePB.AcCurrent = live.AcCurrent;
            livedatePB.DcVoltage = live.DcVoltage;
            livedatePB.DcCurrent = live.DcCurrent;
            livedatePB.NetPower = live.NetPower;

            livedatePB.IsCompressorAvailable = live.IsCompressorAvailable;


            // Diagnosis values come from the static LiveData.DiagnosisData, not from the live
            // instance read above.
            DiagnosisLiveData dione = ALVENEX.Module.Controller.LiveData.DiagnosisData;
            DiagnosisLiveDataProto proto = livedatePB.DiagnosisData;
            proto.VoltageFor12V = dione.VoltageFor12V;
            proto.VoltageFor5V = (dione.VoltageFor5V);
            proto.VoltageForOvertemp = (dione.VoltageForOverTemp);
            proto.NtcBoardTemperature = (dione.NTCBoardTemperature);
            proto.VoltageFord33 = (dione.VoltageForD3_3);
            proto.McuTemperature = (dione.MCUTemperature);
            proto.SmokeFanPwm = (dione.SmokeFanPwm);
            proto.SmokeFanRate = (dione.SmokeFanRate);
            proto.TopFanPwm = (dione.TopFanPwm);
            proto.CompressorStatus = (dione.CompressorStatus);
            proto.RitioResistanceValue = (dione.RitioResistanceValue);
            //error
            proto.AcHeatingErrorStatus = (dione.ACHeatingErrorStatus);
            proto.BlederDriverErrorStatus = (dione.BlederDriverErrorStatus);
            proto.BlederControllerErrorStatus = (dione.BlederControllerErrorStatus);
            proto.CompressorDcCurrentErrorsStatus = (dione.Compressor_DC_CurrentErrorStatus);
            proto.Ad7193CommunacationErrorStatus = (dione.AD7193CommunacationErrorStatus);
            proto.FocCommunacationErrorStatus = (dione.FOCCommunacationErrorStatus);
            proto.StorageCommunacationErrorStatus = (dione.StorageCommunacationErrorStatus);
            proto.DriverSeriousError = (dione.DriverSeriousError);



            proto.CompressorInPressure = (dione.CompressorInPressure);
            proto.CompressorOutPressure = (dione.CompressorOutPressure);
            proto.ConstantCurrent = (dione.ConstantCurrent);

            return livedatePB;
        }
        /// <summary>
        /// Writes every proto field into Controller.SimulateLivedata, the reverse of the pairing in
        /// GetPBFromLivedata. Diagnosis fields go into Controller.SimulateDiagnosisdata.
        /// </summary>
        public static void SetSimulateLivedata(LiveDataProto livedatePB)
        {
            Controller.SimulateLivedata.TickCounter = (livedatePB.TickCounter);
            Controller.SimulateLivedata.DataType = (livedatePB.DataType);

            Controller.SimulateLivedata.MeasureConfig = (livedatePB.MeasureConfig);
            Controller.SimulateLivedata.Status = (livedatePB.Status);

            Controller.SimulateLivedata.TargetTemperature = livedatePB.TargetTemperature;
            Controller.SimulateLivedata.CurrentTemperatureRaw = livedatePB.CurrentTemperatureRaw;
            Controller.SimulateLivedata.CurrentTemperatureCalibrated = livedatePB.CurrentTemperatureCalibrated;
            Controller.SimulateLivedata.IntRefTemperature = livedatePB.IntRefTemperature;
            Controller.SimulateLivedata.ExtRefTemperature = livedatePB.ExtRefTemperature;
            Controller.SimulateLivedata.TargetSlewRate = livedatePB.TargetSlewRate;
            Controller.SimulateLivedata.CurrentSlewRate = (livedatePB.CurrentSlewRate);

            Controller.SimulateLivedata.BoardTargetTemperature = (livedatePB.BoardTargetTemperature);
            Controller.SimulateLivedata.BoardCurrentTemperatureRaw = (livedatePB.BoardCurrentTemperatureRaw);
            Controller.SimulateLivedata.EnvironmentTemperature = (livedatePB.EnvironmentTemperature);
            Controller.SimulateLivedata.KcoupleTemperature = (livedatePB.KcoupleTemperature);

            Controller.SimulateLivedata.BlenderTargetSpeed = (livedatePB.BlenderTargetSpeed);
            Controller.SimulateLivedata.BlenderCurrentSpeed = (livedatePB.BlenderCurrentSpeed);
            Controller.SimulateLivedata.BlenderCoolingFanSpeed = (livedatePB.BlenderCoolingFanSpeed);
            Controller.SimulateLivedata.BlenderCurrent = (livedatePB.BlenderCurrent);
            Controller.SimulateLivedata.BlenderValveValue = (livedatePB.BlenderValveValue);

            Controller.SimulateLivedata.ExtHeatingPwm = (livedatePB.ExtHeatingPwm);
            Controller.SimulateLivedata.IntHeatingPwm = (livedatePB.IntHeatingPwm);

            Controller.SimulateLivedata.CompressorTargetFrequency = (livedatePB.CompressorTargetFrequency);
            Controller.SimulateLivedata.CompressorCurrentFrequency = (livedatePB.CompressorCurrentFrequency);
            Controller.SimulateLivedata.CompressorOutTemperature = (livedatePB.CompressorOutTemperature);
            Controller.SimulateLivedata.CompressorInTemperature = (livedatePB.CompressorInTemperature);
            Controller.SimulateLivedata.CompressorBodyTemperature = (livedatePB.CompressorBodyTemperature);
            Controller.SimulateLivedata.CompressorCurrent = (livedatePB.CompressorCurrent);
            Controller.SimulateLivedata.CompressorErrorState = (livedatePB.CompressorErrorstate);

            Controller.SimulateLivedata.MainFanTargetSpeed = (livedatePB.MainFanTargetSpeed);
            Controller.SimulateLivedata.MainFanSpeed = (livedatePB.MainFanSpeed);
            Controller.SimulateLivedata.BlowerTargetSpeedPwm = (livedatePB.BlowerRargetSpeedPwm);
            Controller.SimulateLivedata.BlowerSpeed = (livedatePB.BlowerSpeed);

            Controller.SimulateLivedata.AcVoltage = (livedatePB.AcVoltage);
            Controller.SimulateLivedata.AcFrequency = (livedatePB.AcFrequency);

            Controller.SimulateLivedata.AcCurrent = (livedatePB.AcCurrent);
            Controller.SimulateLivedata.DcVoltage = (livedatePB.DcVoltage);
            Controller.SimulateLivedata.DcCurrent = (livedatePB.DcCurrent);
            Controller.SimulateLivedata.NetPower = (livedatePB.NetPower);
            // IsAc220V is not carried in the proto, so the simulated data always reports true
            // here, whatever the input.
            Controller.SimulateLivedata.IsAc220V = (true);
            Controller.SimulateLivedata.IsCompressorAvailable = (livedatePB.IsCompressorAvailable);

            DiagnosisLiveData dione = Controller.SimulateDiagnosisdata;
            DiagnosisLiveDataProto proto = livedatePB.DiagnosisData;
            // A message without a diagnosis section leaves the simulated diagnosis values as they
            // were. proto is only read inside this block, so a null proto never gets dereferenced.
            if (livedatePB.DiagnosisData != null)
            {
                dione.VoltageFor12V = proto.VoltageFor12V;
                dione.VoltageFor5V = (proto.VoltageFor5V);
                dione.VoltageForOverTemp = (proto.VoltageForOvertemp);
                dione.NTCBoardTemperature = (proto.NtcBoardTemperature);
                dione.VoltageForD3_3 = (proto.VoltageFord33);
                dione.MCUTemperature = (proto.McuTemperature);
                dione.SmokeFanPwm = (proto.SmokeFanPwm);
                dione.SmokeFanRate = (proto.SmokeFanRate);
                dione.TopFanPwm = (proto.TopFanPwm);
                dione.CompressorStatus = (proto.CompressorStatus);
                dione.RitioResistanceValue = (proto.RitioResistanceValue);
                //err
                dione.ACHeatingErrorStatus = (proto.AcHeatingErrorStatus);
                dione.BlederDriverErrorStatus = (proto.BlederDriverErrorStatus);
                dione.BlederControllerErrorStatus = (proto.BlederControllerErrorStatus);
                dione.Compressor_DC_CurrentErrorStatus = (proto.CompressorDcCurrentErrorsStatus);
                dione.AD7193CommunacationErrorStatus = (proto.Ad7193CommunacationErrorStatus);
                dione.FOCCommunacationErrorStatus = (proto.FocCommunacationErrorStatus);
                dione.StorageCommunacationErrorStatus = (proto.StorageCommunacationErrorStatus);
                dione.DriverSeriousError = (proto.DriverSeriousError);



                dione.CompressorInPressure = (proto.CompressorInPressure);
                dione.CompressorOutPressure = (proto.CompressorOutPressure);
                dione.ConstantCurrent = (proto.ConstantCurrent);
            }
        }

        /// <summary>
        /// Simulation mode is on only for exactly "1". Any other value switches it off. A missing
        /// parameter throws and returns false.
        /// </summary>
        public static bool SetSimulateState(CommandInfo commandInfo)
        {
            try
            {
                Controller.IsSimulateState = commandInfo.ParamInfo[0].Value == "1";
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
        #endregion

        #region BackLight
        /// <summary>
        /// The second parameter is the level and the first selects how to read it. NaN and infinity
        /// are rejected, as is text float.Parse cannot read.
        /// </summary>
        private static bool SetDisplayBrightness(CommandInfo commandInfo)
        {
            float value = float.NaN;
            try
            {
                value = float.Parse(commandInfo.ParamInfo[1].Value);
                if (float.IsNaN(value) || float.IsInfinity(value))
                    throw new Exception("Value not a number");
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_Range, commandInfo);
                return false;
            }

            UInt32 percent = 0;
            // The "Percentage" mode clamps the level to 0..100 and truncates it, so 55.9 becomes
            // 55 and -3 becomes 0.
            if (commandInfo.ParamInfo[0].Value == "Percentage")
            {
                if (value > 100)
                    percent = 100;
                else if (value < 0)
                    percent = 0;
                else
                    percent = (UInt32)value;
            }
            else if (commandInfo.ParamInfo[0].Value == "Value")
            {
                // The "Value" mode maps linearly, with 200 giving 0 and 4095 giving 100. For
                // example, 2147.5 gives (1947.5 × 100) / 3895 = 50. The result is then clamped and
                // truncated like the percentage mode.
                float scaled = (value - 200) * 100 / 3895;

                if (scaled > 100)
                    percent = 100;
                else if (scaled < 0)
                    percent = 0;
                else
                    percent = (UInt32)scaled;
            }
            // SystemSettings.Brightness is updated only after the backlight accepts the
            // percentage. The stored value therefore stays what QueryDisplayBrightness reports
            // when the hardware call fails.
            if (BackLight.SetBackLightPercent(percent))
            {
                SystemSettings.Brightness = percent;
                return true;
            }
            else
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
        }

        /// <summary>
        /// Reports the stored percentage, either directly or converted back to the raw scale.
        /// Because the setter truncates, a raw set of 2150 stores 50 and reads back as 2147.5.
        /// </summary>
        private static bool QueryDisplayBrightness(CommandInfo commandInfo)
        {
            string result = string.Empty;
            UInt32 percent = SystemSettings.Brightness;
            if (commandInfo.ParamInfo[0].Value == "Percentage")
            {
                result = string.Format("{0}", percent);
            }
            else if (commandInfo.ParamInfo[0].Value == "Value")
            {
                // Inverse of the mapping in SetDisplayBrightness, rounded to two decimals. For
                // example, 50 % gives 0.5 × 3895 + 200 = 2147.5.
                result = string.Format("{0}", Math.Round((float)(((float)percent / 100) * 3895 + 200), 2));
            }

            // Any mode other than "Percentage" or "Value" leaves result empty, so an empty reply
            // is sent.
            ScpiListener.Entity.WriteToOutBuffer(result);
            return true;
        }
        #endregion

        #region Language
        /// <summary>
        /// Asking for the current language succeeds at once, without validation or reboot. Any
        /// other name must appear in ALVENEXHost.Language, or the command fails with
        /// Data_out_of_Range before anything is changed.
        /// </summary>
        private static bool SetLanguage(CommandInfo commandInfo)
        {
            string currentLanguage = Helper.GetCurrentLanguageName();
            string targetLanguage = commandInfo.ParamInfo[0].Value;
            if (currentLanguage != targetLanguage)
            {
                if (!ALVENEXHost.Language.Contains(targetLanguage))
                {
                    AddMessageToErrorQueue(ExecutionError.Data_out_of_Range, commandInfo);
                    return false;
                }
                LogHelper.WriteInfo(typeof(SCPICommand), string.Format("Local: Set Language:{0}", targetLanguage));
                Helper.SetCurrentLanguageName(targetLanguage);
                // Blocks the command thread for one second after the language is stored, before
                // deciding whether to reboot.
                Thread.Sleep(1000);
                bool isReboot = true;
                // The reboot happens by default. It is skipped only when a non-empty second
                // parameter is something other than "1", for example "zh,0".
                if (commandInfo.ParamInfo.Length > 1 && !string.IsNullOrEmpty(commandInfo.ParamInfo[1].Value))
                    isReboot = commandInfo.ParamInfo[1].Value.Equals("1", StringComparison.OrdinalIgnoreCase);
                if (isReboot)
                    PlatformHelper.ReBoot();
            }

            return true;
        }

        /// <summary>
        /// Replies with the language name from Helper, the same name SetLanguage compares against.
        /// </summary>
        private static bool QueryLanguage(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(Helper.GetCurrentLanguageName());
            return true;
        }
        #endregion

        /// <summary>
        /// The first parameter goes through TrimQuoteStr and is then shown in a warning box with an
        /// empty caption and a single OK button. The command returns true in every case.
        /// </summary>
        private static bool DisplayMessagebox(CommandInfo commandInfo)
        {
            string messageText = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            IMessageBox.Show(messageText, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, 5000);
            return true;
        }

        #region Display

        /// <summary>
        /// Reports Controller.Entity.Decimals, the value that SetDisplayControllerDecimal pushes
        /// into the controller.
        /// </summary>
        private static bool GetDisplayControllerDecimal(CommandInfo commandInfo)
        {
            string decimals = string.Format("{0}", Controller.Entity.Decimals);
            ScpiListener.Entity.WriteToOutBuffer(decimals);
            return true;
        }

        /// <summary>
        /// Only a parse failure is checked here. Any integer that parses is stored in
        /// ControlConfigSettings before the controller is updated, so an exception from
        /// SetControllerDecimals leaves the new value stored while the command reports an error.
        /// </summary>
        private static bool SetDisplayControllerDecimal(CommandInfo commandInfo)
        {
            try
            {
                int decimals = int.Parse(commandInfo.ParamInfo[0].Value);
                ControlConfigSettings.ControlResolution = decimals;
                Controller.Entity.SetControllerDecimals(decimals);
                return true;
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_Range, commandInfo);
                return false;
            }
        }

        /// <summary>
        /// Reports the decimals that the external reference channel currently uses.
        /// </summary>
        private static bool GetDisplayRefDecimals(CommandInfo commandInfo)
        {
            string decimals = string.Format("{0}", ExternalReferenceChannel.Entity.Decimals);
            ScpiListener.Entity.WriteToOutBuffer(decimals);
            return true;
        }

        /// <summary>
        /// Follows the same order as the controller setter: persist to ControlConfigSettings first,
        /// then apply the value to the channel. A non-integer parameter gives Data_out_of_Range.
        /// </summary>
        private static bool SetDisplayRefDecimals(CommandInfo commandInfo)
        {
            try
            {
                int decimals = int.Parse(commandInfo.ParamInfo[0].Value);
                ControlConfigSettings.ExternalResolution = decimals;
                ExternalReferenceChannel.Entity.SetExChannelDecimal(decimals);
                return true;
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_Range, commandInfo);
                return false;
            }
        }

        /// <summary>
        /// Reads the stored setting rather than either channel, so it reflects the last successful
        /// SetCHTempDecimals.
        /// </summary>
        private static bool GetCHTempDecimals(CommandInfo commandInfo)
        {
            string decimals = string.Format("{0}", ElectricitySettings.CHTemperatureResolution);
            ScpiListener.Entity.WriteToOutBuffer(decimals);
            return true;
        }

        /// <summary>
        /// One value is applied to both channels, and the setting is persisted only after both
        /// calls return. If either channel call throws, nothing is stored.
        /// </summary>
        private static bool SetCHTempDecimals(CommandInfo commandInfo)
        {
            try
            {
                int decimals = int.Parse(commandInfo.ParamInfo[0].Value);
                Electricity.Entity.SetCH1TempDecimals(decimals);
                Electricity.Entity.SetCH2TempDecimals(decimals);
                ElectricitySettings.CHTemperatureResolution = decimals;
                return true;
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_Range, commandInfo);
                return false;
            }
        }

        /// <summary>
        /// Reports the stored current and voltage resolution. No setter for it is shown.
        /// </summary>
        private static bool GetCHElectricItemsDecimals(CommandInfo commandInfo)
        {
            string decimals = string.Format("{0}", ElectricitySettings.CurrentVoltageResolution);
            ScpiListener.Entity.WriteToOutBuffer(decimals);
            return true;
        }

        #endregion
        /// <summary>
        /// Every record command below first requires ALVENEXHost.TASKEnable and fails with
        /// Function_Not_Support when it is off. The condition is quote-trimmed before SCPIManager
        /// counts the matching results.
        /// </summary>
        private static bool QueryResultSearchCount(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            string condition = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            int count = SCPIManager.GetResultCountByCandition(condition);

            ScpiListener.Entity.WriteToOutBuffer(count.ToString());
            return true;
        }

        /// <summary>
        /// The start and end positions are parsed without a catch, so a non-numeric value throws to
        /// the caller instead of adding an error-queue entry.
        /// </summary>
        private static bool QueryResultSearchHeader(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            string condition = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            int start = int.Parse(commandInfo.ParamInfo[1].Value);
            int end = int.Parse(commandInfo.ParamInfo[2].Value);
            List<DIResult> headerList = SCPIManager.LoadResultSearchPage(start, end, condition);

            ushort length;
            string content = ConvertToBase64(headerList, out length);

            // The reply is "DIResult,content,length": the record type's name, the Base64 data and
            // the length from ConvertToBase64, in that order.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", typeof(DIResult).Name, content, length));

            return true;
        }

        /// <summary>
        /// The first parameter names a category, matched in any letter case: instrument, task or
        /// result. Any other category deletes nothing and still returns true. The second parameter
        /// is read the same way in all three branches.
        /// </summary>
        private static bool ExecuteDelete(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            if (commandInfo.ParamInfo[0].Value.ToLower() == "instrument")
            {
                string instrumet = commandInfo.ParamInfo[1].Value;
                // For a quoted list, the surrounding double quotes are stripped and the rest is
                // split on commas. For example, "\"a,b\"" becomes a and b. A quoted ALL counts as
                // a record name, not as delete-all.
                if (IsQuoStr(instrumet))
                {
                    string[] deleteList = instrumet.Trim(new char[] { '"' }).Split(new char[] { ',' });
                    SCPIManager.DeleteInstruments(deleteList);
                }
                else if (instrumet.ToUpper() == "ALL")
                {
                    SCPIManager.DeleteAllInstruments();
                }
                else
                {
                    // An unquoted list is split on commas as is, without trimming, so "a, b"
                    // yields "a" and " b".
                    string[] deleteList = instrumet.Split(new char[] { ',' });
                    SCPIManager.DeleteInstruments(deleteList);
                }
            }
            else if (commandInfo.ParamInfo[0].Value.ToLower() == "task")
            {
                string task = commandInfo.ParamInfo[1].Value;
                // Follows the same quoted, ALL and plain-list handling as the instrument branch,
                // applied to tasks.
                if (IsQuoStr(task))
                {
                    string[] deleteList = task.Trim(new char[] { '"' }).Split(new char[] { ',' });
                    SCPIManager.DeleteTasks(deleteList);
                }
                else if (task.ToUpper() == "ALL")
                {
                    SCPIManager.DeleteAllTasks();
                }
                else
                {
                    string[] deleteList = task.Split(new char[] { ',' });
                    SCPIManager.DeleteTasks(deleteList);
                }
            }
            else if (commandInfo.ParamInfo[0].Value.ToLower() == "result")
            {
                string result = commandInfo.ParamInfo[1].Value;
                // Follows the same quoted, ALL and plain-list handling as above, applied to stored
                // results.
                if (IsQuoStr(result))
                {
                    string[] deleteList = result.Trim(new char[] { '"' }).Split(new char[] { ',' });
                    SCPIManager.DeleteResults(deleteList);
                }
                else if (result.ToUpper() == "ALL")
                {
                    SCPIManager.DeleteAllResults();
                }
                else
                {
                    string[] deleteList = result.Split(new char[] { ',' });
                    SCPIManager.DeleteResults(deleteList);
                }
            }
            return true;
        }
    }
}
