/*
 * Serializable description of a measurement unit: its identity, display names, unit type, whether
 * it is user defined, and a reference unit with a scale factor for conversion. All eight members
 * are protobuf tags 1 to 8 marked IsRequired. The long constructor sets every member, while the
 * short one builds a non-customized unit whose reference id and factor are both 0.
 */
using System.Xml.Serialization;
using ProtoBuf;

namespace ALVENEX.Documenting.Serialization
{
    /// <summary>
    ///     自定义单位序列化
    /// </summary>
    [ProtoContract]
    public class DIUnit
    {
        /// <summary>
        ///     额外定义的单位ID号2000,用于保存设置的单位相同时的运算数据
        /// </summary>
        public const int TextualUnitId = 2000;

        /// <summary>
        ///     空单位Id值
        /// </summary>
        public const int EmptyUnitId = 65535;

        /// <summary>
        /// IsCustomized is stored separately from Id; nothing in this class derives it from the Id
        /// ranges described below, so the two can disagree.
        /// </summary>
        private bool _IsCustomized;

        private int _Id;
        private string _Name;
        /// <summary>
        /// Name, Alias and Official are independent strings, and the parameterless constructor
        /// leaves all three null.
        /// </summary>
        private string _Alias;
        private string _Official;
        private DIUnitType _UnitType;

        /// <summary>
        /// ReferenceUnitId and Factor carry the conversion link to another unit; this class only
        /// stores them and performs no conversion itself.
        /// </summary>
        private int _ReferenceUnitId;
        private double _Factor;

        /// <summary>
        ///     单位Id, 内部定义的单位Id小于100,大于等于100的值视为自定义单位
        /// </summary>
        [ProtoMember(1,
            IsRequired = true
            )]
        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        /// <summary>
        ///     单位显示名,默认的单位名,自定义单位是用户输入的"名称"
        /// </summary>
        [ProtoMember(2,
            IsRequired = true)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        ///     单位本身带的简称,用于打印和保存时显示
        /// </summary>
        [ProtoMember(3,
            IsRequired = true)]
        public string Alias
        {
            get { return _Alias; }
            set { _Alias = value; }
        }

        /// <summary>
        ///     物理法定单位简称
        /// </summary>
        [ProtoMember(4,
            IsRequired = true)]
        public string Official
        {
            get { return _Official; }
            set { _Official = value; }
        }

        /// <summary>
        ///     单位类型
        /// </summary>
        [ProtoMember(5,
            IsRequired = true)]
        public DIUnitType UnitType
        {
            get { return _UnitType; }
            set { _UnitType = value; }
        }

        /// <summary>
        ///     是否为自定义单位
        /// </summary>
        [ProtoMember(6,
            IsRequired = true)]
        public bool IsCustomized
        {
            get { return _IsCustomized; }
            set { _IsCustomized = value; }
        }

        /// <summary>
        ///     参考类型
        ///     单位之间的换算通过公式计算得出, 根据物理通用单位公理, 物理量都可以通过与基础物理量的数据关系得出
        ///     自定义单位依照内部定义单位的方式计算;
        /// </summary>
        [ProtoMember(7,
            IsRequired = true)]
        public int ReferenceUnitId
        {
            get { return _ReferenceUnitId; }
            set { _ReferenceUnitId = value; }
        }

        /// <summary>
        ///     系数
        ///     单位之间的缩放系数, 通过缩放系数可以实现单位之间的换算
        ///     系数与下个单位Unit相乘的值为 Ref值(null, 1(x*系数), 2(y/系数), 3, 4, 5, 6, 7, 8, 9)
        /// </summary>
        [ProtoMember(8,
            IsRequired = true)]
        public double Factor
        {
            get { return _Factor; }
            set { _Factor = value; }
        }

        /// <summary>
        /// Used by deserialization; every member keeps its type default (0, null or false) until it
        /// is set.
        /// </summary>
        public DIUnit()
        {
        }

        /// <summary>
        ///     自定义单位初始化函数
        /// </summary>
        public DIUnit(int id, string name, string alias, string official,
            DIUnitType unitType,
            bool isCustomized,
            int refUnitId,
            double refFactor)
        {
            // No argument is validated, so Id may equal TextualUnitId or EmptyUnitId and Factor
            // may be 0.
            Id = id;
            Name = name;
            Alias = alias;
            Official = official;
            UnitType = unitType;

            IsCustomized = isCustomized;
            ReferenceUnitId = refUnitId;
            Factor = refFactor;
        }

        /// <summary>
        /// Chains to the full constructor with isCustomized false, refUnitId 0 and refFactor 0, so
        /// a unit made here has a Factor of 0 until Factor is set.
        /// </summary>
        public DIUnit(int id, string name, string alias, string official, DIUnitType unitType)
            : this(id, name, alias, official, unitType, false, 0, 0)
        {
        }
    }
}
