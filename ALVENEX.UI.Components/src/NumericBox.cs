/*
 * Numeric entry screen. An on-screen keypad feeds characters into a text box, and pressing Enter
 * on the keypad or tapping the tool bar's bottom button parses the text and decides whether to set
 * DialogResult to OK. In number mode, a value is accepted by the Validating delegate if one is
 * set, and otherwise by the inclusive LowLimit to HighLimit range. In password mode, set by the
 * password constructors, the entry is checked through a PasswordCompareHandle or against a plain
 * list. Rejected input plays an error sound, marks the text box and selects its text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SelreFen.OS;
using SelreFen.Conversion;
using System.Drawing;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Core;

namespace ALVENEX.UI.Components
{
    /// <summary>
    /// 数字类型输入框。
    /// </summary>
    public class NumericBox : ucForm
    {
        protected ucTextBox textBox;

        protected ucNumericKeyPad numericKeyPad;

        protected ucToolBar toolBar;

        private ucLabel lblMessage;

        private ucTitleBar titleBar;

        private ucLabel lblPswErrorMsg;

        private PasswordCompareHandle passwordHandle=null;

        private string passwordInMD5 = string.Empty;

        private string[] passwords = new string[]{};

        public ValidatingHandle Validating = null;

        public ValidatedHandle Validated = null;

        /// <summary>
        /// Default limits span the whole finite double range, so without Validating or custom
        /// limits any parsed number from Double.MinValue to Double.MaxValue passes.
        /// </summary>
        private double lowLimit = Double.MinValue;

        private double highLimit = Double.MaxValue;

        private string display = string.Empty;

        /// <summary>
        /// NaN means no value yet; ValueText turns it into an empty string, so a fresh box starts
        /// empty.
        /// </summary>
        private double _value = Double.NaN;

        /// <summary>
        /// 15 means ValueText uses unformatted output; lower values round and format to that many
        /// places.
        /// </summary>
        private int _Decimals = 15;

        private IContainer components = null;

        #region construct
        public NumericBox()
        {
            this.InitializeComponent();

            this.SuspendLayout();

            this.lblPswErrorMsg.ForeColor = ThemesManager.Theme.AlarmTextClr;

            //为数字键盘绑定事件
            this.numericKeyPad.OnPadKeyPressed += new OnKeyboardClickEventHander(this.numericKeyPad_OnPadKeyPressed);

            this.textBox.Focused = true;
            this.lblMessage.Font = new Font("Lucida Sans Unicode", 14f, FontStyle.Bold);

            //解决点击Finsh钮后 也会触发OK键的问题。
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            // The same handler is attached to the keypad's OnPadEnter in InitializeComponent, so
            // both routes run the same validation.
            this.toolBar.BottomButton.Tapped += new EventHandler(this.numericKeyPad_OnPadEnter);


            this.Style = TextStyle.Double;

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Same setup as the parameterless constructor, plus text that NumericBox_Load shows
        /// instead of ValueText when that text is not empty.
        /// </summary>
        public NumericBox(string displayText)
        {
            this.InitializeComponent();

            this.SuspendLayout();

            this.lblPswErrorMsg.ForeColor = ThemesManager.Theme.AlarmTextClr;

            //为数字键盘绑定事件
            this.numericKeyPad.OnPadKeyPressed += new OnKeyboardClickEventHander(this.numericKeyPad_OnPadKeyPressed);

            this.textBox.Focused = true;
            this.lblMessage.Font = new Font("Lucida Sans Unicode", 14f, FontStyle.Bold);

            //解决点击Finsh钮后 也会触发OK键的问题。
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(this.numericKeyPad_OnPadEnter);


            this.Style = TextStyle.Double;

            display = displayText;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Hides the password error label and passes the key's text to textBox.InputChar; the key
        /// code argument is not used.
        /// </summary>
        protected void numericKeyPad_OnPadKeyPressed(string value, Keys key)
        {
            UIHelper.UIThread(this, delegate()
            {
                lblPswErrorMsg.Visible=false;

                this.textBox.InputChar(value);
            });
        }
        #endregion

        #region Properities

        /// <summary>
        /// Password mode with a handler. On Enter, the typed text, the stored digest string and the
        /// password list go to passwordHandle, and its result alone decides acceptance.
        /// </summary>
        public NumericBox(PasswordCompareHandle passwordHandle, string passwordInMD5, string[] passwords)
            : this()
        {
            this.Style = TextStyle.Password;
            this.passwordHandle = passwordHandle;
            this.passwordInMD5 = passwordInMD5;
            this.passwords = passwords;
        }

        /// <summary>
        /// Password mode without a handler. The typed text must exactly equal one entry of
        /// passwords; with no entries, any parsable non-empty input is accepted.
        /// </summary>
        public NumericBox(params string[] passwords)
            : this()
        {
            this.Style = TextStyle.Password;
            this.passwords = passwords;
        }

        public double LowLimit
        {
            get { return lowLimit; }
            set { lowLimit = value; }
        }

        public double HighLimit
        {
            get { return highLimit; }
            set { highLimit = value; }
        }

        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }

        public string Message
        {
            get { return this.lblMessage.Text; }
            set { this.lblMessage.Text = value; }
        }

        public double Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public float ValueF
        {
            get
            {
                // Math.Round accepts 0 to 15 digits, and the Decimals setter guarantees that
                // range; for example, Value 2.345678 with Decimals 2 gives 2.35 before the cast to
                // float.
                return (float)Math.Round(this.Value, this.Decimals);
            }
        }

        public string ValueText
        {
            get
            {
                if (Double.IsNaN(this.Value) || Double.IsInfinity(this.Value))
                    return string.Empty;

                // At 15 decimals, Value.ToString() is used unchanged; below that,
                // TextConverter.Format applies the decimal count.
                return Decimals >= 15 ? Value.ToString() : TextConverter.Format(this.Value, Decimals, false);
            }
        }

        public bool IsPasswordVisible
        {
            get { return this.textBox.PasswordVisible; }
            set { this.textBox.PasswordVisible = value; }
        }

        /// <summary>
        /// 表示要显示数值的小数位数，默认为15位。
        /// </summary>
        public int Decimals
        {
            get
            {
                return _Decimals;
            }
            set
            {
                // Values outside 0 to 15 are ignored without error; for example, setting 20 keeps
                // the previous count.
                if (value >= 0 && value <= 15)
                    _Decimals = value;
            }
        }

        public TextStyle Style
        {
            get { return this.numericKeyPad.Style; }
            // Keeps the keypad and the text box in the same style; the getter reads the keypad's
            // style.
            set
            {
                this.numericKeyPad.Style = value;
                this.textBox.Style = value;
            }
        }

        public bool TextSelected
        {
            get { return this.textBox.TextSelected; }
            set { this.textBox.TextSelected = value; }
        }

        public bool IsScientificNum
        {
            get { return this.numericKeyPad.IsScientificNum; }
            set { this.numericKeyPad.IsScientificNum = value; }
        }

        #endregion

        private void numericKeyPad_OnPadEnter(object sender, EventArgs e)
        {

            double v = double.NaN;

            // Parsing comes first in both modes, so a password must also be numeric text that
            // TextConverter can parse.
            if (TextConverter.TryParse(textBox.Text, out v) && !double.IsNaN(v))
            {
                // Value is updated before any check and stays set even if the input is then
                // rejected; Validating takes no arguments, so the delegate can read the entry
                // through Value.
                this.Value = v;

                if (this.Style == TextStyle.Password)
                {
                    if (textBox.Text != string.Empty)
                    {
                        string pwdKeyIn = textBox.Text;

                        if (passwordHandle != null)
                        {
                            if (passwordHandle(pwdKeyIn, passwordInMD5, passwords))
                            {
                                this.DialogResult = DialogResult.OK;

                                return;
                            }
                        }
                        else if (passwords.Length > 0)
                        {
                            for (int i = 0; i < passwords.Length; i++)
                            {
                                if (passwords[i] == pwdKeyIn)
                                {
                                    this.DialogResult = DialogResult.OK;

                                    return;
                                }
                            }
                        }
                        else
                        {
                            this.DialogResult = DialogResult.OK;

                            return;
                        }
                    }

                }
                else
                {
                    if (!Double.IsNaN(v))
                    {
                        //委托不为空时，利用委托进行比较判断
                        if (Validating != null)
                        {
                            if (Validating())
                            {
                                this.DialogResult = DialogResult.OK;

                                return;
                            }
                        }
                        else//否则，利用比较范围进行判断
                        {
                            // Both bounds are inclusive: with LowLimit 0 and HighLimit 10,
                            // entering 10 is accepted and 10.5 falls through to the error path.
                            if (v >= this.LowLimit && v <= this.HighLimit)
                            {
                                this.DialogResult = DialogResult.OK;

                                return;
                            }
                        }//end if
                    }
                }//eif

            }//eif


            // Every rejection reaches this point: unparsable text, an empty or wrong password, a
            // failed Validating call or an out-of-range value.
            Sound.Error();

            textBox.SetError();

            textBox.TextSelected = true;
        }

        private void NumericBox_Load(object sender, EventArgs e)
        {
            // A password box is never prefilled. A number box shows the display text if one was
            // given, and otherwise ValueText, which is empty while Value is NaN.
            if (!(Style == TextStyle.Password))
            {
                if (string.IsNullOrEmpty(display))
                    textBox.Text = this.ValueText;
                else textBox.Text = display;
            }
            textBox.TextSelected = true;
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides layout, this wires the keypad's OnPadEnter to numericKeyPad_OnPadEnter and the
        /// form's Load event to NumericBox_Load; the text box's MaxLength is 20.
        /// </summary>
        private void InitializeComponent()
        {
            this.numericKeyPad = new ALVENEX.Windows.Forms.ucNumericKeyPad();
            this.textBox = new ALVENEX.Windows.Forms.ucTextBox();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.lblMessage = new ALVENEX.Windows.Forms.ucLabel();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.lblPswErrorMsg = new ALVENEX.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // numericKeyPad
            // 
            this.numericKeyPad.IsScientificNum = false;
            this.numericKeyPad.Location = new System.Drawing.Point(0, 217);
            this.numericKeyPad.Name = "numericKeyPad";
            this.numericKeyPad.Size = new System.Drawing.Size(540, 263);
            this.numericKeyPad.TabIndex = 2;
            this.numericKeyPad.OnPadEnter += new ALVENEX.Windows.Forms.OnPadEnterEventHandler(this.numericKeyPad_OnPadEnter);
            // 
            // textBox
            // 
            this.textBox.InputIndex = -1;
            this.textBox.Location = new System.Drawing.Point(12, 110);
            this.textBox.MaxLength = 20;
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(515, 60);
            this.textBox.TabIndex = 1;
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // lblMessage
            // 
            this.lblMessage.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblMessage.Location = new System.Drawing.Point(5, 60);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(530, 40);
            this.lblMessage.TabIndex = 5;
            this.lblMessage.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 6;
            this.titleBar.Title = "";
            // 
            // lblPswErrorMsg
            // 
            this.lblPswErrorMsg.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblPswErrorMsg.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblPswErrorMsg.LocalizableTextKeyword = "ATC_Password_Error";
            this.lblPswErrorMsg.Location = new System.Drawing.Point(12, 175);
            this.lblPswErrorMsg.Name = "lblPswErrorMsg";
            this.lblPswErrorMsg.Size = new System.Drawing.Size(300, 30);
            this.lblPswErrorMsg.TabIndex = 8;
            this.lblPswErrorMsg.Text = "Password input Error！";
            this.lblPswErrorMsg.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblPswErrorMsg.Visible = false;
            // 
            // NumericBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.numericKeyPad);
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.lblPswErrorMsg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "NumericBox";
            this.Text = "ATC_Edit_INumericInputBox";
            this.Load += new System.EventHandler(this.NumericBox_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
