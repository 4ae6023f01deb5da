/*
 * Holds one calibration record of an electric module (item ID, type byte, unit ID, paired
 * calibration points and actual values, and a date) and converts it to and from bytes. Datagram
 * writes the fields in the order ID, type, unit, point count, points, actuals, year, month, day,
 * and Parse reads the same order back from offset 0. The array setters copy their input, but the
 * getters hand out the stored arrays, so Parse fills values by writing into the arrays it has just
 * assigned.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SelreFen.Conversion;
using SelreFen.Application.Core;
namespace ALVENEX.Module.Electric
{
    /// <summary>
    /// 表示电检模块中的校准或者碉堡数据的格式
    /// </summary>
    public class ElectricCalibrationData
    {
        #region Private Members
        private ushort _calItemID = 0;
        /// <summary>
        /// Type defaults to 'F', so a record built by the five-argument constructor counts as
        /// factory data until Type is set.
        /// </summary>
        private byte type = (byte)'F';
        private ushort _unitID = 0;
        /// <summary>
        /// Starts empty rather than null so that CalPointCount and Datagram work on a fresh record;
        /// the setters below never store null.
        /// </summary>
        private float[] _calPoints = new float[0];
        private float[] _actuals = new float[0];
        private DateTimeEx _date = new DateTimeEx();
        #endregion

        #region Public Properties
        /// <summary>
        /// 获取或者设置当前校准项
        /// </summary>
        public ushort CalItemID
        {
            get { return _calItemID; }
            set { _calItemID = value; }
        }
        /// <summary>
        /// 获取或者设置校准项的类型
        /// </summary>
        public byte Type
        {
            get { return type; }
            set { type = value; }
        }
        /// <summary>
        /// 获取或者设置当前校准项是否为出厂数据
        /// </summary>
        public bool IsFactoryType
        {
            // Each of these three checks compares against one type byte; a byte other than 'F',
            // 'O' or 'U' makes all three false.
            get { return Type == (byte)'F'; }
        }
        /// <summary>
        /// 获取或者设置当前校准项是否是用户原始输入数据
        /// </summary>
        public bool IsOriginType
        {
            get { return Type == (byte)'O'; }
        }
        /// <summary>
        /// 获取或者设置当前校准项是否用户校准数据
        /// </summary>
        public bool IsUserType
        {
            get { return Type == (byte)'U'; }
        }
        /// <summary>
        /// 获取或者设置当前校准项的单位ID
        /// </summary>
        public ushort UnitID
        {
            get { return _unitID; }
            set { _unitID = value; }
        }
        /// <summary>
        /// 获取或者设置校准点的数量
        /// </summary>
        public byte CalPointCount
        {
            // The length is cast to byte, so 256 points report 0 and 300 report 44; Datagram both
            // writes and loops over this cast count.
            get { return (byte)CalPoints.Length; }
        }
        /// <summary>
        /// 获取或者设置校准点列表
        /// </summary>
        public float[] CalPoints
        {
            get { return _calPoints; }
            set
            {
                // A null value is ignored and the previous array is kept.
                if (value != null)
                {
                    // Copying means later changes to the caller's array do not reach this record,
                    // but the getter returns the stored array itself, so writes through
                    // CalPoints[i] do change it.
                    _calPoints = new float[value.Length];
                    Array.Copy(value, _calPoints, value.Length);
                }
            }
        }
        /// <summary>
        /// 获取或者设置校准实际值列表
        /// </summary>
        public float[] Actuals
        {
            get { return _actuals; }
            set
            {
                // Same rules as CalPoints: null is ignored, and the input is copied.
                if(value != null)
                {
                    _actuals = new float[value.Length];
                    Array.Copy(value, _actuals, value.Length);
                }
            }
        }
        /// <summary>
        /// 得到或者设置校准日期，一个日期时间类型的值
        /// </summary>
        public DateTimeEx Date
        {
            get { return _date; }
            set { _date = value; }
        }
        /// <summary>
        /// 获取或者设置数据报信息，一个字节数组
        /// </summary>
        public byte[] Datagram
        {
            get 
            {
                List<byte> items = new List<byte>();
                // The ID takes two bytes: the first is written as 0 and the second is the low byte
                // of CalItemID, which Parse reads back as a big-endian ushort.
                items.Add(0);
                items.Add((byte)CalItemID);
                // Only 'U' is written as is; 'O' and any other type byte are written as 'F'.
                items.Add(Type == (byte)'U'? Type : (byte)'F');
                // The unit ID is written high byte first, e.g. 0x0102 becomes 0x01 then 0x02.
                items.Add((byte)(UnitID>>8));
                items.Add((byte)(UnitID));


                items.Add(CalPointCount);

                byte[] convert;
                for (int i = 0; i < CalPointCount; i++)
                {
                    convert = IBitConverter.GetBytes(CalPoints[i], false);
                    items.AddRange(convert);
                }

                // Actuals is indexed with the point count, so it must hold at least as many
                // entries as CalPoints.
                for (int i = 0; i < CalPointCount; i++)
                {
                    convert = IBitConverter.GetBytes(Actuals[i],false);
                    items.AddRange(convert);
                }

                // The year takes two bytes, high byte first (a year of 0x07D0 gives 0x07 then
                // 0xD0), followed by one byte each for month and day.
                items.Add((byte)(Date.Year >> 8));
                items.Add((byte)(Date.Year));
                items.Add((byte)(Date.Month));
                items.Add((byte)(Date.Day));
                return items.ToArray();

            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// 新建一个校准数据对象
        /// </summary>
        public ElectricCalibrationData()
        {
        }
        /// <summary>
        /// 使用校准项ID、校准值、校准点列表等来新建一个校准对象
        /// </summary>
        /// <param name="calItemId">校准项ID</param>
        /// <param name="calItemUnitId">校准值的单位</param>
        /// <param name="calPoints">校准点列表</param>
        /// <param name="actuals">校准实际值列表</param>
        /// <param name="date">校准的日期</param>
        public ElectricCalibrationData(ushort calItemId, ushort calItemUnitId, float[] calPoints, float[] actuals, DateTime date)
        {
            // Type is not taken from any source here; the two constructors below copy it from
            // their source record.
            _calItemID = calItemId;
            _unitID = calItemUnitId;
            CalPoints = calPoints;
            Actuals = actuals;
            _date = new DateTimeEx(date);
        }
        /// <summary>
        /// 使用另外的一个校准数据作为数据源来新建一个校准数据对象
        /// </summary>
        /// <param name="src">校准数据</param>
        public ElectricCalibrationData(ElectricCalibrationData src)
            : this(src.CalItemID, src.UnitID, src.CalPoints, src.Actuals, (DateTime)src.Date)
        {
            // Type is copied after the chained constructor has run, because that constructor
            // leaves it at 'F'.
            type = src.Type;
        }

        /// <summary>
        /// 使用另外的一个校准数据和一个新的校准项目ID
        /// </summary>
        /// <param name="calItemId">新的校准ID</param>
        /// <param name="src">原来的校准数据源</param>
        public ElectricCalibrationData(ushort calItemId,ElectricCalibrationData src)
            :this(calItemId,src.UnitID,src.CalPoints,src.Actuals,(DateTime)src.Date)
        {
            type = src.Type;
        }
        #endregion
        #region Override Methods
        /// <summary>
        /// 解析数据
        /// </summary>
        /// <param name="datagram">需要被解析的数据</param>
        /// <returns>一个校准数据对象，如果解析失败将返回null</returns>
        public static ElectricCalibrationData Parse(byte[] datagram)
        {
            // Records whether every field before the date was read, so the catch block can still
            // return a record when only the date fails.
            bool dateParsed = false;
            ElectricCalibrationData result = new ElectricCalibrationData();
            try
            {
                // Bytes 0–1 hold the item ID, byte 2 the type, bytes 3–4 the unit ID and byte 5
                // the point count. All multi-byte integers are read high byte first.
                result.CalItemID = (ushort)((datagram[0] << 8) | datagram[1]);
                result.Type = datagram[2];
                result.UnitID = (ushort)((datagram[3] << 8) | datagram[4]);
                int count = datagram[5];
                // These setters store fresh zeroed arrays, and the loops below fill them through
                // the getters, which return those stored arrays.
                result.CalPoints = new float[count];
                result.Actuals = new float[count];

                // Values start at offset 6 and take four bytes each: count points first, then
                // count actuals. With a count of 2, the actuals start at 14 and the date at 22.
                int index = 6;
                float value;

                for (int i = 0; i < count; i++)
                {
                    value = IBitConverter.ToSingle(datagram, index, false);
					result.CalPoints[i] = value;
                    index += 4;
                }

                for (int i = 0; i < count; i++)
                {
                    value = IBitConverter.ToSingle(datagram, index, false);
					result.Actuals[i] = value;
                    index += 4;
                }

                // Set before the date is built, so an index past the end or an invalid year, month
                // or day still returns the parsed record.
                dateParsed = true;
                result.Date = new DateTimeEx(new DateTime(datagram[index] << 8 | datagram[index + 1], datagram[index + 2], datagram[index + 3]));

                return result;
            }
            catch
            {
                if (dateParsed)
                {
                    // The date falls back to DateTime.MinValue. For example, a datagram that ends
                    // right after the actuals gives a full record with this date.
                    result.Date = new DateTimeEx(DateTime.MinValue);
                    return result;
                }
                // Any failure before the date gives null, including a null or too-short datagram.
                return null;
            }
        }
        #endregion
    }
}
