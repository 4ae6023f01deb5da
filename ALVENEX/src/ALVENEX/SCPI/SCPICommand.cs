/*
 * Handles the SCPI commands that read and change the device's wireless LAN, wired Ethernet and
 * Bluetooth settings, each as a static handler that takes a parsed CommandInfo and returns true on
 * success. A failing handler pushes a CustomError for the command onto the error queue and returns
 * false, while a query writes its answer to the SCPI listener's output buffer. WLAN handlers are
 * gated by the host's WLAN flag and Bluetooth handlers by its BT flag. The address, mask and
 * gateway setters refuse to run while DHCP is on, and the WLAN setters also refuse while a link is
 * up. Most Bluetooth handlers branch on the configured module type, driving either the BT entity
 * and the registry or the BLE entity. The device search runs on a timer thread and shares a device
 * map and a search-state flag with the polling query.
 */
using System;
using System.Text.RegularExpressions;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Linq;
using SelreFen.Protocols.SCPI;
using SelreFen.OS;
using SelreFen.OS.Net;
using ALVENEX.Communication.Comm;
using ALVENEX.Core.Settings;
using ALVENEX.Wlan.WIFI.Lrd;
using ALVENEX.Wlan.BT.Lrd;
using ALVENEX.BTLE;
using Laird.WIFI.SDK;
using Microsoft.Win32;
namespace ALVENEX.SCPI
{

    public partial class SCPICommand
    {

        /// <summary>
        /// Checks run in this order: WLAN support, no active link, address format, then static
        /// mode. So a malformed address is reported as Setting_parameter_error even under DHCP.
        /// DHCP mode alone yields Execution_Error here, whereas the mask and gateway setters test
        /// DHCP before the format and report Settings_conflict.
        /// </summary>
        private static bool SetWLANAddress(CommandInfo commandInfo)
        {
            // Every WLAN handler opens with this gate, so on a unit without WLAN each one answers
            // Function_Not_Support before touching the adapter or the WLAN entity.
            if (!ALVENEXHost.WLANEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // 设备不能已经连接
            if (WLAN.Entity.ConnectionStatus == WLANConnectionStatus.Connected)
            {
                AddMessageToErrorQueue(CustomError.Settings_conflict, commandInfo);
                return false;
            }

            // 检验参数
            Match IpMatch = Regex.Match(commandInfo.ParamInfo[0].Value, IpAddressRegex);
            if (!IpMatch.Success)
            {
                AddMessageToErrorQueue(CustomError.Setting_parameter_error, commandInfo);
                return false;
            }

            // DHCP 模式下不能设置IP地址Mask 和默认网关
            if (wifiAdapter.DhcpEnabled)
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }

            //设置IP 地址
            wifiAdapter.SetIpAddress(commandInfo.ParamInfo[0].Value);
            // The adapter call's outcome is not read, so once the checks pass the command reports
            // success.
            return true;
        }

        /// <summary>
        /// Under DHCP the leased address is read, and that needs the WLAN port open. In static mode
        /// the configured address is written as stored, with no open-port check.
        /// </summary>
        private static bool QueryWLANAddress(CommandInfo commandInfo)
        {

            if (!ALVENEXHost.WLANEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            
            // 读取IP 地址
            if (wifiAdapter.DhcpEnabled)
            {
                if (!WLAN.Entity.IsOpen)
                {
                    AddMessageToErrorQueue(CustomError.Communication_port_to_WIFI_module_is_not_open, commandInfo);
                    return false;
                }
                // The leased value is rendered through IpAddress4. A null Address is taken as no
                // usable lease and is reported as Execution_Error instead of being written.
                IpAddress4 ipAddress4 = new IpAddress4(wifiAdapter.DhcpIpAddress);
                if (ipAddress4 == null || ipAddress4.Address == null)
                {
                    AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                    return false;
                }
                ScpiListener.Entity.WriteToOutBuffer(ipAddress4.ToString());
            }
            else
            {

                string IpAddress = wifiAdapter.IpAddress;
                ScpiListener.Entity.WriteToOutBuffer(IpAddress);
            }

            return true;
        }

        /// <summary>
        /// Unlike SetWLANAddress, DHCP mode is tested before the parameter. Under DHCP even a
        /// malformed mask therefore reports Settings_conflict, and DHCP is reported as a conflict
        /// rather than an execution error.
        /// </summary>
        private static bool SetWLANMask(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.WLANEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // 设备不能已经连接
            if (WLAN.Entity.ConnectionStatus == WLANConnectionStatus.Connected)
            {
                AddMessageToErrorQueue(CustomError.Settings_conflict, commandInfo);
                return false;
            }

            // DHCP模式下不能设置IP地址Mask 和默认网关
            if (wifiAdapter.DhcpEnabled)
            {
                AddMessageToErrorQueue(CustomError.Settings_conflict, commandInfo);
                return false;
            }

            // 检验参数
            Match IpMatch = Regex.Match(commandInfo.ParamInfo[0].Value, IpAddressRegex);
            if (!IpMatch.Success)
            {
                AddMessageToErrorQueue(CustomError.Setting_parameter_error, commandInfo);
                return false;
            }

            //设置Mask

            wifiAdapter.SetSubnetMask(commandInfo.ParamInfo[0].Value);
            return true;
        }
        /// <summary>
        /// Follows the pattern of QueryWLANAddress: the leased mask through IpAddress4 while DHCP
        /// is on and the port is open, and the stored mask string otherwise.
        /// </summary>
        private static bool QueryWLANMask(CommandInfo commandInfo)
        {

            if (!ALVENEXHost.WLANEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            if (wifiAdapter.DhcpEnabled)
            {

                if (!WLAN.Entity.IsOpen)
                {
                    AddMessageToErrorQueue(CustomError.Communication_port_to_WIFI_module_is_not_open, commandInfo);
                    return false;
                }
                IpAddress4 SubAddress4 = new IpAddress4(wifiAdapter.DhcpSubnetMask);
                if (SubAddress4 != null)
                {
                    ScpiListener.Entity.WriteToOutBuffer(SubAddress4.ToString());
                }
                else
                {
                    AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                    return false;
                }
            }
            else
            {

                string SubnetMask = wifiAdapter.SubnetMask;
                ScpiListener.Entity.WriteToOutBuffer(SubnetMask);
            }
            return true;
        }


        /// <summary>
        /// Same checks, same order and same error codes as SetWLANMask. Only the final adapter call
        /// differs.
        /// </summary>
        private static bool SetWLANGateway(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.WLANEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // 设备不能已经连接
            if (WLAN.Entity.ConnectionStatus == WLANConnectionStatus.Connected)
            {
                AddMessageToErrorQueue(CustomError.Settings_conflict, commandInfo);
                return false;
            }

            // DHCP 模式下不能设置IP地址Mask 和默认网关
            if (wifiAdapter.DhcpEnabled)
            {
                AddMessageToErrorQueue(CustomError.Settings_conflict, commandInfo);
                return false;
            }

            // 检验参数
            Match IpMatch = Regex.Match(commandInfo.ParamInfo[0].Value, IpAddressRegex);
            if (!IpMatch.Success)
            {
                AddMessageToErrorQueue(CustomError.Setting_parameter_error, commandInfo);
                return false;
            }

            //设置Gateway

            wifiAdapter.SetDefaultGateway(commandInfo.ParamInfo[0].Value);
            return true;
        }


        /// <summary>
        /// Same DHCP-or-static choice as the mask query, applied to the default gateway. The
        /// open-port check applies only in DHCP mode.
        /// </summary>
        private static bool QueryWLANGateway(CommandInfo commandInfo)
        {

            if (!ALVENEXHost.WLANEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            if (wifiAdapter.DhcpEnabled)
            {
                if (!WLAN.Entity.IsOpen)
                {
                    AddMessageToErrorQueue(CustomError.Communication_port_to_WIFI_module_is_not_open, commandInfo);
                    return false;
                }
                IpAddress4 Gateway4 = new IpAddress4(wifiAdapter.DhcpGateway);
                if (Gateway4 != null)
                {
                    ScpiListener.Entity.WriteToOutBuffer(Gateway4.ToString());
                }
                else
                {
                    AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                    return false;
                }
            }
            else
            {

                string Gateway = wifiAdapter.Gateway;
                ScpiListener.Entity.WriteToOutBuffer(Gateway);
            }
            return true;
        }

        /// <summary>
        /// The MAC needs the port open but, unlike the address queries, is read the same way
        /// whether DHCP is on or off. A null PhysicalAddress becomes Execution_Error.
        /// </summary>
        private static bool QueryWLANMac(CommandInfo commandInfo)
        {

            if (!ALVENEXHost.WLANEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            //不受DHCP 影响
            if (!WLAN.Entity.IsOpen)
            {
                AddMessageToErrorQueue(CustomError.Communication_port_to_WIFI_module_is_not_open, commandInfo);
                return false;
            }
            string macAddress=wifiAdapter.PhysicalAddress;
            if (macAddress != null)
            {
                ScpiListener.Entity.WriteToOutBuffer(macAddress);
            }
            else
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Refused while connected. Only "1" or "ON" enable DHCP; any other value, including "0",
        /// "OFF" or a misspelling, turns it off. The Ethernet setter, by contrast, rejects unknown
        /// values.
        /// </summary>
        private static bool SetWLANDHCPState(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.WLANEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // 设备不能已经连接
            if (WLAN.Entity.ConnectionStatus == WLANConnectionStatus.Connected)
            {
                AddMessageToErrorQueue(CustomError.Settings_conflict, commandInfo);
                return false;
            }

            int DHCPState = 0;
            if (commandInfo.ParamInfo[0].Value == "1" || commandInfo.ParamInfo[0].Value == "ON")
            {
                DHCPState = 1;
            }
            //设置 DHCP State
            wifiAdapter.SetDHCPEnabled(DHCPState == 1 ? true : false);
            return true;

        }

        /// <summary>
        /// Answers "1" or "0" from the adapter flag alone, needing neither an open port nor a
        /// disconnected link.
        /// </summary>
        private static bool QueryWLANDHCPState(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.WLANEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            if (wifiAdapter.DhcpEnabled)
            {
                ScpiListener.Entity.WriteToOutBuffer("1");
            }
            else
            {
                ScpiListener.Entity.WriteToOutBuffer("0");
            }
            return true;
        }
        /// <summary>
        /// 查询WiFi 接入点列表
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>
        private static bool QueryWLANSSID(CommandInfo commandInfo)
        {
            // The parameter selects the mode: "ALL" lists the scanned access points, and any other
            // value reports the current link.
            if (!ALVENEXHost.WLANEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // 查询ALL  - 查询WiFi 接入点列表
                if (commandInfo.ParamInfo[0].Value == "ALL")
                {
                    // The list is served only while disconnected, so ALL during a connection gets
                    // Settings_conflict.
                    if (WLAN.Entity.ConnectionStatus == WLANConnectionStatus.Connected)
                    {
                        AddMessageToErrorQueue(CustomError.Settings_conflict, commandInfo);
                        return false;
                    }
                    // The values of the WLAN entity's access point map are taken, so the reply
                    // order follows that map's enumeration.
                    List<WIFIAccessPoint> APList = WLAN.Entity.AccessPoints.Values.ToList();
                    if (APList.Count == 0)
                    {
                        // With no access points the reply is an empty quoted string, two quote
                        // characters, rather than no output.
                        ScpiListener.Entity.WriteToOutBuffer("\"\"");
                    }
                    else
                    {
                        string strAPList = "";
                        for (int i = 0; i < APList.Count; i++)
                        {
                            // Each entry is quoted as SSID:security and followed by a comma. For
                            // access points A with security X and B with security Y, the loop
                            // builds "A:X","B:Y", with one trailing comma left over.
                            string item = string.Format("\"{0}:{1}\",", APList[i].SSID, APList[i].WepType);
                            strAPList += item;
                        }
                        // This branch runs only with at least one entry, so the string ends in a
                        // comma and removing its last character drops exactly that comma.
                        strAPList = strAPList.Remove(strAPList.Length - 1, 1);
                        ScpiListener.Entity.WriteToOutBuffer(strAPList);
                    }
                }
                else // 查询当前连接状态
                {
                    // A live link is reported in the same quoted SSID:mode form as a list entry,
                    // using the entity's encryption mode. With no link the reply is the empty
                    // quoted string.
                    if (WLAN.Entity.ConnectionStatus == WLANConnectionStatus.Connected)
                    {
                        ScpiListener.Entity.WriteToOutBuffer(string.Format("\"{0}:{1}\"", WLAN.Entity.SSID, WLAN.Entity.EncryptionMode));
                    }
                    else
                    {
                        ScpiListener.Entity.WriteToOutBuffer("\"\"");
                    }

                }
                return true;
        }

        /// <summary>
        /// Takes three parameters: access point name, security type and password. The name and
        /// password go through TrimQuoteStr; the type is stripped of quotes, upper-cased and parsed
        /// into WEPTYPE. A false result from Connect becomes Execution_Error. This handler has no
        /// check of its own against an existing link.
        /// </summary>
        private static bool ConnectWLAN(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.WLANEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // 字符串输入参数去掉""限制范围
            string APName = string.Empty;
            // The listener hands the parameter without its quotes; any left are stripped. A value
            // of two characters or fewer leaves APName empty.
            if (commandInfo.ParamInfo[0].Value.Length > 2)
            {
                APName = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            }

            //Open,None,WEP,WPA,WPA2 Convert to upper, and remove “,
            string WEPType = commandInfo.ParamInfo[1].Value.Trim('\"').ToUpper();
            // A name that is not a WEPTYPE member is refused with Setting_parameter_error.
            WEPTYPE WEPType_SDK;
            try
            {
                // Parsing ignores case. Enum.Parse also accepts a numeric string such as "2",
                // which converts to that underlying value whether or not a member has it.
                WEPType_SDK = (WEPTYPE)Enum.Parse(typeof(WEPTYPE), WEPType, true);
            }
            catch
            {
                AddMessageToErrorQueue(CustomError.Setting_parameter_error, commandInfo);
                return false;
            }

            // 字符串输入参数去掉""限制范围
            string WiFiPwd = string.Empty;
            // As with the name, a password of at most two characters is passed to Connect as an
            // empty string, the same as a missing one.
            if ((commandInfo.ParamInfo[2].Value != string.Empty) && (commandInfo.ParamInfo[2].Value.Length > 2))
            {
                WiFiPwd = TrimQuoteStr(commandInfo.ParamInfo[2].Value);
            }
            if (!WLAN.Entity.Connect(APName, WEPType_SDK, WiFiPwd))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Requires the port open, then writes the status enum's name, such as Connected, as the
        /// reply text.
        /// </summary>
        private static bool QueryWLANConnectState(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.WLANEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            if (!WLAN.Entity.IsOpen)
            {
                AddMessageToErrorQueue(CustomError.Communication_port_to_WIFI_module_is_not_open, commandInfo);
                return false;
            }
            else
            {
                WLANConnectionStatus ConnectionStatus = WLAN.Entity.ConnectionStatus;
                ScpiListener.Entity.WriteToOutBuffer(ConnectionStatus.ToString());
            }
            return true;
        }

        /// <summary>
        /// Once WLAN is supported this handler always reports success. DisConnect is called
        /// whatever the link state is, and no result from it is read.
        /// </summary>
        private static bool DisconnectWLAN(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.WLANEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            WLAN.Entity.DisConnect();
            return true;

        }


        /// <summary>
        /// 读模块天线的信号强度 -10到-80 指令输出dBm
        /// </summary>
        /// <param name="commandInfo"></param>
        /// <returns></returns>

        private static bool QueryWLANdBm(CommandInfo commandInfo)
        {
            // when sending the "WLAN:dbm" command read WiFi status the unit should responds
            if (!ALVENEXHost.WLANEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // Strength is reported only while a link is up; otherwise the reply is
            // WLAN_is_not_connected. The value is written with default formatting, so a reading of
            // -65 is sent as -65.
            if (WLAN.Entity.ConnectionStatus == WLANConnectionStatus.Connected)
            {
                ScpiListener.Entity.WriteToOutBuffer(string.Format("{0}",WLAN.Entity.dBm));
            }
            else
            {
                AddMessageToErrorQueue(CustomError.WLAN_is_not_connected, commandInfo);
                return false;
            }
            return true;
        }



        /// <summary>
        /// Reads EthernetAdapter.Entity on every use, so each handler works on the instance current
        /// at that moment.
        /// </summary>
        private static EthernetAdapter ethernetAdapter { get { return EthernetAdapter.Entity; } }

        /// <summary>
        /// Like every Ethernet handler here, this runs with no enable flag and no open-port check.
        /// The reply is "1" or "0".
        /// </summary>
        private static bool GetEthernetDHCPEnable(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(ethernetAdapter.DhcpEnabled ? "1" : "0");
            return true;
        }

        /// <summary>
        /// Accepts exactly ON, 1, OFF or 0; anything else is Parameter_type_mismatch. For accepted
        /// values the adapter's own result becomes the command result, and no error is queued when
        /// that result is false.
        /// </summary>
        private static bool SetEthernetDHCPEnable(CommandInfo commandInfo)
        {
            var state = false;
            if (commandInfo.ParamInfo[0].Value == "ON" || commandInfo.ParamInfo[0].Value == "1")
            {
                state = true;
            }
            else if (commandInfo.ParamInfo[0].Value == "OFF" || commandInfo.ParamInfo[0].Value == "0")
            {
                state = false;
            }
            else
            {
                AddMessageToErrorQueue(CustomError.Parameter_type_mismatch, commandInfo);
                return false;
            }
            return ethernetAdapter.SetDHCPEnabled(state);
        }

        /// <summary>
        /// Under DHCP the leased address is written, otherwise the static one, in each case as the
        /// string the adapter holds.
        /// </summary>
        private static bool GetEthernetAddress(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(ethernetAdapter.DhcpEnabled ? ethernetAdapter.DhcpIpAddress : ethernetAdapter.IpAddress);
            return true;
        }

        /// <summary>
        /// The format is validated before the DHCP mode. A bad address therefore reports
        /// Setting_parameter_error, and a valid one under DHCP reports Execution_Error.
        /// </summary>
        private static bool SetEthernetAddress(CommandInfo commandInfo)
        {

            // 检验参数
            Match IpMatch = Regex.Match(commandInfo.ParamInfo[0].Value, IpAddressRegex);
            if (!IpMatch.Success)
            {
                AddMessageToErrorQueue(CustomError.Setting_parameter_error, commandInfo);
                return false;
            }

            // DHCP 模式下不能设置IP地址- 有线没有定义为此回复

            if (ethernetAdapter.DhcpEnabled)
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }

            ethernetAdapter.SetIpAddress(commandInfo.ParamInfo[0].Value);
            return true;
        }

        /// <summary>
        /// Same DHCP-or-static choice as the address query, applied to the subnet mask.
        /// </summary>
        private static bool GetEthernetMask(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(ethernetAdapter.DhcpEnabled ? ethernetAdapter.DhcpSubnetMask : ethernetAdapter.SubnetMask);
            return true;
        }

        /// <summary>
        /// Same order and error codes as SetEthernetAddress. The adapter's result is not read.
        /// </summary>
        private static bool SetEthernetMask(CommandInfo commandInfo)
        {
            // 检验参数
            Match IpMatch = Regex.Match(commandInfo.ParamInfo[0].Value, IpAddressRegex);
            if (!IpMatch.Success)
            {
                AddMessageToErrorQueue(CustomError.Setting_parameter_error, commandInfo);
                return false;
            }

            // DHCP 模式下不能设置IP地址Mask- 有线没有定义为此回复
            if (ethernetAdapter.DhcpEnabled)
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }

            ethernetAdapter.SetSubnetMask(commandInfo.ParamInfo[0].Value);
            return true;
        }

        /// <summary>
        /// Under DHCP the leased gateway is written, otherwise the configured one.
        /// </summary>
        private static bool GetEthernetGateway(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(ethernetAdapter.DhcpEnabled ? ethernetAdapter.DhcpGateway : ethernetAdapter.Gateway);

            return true;
        }

        /// <summary>
        /// Same validation order and DHCP rule as the other Ethernet setters. True is returned once
        /// the adapter call is made.
        /// </summary>
        private static bool SetEthernetGatway(CommandInfo commandInfo)
        {
            Match IpMatch = Regex.Match(commandInfo.ParamInfo[0].Value, IpAddressRegex);
            if (!IpMatch.Success)
            {
                AddMessageToErrorQueue(CustomError.Setting_parameter_error, commandInfo);
                return false;
            }

            // DHCP模式下不能设置IP地址gateway- 有线没有定义为此回复
            if (ethernetAdapter.DhcpEnabled)
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }

            ethernetAdapter.SetDefaultGateway(commandInfo.ParamInfo[0].Value);
            return true;
        }

        /// <summary>
        /// The MAC is written the same way whether or not DHCP is on.
        /// </summary>
        private static bool GetEthernetPhysicalAddress(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(ethernetAdapter.PhysicalAddress);
            return true;
        }

        /// <summary>
        /// Replies "1" when the active module is open and "0" otherwise. LairdBT uses the BT
        /// entity's open flag, and any other type uses the BLE module's flag.
        /// </summary>
        private static bool QueryBlueToothState(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.BTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            if (CommClients.BtTypes == BluetoothTypes.LairdBT)
            {
                if (BT.Entity.IsOpen)
                {
                    ScpiListener.Entity.WriteToOutBuffer("1");
                }
                else
                {
                    ScpiListener.Entity.WriteToOutBuffer("0");
                }
            }
            else
            {
                if (BLE.Entity.IsModuleOpened)
                {
                    ScpiListener.Entity.WriteToOutBuffer("1");
                }
                else
                {
                    ScpiListener.Entity.WriteToOutBuffer("0");
                }
            }
            return true;
        }

        /// <summary>
        /// ON or 1 opens, and OFF or 0 closes, the module of the configured type. A failed open or
        /// a failed close each has its own error, and any other value is Parameter_type_mismatch.
        /// Whether reopening an open module succeeds is left to the entity.
        /// </summary>
        private static bool SetBlueToothState(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.BTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            if (CommClients.BtTypes == BluetoothTypes.LairdBT)
            {
                if (commandInfo.ParamInfo[0].Value == "1" || commandInfo.ParamInfo[0].Value == "ON")
                {
                    bool state = BT.Entity.Open();
                    if (!state)
                    {
                        AddMessageToErrorQueue(CustomError.Open_BlueTooth_Failed, commandInfo);
                        return false;
                    }
                }
                else if (commandInfo.ParamInfo[0].Value == "0" || commandInfo.ParamInfo[0].Value == "OFF")
                {
                    bool state = BT.Entity.Close();
                    if (!state)
                    {
                        AddMessageToErrorQueue(CustomError.Close_BlueTooth_Failed, commandInfo);
                        return false;
                    }
                }
                else
                {
                    AddMessageToErrorQueue(CustomError.Parameter_type_mismatch, commandInfo);
                    return false;
                }
            }
            else
            {
                if (commandInfo.ParamInfo[0].Value == "1" || commandInfo.ParamInfo[0].Value == "ON")
                {
                    // As at start-up, the module's lines go to the SCPI handler.
                    CommClients.InitializeBLESlave(true);
                    if (!BLE.Entity.OpenModule())
                    {
                        AddMessageToErrorQueue(CustomError.Open_BlueTooth_Failed, commandInfo);
                        return false;
                    }
                }
                else if (commandInfo.ParamInfo[0].Value == "0" || commandInfo.ParamInfo[0].Value == "OFF")
                {
                    if (!BLE.Entity.CloseModule())
                    {
                        AddMessageToErrorQueue(CustomError.Close_BlueTooth_Failed, commandInfo);
                        return false;
                    }
                }
                else
                {
                    AddMessageToErrorQueue(CustomError.Parameter_type_mismatch, commandInfo);
                    return false;
                }
            }
            return true;
        }

        private static bool QueryBlueToothName(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.BTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            if (CommClients.BtTypes == BluetoothTypes.LairdBT)
            {
                // CreateSubKey opens the key and creates it if it is absent, so a missing key does
                // not fail the query. A missing DeviceName value falls back to Compact.
                RegistryKey regKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Bluetooth\sys");

                //获取当前设备的蓝牙名称
                object objValue = regKey.GetValue("DeviceName");
                string strValue = objValue == null ? "Compact" : objValue.ToString();
                ScpiListener.Entity.WriteToOutBuffer(strValue);
            }
            else
            {
                // The Name= entry carries its five-character prefix before the name, which is
                // dropped. If the entry holds no name, nothing is written to the output.
                if (BLE.Entity.DeviceInfo["Name="].Length > 5)
                {
                    ScpiListener.Entity.WriteToOutBuffer(BLE.Entity.DeviceInfo["Name="].Substring(5));
                }
            }
            return true;
        }

        /// <summary>
        /// The name is not validated. Once BT is supported both branches return true, even when the
        /// BLE entry is left unchanged.
        /// </summary>
        private static bool SetBlueToothName(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.BTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            if (CommClients.BtTypes == BluetoothTypes.LairdBT)
            {
                // The name is written to the same registry value the query reads, so the query
                // reports it back at once.
                RegistryKey regKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Bluetooth\sys");
                regKey.SetValue("DeviceName", commandInfo.ParamInfo[0].Value);
                // Open is repeated only while the radio is already open. A closed radio stays
                // closed, and only the registry changes.
                if (BT.Entity.IsOpen) BT.Entity.Open();
            }
            else
            {
                if (BLE.Entity.DeviceInfo["Name="].Length > 5)
                {
                    // Stored as the module reports it, so the query reads it back. Only an entry
                    // that holds a name is replaced.
                    BLE.Entity.DeviceInfo["Name="] = "Name=" + commandInfo.ParamInfo[0].Value;
                }
            }
            return true;
        }

        /// <summary>
        /// Works in two calls: parameter 0 clears the found-device map and starts a background
        /// search, and any other value polls the result.
        /// </summary>
        private static bool SearchBlueToothDevices(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.BTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // Uses the BT entity whatever module type is configured. When the radio is closed it
            // returns false without queuing any error.
            if (!BT.Entity.IsOpen) return false;

            if (commandInfo.ParamInfo[0].Value == "0")
            {
                // 查询第一次 开始搜索 
                btDevices.Clear();
                // A due time of 0 and a period of -1 make the timer run SearchDevices once,
                // immediately, on a thread-pool thread. The command therefore returns before the
                // search finishes.
                System.Threading.Timer timer = new System.Threading.Timer(SearchDevices, null, 0, -1);
            }
            else
            {
                string str = string.Empty;
                // A searchState of 0 means discovery is still in progress, so the poll answers
                // just "0".
                if (searchState == 0)
                    str += searchState.ToString();
                else
                {
                    foreach (var item in btDevices)
                    {
                        // Each device becomes value:key, and the list is prefixed by the state and
                        // a colon. For one device mapped from key K to value V the reply is 1:V:K.
                        // With none found it is 1: with nothing after the colon.
                        str += string.Format("{0}:{1},", item.Value, item.Key);
                    }
                    str = searchState.ToString() + ":" + str.TrimEnd(',');
                }
                ScpiListener.Entity.WriteToOutBuffer(str);
            }

            return true;
        }

        /// <summary>
        /// Runs on the timer thread. searchState is 0 while GetDiscoveredDevices runs and becomes 1
        /// only after btDevices has been replaced, so a poll that sees 1 reads the new map.
        /// </summary>
        private static void SearchDevices(object ob)
        {
            searchState = 0;
            btDevices = Bluetooth.GetDiscoveredDevices();
            searchState = 1;
        }
    }
}
