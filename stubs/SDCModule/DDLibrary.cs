// Stands in for the DD library of the SDCModule SDK (the compiled device descriptions it loads for a device
// type): here one description that every HART device answers to, the universal and common practice commands
// (0, 2, 3, 12 to 19, 34, 35). The engine builds its menus and variables from it and reads and writes the
// variables with those commands through the host's ISDCCommunicationSupport.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SDCModule
{
    /// <summary>
    /// Build creates one DDVariable per value, each recording the command whose reply holds it and
    /// its byte offset and length there, plus, for writable ones, the write command, offset and
    /// request size; variables that share a write command get that command as their WAORelationID,
    /// marking them as written together. Every DDVariable constructor takes the next integer handle
    /// and registers it in a static, locked table, which FromHandle and SymbolID use to map between
    /// handle and variable. Decode and Encode move values between reply or request bytes and
    /// objects through HartCoding, and Parse and Format convert between text and values; Encode,
    /// DisplayValue and EditText use a pending EditValue before the value read last. The menus only
    /// group these variables, with Rerange as a method holding LRV and URV.
    /// </summary>
    internal enum DDValueKind
    {
        Float,
        PackedAscii,
        Enum,
        Unsigned,
        Date
    }

    /// <summary>A variable of the description: where its value is in a command's reply and write request.</summary>
    internal class DDVariable
    {
        private static int nextHandle = 1;
        private static readonly Dictionary<IntPtr, DDVariable> handles = new Dictionary<IntPtr, DDVariable>();

        public readonly IntPtr Handle;
        public readonly string Label;
        public readonly string Help;
        public readonly DDValueKind Kind;
        public readonly byte ReadCommand;
        public readonly int ReadOffset;
        public readonly int Length;
        public byte WriteCommand;
        /// <summary>The write-as-one relation (the write command) when that command carries other editable variables too; else 0.</summary>
        public uint WAORelationID;
        public int WriteOffset;
        public int WriteSize;
        public List<EnumData> Enums;
        public DDVariable UnitVariable;

        /// <summary>The value last read from the device; null until read.</summary>
        public object Value;
        /// <summary>A value the user set that the device has not taken yet; null when none.</summary>
        public object EditValue;

        public DDVariable(string label, string help, DDValueKind kind, byte readCommand, int readOffset, int length)
        {
            Label = label;
            Help = help;
            Kind = kind;
            ReadCommand = readCommand;
            ReadOffset = readOffset;
            Length = length;
            lock (handles)
            {
                Handle = new IntPtr(nextHandle++);
                handles[Handle] = this;
            }
        }

        public uint SymbolID
        {
            get { return (uint)Handle.ToInt32(); }
        }

        public bool IsReadOnly
        {
            get { return WriteCommand == 0; }
        }

        public DDVariable Writes(byte command, int offset, int requestSize)
        {
            WriteCommand = command;
            WriteOffset = offset;
            WriteSize = requestSize;
            return this;
        }

        public static DDVariable FromHandle(IntPtr handle)
        {
            DDVariable variable;
            lock (handles)
            {
                return handles.TryGetValue(handle, out variable) ? variable : null;
            }
        }

        /// <summary>Takes the value from a reply of the read command; false when the reply is too short.</summary>
        public bool Decode(byte[] reply)
        {
            object value;
            if (!TryDecode(reply, ReadOffset, out value)) return false;
            Value = value;
            return true;
        }

        bool TryDecode(byte[] data, int offset, out object value)
        {
            value = null;
            if (data == null || data.Length < offset + Length) return false;
            switch (Kind)
            {
                case DDValueKind.Float:
                    value = HartCoding.ToSingle(data, offset);
                    break;
                case DDValueKind.PackedAscii:
                    value = HartCoding.UnpackAscii(data, offset, Length);
                    break;
                case DDValueKind.Date:
                    value = new DateTime(1900 + data[offset + 2], Math.Max((int)data[offset + 1], 1), Math.Max((int)data[offset], 1));
                    break;
                default:
                    uint number = 0;
                    for (int i = 0; i < Length; i++) number = number << 8 | data[offset + i];
                    value = number;
                    break;
            }
            return true;
        }

        /// <summary>Puts the value (the pending one, else the device's) into a write request.</summary>
        public void Encode(byte[] request)
        {
            object value = EditValue ?? Value;
            if (value == null) return;
            byte[] bytes;
            switch (Kind)
            {
                case DDValueKind.Float:
                    bytes = HartCoding.GetBytes((float)value);
                    break;
                case DDValueKind.PackedAscii:
                    bytes = HartCoding.PackAscii((string)value, Length);
                    break;
                case DDValueKind.Date:
                    DateTime date = (DateTime)value;
                    bytes = new byte[] { (byte)date.Day, (byte)date.Month, (byte)(date.Year - 1900) };
                    break;
                default:
                    uint number = (uint)value;
                    bytes = new byte[Length];
                    for (int i = Length - 1; i >= 0; i--, number >>= 8) bytes[i] = (byte)number;
                    break;
            }
            Array.Copy(bytes, 0, request, WriteOffset, Length);
        }

        /// <summary>Parses a text the user typed into a value of this variable's kind; null when it is not one.</summary>
        public object Parse(string text)
        {
            text = (text ?? string.Empty).Trim();
            switch (Kind)
            {
                case DDValueKind.Float:
                    float f;
                    return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? (object)f : null;
                case DDValueKind.PackedAscii:
                    return text.Length <= Length / 3 * 4 ? text.ToUpperInvariant() : null;
                case DDValueKind.Date:
                    DateTime d;
                    return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? (object)d : null;
                default:
                    uint u;
                    if (!uint.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out u)) return null;
                    return Length >= 4 || u < (1u << (8 * Length)) ? (object)u : null;
            }
        }

        public string Format(object value)
        {
            if (value == null) return string.Empty;
            switch (Kind)
            {
                case DDValueKind.Float:
                    string text = ((float)value).ToString("0.###", CultureInfo.InvariantCulture);
                    string unit = UnitVariable == null ? string.Empty : UnitVariable.DisplayValue;
                    return unit.Length == 0 ? text : text + " " + unit;
                case DDValueKind.Enum:
                    foreach (EnumData data in Enums)
                        if (data.EnumValue == (uint)value) return data.DescriptionString;
                    return string.Format("Unknown ({0})", value);
                case DDValueKind.Date:
                    return ((DateTime)value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        public string DisplayValue
        {
            get { return Format(EditValue ?? Value); }
        }

        /// <summary>The value as it is typed in an edit box (a number without its unit).</summary>
        public string EditText
        {
            get
            {
                object value = EditValue ?? Value;
                return value is float ? ((float)value).ToString("0.######", CultureInfo.InvariantCulture) : Format(value);
            }
        }
    }

    /// <summary>A menu of the description: its items are menus and variables.</summary>
    internal class DDMenu
    {
        public readonly string Label;
        public readonly string Help;
        public readonly menuItemDrawingStyles Style;
        public readonly List<object> Items = new List<object>();

        public DDMenu(string label, string help, menuItemDrawingStyles style, params object[] items)
        {
            Label = label;
            Help = help;
            Style = style;
            Items.AddRange(items);
        }
    }

    /// <summary>A method of the description: the user enters new values of its variables in turn, then they are written together.</summary>
    internal class DDMethod : DDMenu
    {
        public DDMethod(string label, string help, params DDVariable[] edits)
            : base(label, help, menuItemDrawingStyles.menuItemDrawingStyleAsMethod, edits)
        {
        }
    }

    internal static class DDLibrary
    {
        static List<EnumData> Units()
        {
            return new List<EnumData>
            {
                new EnumData(32, "degC", "degrees Celsius"), new EnumData(33, "degF", "degrees Fahrenheit"),
                new EnumData(34, "degR", "degrees Rankine"), new EnumData(35, "Kelvin", "Kelvin"),
                new EnumData(36, "mV", "millivolts"), new EnumData(37, "Ohm", "ohms"),
                new EnumData(39, "mA", "milliamperes"), new EnumData(57, "%", "percent"),
                new EnumData(58, "V", "volts"), new EnumData(250, "Not Used", "not used")
            };
        }

        /// <summary>Builds the root menu of the description; every variable it holds is added to variables.</summary>
        public static DDMenu Build(List<DDVariable> variables)
        {
            DDVariable pvUnit = new DDVariable("PV Unit", "Engineering unit of the primary variable", DDValueKind.Enum, 3, 4, 1);
            pvUnit.Enums = Units();
            DDVariable pv = new DDVariable("PV", "Primary variable", DDValueKind.Float, 3, 5, 4);
            pv.UnitVariable = pvUnit;
            DDVariable loop = new DDVariable("PV Loop current", "Loop current of the analog output (mA)", DDValueKind.Float, 3, 0, 4);
            DDVariable percent = new DDVariable("PV % rnge", "Primary variable in percent of range", DDValueKind.Float, 2, 4, 4);

            DDVariable tag = new DDVariable("Tag", "Tag of the device (8 characters)", DDValueKind.PackedAscii, 13, 0, 6).Writes(18, 0, 21);
            DDVariable descriptor = new DDVariable("Descriptor", "Descriptor of the device (16 characters)", DDValueKind.PackedAscii, 13, 6, 12).Writes(18, 6, 21);
            DDVariable date = new DDVariable("Date", "Date kept by the device", DDValueKind.Date, 13, 18, 3).Writes(18, 18, 21);
            DDVariable message = new DDVariable("Message", "Message of the device (32 characters)", DDValueKind.PackedAscii, 12, 0, 24).Writes(17, 0, 24);
            DDVariable rangeUnit = new DDVariable("Range Unit", "Unit of the range values", DDValueKind.Enum, 15, 2, 1).Writes(35, 0, 9);
            rangeUnit.Enums = Units();
            DDVariable urv = new DDVariable("PV URV", "Upper range value", DDValueKind.Float, 15, 3, 4).Writes(35, 1, 9);
            urv.UnitVariable = rangeUnit;
            DDVariable lrv = new DDVariable("PV LRV", "Lower range value", DDValueKind.Float, 15, 7, 4).Writes(35, 5, 9);
            lrv.UnitVariable = rangeUnit;
            DDVariable damping = new DDVariable("PV Damp", "Damping of the primary variable (s)", DDValueKind.Float, 15, 11, 4).Writes(34, 0, 4);
            DDVariable transfer = new DDVariable("Xfer fnctn", "Transfer function of the analog output", DDValueKind.Enum, 15, 1, 1);
            transfer.Enums = new List<EnumData> { new EnumData(0, "Linear", "linear"), new EnumData(1, "Square root", "square root") };
            DDVariable finalAssembly = new DDVariable("Final asmbly num", "Final assembly number", DDValueKind.Unsigned, 16, 0, 3).Writes(19, 0, 3);

            DDVariable deviceType = new DDVariable("Model", "Expanded device type", DDValueKind.Unsigned, 0, 1, 2);
            DDVariable universalRevision = new DDVariable("Universal rev", "HART universal command revision", DDValueKind.Unsigned, 0, 4, 1);
            DDVariable deviceRevision = new DDVariable("Fld dev rev", "Field device revision", DDValueKind.Unsigned, 0, 5, 1);
            DDVariable deviceId = new DDVariable("Dev id", "Device ID", DDValueKind.Unsigned, 0, 9, 3);
            DDVariable sensorSerial = new DDVariable("Snsr s/n", "Sensor serial number", DDValueKind.Unsigned, 14, 0, 3);
            DDVariable usl = new DDVariable("USL", "Upper sensor limit", DDValueKind.Float, 14, 4, 4);
            DDVariable lsl = new DDVariable("LSL", "Lower sensor limit", DDValueKind.Float, 14, 8, 4);
            DDVariable minSpan = new DDVariable("Min span", "Minimum span", DDValueKind.Float, 14, 12, 4);
            DDVariable sensorUnit = new DDVariable("Sensor Unit", "Unit of the sensor limits", DDValueKind.Enum, 14, 3, 1);
            sensorUnit.Enums = Units();
            usl.UnitVariable = lsl.UnitVariable = minSpan.UnitVariable = sensorUnit;

            variables.AddRange(new[] { pvUnit, pv, loop, percent, tag, descriptor, date, message, rangeUnit, urv, lrv, damping, transfer,
                finalAssembly, deviceType, universalRevision, deviceRevision, deviceId, sensorSerial, usl, lsl, minSpan, sensorUnit });
            foreach (DDVariable variable in variables)
            {
                if (!variable.IsReadOnly && variables.FindAll(v => v.WriteCommand == variable.WriteCommand).Count > 1)
                {
                    variable.WAORelationID = variable.WriteCommand;
                }
            }

            return new DDMenu("Online", "Online menu of the device", menuItemDrawingStyles.menuItemDrawingStyleAsTable,
                new DDMenu("Process variables", "Values the device measures", menuItemDrawingStyles.menuItemDrawingStyleAsTable, pv, pvUnit, loop, percent),
                new DDMenu("Device setup", "Configuration of the device", menuItemDrawingStyles.menuItemDrawingStyleAsTable,
                    new DDMethod("Rerange", "Enters new lower and upper range values and writes them together (command 35)", lrv, urv),
                    tag, descriptor, message, date, rangeUnit, urv, lrv, damping, transfer, finalAssembly),
                new DDMenu("Sensor", "The device's sensor", menuItemDrawingStyles.menuItemDrawingStyleAsTable, sensorSerial, usl, lsl, minSpan, sensorUnit),
                new DDMenu("Device information", "Identity of the device", menuItemDrawingStyles.menuItemDrawingStyleAsTable,
                    deviceType, universalRevision, deviceRevision, deviceId));
        }
    }

    /// <summary>HART data coding: floats most significant byte first, packed ASCII (four 6-bit characters in three bytes).</summary>
    internal static class HartCoding
    {
        public static float ToSingle(byte[] data, int offset)
        {
            return BitConverter.ToSingle(new byte[] { data[offset + 3], data[offset + 2], data[offset + 1], data[offset] }, 0);
        }

        public static byte[] GetBytes(float value)
        {
            byte[] b = BitConverter.GetBytes(value);
            Array.Reverse(b);
            return b;
        }

        public static string UnpackAscii(byte[] data, int offset, int count)
        {
            char[] text = new char[count / 3 * 4];
            for (int i = 0, j = 0; i + 2 < count; i += 3)
            {
                int v = data[offset + i] << 16 | data[offset + i + 1] << 8 | data[offset + i + 2];
                for (int k = 3; k >= 0; k--)
                {
                    int c = (v >> (6 * k)) & 0x3F;
                    text[j++] = (char)(c < 0x20 ? c + 0x40 : c);
                }
            }
            return new string(text).TrimEnd(' ');
        }

        public static byte[] PackAscii(string text, int count)
        {
            byte[] data = new byte[count];
            string padded = (text ?? string.Empty).ToUpperInvariant().PadRight(count / 3 * 4);
            for (int i = 0, j = 0; i + 2 < count; i += 3)
            {
                int v = 0;
                for (int k = 0; k < 4; k++) v = v << 6 | (padded[j++] & 0x3F);
                data[i] = (byte)(v >> 16);
                data[i + 1] = (byte)(v >> 8);
                data[i + 2] = (byte)v;
            }
            return data;
        }
    }
}
