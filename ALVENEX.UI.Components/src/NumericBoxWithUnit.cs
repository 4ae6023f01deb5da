/*
 * Shows a keypad dialog for entering one number within a range, with a unit button that switches
 * between C, F and K and converts both the limits and the current entry. The constructor stores
 * the limits and unit and shows the range, and Load then writes Value into the text box. Keypad
 * key presses pass to the text box. Both the keypad enter key and the toolbar bottom button run
 * numericKeyPad_OnPadEnter, which closes with OK only when the parsed text lies within the limits.
 * Callers read the result from Value, ValueF or ValueText after the dialog returns.
 */
using System;
using System.Windows.Forms;

using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;

using ALVENEX.Core;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using System.Collections.Generic;

namespace ALVENEX.UI.Components
{
    /// <summary>
    /// 带单位显示的数字输入界面
    /// </summary>
    public partial class NumericBoxWithUnit : ucForm
    {
        /// <summary>
        /// The defaults span the whole double range, but the constructor replaces them, and
        /// btnUnit_Tapped converts them in place when the unit changes.
        /// </summary>
        double lowLimit = double.MinValue;
        double highLimit = double.MaxValue;

        /// <summary>
        /// Decimal places used only to round the limits shown in lblMessage; this is separate from
        /// Decimals, which formats the entered value.
        /// </summary>
        int messageDecimal = 2;

        TemperatureUnit unit;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="lower">下限</param>
        /// <param name="upper">上限</param>
        /// <param name="decimals">提示消息中显示的小数位数</param>
        /// <param name="unit">显示单位</param>
        public NumericBoxWithUnit(double lower, double upper, int decimals, TemperatureUnit unit)
        {
            InitializeComponent();

            this.lowLimit = lower;

            this.highLimit = upper;

            this.unit = unit;

            this.messageDecimal = decimals;

            this.SuspendLayout();

            // None keeps the bottom button from closing the dialog by itself; its tap goes to the
            // same handler as the keypad enter key, which sets DialogResult only for valid input.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(numericKeyPad_OnPadEnter);

            this.lblMessage.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Bold);
            // Example: lower -40.126, upper 150 and decimals 2 give (-40.13 ~ 150) followed by the
            // unit name, because rounding happens before the float cast.
            this.lblMessage.Text = string.Format("({0} ~ {1}){2}",
                (float)Math.Round(lowLimit, messageDecimal),
                (float)Math.Round(highLimit, messageDecimal),
                this.unit.Name);

            this.textBox.Focused = true;
            this.textBox.TextSelected = false;
            // Goes through the Style property, so the keypad and the text box get the same style.
            this.Style = TextStyle.Double;

            this.btnUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
            this.btnUnit.Text = this.unit.Name;

            this.numericKeyPad.OnPadKeyPressed += new OnKeyboardClickEventHander(numericKeyPad_OnPadKeyPressed);

            this.ResumeLayout(false);
        }
        
        /// <summary>
        /// 单位
        /// </summary>
        public TemperatureUnit Unit
        {
            get
            {
                return unit;
            }
            // Only replaces the field: the button label and range message keep the constructor's
            // text, and the limits are not converted.
            set
            {
                unit = value;
            }
        }

        /// <summary>
        /// 标题显示
        /// </summary>
        public string Title
        {
            get
            {
                return this.titleBar.Title;
            }
            set
            {
                // Setting the title also selects the text box contents.
                titleBar.Title = value;

                textBox.TextSelected = true;
            }
        }

        /// <summary>
        /// 返回的数值
        /// </summary>
        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        /// <summary>
        /// Example: Value 3.14159 with Decimals 2 gives 3.14f; with the default Decimals of 15 the
        /// rounding keeps nearly all digits before the float cast narrows them.
        /// </summary>
        public float ValueF
        {
            get
            {
                return (float)Math.Round(Value, Decimals);
            }
        }

        public string ValueText
        {
            get
            {
                // NaN, which is the initial Value, and infinities show as an empty box; at the
                // default Decimals of 15 the plain ToString form is used instead of
                // TextConverter.Format.
                return (double.IsNaN(Value) || double.IsInfinity(Value)) ?
                    string.Empty :
                    (Decimals >= 15 ?
                        Value.ToString() :
                        TextConverter.Format(Value, Decimals));
            }
        }

        double _value = double.NaN;

        int _Decimals = 15;
        /// <summary>
        /// 小数点位数
        /// </summary>
        public int Decimals
        {
            get
            {
                return _Decimals;
            }
            // Values outside 0 to 15 are ignored and the previous setting stays; 15 is the most
            // digits Math.Round accepts.
            set
            {
                if (value >= 0
                    && value <= 15)
                    _Decimals = value;
            }
        }

        public TextStyle Style
        {
            get
            {
                return this.numericKeyPad.Style;
            }
            set
            {
                this.numericKeyPad.Style = value;

                this.textBox.Style = value;
            }
        }

        public bool TextSelected
        {
            get
            {
                return this.textBox.TextSelected;
            }
            set
            {
                this.textBox.TextSelected = value;
            }
        }

        public bool IsScientificNum
        {
            get { return this.numericKeyPad.IsScientificNum; }
            set { this.numericKeyPad.IsScientificNum = value; }
        }

        private void btnUnit_Tapped(object sender, EventArgs e)
        {
            // The order of this list matches the names shown in the radio list, so the selected
            // index maps straight back to a unit.
            List<TemperatureUnit> us = new List<TemperatureUnit>(new TemperatureUnit[] { TemperatureUnit.C, TemperatureUnit.F, TemperatureUnit.K });

            string[] unitNames = new string[us.Count];

            for (int i = 0; i < us.Count; i++)
            {
                unitNames[i] = us[i].Name;
            }

            using (RadioListForm form = new RadioListForm(StringsManager.GetString("ATC_Display_Unit"), unitNames, false))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The old unit is kept because the limits and the value must be converted from
                    // it to the new one.
                    var unitT = this.unit;

                    this.unit = us[form.SelectedIndex];

                    this.lowLimit = SelreFen.Application.Core.Unit.Convert(this.lowLimit, unitT, this.unit);

                    this.highLimit = SelreFen.Application.Core.Unit.Convert(this.highLimit, unitT, this.unit);

                    double t = double.NaN;

                    // Text that was typed but not yet confirmed is taken into Value first, so the
                    // conversion applies to what the user sees; unparseable text leaves the
                    // earlier Value.
                    if (TextConverter.TryParse(textBox.Text, out t) && !double.IsNaN(t))
                        this.Value = t;

                    this.Value = SelreFen.Application.Core.Unit.Convert(this.Value, unitT, this.unit);

                    // The box, button label and range message are all rewritten so that all three
                    // show the new unit.
                    this.textBox.Text = ValueText;

                    this.textBox.TextSelected = true;

                    this.btnUnit.Text = this.unit.Name;

                    this.lblMessage.Text = string.Format("({0} ~ {1}){2}",
                        (float)Math.Round(lowLimit, messageDecimal),
                        (float)Math.Round(highLimit, messageDecimal), 
                        this.unit.Name);
                }
            }
        }

        private void numericKeyPad_OnPadEnter(object sender, EventArgs e)
        {
            double t = double.NaN;

            // Value is stored even when it fails the range check below, so a rejected entry still
            // changes Value.
            if (TextConverter.TryParse(textBox.Text, out t) && !double.IsNaN(t))
            {
                this.Value = t;

                // Both bounds are inclusive: with limits 0 and 100, both 0 and 100 are accepted
                // and 100.01 is rejected.
                if (Value >= this.lowLimit && Value <= this.highLimit)
                {
                    DialogResult = DialogResult.OK;
                    return;
                }
            }
            
            // Reached for unparseable, NaN or out-of-range text; the dialog stays open with the
            // text marked and selected for re-entry.
            Sound.Error();
            this.textBox.SetError();
            this.textBox.TextSelected = true;
        }

        private void numericKeyPad_OnPadKeyPressed(string value, Keys key)
        {
            // Each key's text is passed to the text box through UIHelper.UIThread with this form.
            UIHelper.UIThread(this, () => this.textBox.InputChar(value));
        }

        private void NumericBoxWithUnit_Load(object sender, EventArgs e)
        {
            // Shows any Value set after construction, formatted by ValueText.
            this.textBox.Text = ValueText;

            this.textBox.TextSelected = true;
        }
    }
}
