/*
 * Describes a measuring range (IO type, lower and upper level, unit, resolution and display
 * digits) as a protobuf contract with tags 1 to 7. Every tag is marked IsRequired, so each value
 * is written even when it equals its default. The parameterless constructor serves deserialization
 * and leaves resolution, digit count and decimals at their field defaults, while the full
 * constructor overwrites every member.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Serialization
{
    /// <summary>
    ///     RUS-601-0603 系列查询检测量程范围信息
    /// </summary>
    [ProtoContract]
    public class DIRange
    {
        // 类型
        private IOType _type;

        // 最低电平
        private double _lrv;

        // 最大电平
        private double _urv;

        /// <summary>
        /// Unit is a reference type, so a parameterless construction leaves it null until it is set
        /// or deserialized.
        /// </summary>
        private DIUnit _unit;

        /// <summary>
        ///     通讯类型
        /// </summary>
        [ProtoMember(1,
            IsRequired = true)]
        public IOType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        ///     电流分辨率
        /// </summary>
        [ProtoMember(2,
            IsRequired = true)]
        public double Resolution
        {
            get { return _resolution; }
            set { _resolution = value; }
        }

        /// <summary>
        ///     数据所占位数
        /// </summary>
        [ProtoMember(3,
            IsRequired = true)]
        public int Digits
        {
            get { return _digits; }
            set { _digits = value; }
        }

        /// <summary>
        ///     小数点后显示位数
        /// </summary>
        [ProtoMember(4,
            IsRequired = true)]
        public int Decimals
        {
            get { return _decimals; }
            set { _decimals = value; }
        }

        /// <summary>
        ///     最低电平
        /// </summary>
        [ProtoMember(5,
            IsRequired = true)]
        public double Lrv
        {
            get { return _lrv; }
            set { _lrv = value; }
        }

        /// <summary>
        ///     最高电平
        /// </summary>
        [ProtoMember(6,
            IsRequired = true)]
        public double Urv
        {
            get { return _urv; }
            set { _urv = value; }
        }

        /// <summary>
        ///     单位
        /// </summary>
        [ProtoMember(7,
            IsRequired = true)]
        public DIUnit Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        // 分辨率
        private double _resolution = 0.001; // mA
        // 数据所占位数
        private int _digits = 6;
        // 小数点后显示位数
        private int _decimals = 4;


        /// <summary>
        /// Field initializers declared below the properties still run before this body, so a range
        /// built here starts with resolution 0.001, 6 digits and 4 decimals.
        /// </summary>
        public DIRange()
        {
        }

        /// <summary>
        ///     标准量程定义
        /// </summary>
        /// <param name="iotype">通讯类型</param>
        /// <param name="lrv">最小量程</param>
        /// <param name="urv">最大量程</param>
        /// <param name="decimals">小数点后有效显示位数</param>
        /// <param name="digits">数据总位</param>
        /// <param name="unit">量程单位</param>
        /// <param name="resolution">分辨率</param>
        public DIRange(IOType iotype, double lrv, double urv, int decimals, int digits, double resolution, DIUnit unit)
        {
            // Values are stored as given: nothing ties lrv to urv or decimals to digits, and the
            // parameter order puts decimals before digits, so arguments passed positionally must
            // follow that order.
            Type = iotype;
            Resolution = resolution;
            Lrv = lrv;
            Urv = urv;
            Unit = unit;

            Digits = digits;
            Decimals = decimals;
        }
    }
}
