/*
 * Holds a single-point comparison calibration record and converts it to and from a flat byte
 * datagram. The record holds a type byte, a unit identifier, a point value R0, a calibrated value
 * CalR0 and a date. Datagram writes the fields in a fixed order, and Parse reads them back at the
 * same offsets, so the two must change together. Both floats go through IBitConverter with the
 * flag true on each side.
 */
using System;
using System.Collections.Generic;
using SelreFen.Conversion;
using SelreFen.Application.Core;
namespace ALVENEX.Module.Controller
{
    public class COMParisonresData
    {
        /// <summary>
        /// F:工厂校准；O：出厂校准；U：用户校准
        /// </summary>
        byte type = (byte)'U';
        public byte Type
        {
            get { return type; }
            set { type = value; }
        }
        /// <summary>
        /// 校准的位置标识 - 参考UnitID.cs
        /// </summary>
        protected ushort _unitID = 5 << 8 | 1;//0x 05 01 
        public ushort UnitID
        {
            get { return _unitID; }
            set { _unitID = value; }
        }



        /// <summary>
        /// 校准点数
        /// </summary>
        public byte CalPointCount { get { return 1; } }



        float _R0 = 400; /// <summary>
        /// 被校实际校准点数值
        /// </summary>
        public float R0
        {
            get
            {
                return _R0;
            }
            set
            {
                _R0 = value;
            }
        }


        float _CalR0 = 400; /// <summary>
        /// 被校实际校准点数值
        /// </summary>
        public float CalR0
        {
            get
            {
                return _CalR0;
            }
            set
            {
                _CalR0 = value;
            }
        }

        protected DateTimeEx _date = new DateTimeEx();
        /// <summary>
        /// 校准日期
        /// </summary>
        public DateTimeEx Date
        {
            get { return _date; }
            set { _date = value; }
        }

        public COMParisonresData(float r0, float calR0, DateTime date)
        {
            R0 = r0;
            CalR0 = calR0;
            // Wraps the DateTime in DateTimeEx, whose Year, Month and Day supply the last four
            // datagram bytes.
            _date = new DateTimeEx(date);
        }
        public COMParisonresData()
        {

        }

        /// <summary>
        /// The layout is the type byte, UnitID high then low byte, the point count (always 1), R0,
        /// CalR0, then year high byte, year low byte, month and day. With four-byte floats, the
        /// stride Parse assumes, the record is 16 bytes.
        /// </summary>
        public virtual byte[] Datagram
        {
            get
            {
                List<byte> datagram = new List<byte>();
                // Any type other than 'U' is sent as 'F'; for example 'O' goes out as 'F', so
                // Parse cannot get 'O' back from this datagram.
                datagram.Add(Type != 'U' ? (byte)'F' : Type);
                datagram.Add((byte)(UnitID >> 8));
                datagram.Add((byte)UnitID);
                datagram.Add(CalPointCount);

                byte[] buffer;
                buffer = IBitConverter.GetBytes(R0, true);
                datagram.AddRange(buffer);
                buffer = IBitConverter.GetBytes(CalR0, true);
                datagram.AddRange(buffer);

                // The year is split high byte first: a year of 0x07D0 gives 0x07 then 0xD0, and
                // Parse rejoins them with a shift of 8.
                datagram.Add((byte)(Date.Year >> 8));
                datagram.Add((byte)Date.Year);
                datagram.Add((byte)Date.Month);
                datagram.Add((byte)Date.Day);
                return datagram.ToArray();
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the array is null, shorter than 16 bytes, or holds
        /// an invalid year, month or day, because every exception is caught.
        /// </summary>
        public static COMParisonresData Parse(byte[] datagram)
        {
            try
            {
                var data = new COMParisonresData();
                // Stored exactly as read, with no check that it is 'F', 'O' or 'U'.
                data.Type = datagram[0];
                data.UnitID = (ushort)(datagram[1] << 8 | datagram[2]);
                int pointCount = datagram[3];

                int index = 4;

                float f;
                f = IBitConverter.ToSingle(datagram, index, true);
                data.R0 = f;
                index += 4;

                f = IBitConverter.ToSingle(datagram, index, true);
                data.CalR0 = f;
                index += 4;

                data.Date = new DateTimeEx(new DateTime(datagram[index] << 8 | datagram[index + 1], datagram[index + 2], datagram[index + 3]));
                return data;
            }
            catch
            {
                return null;
            }
        }
    }
}
