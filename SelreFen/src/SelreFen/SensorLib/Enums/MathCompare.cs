using System;

namespace SelreFen.SensorLib.Enums
{
    /// <summary>
    /// How a search bound compares with the stored value.
    /// </summary>
    public enum MathCompare
    {
        Less,
        LessOrEqual,
        Greater,
        GreaterOrEqual
    }
}
