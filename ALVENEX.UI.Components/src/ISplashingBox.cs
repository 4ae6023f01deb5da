/*
 * Shows a single borderless, topmost busy box with a title, a wrapped message and an animation,
 * and disables a given parent control while the box is up. ShowBox and CloseBox keep one instance
 * in a static field and set ALVENEX.Windows.Utils.SplashParentUnEnable to match; ShowBox closes
 * any previous box first. The private constructor grows the form to fit the measured message,
 * shrinking the font when the text would be taller than the screen less 200 px. OnPaint draws into
 * the rectangle and font the constructor settles on. Closing the form re-enables the parent, and
 * the Message setter repaints when the text changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using SelreFen.OS;

namespace ALVENEX.UI.Components
{
    public class ISplashingBox : ucForm
    {
        /// <summary>
        /// The control disabled by ShowBox; OnClosing re-enables it and CloseBox clears it.
        /// </summary>
        private static Control _parent = null;
        private static ISplashingBox _box = null;
        /// <summary>
        /// The box currently shown, or null when none is, as set by ShowBox and CloseBox.
        /// </summary>
        public static ISplashingBox Entity
        {
            get 
            {
                return _box;
            }
        }
        private string _title = string.Empty;
        private string _message = string.Empty;
        private Rectangle _messageRectangle = new Rectangle(105, 100, 280, 60);
        private Font	_messageFont    = null;
        private Color TitleBackColor;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Setting a different text triggers a repaint, but the height fixed in the constructor is
        /// not recomputed, so only whole lines that fit the existing rectangle are drawn.
        /// </summary>
        public string Message
        {
            get { return _message; }
            set 
            {
                if (!string.Equals(_message, value))
                {
                    _message = value;
                    this.Invalidate();
                }
            }
        }

        private ISplashingBox(string title,string message)
        {
            // Runs first so this.Font is the 12 pt Lucida Sans Unicode set there, whose name the
            // message font takes.
            InitializeComponent();
            this.SuspendLayout();
            this.TitleBackColor = ThemesManager.Theme.SplashingBoxBackClr;
            this.BackColor = ThemesManager.Theme.SplashingBoxWorkspaceBackClr;
            this.ForeColor = ThemesManager.Theme.SplashingBoxForeClr;
            this._title = title;
            this._message = message;
            this._messageFont = new Font(this.Font.Name, 14.0f, FontStyle.Bold);
            if (!string.IsNullOrEmpty(this._message))
            {
                Size messageSize = Native.MeasureString(this.Handle, this._message, this._messageRectangle, this._messageFont);
                // Only text taller than the 60 px slot grows the form; for example, a 90 px
                // message makes the height 100 + 90 + 30 = 220.
                if (messageSize.Height > this._messageRectangle.Height)
                {
                    if (messageSize.Height > Screen.PrimaryScreen.Bounds.Height - 200)
                    {
                        // Same shrink loop as in the exception box: the size drops in 0.5 pt steps
                        // until the text fits the screen height less 200, and the last font tried
                        // is kept.
                        float emSize = this._messageFont.Size;
                        for (; emSize > 0; emSize -= 0.5f)
                        {
                            Font temp = new Font(this._messageFont.Name, emSize, this._messageFont.Style);
                            this._messageFont.Dispose();
                            this._messageFont = temp;
                            messageSize = Native.MeasureString(this.Handle, this.Message, this._messageRectangle, this._messageFont);
                            if (messageSize.Height <= Screen.PrimaryScreen.Bounds.Height - 200)
                                break;
                        }
                    }
                    this._messageRectangle.Height = messageSize.Height;
                    this.Height = this._messageRectangle.Top + this._messageRectangle.Height + 20 + 10;
                }
            }
            this.Left = (Screen.PrimaryScreen.Bounds.Width - this.Width) / 2;
            this.Top = (Screen.PrimaryScreen.Bounds.Height - this.Height) / 2;
            this.ResumeLayout(false);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap image = new Bitmap(this.Width, this.Height);
            Graphics graphics = Graphics.FromImage(image);
            // Clearing with the title colour leaves the 55 px title band and the 2 px frame in
            // that colour once the workspace rectangle is filled over it.
            graphics.Clear(this.TitleBackColor);
            Rectangle TTitleBackColorect = new Rectangle(0, 0, this.Width, 55);
            Rectangle rect = new Rectangle(2, 55, this.Width - 4, this.Height - 55 - 2);
            Brush brush = new SolidBrush(ThemesManager.Theme.SplashingBoxWorkspaceBackClr);
            graphics.FillRectangle(brush, rect);
            brush.Dispose();

            StringFormat format = new StringFormat();
            if (!string.IsNullOrEmpty(this._title))
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                Font titleFont = new Font("Lucida Sans Unicode", 18.0f, FontStyle.Bold);
                brush = new SolidBrush(this.ForeColor);
                graphics.DrawString(this._title, titleFont, brush, TTitleBackColorect, format);
                titleFont.Dispose();
                brush.Dispose();
            }
            if (!string.IsNullOrEmpty(this._message))
            {
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Near;
                format.FormatFlags = StringFormatFlags.LineLimit;
                brush = new SolidBrush(ThemesManager.Theme.SplashingBoxMsgClr);
                graphics.DrawString(this._message, this._messageFont, brush, this._messageRectangle, format);
                brush.Dispose();
            }
            e.Graphics.DrawImage(image, 0, 0);
            graphics.Dispose();
            image.Dispose();
        }

        /// <summary>
        /// Any box already up is closed first, which also re-enables its parent through OnClosing
        /// before the new parent is disabled.
        /// </summary>
        public static void ShowBox(Control parent,string message,string title)
        {
            if (_box != null)
            {
                CloseBox();
            }
            _box = new ISplashingBox(title, message);
            _box.TopMost = true;
            _box.Show();

            ALVENEX.Windows.Utils.SplashParentUnEnable = true;
            _parent = parent;
            if (_parent != null)
                _parent.Enabled = false;

            // Without a message, the animation moves from its left slot to the centre of the box.
            if (string.IsNullOrEmpty(message))
            {
                _box.animationBox.Left = (_box.Width - _box.animationBox.Width) / 2;
                _box.animationBox.Top = (_box.Height - _box.animationBox.Height) / 2;
            }
        }

        public static void CloseBox()
        {
            if (_box!=null)
            {
                _box.Close();
                // Mono drops the close while another form shown modally is the active one (a box shut
                // before its own activation has come in); disposing takes the window down then too.
                _box.Dispose();
                // Resetting the flag and clearing both statics lets the next ShowBox start fresh
                // and makes Entity return null.
                ALVENEX.Windows.Utils.SplashParentUnEnable = false;
                _box = null;
                _parent = null;
            }
        }

        /// <summary>
        /// Runs on every close path, so the parent is enabled again however the box was closed;
        /// Refresh repaints the parent in its enabled state.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (_parent != null)
            {
                _parent.Enabled = true;
                _parent.Refresh();
            }
            base.OnClosing(e);
        }

        #region Dispose

        /// <summary>
        /// Releases the message font, which may be one of the smaller replacements built in the
        /// constructor.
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
            }
            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent
        /// <summary>
        /// Created by InitializeComponent at (30, 100), left of the message rectangle; ShowBox
        /// recentres it when there is no message.
        /// </summary>
        private ucAnimation animationBox;
        private void InitializeComponent()
        {
            this.animationBox = new ucAnimation();
            this.SuspendLayout();
            this.animationBox.Location = new System.Drawing.Point(30, 100);
            this.animationBox.Name = "animationBox";
            this.animationBox.Size = new System.Drawing.Size(60, 60);
            this.animationBox.TabIndex = 1;
            //
            //ISplashingBox Form
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(510, 235);
            this.Controls.Add(this.animationBox);
            this.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ISplashingBox";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
