/*
 * Smooths a stream of readings with a per-instance exponential filter configured from a profile
 * section: small changes are blended into the previous output, while larger jumps are taken as
 * they are.
 */
using System;
using SelreFen.IO.Profile;

namespace ALVENEX.Core
{
    public class RTDDataFilter
    {
        /// <summary>
        /// Static, so the profile loaded by the first instance is reused by every later instance.
        /// </summary>
        private static iProfile _profile = null;

        private iProfile Profile
        {
            get
            {
                if (_profile == null)
                    _profile = new iProfile(path);
                return _profile;
            }
        }

        string path=string.Format("{0}//RTDDataFilter.config", FilePath.Profiles_Config);
        string section ="RTDDataFilter";
        /// <summary>
        /// Static, so each new instance overwrites the factor that all instances use.
        /// </summary>
        public static double factor = 0.1;
        double span = 0.04;
        bool enable = true;
        double lastFilteredData = double.NaN;

        public RTDDataFilter()
        {
            try
            {
                enable = bool.Parse(Profile.GetValue(section, "Enable", "True"));
                span = double.Parse(Profile.GetValue(section, "Span", 0.04.ToString()));
                factor = double.Parse(Profile.GetValue(section, "Factor", 0.1.ToString()));
            }
            catch
            {
                // Any parse failure resets all three settings, including ones already read.
                enable = true;
                span = 0.04;
                factor = 0.1;
            }
        }

        public double GetFilterResult(double newValue)
        {
            if (!enable || double.IsNaN(newValue))
            {
                return newValue;
            }
            // The first usable reading seeds the filter.
            if (double.IsNaN(lastFilteredData) || double.IsInfinity(lastFilteredData))
            {
                lastFilteredData = newValue;
                return lastFilteredData;
            }
         
            // With span 0.04 and factor 0.1, a last value of 20.00 and a new value of 20.02 give
            // 20.002, while a new value of 20.10 is 0.10 away and is returned directly.
            if (Math.Abs(newValue - lastFilteredData) < span)
            {
                lastFilteredData = factor * newValue + (1 - factor) * lastFilteredData;
            }
            else
            {
                lastFilteredData = newValue;
            }
            return lastFilteredData;
        }
    }
    
}
