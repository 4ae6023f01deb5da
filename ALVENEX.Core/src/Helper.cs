/*
 * Static helpers for the application: a fixed list of temperature units with a cached list of
 * their names, a resolution string built from a decimal count, and getters and setters that pass
 * straight through to the host's current language code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace ALVENEX.Core
{
    public static class Helper
    {
        public static List<TemperatureUnit> TemperatureUnits = new List<TemperatureUnit>()
        {
            TemperatureUnit.C,
            TemperatureUnit.F,
            TemperatureUnit.K
        };

        private static List<string> _TemperatureUnitNames = new List<string>();
        public static List<string> TemperatureUnitNames
        {
            get
            {
                // The name cache is refilled only when its count no longer matches
                // TemperatureUnits. Replacing an entry in that public list while keeping the count
                // leaves the old names in place.
                if (_TemperatureUnitNames.Count != TemperatureUnits.Count)
                {
                    _TemperatureUnitNames.Clear();
                    foreach (TemperatureUnit item in TemperatureUnits)
                    {
                        _TemperatureUnitNames.Add(item.Name);
                    }
                }
                return _TemperatureUnitNames;
            }
        }

        public static string GetResolutionText(int decimals)
        {
            // The decimal count is clamped to 0..15 first. For example, 3 gives 0.1^3 = 0.001,
            // which is formatted with 3 decimals, and -2 is treated as 0, giving 1 with no
            // decimals.
            if (decimals < 0)
                decimals = 0;
            else if (decimals > 15)
                decimals = 15;

            double value = Math.Pow(0.1, decimals);
            return TextConverter.Format(value, decimals);
        }

        /// <summary>
        /// 获取当前语言代码名称
        /// </summary>
        /// <returns>语言代码名称</returns>
        public static string GetCurrentLanguageName()
        {
            return ALVENEX.Core.Settings.ALVENEXHost.CurrentLanguage;
        }

        /// <summary>
        /// 设置当前语言代码名称
        /// </summary>
        /// <param name="name">语言代码名称</param>
        public static void SetCurrentLanguageName(string name)
        {
            ALVENEX.Core.Settings.ALVENEXHost.CurrentLanguage = name;
        }

    }
}
