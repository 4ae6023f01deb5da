/*
 * Runtime form of contact-test settings: a slew rate plus lower and upper setpoints. Implicit
 * conversions go to and from the serialized DIContactTestSettings, and helpers convert whole lists
 * element by element in order.
 */
using System;
using System.Collections.Generic;
using ALVENEX.Documenting.Serialization.DITasks;

namespace ALVENEX.Documenting.Tasks
{
    public class TContactTestSettings
    {
        private float _SlewRate;
        private float _SetpointLower;
        private float _SetpointUpper;

        public float SlewRate { get => _SlewRate; set => _SlewRate = value; }
        public float SetpointLower { get => _SetpointLower; set => _SetpointLower = value; }
        public float SetpointUpper { get => _SetpointUpper; set => _SetpointUpper = value; }

        /// <summary>
        /// Stores the rate and setpoints as given, without range or ordering checks between lower
        /// and upper.
        /// </summary>
        public TContactTestSettings(float rate, float lower, float upper)
        {
            SlewRate = rate;
            SetpointLower = lower;
            SetpointUpper = upper;
        }

        public TContactTestSettings(DIContactTestSettings diSettings)
        {
            SlewRate = diSettings.SlewRate;
            SetpointLower = diSettings.SetpointLower;
            SetpointUpper = diSettings.SetpointUpper;
        }

        public static implicit operator TContactTestSettings(DIContactTestSettings diTestSettings)
        {
            // Null input is flagged through TaskException.Assert; if that call returns, the
            // conditional gives null instead of building from it.
            TaskException.Assert(diTestSettings != null, "DIContactTestSettings should not be null.");
            return diTestSettings == null ? null : new TContactTestSettings(diTestSettings);
        }

        /// <summary>
        /// Builds the stored form through the DIContactTestSettings constructor that takes a
        /// runtime object.
        /// </summary>
        public static implicit operator DIContactTestSettings(TContactTestSettings testSettings)
        {
            TaskException.Assert(testSettings != null, "TContactTestSettings should not be null.");
            return new DIContactTestSettings(testSettings);
        }

        /// <summary>
        /// The result is pre-sized to the input count and keeps the input order. A null list throws
        /// when Count is read, and null elements go through the conversion above.
        /// </summary>
        public static List<TContactTestSettings> Convert(List<DIContactTestSettings> diSettingList)
        {
            List<TContactTestSettings> settingList = new List<TContactTestSettings>(diSettingList.Count);
            foreach (DIContactTestSettings diSetting in diSettingList)
            {
                settingList.Add((TContactTestSettings)diSetting);
            }
            return settingList;
        }

        /// <summary>
        /// The reverse of the list conversion above: each runtime setting goes through the implicit
        /// operator to DIContactTestSettings.
        /// </summary>
        public static List<DIContactTestSettings> Convert(List<TContactTestSettings> diSettingList)
        {
            List<DIContactTestSettings> settingList = new List<DIContactTestSettings>(diSettingList.Count);
            foreach (TContactTestSettings diSetting in diSettingList)
            {
                settingList.Add((DIContactTestSettings)diSetting);
            }
            return settingList;
        }
    }
}
