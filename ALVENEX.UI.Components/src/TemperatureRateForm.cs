/*
 * Lets the user pick a temperature rate within a given minimum and maximum, shown on a progress
 * bar with up and down buttons and a value label. The constructor sets the range and the starting
 * value, hooks the bar's value-changed event, and fills the label once. After that, the step
 * buttons, clicks on the bar and the numeric dialog all write progressBar.Value. The event handler
 * then rewrites the label from the bar's current value.
 */
using System;
using System.Windows.Forms;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Core.Settings;

namespace ALVENEX.UI.Components
{
    public class TemperatureRateForm : ucForm
    {        
        private System.ComponentModel.IContainer components = null;
        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region InitializeComponent
        private ucToolBar toolBar;
        private ucTitleBar titleBar;
        private ucProgressBar progressBar;
        private ucButton btnDown;
        private ucButton btnUp;
        private ucLabel lblValue;
        private void InitializeComponent()
        {
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.progressBar = new ALVENEX.Windows.Forms.ucProgressBar();
            this.btnDown = new ALVENEX.Windows.Forms.ucButton();
            this.btnUp = new ALVENEX.Windows.Forms.ucButton();
            this.lblValue = new ALVENEX.Windows.Forms.ucLabel();
            this.SuspendLayout();
            //
            //toolBar 
            //
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            //
            //titleBar 
            //
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            //
            //progressBar 
            //
            this.progressBar.DisplayFormat = ALVENEX.Windows.Forms.DisplayFormat.Float;
            this.progressBar.Location = new System.Drawing.Point(90, 170);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(360, 30);
            this.progressBar.TabIndex = 2;
            this.progressBar.Text = "ucProgressBar1";
            //
            //btnDown
            //
            this.btnDown.Location = new System.Drawing.Point(5, 150);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(70, 70);
            this.btnDown.TabIndex = 3;
            this.btnDown.TransParent = true;
            this.btnDown.Tapped += new System.EventHandler(this.btnDown_Click);
            //
            //btnUp
            //
            this.btnUp.Location = new System.Drawing.Point(465, 150);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(70, 70);
            this.btnUp.TabIndex = 3;
            this.btnUp.TransParent = true;
            this.btnUp.Tapped += new System.EventHandler(this.btnUp_Click);
            //
            //lblValue
            //
            this.lblValue.Location = new System.Drawing.Point(124, 245);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(300, 70);
            this.lblValue.TabIndex = 4;
            this.lblValue.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.TextBeforeImage;
            this.lblValue.Tapped += new System.EventHandler(this.lblValue_Click);
            //
            //TemperatureRateForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "TemperatureRateForm";
            this.Text = "ATC_Setup_TemperatureRateForm";
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Returns the bar's float value widened to double, so a value read back may differ
        /// slightly from the double that was set.
        /// </summary>
        public double ProgressBarValue
        {
            get
            {
                return progressBar.Value;
            }
            set
            {
                // The bar stores a float, so precision beyond float is lost when a double is
                // assigned.
                progressBar.Value = SelreFen.Conversion.NumericConverter.DoubleToFloat(value);
            }
        }
        #endregion
        /// <summary>
        /// Kept on the title bar; lblValue_Click also uses it as the numeric dialog's title.
        /// </summary>
        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }
        public TemperatureRateForm(double min,double max,double value)
        {
            InitializeComponent();

            this.btnDown.Image = ImagesManager.ProgressBarDown;
            this.btnUp.Image = ImagesManager.ProgressBarUp;

            // Minimum and Maximum are set before Value so the starting value is applied against
            // the final range.
            this.progressBar.Minimum = SelreFen.Conversion.NumericConverter.DoubleToFloat(min);
            this.progressBar.Maximum = SelreFen.Conversion.NumericConverter.DoubleToFloat(max);
            this.progressBar.Value = SelreFen.Conversion.NumericConverter.DoubleToFloat(value);
            this.progressBar.IsShowValue = true;
            // Clicking the bar is enabled, so the value can also change on the bar itself; the
            // handler hooked next keeps the label in step.
            this.progressBar.CanProgressBarClick = true;
            this.progressBar.ProgressBarValueChanged += new ProgressBarValueChangedHandler(progressBar_ProgressBarValueChanged);

            this.lblValue.Font = new System.Drawing.Font("Lucida Sans Unicode", 17F, System.Drawing.FontStyle.Bold);

            // The handler ignores its argument and reads progressBar.Value, so NaN here only fills
            // the label with the starting rate.
            progressBar_ProgressBarValueChanged(float.NaN);
        }
        /// <summary>
        /// Formats the bar's value rounded to three decimals, then the system temperature unit and
        /// "/min"; a value of 12.34567 shows as 12.346.
        /// </summary>
        void progressBar_ProgressBarValueChanged(float value)
        {
            this.lblValue.Text = string.Format("{0}{1}/min", System.Math.Round(progressBar.Value,3), ALVENEX.Core.Settings.SystemSettings.SystemTemperatureUnit);
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            // Each tap moves one eighth of the range; a 0 to 40 range steps by 5.
            progressBar.Value += (progressBar.Maximum - progressBar.Minimum) / 8;
        }
        /// <summary>
        /// Takes away the same one-eighth step that Up adds; with a 0 to 40 range, 20 becomes 15.
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            progressBar.Value -= (progressBar.Maximum - progressBar.Minimum) / 8;
        }

        private void lblValue_Click(object sender, EventArgs e)
        {
            // The dialog is disposed when the using block ends, whether it returned OK or not.
            using (NumericBox nb = new NumericBox())
            {
                nb.Value = progressBar.Value;
                nb.Decimals = 3;
                // Limits are rounded to the same three decimals the box accepts, so the range in
                // the message matches what it lets through.
                nb.LowLimit = System.Math.Round(progressBar.Minimum,3);
                nb.HighLimit = System.Math.Round(progressBar.Maximum,3);
                nb.Title = this.Title;
                // The message shows the accepted range and the rate unit, so the limits are
                // visible before a value is typed.
                nb.Message = string.Format("({0}~{1}) {2}/min", SelreFen.Conversion.TextConverter.Format(nb.LowLimit, 3), SelreFen.Conversion.TextConverter.Format(nb.HighLimit, 3), SystemSettings.SystemTemperatureUnit);
                if (nb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Only OK applies the typed value; cancelling leaves the rate unchanged.
                    progressBar.Value = nb.ValueF;
                }
            }
        }
    }
}
