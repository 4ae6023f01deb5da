/*
 * Holds a multi-point calibration record and converts it to and from byte datagrams. The record
 * holds a type byte, a unit identifier, parallel arrays of calibration points, actual values and
 * displayed values, and a date. The array setters store copies, so a caller's arrays are not
 * shared, but the getters hand out the stored arrays themselves, and Parse fills those in place.
 * Datagram writes all three arrays (Displays only when non-empty), DatagramIncrement writes points
 * and displays without actuals, and Parse reads the full three-array layout back.
 */
using System;
using System.Collections.Generic;
using SelreFen.Conversion;
using SelreFen.Application.Core;
namespace ALVENEX.Module.Controller
{
    public class ControllerCalibrationData
    {
        /// <summary>
        /// F:工厂校准；O：出厂校准；U：用户校准
        /// </summary>
        byte type = (byte)'F';
        public byte Type
        {
            get { return type; }
            set { type = value; }
        }
        public bool IsFactoryType
        { get { return Type == (byte)'F'; } }
        public bool IsOriginType
        { get { return Type == (byte)'O'; } }
        public bool IsUserType
        { get { return Type == (byte)'U'; } }

        /// <summary>
        /// 校准的位置标识 - 参考UnitID.cs
        /// </summary>
        protected ushort _unitID = 0;
        public ushort UnitID
        {
            get { return _unitID; }
            set { _unitID = value; }
        }

        /// <summary>
        /// 校准点数
        /// </summary>
        public byte CalPointCount { get { return (byte)CalPoints.Length; } }

        /// <summary>
        /// Starts empty, so CalPointCount is 0 and every datagram loop runs zero times until points
        /// are set.
        /// </summary>
        float[] _calPoints = new float[] { };
        /// <summary>
        /// 校准点数值
        /// </summary>
        public float[] CalPoints
        {
            get { return _calPoints; }
            set
            {
                // A null value is ignored and the previous array is kept; otherwise a copy is
                // stored, so later changes to the caller's array do not reach this record.
                if (value != null)
                {
                    _calPoints = new float[value.Length];
                    Array.Copy(value, _calPoints, value.Length);
                }
            }
        }
        float[] _actuals = new float[] { };
        /// <summary>
        /// 校准点实际数值
        /// </summary>
        public float[] Actuals
        {
            get { return _actuals; }
            set
            {
                // Same null rule and copying as CalPoints; the length is not checked against
                // CalPoints.
                if (value != null)
                {
                    _actuals = new float[value.Length];
                    Array.Copy(value, _actuals, value.Length);
                }
            }
        }
        float[] _displays = new float[] { };
        /// <summary>
        /// 校准仪表指示数值
        /// </summary>
        public float[] Displays
        {
            get { return _displays; }
            set
            {
                if (value != null)
                {
                    _displays = new float[value.Length];
                    Array.Copy(value, _displays, value.Length);
                }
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

        public ControllerCalibrationData()
        {
        }

        /// <summary>
        /// Leaves Actuals empty; Datagram reads Actuals for every calibration point, so Actuals
        /// must be set before serializing unless there are no points.
        /// </summary>
        public ControllerCalibrationData(ushort calItemUnitId, float[] calPoints, float[] displays, DateTime date)
        {
            _unitID = calItemUnitId;
            CalPoints = calPoints;
            Displays = displays;
            _date = new DateTimeEx(date);
        }
        public ControllerCalibrationData(ushort calItemUnitId, float[] calPoints, float[] actuals, float[] displays, DateTime date)
        {
            _unitID = calItemUnitId;
            CalPoints = calPoints;
            Actuals = actuals;
            Displays = displays;
            _date = new DateTimeEx(date);
        }
        /// <summary>
        /// Copies through the five-argument constructor, so the setters duplicate the arrays; Type
        /// is set afterwards because that constructor leaves it at its 'F' default. The Date cast
        /// relies on DateTimeEx converting to DateTime.
        /// </summary>
        public ControllerCalibrationData(ControllerCalibrationData src)
             : this(src.UnitID, src.CalPoints, src.Actuals, src.Displays, (DateTime)src.Date)
        { type = src.Type; }

        /// <summary>
        /// The layout is the type, UnitID high and low byte, the count N, N CalPoints, N Actuals, N
        /// Displays when Displays is non-empty, then year high, year low, month and day. With
        /// four-byte floats and N = 2 that is 4 + 8 + 8 + 8 + 4 = 32 bytes. Actuals, and a
        /// non-empty Displays, must each hold at least N values or indexing throws.
        /// </summary>
        public virtual byte[] Datagram
        {
            get
            {
                List<byte> datagram = new List<byte>();
                // Any type other than 'U' is sent as 'F', so 'O' becomes 'F' on the wire.
                datagram.Add(Type != 'U' ? (byte)'F' : Type);
                datagram.Add((byte)(UnitID >> 8));
                datagram.Add((byte)UnitID);
                // CalPointCount casts the length to byte, so 256 points write a count of 0, and
                // the loops, which also use that byte, write no values.
                datagram.Add(CalPointCount);

                int i = 0;
                byte[] buffer;
                for (; i < CalPointCount; i++)
                {
                    buffer = IBitConverter.GetBytes(CalPoints[i], true);
                    datagram.AddRange(buffer);
                }
                i = 0;
                for (; i < CalPointCount; i++)
                {
                    buffer = IBitConverter.GetBytes(Actuals[i], true);
                    datagram.AddRange(buffer);
                }
                // An empty Displays drops this block and makes the datagram 4N bytes shorter.
                // Parse always reads three blocks of N values, so it lines up with this layout
                // only when Displays is written.
                if (Displays.Length > 0)
                {
                    i = 0;
                    for (; i < CalPointCount; i++)
                    {
                        buffer = IBitConverter.GetBytes(Displays[i], true);
                        datagram.AddRange(buffer);
                    }
                }

                datagram.Add((byte)(Date.Year >> 8));
                datagram.Add((byte)Date.Year);
                datagram.Add((byte)Date.Month);
                datagram.Add((byte)Date.Day);
                return datagram.ToArray();
            }
        }

        //添加递增的几个字节
        public virtual byte[] DatagramIncrement
        {
            // Same header and date as Datagram, but CalPoints is followed directly by Displays
            // with no Actuals block. Displays must hold at least CalPointCount values, since
            // nothing checks its length here. This layout has two value blocks, unlike the three
            // that Parse reads.
            get
            {
                List<byte> datagram = new List<byte>();
                datagram.Add(Type != 'U' ? (byte)'F' : Type);
                datagram.Add((byte)(UnitID >> 8));
                datagram.Add((byte)UnitID);
                datagram.Add(CalPointCount);

                int i = 0;
                byte[] buffer;
                for (; i < CalPointCount; i++)
                {
                    buffer = IBitConverter.GetBytes(CalPoints[i], true);
                    datagram.AddRange(buffer);
                }
                i = 0;
                for (; i < CalPointCount; i++)
                {
                    buffer = IBitConverter.GetBytes(Displays[i], true);
                    datagram.AddRange(buffer);
                }

                datagram.Add((byte)(Date.Year >> 8));
                datagram.Add((byte)Date.Year);
                datagram.Add((byte)Date.Month);
                datagram.Add((byte)Date.Day);
                return datagram.ToArray();
            }
        }

        /// <summary>
        /// Reads the count N from byte 3, sizes all three arrays to N, then reads 3N floats from
        /// index 4 in steps of 4 and the date from index 4 + 12N. Any exception, such as a short
        /// array or an invalid date, makes it return null.
        /// </summary>
        public static ControllerCalibrationData Parse(byte[] datagram)
        {
            try
            {
                var data = new ControllerCalibrationData();
                data.Type = datagram[0];
                data.UnitID = (ushort)(datagram[1] << 8 | datagram[2]);
                int pointCount = datagram[3];
                // The setter copies this new array and the getter returns that stored copy, so the
                // element writes below land in the record.
                data.CalPoints = new float[pointCount];
                data.Actuals = new float[pointCount];
                data.Displays = new float[pointCount];
                int index = 4;
                int j = 0;
                float f;
                for (; j < pointCount; j++)
                {
                    f = IBitConverter.ToSingle(datagram, index, true);
                    data.CalPoints[j] = f;
                    index += 4;
                }
                j = 0;
                for (; j < pointCount; j++)
                {
                    f = IBitConverter.ToSingle(datagram, index, true);
                    data.Actuals[j] = f;
                    index += 4;
                }
                j = 0;
                for (; j < pointCount; j++)
                {
                    f = IBitConverter.ToSingle(datagram, index, true);
                    data.Displays[j] = f;
                    index += 4;
                }
                // For N = 2 the date starts at index 28, just after the three blocks of eight
                // bytes each.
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
