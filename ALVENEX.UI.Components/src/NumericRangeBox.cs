/*
 * Shows a keypad dialog for entering a low and a high value into two text boxes. Keypad presses go
 * to whichever box was tapped last, because each box's tap handler swaps the keypad subscription
 * to its own input method. Values, Lower and Upper fill the boxes, and Load refreshes them again.
 * When the keypad enter key or the toolbar bottom button is pressed, numericKeyPad_OnPadEnter
 * parses both boxes into the stored values. It then either asks the Validating callback or checks
 * the values against LowLimit, HighLimit and, optionally, their order before closing with OK. When
 * the unit button is enabled, it hands its tap to UnitClickHandle.
 */
using System;
using System.Windows.Forms;

using SelreFen.Application.Core;
using SelreFen.Conversion;

using ALVENEX.Core;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using System.Drawing;

namespace ALVENEX.UI.Components
{
    /// <summary>
    /// The handler gets this dialog, its unit button and the Unit current at the tap. Afterwards
    /// btnUnit_Click relabels the button from this dialog's Unit, so a new unit only shows if the
    /// handler sets it there.
    /// </summary>
    public delegate void NumericRangeBoxUnitHandler(Form owner, ucButton btn, Unit unit);

	/// <summary>
	/// Dialog for entering a numeric range with a numeric keypad
	/// </summary>
	public partial class NumericRangeBox : ucForm
	{
        /// <summary>
        /// While this is null, taps on the unit button do nothing.
        /// </summary>
        public NumericRangeBoxUnitHandler UnitClickHandle = null;
        /// <summary>
        /// The designer already subscribes btnUnit_Click, so taps reach it until this property is
        /// first set; from then on the setter keeps the subscription only while the property is
        /// true.
        /// </summary>
        private bool unitVisible = false;

        /// <summary>
        /// When set, its result alone decides whether the dialog closes with OK, and the limit and
        /// order checks are skipped. It takes no arguments, so it must read Lower, Upper or Values,
        /// which already hold the parsed entries when it runs.
        /// </summary>
        public ValidatingHandle Validating = null;

        /// <summary>
        /// These are inclusive bounds for the built-in check; the defaults accept any parsed
        /// number.
        /// </summary>
        private double lowLimit = double.MinValue;
        private double highLimit = double.MaxValue;

        /// <summary>
        /// Constructor
        /// </summary>
		public NumericRangeBox()
		{
			// required for windows form designer support
			InitializeComponent();

            this.SuspendLayout();

            this.ReLayout();

			// alphabetic and digital keypad initial settings
            this.textBoxLow.Focused = true;
			// The keypad starts out feeding the low box, matching its initial focus, until a box
			// is tapped.
			this.numericKeyPad.OnPadKeyPressed += new OnKeyboardClickEventHander(txtBoxLow_OnPadKeyPressed);

            // bind ok button eventhander
            this.toolBar.BottomButton.Tapped += new EventHandler(numericKeyPad_OnPadEnter);

            //  set the button image
            this.toolBar.BottomButton.Image = ImagesManager.Ok;

            // the dialog result is set after validation
            this.toolBar.BottomButton.DialogResult = DialogResult.None;

            this.btnUnit.Border = true;

            this.ResumeLayout(false);
		}

		private void txtBoxLow_OnPadKeyPressed(
			string value, 
			System.Windows.Forms.Keys key)
		{
			this.textBoxLow.InputChar(value);
        }


        /// <summary>
        /// This method has no body, so changing UnitVisible neither moves nor hides any control.
        /// </summary>
        private void ReLayout()
        {
        }

        /// <summary>
        /// 单位按钮是否显示
        /// </summary>
        public bool UnitVisible
        {
            get { return unitVisible; }
            set
            {
                if (unitVisible != value)
                {
                    unitVisible = value;
                    this.ReLayout();
                }

                // Removing before the conditional add leaves exactly one subscription while the
                // property is true and none while it is false, however often it is set; removing a
                // handler that is not subscribed does nothing.
                this.btnUnit.Tapped -= new EventHandler(btnUnit_Click);
      
                if (unitVisible)
                    this.btnUnit.Tapped += new EventHandler(btnUnit_Click);
            }
        }

        private void btnUnit_Click(object sender, EventArgs e)
        {
            if (UnitClickHandle != null)
            {
                // The handler may change this dialog's Unit; the button is relabeled afterwards in
                // either case.
                UnitClickHandle(this, this.btnUnit, this.Unit);

                this.btnUnit.Text = this.Unit.Name;
            }
        }

        private Unit unit;
        /// <summary>
        /// 当前界面处理的单位
        /// </summary>
        public Unit Unit
        {
            get { return unit; }
            set
            {
                // A null unit is ignored, keeping the previous unit and button text.
                if (value != null)
                {
                    unit = value;

                    this.btnUnit.Text = this.unit.Name;
                }
            }
        }

        /// <summary>
        /// 范围数字框低限值
        /// </summary>
        public double LowLimit
        {
            get { return lowLimit; }
            set { lowLimit = value; }
        }

        /// <summary>
        /// 范围数字框高限值
        /// </summary>
        public double HighLimit
        {
            get { return highLimit; }
            set { highLimit = value; }
        }

        /// <summary>
        /// 界面标题
        /// </summary>
		public string Title
		{
			get
			{
				return titleBar.Title;
			}
			set
			{
				titleBar.Title = value;
			}
		}

        /// <summary>
        /// 界面提示消息
        /// </summary>
        public string Message
        {
            get
            {
                return lblMessage.Text;
            }
            set
            {
                lblMessage.Text = value;
            }
        }

        /// <summary>
        /// 范围值，第一个值为低限，第二个值为高限
        /// </summary>
        public double[] Values
        {
            get
            {
                // A new array is built on each read, so changing its elements does not change the
                // dialog.
                double[] ret = new double[2];

                ret[0] = _valueLower;
                ret[1] = _valueUpper;

                return ret;
            }
            set
            {
                // Arrays with fewer than two elements are ignored, and elements after the second
                // are unused; both boxes are rewritten with the new values.
                if (value.Length >= 2)
                {
                    _valueLower = value[0];
                    _valueUpper = value[1];

                    this.RefreshTextBox();
                }
            }
        }

        double _valueLower = double.NaN;

        /// <summary>
        /// 低限值
        /// </summary>
        public double Lower
        {
            get
            {
                return _valueLower;
            }
            set
            {
                _valueLower = value;

                // NaN and infinities show as an empty box. At Decimals 15 the plain ToString form
                // is used; otherwise TextConverter.Format is used with that many places.
                textBoxLow.Text = (double.IsNaN(_valueLower) || double.IsInfinity(_valueLower)) ?
                    string.Empty :
                    (Decimals >= 15 ?
                        _valueLower.ToString() :
                        TextConverter.Format(_valueLower, Decimals));
            }
        }

        double _valueUpper = double.NaN;

        /// <summary>
        /// 高限值
        /// </summary>
        public double Upper
        {
            get
            {
                return _valueUpper;
            }
            set
            {
                _valueUpper = value;

                // Formatted the same way as the Lower setter.
                textBoxHigh.Text = (double.IsNaN(_valueUpper) || double.IsInfinity(_valueUpper)) ?
                    string.Empty :
                    (Decimals >= 15 ?
                        _valueUpper.ToString() :
                        TextConverter.Format(_valueUpper, Decimals));
            }
        }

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
            set
            {
                // Out-of-range values are ignored. A change does not reformat the boxes until
                // RefreshTextBox runs, for example on Load or through Values.
                if (value >= 0 
                    && value <= 15)
                    _Decimals = value;
            }
        }

        /// <summary>
        /// 低限值是否小于高限值
        /// </summary>
        bool _IsLRVLessThanURV = true;
        /// <summary>
        /// When true, which is the default, the built-in check requires low to be strictly below
        /// high. When false, either order passes, though equal values are still rejected first.
        /// </summary>
        public bool IsLRVLessThanURV
        {
            get
            {
                return _IsLRVLessThanURV;
            }
            set
            {
                _IsLRVLessThanURV = value;
            }
        }

        private void numericKeyPad_OnPadEnter(object sender, EventArgs e)
        {
            // Both slots start as NaN, so a box whose text does not parse leaves NaN here while
            // its stored field keeps its earlier value.
            var values = new double[] { double.NaN, double.NaN };
            var low = double.NaN;
            var high = double.NaN;

            // 低限
            if (TextConverter.TryParse(textBoxLow.Text, out low) && !double.IsNaN(low))
            {
                values[0] = low;
                // Written to the fields directly rather than through Lower, so the box text is not
                // reformatted; the values stay stored even if validation then fails.
                _valueLower = low;
            }

            // 高限
            if (TextConverter.TryParse(textBoxHigh.Text, out high) && !double.IsNaN(high))
            {
                values[1] = high;
                _valueUpper = high;
            }

            if (values.Length == 2)
            {
                if (Validating != null)
                {
                    // validating handle is first priority
                    if (Validating())
                    {
                        DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        // A rejection by the callback always marks the low box, whichever value it
                        // objected to.
                        Sound.Error();
                        this.textBoxLow.SetError();
                        this.textBoxLow.TextSelected = true;
                    }
                }
                else
                {
                    // Checked before the range, so equal entries are rejected in either order
                    // mode; two NaN slots are not equal and fall through.
                    if (values[0] == values[1])
                    {
                        Sound.Error();
                        this.textBoxLow.SetError();
                        this.textBoxLow.TextSelected = true;
                    }
                    else if (values[0] >= LowLimit && values[0] <= HighLimit
                        && values[1] >= LowLimit && values[1] <= HighLimit)
                    {
                        // Reached only when both values lie within LowLimit and HighLimit. Example
                        // with limits 0 and 100: entries 80 and 20 fail here when IsLRVLessThanURV
                        // is true and pass when it is false.
                        if (IsLRVLessThanURV)
                        {
                            if (values[0] >= values[1])
                            {
                                Sound.Error();
                                this.textBoxLow.SetError();
                                this.textBoxLow.TextSelected = true;
                            }
                            else
                                DialogResult = DialogResult.OK;
                        }
                        else
                            DialogResult = DialogResult.OK;
                    }
                    else if (values[0] >= LowLimit && values[0] <= HighLimit)
                    {
                        // Here the low value is in range but the high one is not, or did not
                        // parse. With limits 0 and 100, entries of 20 and 120, or of 20 and empty
                        // text, flag the high box.
                        Sound.Error();
                        this.textBoxHigh.SetError();
                        this.textBoxHigh.TextSelected = true;
                    }
                    else
                    {
                        // Any other failure, including an out-of-range or unparseable low value,
                        // flags the low box; for example, -5 and 50 with limits 0 and 100.
                        Sound.Error();
                        this.textBoxLow.SetError();
                        this.textBoxLow.TextSelected = true;
                    }
                }
            }
        }

        private void textBoxLow_Click(object sender, EventArgs e)
        {
            this.textBoxHigh.Focused = false;
            this.textBoxHigh.TextSelected = false;

            // Both handlers are removed before the low one is added, so repeated taps never stack
            // subscriptions and keys go to only one box.
            this.numericKeyPad.OnPadKeyPressed -= new OnKeyboardClickEventHander(txtBoxHigh_OnPadKeyPressed);
            this.numericKeyPad.OnPadKeyPressed -= new OnKeyboardClickEventHander(txtBoxLow_OnPadKeyPressed);
            this.numericKeyPad.OnPadKeyPressed += new OnKeyboardClickEventHander(txtBoxLow_OnPadKeyPressed);

            this.textBoxLow.TextSelected = true;
        }

        private void textBoxHigh_Click(object sender, EventArgs e)
        {
            this.textBoxLow.Focused = false;
            this.textBoxLow.TextSelected = false;

            // Mirrors textBoxLow_Click, so afterwards only the high box receives keypad input.
            this.numericKeyPad.OnPadKeyPressed -= new OnKeyboardClickEventHander(txtBoxLow_OnPadKeyPressed);
            this.numericKeyPad.OnPadKeyPressed -= new OnKeyboardClickEventHander(txtBoxHigh_OnPadKeyPressed);
            this.numericKeyPad.OnPadKeyPressed += new OnKeyboardClickEventHander(txtBoxHigh_OnPadKeyPressed);

            this.textBoxHigh.TextSelected = true;
        }

        private void txtBoxHigh_OnPadKeyPressed(string value, Keys key)
        {
            this.textBoxHigh.InputChar(value);
        }

        private void NumericRangeBox_Load(object sender, EventArgs e)
        {
            // Shows values set before the form loaded, using the Decimals in effect now.
            this.RefreshTextBox();

            this.textBoxLow.TextSelected = true;
        }

        public void RefreshTextBox()
        {
            // Reads through Upper and Lower and formats exactly as their setters do; call it after
            // changing Decimals to reformat both boxes.
            textBoxHigh.Text = (double.IsNaN(Upper) || double.IsInfinity(Upper)) ?
                string.Empty :
                (Decimals >= 15 ?
                    Upper.ToString() :
                    TextConverter.Format(Upper, Decimals));

            textBoxLow.Text = (double.IsNaN(Lower) || double.IsInfinity(Lower)) ?
                string.Empty :
                (Decimals >= 15 ?
                    Lower.ToString() :
                    TextConverter.Format(Lower, Decimals));
        }
	}
}
