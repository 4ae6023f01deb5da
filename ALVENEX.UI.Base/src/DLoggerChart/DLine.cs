/*
 * Holds one plotted chart series: its name, color, pen width, which y-axis it uses and its list of
 * DPoint samples. The name, the color as an ARGB integer, the width, the axis side and the samples
 * are protobuf fields 1 to 5. Visible and the pen are runtime-only. ucLogChart keeps these lines
 * by name, appends samples through Add and AddRange, and reads Data, Visible, LinePen and
 * IsYAxisLeft when painting.
 */
using System.Collections.Generic;
using System.Drawing;
using ProtoBuf;

namespace ALVENEX.UI.Base.DLoggerChart
{
    [ProtoContract()]
    public class DLine
    {
        private string _name;

        [ProtoMember(1)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Not a protobuf member, so a deserialized line is always visible; ucLogChart's OnPaint
        /// skips lines whose flag is false.
        /// </summary>
        private bool _visible = true;

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        /// <summary>
        /// The color is stored as a packed ARGB integer so protobuf can serialize it; LineClr
        /// converts to and from this value on every access.
        /// </summary>
        private int _lineClrInt;

        [ProtoMember( 2)]
        public int LineClrInt
        {
            get { return _lineClrInt; }
            set { _lineClrInt = value; }
        }

        public Color LineClr
        {
            get { return Color.FromArgb(LineClrInt); }
            set { LineClrInt = value.ToArgb(); }
        }
        [ProtoMember(3)]
        public float LineWidth
        {
            get { return _lineWidth; }
            set { _lineWidth = value; }
        }

        /// <summary>
        /// Not serialized, and only the four-argument constructor creates it, so a line built with
        /// the parameterless constructor or by deserialization has a null pen until one is
        /// assigned. Setting LineClr or LineWidth later does not rebuild the pen.
        /// </summary>
        private Pen _linePen;

        public Pen LinePen
        {
            get { return _linePen; }
            set { _linePen = value; }
        }

        /// <summary>
        /// IsRequired forces the value to be written even when it is false. The backing field
        /// defaults to true, so an omitted false would otherwise read back as true.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public bool IsYAxisLeft
        {
            get { return _isYAxisLeft; }
            set { _isYAxisLeft = value; }
        }
        /// <summary>
        /// OverwriteList makes deserialization replace the list created by the field initializer
        /// instead of appending to it.
        /// </summary>
        [ProtoMember(5, IsRequired = false, OverwriteList = true)]
        public List<DPoint> Data
        {
            get { return _data; }
            set { _data = value; }
        }

        private float _lineWidth = 2f;

        private bool _isYAxisLeft = true;

        private List<DPoint> _data = new List<DPoint>();

        public DLine()
        {

        }

        /// <summary>
        /// Copies name, color, width and axis side only; the copy gets its own empty Data list and
        /// the default Visible of true.
        /// </summary>
        public DLine(DLine line) : this(line.Name, line.LineClr, line.LineWidth, line.IsYAxisLeft) { }

        public DLine(string name, Color color, float width, bool isYAxisLeft)
        {
            Name = name;
            LineClr = color;
            LineWidth = width;
            _linePen = new Pen(LineClr, LineWidth);
            IsYAxisLeft = isYAxisLeft;
        }

        public void Add(DPoint point)
        {
            Data.Add(point);
        }

        public void AddRange(List<DPoint> points)
        {
            Data.AddRange(points);
        }

        public void AddRange(DPoint[] points)
        {
            Data.AddRange(points);
        }
    }
}
