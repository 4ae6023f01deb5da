using SelreFen.Application.Core;
using ProtoBuf;

namespace ALVENEX.Module.Electric
{
    /// <summary>
    /// CJC类型枚举
    /// </summary>
    [ProtoContract]
    public enum CJCType
    {
        /// <summary>
        /// 自动模式
        /// </summary>
        [EnumDescription("Int CJC")]
        Auto,
        /// <summary>
        /// 固定模式
        /// </summary>
        [EnumDescription("Ext CJC")]
        Fixed
    }
}
