/*
 * Lets the user adjust screen brightness on a 0–100 scale, previewing it live and saving it on
 * exit. The bar starts at the stored SystemSettings.Brightness. The up and down buttons step it by
 * Delta, and each value change is pushed to the backlight. The top toolbar button writes the final
 * value back to the settings and closes the form with OK.
 */
using System;
using System.Windows.Forms;
using ALVENEX.Core.Platform;
using ALVENEX.Core.Settings;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Setup
{
    public partial class BrightnessForm : ucForm
    {
        /// <summary>
        /// Step per button tap in bar units; on a 0–100 bar, ten taps cover the whole range.
        /// </summary>
        public readonly uint Delta = 10;
        public BrightnessForm()
        {
            InitializeComponent();
            this.SuspendLayout();
            this.btnDown.Image = ImagesManager.BrightnessLow;
            this.btnUp.Image = ImagesManager.BrightnessHigh;

            // None keeps the tap from closing the form by itself, so Back_Click saves the value
            // first and then sets OK.
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += new EventHandler(Back_Click);

            this.progressBar.Minimum = 0;
            this.progressBar.Maximum = 100;
            this.progressBar.Value = (float)SystemSettings.Brightness;
            this.progressBar.CanProgressBarClick = true;
            this.ResumeLayout(false);
        }

        private void Back_Click(object sender, EventArgs e)
        {
            // Detaching first means later bar changes no longer reach the backlight once the value
            // is being stored.
            this.progressBar.ProgressBarValueChanged -= new ProgressBarValueChangedHandler(progressBar_ProgressBarValueChanged);
            SystemSettings.Brightness = (uint)this.progressBar.Value;
            this.DialogResult = DialogResult.OK;
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            // At or below 0 the tap only sounds an error; otherwise the value drops by Delta, e.g.
            // 50 becomes 40.
            if (this.progressBar.Value <= 0)
            {
                ALVENEX.Core.Sound.Error();
            }
            else
            {
                this.progressBar.Value -= Delta;
            }
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            if (this.progressBar.Value >= 100)
            {
                ALVENEX.Core.Sound.Error();
            }
            else
            {
                this.progressBar.Value += Delta;
            }
        }

        /// <summary>
        /// Runs on each bar change and applies it to the backlight at once, truncating the float to
        /// a whole percent, e.g. 37.6 gives 37; the stored setting changes only in Back_Click.
        /// </summary>
        private void progressBar_ProgressBarValueChanged(float value)
        {
            BackLight.SetBackLightPercent((uint)value);
        }
    }
}
