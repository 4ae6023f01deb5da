/*
 * Holds the electrical channel settings in static fields and persists them in Electricity.config.
 * The static constructor reads every stored value once, through the lazily created Profile,
 * falling back to built-in defaults. After that, each property setter updates its field and
 * immediately passes the new value to Profile.SetValue under a fixed section and key.
 * ElectricChannelsAttached also raises OnElecChannelAttachedChanged, so listeners learn about
 * attach changes. FactoryRestore removes a stored key without touching the values already in
 * memory.
 */
using SelreFen.IO.Profile;

namespace ALVENEX.Module.Electric
{
	/// <summary>
	/// Settings of the electrical measuring channels.
	/// </summary>
	public static class ElectricitySettings
	{
		#region Fields

        static iProfile _profile = null;

        private const string GeneralSection = "General";
        private const string ElecticSection = "Electric";
        private const string StartupSection = "Startup";
        private const string MeasuringSection = "Measuring";
        private const string SensorSection = "Sensor";

        /// <summary>
        /// These initial values remain in effect for any setting the static constructor fails to
        /// read.
        /// </summary>
        private static bool _ElectricChannelsAttached = true;

        private static int _RTDSignalResolution = 4;
        private static int _CurrentVoltageResolution = 4;
        private static int _CHTemperatureResolution = 2;

        #endregion

        #region properties
        public static bool ElectricChannelsAttached
        {
            get { return _ElectricChannelsAttached; }
            set
            {
                // The profile is written and the event raised only when the value actually
                // changes, so assigning the current value again does nothing.
                if (_ElectricChannelsAttached != value)
                {
                    _ElectricChannelsAttached = value;
                    // The profile is updated before listeners run, so a handler that reads the
                    // setting back gets the new value.
                    Profile.SetValue(GeneralSection, "ElectricChannelsAttached", _ElectricChannelsAttached);
                    if (OnElecChannelAttachedChanged != null)
                        OnElecChannelAttachedChanged(value);
                }
            }
        }

        public static int RTDSignalResolution
        {
            get { return _RTDSignalResolution; }
            set
            {
                if (_RTDSignalResolution != value)
                {
                    _RTDSignalResolution = value;
                    Profile.SetValue(ElecticSection, "RTDSignalResolution", _RTDSignalResolution);
                }
            }
        }

        public static int CurrentVoltageResolution
        {
            get { return _CurrentVoltageResolution; }
            set
            {
                if (_CurrentVoltageResolution != value)
                {
                    _CurrentVoltageResolution = value;
                    Profile.SetValue(ElecticSection, "CurrentVoltageResolution", _CurrentVoltageResolution);
                }
            }
        }

        public static int CHTemperatureResolution
        {
            get { return _CHTemperatureResolution; }
            set
            {
                if (_CHTemperatureResolution != value)
                {
                    _CHTemperatureResolution = value;
                    Profile.SetValue(SensorSection, "CHTemperatureResolution", _CHTemperatureResolution);
                }
            }
        }

        public static bool CHAVisible
        {
            get { return chaVisible; }
            // Unlike the resolution setters, the visibility and selected-item setters write to the
            // profile on every assignment, even when the value has not changed.
            set
            {
                chaVisible = value;
                Profile.SetValue(StartupSection, "CHAVisible", chaVisible);
            }
        }

        public static bool CHBVisible
        {
            get { return chbVisible; }
            set
            {
                chbVisible = value;
                Profile.SetValue(StartupSection, "CHBVisible", chbVisible);
            }
        }

        public static bool CHRefVisible
        {
            get { return chRefVisible; }
            set
            {
                chRefVisible = value;
                Profile.SetValue(StartupSection, "CHRefVisible", chRefVisible);
            }
        }

        private static bool chaVisible = false;
        private static bool chbVisible = false;
        private static bool chRefVisible = false;

        public static ElectricalChannelItem CHASelectedElectricalItem
        {
            get { return chaSelectedElectricalItem; }
            set
            {
                chaSelectedElectricalItem = value;
                // The enum is stored as its integer value, and the static constructor casts that
                // integer back.
                Profile.SetValue(StartupSection, "CHASelectedElectricalItem", (int)value);
            }
        }

        public static ElectricalChannelItem CHBSelectedElectricalItem
        {
            get { return chbSelectedElectricalItem; }
            set
            {
                chbSelectedElectricalItem = value;
                Profile.SetValue(StartupSection, "CHBSelectedElectricalItem", (int)value);
            }
        }

        private static ElectricalChannelItem chaSelectedElectricalItem = ElectricalChannelItem.mA;
        private static ElectricalChannelItem chbSelectedElectricalItem = ElectricalChannelItem.mA;

        public static ElectricityStabilityOptions ChannelStabilityOptions
        {
            get { return channelStabilityOptions; }
            set
            {
                if (channelStabilityOptions != value)
                {
                    channelStabilityOptions = value;
                    // Only the tolerance and the time are persisted, under the Measuring section,
                    // and the static constructor reads both back into the same fields.
                    Profile.SetValue(MeasuringSection, "Tolerance", value.StabilityTolerance);
                    Profile.SetValue(MeasuringSection, "Time", value.StabilizationTime);
                }
            }
        }

        static ElectricityStabilityOptions channelStabilityOptions = ElectricityStabilityOptions.TemperatureOptions;

        public static ElectricityStabilityOptions ChannelElecStabilityOptions
        {
            get { return channelElecStabilityOptions; }
            // This setting is never written to the profile, so it returns to ElectricalOptions on
            // every start.
            set
            {
                if (channelElecStabilityOptions != value)
                {
                    channelElecStabilityOptions = value;
                }
            }
        }

        static ElectricityStabilityOptions channelElecStabilityOptions = ElectricityStabilityOptions.ElectricalOptions;

        #endregion

        #region events
        /// <summary>
        /// Listeners receive the new attached state.
        /// </summary>
        public delegate void ElecChannelAttachedChangedEventHandler(bool isAttached);

        public static event ElecChannelAttachedChangedEventHandler OnElecChannelAttachedChanged;
        #endregion

        #region Contract
        static ElectricitySettings()
		{
			// All reads share one try block, so the first value that fails to parse stops the
			// rest. For example, if RTDSignalResolution holds "abc", ElectricChannelsAttached and
			// CurrentVoltageResolution are loaded, but RTDSignalResolution and every later setting
			// keep their field defaults.
			try
			{
                _ElectricChannelsAttached = bool.Parse(Profile.GetValue(GeneralSection, "ElectricChannelsAttached", "true"));

                _CurrentVoltageResolution = int.Parse(Profile.GetValue(ElecticSection, "CurrentVoltageResolution", "4"));
                _RTDSignalResolution = int.Parse(Profile.GetValue(ElecticSection, "RTDSignalResolution", "4"));
                // Only the loaded current/voltage resolution is capped. A stored 6 becomes 4,
                // while RTD and temperature resolutions are not capped, and the property setter
                // accepts any value.
                if (_CurrentVoltageResolution > 4)
                    _CurrentVoltageResolution = 4;
                _CHTemperatureResolution = int.Parse(Profile.GetValue(SensorSection, "CHTemperatureResolution", "2"));

                // The default text is made with ToString and read back with float.Parse, both
                // using the current culture, so the default parses the same way under any culture.
                channelStabilityOptions.StabilityTolerance = float.Parse(Profile.GetValue(MeasuringSection, "Tolerance", 0.01.ToString()));
                channelStabilityOptions.StabilizationTime = float.Parse(Profile.GetValue(MeasuringSection, "Time", 1.ToString()));

                chaVisible = bool.Parse(Profile.GetValue(StartupSection, "CHAVisible", "false"));
                chbVisible = bool.Parse(Profile.GetValue(StartupSection, "CHBVisible", "false"));
                chRefVisible = bool.Parse(Profile.GetValue(StartupSection, "CHRefVisible", "false"));

                // The stored integer is cast to the enum without checking that it names a defined
                // member.
                chaSelectedElectricalItem = (ElectricalChannelItem)int.Parse(Profile.GetValue(StartupSection, "CHASelectedElectricalItem", "2"));
                chbSelectedElectricalItem = (ElectricalChannelItem)int.Parse(Profile.GetValue(StartupSection, "CHBSelectedElectricalItem", "2"));
			}
				//Parameter may lost by program update. no exception should thrown.
			catch
			{ 
				//ignore 
			}
		}

        /// <summary>
        /// Only the ElectricChannelsAttached key is deleted. The in-memory field keeps its value,
        /// and because the static constructor runs once, the default "true" is used only when the
        /// class is next initialised in a new process.
        /// </summary>
        public static void FactoryRestore(SelreFen.Application.Core.Roles role)
        {
            if (SelreFen.Application.Core.Roles.BeijingTraining == role) { }

            Profile.DeleteKey(GeneralSection, "ElectricChannelsAttached");
        }

        /// <summary>
        /// 设置文件
        /// </summary>
        static iProfile Profile
        {
            // The iProfile is created on first use, which can happen inside the static
            // constructor. The _profile field initializer runs before the constructor body, so the
            // null check sees null.
            get
            {
                if (_profile == null)
                    _profile = new iProfile(string.Format("{0}\\Electricity.config", ALVENEX.Core.FilePath.Profiles_Config));
                return _profile;
            }
        }

		#endregion
	}
}
