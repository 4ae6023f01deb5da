/*
 * Holds one chart axis's layout and value range, and turns plotted values into label text. The
 * numbered ProtoMember properties (Title, Pixels, GridCount, Lower, Upper, Decimals) are stored
 * and serialized with protobuf-net. GridPixels and Scale are recomputed from them on every read
 * and are not serialized. Format depends only on Decimals: it either rounds a number or renders it
 * as a clock reading.
 */
using System;
using ProtoBuf;

namespace ALVENEX.UI.Components.DLoggerChart
{
    /// <summary>
    /// DAxis类的新实现
    /// </summary>
    [ProtoContract]
    public class DAxis
    {
        #region Fields

        private string _title;

        /// <summary>
        /// Defaults used by the parameterless constructor: a 400-pixel axis in 5 grids spanning 0
        /// to 100, shown with 2 decimals.
        /// </summary>
        private int _pixels = 400;
        private int _gridCount = 5;

        private double _lower = 0;
        private double _upper = 100;

        private int _decimals = 2;

        #endregion

        /// <summary>
        /// (可序列化)图标标题
        /// </summary>
        [ProtoMember(1)]
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// (可序列化)图片总共长度/像素
        /// </summary>
        [ProtoMember(2)]
        public int Pixels
        {
            get { return _pixels; }
            set { _pixels = value; }
        }

        /// <summary>
        /// (可序列化)网格总个数
        /// </summary>
        [ProtoMember(3)]
        public int GridCount
        {
            get { return _gridCount; }
            set { _gridCount = value; }
        }

        /// <summary>
        /// 每格网格长度(图片总长度/网格总个数)
        /// </summary>
        public int GridPixels
        {
            // Integer division: with the defaults 400 / 5 gives 80, and any remainder is dropped
            // (402 / 5 is also 80). A GridCount of 0 throws DivideByZeroException.
            get { return Pixels / GridCount; }
        }

        /// <summary>
        /// (可序列化)网格下限的值
        /// </summary>
        [ProtoMember(4)]
        public double Lower
        {
            get { return _lower; }
            set { _lower = value; }
        }

        /// <summary>
        /// (可序列化)网格上限的值
        /// </summary>
        [ProtoMember(5)]
        public double Upper
        {
            get { return _upper; }
            set { _upper = value; }
        }

        /// <summary>
        /// 网格数值的步长(过程量/像素)
        /// </summary>
        public double Scale
        {
            // Traced with the defaults: (100 - 0) / 5 / 80 = 0.25. GridPixels is an int, so when
            // Pixels < GridCount it is 0 and the result becomes Infinity, or NaN for an empty
            // range.
            get { return (Upper - Lower) / GridCount / GridPixels; }
        }

        /// <summary>
        /// (可序列化)数值保留小数位
        /// </summary>
        [ProtoMember(6)]
        public int Decimals
        {
            get { return _decimals; }
            set { _decimals = value; }
        }

        public DAxis()
        {
        }

        /// <summary>
        /// 构造具体标题的轴线
        /// </summary>
        /// <param name="title"></param>
        /// <param name="pixels"></param>
        /// <param name="gridCount"></param>
        /// <param name="low"></param>
        /// <param name="up"></param>
        /// <param name="decimals"></param>
        public DAxis(string title, int pixels, int gridCount, double low, double up, int decimals)
        {
            Title = title;
            Pixels = pixels;
            GridCount = gridCount;
            Lower = low;
            Upper = up;
            Decimals = decimals;
        }

        /// <summary>
        /// 标准的格式返回值
        /// </summary>
        /// <param name="value">绘制的过程量</param>
        /// <param name="isTime">是否需要转换成时间格式</param>
        /// <returns>转换后的格式</returns>
        public string Format(double value, bool isTime)
        {
            string dtFormat;
            if (!isTime)
            {
                // A negative Decimals skips rounding and returns the full default ToString text.
                if (_decimals < 0)
                    return value.ToString();
                else
                {
                    // Math.Round accepts 0 to 15 digits, so a Decimals above 15 throws
                    // ArgumentOutOfRangeException here.
                    value = Math.Round(value, _decimals);
                    // Math.Round passes NaN and infinities through unchanged, so they are caught
                    // after rounding and shown as dashes.
                    if (Double.IsNaN(value) || Double.IsInfinity(value))
                    {
                        return "------";
                    }
                    else
                    {
                        dtFormat = Math.Round(value, _decimals).ToString();
                        return dtFormat;
                    }
                }
            }
            else
            {
                // The value is taken as seconds, and only the hour, minute and second components
                // are printed. So 125 gives 02:05, 3725 gives 01:02:05, and whole days are not
                // shown: 90000 gives 01:00:00.
                TimeSpan ts = TimeSpan.FromSeconds(value);
                if (ts.Hours == 0)
                    return String.Format("{0}:{1}", ts.Minutes.ToString("D2"), ts.Seconds.ToString("D2"));
                else
                    return String.Format("{0}:{1}:{2}", ts.Hours.ToString("D2"), ts.Minutes.ToString("D2"), ts.Seconds.ToString("D2"));
            }
        }
    }
}
