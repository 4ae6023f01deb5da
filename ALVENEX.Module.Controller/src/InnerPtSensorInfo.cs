/*
 * Converts an internal Pt sensor's four coefficients and calibration date to and from a 20-byte
 * block; GetBytes writes the same layout that Parse reads.
 */
using System;
using System.Collections.Generic;
using SelreFen.Conversion;

namespace ALVENEX.Module.Controller
{
    /// <summary>
    /// 控制内部Pt传感器信息：R0、A、B、C（4字节浮点）与校准日期（年2字节、月、日）
    /// </summary>
    public class InnerPtSensorInfo
    {
        public float R0 = float.NaN;
        public float A = float.NaN;
        public float B = float.NaN;
        public float C = float.NaN;
        public int Year;
        public int Month;
        public int Day;

        public byte[] GetBytes()
        {
            List<byte> bytes = new List<byte>();
            bytes.AddRange(IBitConverter.GetBytes(R0, true));
            bytes.AddRange(IBitConverter.GetBytes(A, true));
            bytes.AddRange(IBitConverter.GetBytes(B, true));
            bytes.AddRange(IBitConverter.GetBytes(C, true));
            // Year takes two bytes, high byte first, so 513 is written as 0x02, 0x01. Bits above
            // 16 are dropped, and so is anything above 255 in Month or Day.
            bytes.Add((byte)(Year >> 8));
            bytes.Add((byte)Year);
            bytes.Add((byte)Month);
            bytes.Add((byte)Day);
            return bytes.ToArray();
        }

        /// <summary>
        /// Needs 20 bytes; a shorter block throws.
        /// </summary>
        public static InnerPtSensorInfo Parse(byte[] data)
        {
            // Any bytes after the first 20 are ignored.
            if (data == null || data.Length < 20)
                throw new ArgumentException("InnerPtSensorInfo needs 20 bytes");
            InnerPtSensorInfo info = new InnerPtSensorInfo();
            info.R0 = IBitConverter.ToSingle(data, 0, true);
            info.A = IBitConverter.ToSingle(data, 4, true);
            info.B = IBitConverter.ToSingle(data, 8, true);
            info.C = IBitConverter.ToSingle(data, 12, true);
            // The shift binds tighter than |, so this rebuilds the two-byte year with the high
            // byte first.
            info.Year = data[16] << 8 | data[17];
            info.Month = data[18];
            info.Day = data[19];
            return info;
        }
    }
}
