/*
 * Stores a chart point as two doubles in a mutable value type that protobuf-net can serialize.
 */
using System.Windows.Forms;
using ALVENEX.Windows.Drawing;
namespace ALVENEX.UI.Components.DLoggerChart
{
    [ProtoBuf.ProtoContract]
    public struct DPoint
    {
        private double x;
        private double y;

        /// <summary>
        /// Field numbers 1 and 2 identify X and Y in serialized data, so changing them breaks
        /// reading existing points.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public double X { get => x; set => x = value; }

        [ProtoBuf.ProtoMember(2)]
        public double Y { get => y; set => y = value; }

        public DPoint(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
