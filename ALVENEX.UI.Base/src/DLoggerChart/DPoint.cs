/*
 * An X/Y pair of doubles serialized by protobuf-net under tags 1 and 2, copied by value as a
 * struct and used by TempSampleData as chart points.
 */
using ProtoBuf;

namespace ALVENEX.UI.Base.DLoggerChart
{
    [ProtoContract]
    public struct DPoint
    {
        private double x;
        [ProtoMember(1)]
        public double X
        {
            get { return x; }
            set { x = value; }
        }

        private double y;
        [ProtoMember(2)]
        public double Y
        {
            get { return y; }
            set { y = value; }
        }

        public DPoint(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
