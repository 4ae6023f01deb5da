/*
 * Keeps the scaling settings of one channel in a config file shared by all channels, with one
 * section per channel. The settings are the channel input range, the scaled range and unit, the
 * decimals, the transfer function and the sample count. It also converts raw channel values into
 * scaled values. The constructor derives the section name from the channel name and loads both
 * groups of keys, falling back to fixed defaults when a value can't be parsed. SaveScale writes
 * the scaling keys and raises OnScaleRangeChanged, SaveMinMax writes only SampleCount, and Save
 * does both. The nested TransFunction maps a value between the two ranges linearly, by square or
 * by square root.
 */
using System;


using SelreFen.IO.Profile;
using SelreFen;
using SelreFen.Application.Core;

namespace ALVENEX.Core.Module
{
    public class ScaleProfile
    {
        /// <summary>
        /// Raised only from SaveScale, after every scaling key has been written, so handlers see
        /// the saved values.
        /// </summary>
        public event ScaleRangeChanged OnScaleRangeChanged;

        /// <summary>
        /// One profile object is shared by every ScaleProfile instance; channels are kept apart
        /// only by their section name.
        /// </summary>
        public static iProfile ScaleMinMaxProfile = new iProfile(string.Format("{0}\\ScaleMinMaxProfile.config", FilePath.Profiles));

        private string section = string.Empty;
        /// <summary>
        /// Replaced on every GetXferFunctionValue call rather than reused between calls.
        /// </summary>
        private TransFunction Function = null;

        private Guid _channelID;
        public Guid ChannelID
        {
            get { return _channelID; }
            set { _channelID = value; }
        }

        private double _channelLrv;
        public double ChannelLrv
        {
            get { return _channelLrv; }
            set { _channelLrv = value; }
        }

        private double _channelUrv;
        public double ChannelUrv
        {
            get { return _channelUrv; }
            set { _channelUrv = value; }
        }

        private string _scaleUnit;
        public string ScaleUnit
        {
            get { return _scaleUnit; }
            set { _scaleUnit = value; }
        }

        private double _scaleLrv;
        public double ScaleLrv
        {
            get { return _scaleLrv; }
            set { _scaleLrv = value; }
        }

        private double _scaleUrv;
        public double ScaleUrv
        {
            get { return _scaleUrv; }
            set { _scaleUrv = value; }
        }

        /// <summary>
        /// Stored as an int and cast to TransFunType when used: 0 Linear, 1 SquareRoot, 2 Square.
        /// </summary>
        private int _transferFunc;
        public int TransferFunc
        {
            get { return _transferFunc; }
            set { _transferFunc = value; }
        }

        private int _sampleCount;
        public int SampleCount
        {
            get { return _sampleCount; }
            set { _sampleCount = value; }
        }

        private int _scaleDecimals;
        public int ScaleDecimals
        {
            get { return _scaleDecimals; }
            set { _scaleDecimals = value; }
        }

        public ScaleProfile(Guid id, string chName)
        {
            this.ChannelID = id;
            this.section = chName;
            // The section name is the trimmed channel name with spaces turned into underscores, so
            // " Ch 1 " becomes "Ch_1". Channel names "Ch 1" and "Ch_1" therefore share one
            // section.
            this.section = this.section.Trim().Replace(' ', '_');

            // Scale settings load first. InitialMinMaxProfile then reads ScaleDecimals again, so
            // its parsed value, or its fallback of 2, is the one that remains.
            InitialSetScaleProfile();
            InitialMinMaxProfile();
        }

        public double GetXferFunctionValue(double value)
        {
            // The function is rebuilt from the current properties on each call, so edited ranges
            // or a new TransferFunc apply at once without reloading.
            Function = new TransFunction((TransFunType)TransferFunc, ChannelLrv, ChannelUrv, ScaleLrv, ScaleUrv);
            return Function.GetNominalOutput(value);
        }

        private void InitialSetScaleProfile()
        {
            try
            {
                // Any parse failure jumps to the catch, which resets all seven values to the
                // defaults: 4..20 channel range, 0..100 scale in °C, 2 decimals, Linear. Values
                // already read are discarded.
                this.ChannelLrv = Double.Parse(ScaleMinMaxProfile.GetValue(section, "ChannelLrv",
                    "4"));
                this.ChannelUrv = Double.Parse(ScaleMinMaxProfile.GetValue(section, "ChannelUrv",
                    "20"));
                this.ScaleUnit = ScaleMinMaxProfile.GetValue(section, "ScaleUnit",
                    TemperatureUnit.C.Name);
                this.ScaleLrv = Double.Parse(ScaleMinMaxProfile.GetValue(section, "ScaleLrv",
                    "0"));
                this.ScaleUrv = Double.Parse(ScaleMinMaxProfile.GetValue(section, "ScaleUrv",
                    "100"));
                this.ScaleDecimals = Int32.Parse(ScaleMinMaxProfile.GetValue(section, "ScaleDecimals",
                    "2"));
                this.TransferFunc = Int32.Parse(ScaleMinMaxProfile.GetValue(section, "TransferFunc",
                    "0"));
            }
            catch
            {
                this.ChannelLrv = 4;
                this.ChannelUrv = 20;
                this.ScaleUnit = TemperatureUnit.C.Name;
                this.ScaleLrv = 0;
                this.ScaleUrv = 100;
                this.ScaleDecimals = 2;
                this.TransferFunc = 0;
            }
        }

        private void InitialMinMaxProfile()
        {
            try
            {
                // Default of 10 samples when the key is absent.
                string strSampleCount = ScaleMinMaxProfile.GetValue(section, "SampleCount",
                    "10");
                this.SampleCount = Int32.Parse(strSampleCount);

                ScaleDecimals = Int32.Parse(ScaleMinMaxProfile.GetValue(section, "ScaleDecimals",
                    "2"));
            }
            catch
            {
                this.SampleCount = 10;
                this.ScaleDecimals = 2;
            }
        }

        public void SaveScale()
        {
            ScaleMinMaxProfile.SetValue(section, "ChannelLrv", ChannelLrv);
            ScaleMinMaxProfile.SetValue(section, "ChannelUrv", ChannelUrv);
            ScaleMinMaxProfile.SetValue(section, "ScaleUnit", ScaleUnit);
            ScaleMinMaxProfile.SetValue(section, "ScaleLrv", ScaleLrv);
            ScaleMinMaxProfile.SetValue(section, "ScaleUrv", ScaleUrv);
            ScaleMinMaxProfile.SetValue(section, "ScaleDecimals", ScaleDecimals);
            ScaleMinMaxProfile.SetValue(section, "TransferFunc", TransferFunc);
            if (OnScaleRangeChanged != null)
                OnScaleRangeChanged();
        }

        public void SaveMinMax()
        {
            ScaleMinMaxProfile.SetValue(section, "SampleCount", SampleCount);
        }

        /// <summary>
        /// SampleCount is written first, so OnScaleRangeChanged fires only after every key of the
        /// channel has been saved.
        /// </summary>
        public void Save()
        {
            SaveMinMax();
            SaveScale();
        }

        /// <summary>
        /// The numeric values match the integer stored under the TransferFunc key.
        /// </summary>
        public enum TransFunType
        {
            [EnumDescription("ATC_Xfunc_Linear")]
            Linear = 0,
            [EnumDescription("ATC_Xfunc_SquareRoot")]
            SquareRoot = 1,
            [EnumDescription("ATC_Xfunc_Square")]
            Square = 2
        }

        public class TransFunction
        {
            public TransFunType FunType { get; private set; }
            public double SourceLRV { get; private set; }
            public double SourceURV { get; private set; }
            public double ScaleLRV { get; private set; }
            public double ScaleURV { get; private set; }

            public TransFunction(TransFunType type, double sourceLRV, double sourceURV, double scaleLRV, double scaleURV)
            {
                this.FunType = type;
                this.SourceLRV = sourceLRV;
                this.SourceURV = sourceURV;
                this.ScaleLRV = scaleLRV;
                this.ScaleURV = scaleURV;
            }

            /// <summary>
            /// In-range values are normalised to 0..1 over the source range, passed through PowerN
            /// and spread over the scale range. Out-of-range values use the straight line even for
            /// Square and SquareRoot. Example with source 4..20, scale 0..100 and SquareRoot: input
            /// 8 gives (8-4)/16 = 0.25, whose square root 0.5 yields 50; input 24 is outside, so
            /// the line gives 20*100/16 = 125.
            /// </summary>
            public double GetNominalOutput(double sourceValue)
            {
                double X = 0;
                bool Plus = false;
                // The range may be reversed (LRV above URV); the second branch tests "outside" for
                // that orientation.
                if ((SourceURV - SourceLRV) > 0 && ((sourceValue < SourceLRV) || (sourceValue > SourceURV)))
                {
                    Plus = true;
                }
                else if ((SourceURV - SourceLRV) < 0 && ((sourceValue < SourceURV) || (sourceValue > SourceLRV)))
                {
                    Plus = true;
                }
                if (Plus || FunType == TransFunType.Linear)
                {
                    // A source range of zero width returns 0 instead of dividing by zero.
                    if ((SourceURV - SourceLRV) != 0)
                        return ScaleLRV + ((double)sourceValue - (double)SourceLRV) * (ScaleURV - ScaleLRV) / ((double)SourceURV - (double)SourceLRV);
                    else
                        return 0;
                }
                else
                {
                    // When the scale range has zero width, X stays 0 and the result is simply
                    // ScaleLRV.
                    if ((ScaleURV - ScaleLRV) != 0)
                        X = PowerN((sourceValue - (double)SourceLRV) / ((double)SourceURV - (double)SourceLRV));
                    double Y = X * (ScaleURV - ScaleLRV);
                    return ScaleLRV + Y;
                }


            }
            /// <summary>
            /// Linear and any unlisted type return x unchanged. SquareRoot takes the root of |x|,
            /// so a negative input never produces NaN.
            /// </summary>
            protected double PowerN(double x)
            {
                switch (FunType)
                {
                    case TransFunType.Linear:
                        return x;
                    case TransFunType.Square:
                        return x * x;
                    case TransFunType.SquareRoot:
                        return Math.Sqrt(Math.Abs(x));
                    default:
                        return x;
                }
            }
        }
    }
}
