/*
 * Names the language-file keys the sensor screens look up, as constants whose value equals their
 * identifier.
 */
namespace ALVENEX.Resources
{
    /// <summary>
    /// Keys of the language file shared by the sensor screens.
    /// </summary>
    public static class StringsConstants
    {
        /// <summary>
        /// Because these are const, each value is copied into the code that uses it when that code
        /// is compiled. A change made here reaches those callers only after they are rebuilt.
        /// </summary>
        public const string ATC_New = "ATC_New";
        public const string ATC_Sensor_CVD = "ATC_Sensor_CVD";
        public const string ATC_Sensor_ChooseToCopy = "ATC_Sensor_ChooseToCopy";
        public const string ATC_Sensor_Delete = "ATC_Sensor_Delete";
        public const string ATC_Sensor_DisplaySetting = "ATC_Sensor_DisplaySetting";
        public const string ATC_Sensor_Import = "ATC_Sensor_Import";
        public const string ATC_Sensor_RTD = "ATC_Sensor_RTD";
        public const string ATC_Sensor_SPRT = "ATC_Sensor_SPRT";
        public const string ATC_Sensor_Smart = "ATC_Sensor_Smart";
        public const string ATC_Sensor_StandardTC = "ATC_Sensor_StandardTC";
        public const string ATC_Sensor_Thermistor = "ATC_Sensor_Thermistor";
        public const string ATC_Sensor_TitleToCopy = "ATC_Sensor_TitleToCopy";
    }
}
