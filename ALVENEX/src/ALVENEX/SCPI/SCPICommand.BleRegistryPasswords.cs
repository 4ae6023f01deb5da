/*
 * Handlers for custom SCPI commands. Each takes a parsed CommandInfo, reads its ParamInfo values
 * by position, and either writes a reply with ScpiListener.Entity.WriteToOutBuffer or changes
 * state, returning true. On bad input a handler queues an error with AddMessageToErrorQueue and
 * returns false. The handlers cover BLE settings in BLESettingProfile, values under four registry
 * roots, flushing those roots, the data-password settings in AuthorityManager, and read-outs of
 * Controller.Entity's live temperature-control data. The three registry value handlers share one
 * path format, and GetRegistry prints Binary and MultiString values in the same form SetRegistry
 * parses.
 */
namespace ALVENEX.SCPI
{
    using System;
    using ALVENEX.BTLE;
    using ALVENEX.Core;
    using ALVENEX.Core.Module;
    using ALVENEX.Core.Platform;
    using ALVENEX.Module.Controller;
    using Microsoft.Win32;
    using SelreFen.Application.Core;
    using SelreFen.Protocols.SCPI;
    using System.Windows.Forms;
    using System.Text.RegularExpressions;

    /// <summary>
    /// 注册自定义SCPI命令
    /// </summary>
    public partial class SCPICommand
    {
        /// <summary>
        /// 获取BLE蓝牙参数
        /// </summary>
        /// <param name="commandInfo">命令</param>
        /// <returns>true -  合法</returns>
        private static bool GetBLEParams(CommandInfo commandInfo)
        {
            // Echoes one stored setting, chosen by the first parameter's exact, case-sensitive
            // name. Numeric and bool settings go through ToString, so Enable answers True or
            // False.
            switch (commandInfo.ParamInfo[0].Value)
            {
                case "Name":
                    ScpiListener.Entity.WriteToOutBuffer(BLESettingProfile.SN);
                    return true;
                case "Enable":
                    ScpiListener.Entity.WriteToOutBuffer(BLESettingProfile.Enabled.ToString());
                    return true;
                case "SR":
                    ScpiListener.Entity.WriteToOutBuffer(BLESettingProfile.SR);
                    return true;
                case "SE":
                    ScpiListener.Entity.WriteToOutBuffer(BLESettingProfile.SE);
                    return true;
                case "SS":
                    ScpiListener.Entity.WriteToOutBuffer(BLESettingProfile.SS);
                    return true;
                case "PS":
                    ScpiListener.Entity.WriteToOutBuffer(BLESettingProfile.PS);
                    return true;
                case "ST":
                    ScpiListener.Entity.WriteToOutBuffer(BLESettingProfile.ST);
                    return true;
                case "PC_1":
                    ScpiListener.Entity.WriteToOutBuffer(BLESettingProfile.PC_1);
                    return true;
                case "PC_2":
                    ScpiListener.Entity.WriteToOutBuffer(BLESettingProfile.PC_2);
                    return true;
                case "PC_3":
                    ScpiListener.Entity.WriteToOutBuffer(BLESettingProfile.PC_3);
                    return true;
                case "PC_4":
                    ScpiListener.Entity.WriteToOutBuffer(BLESettingProfile.PC_4);
                    return true;
                case "SUW_1":
                    ScpiListener.Entity.WriteToOutBuffer(BLESettingProfile.SUW_1);
                    return true;
                case "SUW_2":
                    ScpiListener.Entity.WriteToOutBuffer(BLESettingProfile.SUW_2);
                    return true;
                case "SUW_3":
                    ScpiListener.Entity.WriteToOutBuffer(BLESettingProfile.SUW_3);
                    return true;
                case "SUW_4":
                    ScpiListener.Entity.WriteToOutBuffer(BLESettingProfile.SUW_4);
                    return true;
                case "PackSize":
                    ScpiListener.Entity.WriteToOutBuffer(BLESettingProfile.PackSize.ToString());
                    return true;
                case "PackIntervalMillisecond":
                    ScpiListener.Entity.WriteToOutBuffer(BLESettingProfile.PackIntervalMillisecond.ToString());
                    return true;
                case "TimeIntervalLivedataMillisecond":
                    ScpiListener.Entity.WriteToOutBuffer(BLESettingProfile.TimeIntervalLivedataMillisecond.ToString());
                    return true;
                default:
                    // An unknown name writes nothing to the output buffer; the queued error and
                    // false are the only result.
                    AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                    return false;
            }
        }

        /// <summary>
        /// 设置BLE蓝牙参数
        /// 例如：SYST:COMM:BTLE:SET "Manufactor","&lt;password&gt;","Name","A1-B0-BT011ABCDEF0"
        /// 其它值SUW组合为使能(Bool)/重新发送的次数(U8)/确认消息超时时间(U8)&默认值false/3/3
        /// PC组合为 使能(Bool)/条件(u8)/周期时间(u32)&默认值34/5/60000
        /// </summary>
        /// <param name="commandInfo">命令</param>
        /// <returns>true -  合法</returns>
        private static bool SetBLEParams(CommandInfo commandInfo)
        {
            try
            {
                // Only the Manufactor login, matched ignoring case, may change settings; any other
                // first parameter is rejected with Failed_to_set_BLE_Params. Its password, the
                // second parameter, is also compared ignoring case.
                Roles role = Roles.Operator;
                if (commandInfo.ParamInfo[0].Value.Equals("Manufactor", StringComparison.OrdinalIgnoreCase))
                {
                    role = Roles.Manufactory;
                    if (!commandInfo.ParamInfo[1].Value.Equals(AuthorityManager.FacturerAdminPassword, StringComparison.OrdinalIgnoreCase))
                    {
                        SCPICommand.AddMessageToErrorQueue(ALVENEX.SCPI.CustomError.PasswordError, commandInfo);
                        return false;
                    }
                }
                else
                {
                    SCPICommand.AddMessageToErrorQueue(ALVENEX.SCPI.CustomError.Failed_to_set_BLE_Params, commandInfo);
                    return false;
                }
                // Setting names are matched case-sensitively, and the values start at parameter
                // index 3. Any exception while reading or parsing them ends in the catch below.
                switch (commandInfo.ParamInfo[2].Value)
                {
                    case "Name":
                        string name = commandInfo.ParamInfo[3].Value;
                        // Only the last 20 characters are kept: a 25-character name loses its
                        // first 5, while the 18-character example name in the summary is kept
                        // whole.
                        if (name.Length > 20)
                            name = name.Substring(name.Length - 20, 20);
                        // Stored with its command prefix, so the example becomes
                        // SN,A1-B0-BT011ABCDEF0.
                        BLESettingProfile.SN = string.Format("SN,{0}", name);
                        return true;
                    case "Enable":
                        // bool.Parse accepts only true or false, in any letter case; 1 or yes
                        // throws and is reported as ParameterError.
                        BLESettingProfile.Enabled = bool.Parse(commandInfo.ParamInfo[3].Value);
                        return true;
                    case "SR":
                        // Single-value settings are stored as prefix, comma and the value as
                        // given, with no check on the value.
                        BLESettingProfile.SR = string.Format("SR,{0}", commandInfo.ParamInfo[3].Value);
                        return true;
                    case "SE":
                        BLESettingProfile.SE = string.Format("SE,{0}", commandInfo.ParamInfo[3].Value);
                        return true;
                    case "SS":
                        BLESettingProfile.SS = string.Format("SS,{0}", commandInfo.ParamInfo[3].Value);
                        return true;
                    case "PS":
                        BLESettingProfile.PS = string.Format("PS,{0}", commandInfo.ParamInfo[3].Value);
                        return true;
                    case "ST":
                        // ST and the PC slots join three values after the prefix in parameter
                        // order; values 1, 5 and 60000 for PC_2 give PC,1,5,60000.
                        BLESettingProfile.ST = string.Format("ST,{0},{1},{2}", commandInfo.ParamInfo[3].Value, commandInfo.ParamInfo[4].Value, commandInfo.ParamInfo[5].Value);
                        return true;
                    case "PC_1":
                        BLESettingProfile.PC_1 = string.Format("PC,{0},{1},{2}", commandInfo.ParamInfo[3].Value, commandInfo.ParamInfo[4].Value, commandInfo.ParamInfo[5].Value);
                        return true;
                    case "PC_2":
                        BLESettingProfile.PC_2 = string.Format("PC,{0},{1},{2}", commandInfo.ParamInfo[3].Value, commandInfo.ParamInfo[4].Value, commandInfo.ParamInfo[5].Value);
                        return true;
                    case "PC_3":
                        BLESettingProfile.PC_3 = string.Format("PC,{0},{1},{2}", commandInfo.ParamInfo[3].Value, commandInfo.ParamInfo[4].Value, commandInfo.ParamInfo[5].Value);
                        return true;
                    case "PC_4":
                        BLESettingProfile.PC_4 = string.Format("PC,{0},{1},{2}", commandInfo.ParamInfo[3].Value, commandInfo.ParamInfo[4].Value, commandInfo.ParamInfo[5].Value);
                        return true;
                    case "SUW_1":
                        // SUW slots join two values: 0 and 3 for SUW_1 give SUW,0,3.
                        BLESettingProfile.SUW_1 = string.Format("SUW,{0},{1}", commandInfo.ParamInfo[3].Value, commandInfo.ParamInfo[4].Value);
                        return true;
                    case "SUW_2":
                        BLESettingProfile.SUW_2 = string.Format("SUW,{0},{1}", commandInfo.ParamInfo[3].Value, commandInfo.ParamInfo[4].Value);
                        return true;
                    case "SUW_3":
                        BLESettingProfile.SUW_3 = string.Format("SUW,{0},{1}", commandInfo.ParamInfo[3].Value, commandInfo.ParamInfo[4].Value);
                        return true;
                    case "SUW_4":
                        BLESettingProfile.SUW_4 = string.Format("SUW,{0},{1}", commandInfo.ParamInfo[3].Value, commandInfo.ParamInfo[4].Value);
                        return true;
                    case "PackSize":
                        // int.Parse throws on non-numeric text, which the catch reports. Values 1
                        // to 120 inclusive are accepted, so 0 and 121 are rejected and the profile
                        // keeps its old value.
                        int packSize = int.Parse(commandInfo.ParamInfo[3].Value);
                        if(packSize > 120 || packSize < 1)
                        {
                            SCPICommand.AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                            return false;
                        }
                        BLESettingProfile.PackSize = packSize;
                        return true;
                    case "PackIntervalMillisecond":
                        // Accepted range is 1 to 6000 inclusive; an out-of-range value leaves the
                        // profile unchanged.
                        int packInterval = int.Parse(commandInfo.ParamInfo[3].Value);
                        if(packInterval > 6000 || packInterval < 1)
                        {
                            SCPICommand.AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                            return false;
                        }
                        BLESettingProfile.PackIntervalMillisecond = packInterval;
                        return true;
                    case "TimeIntervalLivedataMillisecond":
                        // Same 1 to 6000 check as the pack interval.
                        int timeInterval = int.Parse(commandInfo.ParamInfo[3].Value);
                        if(timeInterval > 6000 || timeInterval < 1)
                        {
                            SCPICommand.AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                            return false;
                        }
                        BLESettingProfile.TimeIntervalLivedataMillisecond = timeInterval;
                        return true;
                    default:
                        SCPICommand.AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                        return false;
                }
            }
            catch
            {
                // Every exception in the try becomes ParameterError, so a bad number and a missing
                // value look the same to the client.
                SCPICommand.AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
        }

        /// <summary>
        /// init注册表项，删除开机启动项；或者重新1次注册表项，添加开机启动项
        /// </summary>
        /// <param name="commandInfo">命令</param>
        /// <returns>慢命令，立即返回</returns>
        private static bool InitiateRegistry(CommandInfo commandInfo)
        {
            // Only the exact text "0" removes the launch entry; any other text, "1" or an empty
            // value included, runs the full registry initialisation.
            if(commandInfo.ParamInfo[0].Value == "0")
            {
                RegistryHelper.CancelLanuchExe();
            }
            else
            {
                RegistryHelper.InitializeAllRegistry();
            }
            
            // Returns true whichever branch ran, since neither helper's outcome is checked here.
            return true;
        }

        /// <summary>
        /// 设置注册表HKEY_LOCAL_MACHINE/HKEY_CURRENT_USER/HKEY_CLASSES_ROOT/HKEY_USERS下键值
        /// </summary>
        /// <param name="commandInfo">命令</param>
        /// <returns>true -</returns>
        private static bool SetRegistry(CommandInfo commandInfo)
        {
            string inputPath = string.Empty;
            // The path parameter must be longer than two characters before TrimQuoteStr is
            // applied; shorter values queue InvalidParameterValue.
            if (commandInfo.ParamInfo[0].Value.Length > 2)
            {
                inputPath = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo); 
                return false;
            }

            // The path is an optional leading backslash, a root name without backslashes, a
            // backslash, then a subkey with no whitespace. \HKEY_CURRENT_USER\Software\Demo gives
            // root HKEY_CURRENT_USER and subkey Software\Demo.
            var match = System.Text.RegularExpressions.Regex.Match(inputPath, @"^\\?(?<1>[^\\]+)\\(?<2>\S+)$");
            if (!match.Success)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo); 
                return false;
            }

            // Every accepted root replaces this default, and an unknown root returns before the
            // key is used.
            RegistryKey virtualKey = global::Microsoft.Win32.Registry.LocalMachine;
            string mainKey = match.Groups[1].Value;
            string subKey = match.Groups[2].Value;
            // Root names are compared ignoring case, so hkey_users is accepted. CreateSubKey opens
            // the subkey for writing and creates any missing part of the path.
            if (string.Equals(mainKey, "HKEY_LOCAL_MACHINE", StringComparison.CurrentCultureIgnoreCase))
            {
                virtualKey = global::Microsoft.Win32.Registry.LocalMachine.CreateSubKey(subKey);
            }
            else if (string.Equals(mainKey, "HKEY_CLASSES_ROOT", StringComparison.CurrentCultureIgnoreCase))
            {
                virtualKey = global::Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(subKey);
            }
            else if (string.Equals(mainKey, "HKEY_CURRENT_USER", StringComparison.CurrentCultureIgnoreCase))
            {
                virtualKey = global::Microsoft.Win32.Registry.CurrentUser.CreateSubKey(subKey);
            }
            else if (string.Equals(mainKey, "HKEY_USERS", StringComparison.CurrentCultureIgnoreCase))
            {
                virtualKey = global::Microsoft.Win32.Registry.Users.CreateSubKey(subKey);
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo); 
                return false;
            }

            string key = string.Empty;
            // The value name follows the same more-than-two-characters rule as the path.
            if (commandInfo.ParamInfo[1].Value.Length > 2)
            {
                key = TrimQuoteStr(commandInfo.ParamInfo[1].Value); 
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo); 
                return false;
            }

            // The data parameter may be short: two characters or fewer leave strValue empty. That
            // stores an empty String or ExpandString and is rejected for Binary, DWord and QWord.
            string strValue = string.Empty;
            if (commandInfo.ParamInfo[2].Value.Length > 2)
            {
                strValue = TrimQuoteStr(commandInfo.ParamInfo[2].Value);
            }

            // The fourth parameter names a RegistryValueKind, ignoring case, so dword and DWord
            // both work. A name that is not a member makes Enum.Parse throw, and nothing in this
            // method catches it.
            switch ((RegistryValueKind)System.Enum.Parse(typeof(RegistryValueKind), commandInfo.ParamInfo[3].Value, true))
            {
                case RegistryValueKind.Binary:
                    // Binary data is hex byte pairs joined by hyphens, the same form
                    // BitConverter.ToString gives in GetRegistry: 0A-FF gives bytes 10 and 255.
                    // Every piece must be exactly two characters, so an empty value is rejected
                    // too.
                    string[] data = strValue.Split('-');
                    byte[] bytes = new byte[data.Length];
                    for (int i = 0; i < bytes.Length; ++i)
                    {
                        if (data[i].Length != 2)
                        {
                            SCPICommand.AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo); 
                            return false;
                        }

                        int[] vals = new int[2];
                        for (int j = 0; j < 2; ++ j )
                        {
                            char temp = data[i][j];
                            // Each character is checked against the ASCII ranges of 0-9, a-f and
                            // A-F and turned into its value 0 to 15. Any other character rejects
                            // the whole command.
                            if (temp >= 48 && temp <= 57)
                                vals[j] = temp - 48;
                            else if (temp >= 97 && temp <= 102)
                                vals[j] = temp - 97 + 10;
                            else if (temp >= 65 && temp <= 70)
                                vals[j] = temp - 65 + 10;
                            else
                            {
                                SCPICommand.AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo); 
                                return false;
                            }
                        }
                        // The high digit is shifted four bits and the low digit added: 7F gives 7
                        // * 16 + 15 = 127.
                        bytes[i] = (byte)((vals[0] << 4) + vals[1]);
                    }
                    // The array is written only after every pair has parsed, so a bad pair leaves
                    // the value unchanged, although CreateSubKey may already have created the
                    // subkey.
                    virtualKey.SetValue(key, bytes, RegistryValueKind.Binary);
                    break;

                case RegistryValueKind.DWord:
                    try
                    {
                        // int.Parse takes signed decimal text, so a hex DWord or one above
                        // 2147483647 is rejected.
                        int dword = int.Parse(strValue);
                        virtualKey.SetValue(key, dword, RegistryValueKind.DWord);
                    }
                    catch
                    {
                        SCPICommand.AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo); 
                        return false;
                    }
                    break;

                case RegistryValueKind.String:
                    // String and ExpandString store the text as given; ExpandString keeps any
                    // environment-variable references unexpanded in the registry.
                    virtualKey.SetValue(key, strValue, RegistryValueKind.String);
                    break;

                case RegistryValueKind.MultiString:
                    // ScpiParser.SplitString is given '-' as the separator, and each item then
                    // loses its first and last character. This removes the parentheses GetRegistry
                    // puts around each item, so an item sent as (a) is stored as a.
                    string[] splitStrings = ScpiParser.SplitString(strValue, '-');
                    for (int i = 0; i < splitStrings.Length; ++i )
                    {
                        splitStrings[i] = splitStrings[i].Substring(1, splitStrings[i].Length - 2);
                    }

                    virtualKey.SetValue(key, splitStrings, RegistryValueKind.MultiString);
                    break;

                case RegistryValueKind.QWord:
                    try
                    {
                        // QWord takes signed 64-bit decimal text; parse failures are reported the
                        // same way as for DWord.
                        long qword = long.Parse(strValue);
                        virtualKey.SetValue(key, qword, RegistryValueKind.QWord);
                    }
                    catch
                    {
                        SCPICommand.AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo); 
                        return false;
                    }
                    break;

                case RegistryValueKind.ExpandString:
                    virtualKey.SetValue(key, strValue, RegistryValueKind.ExpandString);
                    break;
            }

            return true;
        }

        /// <summary>
        /// 获取注册表HKEY_LOCAL_MACHINE/HKEY_CURRENT_USER/HKEY_CLASSES_ROOT/HKEY_USERS下键值
        /// </summary>
        /// <param name="commandInfo">命令</param>
        /// <returns>true -</returns>
        private static bool GetRegistry(CommandInfo commandInfo)
        {
            string inputPath = string.Empty;
            if (commandInfo.ParamInfo[0].Value.Length > 2)
            {
                inputPath = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }


            // Same path pattern and root matching as SetRegistry.
            var match = System.Text.RegularExpressions.Regex.Match(inputPath, @"^\\?(?<1>[^\\]+)\\(?<2>\S+)$");
            if (!match.Success)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo); 
                return false;
            }

            RegistryKey virtualKey = global::Microsoft.Win32.Registry.LocalMachine;
            string mainKey = match.Groups[1].Value; // HKEY_**
            string subKey = match.Groups[2].Value; // Software\Microsoft\Windows NT\CurrentVersion\win
            // OpenSubKey here opens read-only and gives null for a missing subkey; the null is
            // caught by the check below rather than here.
            if (string.Equals(mainKey, "HKEY_LOCAL_MACHINE", StringComparison.CurrentCultureIgnoreCase))
            {
                virtualKey = global::Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subKey);
            }
            else if (string.Equals(mainKey, "HKEY_CLASSES_ROOT", StringComparison.CurrentCultureIgnoreCase))
            {
                virtualKey = global::Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(subKey);
            }
            else if (string.Equals(mainKey, "HKEY_CURRENT_USER", StringComparison.CurrentCultureIgnoreCase))
            {
                virtualKey = global::Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKey);
            }
            else if (string.Equals(mainKey, "HKEY_USERS", StringComparison.CurrentCultureIgnoreCase))
            {
                virtualKey = global::Microsoft.Win32.Registry.Users.OpenSubKey(subKey);
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo); 
                return false;
            }

            string key = string.Empty;
            if (commandInfo.ParamInfo[1].Value.Length > 2)
            {
                key = TrimQuoteStr(commandInfo.ParamInfo[1].Value); 
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }
            
            // A missing subkey and a missing value both end as InvalidParameterValue, so nothing
            // is ever read from a null key.
            if (virtualKey == null || virtualKey.GetValue(key) == null)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }

            // The reply format follows the stored kind, so the client does not name the kind as it
            // must for SetRegistry.
            switch (virtualKey.GetValueKind(key))
            {
                case RegistryValueKind.Binary:
                    byte[] bytes = (byte[])virtualKey.GetValue(key);
                    // Bytes print as hyphen-joined upper-case hex pairs: bytes 10 and 255 give
                    // 0A-FF, which SetRegistry can read back.
                    ScpiListener.Entity.WriteToOutBuffer(BitConverter.ToString(bytes));
                    break;

                case RegistryValueKind.DWord:
                    // DWord values come back boxed as int and QWord values as long; the casts rely
                    // on this.
                    int intValue = (int)virtualKey.GetValue(key);
                    ScpiListener.Entity.WriteToOutBuffer(intValue.ToString());
                    break;

                case RegistryValueKind.String:
                    string strValue = (string)virtualKey.GetValue(key);
                    ScpiListener.Entity.WriteToOutBuffer(strValue);
                    break;

                case RegistryValueKind.MultiString:
                    string[] multiStrValue = (string[])virtualKey.GetValue(key);
                    // Each item is wrapped in parentheses, the items are joined by hyphens and the
                    // whole is quoted: items a and b give "(a)-(b)".
                    for (int i = 0; i < multiStrValue.Length; ++i)
                    {
                        multiStrValue[i] = "(" + multiStrValue[i] + ")";
                    }

                    string multiStrResult = "\"" + string.Join("-", multiStrValue) + "\"";
                    ScpiListener.Entity.WriteToOutBuffer(multiStrResult);
                    break;

                case RegistryValueKind.QWord:
                    long longValue = (long)virtualKey.GetValue(key);
                    ScpiListener.Entity.WriteToOutBuffer(longValue.ToString());
                    break;

                case RegistryValueKind.ExpandString:
                    // GetValue expands environment variables in ExpandString values by default, so
                    // the reply shows the expanded text.
                    string expandStrValue = (string)virtualKey.GetValue(key);
                    ScpiListener.Entity.WriteToOutBuffer(expandStrValue);
                    break;
            }

            return true;
        }

        /// <summary>
        /// 删除注册表HKEY_LOCAL_MACHINE/HKEY_CURRENT_USER/HKEY_CLASSES_ROOT/HKEY_USERS下键值
        /// </summary>
        /// <param name="commandInfo">命令</param>
        /// <returns>true -</returns>
        private static bool DeleteRegistry(CommandInfo commandInfo)
        {
            string inputPath = string.Empty;
            if (commandInfo.ParamInfo[0].Value.Length > 2)
            {
                inputPath = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }


            var match = System.Text.RegularExpressions.Regex.Match(inputPath, @"^\\?(?<1>[^\\]+)\\(?<2>\S+)$");
            if (!match.Success)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }

            RegistryKey virtualKey = global::Microsoft.Win32.Registry.LocalMachine;
            string mainKey = match.Groups[1].Value;
            string subKey = match.Groups[2].Value;
            if (string.Equals(mainKey, "HKEY_LOCAL_MACHINE", StringComparison.CurrentCultureIgnoreCase))
            {
                // The true argument opens the subkey writable, which DeleteValue needs. Unlike
                // SetRegistry, a missing subkey is not created and yields null.
                virtualKey = global::Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subKey, true);
            }
            else if (string.Equals(mainKey, "HKEY_CLASSES_ROOT", StringComparison.CurrentCultureIgnoreCase))
            {
                virtualKey = global::Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(subKey, true);
            }
            else if (string.Equals(mainKey, "HKEY_CURRENT_USER", StringComparison.CurrentCultureIgnoreCase))
            {
                virtualKey = global::Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKey, true);
            }
            else if (string.Equals(mainKey, "HKEY_USERS", StringComparison.CurrentCultureIgnoreCase))
            {
                virtualKey = global::Microsoft.Win32.Registry.Users.OpenSubKey(subKey, true);
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }

            string key = string.Empty;
            if (commandInfo.ParamInfo[1].Value.Length > 2)
            {
                key = TrimQuoteStr(commandInfo.ParamInfo[1].Value);
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }

            // A value that does not exist is reported as InvalidParameterValue and never reaches
            // DeleteValue, which would throw for it.
            if (virtualKey == null || virtualKey.GetValue(key) == null)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }

            // Only the named value is removed; the subkey stays.
            virtualKey.DeleteValue(key);
            
            return true;
        }

        /// <summary>
        /// 将HKEY_LOCAL_MACHINE/HKEY_CURRENT_USER/HKEY_CLASSES_ROOT/HKEY_USERS写到磁盘存储
        /// </summary>
        /// <param name="commandInfo">命令</param>
        /// <returns>true -</returns>
        private static bool SaveRegistry(CommandInfo commandInfo)
        {
            // The root name is matched case-sensitively. ALL flushes the four roots in the order
            // below and stops at the first RegFlushKey that returns nonzero; roots already flushed
            // stay flushed.
            string predefineKey = commandInfo.ParamInfo[0].Value;
            if (predefineKey == "HKEY_LOCAL_MACHINE" || predefineKey == "ALL")
            {
                // RegFlushKey returns 0 on success, so any other result counts as failure.
                if (SelreFen.OS.Native.RegFlushKey(SelreFen.OS.Native.HKEY_LOCAL_MACHINE) != 0)
                {
                    SCPICommand.AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo); 
                    return false;
                }
            }

            if (predefineKey == "HKEY_CLASSES_ROOT" || predefineKey == "ALL")
            {   
                if (SelreFen.OS.Native.RegFlushKey(SelreFen.OS.Native.HKEY_CLASSES_ROOT) != 0)
                {
                    SCPICommand.AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo); 
                    return false;
                }
            }

            if (predefineKey == "HKEY_CURRENT_USER" || predefineKey == "ALL")
            {
                if (SelreFen.OS.Native.RegFlushKey(SelreFen.OS.Native.HKEY_CURRENT_USER) != 0)
                {
                    SCPICommand.AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo); 
                    return false;
                }
            }

            if (predefineKey == "HKEY_USERS" || predefineKey == "ALL")
            {
                if (SelreFen.OS.Native.RegFlushKey(SelreFen.OS.Native.HKEY_USERS) != 0)
                {
                    SCPICommand.AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo); 
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 重置数据密码
        /// </summary>
        /// <param name="commandInfo">命令</param>
        /// <returns>true -  合法</returns>
        private static bool EditUserPassword(CommandInfo commandInfo)
        {
            try
            {
                string oldPsw = commandInfo.ParamInfo[0].Value;
                // The old password passes if it equals SuperManagePassword exactly, or if its
                // GetPasswordMD5 form equals the stored DataPassword, which is the same form
                // SetAuthorityDataPassword receives below. An empty old password fails at once.
                if (string.IsNullOrEmpty(oldPsw) || (!oldPsw.Equals(AuthorityManager.SuperManagePassword) &&
                    !AuthorityManager.DataPassword.Equals(AuthorityManager.GetPasswordMD5(oldPsw))))
                {
                    SCPICommand.AddMessageToErrorQueue(ALVENEX.SCPI.CustomError.PasswordError, commandInfo);
                    return false;
                }

                string newPsw = commandInfo.ParamInfo[1].Value;
                // The parsed number is thrown away; the call only makes non-integer text throw
                // into the catch. 1234 and -12 pass, while 12ab or a value beyond the int range is
                // rejected.
                int.Parse(newPsw);
                string confimPsw = commandInfo.ParamInfo[2].Value;
                // New and confirmation passwords must match; ignoring case changes nothing for
                // digits. On a match, SetAuthorityDataPassword's own result is returned.
                if (newPsw.Equals(confimPsw, StringComparison.OrdinalIgnoreCase))
                {
                    //先验证密码，后修改
                    return AuthorityManager.SetAuthorityDataPassword(AuthorityManager.GetPasswordMD5(newPsw));
                }
                SCPICommand.AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            catch
            {
                SCPICommand.AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
        }

        /// <summary>
        /// 获取数据密码任务数据      
        /// </summary>
        /// <param name="commandInfo">命令</param>
        /// <returns>true -  合法</returns>
        private static bool GetPasswordEnableTask(CommandInfo commandInfo)
        {

            // The flag is answered as 1 or 0 rather than True or False.
            byte enableTask = AuthorityManager.EnabledTaskDataSecurity ? (byte)1 : (byte)0;
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}", enableTask));
            return true;
        }

        /// <summary>
        /// 设置数据密码任务数据
        /// </summary>
        /// <param name="commandInfo">命令</param>
        /// <returns>true -  合法</returns>
        private static bool SetPasswordEnableTask(CommandInfo commandInfo)
        {

            bool enableTask = AuthorityManager.EnabledTaskDataSecurity;
            try
            {
                // Only the exact text 1 enables; 0, true or any other text disables. The catch
                // covers a failure while reading the parameter itself.
                enableTask = commandInfo.ParamInfo[0].Value.Equals("1");

            }
            catch
            {
                SCPICommand.AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            // Written only after the parameter was read without error.
            AuthorityManager.EnabledTaskDataSecurity = enableTask;

            return true;

        }

        /// <summary>
        /// 获取数据密码传感数据     
        /// </summary>
        /// <param name="commandInfo">命令</param>
        /// <returns>true -  合法</returns>
        private static bool GetPasswordEnableSensor(CommandInfo commandInfo)
        {

            byte enableSensor = AuthorityManager.EnabledSensorDataSecurity ? (byte)1 : (byte)0;
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}", enableSensor));
            return true;
        }

        /// <summary>
        /// 设置数据密码传感数据
        /// </summary>
        /// <param name="commandInfo">命令</param>
        /// <returns>true -  合法</returns>
        private static bool SetPasswordEnableSensor(CommandInfo commandInfo)
        {
            bool enableSensor = AuthorityManager.EnabledSensorDataSecurity;
            try
            {
                // Same rule as the task flag: only the exact text 1 enables.
                enableSensor = commandInfo.ParamInfo[0].Value.Equals("1");

            }
            catch
            {
                SCPICommand.AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            AuthorityManager.EnabledSensorDataSecurity = enableSensor;

            return true;
        }

        #region 获取温控状态

        /// <summary>
        /// 获取温控Lovedata
        /// </summary>
        /// <param name="commandInfo">命令</param>
        /// <returns>true -  合法</returns>
        private static bool GetControlInfo(CommandInfo commandInfo)
        {
            var live = Controller.Entity.Livedata;
            // The reply has 18 comma-separated fields: these eight temperature and power readings,
            // then the ten fields below, in this order.
            string topGroup = string.Format(@"{0},{1},{2},{3},{4},{5},{6},{7}",
                live.Temperature, live.IntRefTemperature, live.ExtRefTemperature,
                live.CurrentTemperatureCalibrated, live.CurrentTemperatureRaw,
                LiveData.DiagnosisData.RitioResistanceValue, live.KcoupleTemperature, live.NetPower);

            // Status as its integer value, the two flags as 1 or 0, then the electrical, fan and
            // environment readings. The AC heating error bytes come last as hyphen-joined hex such
            // as 00-04, whose hyphens stay inside one field.
            string downGroup = string.Format(@"{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}",
                 ((int)Controller.Entity.Livedata.Status).ToString(),
                 Controller.Entity.PVStabled ? "1" : "0",
                 Controller.Entity.TargetArrived ? "1" : "0",
                 live.DcVoltage, live.DcCurrent, live.MainFanSpeed, live.EnvironmentTemperature,
                 live.AcCurrent, live.AcVoltage, 
                 BitConverter.ToString(LiveData.DiagnosisData.ACHeatingErrorStatus));


            // Both groups are joined by one more comma and written in a single WriteToOutBuffer
            // call.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}", topGroup, downGroup));

            return true;
        }

        /// <summary>
        /// 获取温控Brief info
        /// </summary>
        /// <param name="commandInfo">命令</param>
        /// <returns>true -  合法</returns>
        private static bool GetControlBriefInfo(CommandInfo commandInfo)
        {
            // Eight comma-separated fields: unit Id, temperature, KcoupleTemperature, status as
            // integer, net power, fan speed percent, then the PVStabled and TargetArrived flags as
            // 1 or 0.
            string result = string.Format(@"{0},{1},{2},{3},{4},{5},{6},{7}",
                Controller.Entity.TemperatureUnit.Id,
                Controller.Entity.Temperature, Controller.Entity.Livedata.KcoupleTemperature,
                ((int)Controller.Entity.Livedata.Status), Controller.Entity.Livedata.NetPower,
                Controller.Entity.FanSpeedPercent,
                Controller.Entity.PVStabled ? "1" : "0",
                Controller.Entity.TargetArrived ? "1" : "0");

            ScpiListener.Entity.WriteToOutBuffer(result);

            return true;
        }

        #endregion
    }
}
