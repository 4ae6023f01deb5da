/*
 * Keeps controller settings as static values backed by a Controller.config profile under the
 * Profiles_Config folder. Initialize must run first: it sets the category used for the slew-rate
 * keys and loads saved values over the defaults. Each property setter writes to the profile only
 * when the value actually changes, so setting the same value again causes no file write.
 */
using System;
using SelreFen.IO.Profile;

namespace ALVENEX.Module.Controller
{
	public class ControlConfigSettings
	{
		static iProfile configProfile = null;
		/// <summary>
		/// Creates the profile object on first access and reuses it afterwards.
		/// </summary>
		static iProfile ConfigProfile
		{
			get
			{
				if (configProfile == null)
				{
					configProfile = new iProfile(string.Format("{0}\\Controller.config", Core.FilePath.Profiles_Config));
				}
				return configProfile;
			}
		}

		/// <summary>
		/// Empty until Initialize runs, so slew rates set before that are written under an empty
		/// section name.
		/// </summary>
		static String _Category = string.Empty;


		private static double _MinSlewRate = 0.0;
		public static double MinSlewRateCelsius
		{
			get { return _MinSlewRate; }
			set
			{
				if(_MinSlewRate!=value)
				{
					_MinSlewRate = value;
					ConfigProfile.SetValue(_Category, "MinSlewrate",_MinSlewRate);
				}
			}
		}

		private static double _MaxSlewRate = 1000.0;
		public static double MaxSlewRateCelsius
		{
			get { return _MaxSlewRate; }
			set
			{
				if (_MaxSlewRate != value)
				{
					_MaxSlewRate = value;
					ConfigProfile.SetValue(_Category, "MaxSlewrate", _MaxSlewRate);
				}
			}
		}
		static readonly string tempCalFilePath = string.Format("{0}\\ControllerCalibration\\TempFieldPoints.json", Core.FilePath.Profiles);
		private static string _refSourceSection = "refSource";

		private static bool _isAutoExtRefSource = false;
		public static bool IsAutoExtRefSource 
		{ 
			get => _isAutoExtRefSource; 
			set 
			{
				if(_isAutoExtRefSource != value)
				{
					_isAutoExtRefSource = value;
					// The flag is stored as 1 or 0, and Initialize reads it back as true only when
					// the stored byte equals 1.
					ConfigProfile.SetValue(_refSourceSection, "isAutoExt", value?1:0);
				}
			} 
		}
		/// <summary>
		/// With save false, only the in-memory flag changes and the profile keeps its old value.
		/// With save true, the change goes through the property, which writes only if the value
		/// differs.
		/// </summary>
		public static void SetIsAutoExtRefSource(bool isAuto,bool save)
		{
			if (save)
			{
				IsAutoExtRefSource = isAuto;
			}
			else
			{
				_isAutoExtRefSource = isAuto;
			}
		}
		static string _DisplaySection = "Display";
		private static int _ControlResolution = 2;

		private static int _ExternalResolution = 2;

		public static int ControlResolution 
		{ 
			get => _ControlResolution;
			set
			{
				if(_ControlResolution != value)
				{
					_ControlResolution = value;
					ConfigProfile.SetValue(_DisplaySection, "ControlResolution", _ControlResolution);
				}
			}
		}

        public static int ExternalResolution
		{
			get => _ExternalResolution;
			set 
			{
				if(_ExternalResolution!= value)
				{
					_ExternalResolution = value;
					ConfigProfile.SetValue(_DisplaySection, "ExternalResolution", _ExternalResolution);
				}
			}
		}

		public static void Initialize(String category, double defaultMinSlewRate, double defaultMaxSlewRate)
		{
			_Category = category;

			// At design time nothing is read, so every field keeps its initial value.
			if (!SelreFen.OS.Utility.IsDesignTime)
			{
				// Reads are done in order and any parse failure is swallowed. If MaxSlewrate fails
				// to parse, for example, MinSlewRate keeps its loaded value while the resolutions
				// and the ref-source flag keep their defaults.
				try
				{
					_MinSlewRate = double.Parse(ConfigProfile.GetValue(_Category, "MinSlewrate",
						defaultMinSlewRate.ToString()));
					_MaxSlewRate = double.Parse(ConfigProfile.GetValue(_Category, "MaxSlewrate",
						defaultMaxSlewRate.ToString()));

					_ControlResolution = int.Parse(ConfigProfile.GetValue(_DisplaySection, "ControlResolution", "2"));
					_ExternalResolution = int.Parse(ConfigProfile.GetValue(_DisplaySection, "ExternalResolution", "2"));
					_isAutoExtRefSource = byte.Parse(ConfigProfile.GetValue(_refSourceSection, "isAutoExt", "0")) == 1;
				}
				catch { }
			}
		}
	}
}
