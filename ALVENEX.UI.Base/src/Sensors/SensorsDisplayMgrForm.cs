/*
 * A settings page that chooses how each of five sensor families is shown, by name or by SN, and
 * how numbers are formatted. The constructor reads the current values from SystemSettings and
 * DoubleNumConverter.DoubleStyle and turns them into list selections. Each list's change handler
 * writes its selected index straight back to the matching setting. Changes therefore take effect
 * at once, with no confirm step. In both directions, a list position and the enum value are the
 * same number.
 */
using System;
using System.Text;
using System.Windows.Forms;

using ALVENEX.Resources;
using ALVENEX.Core.Settings ;
using ALVENEX.Windows.Forms ;
using ALVENEX.UI.Components ;

namespace ALVENEX.UI.Base.Sensors
{
    public partial class SensorsDisplayMgrForm : ucForm
    {
        public SensorsDisplayMgrForm()
        {
            InitializeComponent();

            this.SuspendLayout();

            //加载设置

            this.liDecimalStyle.SelectedIndex = (int)Core.Module.DoubleNumConverter.DoubleStyle;

            // Every sensor list has exactly two options. Position i stands for the SensorDisplay
            // value i in both directions, so the texts must stay in enum value order: Name, then
            // SN.
            liRTDDisplay.OptionCount = liSPRTDisplay.OptionCount = liCVDDisplay.OptionCount = liThermistorDisplay.OptionCount = liSmartDisplay.OptionCount = 2;
            // The chained assignment gives all five lists one and the same array. Each text is
            // looked up from the enum value's description and then localized.
            liRTDDisplay.OptionsTexts = liSPRTDisplay.OptionsTexts = liCVDDisplay.OptionsTexts = liThermistorDisplay.OptionsTexts = liSmartDisplay.OptionsTexts
                = new string[] { StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(SensorDisplay.Name)),StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(SensorDisplay.SN)) };

            // Each stored setting becomes a list index, so a valid selection needs the stored
            // value to be 0 or 1.
            this.liRTDDisplay.SelectedIndex = (int)SystemSettings.RTDDisplay;
            this.liSPRTDisplay.SelectedIndex = (int)SystemSettings.SPRTDisplay;
            this.liCVDDisplay.SelectedIndex = (int)SystemSettings.CVDDisplay;
            this.liThermistorDisplay.SelectedIndex = (int)SystemSettings.ThermistroDisplay;
            this.liSmartDisplay.SelectedIndex = (int)SystemSettings.SmartDisplay;

            // Each head text is the localized family name, a space, and then the shared localized
            // display-settings string.
            this.liRTDDisplay.HeadText = string.Format("{0} {1}", StringsManager.GetString("ATC_Sensor_RTD"), StringsManager.GetString("ATC_Setup_DisplaySettings"));
            this.liSPRTDisplay.HeadText = string.Format("{0} {1}", StringsManager.GetString("ATC_Sensor_SPRT"), StringsManager.GetString("ATC_Setup_DisplaySettings"));
            this.liCVDDisplay.HeadText = string.Format("{0} {1}", StringsManager.GetString("ATC_Sensor_CVD"), StringsManager.GetString("ATC_Setup_DisplaySettings"));
            this.liThermistorDisplay.HeadText = string.Format("{0} {1}", StringsManager.GetString("ATC_Sensor_Thermistor"), StringsManager.GetString("ATC_Setup_DisplaySettings"));
            this.liSmartDisplay.HeadText = string.Format("{0} {1}", StringsManager.GetString("ATC_Sensor_Smart"), StringsManager.GetString("ATC_Setup_DisplaySettings"));
            this.ResumeLayout(false);
        }

        private void liRTDDisplay_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Assigning the setting here applies the choice as soon as it changes. The four
            // handlers below work the same way for their own families.
            SystemSettings.RTDDisplay = (SensorDisplay)this.liRTDDisplay.SelectedIndex;
        }

        private void liSPRTDisplay_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            SystemSettings.SPRTDisplay = (SensorDisplay)this.liSPRTDisplay.SelectedIndex;
        }

        private void liCVDDisplay_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            SystemSettings.CVDDisplay = (SensorDisplay)this.liCVDDisplay.SelectedIndex;
        }

        private void liThermistorDisplay_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            SystemSettings.ThermistroDisplay = (SensorDisplay)this.liThermistorDisplay.SelectedIndex;
        }

        private void liSmartDisplay_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            SystemSettings.SmartDisplay = (SensorDisplay)this.liSmartDisplay.SelectedIndex;
        }

        private void liDecimalStyle_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // The index is narrowed to byte and read as DoubleDisplayStyle. Option 0 (Scientific)
            // and option 1 (Decimal) must therefore match that enum's values, because the
            // constructor maps them back the same way.
            Core.Module.DoubleNumConverter.DoubleStyle = (Core.Module.DoubleDisplayStyle)(byte)this.liDecimalStyle.SelectedIndex;
        }

        /// <summary>
        /// The title is stored in the title bar control; the form keeps no copy of its own.
        /// </summary>
        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }
    }
}
