/*
 * Describes one chart axis: its title, length in pixels, grid division count, value range and
 * decimal places, all serialized with protobuf-net. GridPixels and Scale derive pixel spacing and
 * value per pixel from the stored settings, and Format turns a value into label text, either as a
 * rounded number or as hours and minutes.
 */
using System;
using ProtoBuf;

namespace ALVENEX.UI.Base.DLoggerChart
{
    [ProtoContract]
    public class DAxis
    {
        private string _title;
        /// <summary>
        /// Protobuf tag numbers identify fields in serialized data, so changing them stops data
        /// already written from being read back into the same fields.
        /// </summary>
        [ProtoMember(1)]
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        private int _pixels = 400;
        [ProtoMember(2)]
        public int Pixels
        {
            get { return _pixels; }
            set { _pixels = value; }
        }

        private int _gridCount = 5;
        [ProtoMember(3)]
        public int GridCount
        {
            get { return _gridCount; }
            set { _gridCount = value; }
        }
        /// <summary>
        /// Pixels per grid division; reading it raises GridCount to 5 when it is below 5, so the
        /// division never uses a count under 5. With the defaults, 400 / 5 gives 80.
        /// </summary>
        public int GridPixels
        {
            get
            {
                if (GridCount < 5)
                {
                    GridCount = 5;
                }
                return Pixels / GridCount;
            }
        }

        private double _lower = 0.0;
        [ProtoMember(4)]
        public double Lower
        {
            get { return _lower; }
            set { _lower = value; }
        }

        private double _upper = 1800;
        [ProtoMember(5)]
        public double Upper
        {
            get { return _upper; }
            set { _upper = value; }
        }
        /// <summary>
        /// Axis units per pixel: the range per grid division divided by that division's pixels.
        /// With the defaults, (1800 - 0) / 5 gives 360 per division, and 360 / 80 gives 4.5 per
        /// pixel.
        /// </summary>
        public double Scale
        {
            get
            {
                return (Upper - Lower) / GridCount / GridPixels;
            }
        }

        private int _decimals = 2;
        [ProtoMember(6)]
        public int Decimals
        {
            get { return _decimals; }
            set { _decimals = value; }
        }

        public DAxis()
        { }

        public DAxis(string title, int pixels, int gridCount, double low, double up, int decimals)
        {
            this.Title = title;
            this.Pixels = pixels;
            this.GridCount = gridCount;
            this.Lower = low;
            this.Upper = up;
            this.Decimals = decimals;
        }

        /// <summary>
        /// A negative Decimals returns the value unrounded; otherwise a NaN or infinite value
        /// becomes a dash placeholder.
        /// </summary>
        public string Format(double value, bool isTime)
        {
            if (!isTime)
            {
                if (_decimals < 0)
                    return value.ToString();
                else
                {
                    value = Math.Round(value, _decimals);
                    if (double.IsNaN(value)||double.IsInfinity(value))
                    {
                        return "------";
                    }
                    else
                    {
                        string valueStr = Math.Round(value, _decimals).ToString();
                        return valueStr;
                    }
                }
            }
            else
            {
                // Time mode reads the value as seconds; TimeSpan.Hours leaves out whole days, so
                // 3725 gives 01:02 and 90000 gives 01:00.
                TimeSpan ts = TimeSpan.FromSeconds(value);
                return string.Format("{0}:{1}", ts.Hours.ToString("D2"),
                    ts.Minutes.ToString("D2"));
            }
        }
    }
}
