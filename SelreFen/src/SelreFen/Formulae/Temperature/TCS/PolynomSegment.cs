using System;
using ProtoBufEx = ProtoBuf;

namespace SelreFen.Formulae.Temperature.TCS
{
    /// <summary>
    /// One range of a piecewise thermocouple polynomial: over Min..Max the result is
    /// Σ Coefficients[i]·x^i.
    /// </summary>
    [ProtoBufEx::ProtoContract]
    public class PolynomSegment
    {
        [ProtoBufEx::ProtoMember(1)]
        public double Min { get; set; }

        [ProtoBufEx::ProtoMember(2)]
        public double Max { get; set; }

        [ProtoBufEx::ProtoMember(3)]
        public double[] Coefficients { get; set; }
    }
}
