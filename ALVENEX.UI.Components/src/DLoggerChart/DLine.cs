/*
 * Describes one chart line and its samples in a form protobuf-net can serialize. The name, colour,
 * width, axis side and point list are contract members, while visibility and the pen exist only at
 * runtime. The colour is stored as an ARGB integer, and LineClr converts to and from it.
 */
namespace ALVENEX.UI.Components.DLoggerChart
{
    using System.Collections.Generic;
    using System.Drawing;
    using ProtoBuf;

    [ProtoContract]
    public class DLine
    {
        string _name;
        bool _visible = true;
        int _lineClrInt;
        Color _lineClr;
        float _lineWidth = 2f;
        System.Drawing.Pen _linePen;
        bool _isYAxisLeft = true;
        List<DPoint> _data = new List<DPoint>();

        public DLine() { }
        
        /// <summary>
        /// The pen is built after colour and width are set, and only in this constructor; later
        /// changes to LineClr or LineWidth don't update it.
        /// </summary>
        public DLine(string name, Color color, float width, bool isYAxisLeft)
        {
            this.Name = name;
            this.LineClr = color;
            this.LineWidth = width;
            this._linePen = new System.Drawing.Pen(LineClr, LineWidth);
            this.IsYAxisLeft = isYAxisLeft;
        }
         /// <summary>
         /// Name
         /// </summary>
        [ProtoMember(1)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
         /// <summary>
         /// 是否可见
         /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }
        /// <summary>
        /// 线色 Int
        /// </summary>
        [ProtoMember(2)]
        public int LineClrInt
        {
            get { return _lineClrInt; }
            set { _lineClrInt = value; }
        }
        /// <summary>
        /// 线色
        /// </summary>
        public Color LineClr
        {
            // Round-trips through LineClrInt, so a named colour reads back as an unnamed one with
            // the same ARGB value.
            get { return Color.FromArgb(LineClrInt); }
            set { LineClrInt = value.ToArgb(); }
        }
         /// <summary>
         /// 线宽  默认2f
         /// </summary>
        [ProtoMember(3)]
        public float LineWidth
        {
            get { return _lineWidth; }
            set { _lineWidth = value; }
        }
        /// <summary>
        /// 线笔
        /// </summary>
        public System.Drawing.Pen LinePen
        {
            get { return _linePen; }
            set { _linePen = value; }
        }
        /// <summary>
        /// 是否使用Y轴左侧刻度  默认左侧刻度
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public bool IsYAxisLeft
        {
            // IsRequired makes protobuf-net write this value even when it is false; otherwise a
            // false would be omitted and read back as the field default, true.
            get { return _isYAxisLeft; }
            set { _isYAxisLeft = value; }
        }
        /// <summary>
        /// 此线数据
        /// </summary>
        [ProtoMember(5, OverwriteList = true)]
        public List<DPoint> Data
        {
            // OverwriteList makes deserialization replace the initializer's list rather than
            // append to it.
            get { return _data; }
            set { _data = value; }
        }
        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="point">数据</param>
        public void Add(DPoint point)
        {
            this.Data.Add(point);
        }
    }
}
