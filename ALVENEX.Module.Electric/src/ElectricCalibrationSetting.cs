/*
 * Keeps one shared set of calibration tolerances for current, voltage and resistance that is read
 * from and written to a config file. The first read of Entity creates the instance and fills it
 * through iProfile.Load, so callers that go through Entity see the stored values. Load and Save
 * hand the whole object to iProfile with the same ProfilePath, and the properties marked
 * iProfileKey are the values being stored.
 */
using SelreFen.IO.Profile;


namespace ALVENEX.Module.Electric
{
    [iProfileContract]
    public class ElectricCalibrationSetting
    {
        #region Contract
        static ElectricCalibrationSetting _entity = null;
        public static ElectricCalibrationSetting Entity
        {
            get
            {
                // Creation and loading happen together on the first access only; later reads
                // return the same instance without reading the file again.
                if (_entity == null)
                {
                    _entity = new ElectricCalibrationSetting();
                    _entity.Load();
                }
                return _entity;
            }
        }

        public ElectricCalibrationSetting() { }
        #endregion

        #region Parameters category
 
        /// <summary>
        /// The 0.05 value stays in place unless Load supplies a stored value for this property.
        /// </summary>
        float overproof_mA = 0.05f;
        [iProfileKey]
        public float Overproof_mA
        {
            get { return overproof_mA; }
            set { overproof_mA = value; }
        }    
        
        float overproof_Voltage = 0.05f;
        [iProfileKey]
        public float Overproof_Voltage
        {
            get { return overproof_Voltage; }
            set { overproof_Voltage = value; }
        }

        float overproof_Ohm = 0.05f;
        [iProfileKey]
        public float Overproof_Ohm
        {
            get { return overproof_Ohm; }
            set { overproof_Ohm = value; }
        }

        #endregion

        #region Functions

        /// <summary>
        /// This can be called again on an existing instance, including Entity, to reread the file
        /// over the current values.
        /// </summary>
        public void Load()
        {
            iProfile.Load(ProfilePath, this);
        }
        public void Save()
        {
            iProfile.Save(ProfilePath, this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The path is built once, when the type is initialised, from the shared profiles folder.
        /// </summary>
        public readonly static string ProfilePath = string.Format("{0}\\ElectricityCalibration.config", ALVENEX.Core.FilePath.Profiles_Config);

        #endregion
    }
}
