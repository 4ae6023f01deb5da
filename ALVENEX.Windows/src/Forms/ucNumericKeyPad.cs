/*
 * Draws a touch numeric keypad from three full-size bitmaps (normal, pressed, disabled) and maps
 * mouse presses to eighteen fixed buttons. InitializeComponents picks sizes and bitmaps for Big or
 * Small mode and lays the buttons on a five-column, four-row grid; it runs on resize, on handle
 * creation and lazily from OnPaint. OnMouseDown records the pressed button and paints its pressed
 * crop, a timer repeats the click while the button is held, and OnMouseUp fires the click when
 * released over the same button. Enter raises OnPadEnter and every other key raises
 * OnPadKeyPressed, while Style and IsScientificNum enable or disable individual buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Windows;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using System.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// Represents the default style of the Numeric Pad control
    /// </summary>
    public class ucNumericKeyPad : ucBaseControl {

        /// <summary>
        /// Occurs when user clicked 'ENTER' key in NumericPad
        /// </summary>
        public event OnPadEnterEventHandler OnPadEnter;

        #region PrivateField

        private NumericPadMode _mode = NumericPadMode.Big;
        /// <summary>
        /// Index into _buttons of the button hit by the last mouse press, or -1 when the press hit
        /// no button; the timer tick and OnMouseUp both read it.
        /// </summary>
        private int _activeIndex = -1;
        /// <summary>
        /// Positions in this array are fixed, because the layout and Style address buttons by
        /// index: 0–8 are digits 1–9, 9 is 0, 10 is +/-, 11 the point, 12 Back, 13 Clear, 14 Enter,
        /// 15 Exp, 16 Left and 17 Right. Reordering entries breaks the match between the hit areas
        /// and the bitmap.
        /// </summary>
        private NumericButton[] _buttons = new NumericButton[]{
            new NumericButton("1", Keys.D1),
            new NumericButton("2", Keys.D2),
            new NumericButton("3", Keys.D3),
            new NumericButton("4", Keys.D4),
            new NumericButton("5", Keys.D5),
            new NumericButton("6", Keys.D6),
            new NumericButton("7", Keys.D7),
            new NumericButton("8", Keys.D8),
            new NumericButton("9", Keys.D9),
            new NumericButton("0", Keys.D0),
            new NumericButton("+/-", Keys.Subtract),
            new NumericButton(".", Keys.Decimal),
            new NumericButton("Back", Keys.Back),
            new NumericButton("Clear", Keys.Clear),
            new NumericButton("\r\n", Keys.Enter),
            new NumericButton("Exp", Keys.E),
            new NumericButton("Left", Keys.Left),
            new NumericButton("Right", Keys.Right)
        };

        /// <summary>
        /// Widths of the five columns and heights of the four rows, in pixels. InitializeComponents
        /// replaces both per mode and writes them into arrays of length 5 and 4, so they must keep
        /// exactly five and four entries.
        /// </summary>
        private int[] cellBtnWidth = new int[] { 116, 116, 115, 94, 95 };
        private int[] cellBtnHeight = new int[] { 65, 63, 65, 65 };

        /// <summary>
        /// Each bitmap covers the whole pad. The pressed and disabled images are drawn with the
        /// same rectangle as source and destination, so all three must share one pixel layout.
        /// </summary>
        private Image normalImage;
        private Image activeImage;
        private Image disableImage;

        /// <summary>
        /// Represents the default style of the Numeric Pad control
        /// </summary>
        TextStyle _PadStyle;
        
        /// <summary>
        /// Indicates whether is a ScientificNum
        /// </summary>
        private bool isScientificNum;

        /// <summary>
        /// Indicates whether in exponent mode
        /// </summary>
        private bool isExponent {
            get {
                return this.Text.Contains("E");
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Creates a Numeric Pad control
        /// </summary>
        public ucNumericKeyPad()
        {
        }
        
        /// <summary>
        /// Any resize rebuilds the layout, which sets Size back to the mode's fixed size (540×263
        /// or 360×220), so the pad keeps that size whatever its container asks.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            InitializeComponents();
            Refresh();
        }

        /// <summary>
        /// The pad gets its window only inside a shown form, so the layout skipped while it had no
        /// top-level form is built here.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            // Outside design mode, a pad not yet under a top-level control keeps null bitmaps;
            // OnPaint sees normalImage null and tries again.
            if (!ucBaseControl.IsDesignMode && (TopLevelControl == null))
            {
                return;
            }
            if (Mode == NumericPadMode.Big)
            {
                Size = new Size(540, 263);
                normalImage = ALVENEX.Resources.ImagesManager.NumericKeypad;
                activeImage = ALVENEX.Resources.ImagesManager.NumericKeypadActive;
                disableImage = ALVENEX.Resources.ImagesManager.NumericKeypadDisable;
                cellBtnWidth = new int[] { 116, 116, 115, 94, 95 };
                cellBtnHeight = new int[] { 65, 63, 65, 65 };
            }
            else
            {
                Size = new Size(360, 220);
                normalImage = ALVENEX.Resources.ImagesManager.NumericKeypadSmall;
                activeImage = ALVENEX.Resources.ImagesManager.NumericKeypadActiveSmall;
                disableImage =  ALVENEX.Resources.ImagesManager.NumericKeypadDisableSmall;
                cellBtnWidth = new int[] { 75, 76, 75, 64, 64 };
                cellBtnHeight = new int[] { 54, 53, 54, 54 };
                
                // Small mode turns IsScientificNum off on every layout pass, which disables the
                // Exp button and repaints.
                IsScientificNum = false;
            }

            Font = new Font("Consolas", 27, FontStyle.Regular);

            // Column and row starts come from GetArrayBeforeSum, shifted by −1 and −2. For Big
            // mode the columns start at −1, 117, 234, 350 and 445, and the rows at −1, 66, 130 and
            // 196.
            int gapX = 1, gapY = 1;
            Point startPoint = new Point(0, 1);
            int[] columns = new int[5];
            for (int i = 0; i < cellBtnWidth.Length; i++)
            {
                columns[i] = startPoint.X + GetArrayBeforeSum(i, cellBtnWidth, gapX) - 1;
            }
            int[] rows = new int[4];
            for (int i = 0; i < cellBtnHeight.Length; i++)
            {
                rows[i] = startPoint.Y + GetArrayBeforeSum(i, cellBtnHeight, gapY) - 2;
            }
            for (int i = 0; i < 9; i++)
            {
                int ix = i % 3, iy = i / 3;
                // Each rectangle is 2 pixels wider and taller than its cell, so neighbours share
                // an edge: in Big mode button 0 spans x −1 to 117 and button 1 starts at 117.
                // Digits fill the top three rows left to right; for example i = 5 ("6") gives
                // column 2, row 1.
                _buttons[i].ClientRectangle = new Rectangle(columns[ix], rows[iy], cellBtnWidth[ix]+2, cellBtnHeight[iy]+2);
            }
            // Bottom row: 0 in column 1, +/- in column 0 and the point in column 2.
            _buttons[9].ClientRectangle = new Rectangle(columns[1], rows[3], cellBtnWidth[1]+2, cellBtnHeight[3]+2);
            _buttons[10].ClientRectangle = new Rectangle(columns[0], rows[3], cellBtnWidth[0]+2, cellBtnHeight[3]+2);
            _buttons[11].ClientRectangle = new Rectangle(columns[2], rows[3], cellBtnWidth[2]+2, cellBtnHeight[3]+2);

            // Columns 3 and 4 hold Clear and Back in row 0, then Left and Right in row 1.
            _buttons[12].ClientRectangle = new Rectangle(columns[4], rows[0], cellBtnWidth[4]+2, cellBtnHeight[0]+2);
            _buttons[13].ClientRectangle = new Rectangle(columns[3], rows[0], cellBtnWidth[3]+2, cellBtnHeight[0]+2);
            _buttons[16].ClientRectangle = new Rectangle(columns[3], rows[1], cellBtnWidth[3]+2, cellBtnHeight[1]+2);
            _buttons[17].ClientRectangle = new Rectangle(columns[4], rows[1], cellBtnWidth[4]+2, cellBtnHeight[1]+2);

            // Exp and Enter span rows 2 and 3. In Big mode this is 65 + 65 + 1 + 2 = 133 pixels
            // from y 130, ending at 263, the pad's height.
            int enterBtnHeight = cellBtnHeight[2] + cellBtnHeight[3] + gapY + 2;
            _buttons[15].ClientRectangle = new Rectangle(columns[3], rows[2], cellBtnWidth[3]+2, enterBtnHeight);
            _buttons[14].ClientRectangle = new Rectangle(columns[4], rows[2], cellBtnWidth[4]+2, enterBtnHeight);
        }

        #endregion

        #region Event Handler
        protected override void OnMouseDown(MouseEventArgs e)
        {
            _activeIndex = -1;
            for (int i = 0; i < _buttons.Length; i++)
            {
                // The test includes the right and bottom edges, so a point on a shared edge
                // matches the lower-indexed button first.
                if ((e.X >= _buttons[i].ClientRectangle.Left) && (e.X <= _buttons[i].ClientRectangle.Left + _buttons[i].ClientRectangle.Width)
                     && (e.Y >= _buttons[i].ClientRectangle.Top) && (e.Y <= _buttons[i].ClientRectangle.Top + _buttons[i].ClientRectangle.Height))
                {
                    _activeIndex = i;
                    break;
                }
            }
            // The pressed crop is drawn straight onto the control rather than through OnPaint, so
            // any repaint while the button is held shows it unpressed again.
            Graphics graphics = CreateGraphics();
            if ((_activeIndex >= 0) && _buttons[_activeIndex].Enabled)
            {
                Rectangle rectangle = _buttons[_activeIndex].ClientRectangle;
                Rectangle rectangle2 = new Rectangle(rectangle.Left, _buttons[_activeIndex].ClientRectangle.Y, _buttons[_activeIndex].ClientRectangle.Width, _buttons[_activeIndex].ClientRectangle.Height);
                graphics.DrawImage(activeImage, rectangle2, rectangle2, GraphicsUnit.Pixel);
            }
            graphics.Dispose();

            // The timer is created and its handler attached only once, then reused; each press
            // restarts it with a 500 ms first delay.
            if (_holdingTimer == null)
            {
                _holdingTimer = new Timer();
                _holdingTimer.Tick += new EventHandler(_holdingTimer_Tick);
            }
            _holdingTimer.Interval = 500;
            _holdingTimer.Enabled = true;
        }

        private void _holdingTimer_Tick(object sender, EventArgs e)
        {
            // After the first tick the interval drops to 200 ms, so a held button repeats every
            // 200 ms after an initial 500 ms. Disabled buttons and presses that hit no button do
            // not repeat.
            _holdingTimer.Interval = 200;
            if ((_activeIndex >= 0) && _buttons[_activeIndex].Enabled)
            {
                OnBtnClicked(_buttons[_activeIndex]);
            }
        }
        private Timer _holdingTimer = null;

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Stopping the timer first means a quick tap gets no tick, which leaves the click
            // below as the only one.
            if (_holdingTimer != null)
            {
                _holdingTimer.Enabled = false;
            }
            int id = -1;
            for (int i = 0; i < _buttons.Length; i++)
            {
                if ((e.X >= _buttons[i].ClientRectangle.Left) && (e.X <= _buttons[i].ClientRectangle.Left + _buttons[i].ClientRectangle.Width)
                     && (e.Y >= _buttons[i].ClientRectangle.Top) && (e.Y <= _buttons[i].ClientRectangle.Top + _buttons[i].ClientRectangle.Height))
                {
                    id = i;
                    break;
                }
            }
            // A click counts only when press and release land on the same button; sliding off
            // cancels it, though the pressed crop is still restored below.
            if (_activeIndex >= 0 && _activeIndex == id && _buttons[_activeIndex].Enabled)
            {
                OnBtnClicked(_buttons[_activeIndex]);
            }
            if ((_activeIndex >= 0) && _buttons[_activeIndex].Enabled)
            {
                Graphics graphics = CreateGraphics();
                Rectangle rectangle = _buttons[_activeIndex].ClientRectangle;
                Rectangle rectangle2 = new Rectangle(rectangle.Left, _buttons[_activeIndex].ClientRectangle.Y, _buttons[_activeIndex].ClientRectangle.Width, _buttons[_activeIndex].ClientRectangle.Height);
                graphics.DrawImage(normalImage, rectangle2, rectangle2, GraphicsUnit.Pixel);
                graphics.Dispose();
            }
        }

        private void OnBtnClicked(NumericButton btn)
        {
            if (btn.Enabled)
            {
                // Plays the touch sound, when a TouchingAction is set, for every accepted click,
                // including each auto-repeat.
                Utils.TouchingSound();
                // Enter stops and discards the repeat timer, and OnMouseDown builds a new one on
                // the next press.
                if (btn.Key == Keys.Enter)
                {
                    if (_holdingTimer != null)
                    {
                        _holdingTimer.Enabled = false;
                        _holdingTimer = null;
                    }
                    if (null != OnPadEnter)
                    {
                        OnPadEnter(this, new EventArgs());
                    }
                }
                else if (null != OnPadKeyPressed)
                {
                    // Every other key reports its label and key code, for example "Back" with
                    // Keys.Back or "+/-" with Keys.Subtract; nothing is raised when no handler is
                    // attached.
                    OnPadKeyPressed(btn.Text, btn.Key);
                }
            }            
        }
        #endregion

        #region Method
        protected override void OnPaint(PaintEventArgs e)
        {
            // Painting goes to an off-screen bitmap first and is copied to the screen in one call.
            Bitmap image = new Bitmap(Width, Height);
            Graphics graphics = Graphics.FromImage(image);
            Region region = new Region(ClientRectangle);
            graphics.Clip = region;
            graphics.Clear(ThemesManager.Theme.NumericKeyPadBackClr);
            // A pad whose layout was skipped earlier gets another attempt here; if it still has no
            // bitmaps, only the theme background is drawn.
            if (normalImage == null)
            {
                InitializeComponents();
            }
            if (normalImage == null)
            {
                e.Graphics.DrawImage(image, 0, 0);
                graphics.Dispose();
                image.Dispose();
                region.Dispose();
                return;
            }

            // The normal image covers the whole pad, then the disabled crop is laid over each
            // disabled button; the pressed look is not painted here.
            graphics.DrawImage(normalImage, 0, 0);
            for (int i = 0; i < _buttons.Length; i++)
            {
                if (!_buttons[i].Enabled)
                {
                    Rectangle rectangle2 = new Rectangle(_buttons[i].ClientRectangle.Left, _buttons[i].ClientRectangle.Y, _buttons[i].ClientRectangle.Width, _buttons[i].ClientRectangle.Height);
                    graphics.DrawImage(disableImage, rectangle2, rectangle2, GraphicsUnit.Pixel);
                }
            }
            e.Graphics.DrawImage(image, 0, 0);
            graphics.Dispose();
            image.Dispose();
            region.Dispose();
        }

        /// <summary>
        /// Overrid OnPaintBackground
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e) { }
        #endregion

        /// <summary>
        /// Represents a button of the Numeric Pad.
        /// </summary>
        private class NumericButton : IDisposable
        {
            /// <summary>
            /// Makes repeated Dispose calls do nothing; on the finalizer path, Dispose only sets
            /// this flag.
            /// </summary>
            bool disposed = false;

            public string Text
            {
                get { return _text; }
                set { _text = value; }
            }

            public Rectangle ClientRectangle
            {
                get { return _clientRectangle; }
                set { _clientRectangle = value; }
            }

            public bool Enabled
            {
                get { return _Enabled; }
                set { _Enabled = value; }
            }

            public Keys Key
            {
                get { return _key; }
                set { _key = value; }
            }

            private string _text = string.Empty;
            private Rectangle _clientRectangle = new Rectangle(0, 0, 0, 0);
            private bool _Enabled = true;
            private Keys _key = Keys.D0;

            public NumericButton(string text, Keys key)
            {
                Text = text;
                Key = key;
            }

            #region IDisposable 成员

            ~NumericButton()
            {
                Dispose(false);
            }
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            protected virtual void Dispose(bool disposing)
            {
                if (disposed)
                {
                    return;
                }
                if (disposing)
                {
                    _text = string.Empty;
                }
                disposed = true;
            }

            #endregion
        }
        
        #region Properties

        /// <summary>
        /// Occurs when user clicked key in NumericPad
        /// </summary>
        public new event OnKeyboardClickEventHander OnPadKeyPressed;

        private string Text
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Represents the default style of the Numeric Pad control
        /// </summary>
        public TextStyle Style
        {
            get { return _PadStyle; }
            set
            {
                _PadStyle = value;
                // Integer and Password disable +/-, the point and Exp. IPAddress keeps only the
                // point. Any other style enables +/- and the point and lets Exp follow
                // IsScientificNum.
                if ((value == TextStyle.Integer) || (value == TextStyle.Password))
                {
                    _buttons[10].Enabled = _buttons[11].Enabled = false;
                    _buttons[15].Enabled = false;
                }
                else if (value == TextStyle.IPAddress)
                {
                    _buttons[10].Enabled = false;
                    _buttons[11].Enabled = true;
                    _buttons[15].Enabled = false;
                }
                else
                {
                    _buttons[10].Enabled = true;
                    _buttons[11].Enabled = true;
                    _buttons[15].Enabled = IsScientificNum;
                }
                Refresh();
            }
        }
        /// <summary>
        /// Designer serialization writes Style out only when it is not Double.
        /// </summary>
        private bool ShouldSerializeStyle()
        {
            return Style != TextStyle.Double;
        }

        /// <summary>
        /// Indicates whether is a ScientificNum
        /// </summary>
        public bool IsScientificNum
        {
            get { return isScientificNum; }
            set
            {
                // Enables or disables Exp directly without consulting Style, so whichever of the
                // two is set last decides Exp. For example, Style = Integer followed by
                // IsScientificNum = true leaves Exp enabled.
                isScientificNum = value;
                _buttons[15].Enabled = value;
                Refresh();
            }
        }
        private bool ShouldSerializeIsScientificNum()
        {
            // Serializes the value only when it is true, which implies a designer default of
            // false.
            return IsScientificNum;
        }

        /// <summary>
        /// The Padmode, default is Big
        /// </summary>
        public NumericPadMode Mode
        {
            get { return _mode; }
            set
            {
                // Only stores the mode. Sizes and bitmaps change at the next InitializeComponents,
                // which runs on resize or handle creation, and from OnPaint only while the bitmaps
                // are still null.
                _mode = value;
            }
        }
        private bool ShouldSerializeMode()
        {
            // Big is treated as the designer default.
            return Mode != NumericPadMode.Big;
        }
        #endregion

        /// <summary>
        /// Get the total length of the first n elements in the array, plus (n + 1) * gap line spacing
        /// </summary>
        /// <param name="index">The index is the first n elements in the array</param>
        /// <returns></returns>
        private int GetArrayBeforeSum(int index, int[] array, int gap)
        {
            // For index 0 this returns 0 with no gap added. Example: index 2 with the Big widths
            // gives 116 + 116 + 3 × 1 = 235.
            int before = 0;
            for (int i = 0; i < index; i++)
            {
                before += array[i];
            }
            if (index > 0)
            {
                before += gap * (index + 1);
            }
            return before;
        }


         /// <summary>
        /// Dispose all resources of This object
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Bitmap references are dropped but not disposed, each button is disposed and the
            // array released, so _buttons is null afterwards. Any exception in this cleanup is
            // swallowed, and finally still runs base.Dispose.
            try
            {
                if (disposing)
                {
                    normalImage = null;
                    activeImage = null;
                    disableImage = null;

                    if (_buttons != null)
                    {
                        foreach (NumericButton button in _buttons)
                        {
                            if (null != button)
                            {
                                button.Dispose();
                            }
                        }
                        Array.Clear(_buttons, 0, _buttons.Length);
                        _buttons = null;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
