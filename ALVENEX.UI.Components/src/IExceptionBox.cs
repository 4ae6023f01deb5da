/*
 * Shows a borderless, non-modal warning form. The form draws its own title, a wrapped message and
 * an optional error code, and closes on Done, on a timer or when it loses activation. Callers use
 * the static Show overloads, which default the timeout to 8000 ms and the error code to an empty
 * string, then build and show a new instance. The private constructor sizes the message area from
 * a measured height, shrinking the message font when the text would be taller than the screen less
 * 200 px, and moves the error code and Done button to match. OnPaint draws with the rectangles and
 * fonts the constructor settled on, and Dispose releases those fonts and the timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using SelreFen.OS;

namespace ALVENEX.UI.Components
{
    public class IExceptionBox : ucForm
    {
        private System.ComponentModel.IContainer components = null;
        private ucPictureBox picIcon;
        private ucTextButton btnDone;
        #region Dispose
        /// <summary>
        /// Besides the designer container, releases the two fonts built in the constructor and the
        /// timer, nulling each so a second Dispose call skips them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                if (this._messageFont != null)
                {
                    this._messageFont.Dispose();
                    this._messageFont = null;
                }
                if (this._errorcodeFont != null)
                {
                    this._errorcodeFont.Dispose();
                    this._errorcodeFont = null;
                }
                if (this.timer != null)
                {
                    this.timer.Dispose();
                    this.timer = null;
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #region InitializeComponent
        private void InitializeComponent()
        {
            this.btnDone = new ALVENEX.Windows.Forms.ucTextButton();
            this.picIcon = new ALVENEX.Windows.Forms.ucPictureBox();
            this.SuspendLayout();
            //
            //btnDone
            //
            this.btnDone.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
            this.btnDone.LocalizableTextKeyword = "ATC_Done";
            this.btnDone.Location = new System.Drawing.Point(180, 172);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(150, 50);
            this.btnDone.TabIndex = 4;
            this.btnDone.Text = "Done";
            this.btnDone.TransParent = false;
            this.btnDone.Tapped += new EventHandler(this.btnDone_Click);
            //
            //picIcon
            //
            this.picIcon.Image = null;
            this.picIcon.Location = new System.Drawing.Point(15, 75);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(60, 60);
            this.picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picIcon.TabIndex = 5;
            //
            //IExceptionBox Form
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(510, 235);
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.btnDone);
            this.ForeColor = Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "IExceptionBox";
            this.Text = "Exception";
            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// Auto-close timer; it is only started when the constructor gets a positive timeout.
        /// </summary>
        private Timer timer;
		private string Title;
        private string Message;
		private string ErrorCode;
        /// <summary>
        /// Layout rectangles in client coordinates; the constructor may grow the message height and
        /// move the error code below it, and OnPaint draws into whatever they end up as.
        /// </summary>
        private Rectangle _messageRectangle    = new Rectangle(90, 75, 310, 60);
        private Rectangle _errorCodeRectangle = new Rectangle(90, 145, 310, 20);
		private Font	_messageFont    = null;
		private Font	_errorcodeFont  = null;
        private IExceptionBox(string message,string errorCode, string caption,int timeout)
		{
            components = null;
            timer = new Timer();
            Title = string.Empty;
            Message = string.Empty;
            ErrorCode = string.Empty;
            _messageRectangle    = new Rectangle(90, 75, 310, 60);
            _errorCodeRectangle = new Rectangle(90, 145, 310, 20);
            _messageFont = null;
            _errorcodeFont = null;
            // Must run before the steps below, which read btnDone and this.Font.
            InitializeComponent();
            this.SuspendLayout();
            this.BackColor = ThemesManager.Theme.ExceptionBoxBackClr;
            this.ForeColor = ThemesManager.Theme.ExceptionBoxForeClr;
            this.picIcon.Image = ImagesManager.MessageWarning;
            this.picIcon.ImageDrawingMode = ImageDrawingMode.Normal;
            this.Message = message;
            this.Title = caption;
			this.ErrorCode = errorCode;
			this._messageFont = new Font(this.Font.Name, 14.0f, FontStyle.Bold);
			this._errorcodeFont = new Font(this.Font.Name, 10.0f, FontStyle.Bold);
			// An empty message keeps the designer height of 235 and the fixed rectangles.
			if (!string.IsNullOrEmpty(this.Message))
			{
				Size messageSize = Native.MeasureString(this.Handle, this.Message, this._messageRectangle, this._messageFont);
				// The measurement wraps to the 310 px width; the form only grows when the text
				// needs more than the 60 px slot.
				if (messageSize.Height > this._messageRectangle.Height)
				{
					if (messageSize.Height > Screen.PrimaryScreen.Bounds.Height - 200)
					{
						// Steps the size down by 0.5 pt, re-measuring each time, until the text
						// fits within the screen height less 200; if nothing fits, the 0.5 pt font
						// from the last pass is kept.
						float emSize = this._messageFont.Size;
						for (; emSize > 0; emSize -= 0.5f)
						{
							// The replaced font is disposed right away, so only the current one is
							// left for Dispose to release.
							Font temp = new Font(this._messageFont.Name, emSize, this._messageFont.Style);
							this._messageFont.Dispose();
							this._messageFont = temp;
							messageSize = Native.MeasureString(this.Handle, this.Message, this._messageRectangle, this._messageFont);
							if (messageSize.Height <= Screen.PrimaryScreen.Bounds.Height - 200)
								break;
						}
					}
                    // Example: a 120 px message puts the error code row at y 205 and gives a
                    // height of 75+120+10+20+10+50+10 = 295 with an error code, or 75+120+20+50+10
                    // = 275 without, using the designer button height of 50.
                    this._messageRectangle.Height = messageSize.Height;
                    this._errorCodeRectangle.Location = new Point(90, _messageRectangle.Top + _messageRectangle.Height + 10);
					if(!string.IsNullOrEmpty(this.ErrorCode))
						this.Height = this._messageRectangle.Top + this._messageRectangle.Height + 10 
							        + this._errorCodeRectangle.Height + 10 + this.btnDone.Height + 10;
					else
					    this.Height = this._messageRectangle.Top + this._messageRectangle.Height + 20 + this.btnDone.Height + 10;
				}
			}
			// Centering has to follow the resizing because it uses the final height; a 510 px wide
			// form on a 1024 px wide screen gets Left 257.
			this.Left = (Screen.PrimaryScreen.Bounds.Width - this.Width) / 2;
			this.Top = (Screen.PrimaryScreen.Bounds.Height - this.Height) / 2;
            // Keeps Done 10 px above the bottom edge whatever height was chosen.
            this.btnDone.Top = this.Height - btnDone.Height - 10;
            // A timeout of zero or less leaves the box open until Done is tapped or the form is
            // deactivated.
            if (timeout > 0)
            {
                this.timer.Interval = timeout;
                this.timer.Tick += new EventHandler(timer_Tick);
                this.timer.Enabled = true;
            }
            else
            {
                this.timer.Enabled = false;
            }
			this.ResumeLayout(false);
		}

        public static void Show(string message,string caption)
        {
            IExceptionBox.Show(message, "", caption, 8000);
        }
        public static void Show(string message, string caption,int timeout)
        {
            IExceptionBox.Show(message, "", caption, timeout);
        }
        public static void Show(string message,string errorcode, string caption)
        {
            IExceptionBox.Show(message, errorcode,caption, 8000);
        }
        /// <summary>
        /// Shows the box non-modally and returns at once; no reference is kept, so only the box's
        /// own Done, timer and deactivation paths close it.
        /// </summary>
        public static void Show(string message, string errorCode, string caption, int timeout)
        {
            IExceptionBox box = new IExceptionBox(message, errorCode, caption, timeout);
            box.Show();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Stopping first keeps the timer from ticking again while the form closes.
            this.timer.Enabled = false;
            this.Close();
        }


        /// <summary>
        /// Losing activation, such as a click on another window, dismisses the box.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
            this.Close();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Everything is drawn into an off-screen bitmap and copied to the screen with one
            // DrawImage.
            Bitmap image = new Bitmap(this.Width, this.Height);
            Graphics graphics = Graphics.FromImage(image);
            graphics.Clear(this.BackColor);
            Rectangle titleRect = new Rectangle(0, 0, this.Width, 55);
            // The workspace leaves a 55 px title band at the top and a 2 px frame on the other
            // sides in BackColor.
            Rectangle rect = new Rectangle(2, 55, this.Width - 4, this.Height - 55 - 2);
            Brush brush = new SolidBrush(ThemesManager.Theme.ExceptionBoxWorkspaceBackClr);
            graphics.FillRectangle(brush, rect);
            brush.Dispose();

            StringFormat format = new StringFormat();
            if (!string.IsNullOrEmpty(this.Title))
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                Font titleFont = new Font("Lucida Sans Unicode", 18.0f, FontStyle.Bold);
                brush = new SolidBrush(this.ForeColor);
                graphics.DrawString(this.Title, titleFont, brush, titleRect, format);
                brush.Dispose();
                titleFont.Dispose();
            }
            if (!string.IsNullOrEmpty(this.Message))
            {
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Near;
                // LineLimit draws only whole lines that fit the rectangle, so text beyond its
                // height is dropped rather than cut mid-line.
                format.FormatFlags = StringFormatFlags.LineLimit;
                brush = new SolidBrush(ThemesManager.Theme.ExceptionBoxMsgClr);
                graphics.DrawString(this.Message, this._messageFont, brush, this._messageRectangle, format);
                brush.Dispose();
            }
            if (!string.IsNullOrEmpty(this.ErrorCode))
			{
                format.Alignment = StringAlignment.Near;
				format.LineAlignment = StringAlignment.Near;
                format.FormatFlags = StringFormatFlags.LineLimit;
                brush = new SolidBrush(ThemesManager.Theme.ExceptionBoxErrCodeClr);
                graphics.DrawString(this.ErrorCode, this._errorcodeFont, brush, this._errorCodeRectangle, format);
                brush.Dispose();
			}
			e.Graphics.DrawImage(image, 0, 0);
			graphics.Dispose();
			image.Dispose();
		}

        private void btnDone_Click(object sender, EventArgs e)
        {
            if (this.timer.Enabled)
            {
                this.timer.Enabled = false;
            }
            this.Close();
        }
    }
}
