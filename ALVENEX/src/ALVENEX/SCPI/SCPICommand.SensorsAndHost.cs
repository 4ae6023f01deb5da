/*
 * Serves SCPI commands from a PC host: browsing and editing the sensor table, managing the
 * external reference probe, reading an over-temperature flag, and getting or setting host
 * identity, range, profile entries and file versions. A sensor kind is given either as a numeric
 * SensorType or as a keyword such as "RTD"; the number is tried first, and a parse exception falls
 * through to a keyword switch. Sensor records move as Base64 text and are saved to TableUUTSensor
 * by Id, replacing any existing row. Probe handlers first require ExternalReferenceChannel.Entity
 * to be online with the matching category.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using ALVENEX.Core;
using ALVENEX.Core.Module;
using ALVENEX.Core.Settings;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.SDC;
using ALVENEX.UI.Setup;
using ALVENEX.Wlan;
using SelreFen.Application;
using SelreFen.Application.Core;
using SelreFen.IO.Log;
using SelreFen.IO.Profile;
using SelreFen.Protocols.SCPI;
using SelreFen.OS;
using ALVENEX.UI.Base;
using SelreFen.Conversion;
using ALVENEX.Windows;
using ALVENEX.UI.Components;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.SPRTS;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;
using SelreFen.SensorLib.DataAccess;
using ALVENEX.UI.Documenting;
using SelreFen.SensorLib;

namespace ALVENEX.SCPI
{
    using System.IO;

    public partial class SCPICommand
    {
        /// <summary>
        /// Negative numeric codes that the handlers cast to ExecutionError when queuing. -200 is
        /// used when the reference state does not fit the command, -220 for bad parameters and -256
        /// for a missing file.
        /// </summary>
        private const int ScpiErrorNotApplicable = -200;
        private const int ScpiErrorParameter = -220;
        private const int ScpiErrorFileNotFound = -256;

        /// <summary>
        /// 给PC-host使用的接口
        /// </summary>
        private static bool GetSensorsCount(CommandInfo commandInfo)
        {
            int result = 0;

            try
            {
                // A numeric parameter is cast straight to SensorType. A keyword such as "RTD"
                // makes int.Parse throw, which sends control to the keyword switch below.
                SensorType type = (SensorType)int.Parse(commandInfo.ParamInfo[0].Value);
                result = TableUUTSensor.GetTotalCount(type, false);
            }
            catch
            {
                switch (commandInfo.ParamInfo[0].Value)
                {
                    case "RTD":
                        result = TableUUTSensor.GetTotalCount(SensorType.RTDSensor, false);
                        break;
                    case "SPRT":
                        result = TableUUTSensor.GetTotalCount(SensorType.SPRTSensor, false);
                        break;
                    case "CVD":
                        result = TableUUTSensor.GetTotalCount(SensorType.RTDCVDSensor, false);
                        break;
                    case "NTC":
                        result = TableUUTSensor.GetTotalCount(SensorType.NTCSensor, false);
                        break;
                    case "NTC_SH2":
                        result = TableUUTSensor.GetTotalCount(SensorType.NTC_SH2Sensor, false);
                        break;
                    // SMART counts SPRT and CVD records together and passes true, rather than
                    // false, as the second argument.
                    case "SMART":
                        List<SensorType> types = new List<SensorType>();
                        types.Add(SensorType.SPRTSensor);
                        types.Add(SensorType.RTDCVDSensor);
                        result = TableUUTSensor.GetTotalCount(types, true);
                        break;
                    // UUT uses the overload with no arguments. An unmatched keyword leaves result
                    // at 0, so the reply is "0" rather than an error.
                    case "UUT":
                        result = TableUUTSensor.GetTotalCount();
                        break;
                }
            }

            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}", result));
            return true;
        }

        private static bool GetSensorsHeader(CommandInfo commandInfo)
        {
            // start and count are parsed outside the try. Non-integer values therefore throw out
            // of the handler instead of reaching the keyword fallback.
            int start = int.Parse(commandInfo.ParamInfo[1].Value);
            int count = int.Parse(commandInfo.ParamInfo[2].Value);
            List<SensorHeader> sensorHeaders = new List<SensorHeader>();

            try
            {
                SensorType type = (SensorType)int.Parse(commandInfo.ParamInfo[0].Value);
                sensorHeaders = TableUUTSensor.LoadSensorHeaders(type, false, start, count);
            }
            catch
            {
                switch (commandInfo.ParamInfo[0].Value)
                {
                    case "UUT":
                        sensorHeaders = TableUUTSensor.LoadSensorHeaders(start, count);
                        break;
                    case "SPRT":
                        sensorHeaders = TableUUTSensor.LoadSensorHeaders(SensorType.SPRTSensor, false, start, count);
                        break;
                    case "RTD":
                        sensorHeaders = TableUUTSensor.LoadSensorHeaders(SensorType.RTDSensor, false, start, count);
                        break;
                    case "CVD":
                        sensorHeaders = TableUUTSensor.LoadSensorHeaders(SensorType.RTDCVDSensor, false, start, count);
                        break;
                    case "NTC":
                        sensorHeaders = TableUUTSensor.LoadSensorHeaders(SensorType.NTCSensor, false, start, count);
                        break;
                    case "NTC_SH2":
                        sensorHeaders = TableUUTSensor.LoadSensorHeaders(SensorType.NTC_SH2Sensor, false, start, count);
                        break;
                    // Uses the same SPRT/CVD pairing as the count query, listed in the opposite
                    // order, with true as the flag.
                    case "SMART":
                        List<SensorType> types = new List<SensorType>();
                        types.Add(SensorType.RTDCVDSensor);
                        types.Add(SensorType.SPRTSensor);
                        sensorHeaders = TableUUTSensor.LoadSensorHeaders(types, true, start, count);
                        break;
                }
            }

            // The reply is "SensorHeader,<data>,<uncLen>", with data and uncLen both produced by
            // ConvertToBase64. An unmatched keyword sends the empty list.
            ushort uncLen;
            string data = ConvertToBase64(sensorHeaders, out uncLen);
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", typeof(SensorHeader).Name, data, uncLen));
            return true;
        }

        private static bool GetSensorInfo(CommandInfo commandInfo)
        {
            string uuidStr = commandInfo.ParamInfo[0].Value;
            TemperatureSensorInfo sensorInfo = null;

            // The id may arrive quoted or bare. Both forms go through the Guid constructor, which
            // throws on malformed text.
            if (IsQuoStr(uuidStr))
            {
                Guid id = new Guid(TrimQuoteStr(uuidStr));
                sensorInfo = TableUUTSensor.GetSensor(id);
            }
            else
            {
                Guid id = new Guid(uuidStr);
                sensorInfo = TableUUTSensor.GetSensor(id);
            }

            ushort uncLen = 0;

            string data;
            // The reply has the same shape as the header reply but uses TemperatureSensorInfo as
            // the type name. The returned byte array is not used.
            Byte[] bytes = TemperatureSensorInfo.SerializeTemperatureSensorInfo(sensorInfo, out data, out uncLen);
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", typeof(TemperatureSensorInfo).Name, data, uncLen));
            
            return true;
        }

        private static bool AddSensorInfo(CommandInfo commandInfo)
        {
            // The first parameter chooses the record type through GetSensorType. The second
            // parameter is quoted Base64 of the serialized record.
            string sensorType = GetSensorType(commandInfo.ParamInfo[0].Value);
            byte[] buffer = Convert.FromBase64String(TrimQuoteStr(commandInfo.ParamInfo[1].Value));
            TemperatureSensorInfo sensorInfo = TemperatureSensorInfo.DeserializeTemperatureSensorInfo(sensorType, buffer);

            //先查询是否有重复的记录
            if (TableUUTSensor.GetSensor(sensorInfo.Id) != null)
            {
                TableUUTSensor.UpdateSensor(sensorInfo);
            }
            else
            {
                TableUUTSensor.AddSensor(sensorInfo);
            }

            return true;

        }

        /// <summary>
        /// Performs the same upsert as AddSensorInfo: an existing Id is updated and a new Id is
        /// added, so either command serves either case.
        /// </summary>
        private static bool UpdateSensorInfo(CommandInfo commandInfo)
        {
            string sensorType = GetSensorType(commandInfo.ParamInfo[0].Value);
            byte[] buffer = Convert.FromBase64String(TrimQuoteStr(commandInfo.ParamInfo[1].Value));
            TemperatureSensorInfo sensorInfo = TemperatureSensorInfo.DeserializeTemperatureSensorInfo(sensorType, buffer);

            if (TableUUTSensor.GetSensor(sensorInfo.Id) != null)
            {
                TableUUTSensor.UpdateSensor(sensorInfo);
            }
            else
            {
                TableUUTSensor.AddSensor(sensorInfo);
            }

            return true;
        }

        /// <summary>
        /// Turns a numeric or keyword sensor name into the SensorType name string that
        /// DeserializeTemperatureSensorInfo expects. A keyword with no match, such as "SMART",
        /// leaves (SensorType)0, whose ToString is the member with value 0, or "0" if there is
        /// none.
        /// </summary>
        private static string GetSensorType(string sensorName)
        {
            SensorType type = (SensorType)0;
            try
            {
                type = (SensorType)int.Parse(sensorName);
            }
            catch
            {
                switch (sensorName)
                {
                    case "RTD":
                        type = SensorType.RTDSensor;
                        break;
                    case "CVD":
                        type = SensorType.RTDCVDSensor;
                        break;
                    case "SPRT":
                        type = SensorType.SPRTSensor;
                        break;
                    case "NTC":
                        type = SensorType.NTCSensor;
                        break;
                    case "NTC_SH2":
                        type = SensorType.NTC_SH2Sensor;
                        break;
                }
            }

            return type.ToString();
        }

        private static bool DeleteSensor(CommandInfo commandInfo)
        {
            bool result = false;

            try
            {
                // Double quotes are stripped from both ends and the ids are split on commas, so
                // "\"a,b\"" becomes ["a","b"]. Any exception returns false with no error queued.
                string[] ids = commandInfo.ParamInfo[0].Value.Trim(new char[] { '"' }).Split(',');
                TableUUTSensor.DeleteSensors(ids);
                result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        private static bool SearchSensors(CommandInfo commandInfo)
        {
            // The parameter is quoted Base64 of a serialized SearchCondition. Matching headers are
            // returned in the same form as GetSensorsHeader.
            byte[] buffer = Convert.FromBase64String(TrimQuoteStr(commandInfo.ParamInfo[0].Value));
            SearchCondition condition = SearchCondition.DeserializeSearchCondition(buffer);
            List<SensorHeader> sensorHeaders = TableUUTSensor.LoadSensorHeaders(condition);

            ushort uncLen;
            string data = ConvertToBase64(sensorHeaders, out uncLen);
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", typeof(SensorHeader).Name, data, uncLen));
            return true;
        }

        private static bool GetExtRefAvailable(CommandInfo commandInfo)
        {
            // The reply is the online flag, the category as its byte value and the available flag,
            // for example "1,<category>,0" when the channel is online but not available.
            string buffer = string.Format("{0},{1},{2}",
                ExternalReferenceChannel.Entity.IsOnline? "1" : "0", (byte)ExternalReferenceChannel.Entity.ReferenceCategory,
                ExternalReferenceChannel.Entity.IsAvailable ? "1" : "0");
            ScpiListener.Entity.WriteToOutBuffer(buffer);
            return true;
        }

        private static bool GetRefInfo(CommandInfo commandInfo)
        {
            if (ExternalReferenceChannel.Entity.IsOnline)
            {
                TemperatureSensorInfo sensorInfo = null;
                // This handler takes the category from Electricity.Entity.RefSensorCategory. The
                // setters below check ExternalReferenceChannel.Entity.ReferenceCategory instead.
                if (Electricity.Entity.RefSensorCategory == ReferenceSensorCategory.Smart)
                {
                    SmartReferenceSensorInfo tempSensorInfo = null;
                    ALVENEX.Module.Electric.Electricity.Commands.GetPRTInfo(out tempSensorInfo);
                    // The probe's PRT info is read first. The local table is then searched by
                    // name, SN and type, with CVD mapped to RTDCVDSensor and anything else to
                    // SPRTSensor, using the flag true. If no row matches, SensorInfosMgr converts
                    // the probe data itself.
                    TemperatureSensorInfo localSensor = TableUUTSensor.GetSensor(tempSensorInfo.Name, tempSensorInfo.SN, tempSensorInfo.SensorType == (byte)SmartSensorType.CVD ? SensorType.RTDCVDSensor : SensorType.SPRTSensor, true);
                    if (localSensor != null)
                        sensorInfo = localSensor;
                    else
                        sensorInfo = SensorInfosMgr.GetSensorInfo(tempSensorInfo);
                }
                else if (Electricity.Entity.RefSensorCategory == ReferenceSensorCategory.Ordinary)
                {
                    SelreFen.Formulae.Temperature.TemperatureSensor sensor = ExternalReferenceChannel.Entity.TemperatureParams.Sensor;
                    if (sensor != null)
                    {
                        // A sensor already bound to a record reuses that record. Otherwise a
                        // SmartReferenceSensorInfo is assembled from the formula's coefficients,
                        // converted and stored in the table.
                        if (sensor.BindingSensorInfo != null)
                        {
                            sensorInfo = sensor.BindingSensorInfo as TemperatureSensorInfo;
                        }
                        else
                        {
                            SmartReferenceSensorInfo smartSensorInfo = new SmartReferenceSensorInfo();
                            smartSensorInfo.SN = ExternalReferenceChannel.Entity.TemperatureParams.Sensor.Sn;
                            // Any sensor that is not an SPRT is labelled CVD. The switch below
                            // then casts it to CVDEquation and copies R0, A, B and C.
                            smartSensorInfo.SensorType = (byte)((sensor is SelreFen.Formulae.Temperature.SPRTS.SPRT) ? SmartSensorType.SPRT : SmartSensorType.CVD);
                            smartSensorInfo.Name = sensor.Name;
                            smartSensorInfo.TMin = (float)sensor.TMin;
                            smartSensorInfo.TMax = (float)sensor.TMax;

                            switch (smartSensorInfo.SensorType)
                            {
                                case (byte)SmartSensorType.CVD:
                                    CVDEquation cvdSensor = sensor as CVDEquation;
                                    smartSensorInfo.R0_Rtp = cvdSensor.R0;
                                    smartSensorInfo.A = cvdSensor.A;
                                    smartSensorInfo.B = cvdSensor.B;
                                    smartSensorInfo.C = cvdSensor.C;
                                    break;
                                case (byte)SmartSensorType.SPRT:
                                    SelreFen.Formulae.Temperature.SPRTS.SPRT sprtSensor = sensor as SelreFen.Formulae.Temperature.SPRTS.SPRT;
                                    // For an SPRT, Rtp goes into the shared R0_Rtp field, and
                                    // W660_323, a to d, a4, b4 and both range types are copied as
                                    // well.
                                    smartSensorInfo.R0_Rtp = sprtSensor.Rtp;
                                    smartSensorInfo.W660_323 = sprtSensor.W660_323;
                                    smartSensorInfo.A = sprtSensor.a;
                                    smartSensorInfo.B = sprtSensor.b;
                                    smartSensorInfo.C = sprtSensor.c;
                                    smartSensorInfo.D = sprtSensor.d;
                                    smartSensorInfo.A4 = sprtSensor.a4;
                                    smartSensorInfo.B4 = sprtSensor.b4;
                                    smartSensorInfo.HRType = (byte)sprtSensor.HRType;
                                    smartSensorInfo.LRType = (byte)sprtSensor.LRType;
                                    break;
                            }

                            sensorInfo = SensorInfosMgr.GetSensorInfo(smartSensorInfo);

                            // The converted record is saved to the table before it is returned by
                            // the code below.
                            TableUUTSensor.AddSensor(sensorInfo);
                        }
                    }
                }

                if (sensorInfo != null)
                {
                    ushort uncLen = 0;
                    string data;
                    Byte[] bytes = TemperatureSensorInfo.SerializeTemperatureSensorInfo(sensorInfo, out data, out uncLen);
                    // The reply has seven fields: type, Id, name, SN, read-only as 1 or 0,
                    // serialized data and uncLen. An offline channel, another category or a null
                    // sensor all fall through to Execution_Error.
                    ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1},{2},{3},{4},{5},{6}", sensorInfo.Type.ToString(), sensorInfo.Id, sensorInfo.Name, sensorInfo.SN,
                        sensorInfo.IsReadOnly?1:0,data, uncLen));
                    return true;
                }
            }

            AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
            return false;
        }

        private static bool SetRefSmartSensor(CommandInfo commandInfo)
        {
            try
            {
                // Accepted only when the channel is online with a Smart probe; otherwise -200 is
                // queued.
                if (!ExternalReferenceChannel.Entity.IsOnline
                    || ExternalReferenceChannel.Entity.ReferenceCategory != ReferenceSensorCategory.Smart)
                {
                    AddMessageToErrorQueue((ExecutionError)ScpiErrorNotApplicable, commandInfo);
                    return false;
                }

                string sensorType = GetSensorType(commandInfo.ParamInfo[0].Value);
                byte[] buffer = Convert.FromBase64String(TrimQuoteStr(commandInfo.ParamInfo[1].Value));
                TemperatureSensorInfo sensorInfo = TemperatureSensorInfo.DeserializeTemperatureSensorInfo(sensorType, buffer);
                // Records sent for a smart probe are stored read-only, unlike the ordinary path
                // below.
                sensorInfo.IsReadOnly = true;

                //先查询是否有重复的记录
                if (TableUUTSensor.GetSensor(sensorInfo.Id) != null)
                {
                    TableUUTSensor.UpdateSensor(sensorInfo);
                }
                else
                {
                    TableUUTSensor.AddSensor(sensorInfo);
                }

                // After the table is updated, the record is converted back to smart form and
                // written to the probe. Only on success are the channel and the supply's external
                // link restarted. The table row stays updated even if the write fails.
                SmartReferenceSensorInfo refSensorInfo = SensorInfosMgr.GetSmartSensorInfo(sensorInfo);
                if (Electricity.Commands.SetPRTInfo(refSensorInfo))
                {
                    ExternalReferenceChannel.Entity.RestartOnline();
                    Electricity.Entity.RestartExtOnline();

                    return true;
                }

                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            catch
            {
                // Any exception, including bad Base64 or a failed deserialization, is reported as
                // -220.
                AddMessageToErrorQueue((ExecutionError)ScpiErrorParameter, commandInfo);
                return false;
            }
         }
         
        private static bool SetRefOrdinarySensor(CommandInfo commandInfo)
        {
            try
            {
                if (!ExternalReferenceChannel.Entity.IsOnline
                    || ExternalReferenceChannel.Entity.ReferenceCategory != ReferenceSensorCategory.Ordinary)
                {
                    AddMessageToErrorQueue((ExecutionError)ScpiErrorNotApplicable, commandInfo);
                    return false;
                }

                string sensorType = GetSensorType(commandInfo.ParamInfo[0].Value);
                byte[] buffer = Convert.FromBase64String(TrimQuoteStr(commandInfo.ParamInfo[1].Value));
                TemperatureSensorInfo sensorInfo = TemperatureSensorInfo.DeserializeTemperatureSensorInfo(sensorType, buffer);
                // Ordinary-probe records are stored editable. Nothing is written to the probe;
                // instead a formula sensor built from the record replaces the channel's
                // TemperatureParams.
                sensorInfo.IsReadOnly = false;

                //先查询是否有重复的记录
                if (TableUUTSensor.GetSensor(sensorInfo.Id) != null)
                {
                    TableUUTSensor.UpdateSensor(sensorInfo);
                }
                else
                {
                    TableUUTSensor.AddSensor(sensorInfo);
                }

                SelreFen.Formulae.Temperature.TemperatureSensor tempSensor = SensorInfosMgr.GetSensor(sensorInfo);
                ExternalReferenceChannel.Entity.TemperatureParams = new ExternalRefTemperatureParams(tempSensor);

                return true;
            }
            catch
            {
                AddMessageToErrorQueue((ExecutionError)ScpiErrorParameter, commandInfo);
                return false;
            }
        }

        private static bool GetExtRefInfoByteArray(CommandInfo commandInfo)
        {
            if (!ExternalReferenceChannel.Entity.IsOnline
                || ExternalReferenceChannel.Entity.ReferenceCategory != ReferenceSensorCategory.Smart)
            {
                AddMessageToErrorQueue((ExecutionError)ScpiErrorNotApplicable, commandInfo);
                return false;
            }

            // The raw probe bytes are sent as upper-case hex, two digits per byte, so {0x0A, 0xFF}
            // becomes "0AFF". A null array sends an empty reply. A failed read returns false with
            // nothing queued.
            Byte[] prtInfo=null;
            if (Electricity.Commands.GetPRTInfo(out prtInfo))
            {
                string hex = "";
                if (prtInfo != null) 
                {
                    for (int i = 0; i < prtInfo.Length; i++)
                        hex = hex + prtInfo[i].ToString("X2");
                }
                ScpiListener.Entity.WriteToOutBuffer(hex);
                return true;
            }

            return false;
        }

        private static bool SetExtRefInfoByteArray(CommandInfo commandInfo)
        {
            if (!ExternalReferenceChannel.Entity.IsOnline
                || ExternalReferenceChannel.Entity.ReferenceCategory != ReferenceSensorCategory.Smart)
            {
                AddMessageToErrorQueue((ExecutionError)ScpiErrorNotApplicable, commandInfo);
                return false;
            }

            // Spaces are removed and an odd length gets a trailing "0", so "A1 B" becomes "A1B",
            // then "A1B0", then {0xA1, 0xB0}. Convert.ToByte throws on a non-hex pair.
            // SetPRTInfo's result is returned directly, with no error queued.
            string hex = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            hex = hex.Replace(" ", "");
            if ((hex.Length % 2) != 0)
                hex = hex + "0";
            Byte[] buffer = new byte[(hex.Length / 2)];
            for (int i = 0; i < buffer.Length; i++)
                buffer[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return Electricity.Commands.SetPRTInfo(buffer);
        }

        private static bool GetOverTempStatus(CommandInfo commandInfo)
        {
            // Reports 1 when bit 0 of element 3 of ACHeatingErrorStatus is set, and 0 otherwise.
            int overTemp  = ((LiveData.DiagnosisData.ACHeatingErrorStatus[3] & 0x01) == 0x01)?1:0;
            ScpiListener.Entity.WriteToOutBuffer(overTemp.ToString());
            return true;
        }

        private static bool GetSerialNumber(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(ALVENEXHost.SerialNumber);
            return true;
        }

        /// <summary>
        /// This setter and the identity setters below store the first parameter's text as given,
        /// without validation or trimming.
        /// </summary>
        private static bool SetSerialNumber(CommandInfo commandInfo)
        {
            ALVENEXHost.SerialNumber = commandInfo.ParamInfo[0].Value;
            return true;
        }

        private static bool GetModel(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(ALVENEXHost.Model);
            return true;
        }

        private static bool SetModel(CommandInfo commandInfo)
        {
            ALVENEXHost.Model = commandInfo.ParamInfo[0].Value;
            return true;
        }

        private static bool GetTag(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(ALVENEXHost.Tag);
            return true;
        }

        private static bool SetTag(CommandInfo commandInfo)
        {
            ALVENEXHost.Tag = commandInfo.ParamInfo[0].Value;
            return true;
        }

        private static bool GetName(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(ALVENEXHost.Name);
            return true;
        }

        private static bool SetName(CommandInfo commandInfo)
        {
            ALVENEXHost.Name = commandInfo.ParamInfo[0].Value;
            return true;
        }

        private static bool GetGuid(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(ALVENEXHost.Guid);
            return true;
        }

        private static bool SetGuid(CommandInfo commandInfo)
        {
            ALVENEXHost.Guid = commandInfo.ParamInfo[0].Value;
            return true;
        }

        private static bool QueryHostFieldValue(CommandInfo commandInfo)
        {
            // Host fields are kept in section "General" of the ALVENEX.Host profile under
            // FilePath.Profiles. The parameter is the key, and "?" is passed as the default value.
            iProfile appProfile = new iProfile(string.Format("{0}\\ALVENEX.Host", FilePath.Profiles));
            string fieldValue = appProfile.GetValue("General", commandInfo.ParamInfo[0].Value, "?");
            ScpiListener.Entity.WriteToOutBuffer(fieldValue);
            return true;
        }

        private static bool SetHostFieldValue(CommandInfo commandInfo)
        {
            iProfile appProfile = new iProfile(string.Format("{0}\\ALVENEX.Host", FilePath.Profiles));
            // The second parameter is written under the key in the same section, with no check
            // that the key already exists.
            appProfile.SetValue("General", commandInfo.ParamInfo[0].Value, commandInfo.ParamInfo[1].Value);
            return true;
        }

        private static bool GetRange(CommandInfo commandInfo)
        {
            // The reply is the low text, the high text and the unit's Id, separated by commas.
            string buffer = string.Format("{0},{1},{2}", ALVENEX.Core.Settings.ALVENEXHost.RangeLowText, ALVENEX.Core.Settings.ALVENEXHost.RangeHighText, ALVENEX.Core.Settings.ALVENEXHost.RangeUnit.Id);
            ScpiListener.Entity.WriteToOutBuffer(buffer);
            return true;
        }

        private static bool SetRange(CommandInfo commandInfo)
        {
            // NaN marks a failed parse, so the single check below catches a bad minimum, maximum
            // or unit.
            float mimRange = Single.NaN;
            float maxRange = Single.NaN;
            try
            {
                mimRange = float.Parse(commandInfo.ParamInfo[0].Value);
                maxRange = float.Parse(commandInfo.ParamInfo[1].Value);
            }
            catch
            {
            }

            TemperatureUnit unit = null;

            // A numeric unit parameter is rounded to an integer id with DecimalRound. Any other
            // unit parameter has its quotes trimmed and is parsed as a unit name. An exception
            // from Parse leaves unit null.
            if (commandInfo.ParamInfo[2].Type == ParameterType.Decimal)
            {
                int unitId = ScpiListener.DecimalRound(float.Parse(commandInfo.ParamInfo[2].Value));

                try
                {
                    unit = TemperatureUnit.Parse(unitId);
                }
                catch
                {

                }
            }
            else
            {
                string unitName = commandInfo.ParamInfo[2].Value.Trim(new char[] { '"' });

                try
                {
                    unit = TemperatureUnit.Parse(unitName);
                }
                catch
                {

                }
            }

            if (float.IsNaN(mimRange) || float.IsNaN(maxRange) || unit == null)
            {
                AddMessageToErrorQueue((ExecutionError)ScpiErrorParameter, commandInfo);
                return false;
            }

            ALVENEX.Core.Settings.ALVENEXHost.SetRange(mimRange, maxRange, unit);
            return true;
        }

        private static bool QueryProfileFieldValue(CommandInfo commandInfo)
        {
            string filename = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            string section = commandInfo.ParamInfo[1].Value;
            string ident = commandInfo.ParamInfo[2].Value;

            // The filename is used as given once its quotes are trimmed. A missing file queues
            // -256.
            if (!File.Exists(filename))
            {
                AddMessageToErrorQueue((ExecutionError)ScpiErrorFileNotFound, commandInfo);
                return false;
            }

            iProfile profile = new iProfile(filename);
            // Section and key are used as they arrive, without the quote trimming applied to the
            // filename.
            string fieldValue = profile.GetValue(section, ident);
            ScpiListener.Entity.WriteToOutBuffer(fieldValue);
            
            return true;
        }

        private static bool SetProfileFieldValue(CommandInfo commandInfo)
        {
            string filename = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            string section = commandInfo.ParamInfo[1].Value;
            string ident = commandInfo.ParamInfo[2].Value;
            string value = TrimQuoteStr(commandInfo.ParamInfo[3].Value);

            if (!File.Exists(filename))
            {
                AddMessageToErrorQueue((ExecutionError)ScpiErrorFileNotFound, commandInfo);
                return false;
            }

            // An exception during the write is caught, and the handler still returns true.
            try
            {   
                iProfile profile = new iProfile(filename);
                profile.SetValue(section, ident, value);
            }
            catch (Exception)
            {
            }
            return true;
        }

        private static bool QureyAppVersion(CommandInfo commandInfo)
        {
            // An empty parameter replies "ALVENEX-HOST V<version>". "ALL" lists the versions of
            // the .dll and .exe files found from the startup path. Any other value is treated as a
            // file name.
            if (commandInfo.ParamInfo[0].Value == string.Empty)
            {
                string version = ALVENEXHost.AppVersion.ToString();

                ScpiListener.Entity.WriteToOutBuffer(string.Format("ALVENEX-HOST V{0}", version));
            }
            else if (commandInfo.ParamInfo[0].Value == "ALL")
            {
                string startupPath = SelreFen.OS.Utility.StartupPath;
                string retVal = "";

                FileInfo[] fileInfos = SearchFiles("*.dll", startupPath);

                foreach (FileInfo info in fileInfos)
                {
                    // A DLL is kept only when its directory equals the startup path, while the
                    // .exe loop below has no such filter. Each line reads "\"name\",version\n",
                    // with "Null" when no version is read.
                    if (info.DirectoryName == startupPath)
                    {
                        Version version = SelreFen.OS.Native.GetProductVersionCe(info.FullName);
                        retVal += string.Format("\"{0}\",{1}\n", info.Name, version == null ? "Null" : version.ToString());
                    }
                }

                fileInfos = SearchFiles("*.exe", startupPath);

                foreach (FileInfo info in fileInfos)
                {
                    Version version = SelreFen.OS.Native.GetProductVersionCe(info.FullName);
                    retVal += string.Format("\"{0}\",{1}\n", info.Name, version == null ? "Null" : version.ToString());
                }

                // The list is sent as a definite-length block: "#", the digit count of the length,
                // the length, a newline, then the list. A 45-character list gives lenStr "46" and
                // the header "#246\n", so the count is one more than the list text.
                string lenStr = string.Format("{0}", retVal.Length + 1);

                ScpiListener.Entity.WriteToOutBuffer(string.Format("#{0}{1}\n{2}", lenStr.Length, lenStr, retVal));
            }
            else
            {
                string filename = TrimQuoteStr(commandInfo.ParamInfo[0].Value);

                if (File.Exists(filename))
                {
                    // After the existence check, a leading backslash is added if absent before the
                    // version is read, so "app.exe" becomes "\app.exe".
                    if (!filename.StartsWith("\\"))
                    {
                        filename = "\\" + filename;
                    }
                    Version version = SelreFen.OS.Native.GetProductVersionCe(filename);

                    ScpiListener.Entity.WriteToOutBuffer(version == null ? "Null" : version.ToString());
                }
                else
                {
                    AddMessageToErrorQueue((ExecutionError)ScpiErrorFileNotFound, commandInfo);
                    return false;
                }
            }
            return true;
        }
    }
}
