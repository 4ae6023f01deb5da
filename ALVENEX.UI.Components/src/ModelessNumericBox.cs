/*
 * Keeps one shared borderless keypad window that callers open at a screen position through the
 * static Show, which resets its title, value, icon, length limit and Enter handler each time.
 * Keypad presses are inserted into the text box. The keypad's Enter parses the text through Value.
 * It then either signals an error and reselects the text, or hides the window and passes the
 * number to the handler. The window hides itself when it loses activation, and the static Dispose
 * closes it so the next Show builds a new one.
 */
using System;
using System.Windows.Forms;
using SelreFen.OS;
using ALVENEX.Windows.Forms;
using ALVENEX.Core;
using ALVENEX.Windows;
using System.Drawing;

namespace ALVENEX.UI.Components 
{
    public partial class ModelessNumericBox : ALVENEX.Windows.Forms.ucForm
    {
        /// <summary>
        /// Shared by the static Show, HideBox and Dispose; null until the first Show and again
        /// after Dispose.
        /// </summary>
        private static ModelessNumericBox _entity = null;

        /// <summary>
        /// Raised with the parsed number when Enter is pressed on valid text; the static Show
        /// replaces any handler with the one it is given.
        /// </summary>
        public event OnNumericBoxPadEnterEventHandler OnNumericBoxPadEnterEvent;

        public ModelessNumericBox()
        {
            this.InitializeComponent();
            this.SuspendLayout();

            this.BackColor = ALVENEX.Resources.ThemesManager.Theme.MsgBoxBackClr;
            this.ForeColor = ALVENEX.Resources.ThemesManager.Theme.MsgBoxForeClr;

            this.textBox.TextSelected = true;
            this.textBox.Focused = true;

            this.numericKeyPad.IsScientificNum = false;
            // Pad key presses go into the text box, and the pad's Enter validates and submits the
            // text.
            this.numericKeyPad.OnPadKeyPressed += new OnKeyboardClickEventHander(numericKeyPad_OnPadKeyPressed);
            this.numericKeyPad.OnPadEnter += new OnPadEnterEventHandler(numericKeyPad_OnPadEnter);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// 数值
        /// </summary>
        public double Value
        {
            get
            {
                double value = double.NaN;
                // Returns whatever TryParse writes for the text; the Enter handler treats NaN as
                // an invalid entry.
                SelreFen.Conversion.TextConverter.TryParse(this.textBox.Text, out value);
                return value;
            }
            set
            {
                // NaN and infinities show as empty text, so the box opens blank for them; e.g.
                // 12.5 gives "12.5" and input index 3, the last character, while empty text gives
                // -1.
                this.textBox.Text = (!(double.IsNaN(value) || double.IsInfinity(value)))? value.ToString() : string.Empty;
                this.textBox.InputIndex = this.textBox.Text.Length - 1;
            }
        }

        /// <summary>
        /// 数值字符串
        /// </summary>
        public string ValueText
        {
            get
            {
                return this.textBox.Text;
            }
        }

        /// <summary>
        /// 文本框选中状态
        /// </summary>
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

        /// <summary>
        /// 指示科学计数法操作
        /// </summary>
        public bool IsScientificNum
        {
            get
            {
                return this.numericKeyPad.IsScientificNum;
            }
            set
            {
                this.numericKeyPad.IsScientificNum = value;
            }
        }

        /// <summary>
        /// 获取或设置输入框最大输入字符数
        /// </summary>
        public int MaxLength
        {
            get
            {
                return this.textBox.MaxLength;
            }
            set
            {
                this.textBox.MaxLength = value;
            }
        }

        /// <summary>
        /// 获取或设置CH图标
        /// </summary>
        public Image CHImage
        {
            get { return this.btnCH.Image; }
            set { this.btnCH.Image = value; }
        }

        private string _Title;
        /// <summary>
        /// 获取或设置Title
        /// </summary>
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        void numericKeyPad_OnPadKeyPressed(string value, Keys key)
        {
            // Each key's text is inserted through UIHelper.UIThread with this form as the target.
            UIHelper.UIThread(this, delegate()
            {
                this.textBox.InputChar(value);
            });
        }

        void numericKeyPad_OnPadEnter(object sender, EventArgs e)
        {
            double value = this.Value;
            // Invalid text keeps the box open: error sound, error state on the text box, and the
            // text reselected for re-entry.
            if (double.IsNaN(value))
            {
                Sound.Error();
                this.textBox.SetError();
                this.textBox.TextSelected = true;
            }
            else
            {
                // Hiding comes before raising the event, so the handler runs with the box already
                // hidden.
                this.Hide();
                if (OnNumericBoxPadEnterEvent != null)
                    OnNumericBoxPadEnterEvent(value);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Background and title are painted into an off-screen bitmap and copied in one
            // DrawImage; the title is centred in the top 30-pixel band, above the CH button and
            // text box that the designer places at Y 30.
            Bitmap bitmap = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(bitmap);
            g.Clear(this.BackColor);

            Rectangle rect = new Rectangle(0, 0, this.Width, 30);
            StringFormat sf = new StringFormat();

            if (!String.IsNullOrEmpty(this.Title))
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;//垂直剧中对齐
            
                Font font = new Font("Lucida Sans Unicode", 14, FontStyle.Bold);
                Brush brush = new SolidBrush(this.ForeColor);
                g.DrawString(this.Title, font, brush, rect, sf);
                brush.Dispose();
                font.Dispose();

            }
           
            e.Graphics.DrawImage(bitmap, 0, 0);

            g.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// Where the pad opens: Right is the left edge of the pad at the right of the screen, beside the channels.
        /// </summary>
        public enum Pads
        {
            Right = 276
        }

        /// <summary>
        /// 显示Modeless NumericBox
        /// </summary>
        /// <param name="left">Left</param>
        /// <param name="top">Top</param>
        /// <param name="title">标题</param>
        /// <param name="value">初始值</param>
        /// <param name="onNumericBoxPadEnterEvent">OnPadEnter事件</param>
        public static void Show(int left, int top, string title, Image chImage, double value, OnNumericBoxPadEnterEventHandler onNumericBoxPadEnterEvent)
        {
            if (_entity == null)
                _entity = new ModelessNumericBox();

            // Every call resets all state on the shared instance, so nothing from a previous
            // caller carries over: position, title, value, selection, a fixed 11-character limit,
            // no scientific notation, the icon and the single Enter handler.
            _entity.Left = left;
            _entity.Top = top;
            _entity.Title = title;
            _entity.Value = value;
            _entity.TextSelected = true;
            _entity.IsScientificNum = false;
            _entity.MaxLength = 11;
            _entity.CHImage = chImage;
            _entity.OnNumericBoxPadEnterEvent = onNumericBoxPadEnterEvent;
            // This is the instance Form.Show, making the window visible without blocking the
            // caller.
            _entity.Show();
        }

        /// <summary>
        /// 隐藏NumericBox
        /// </summary>
        public static void HideBox()
        {
            // Does nothing if Show was never called or the box is already hidden.
            if (_entity != null && _entity.Visible)
            {
                _entity.Hide();
            }
        }

        protected override void OnDeactivate(EventArgs e)
        {
            //因为是Modeless，必须自设隐藏
            this.Hide();
        }

        public static void Dispose()
        {
            if (_entity != null)
            {
                // Dropping the handler and the reference lets the next Show build a fresh window.
                _entity.OnNumericBoxPadEnterEvent = null;
                _entity.Close();
                _entity = null;
            }
        }
    }
}
