/*
 * Shows one annealing configuration as a list of fields that can be viewed or edited, and saves it
 * when the user confirms. The constructor loads the config by name, or starts an empty one, fills
 * each row from it and wires the handlers. The IsEdit property then switches the same controls
 * between a read-only view and an edit mode. Each field handler opens a dialog and writes the
 * accepted value straight into the shared config object, storing temperatures in Celsius and
 * showing them in the controller's unit. The top toolbar button cancels or leaves edit mode; the
 * bottom button leaves edit mode or, in view mode, saves and closes with OK.
 */
using System;
using ALVENEX.Core.Module;
using ALVENEX.Module.Controller;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace ALVENEX.Apps.Annealing
{
    public partial class ConfigForm : ucForm
    {
        /// <summary>
        /// The single config object that every handler writes to and that Config returns; it is
        /// written to disk only in BottomButton_Tapped.
        /// </summary>
        private AnnealingConfig config = null;
        /// <summary>
        /// Read once from the controller when the form is created; all display conversions and
        /// input messages in this form use this captured unit.
        /// </summary>
        private TemperatureUnit SystemUnit = Controller.Entity.TemperatureUnit;
        /// <summary>
        /// Copied from newConfig; decides whether the top button in edit mode closes the form with
        /// Cancel or only returns to view mode.
        /// </summary>
        private bool IsNew = false;
        /// <summary>
        /// Initialize ConfigForm
        /// </summary>
        /// <param name="Name">sensor name of the config to open,if this item not present ,then create a new config</param>
        /// <param name="newConfig">it's a new config or an existing one</param>
        public ConfigForm(string Name, bool newConfig)
        {
            InitializeComponent();
            // Load returns null when nothing exists under this name; an empty-named config is used
            // instead, so both buttons refuse to proceed until a sensor name is entered.
            config = AnnealingConfig.Load(Name);
            if (config == null)
            {
                config = new AnnealingConfig(string.Empty);
            }
            this.SuspendLayout();
            // Shows the name passed in, not config.SensorName.
            this.liSensor.TailText = Name;
            // Stored in Celsius, converted into SystemUnit for display and followed by that unit's
            // name.
            this.liHeat.TailText = string.Format("{0}{1}", TemperatureUnit.ConvertFromCelsius(config.AnnealingTemperature, SystemUnit), SystemUnit.Name);
            this.liTime.TailText = GetTimeStr(config.AnnealingTime);
            this.liCooling.TailText = string.Format("{0}{1}", TemperatureUnit.ConvertFromCelsius(config.CoolingTemperature, SystemUnit), SystemUnit.Name);
            // Set before the options handler is attached below, so this initial selection does not
            // write back into config.
            this.liCoolRate.SelectedIndex = config.CoolingRate;
            // liRate sits at the same location as liCoolRate and replaces it in view mode as a
            // plain row; CoolingRate 0 shows Fast, any other value shows Slow.
            this.liRate.HeadText = liCoolRate.HeadText;
            this.liRate.TailText = config.CoolingRate == 0 ? StringsManager.GetString("Annealing_Cooling_Fast") : StringsManager.GetString("Annealing_Cooling_Slow");
            this.liRate.ItemStyle = ListItemStyle.None;
            this.btnEdit.Image = ImagesManager.Edit;
            this.btnEdit.IsDownBorder = true;
            // With None, tapping a toolbar button does not close the dialog by itself; the tap
            // handlers decide when DialogResult is set.
            this.toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.toolBar.TopButton.DialogResult = System.Windows.Forms.DialogResult.None;

            this.toolBar.BottomButton.Tapped += BottomButton_Tapped;
            this.toolBar.TopButton.Tapped += TopButton_Tapped;
            this.liSensor.Tapped += liSensor_Tapped;
            this.liHeat.Tapped += liHeat_Tapped;
            this.liTime.Tapped += liTime_Tapped;
            this.liCooling.Tapped += liCooling_Tapped;
            this.liCoolRate.OnOptionsSelectedChanged += liCoolRate_OnOptionsSelectedChanged;
            // Runs the setter, so a new config opens in edit mode and an existing one opens in
            // view mode.
            IsEdit = newConfig;
            IsNew = newConfig;
            this.ResumeLayout(false);
        }

        private bool isEdit = false;
        /// <summary>
        /// The setter swaps the visibility of liRate and liCoolRate, shows or hides the edit
        /// button, and switches the row styles, the title and the bottom button image; handlers
        /// read only the backing field.
        /// </summary>
        private bool IsEdit
        {
            get { return isEdit; }
            set
            {
                isEdit = value;
                if (isEdit)
                {
                    this.titleBar.Title = StringsManager.GetString("ATC_Edit");

                    this.liRate.Visible = false;
                    this.liCoolRate.Visible = true;
                    this.btnEdit.Visible = false;
                    this.liTime.ItemStyle
                        = this.liSensor.ItemStyle
                        = this.liHeat.ItemStyle
                        = this.liCooling.ItemStyle = ListItemStyle.Next;
                    this.toolBar.BottomButton.Image = ImagesManager.Ok;
                }
                else
                {
                    this.btnEdit.Visible = true;
                    this.liRate.Visible = true;
                    // Refreshed here because liCoolRate may have changed CoolingRate during edit
                    // mode.
                    this.liRate.TailText = config.CoolingRate == 0 ? StringsManager.GetString("Annealing_Cooling_Fast") : StringsManager.GetString("Annealing_Cooling_Slow");
                    this.liCoolRate.Visible = false;
                    this.liTime.ItemStyle
                        = this.liSensor.ItemStyle
                        = this.liHeat.ItemStyle
                        = this.liCooling.ItemStyle = ListItemStyle.None;
                    // The title shows the config's current sensor name, which may differ from the
                    // name passed to the constructor once it has been edited.
                    this.titleBar.Title = config.SensorName;
                    this.toolBar.BottomButton.Image = ImagesManager.NextPoint;
                }
            }
        }
        #region Event handler
        private void btnEdit_Tapped(object sender, EventArgs e)
        {
            IsEdit = true;
        }
        private void liCoolRate_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Writes the selection straight into config as it changes; it is persisted only on a
            // later save.
            this.config.CoolingRate = this.liCoolRate.SelectedIndex;
        }
        private void liCooling_Tapped(object sender, EventArgs e)
        {
            using (NumericBox kb = new NumericBox())
            {
                kb.Title = StringsManager.GetString("Applications_Annealing_CoolingTemperature");
                kb.Style = TextStyle.Integer;
                // Input is limited to the controller's setpoint range, which the message repeats
                // using the controller's decimal count and the captured unit name.
                kb.LowLimit = Controller.Entity.SetpointLower;
                kb.HighLimit = Controller.Entity.SetpointUpper;
                kb.Message = string.Format("({0} ~ {1}) {2}", TextConverter.Format(Controller.Entity.SetpointLower, Controller.Entity.Decimals),
    TextConverter.Format(Controller.Entity.SetpointUpper, Controller.Entity.Decimals),
    SystemUnit.Name);
                // The dialog works in the system unit; an accepted value is converted back to
                // Celsius for storage, and the row text is converted again from the stored value.
                kb.Value = TemperatureUnit.ConvertFromCelsius(config.CoolingTemperature, SystemUnit);
                if (kb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    config.CoolingTemperature = TemperatureUnit.ConvertToCelsius(kb.Value, SystemUnit);
                    this.liCooling.TailText = string.Format("{0}{1}", TemperatureUnit.ConvertFromCelsius(config.CoolingTemperature, SystemUnit), SystemUnit.Name);
                }
            }
        }
        private void liTime_Tapped(object sender, EventArgs e)
        {
            // The editor starts from the current time; only an OK result stores its TimeSpan.
            TimeSpan ts = config.AnnealingTime;
            using (TimeSpanEditForm form = new TimeSpanEditForm(ts))
            {
                form.Title = StringsManager.GetString("Applications_Annealing_AnnealingTime");
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    config.AnnealingTime = form.TimeSpan;
                    this.liTime.TailText = GetTimeStr(config.AnnealingTime);
                }
            }
        }
        private void liHeat_Tapped(object sender, EventArgs e)
        {
            using (NumericBox kb = new NumericBox())
            {
                kb.Title = StringsManager.GetString("Applications_Annealing_AnnealingTemperature");
                kb.Style = TextStyle.Integer;
                kb.LowLimit = Controller.Entity.SetpointLower;
                kb.HighLimit = Controller.Entity.SetpointUpper;
                kb.Message = string.Format("({0} ~ {1}) {2}", 
TextConverter.Format(Controller.Entity.SetpointLower, Controller.Entity.Decimals),
TextConverter.Format(Controller.Entity.SetpointUpper, Controller.Entity.Decimals),
SystemUnit.Name);
                kb.Value = TemperatureUnit.ConvertFromCelsius(config.AnnealingTemperature, SystemUnit);
                if (kb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The same round trip as the cooling handler, using the unit's instance
                    // conversion to Celsius.
                    config.AnnealingTemperature =SystemUnit.ConvertToCelsius(kb.Value);
                    this.liHeat.TailText = string.Format("{0}{1}", TemperatureUnit.ConvertFromCelsius(config.AnnealingTemperature, SystemUnit), SystemUnit.Name);
                }
            }
        }

        private void liSensor_Tapped(object sender, EventArgs e)
        {
            using (KeypadBox kb = new KeypadBox())
            {
                kb.Title = StringsManager.GetString("Annealing_SensorName");
                // Prefilled with the current name; accepted text goes to both config and the row,
                // even when empty, because the buttons check for an empty name later.
                kb.PadText = config.SensorName;
                if (kb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    config.SensorName = kb.PadText;
                    this.liSensor.TailText = kb.PadText;
                }
            }
        }

        private void TopButton_Tapped(object sender, EventArgs e)
        {
            if (isEdit)
            {
                // A new config cancels out of the form; an existing one returns to view mode only
                // when a name is set, and values already changed stay in config.
                if (IsNew)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
                else
                {
                    if (string.IsNullOrEmpty(config.SensorName))
                    {
                        IMessageBox.Show(StringsManager.GetString("Annealing_SensorNameEmpty"),
    StringsManager.GetString("Applications_Annealing"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    }
                    else IsEdit = false;
                }
            }
            else
            {
                // In view mode the form closes with Cancel without saving.
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }


        private void BottomButton_Tapped(object sender, EventArgs e)
        {

            // Checked first in both modes, so an empty name blocks both leaving edit mode and
            // saving.
            if (string.IsNullOrEmpty(config.SensorName))
            {
                IMessageBox.Show(StringsManager.GetString("Annealing_SensorNameEmpty"),
    StringsManager.GetString("Applications_Annealing"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
            else if (IsEdit)
            {
                // From edit mode the first tap only returns to view mode; a second tap in view
                // mode saves.
                IsEdit = false;
            }
            else
            {
                // Saved before DialogResult closes the form, so a caller reading Config after OK
                // sees what was written.
                AnnealingConfig.Save(config);
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        private static string GetTimeStr(TimeSpan ts)
        {
            // Days are folded into hours so long durations are not wrapped: 1 day 3 h 5 min 7 s
            // gives "27:05:07"; hours below 10 are padded, as in "04:00:30".
            int hour = ((ts.Days * 24) + ts.Hours);
            int min = ts.Minutes;
            int sec = ts.Seconds;
            return string.Format("{0}:{1}:{2}",
                hour > 9 ? hour.ToString() : hour.ToString().PadLeft(2, '0'),
                min.ToString().PadLeft(2, '0'),
                sec.ToString().PadLeft(2, '0'));
        }

        #endregion

        /// <summary>
        /// Returns the same object the handlers edit, so it also holds unsaved changes when the
        /// form was cancelled.
        /// </summary>
        public AnnealingConfig Config
        {
            get { return config; }
        }
    }
}
