/*
 * Builds the fixed description every device shares. It creates the variables in the caller's list,
 * ties each one to the commands that read and write it, adds command-specific response codes,
 * records which variables depend on which, and returns a menu tree over them. Build must keep its
 * order: call order of Read decides each variable's read command, and Write must run before
 * response codes are added to a write command. The static tables map code bytes to labels for the
 * enumerated variables.
 */
using System.Collections.Generic;
using ALVENEX.FieldBus.HARTDD.Parser.Common;

namespace ALVENEX.FieldBus.HARTDD
{
    /// <summary>
    /// The variables, commands and menus every HART device has: the universal commands 0 to 3 and 12 to
    /// 19, and the common practice commands 34, 35, 43, 44 and 47 (HART 5 layouts).
    /// </summary>
    public static class UniversalDescription
    {
        /// <summary>
        /// Maps unit codes to names; shared by every unit variable (PV to FV units, sensor limits
        /// and range).
        /// </summary>
        static readonly Dictionary<byte, string> UnitNames = new Dictionary<byte, string>
        {
            { 6, "psi" }, { 7, "bar" }, { 8, "mbar" }, { 11, "Pa" }, { 12, "kPa" }, { 32, "degC" }, { 33, "degF" },
            { 34, "degR" }, { 35, "K" }, { 36, "mV" }, { 37, "Ohm" }, { 39, "mA" }, { 57, "Percent" }, { 58, "V" },
            { 237, "MPa" }, { 250, "Not_Used" }, { 251, "None" }
        };

        static readonly Dictionary<byte, string> TransferFunctionNames = new Dictionary<byte, string>
        {
            { 0, "Linear" }, { 1, "Square_Root" }, { 250, "Not_Used" }, { 251, "None" }
        };

        static readonly Dictionary<byte, string> AlarmNames = new Dictionary<byte, string>
        {
            { 0, "High" }, { 1, "Low" }, { 239, "Hold_Last_Output_Value" }, { 250, "Not_Used" }, { 251, "None" }
        };

        static readonly Dictionary<byte, string> WriteProtectNames = new Dictionary<byte, string>
        {
            { 0, "No" }, { 1, "Yes" }, { 250, "Not_Used" }, { 251, "None" }
        };

        /// <summary>
        /// Keys are single bits of the flags byte rather than whole values.
        /// </summary>
        static readonly Dictionary<byte, string> FlagNames = new Dictionary<byte, string>
        {
            { 0x01, "Multi_Sensor_Device" }, { 0x02, "EEPROM_Control" }, { 0x04, "Protocol_Bridge_Device" }
        };

        /// <summary>Fills the list with the variables and returns the root menu.</summary>
        public static HartMenu Build(List<Param> list)
        {
            // Device identity fields, all filled from command 0; sizes are in bytes.
            Param manufacturer = Add(list, new PropertyParam("ManufactureID", "Manufacturer", 1));
            Param deviceType = Add(list, new PropertyParam("DeviceType", "Device_Type", 1));
            Param preambles = Add(list, new PropertyParam("Preambles", "Preambles", 1));
            Param universalRev = Add(list, new PropertyParam("UniversalRevision", "Universal_Revision", 1));
            Param deviceRev = Add(list, new PropertyParam("DeviceRevision", "Device_Revision", 1));
            Param softwareRev = Add(list, new PropertyParam("SoftwareRevision", "Software_Revision", 1));
            Param hardwareRev = Add(list, new PropertyParam("HardwareRevision", "Hardware_Revision", 1));
            Param flags = Add(list, new PropertyEnumParam("Flags", "Flags", FlagNames));
            Param deviceId = Add(list, new PropertyParam("DeviceID", "Device_ID", 3));

            // Process values and their units; the readings are marked by Info.
            Param pvUnit = Add(list, new EnumParam("PVUnit", "PV_Unit", UnitNames));
            Param pv = Add(list, Info(new SingleParam("PV", "PV")));
            Param pvao = Add(list, Info(new SingleParam("PVAO", "PV_AO")));
            Param percent = Add(list, Info(new SingleParam("PercentOfRange", "Percent_Of_Range")));
            Param svUnit = Add(list, new EnumParam("SVUnit", "SV_Unit", UnitNames));
            Param sv = Add(list, Info(new SingleParam("SV", "SV")));
            Param tvUnit = Add(list, new EnumParam("TVUnit", "TV_Unit", UnitNames));
            Param tv = Add(list, Info(new SingleParam("TV", "TV")));
            Param fvUnit = Add(list, new EnumParam("FVUnit", "FV_Unit", UnitNames));
            Param fv = Add(list, Info(new SingleParam("FV", "FV")));

            // Text sizes are in packed bytes: 24, 6 and 12 bytes hold 32, 8 and 16 characters.
            Param message = Add(list, new AsciiParam("Message", "Message", 24, true));
            Param tag = Add(list, new AsciiParam("Tag", "Tag", 6, true));
            Param descriptor = Add(list, new AsciiParam("Descriptor", "Descriptor", 12, true));
            Param date = Add(list, new DateParam("Date", "Date"));

            Param sensorSN = Add(list, new PropertyParam("SensorSN", "Sensor_Serial_Number", 3));
            Param limitsUnit = Add(list, new EnumParam("SensorLimitsUnit", "Sensor_Limits_Unit", UnitNames));
            Param upperLimit = Add(list, new SingleParam("SensorUpperLimit", "Sensor_Upper_Limit"));
            Param lowerLimit = Add(list, new SingleParam("SensorLowerLimit", "Sensor_Lower_Limit"));
            Param minSpan = Add(list, new SingleParam("SensorMinSpan", "Sensor_Min_Span"));

            Param alarm = Add(list, new EnumParam("AlarmState", "Alarm_Selection", AlarmNames));
            Param xfer = Add(list, new EnumParam("TransferFunction", "Transfer_Function", TransferFunctionNames));
            Param rangeUnit = Add(list, new EnumParam("RangeUnit", "Range_Unit", UnitNames));
            Param urv = Add(list, new SingleParam("URV", "URV"));
            Param lrv = Add(list, new SingleParam("LRV", "LRV"));
            Param damping = Add(list, new SingleParam("Damping", "Damping"));
            Param writeProtect = Add(list, new EnumParam("WriteProtect", "Write_Protect", WriteProtectNames));
            Param finalAssembly = Add(list, new PropertyParam("FinalAssamblyNumber", "Final_Assembly_Number", 3));
            Param pressureZero = Add(list, new PropertyParam("PressureZero", "Zero", 1));

            // Each layout lists a reply offset, then a variable. A variable keeps its first read
            // command, so command 1 supplies PV and PV Unit and command 2 supplies PVAO, even
            // though command 3 also carries them. Moving a Read call changes these sources.
            Read(0, new object[] { 1, manufacturer, 2, deviceType, 3, preambles, 4, universalRev, 5, deviceRev,
                6, softwareRev, 7, hardwareRev, 8, flags, 9, deviceId });
            Read(1, new object[] { 0, pvUnit, 1, pv });
            Read(2, new object[] { 0, pvao, 4, percent });
            // Each unit byte is followed by its four-byte value, so each unit sits five bytes
            // after the previous one (4, 9, 14, 19).
            Read(3, new object[] { 0, pvao, 4, pvUnit, 5, pv, 9, svUnit, 10, sv, 14, tvUnit, 15, tv, 19, fvUnit, 20, fv });
            Read(12, new object[] { 0, message });
            Read(13, new object[] { 0, tag, 6, descriptor, 18, date });
            Read(14, new object[] { 0, sensorSN, 3, limitsUnit, 4, upperLimit, 8, lowerLimit, 12, minSpan });
            Read(15, new object[] { 0, alarm, 1, xfer, 2, rangeUnit, 3, urv, 7, lrv, 11, damping, 15, writeProtect });
            Read(16, new object[] { 0, finalAssembly });

            // Write offsets follow the sizes: command 18 puts Tag at 0, Descriptor at 6 and Date
            // at 18, the same positions command 13 reads.
            Write(17, new[] { message });
            Write(18, new[] { tag, descriptor, date });
            Write(19, new[] { finalAssembly });
            Write(34, new[] { damping });
            Write(35, new[] { rangeUnit, urv, lrv });
            Write(44, new[] { pvUnit });
            Write(47, new[] { xfer });
            // Command 43 sets the present PV as zero; it carries no data.
            pressureZero.WriteCommand = new Command(43);
            // Built directly rather than through Write, so this command has no request or reply
            // variables.
            pressureZero.WriteCommand.ResponseCodes.Add(new ResponseCode(9, "Applied_Process_Too_High", ResponseCodeClass.Error));
            pressureZero.WriteCommand.ResponseCodes.Add(new ResponseCode(10, "Applied_Process_Too_Low", ResponseCodeClass.Error));
            // Write(35) has already given URV its command. That command object is shared with
            // Range Unit and LRV, so these codes apply to all three.
            urv.WriteCommand.ResponseCodes.Add(new ResponseCode(9, "Lower_Range_Value_Too_High", ResponseCodeClass.Error));
            urv.WriteCommand.ResponseCodes.Add(new ResponseCode(12, "Upper_Range_Value_Too_Low", ResponseCodeClass.Error));
            urv.WriteCommand.ResponseCodes.Add(new ResponseCode(14, "Span_Too_Small", ResponseCodeClass.Warning));

            // Variables are listed under a unit variable in UnitRelatedParams: PV Unit covers the
            // PV and sensor values, and Range Unit covers URV and LRV.
            foreach (Param p in new[] { pv, urv, lrv, upperLimit, lowerLimit, minSpan })
                pvUnit.UnitRelatedParams.Add(p);
            rangeUnit.UnitRelatedParams.Add(urv);
            rangeUnit.UnitRelatedParams.Add(lrv);
            // Each of these variables lists Percent Of Range and PVAO in its RefreshRelatedParams.
            // PV Unit also lists Range Unit, and the zero variable lists PV.
            foreach (Param p in new[] { urv, lrv, xfer, pvUnit })
            {
                p.RefreshRelatedParams.Add(percent);
                p.RefreshRelatedParams.Add(pvao);
            }
            pvUnit.RefreshRelatedParams.Add(rangeUnit);
            pressureZero.RefreshRelatedParams.Add(pv);

            HartMenu root = new HartMenu("Root", "Root", null);
            root.ChildMenuList.Add(Menu("ProcessMenu", "Process_Variables", pv, sv, tv, fv, pvao, percent));
            // A variable may appear in several menus: Setup and Service both show LRV and URV,
            // backed by the same Param.
            root.ChildMenuList.Add(Menu("SetupMenu", "Setup", tag, descriptor, message, date, pvUnit, lrv, urv, damping, xfer, alarm, finalAssembly));
            root.ChildMenuList.Add(Menu("ServiceMenu", "Service", pressureZero, lrv, urv));
            root.ChildMenuList.Add(Menu("DeviceInfoMenu", "Device_Information", manufacturer, deviceType, deviceId, universalRev, deviceRev,
                softwareRev, hardwareRev, preambles, flags, writeProtect, sensorSN, upperLimit, lowerLimit, minSpan));
            return root;
        }

        /// <summary>
        /// Appends to the caller's list and returns the same object, so creation and registration
        /// fit on one line.
        /// </summary>
        static Param Add(List<Param> list, Param p)
        {
            list.Add(p);
            return p;
        }

        /// <summary>
        /// Sets StoreType.Info on the variable and returns it for chaining.
        /// </summary>
        static Param Info(Param p)
        {
            p.Storeage = StoreType.Info;
            return p;
        }

        /// <summary>Makes a read command from pairs of reply offset and variable; a variable keeps the first command that reads it.</summary>
        static void Read(byte number, object[] layout)
        {
            // Layout entries alternate an int offset and a Param; an odd-length array or wrong
            // types throw at the casts.
            Command command = new Command(number);
            for (int i = 0; i < layout.Length; i += 2)
            {
                Param p = (Param)layout[i + 1];
                command.AddReplyParam((int)layout[i], p);
                // Every variable in the layout is added to the reply, even when it already has a
                // read command.
                if (p.ReadCommand == null) p.ReadCommand = command;
            }
        }

        /// <summary>Makes a write command whose request and reply both carry the variables in order.</summary>
        static void Write(byte number, Param[] layout)
        {
            Command command = new Command(number);
            int offset = 0;
            foreach (Param p in layout)
            {
                command.RequestParams.Add(p);
                command.AddReplyParam(offset, p);
                // Offsets accumulate Size, so the request order fixes the reply positions.
                offset += p.Size;
                // Unlike Read, a later Write replaces any earlier write command.
                p.WriteCommand = command;
            }
        }

        static HartMenu Menu(string name, string label, params Param[] items)
        {
            // Each variable becomes a leaf menu that takes its name and label and carries the
            // Param.
            HartMenu menu = new HartMenu(name, label, null);
            foreach (Param p in items)
                menu.ChildMenuList.Add(new HartMenu(p.Name, p.Label, p));
            return menu;
        }
    }
}
