/*
 * Turns parsed SCPI commands into work on the electrical measuring module, the temperature
 * controller, diagnosis files on the SD card and the authorization-expiry dates. Every handler
 * takes a CommandInfo and reads its numeric header suffix and its ParamInfo strings. It then acts
 * on the shared singletons (Electricity.Entity, Electricity.Commands, Controller.Entity,
 * Controller.Commands, AuthorizationExpirationManager.Entity) and either writes one reply line
 * through ScpiListener.Entity.WriteToOutBuffer or queues an error and returns false. Channel
 * setters all run through GetItemParams and LoadElectricChannel, so every path loads a channel the
 * same way. The helpers at the end turn board results into queued errors and hex or Base64 text
 * into bytes and back.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using ALVENEX.Core;
using ALVENEX.Core.Settings;
using ALVENEX.Marketing.Authoriaztion;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric.Parameters;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.TCS;
using SelreFen.Protocols.Cppi;
using SelreFen.Protocols.CppiV3;
using SelreFen.Protocols.SCPI;

namespace ALVENEX.SCPI
{
    /// <summary>
    /// The instrument's handlers: the electrical channels (item, sensor and input setup, readings),
    /// the controller's diagnostic settings and board data, the boards' identity, and the
    /// authorization-expiry dates.
    /// </summary>
    public partial class SCPICommand
    {
        #region 电测通道

        /// <summary>
        /// The channel group a header suffix names: 1 is CH1 (A), 2 is CH2 (B), 3 the reference.
        /// </summary>
        private static ChannelGroup GetChannelGroup(int suffix)
        {
            // Only 2 and 3 are told apart: every other suffix, such as 1, 0 or 9, falls to CHA, so
            // a header without a usable suffix still addresses CH1 rather than failing.
            return suffix == 2 ? ChannelGroup.CHB : (suffix == 3 ? ChannelGroup.CHRef : ChannelGroup.CHA);
        }

        private static ElectricalChannel GetCurrentChannel(ChannelGroup group)
        {
            // Gives the channel object each group has loaded now on Electricity.Entity, whatever
            // its item. This differs from ElectricalChannel.GetChannel, which picks the channel
            // for a named item. Handlers that report the present measurement use this one, and the
            // reference group reads the PRT channel.
            switch (group)
            {
                case ChannelGroup.CHB:
                    return Electricity.Entity.CHB;
                case ChannelGroup.CHRef:
                    return Electricity.Entity.PRT;
                default:
                    return Electricity.Entity.CHA;
            }
        }

        /// <summary>
        /// The item a command names: Current is mA and Volt is V, the rest by their own name.
        /// </summary>
        private static ElectricalChannelItem ParseElectricItem(string text)
        {
            // Two wire names differ from the enum names: "Current" is mA and "Volt" is V. Any
            // other text is matched to an ElectricalChannelItem member ignoring case, so "rtd" and
            // "RTD" give the same item, and Enum.Parse throws ArgumentException for text that
            // names no member.
            switch (text)
            {
                case "Current":
                    return ElectricalChannelItem.mA;
                case "Volt":
                    return ElectricalChannelItem.V;
                default:
                    return (ElectricalChannelItem)Enum.Parse(typeof(ElectricalChannelItem), text, true);
            }
        }

        /// <summary>
        /// Inverse of ParseElectricItem, so a query reply can be sent back unchanged in a set
        /// command: mA gives "Current", V gives "Volt", and RTD gives "RTD" through ToString.
        /// </summary>
        private static string GetElectricItemName(ElectricalChannelItem item)
        {
            switch (item)
            {
                case ElectricalChannelItem.mA:
                    return "Current";
                case ElectricalChannelItem.V:
                    return "Volt";
                default:
                    return item.ToString();
            }
        }

        /// <summary>
        /// The parameters an item's channel loads with: its own when they are of its kind, else
        /// the defaults its parameters load with (Pt100 for RTD, K with internal CJC for TC).
        /// </summary>
        private static ElectricChannelParams GetItemParams(ElectricalChannel channel, ChannelGroup group)
        {
            ElectricChannelParams current = channel.ChannelParams;
            // Parse builds empty parameters of the kind the channel's item uses. Only its type is
            // compared below, so a channel whose saved setup belongs to another item does not pass
            // that setup on.
            ElectricChannelParams empty = ElectricChannelParams.Parse(channel.Item, group);
            // The saved parameters win only when they are non-empty and of exactly the same type.
            // For example, a CH2 RTD channel with a saved RTDParams sensor reloads that sensor,
            // while an empty RTD setup falls to the Pt100 four-wire default below.
            if (!ElectricChannelParams.IsNullOrEmpty(current) && current.GetType() == empty.GetType())
                return current;
            if (channel.Item == ElectricalChannelItem.RTD)
                return new RTDParams(group, Wires.Four, RTD.Pt100_385);
            if (channel.Item == ElectricalChannelItem.TC)
                return new TCParams(group, CJCType.Auto, 0f, TC.K);
            // Items with no default of their own here, such as mA or Switch, load with the empty
            // parameters of their kind.
            return empty;
        }

        /// <summary>
        /// Loads the channel with its parameters as the channel settings do: attached channels take
        /// the same setup on both, HART turns the 24 V loop supply on.
        /// </summary>
        private static bool LoadElectricChannel(CommandInfo commandInfo, ElectricalChannel channel, ElectricChannelParams channelParams)
        {
            // GetChannel gives null when the group has no channel for the item, so both missing
            // inputs are reported as an unsupported function and nothing is loaded.
            if (channel == null || channelParams == null)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // With the attached-channels setting on and a partner channel present, both channels
            // take the same parameters in one call. HART is kept out of that path and always loads
            // on its own channel.
            bool result = ElectricitySettings.ElectricChannelsAttached && channel.AttachedChannel != null && channel.Item != ElectricalChannelItem.HART ?
                Electricity.Entity.LoadAttachedChannels(channel, channelParams) :
                Electricity.Entity.LoadChannels(channel, channelParams);
            if (!result)
            {
                AddMessageToErrorQueue(CustomError.Failed_to_set_meaure_function, commandInfo);
                return false;
            }
            // The supply is switched only after a successful HART load and only on; no path here
            // turns it off when another item is loaded.
            if (channel.Item == ElectricalChannelItem.HART && !Electricity.Entity.Supply24VEnabled)
                Electricity.Entity.SetSupply24VState(true);
            return true;
        }

        private static bool MeasureElectricity(CommandInfo commandInfo)
        {
            ElectricalChannel channel = GetCurrentChannel(GetChannelGroup(commandInfo.NumericSuffix[0]));
            // A channel measuring nothing, or a module that is offline, gives an error instead of
            // whatever PV the channel last held.
            if (channel.Item == ElectricalChannelItem.None || !Electricity.Entity.IsOnline)
            {
                AddMessageToErrorQueue(CustomError.Failed_to_read_measure_value, commandInfo);
                return false;
            }
            // Reply is "PV,unit id", and the number is formatted by string.Format with the current
            // culture.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}", channel.PV, channel.Unit.Id));
            return true;
        }

        private static bool MeasureAllElectricity(CommandInfo commandInfo)
        {
            StringBuilder builder = new StringBuilder();
            // The order is fixed as CH1, CH2, reference, so the reply always has six fields, two
            // per channel.
            foreach (ElectricalChannel channel in new ElectricalChannel[] { Electricity.Entity.CHA, Electricity.Entity.CHB, Electricity.Entity.PRT })
            {
                if (builder.Length > 0)
                    builder.Append(',');
                // A channel that measures nothing reads NaN.
                bool measuring = channel.Item != ElectricalChannelItem.None && Electricity.Entity.IsOnline;
                // The unit id is written even beside NaN, so clients can split the reply by
                // position whatever the channels measure.
                builder.AppendFormat("{0},{1}", measuring ? channel.PV : double.NaN, channel.Unit.Id);
            }
            ScpiListener.Entity.WriteToOutBuffer(builder.ToString());
            return true;
        }

        /// <summary>
        /// MEASure:CH? PV|SV|TV|FV: the process variable named of CH1 and CH2.
        /// </summary>
        private static bool MeasureCHValue(CommandInfo commandInfo)
        {
            // The parameter picks which variable is read; "SV", "TV" and "FV" are compared
            // exactly, and any other text reads PV.
            string variable = commandInfo.ParamInfo[0].Value;
            StringBuilder builder = new StringBuilder();
            foreach (ElectricalChannel channel in new ElectricalChannel[] { Electricity.Entity.CHA, Electricity.Entity.CHB })
            {
                double value = variable == "SV" ? channel.SV : (variable == "TV" ? channel.TV : (variable == "FV" ? channel.FV : channel.PV));
                if (builder.Length > 0)
                    builder.Append(',');
                // Only item None gives NaN here; unlike MeasureElectricity, the module's online
                // state is not checked before the value is written.
                builder.Append(channel.Item == ElectricalChannelItem.None ? double.NaN : value);
            }
            ScpiListener.Entity.WriteToOutBuffer(builder.ToString());
            return true;
        }

        private static bool GetElectricityItem(CommandInfo commandInfo)
        {
            // Reply is "CH1 item,CH2 item" in command names; the reference channel is not part of
            // it.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}",
                GetElectricItemName(Electricity.Entity.CHA.Item), GetElectricItemName(Electricity.Entity.CHB.Item)));
            return true;
        }

        private static bool SetElectricityItem(CommandInfo commandInfo)
        {
            ChannelGroup group = GetChannelGroup(commandInfo.NumericSuffix[0]);
            // Picks the channel for the named item in that group, which is not necessarily the
            // channel loaded now.
            ElectricalChannel channel = ElectricalChannel.GetChannel(ParseElectricItem(commandInfo.ParamInfo[0].Value), group);
            // GetItemParams reuses the last setup of that kind. For example, switching CH1 back to
            // RTD reloads its last saved sensor and wires instead of resetting them.
            return LoadElectricChannel(commandInfo, channel, channel == null ? null : GetItemParams(channel, group));
        }

        /// <summary>
        /// Both channels measure the same item.
        /// </summary>
        private static bool SetElectricityItems(CommandInfo commandInfo)
        {
            // Both groups must offer the item; if either lookup gives null, nothing is loaded on
            // either channel.
            ElectricalChannelItem item = ParseElectricItem(commandInfo.ParamInfo[0].Value);
            ElectricalChannel channelA = ElectricalChannel.GetChannel(item, ChannelGroup.CHA);
            ElectricalChannel channelB = ElectricalChannel.GetChannel(item, ChannelGroup.CHB);
            if (channelA == null || channelB == null)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // One LoadChannels call loads both pairs together. The attached-channels path and the
            // HART supply switch of LoadElectricChannel are not used here.
            if (!Electricity.Entity.LoadChannels(channelA, GetItemParams(channelA, ChannelGroup.CHA), channelB, GetItemParams(channelB, ChannelGroup.CHB)))
            {
                AddMessageToErrorQueue(CustomError.Failed_to_set_meaure_function, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// SENSe:ELECtricity:CHINfo#? gives the channel's item and its description (range and setup).
        /// </summary>
        private static bool GetCurrentChannelInfo(CommandInfo commandInfo)
        {
            ElectricalChannel channel = GetCurrentChannel(GetChannelGroup(commandInfo.NumericSuffix[0]));
            // The name is quoted so that commas or blanks in the channel's description stay inside
            // one field: item,"name".
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},\"{1}\"", GetElectricItemName(channel.Item), channel.Name));
            return true;
        }

        private static bool GetAllElecInfo(CommandInfo commandInfo)
        {
            StringBuilder builder = new StringBuilder();
            foreach (ElectricalChannel channel in new ElectricalChannel[] { Electricity.Entity.CHA, Electricity.Entity.CHB })
            {
                if (builder.Length > 0)
                    builder.Append(',');
                // Five fields per channel, ten in all: item,"name",lower range,upper range,unit
                // id, for CH1 and then CH2.
                builder.AppendFormat("{0},\"{1}\",{2},{3},{4}", GetElectricItemName(channel.Item), channel.Name, channel.LRV, channel.URV, channel.Unit.Id);
            }
            ScpiListener.Entity.WriteToOutBuffer(builder.ToString());
            return true;
        }

        /// <summary>
        /// The range of an item on a channel: lower, upper and the unit id.
        /// </summary>
        private static bool GetItemRange(CommandInfo commandInfo)
        {
            ChannelGroup group = GetChannelGroup(commandInfo.NumericSuffix[0]);
            // The lookup is by item, so the range of an item can be asked for before that item is
            // loaded on the channel.
            ElectricalChannel channel = ElectricalChannel.GetChannel(ParseElectricItem(commandInfo.ParamInfo[0].Value), group);
            if (channel == null)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", channel.LRV, channel.URV, channel.Unit.Id));
            return true;
        }

        /// <summary>
        /// SENSe:ELECtricity:RTDChannel# "sensor name","sensor SN",wires: the sensor is looked up
        /// in the sensor library as the channel's saved setup is.
        /// </summary>
        private static bool SetRTDConfiguration(CommandInfo commandInfo)
        {
            ChannelGroup group = GetChannelGroup(commandInfo.NumericSuffix[0]);
            TemperatureSensor sensor;
            // The sensor is chosen by both its name and its serial number, and the serial number
            // is also kept in the new RTDParams.
            RTDParams.GetSensorBySensorName(commandInfo.ParamInfo[0].Value, commandInfo.ParamInfo[1].Value, out sensor);
            // The integer is cast straight to Wires, so the number sent must be a Wires value;
            // int.Parse throws on text that is not an integer.
            Wires wire = (Wires)int.Parse(commandInfo.ParamInfo[2].Value);
            return LoadElectricChannel(commandInfo, ElectricalChannel.GetChannel(ElectricalChannelItem.RTD, group),
                new RTDParams(group, wire, sensor, commandInfo.ParamInfo[1].Value));
        }

        /// <summary>
        /// SENSe:ELECtricity:RTDChannel:LRTD# "RTD type",R0,wires: a sensor of a listed type with
        /// its own R0, kept for this setup only (not in the sensor library).
        /// </summary>
        private static bool SetTemporaryRTDConfig(CommandInfo commandInfo)
        {
            ChannelGroup group = GetChannelGroup(commandInfo.NumericSuffix[0]);
            // The type must be one of the listed RTD types; a name matching none gives null and a
            // parameter error.
            RTD baseSensor = RTD.GetRTDByName(commandInfo.ParamInfo[0].Value, false);
            double r0;
            // The type, the number format and the sign are checked in one test: an unknown type,
            // text that is not a number, zero and negative R0 are all rejected alike.
            if (baseSensor == null || !double.TryParse(commandInfo.ParamInfo[1].Value, out r0) || r0 <= 0)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            Wires wire = (Wires)int.Parse(commandInfo.ParamInfo[2].Value);
            // The new sensor takes the listed type's curve and name with the caller's R0. It is
            // built only for this setup and not added to the library, and RTDParams gets no serial
            // number.
            RTD sensor = new RTD(baseSensor, r0, baseSensor.Name, string.Empty, string.Empty, true);
            return LoadElectricChannel(commandInfo, ElectricalChannel.GetChannel(ElectricalChannelItem.RTD, group),
                new RTDParams(group, wire, sensor));
        }

        private static bool GetRTDConfiguration(CommandInfo commandInfo)
        {
            ChannelGroup group = GetChannelGroup(commandInfo.NumericSuffix[0]);
            // Reads the RTD channel of the group even when another item is loaded; when no RTD
            // setup is saved, GetItemParams gives the Pt100 four-wire default, so the reply still
            // has values.
            RTDParams rtdParams = GetItemParams(ElectricalChannel.GetChannel(ElectricalChannelItem.RTD, group), group) as RTDParams;
            // Reply is "sensor name","serial number",wires, with the wires as the integer the
            // setter takes.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("\"{0}\",\"{1}\",{2}",
                rtdParams.Sensor != null ? rtdParams.Sensor.Name : string.Empty, rtdParams.SensorSN, (int)rtdParams.Wire));
            return true;
        }

        /// <summary>
        /// SENSe:ELECtricity:TCCHannel# "type",Auto|Fixed[,fixed CJC temperature in the system unit].
        /// </summary>
        private static bool SetTCConfiguration(CommandInfo commandInfo)
        {
            ChannelGroup group = GetChannelGroup(commandInfo.NumericSuffix[0]);
            TC sensor = TC.GetTCByName(commandInfo.ParamInfo[0].Value);
            if (sensor == null)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            // Only the exact text "Fixed" gives fixed CJC; "Auto", "fixed" and any other text give
            // Auto.
            CJCType cjcType = commandInfo.ParamInfo[1].Value == "Fixed" ? CJCType.Fixed : CJCType.Auto;
            TCParams tcParams = new TCParams(group, cjcType, sensor);
            TCParams current = GetItemParams(ElectricalChannel.GetChannel(ElectricalChannelItem.TC, group), group) as TCParams;
            // The fixed CJC temperature is carried over from the saved TC setup, so changing only
            // the type or the CJC mode keeps the previous fixed temperature.
            tcParams.FixedCelsius = current.FixedCelsius;
            if (HasParam(commandInfo, 2))
            {
                float fixedValue;
                // float.TryParse accepts texts such as "NaN" and "Infinity", so those values are
                // rejected apart from the parse.
                if (!float.TryParse(commandInfo.ParamInfo[2].Value, out fixedValue) || float.IsNaN(fixedValue) || float.IsInfinity(fixedValue))
                {
                    AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                    return false;
                }
                // When a third parameter is given, it replaces the carried-over value before the
                // load; without it the load uses the saved one.
                tcParams.FixedValue = fixedValue;
            }
            return LoadElectricChannel(commandInfo, ElectricalChannel.GetChannel(ElectricalChannelItem.TC, group), tcParams);
        }

        private static bool GetTCConfiguration(CommandInfo commandInfo)
        {
            ChannelGroup group = GetChannelGroup(commandInfo.NumericSuffix[0]);
            TCParams tcParams = GetItemParams(ElectricalChannel.GetChannel(ElectricalChannelItem.TC, group), group) as TCParams;
            // Reply is "type",CJC mode,fixed value; the CJC mode is written by its enum name,
            // which the setter's "Fixed" test reads back.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("\"{0}\",{1},{2}",
                tcParams.Sensor != null ? tcParams.Sensor.Name : string.Empty, tcParams.CJCType, tcParams.FixedValue));
            return true;
        }

        private static bool SetVoltConfiguration(CommandInfo commandInfo)
        {
            ChannelGroup group = GetChannelGroup(commandInfo.NumericSuffix[0]);
            // Only the exact text "Volt30" selects the 30 V type; any other text selects the 12 V
            // type.
            VoltageType type = commandInfo.ParamInfo[0].Value == "Volt30" ? VoltageType.Voltage30 : VoltageType.Voltage12;
            return LoadElectricChannel(commandInfo, ElectricalChannel.GetChannel(ElectricalChannelItem.V, group), new VoltageParams(group, type));
        }

        private static bool GetVoltConfiguration(CommandInfo commandInfo)
        {
            ChannelGroup group = GetChannelGroup(commandInfo.NumericSuffix[0]);
            VoltageParams voltageParams = GetItemParams(ElectricalChannel.GetChannel(ElectricalChannelItem.V, group), group) as VoltageParams;
            // Maps back to the same two names the setter takes, so the reply round-trips.
            ScpiListener.Entity.WriteToOutBuffer(voltageParams.Type == VoltageType.Voltage30 ? "Volt30" : "Volt12");
            return true;
        }

        /// <summary>
        /// Each name's position is its SwitchCategory value: the setter casts the index to the enum
        /// and the getter indexes by the enum. Reordering the array therefore changes both the
        /// category a name sets and the name a query replies.
        /// </summary>
        private static readonly string[] SwitchConfigurationNames = { "DryContact", "NPN", "PNP", "WetContact" };

        /// <summary>
        /// DryContact|WetContact|PNP|NPN, in the order of SwitchCategory: Switch, Switch_NPN,
        /// Switch_PNP, Switch_V.
        /// </summary>
        private static bool SetSwitchConfiguration(CommandInfo commandInfo)
        {
            ChannelGroup group = GetChannelGroup(commandInfo.NumericSuffix[0]);
            SwitchCategory type = (SwitchCategory)Array.IndexOf(SwitchConfigurationNames, commandInfo.ParamInfo[0].Value);
            // Switch setups always load as two-wire; only the category comes from the command.
            return LoadElectricChannel(commandInfo, ElectricalChannel.GetChannel(ElectricalChannelItem.Switch, group), new SwitchParams(group, Wires.Two, type));
        }

        private static bool GetSwitchConfiguration(CommandInfo commandInfo)
        {
            ChannelGroup group = GetChannelGroup(commandInfo.NumericSuffix[0]);
            SwitchParams switchParams = GetItemParams(ElectricalChannel.GetChannel(ElectricalChannelItem.Switch, group), group) as SwitchParams;
            // The enum value indexes the array, giving the same name the setter took.
            ScpiListener.Entity.WriteToOutBuffer(SwitchConfigurationNames[(int)switchParams.SwitchType]);
            return true;
        }

        /// <summary>
        /// SENSe:ELECtricity:ZERo# 1 zeroes the channel's reading, 0 clears the zero; only items
        /// that can be zeroed (mA, mV, V, resistance).
        /// </summary>
        private static bool SetElectricalChannelZero(CommandInfo commandInfo)
        {
            ElectricalChannel channel = GetCurrentChannel(GetChannelGroup(commandInfo.NumericSuffix[0]));
            // Checked on the channel loaded now; items that cannot be zeroed are refused before
            // any board call.
            if (!channel.ZeroEnabled)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            string value = commandInfo.ParamInfo[0].Value;
            // "1" or "ON" zeroes; any other text, "0" and "OFF" included, clears the zero.
            bool zero = value == "1" || value == "ON";
            // Both board calls take the loaded channel's code, and a failed call becomes an
            // execution error through CheckBoardDone.
            return CheckBoardDone(commandInfo, zero ? Electricity.Entity.Zero(channel.ChannelCode) : Electricity.Entity.CancelZero(channel.ChannelCode));
        }

        #endregion

        #region 控制器

        private static bool MeasurePV(CommandInfo commandInfo)
        {
            // Replies with the controller's measured temperature as ToString gives it, with no
            // unit field.
            ScpiListener.Entity.WriteToOutBuffer(Controller.Entity.Temperature.ToString());
            return true;
        }

        private static bool MeasureSV(CommandInfo commandInfo)
        {
            // Replies with the controller's target value, formatted the same way as MeasurePV.
            ScpiListener.Entity.WriteToOutBuffer(Controller.Entity.TargetValue.ToString());
            return true;
        }

        /// <summary>
        /// What the board does when it is left without commands: after the time (s) it goes to
        /// the status (ControlStatus value) with the target (°C).
        /// </summary>
        private static bool GetControlTimeOutAction(CommandInfo commandInfo)
        {
            uint time;
            ControlStatus status;
            float target;
            // The three values are read from the board; a failed read gives an execution error and
            // no reply.
            if (!Controller.Commands.GetControlTimeOutAction(out time, out status, out target))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            // The fields come in the order SetControlTimeOutAction takes them, with the status as
            // its integer, so a reply can be sent back as a set command.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", time, (int)status, target));
            return true;
        }

        private static bool SetControlTimeOutAction(CommandInfo commandInfo)
        {
            uint time;
            byte status;
            float target;
            // All three fields must parse: the time as an unsigned integer, the status as a byte
            // from 0 to 255, and the target as a float that also passes IsFiniteParam.
            if (!uint.TryParse(commandInfo.ParamInfo[0].Value, out time) || !byte.TryParse(commandInfo.ParamInfo[1].Value, out status)
                || !float.TryParse(commandInfo.ParamInfo[2].Value, out target) || !IsFiniteParam(target))
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }
            return CheckBoardDone(commandInfo, Controller.Commands.SetControlTimeOutAction(time, (ControlStatus)status, target));
        }

        private static bool GetCoolingMode(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(Controller.Entity.CtrlOptions.CoolingMode.ToString());
            return true;
        }

        private static bool SetCoolingMode(CommandInfo commandInfo)
        {
            // The options are copied from the current ones so that only CoolingMode changes, and
            // every other control option is sent back as it was.
            ControlOptions options = new ControlOptions(Controller.Entity.CtrlOptions);
            // int.Parse takes the mode as an integer and throws on text that is not one.
            options.CoolingMode = int.Parse(commandInfo.ParamInfo[0].Value);
            if (!Controller.Entity.SetControlParams(options))
            {
                AddMessageToErrorQueue(CustomError.Failed_to_configure_control_parameters, commandInfo);
                return false;
            }
            return true;
        }

        private static bool SetCoolingFanPWM(CommandInfo commandInfo)
        {
            float pwm;
            // The duty must parse and lie from 0 to 100 inclusive; for example, 100 is sent, and
            // 100.5 or -1 is rejected.
            if (!float.TryParse(commandInfo.ParamInfo[0].Value, out pwm) || pwm < 0 || pwm > 100)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }
            return CheckBoardDone(commandInfo, Controller.Commands.SetControlCoolPWM(pwm));
        }

        /// <summary>
        /// The controller's range transfer (lower, upper) in the controller's unit, with the unit id.
        /// </summary>
        private static bool GetControllerRangeTransfer(CommandInfo commandInfo)
        {
            float lrv, urv;
            // The board keeps the range in Celsius, which is why both ends are converted before
            // the reply.
            if (!Controller.Commands.GetControlRangeTransfer(out lrv, out urv))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            TemperatureUnit unit = Controller.Entity.TemperatureUnit;
            // Reply is lower,upper,unit id in the controller's current unit. The setter takes the
            // same three fields and converts back, so a reply can be written back unchanged.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1},{2}",
                TemperatureUnit.ConvertFromCelsius(lrv, unit), TemperatureUnit.ConvertFromCelsius(urv, unit), unit.Id));
            return true;
        }

        /// <summary>
        /// DIAGnostic:CONTroller:RANGe:TRANsfer lower,upper,unit id.
        /// </summary>
        private static bool SetControllerRangeTransfer(CommandInfo commandInfo)
        {
            float lrv, urv;
            int unitId;
            TemperatureUnit unit = null;
            if (float.TryParse(commandInfo.ParamInfo[0].Value, out lrv) && float.TryParse(commandInfo.ParamInfo[1].Value, out urv)
                && int.TryParse(commandInfo.ParamInfo[2].Value, out unitId))
            {
                // An id that matches no unit leaves unit null, and the check below rejects it.
                unit = TemperatureUnit.Parse(unitId);
            }
            else
            {
                // On a parse failure both ends become NaN, so the single validity test below
                // handles every bad input with one error.
                lrv = urv = float.NaN;
            }
            // The range must be finite and strictly increasing: lower 100 and upper 100 are
            // rejected, as are lower 120 and upper 100.
            if (unit == null || !IsFiniteParam(lrv) || !IsFiniteParam(urv) || lrv >= urv)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }
            // Both ends are converted to Celsius before sending, matching the unit the getter
            // converts from.
            return CheckBoardDone(commandInfo, Controller.Commands.SetControlRangeTransfer(TemperatureUnit.ConvertToCelsius(lrv, unit), TemperatureUnit.ConvertToCelsius(urv, unit)));
        }

        /// <summary>
        /// DIAGnostic:CONTroller:RUNinfo? 0 gives the last live data (status, measure config, then
        /// its 37 values in board order); 1 the diagnosis block of it.
        /// </summary>
        private static bool GetControllerRunInfo(CommandInfo commandInfo)
        {
            // One snapshot is taken so that every live field in the reply comes from the same
            // LiveData object.
            LiveData live = Controller.Entity.Livedata;
            string text;
            // Only "1" selects the diagnosis block; any other text gives the live data.
            if (commandInfo.ParamInfo[0].Value == "1")
            {
                // The diagnosis block is read from LiveData's static DiagnosisData, not from the
                // snapshot above.
                DiagnosisLiveData d = LiveData.DiagnosisData;
                // 26 fields. The last four are byte arrays written by BitConverter as
                // hyphen-joined hex, so bytes 0x01 and 0xA0 appear as "01-A0".
                text = string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},{14},{15},{16},{17},{18},{19},{20},{21},{22},{23},{24},{25}",
                    d.VoltageFor12V, d.VoltageFor5V, d.VoltageForOverTemp, d.NTCBoardTemperature, d.VoltageForD3_3, d.MCUTemperature,
                    d.SmokeFanPwm, d.SmokeFanRate, d.TopFanPwm, d.TopFanRate, d.RitioResistanceValue, d.CompressorInPressure,
                    d.CompressorOutPressure, d.ConstantCurrent, d.CommpressorSetPwm, d.DCStickCurrent, d.CompressorStatus,
                    d.AD7193CommunacationErrorStatus, d.FOCCommunacationErrorStatus, d.StorageCommunacationErrorStatus,
                    d.DriverSeriousError, d.CompressorErrorStatus, BitConverter.ToString(d.ACHeatingErrorStatus),
                    BitConverter.ToString(d.BlederDriverErrorStatus), BitConverter.ToString(d.BlederControllerErrorStatus),
                    BitConverter.ToString(d.Compressor_DC_CurrentErrorStatus));
            }
            else
            {
                // The array order is the reply's field order after status and measure config;
                // inserting or moving an entry shifts the meaning of every later field for
                // clients.
                float[] values = {
                    live.TargetTemperature, live.CurrentTemperatureRaw, live.CurrentTemperatureCalibrated, live.IntRefTemperature,
                    live.ExtRefTemperature, live.TargetSlewRate, live.CurrentSlewRate, live.BoardTargetTemperature,
                    live.BoardCurrentTemperatureRaw, live.EnvironmentTemperature, live.EnvironmentTemperatureForSetPoint,
                    live.KcoupleTemperature, live.BlenderTargetSpeed, live.BlenderCurrentSpeed, live.BlenderCoolingFanSpeed,
                    live.BlenderCurrent, live.BlenderValveValue, live.ExtHeatingPwm, live.IntHeatingPwm, live.HeatingPiecePwm,
                    live.HeatingPieceTarget, live.CompressorTargetFrequency, live.CompressorCurrentFrequency,
                    live.CompressorOutTemperature, live.CompressorInTemperature, live.CompressorBodyTemperature,
                    live.CompressorCurrent, live.MainFanTargetSpeed, live.MainFanSpeed, live.BlowerTargetSpeedPwm, live.BlowerSpeed,
                    live.AcVoltage, live.AcFrequency, live.AcCurrent, live.DcVoltage, live.DcCurrent, live.NetPower };
                StringBuilder builder = new StringBuilder();
                // The status is written as its integer, and the measure configuration as string
                // formatting gives it.
                builder.AppendFormat("{0},{1}", (int)live.Status, live.MeasureConfig);
                foreach (float value in values)
                    builder.Append(',').Append(value);
                text = builder.ToString();
            }
            ScpiListener.Entity.WriteToOutBuffer(text);
            return true;
        }

        private static bool GetRoomTemp(CommandInfo commandInfo)
        {
            // The room temperature is the environment temperature from the controller's last live
            // data, not a fresh board read.
            ScpiListener.Entity.WriteToOutBuffer(Controller.Entity.Livedata.EnvironmentTemperature.ToString());
            return true;
        }

        private static bool SetControllerPowerEnable(CommandInfo commandInfo)
        {
            // "1" powers the controller on; any other text powers it off. A failed call queues an
            // execution error.
            return CheckBoardDone(commandInfo, commandInfo.ParamInfo[0].Value == "1" ? Controller.PowerOn() : Controller.PowerOff());
        }

        private static bool SetSoftCutDownEnable(CommandInfo commandInfo)
        {
            // Only "1" enables the soft turn-off; any other text disables it.
            Controller.Entity.SoftTurnOffEnabled = commandInfo.ParamInfo[0].Value == "1";
            return true;
        }

        private static bool GetTopExtControlEnable(CommandInfo commandInfo)
        {
            // Replies 1 or 0 from the host-wide flag that the setter below changes.
            ScpiListener.Entity.WriteToOutBuffer(ALVENEXHost.TopExtEnable ? "1" : "0");
            return true;
        }

        private static bool SetTopExtControlEnable(CommandInfo commandInfo)
        {
            // Only "1" enables; any other text, "ON" included, disables.
            ALVENEXHost.TopExtEnable = commandInfo.ParamInfo[0].Value == "1";
            return true;
        }

        /// <summary>
        /// SYSTem:ERSource:Auto: the external reference is taken as control reference by itself
        /// when it comes online.
        /// </summary>
        private static bool SetAutoExtRefSourceStatus(CommandInfo commandInfo)
        {
            string value = commandInfo.ParamInfo[0].Value;
            // Unlike the neighbouring switches, this one accepts "ON" as well as "1".
            ControlConfigSettings.IsAutoExtRefSource = value == "1" || value == "ON";
            return true;
        }

        private static bool GetControllerSN(CommandInfo commandInfo)
        {
            string sn;
            // The board read decides the reply; when it fails, the error given is that the
            // internal module is not connected.
            return WriteBoardText(commandInfo, Controller.Commands.GetSerialNumber(out sn), sn, CustomError.Internal_module_is_not_connected);
        }

        private static bool SetControllerSN(CommandInfo commandInfo)
        {
            // The serial number is written as received, with no length or format check here.
            return CheckBoardDone(commandInfo, Controller.Commands.SetSerialNumber(commandInfo.ParamInfo[0].Value));
        }

        private static bool GetControllerTag(CommandInfo commandInfo)
        {
            string tag;
            // Same read-and-reply path as the serial number, through WriteBoardText.
            return WriteBoardText(commandInfo, Controller.Commands.GetTag(out tag), tag, CustomError.Internal_module_is_not_connected);
        }

        private static bool SetControllerTag(CommandInfo commandInfo)
        {
            return CheckBoardDone(commandInfo, Controller.Commands.SetTag(commandInfo.ParamInfo[0].Value));
        }

        /// <summary>
        /// DIAGnostic:CONTroller:LOADer? gives 1 and the loader's version when the board has a
        /// loader, else 0.
        /// </summary>
        private static bool CheckControllerLoader(CommandInfo commandInfo)
        {
            iVersion version;
            bool isExist;
            // Only isExist decides the reply; version.Text is read only when it is true.
            Controller.Commands.GetBoardLoaderVersion(out version, out isExist);
            ScpiListener.Entity.WriteToOutBuffer(isExist ? string.Format("1,{0}", version.Text) : "0");
            return true;
        }

        /// <summary>
        /// DIAGnostic:CONTroller:FRAM? B64|HEX,address,length: the board's FRAM bytes.
        /// </summary>
        private static bool GetFeRAMData(CommandInfo commandInfo)
        {
            uint address;
            ushort length;
            // The length is a ushort, so one read covers at most 65535 bytes.
            if (!uint.TryParse(commandInfo.ParamInfo[1].Value, out address) || !ushort.TryParse(commandInfo.ParamInfo[2].Value, out length))
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }
            byte[] bytes;
            // A failed board read gives an execution error and no reply.
            if (!Controller.Commands.ReadFRAMSection(address, length, out bytes))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            // Only the exact text "HEX" gives hex, written as upper-case digits without
            // separators; any other format gives Base64.
            ScpiListener.Entity.WriteToOutBuffer(commandInfo.ParamInfo[0].Value == "HEX" ? BytesToHex(bytes) : Convert.ToBase64String(bytes));
            return true;
        }

        /// <summary>
        /// DIAGnostic:CONTroller:FRAM B64|HEX,address,"data".
        /// </summary>
        private static bool SetFeRamData(CommandInfo commandInfo)
        {
            uint address;
            byte[] bytes;
            // The first parameter is passed as the format: "B64" is Base64, any other text is read
            // as hex. Empty data is rejected, so a write always carries at least one byte.
            if (!uint.TryParse(commandInfo.ParamInfo[1].Value, out address)
                || !TryDecodeBytes(commandInfo.ParamInfo[0].Value, commandInfo.ParamInfo[2].Value, out bytes) || bytes.Length == 0)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }
            return CheckBoardDone(commandInfo, Controller.Commands.WriteFRAMSection(address, bytes));
        }

        /// <summary>
        /// DIAGnostic:CONTroller:COMMand "hex": a raw command to the controller board, its first two
        /// bytes the command code and the rest the data; the reply is the answer's data in hex.
        /// </summary>
        private static bool SendControllerCommand(CommandInfo commandInfo)
        {
            ushort code;
            byte[] block;
            // TryGetRawCommand queues its own error, so none is added here.
            if (!TryGetRawCommand(commandInfo, out code, out block))
                return false;
            // The result is cast with as, so a reply of another telegram type or no reply gives
            // null and is reported like a failed status.
            CppiV3Telegram response = Controller.Commands.Dispatcher.Execute(
                ControlCommands.ProduceTelegram(code, block)) as CppiV3Telegram;
            if (response == null || !response.IsOK())
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            // Only the response's data is returned, as upper-case hex without separators; the
            // command code is not echoed.
            ScpiListener.Entity.WriteToOutBuffer(BytesToHex(response.ResponseData));
            return true;
        }

        #endregion

        #region 电测模块诊断

        private static bool SetElectricityPowerEnable(CommandInfo commandInfo)
        {
            // "1" powers the electrical board on; any other text powers it off.
            return CheckBoardDone(commandInfo, commandInfo.ParamInfo[0].Value == "1" ? Electricity.PowerOn() : Electricity.PowerOff());
        }

        private static bool GetElectricityDeviceType(CommandInfo commandInfo)
        {
            string deviceType;
            // Read failures on the electrical board are reported as external module A not
            // connected, as in the other board-text queries below.
            return WriteBoardText(commandInfo, Electricity.Commands.GetDeviceType(out deviceType), deviceType, CustomError.External_moduleA_is_not_connected);
        }

        private static bool GetElectricitySN(CommandInfo commandInfo)
        {
            string sn;
            return WriteBoardText(commandInfo, Electricity.Commands.GetSerialNumber(out sn), sn, CustomError.External_moduleA_is_not_connected);
        }

        private static bool SetElectricitySN(CommandInfo commandInfo)
        {
            return CheckBoardDone(commandInfo, Electricity.Commands.SetSerialNumber(commandInfo.ParamInfo[0].Value));
        }

        private static bool GetElectricityTag(CommandInfo commandInfo)
        {
            string tag;
            return WriteBoardText(commandInfo, Electricity.Commands.GetTag(out tag), tag, CustomError.External_moduleA_is_not_connected);
        }

        private static bool SetElectricityTag(CommandInfo commandInfo)
        {
            return CheckBoardDone(commandInfo, Electricity.Commands.SetTag(commandInfo.ParamInfo[0].Value));
        }

        private static bool GetElectricityCopyRightInfo(CommandInfo commandInfo)
        {
            string info;
            return WriteBoardText(commandInfo, Electricity.Commands.GetDeviceCopyrightInfo(out info), info, CustomError.External_moduleA_is_not_connected);
        }

        private static bool SetElectricityCopyRightInfo(CommandInfo commandInfo)
        {
            return CheckBoardDone(commandInfo, Electricity.Commands.SetDevieCopyrightInfo(commandInfo.ParamInfo[0].Value));
        }

        /// <summary>
        /// The power drawn on the board's eight supply channels.
        /// </summary>
        private static bool GetElectricPowerStatus(CommandInfo commandInfo)
        {
            float[] values;
            if (!Electricity.Commands.GetPowerStatus(out values))
            {
                AddMessageToErrorQueue(CustomError.External_moduleA_is_not_connected, commandInfo);
                return false;
            }
            // Each value is formatted with the current culture and joined with commas, as many as
            // the board returned.
            ScpiListener.Entity.WriteToOutBuffer(string.Join(",", Array.ConvertAll(values, v => v.ToString())));
            return true;
        }

        /// <summary>
        /// DIAGnostic:ELECtricity:CLS:STACtions#: forgets the switch actions a switch test recorded.
        /// </summary>
        private static bool ClearElectricitySTActions(CommandInfo commandInfo)
        {
            // Suffix 2 selects CH2's switch channel and any other suffix selects CH1's, whatever
            // item the channel has loaded now.
            SwitchChannel channel = (GetChannelGroup(commandInfo.NumericSuffix[0]) == ChannelGroup.CHB ? ElectricalChannel.CHB_Switch : ElectricalChannel.CHA_Switch) as SwitchChannel;
            channel.ClearSwitchAction();
            return true;
        }

        /// <summary>
        /// DIAGnostic:ELECtricity:IDIagnosis code: the channel code whose measurement and diagnosis
        /// the board keeps reporting.
        /// </summary>
        private static bool SetElectricItemDiagnosis(CommandInfo commandInfo)
        {
            int code;
            // The code must fit a byte, 0 to 255, though it is passed on as an int; 256 is
            // rejected.
            if (!int.TryParse(commandInfo.ParamInfo[0].Value, out code) || code < 0 || code > byte.MaxValue)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }
            return CheckBoardDone(commandInfo, Electricity.Commands.SetItemDiagnosis(code));
        }

        /// <summary>
        /// DIAGnostic:ELECtricity:LOADer? gives 1 and the loader's version when the board has a
        /// loader, else 0; a third field tells whether the board asks for its version to be checked.
        /// </summary>
        private static bool CheckElectricityLoader(CommandInfo commandInfo)
        {
            iVersion version;
            bool isNeedCheck, isExist;
            Electricity.Commands.GetBoardLoaderVersion(out version, out isNeedCheck, out isExist);
            // The version is written even when no loader exists, so the reply always has three
            // fields: present, version, check needed.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", isExist ? "1" : "0", version.Text, isNeedCheck ? "1" : "0"));
            return true;
        }

        private static bool GetElectricityCategory(CommandInfo commandInfo)
        {
            // The category is written as its integer, the same form the setter takes.
            ScpiListener.Entity.WriteToOutBuffer(((int)Electricity.Entity.Category).ToString());
            return true;
        }

        private static bool SetElectricityCategory(CommandInfo commandInfo)
        {
            int category;
            // The number must be a defined ElectricCategory value; an undefined integer is
            // rejected before any update.
            if (!int.TryParse(commandInfo.ParamInfo[0].Value, out category) || !Enum.IsDefined(typeof(ElectricCategory), category))
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }
            Electricity.Entity.UpdateCategory(category);
            // UpdateCategory is checked by reading Category back: if the module still holds a
            // different value, the command fails with an execution error.
            if ((int)Electricity.Entity.Category != category)
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// DIAGnostic:ElECtricity:COMMand "hex": a raw command to the electrical board, its first
        /// two bytes the command code and the rest the data; the reply is the answer's data in hex.
        /// </summary>
        private static bool SendElectricityCommand(CommandInfo commandInfo)
        {
            ushort code;
            byte[] block;
            if (!TryGetRawCommand(commandInfo, out code, out block))
                return false;
            // The telegram is addressed to the electrical board's address with the decoded command
            // code and data.
            iCppiTelegram response = Electricity.Commands.Dispatcher.Execute(
                new iCppiTelegram(Electricity.Address, code, block)) as iCppiTelegram;
            // IsStatusOk judges the cast result; a failed status gives an execution error and no
            // reply.
            if (!iCppiTelegram.IsStatusOk(response))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            ScpiListener.Entity.WriteToOutBuffer(BytesToHex(response.Block));
            return true;
        }

        #endregion

        #region 诊断数据

        /// <summary>
        /// A diagnosis result file: a name is taken in the SD card's diagnosis folder.
        /// </summary>
        private static string GetDiagnosisDataFile(CommandInfo commandInfo)
        {
            string name = commandInfo.ParamInfo[0].Value;
            // A name starting with a backslash is used as it stands; any other name is joined to
            // the SD card's diagnosis folder, so "run1.log" becomes that folder followed by
            // "\run1.log".
            return name.StartsWith("\\") ? name : string.Format("{0}\\{1}", FilePath.SDCardDiagnosis, name);
        }

        private static bool GetDiagnosisDataResultsLength(CommandInfo commandInfo)
        {
            string file = GetDiagnosisDataFile(commandInfo);
            if (!File.Exists(file))
            {
                AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                return false;
            }
            // The length is in bytes, which lets a client plan the offset and count of the reads
            // below.
            ScpiListener.Entity.WriteToOutBuffer(new FileInfo(file).Length.ToString());
            return true;
        }

        /// <summary>
        /// APPLication:DATas:DIAGnosis:RESult:DATa? "file",offset,count: that part of the file in
        /// Base64 (shorter at the end of the file).
        /// </summary>
        private static bool GetDiagnosisDataResult(CommandInfo commandInfo)
        {
            string file = GetDiagnosisDataFile(commandInfo);
            long offset;
            int count;
            // Negative offsets and counts are rejected before the file is looked up.
            if (!long.TryParse(commandInfo.ParamInfo[1].Value, out offset) || !int.TryParse(commandInfo.ParamInfo[2].Value, out count) || offset < 0 || count < 0)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }
            if (!File.Exists(file))
            {
                AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                return false;
            }
            // FileShare.ReadWrite lets the file open while another writer still holds it, so a
            // result still being written can be read.
            using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // The buffer is clipped to what the file holds past the offset. For a 100-byte
                // file, offset 90 and count 20 give 10 bytes; offset 150 gives a negative
                // remainder, clipped to 0, so the reply is empty.
                byte[] buffer = new byte[Math.Max(0, Math.Min(count, stream.Length - offset))];
                // The position is clamped to the file's end, so an offset past the end reads
                // nothing instead of failing.
                stream.Position = Math.Min(offset, stream.Length);
                int read = 0;
                // Stream.Read may return fewer bytes than asked, so reading repeats until the
                // buffer is full or the stream ends.
                while (read < buffer.Length)
                {
                    int n = stream.Read(buffer, read, buffer.Length - read);
                    if (n <= 0)
                        break;
                    read += n;
                }
                // Only the bytes actually read are encoded, so a file that shrank after the length
                // check gives a shorter reply.
                ScpiListener.Entity.WriteToOutBuffer(Convert.ToBase64String(buffer, 0, read));
            }
            return true;
        }

        #endregion

        #region 授权期限

        private static bool GetDiagnosticAuthoriaztionEnableState(CommandInfo commandInfo)
        {
            // Replies 1 when the expiry check is enabled and 0 otherwise.
            ScpiListener.Entity.WriteToOutBuffer(AuthorizationExpirationSettingConfig.Entity.Enable ? "1" : "0");
            return true;
        }

        private static bool SetDiagnosticAuthoriaztionEnableState(CommandInfo commandInfo)
        {
            // The expiry check stays in force: a remote command may switch it on, never off (the
            // service screen behind its password does that).
            if (commandInfo.ParamInfo[0].Value != "1")
            {
                AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
                return false;
            }
            AuthorizationExpirationSettingConfig.Entity.Enable = true;
            return true;
        }

        /// <summary>
        /// The date commands take the manufacturer's password and a date number (0 to 4).
        /// </summary>
        private static bool CheckAuthoriaztionDate(CommandInfo commandInfo, out int number)
        {
            // The number is set to -1 first so that it has a value on every failing return;
            // callers stop when false is returned.
            number = -1;
            // The first parameter is compared with the manufacturer admin password ignoring case;
            // a mismatch is a password error before the number is looked at.
            if (!commandInfo.ParamInfo[0].Value.Equals(AuthorityManager.FacturerAdminPassword, StringComparison.OrdinalIgnoreCase))
            {
                AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
                return false;
            }
            // The number must lie in [0, DateCount); for example, with five dates, 0 to 4 pass and
            // 5 is rejected.
            if (!int.TryParse(commandInfo.ParamInfo[1].Value, out number) || number < 0 || number >= AuthorizationExpirationSettingConfig.DateCount)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// DIAGnostic:AUTHoriaztion:WRITe password,number,"yyyy-MM-dd": a new expiry date, not
        /// authorized.
        /// </summary>
        private static bool SetDiagnosticAuthoriaztion(CommandInfo commandInfo)
        {
            int number;
            if (!CheckAuthoriaztionDate(commandInfo, out number))
                return false;
            DateTime date;
            // Exactly four-digit year, two-digit month and two-digit day, read with the invariant
            // culture; a month or day without a leading zero is rejected.
            if (!DateTime.TryParseExact(commandInfo.ParamInfo[2].Value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }
            // The new date goes to the numbered slot; this handler does not set it as authorized.
            AuthorizationExpirationManager.Entity.SetDateByNumber(number, date);
            return true;
        }

        /// <summary>
        /// DIAGnostic:AUTHoriaztion:READ? password,number: "date","old date",authorized (0|1); an
        /// unset date is empty.
        /// </summary>
        private static bool GetDiagnosticAuthoriaztion(CommandInfo commandInfo)
        {
            int number;
            if (!CheckAuthoriaztionDate(commandInfo, out number))
                return false;
            AuthorizationExpirationManager manager = AuthorizationExpirationManager.Entity;
            // Both the current and the previous date of the slot are read; dates the manager calls
            // invalid are written as empty quotes.
            DateTime date = manager.GetDateByNumber(number);
            DateTime oldDate = manager.GetOldDateByNumber(number);
            // Reply is "date","old date",authorized, each date as yyyy-MM-dd in the invariant
            // culture.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("\"{0}\",\"{1}\",{2}",
                manager.IsInvalidDateTime(date) ? string.Empty : date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                manager.IsInvalidDateTime(oldDate) ? string.Empty : oldDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                manager.GetDateAuthorizedState(number) ? "1" : "0"));
            return true;
        }

        private static bool ResetDiagnosticAuthoriaztion(CommandInfo commandInfo)
        {
            int number;
            if (!CheckAuthoriaztionDate(commandInfo, out number))
                return false;
            // Only the numbered slot is reset; the others keep their dates.
            AuthorizationExpirationManager.Entity.ResetSingleDate(number);
            return true;
        }

        #endregion

        #region 字节数据

        /// <summary>
        /// Replies with a text a board gave (its padding trimmed), or queues error when it gave none.
        /// </summary>
        private static bool WriteBoardText(CommandInfo commandInfo, bool isRead, string text, CustomError error)
        {
            // The board call's result decides; on failure, the error the caller chose is queued
            // and nothing is written.
            if (!isRead)
            {
                AddMessageToErrorQueue(error, commandInfo);
                return false;
            }
            // NUL, CR and LF are trimmed from both ends, so padded board fields reply with just
            // their text.
            ScpiListener.Entity.WriteToOutBuffer(text.Trim('\0', '\r', '\n'));
            return true;
        }

        /// <summary>
        /// A board command's result; a failed one queues an execution error.
        /// </summary>
        private static bool CheckBoardDone(CommandInfo commandInfo, bool isDone)
        {
            // Keeps board failures on one error code, so each handler can return this result
            // directly.
            if (!isDone)
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// A raw board command given as hex: its first two bytes the command code, the rest the data.
        /// </summary>
        private static bool TryGetRawCommand(CommandInfo commandInfo, out ushort code, out byte[] block)
        {
            code = 0;
            block = null;
            byte[] bytes;
            // At least two bytes are needed for the code; for example, "01" alone is rejected.
            if (!TryDecodeBytes("HEX", commandInfo.ParamInfo[0].Value, out bytes) || bytes.Length < 2)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }
            // The first byte is the high byte: "0102AABB" gives code 0x0102, which is 258, and
            // data AA BB.
            code = (ushort)(bytes[0] << 8 | bytes[1]);
            // Exactly two bytes give an empty data block, so a command without data can still be
            // sent.
            block = new byte[bytes.Length - 2];
            Array.Copy(bytes, 2, block, 0, block.Length);
            return true;
        }

        private static string BytesToHex(byte[] bytes)
        {
            // Null gives an empty string; bytes 0x0A and 0xFF give "0AFF".
            return bytes == null ? string.Empty : BitConverter.ToString(bytes).Replace("-", string.Empty);
        }

        /// <summary>
        /// Bytes given as Base64 (B64) or as hex digits, two a byte (blanks ignored).
        /// </summary>
        private static bool TryDecodeBytes(string format, string text, out byte[] bytes)
        {
            bytes = null;
            try
            {
                // Only the exact text "B64" selects Base64; every other format, "HEX" included, is
                // read as hex.
                if (format == "B64")
                {
                    bytes = Convert.FromBase64String(text);
                    return true;
                }
                // Only spaces are removed, so "0A FF" reads like "0AFF". An odd number of digits,
                // such as "ABC", fails before any byte is parsed.
                string hex = text.Replace(" ", string.Empty);
                if (hex.Length % 2 != 0)
                    return false;
                bytes = new byte[hex.Length / 2];
                for (int i = 0; i < bytes.Length; i++)
                    bytes[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                return true;
            }
            catch (FormatException)
            {
                // Bad Base64 and non-hex digits both raise FormatException, which becomes a plain
                // false for the caller to report.
                return false;
            }
        }

        #endregion
    }
}
