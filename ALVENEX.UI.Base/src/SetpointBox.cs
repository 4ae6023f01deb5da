/*
 * Collects a numeric setpoint, and optionally a difference value, through an on-screen keypad. The
 * caller sets Value, DiffValue, Decimals, limits and texts before showing the form, and OnLoad
 * copies the formatted values into the text boxes. Keypad characters go to whichever text box was
 * tapped last, because the tap handlers move the OnPadKeyPressed subscription between the two key
 * handlers. Enter on the keypad or the toolbar's bottom button parses and checks the entry, may
 * warn about a low setpoint for dry-block controllers, and closes the form with DialogResult.OK
 * only when the entry is accepted.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Core;
using ALVENEX.Core.Settings;
using ALVENEX.Resources;
using SelreFen.Conversion;

namespace ALVENEX.UI.Base
{
    public partial class SetpointBox : ALVENEX.Windows.Forms.ucForm
    {
        #region public ValidateValue.....
        /// <summary>
        /// When set, this callback replaces the LowLimit/HighLimit check entirely. It sees the newly
        /// parsed Value and DiffValue; a rejected entry restores the previous Value.
        /// </summary>
        public ValidatingHandle Validating = null;
        public ValidatedHandle Validated = null;
        #endregion

        #region Limits
        /// <summary>
        /// With the defaults of double.MinValue and double.MaxValue, any parsed non-NaN value
        /// passes the limit check, so a caller that wants a range must set both bounds. The check
        /// is inclusive and is skipped entirely when Validating is set.
        /// </summary>
        double lowLimit = double.MinValue;
        public double LowLimit
        {
            set { lowLimit = value; }
            get { return lowLimit; }
        }

        double highLimit = double.MaxValue;
        public double HighLimit
        {
            set { highLimit = value; }
            get { return highLimit; }
        }
        #endregion

        #region public InputBoxStyle.....
        /// <summary>
        /// Get or set Title Text
        /// </summary>
        public string Title
        {
            // Setting the title also re-selects the main text box contents.
            set
            {
                this.titleBar.Title = value;
                this.textBox.TextSelected = true;
            }
            get { return this.titleBar.Title; }
        }

        /// <summary>
        /// Get or set Message Text
        /// </summary>
        public string Message
        {
            set { this.lblTitle.Text = value; }
            get { return this.lblTitle.Text; }
        }

        /// <summary>
        /// Get or set Tip Text
        /// </summary>
        public string Tip
        {
            // The tip label starts hidden; assigning any text, even an empty one, makes it
            // visible, and nothing here hides it again.
            set
            {
                this.lblTip.Text = value;
                this.lblTip.Visible = true;
            }
            get { return this.lblTip.Text; }
        }

        /// <summary>
        /// 获得输入值
        /// </summary>
        double _Value = double.NaN;
        public double Value
        {
            get { return _Value; }
            set
            {
                _Value = value;
            }
        }

        /// <summary>
        /// 获得输入值
        /// </summary>
        public string ValueText
        {
            get
            {
                // Decimals of 15, the default, means no fixed precision, so the value goes through
                // double.ToString; below 15, TextConverter.Format rounds to that many decimals.
                // While Value is still its NaN default, the text is NaN's ToString form.
                return Decimals < 15 ? TextConverter.Format(Value, Decimals, false) : Value.ToString();
            }
        }

        /// <summary>
        /// 数值小数精度
        /// </summary>
        int _Decimals = 15;
        public int Decimals
        {
            get { return _Decimals; }
            set
            {
                // Values outside 0..15 are ignored and the previous precision is kept; for
                // example, setting 20 leaves 15.
                if (value >= 0 && value <= 15) _Decimals = value;
            }
        }

        /// <summary>
        /// Get or set Input Mode
        /// </summary>
        public ALVENEX.Windows.Forms.TextStyle Style
        {
            set
            {
                this.numericKeyPad.Style = value;
                this.textBox.Style = value;
            }
            get { return this.numericKeyPad.Style; }
        }

        public bool IsDeviVisible
        {
            set
            {
                textBoxDevi.Visible = value;
                lblDevi.Visible = value;
                lblTargetValue.Visible = value;
                // Both layouts end the main box at x = 512. With the difference row shown it
                // starts at 90 with width 422, beside its label; hidden, it starts at 11 with
                // width 501, taking the space the label used.
                if (value)
                {
                    textBox.Location = new System.Drawing.Point(90, 102);
                    textBox.Size = new System.Drawing.Size(422, 50);
                }
                else
                {
                    textBox.Location = new System.Drawing.Point(11, 102);
                    textBox.Size = new System.Drawing.Size(501, 50);
                }
            }
            get { return this.textBoxDevi.Visible; }
        }

        /// <summary>
        /// Stays NaN unless a caller sets it, or enter is pressed while the difference box is
        /// visible and its text parses.
        /// </summary>
        double _DiffValue = double.NaN;
        public double DiffValue
        {
            get { return _DiffValue; }
            set
            {
                _DiffValue = value;
            }
        }

        public string DiffValueText
        {
            get
            {
                return Decimals < 15 ? TextConverter.Format(DiffValue, Decimals, false) : DiffValue.ToString();
            }
        }
        #endregion

        public SetpointBox()
        {
            InitializeComponent();
            this.SuspendLayout();

            this.Style = TextStyle.Double;
            this.IsDeviVisible = false;
            //Locale Sting
            lblTargetValue.Text = StringsManager.GetString("ATC_Controller_TargetTemperature");
            lblDevi.Text = StringsManager.GetString("ATC_Controller_DiffTemperature");

            // The main text box handler is subscribed once here, so keys go to the main box until
            // the difference box is tapped.
            this.numericKeyPad.OnPadKeyPressed += new OnKeyboardClickEventHander(txtBox_OnPadKeyPressed);
            this.textBox.Focused = true;
            this.textBox.TextSelected = true;

            // With DialogResult.None the bottom button does not close the form by itself; it runs
            // the same enter handler, which sets DialogResult only for an accepted entry.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(numericKeyPad_OnPadEnter);
            this.numericKeyPad.IsScientificNum = false;
            this.ResumeLayout(false);
        }

        private void txtBox_OnPadKeyPressed(string value, Keys key)
        {
            textBox.InputChar(value);
        }

        protected override void OnLoad(EventArgs e)
        {
            // Runs when the form is shown, so Value, DiffValue and Decimals must be set before
            // ShowDialog for the boxes to display them.
            this.textBox.Text = ValueText;
            this.textBox.TextSelected = true;

            if (textBoxDevi.VisibleReal)
                this.textBoxDevi.Text = DiffValueText;
        }

        #region Event handlers
        /// <summary>
        /// Value is written only on acceptance, or temporarily during Validating, so a rejected
        /// entry leaves the previous Value and keeps the form open.
        /// </summary>
        private void numericKeyPad_OnPadEnter(object sender, EventArgs e)
        {
            double value = double.NaN;
            double diff = double.NaN;
            bool accepted = false;
            // Unparsable text, and text that parses to NaN, skip every check and fall through as
            // rejected.
            if (TextConverter.TryParse(textBox.Text, out value) && !double.IsNaN(value))
            {
                if (textBoxDevi.VisibleReal)
                {
                    // DiffValue is assigned before validation and is not rolled back if the entry
                    // is rejected; an unparsable difference text keeps the old DiffValue.
                    if (TextConverter.TryParse(textBoxDevi.Text, out diff))
                    {
                        DiffValue = diff;
                    }
                }
                if (Validating != null)
                {
                    // Value is set to the candidate first so the callback, which takes no
                    // arguments, can read it through this form.
                    double previous = Value;
                    Value = value;
                    if (Validating())
                    {
                        accepted = true;
                    }
                    else
                    {
                        Value = previous;
                    }
                }
                else
                {
                    if (value >= LowLimit && value <= HighLimit)
                    {
                        accepted = true;
                    }
                }
            }

            if (accepted)
            {
                Value = value;

                // The warnings below do not reject the entry: the message is shown and the form
                // still closes with OK.
                string message = StringsManager.GetString("ATC_SetPoint_OutCalibratedRange_Msg");
                if (ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.ControllerType == ALVENEX.Module.Controller.ControllerType.LowTemperatureDryBlock)
                {
                    // The threshold is the smaller of the converted range low and the converted
                    // environment temperature minus 57, each rounded to one decimal. For example,
                    // converted values of -45.0 and -32.0 give min = -45.0, so 30 raises no
                    // warning and -50 does.
                    double min = Math.Min(Math.Round(SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(ALVENEXHost.RangeLow, ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit), 1),
                        Math.Round(SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(ALVENEX.Module.Controller.Controller.Entity.Livedata.EnvironmentTemperatureForSetPoint - 57,
                        ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit), 1));
                    if (Value < min)
                    {
                        try
                        {
                            // When the localized text contains {xx} after its first character, the
                            // placeholder is replaced with the threshold and unit. Otherwise, or
                            // if formatting throws, the message becomes "<" followed by the
                            // threshold and unit.
                            message = message.IndexOf("{xx}") > 0 ? message.Replace("{xx}", string.Format("{0}{1}", min, ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit)) : string.Format("<{0}{1}", min, ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit);
                        }
                        catch
                        {
                            message = string.Format("<{0}{1}", min, ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit);
                        }
                        IMessageBox.Show(message, StringsManager.GetString("ATC_SetPoint"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.ControllerType == ALVENEX.Module.Controller.ControllerType.HighTemperatureDryBlock)
                {
                    // Here the threshold is the environment temperature plus 10, converted to the
                    // current unit and rounded to one decimal; the message below recomputes the
                    // same expression.
                    double min = Math.Round(SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(ALVENEX.Module.Controller.Controller.Entity.Livedata.EnvironmentTemperatureForSetPoint + 10,
                        ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit), 1);
                    if (Value < min)
                    {
                        try
                        {
                            message = message.IndexOf("{xx}") > 0 ? message.Replace("{xx}", string.Format("{0}{1}",
                                Math.Round(SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(ALVENEX.Module.Controller.Controller.Entity.Livedata.EnvironmentTemperatureForSetPoint + 10,
                        ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit), 1), ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit)) :
                            string.Format("<{0}{1}", Math.Round(SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(ALVENEX.Module.Controller.Controller.Entity.Livedata.EnvironmentTemperatureForSetPoint + 10,
                        ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit), 1), ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit);
                        }
                        catch
                        {
                            message = string.Format("<{0}{1}", Math.Round(SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(ALVENEX.Module.Controller.Controller.Entity.Livedata.EnvironmentTemperatureForSetPoint + 10,
                        ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit), 1), ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit);
                        }
                        IMessageBox.Show(message, StringsManager.GetString("ATC_SetPoint"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                DialogResult = DialogResult.OK;
            }
            else
            {
                // On rejection the form stays open, the error sound plays, and the main box is
                // flagged with its text selected again, even when a Validating callback caused the
                // rejection.
                Sound.Error();
                textBox.SetError();
                textBox.TextSelected = true;
            }
        }

        private void textBox_Click(object sender, EventArgs e)
        {
            textBoxDevi.Focused = false;
            textBoxDevi.TextSelected = false;
            // Both handlers are removed before this one is re-added. Removing a delegate that is
            // not subscribed does nothing, and removing first keeps repeated taps from subscribing
            // twice, which would type each key more than once.
            numericKeyPad.OnPadKeyPressed -= new OnKeyboardClickEventHander(txtBoxDevi_OnPadKeyPressed);
            numericKeyPad.OnPadKeyPressed -= new OnKeyboardClickEventHander(txtBox_OnPadKeyPressed);
            numericKeyPad.OnPadKeyPressed += new OnKeyboardClickEventHander(txtBox_OnPadKeyPressed);
        }

        /// <summary>
        /// Mirrors textBox_Click: keypad input is redirected to the difference box, and the main
        /// box loses focus and selection.
        /// </summary>
        private void textBoxDevi_Click(object sender, EventArgs e)
        {
            textBox.Focused = false;
            textBox.TextSelected = false;
            numericKeyPad.OnPadKeyPressed -= new OnKeyboardClickEventHander(txtBox_OnPadKeyPressed);
            numericKeyPad.OnPadKeyPressed -= new OnKeyboardClickEventHander(txtBoxDevi_OnPadKeyPressed);
            numericKeyPad.OnPadKeyPressed += new OnKeyboardClickEventHander(txtBoxDevi_OnPadKeyPressed);
        }

        private void txtBoxDevi_OnPadKeyPressed(string value, Keys key)
        {
            textBoxDevi.InputChar(value);
        }
        #endregion
    }
}
