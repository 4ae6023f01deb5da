/*
 * Handles the SCPI commands for the cold-junction compensation probe, the electric-module attached
 * flag and the HART channel. Each static handler reads its arguments from CommandInfo.ParamInfo or
 * NumericSuffix and calls into Electricity, ElectricitySettings or the hartChannel object. On
 * success it writes any reply text through ScpiListener.Entity.WriteToOutBuffer and returns true;
 * on failure it queues an error with AddMessageToErrorQueue and returns false. Every HART handler
 * first requires HARTEnable in the host settings, then a channel in HART mode (or, for device
 * info, a live connection). A typical HART session searches with SetHartToSearch, lists addresses
 * with QueryHartDevices and connects with SetHartToConnectDevice. It then reads or writes
 * parameters, process values and device information through hartChannel.HART.OnlineHartDDDevice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelreFen.Protocols.SCPI;
using SelreFen.OS;
using ALVENEX.Core.Module;
using ALVENEX.Core;
using ALVENEX.Module.Electric;
using ALVENEX.FieldBus.HART.Device;
using ALVENEX.FieldBus.HART;
using ALVENEX.FieldBus.HARTDD.Parser.Common;
using ALVENEX.UI.Base;

using ALVENEX.Communication;
using ALVENEX.Core.Settings;
using Settings = ALVENEX.Core.Settings;
using SelreFen.Application.Core;

namespace ALVENEX.SCPI
{
    public partial class SCPICommand
    {
        /// <summary>
        /// 读取冷端温度探头参数
        /// SYSTem:CJCR0?
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        static bool GetCJCR0(CommandInfo commandInfo)
        {
            // The six outputs start as NaN and are filled by the call, but only A, B, C and R0 go
            // into the reply.
            float A=float.NaN;
            float B = float.NaN;
            float C = float.NaN;
            float R0 = float.NaN;
            float OffsetTemp = float.NaN;
            float CJClimitTemp = float.NaN;

            // On failure nothing is written to the output buffer, so the client sees only the
            // queued execution error.
            if (Electricity.Commands.GetCJCRTDR0(out A, out B, out C, out R0, out OffsetTemp, out CJClimitTemp))
            {
                // The reply is the four probe values joined by commas; for example, A=1.5, B=2,
                // C=0 and R0=100 give "1.5,2,0,100". string.Format uses the current culture for
                // the numbers.
                string cmdValue = string.Format("{0},{1},{2},{3}", A, B, C, R0);

                ScpiListener.Entity.WriteToOutBuffer(cmdValue);

                return true;
            }
            else
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);

                return false;
            }
        }
        /// <summary>
        /// 设置冷端温度探头参数
        /// SYSTem:CJCR0 <mode>,<Password>,<Record value>,(@<channel_specifier>)
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        static bool SetCJCR0(CommandInfo commandInfo)
        {
            // The role chosen from the first argument decides both the password check and which
            // channel code GetCJCChannelCode returns. Every index into ParamInfo and NumericSuffix
            // sits inside the try, so a missing argument ends in ParameterError.
            CalibrationRole calibrationRole;
            try
            {                
                // Only the word Manufactor, in any case, selects the factory role; any other first
                // argument, not just a user keyword, falls to the user branch.
                if (commandInfo.ParamInfo[0].Value.Equals("Manufactor", StringComparison.OrdinalIgnoreCase))
                {
                    calibrationRole = CalibrationRole.Factory;

                    // In factory mode the supplied password is compared as given, ignoring case,
                    // against AuthorityManager.FacturerAdminPassword.
                    if (commandInfo.ParamInfo[1].Value.Equals(AuthorityManager.FacturerAdminPassword, StringComparison.OrdinalIgnoreCase))
                    {
                        //unlock
                    }
                    else
                    {
                        AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
                        return false;
                    }
                }
                else//user mode
                {
                    calibrationRole = CalibrationRole.User;

                    // In user mode the supplied password is first passed through GetPasswordMD5,
                    // and that result is compared, ignoring case, with the stored DataPassword.
                    if (AuthorityManager.DataPassword.Equals(AuthorityManager.GetPasswordMD5(commandInfo.ParamInfo[1].Value),
                        StringComparison.OrdinalIgnoreCase))
                    {
                        //unlock
                    }
                    else
                    {
                        AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);

                        return false;
                    }
                }

                // A non-numeric record value makes float.Parse throw, which the catch below turns
                // into ParameterError.
                float R0 = float.Parse(commandInfo.ParamInfo[2].Value);

                // The numeric suffix of the command header picks the CJC channel, which is mapped
                // to a channel code for the chosen role before the write.
                if (Electricity.Commands.SetCJCRTDR0(GetCJCChannelCode(commandInfo.NumericSuffix[0], calibrationRole), R0))
                {
                    // A factory write is mirrored into the user channel code with the same R0, so
                    // both slots hold the same value. A user write touches only the user slot. The
                    // result of the mirror write is not checked.
                    if(calibrationRole!=CalibrationRole.User)
                        Electricity.Commands.SetCJCRTDR0(GetCJCChannelCode(commandInfo.NumericSuffix[0], CalibrationRole.User), R0);

                    // Reinitialises the CJC channels so the new R0 takes effect; this runs only
                    // after the first write succeeded.
                    Electricity.Entity.InitializeCJCChannels();

                    return true;
                }
                else
                {
                    AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);

                    return false;
                }
            }
            catch
            {
                // This bare catch means parse errors, missing arguments and any exception from the
                // Electricity calls all report as ParameterError.
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);

                return false;
            }
        }
        /// <summary>
        /// Maps a channel suffix and role to the code passed to SetCJCRTDR0. Suffix 0 gives 5 for
        /// User and 4 otherwise, 1 gives 2 or 0, and 2 gives 3 or 1. Any other suffix falls back to
        /// 3 whatever the role. For example, suffix 1 in factory mode writes code 0 and then,
        /// through the mirror in SetCJCR0, code 2.
        /// </summary>
        static byte GetCJCChannelCode(int ch, CalibrationRole role)
        {            
            byte channelCode = 3;

            switch (ch)
            {
                case 0:
                    channelCode = (byte)(role == CalibrationRole.User ? 5 : 4);
                    break;
                case 1:
                    channelCode = (byte)(role == CalibrationRole.User ? 2 : 0);
                    break;
                case 2:
                    channelCode = (byte)(role == CalibrationRole.User ? 3 : 1);
                    break;
            }

            return channelCode;
        }

        /// <summary>
        /// 染是否安装了电量
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        static bool GetElectricityAttached(CommandInfo commandInfo)
        {
            // The reply is "1" when the electric channels are marked attached in settings and "0"
            // otherwise; only the stored setting is read.
            string cmdValue = ElectricitySettings.ElectricChannelsAttached ? "1" : "0";

            ScpiListener.Entity.WriteToOutBuffer(cmdValue);

            return true;
        }

        /// <summary>
        /// 设置电量是否已安装
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        static bool SetElectricityAttached(CommandInfo commandInfo)
        {
            // Starts from the stored value, but every path below either replaces it or throws, so
            // this initial value never reaches the setter.
            bool attached = ElectricitySettings.ElectricChannelsAttached;

            try
            {
                // Only exactly "1" or "0" is accepted; anything else, including "ON", "OFF" or
                // padded text, throws into the catch and queues ParameterError.
                if (commandInfo.ParamInfo[0].Value.Equals("1"))
                {
                    attached = true;
                }
                else if (commandInfo.ParamInfo[0].Value.Equals("0"))
                {
                    attached = false;
                }
                else
                {
                    throw new Exception();
                }

                bool result = true;

                // Attaching loads the channel A parameters first; detaching skips loading, so it
                // always succeeds.
                if (attached)
                {
                    result = result && Electricity.Entity.LoadAttachedChannels(Electricity.Entity.CHA, 
                        Electricity.Entity.CHA.ChannelParams);                      
                }
                
                // The flag is saved only when loading worked, so a failed attach leaves the
                // setting unchanged and returns false without queueing an error.
                if (result)
                {
                    ElectricitySettings.ElectricChannelsAttached = attached;
                }                    
                
                return result;
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);

                return false;
            }            
        }

        /// <summary>
        /// 设置HART查找设备
        /// START,LOW,HIGH
        /// STOP
        /// ZERO
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        static bool SetHartToSearch(CommandInfo commandInfo)
        {          
            // With HART disabled in the host settings, the command is rejected as unsupported
            // before any argument is looked at.
            if (!Settings.ALVENEXHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);

                return false;
            }

            // These defaults cover polling addresses 0 to 15 and apply when Start omits LOW or
            // HIGH.
            byte startAddress = 0;
            byte endAddress = 15;
            bool isStart = true;

            // Keywords are compared with ==, so Start, Stop and Zero must match case exactly; any
            // other word falls to the last else and yields ParameterError.
            if (commandInfo.ParamInfo[0].Value == "Start")
            {
                // An empty LOW keeps the default 0. byte.Parse throws on negatives, values over
                // 255 and non-numbers, and that becomes ParameterError.
                if (!string.IsNullOrEmpty(commandInfo.ParamInfo[1].Value))
                {
                    try
                    {
                        startAddress = byte.Parse(commandInfo.ParamInfo[1].Value);
                    }
                    catch
                    {
                        AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);

                        return false;
                    }
                }

                if (!string.IsNullOrEmpty(commandInfo.ParamInfo[2].Value))
                {
                    try
                    {
                        endAddress = byte.Parse(commandInfo.ParamInfo[2].Value);
                    }
                    catch
                    {
                        AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);

                        return false;
                    }
                }

                // Addresses above 15 are refused only after parsing, so "Start,3,20" fails here
                // even though 20 parses as a byte.
                if (startAddress > 15 || endAddress > 15)
                {
                    AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);

                    return false;
                }

                // Reversed bounds are swapped rather than refused, so Start,12,3 polls addresses 3
                // to 12.
                if (startAddress > endAddress)
                {
                    byte temp = startAddress;
                    startAddress = endAddress;
                    endAddress = temp;
                }
            }
            else if (commandInfo.ParamInfo[0].Value == "Stop")
            {
                isStart = false;
            }
            else if (commandInfo.ParamInfo[0].Value == "Zero")
            {                 
                // Zero polls only address 0; isStart stays true, so it takes the start path below.
                startAddress = 0;
                endAddress = 0;
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);

                return false;
            }                

            if (isStart)
            {
                // Starting a poll first clears the connected devices held by
                // ElectricalChannel.CHA_HART, then polls the chosen range on hartChannel. Stop
                // only calls StopToReadHart.
                ElectricalChannel.CHA_HART.HART.ClearAllConnectedDevices();
                hartChannel.StartToPollDevice(startAddress, endAddress);
            }
            else
            {
                hartChannel.StopToReadHart();
            }

            return true;
        }

        /// <summary>
        /// HART查找设备
        /// HART:DEVICE?
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        static bool QueryHartDevices(CommandInfo commandInfo)
        {
            if (!Settings.ALVENEXHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);

                return false;
            }

            // Listing needs channel A set to the HART item; otherwise HART_NoInitialize is queued.
            if (Electricity.Entity.CHA.Item != ElectricalChannelItem.HART)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);

                return false;
            }                

            // The reply is the device count followed by one ";address,deviceType" entry per
            // device. For example, devices at addresses 0 and 3 give "2;0,<type>;3,<type>", and an
            // empty list gives "0".
            List<HartUniversalDevice> devices = hartChannel.HART.Devices;
            StringBuilder builder = new StringBuilder();
            int count = devices.Count;
            builder.Append(count);

            if (devices != null && devices.Count > 0)
            {
                foreach (HartUniversalDevice device in devices)
                {
                    builder.Append(';');
                    builder.Append(device.IdentifierInfo.Polling_Address);
                    builder.Append(',');
                    builder.Append(device.DeviceType);
                }
            }

            ScpiListener.Entity.WriteToOutBuffer(builder.ToString());

            return true;
        }

        /// <summary>
        /// 设置HART连接设备
        /// HART:CONNECT <address>
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        static bool SetHartToConnectDevice(CommandInfo commandInfo)
        {          
            if (!Settings.ALVENEXHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);

                return false;
            }

            if (Electricity.Entity.CHA.Item != ElectricalChannelItem.HART)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);

                return false;
            }
           
            HartUniversalDevice device = null;
            byte addr = 0;

            try
            {
                // A non-numeric address or one outside the byte range throws and becomes
                // ParameterError. The device list is searched only for addresses 0 to 15.
                addr = byte.Parse(commandInfo.ParamInfo[0].Value);

                if (addr <= 15)
                {
                    List<HartUniversalDevice> devices = hartChannel.HART.Devices;

                    // The first device whose polling address matches wins. Only devices already in
                    // Devices, found by an earlier search, can be connected.
                    foreach (HartUniversalDevice dev in devices)
                    {
                        if (addr == dev.IdentifierInfo.Polling_Address)
                        {
                            device = dev;

                            break;
                        }
                    }
                }
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);

                return false;
            }

            // This one check covers both an address over 15 and an address on which no polled
            // device was found.
            if (addr > 15 || device == null)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);

                return false;
            }

            // Reading starts only after a successful connect; a failed connect returns false
            // without queueing an error.
            if (hartChannel.ConnectToHartDevice(device, false))
            {
                hartChannel.StartToReadHart();

                return true;
            }

            return false;
        }

        /// <summary>
        /// 返回HART设备参数
        /// hart:getParam <param_name>|'gp'
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        static bool QueryHartDeviceParameters(CommandInfo commandInfo)
        {
            if (!Settings.ALVENEXHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);

                return false;
            }

            if (Electricity.Entity.CHA.Item != ElectricalChannelItem.HART)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);

                return false;
            }

            // The argument is passed through TrimQuoteStr before the name is looked up in the
            // online DD device.
            string paramName = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            Param param = hartChannel.HART.OnlineHartDDDevice.FindParam(paramName);

            // An unknown name is not an error: the reply is the literal text Null and the command
            // succeeds. Otherwise the reply is the parameter's ToString text, and no read command
            // is sent here.
            ScpiListener.Entity.WriteToOutBuffer(param == null ? "Null" : param.ToString());

            return true;
        }

        /// <summary>
        /// 设置HART设备参数
        /// hart:setParam <param_name>|'gp', <value>
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        static bool SetHartDeviceParameters(CommandInfo commandInfo)
        {
            if (!Settings.ALVENEXHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);

                return false;
            }

            if (Electricity.Entity.CHA.Item != ElectricalChannelItem.HART)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);

                return false;
            }

            string paramName = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            Param param = hartChannel.HART.OnlineHartDDDevice.FindParam(paramName);

            // Unknown parameters and read-only parameters are both reported as HART_NotFoundParam.
            if (param == null || !param.IsCanWrite)
            {
                AddMessageToErrorQueue(CustomError.HART_NotFoundParam, commandInfo);
                return false;
            }

            // The new value goes into the object returned by Clone, and that object's write
            // command is what gets sent.
            Param newParam = param.Clone();            

            string value = string.Empty;

            // String-typed SCPI arguments go through TrimQuoteStr; numeric and other types are
            // used as given.
            if (commandInfo.ParamInfo[1].Type == ParameterType.String)
            {
                value = TrimQuoteStr(commandInfo.ParamInfo[1].Value);
            }
            else
            {
                value = commandInfo.ParamInfo[1].Value;
            }

            // SetValue returning -1 means the text was rejected for this parameter, and nothing is
            // sent to the device.
            if (newParam.SetValue(value) == -1)
            {
                AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                return false;
            }

            // The request bytes come from the write command itself. Any HART result other than
            // no-error makes the command fail with Execution_error.
            HartError error = hartChannel.HART.OnlineHartDDDevice.SendCommand(newParam.WriteCommand, newParam.WriteCommand.GetRequestData());

            if (!error.IsNoError)
            {
                AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 返回HART设备过程量
        /// hart:getProcValue <proc_value>
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        static bool QueryHartDeviceProcessVariable(CommandInfo commandInfo)
        {
            if (!Settings.ALVENEXHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);

                return false;
            }

            if (Electricity.Entity.CHA.Item != ElectricalChannelItem.HART)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);

                return false;
            }

            string value = string.Empty;

            // Reports the process item the channel currently shows, using the same tokens
            // getProcValue? and setProcValue accept; for example, PercentOfRange replies "%". An
            // item not listed here gives an empty reply.
            switch (hartChannel.ProccessItem)
            {
                case HartProcessItem.PV:
                    value = "PV";
                    break;

                case HartProcessItem.PVAO:
                    value = "AO";
                    break;

                case HartProcessItem.PercentOfRange:
                    value = "%";
                    break;

                case HartProcessItem.SV:
                    value = "SV";
                    break;

                case HartProcessItem.TV:
                    value = "TV";
                    break;

                case HartProcessItem.FV:
                    value = "FV";
                    break;

                case HartProcessItem.LoopCurrent:
                    value = "LoopCurrent";
                    break;
            }

            ScpiListener.Entity.WriteToOutBuffer(value);

            return true;
        }

        /// <summary>
        /// 返回HART设备过程量
        /// hart:getProcValue? <proc_value>
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        static bool QueryHartDeviceProcessValue(CommandInfo commandInfo)
        {
            if (!Settings.ALVENEXHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);

                return false;
            }

            if (Electricity.Entity.CHA.Item != ElectricalChannelItem.HART)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);

                return false;
            }

            HartProcessItem item = HartProcessItem.PV;

            // Token matching is case-sensitive. Any unlisted token, including an empty one, skips
            // the switch-over and replies with the current PVText and unit.
            switch (commandInfo.ParamInfo[0].Value)
            {
                case "PV":
                    item = HartProcessItem.PV;                    
                    break;

                case "AO":
                    item = HartProcessItem.PVAO;                  
                    break;

                case "%":
                    item = HartProcessItem.PercentOfRange;                       
                    break;

                case "SV":
                    item = HartProcessItem.SV;              
                    break;

                case "TV":
                    item = HartProcessItem.TV;
                    break;

                case "FV":
                    item = HartProcessItem.FV;                  
                    break;

                case "LoopCurrent":
                    item = HartProcessItem.LoopCurrent;
                    break;

                default:
                    ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}", hartChannel.PVText, hartChannel.UnitName));
                    return true;
            }

            // Selecting a different item is a lasting change to the channel, not a one-off read.
            // When the item is already selected, no device command is sent and the final reply
            // uses PVText.
            if (hartChannel.ProccessItem != item)
            {
                if (!hartChannel.SetProccessItem(item))
                {
                    AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                    return false;                    
                }

                if (item != HartProcessItem.LoopCurrent)
                {
                    // The DD parameter is looked up by the enum member's name, such as
                    // PercentOfRange, and read fresh with its read command.
                    Param param = hartChannel.HART.OnlineHartDDDevice.FindParam(item.ToString());
                    HartError error = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.ReadCommand);
                                 
                    if (error.IsNoError)
                    {
                        // The parameter text is parsed back to float before replying. If the read
                        // fails, control drops through to the PVText reply at the end.
                        float value = float.Parse(param.ToString());
                        
                        ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}", value, hartChannel.UnitName));
                        return true;
                    }
                }
                else
                {                    
                    // Loop current needs no DD read here; it comes from the channel and is always
                    // reported with the unit mA.
                    ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}", hartChannel.LoopCurrent, "mA"));
                    return true;
                }
            }

            // This fallback reply, used for an already selected item or a failed read, is the
            // channel's current text and unit, such as "12.5,kPa".
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}", hartChannel.PVText, hartChannel.UnitName));
            return true;                        
        }

        /// <summary>
        /// 设置HART设备过程量
        /// hart:setProcValue <proc_value>
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        static bool SetHartDeviceProcessVariable(CommandInfo commandInfo)
        {
            if (!Settings.ALVENEXHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);

                return false;
            }

            if (Electricity.Entity.CHA.Item != ElectricalChannelItem.HART)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);

                return false;
            }

            string strItem = string.Empty;

            // The argument is upper-cased before matching, and the short tokens map to enum names:
            // AO to PVAO and % to PercentOfRange. Anything else, such as loopcurrent, falls to the
            // default and is passed on in its original form.
            switch (commandInfo.ParamInfo[0].Value.ToUpper())
            {
                case "PV":
                    strItem = "PV";
                    break;

                case "AO":
                    strItem = "PVAO";
                    break;

                case "%":
                    strItem = "PercentOfRange";
                    break;

                case "SV":
                    strItem = "SV";
                    break;

                case "TV":
                    strItem = "TV";
                    break;

                case "FV":
                    strItem = "FV";
                    break;

                case "LoopCurrent":
                    strItem = "LoopCurrent";
                    break;

                default:
                    strItem = commandInfo.ParamInfo[0].Value;
                    break;
            }

            // Enum.Parse ignores case, so any HartProcessItem member name works directly; text
            // that names no member makes Enum.Parse throw.
            HartProcessItem item = (HartProcessItem)Enum.Parse(typeof(HartProcessItem), strItem, true);

            // Unlike getProcValue?, no value is read back: there is no reply text, and success
            // depends only on SetProccessItem.
            if (!hartChannel.SetProccessItem(item))
            {
                AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 返回HART设备信息
        /// hart:getDevInfo [all|tag|manufacturer|devicetype|deviceid|
        /// date|writeprotect|message|descriptor|finalassemble|preambles|
        /// universalrev|hardwarerev|softwarerev|devicerev]        
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        static bool QueryHartDeviceInfo(CommandInfo commandInfo)
        {
            if (!Settings.ALVENEXHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);

                return false;
            }

            // Device info checks for a live connection, not the channel item that the other HART
            // queries check.
            if (!hartChannel.IsHartConnected)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);

                return false;
            }

            StringBuilder builder = new StringBuilder();
            string value = null;
            // In the full listing every field is followed by this separator, so a field that could
            // not be read still keeps its position.
            string format = "|";                                                  
            bool isFormat = false;
            HartError error = null;

            try
            {
                // The selector is lower-cased, so matching ignores case. "all" or an empty
                // selector sets isFormat and then chains with goto case through every field in a
                // fixed order: tag, manufacturer, devicetype, deviceid, date, writeprotect,
                // message, descriptor, finalassemble, preambles, universalrev, hardwarerev,
                // softwarerev, devicerev. A single selector appends only that field.
                switch (commandInfo.ParamInfo[0].Value.ToLower())
                {
                    case "all":
                    case "":
                        isFormat = true;

                        goto case "tag";

                    case "tag":
                        // Each field follows one pattern: use the held value when IsGood,
                        // otherwise send its read command once. The text is appended only if the
                        // value was good or the read returned no error, so a failed read leaves
                        // the slot empty.
                        Param param = hartChannel.HART.OnlineHartDDDevice.FindParam("Tag");                        
                        
                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.ReadCommand);                            

                        // Short-circuit evaluation matters here: error is consulted only on the
                        // path where SendCommand has just set it for this field.
                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            builder.Append(value);
                        }

                        // When listing all, the separator is added whether or not a value was
                        // appended; for a single field the switch ends here.
                        if (isFormat)
                            builder.Append(format);
                        else
                            break;

                        goto case "manufacturer";

                    case "manufacturer":
                    // mfr is accepted as a short form of manufacturer.
                    case "mfr":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("ManufactureID");

                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.ReadCommand);

                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            builder.Append(value);
                        }

                        if (isFormat)
                            builder.Append(format);
                        else
                            break;

                        goto case "devicetype";

                    case "devicetype":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("DeviceType");

                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.ReadCommand);

                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            builder.Append(value);
                        }

                        if (isFormat)
                            builder.Append(format);
                        else
                            break;

                        goto case "deviceid";

                    case "deviceid":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("DeviceID");

                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.ReadCommand);

                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            builder.Append(value);
                        }

                        if (isFormat)
                            builder.Append(format);
                        else
                            break;

                        goto case "date";

                    case "date":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("Date");

                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.ReadCommand);

                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            builder.Append(value);
                        }

                        if (isFormat)
                            builder.Append(format);
                        else
                            break;

                        goto case "writeprotect";

                    case "writeprotect":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("WriteProtect");

                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.ReadCommand);

                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            builder.Append(value);
                        }

                        if (isFormat)
                            builder.Append(format);
                        else
                            break;

                        goto case "message";

                    case "message":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("Message");

                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.ReadCommand);

                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            // Message and Descriptor values are trimmed before being appended; the
                            // other fields go out exactly as ToString gives them.
                            builder.Append(value.Trim());
                        }

                        if (isFormat)
                            builder.Append(format);
                        else
                            break;

                        goto case "descriptor";

                    case "descriptor":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("Descriptor");

                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.ReadCommand);

                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            builder.Append(value.Trim());
                        }

                        if (isFormat)
                            builder.Append(format);
                        else
                            break;

                        goto case "finalassemble";

                    case "finalassemble":
                    // assemble is accepted as a short form; the DD lookup name for this field is
                    // FinalAssamblyNumber.
                    case "assemble":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("FinalAssamblyNumber");

                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.ReadCommand);

                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            builder.Append(value);
                        }

                        if (isFormat)
                            builder.Append(format);
                        else
                            break;

                        goto case "preambles";

                    case "preambles":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("Preambles");

                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.ReadCommand);

                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            builder.Append(value);
                        }

                        if (isFormat)
                            builder.Append(format);
                        else
                            break;

                        goto case "universalrev";

                    case "universalrev":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("UniversalRevision");

                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.ReadCommand);

                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            builder.Append(value);
                        }

                        if (isFormat)
                            builder.Append(format);
                        else
                            break;

                        goto case "hardwarerev";

                    case "hardwarerev":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("HardwareRevision");

                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.ReadCommand);

                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            builder.Append(value);
                        }

                        if (isFormat)
                            builder.Append(format);
                        else
                            break;

                        goto case "softwarerev";

                    case "softwarerev":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("SoftwareRevision");

                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.ReadCommand);

                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            builder.Append(value);
                        }

                        if (isFormat)
                            builder.Append(format);
                        else
                            break;

                        goto case "devicerev";

                    case "devicerev":
                        param = hartChannel.HART.OnlineHartDDDevice.FindParam("DeviceRevision");

                        if (!param.IsGood)
                            error = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.ReadCommand);

                        if (param.IsGood || error.IsNoError)
                        {
                            value = param.ToString();
                            builder.Append(value);
                        }

                        // devicerev always appends the separator, so even a single devicerev query
                        // ends with "|". The full listing ends with one too: 14 fields give 14
                        // separators.
                        builder.Append(format);                       

                        if (isFormat)
                            break;
                        else
                            break;

                    // An unknown selector fails before any device traffic.
                    default:
                        AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);                        
                        return false;
                }
            }
            catch (Exception ex)
            {
                // HART communication failures are queued as HART_Communication_error with the
                // device's error message; any other exception becomes a generic Execution_error.
                if (ex is HartException)
                {
                    HartException hartEx = (HartException)ex;
                    AddMessageToErrorQueue(CustomError.HART_Communication_error, commandInfo, hartEx.Error.Message);
                    return false;
                }
                else
                {
                    AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                    return false;
                } 
            }

            // Output can only be empty when a single field other than devicerev could not be read,
            // because full listings always add separators. That case is reported as
            // Execution_error rather than as an empty reply.
            if (builder.Length > 0)
            {
                ScpiListener.Entity.WriteToOutBuffer(builder.ToString());

                return true;
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                return false;
            }
        }
    }
}
