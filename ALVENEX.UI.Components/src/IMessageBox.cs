/*
 * A themed replacement for the standard message box. A private constructor lays out the dialog: it
 * measures the message, shrinks the font when the text is taller than the screen allows, grows the
 * form and centres it. It also maps the button set to two buttons and picks an icon. An optional
 * timer answers the box by itself. The static Show overloads keep the instance in the shared
 * msgbox field, show it modally, then dispose it and clear the field. CloseMessageBox and the
 * custom-button handler act on that same field, so one box shown through Show is handled at a
 * time.
 */
using System;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.OS;
using System.Drawing;
using ALVENEX.Windows.Forms;
using static ALVENEX.Resources.ThemesManager;

namespace ALVENEX.UI.Components
{
    /// <summary>
    /// Themed message box
    /// </summary>
    public class IMessageBox : ucForm
    {
        /// <summary>
        /// IMessageBox Callback
        /// </summary>
        /// <param name="messageBox">Target the IMessageBox</param>
        public delegate void IMessageBoxCallback(IMessageBox messageBox);

        /// <summary>
        /// Show IMessageBox form
        /// </summary>
        /// <param name="text">The text of the display message</param>
        /// <param name="title">The text to display in the caption of final product</param>
        /// <param name="buttons">Display the buttons above the product</param>
        /// <param name="icon">Display icon of the finished product</param>
        /// <param name="timeout">Time limit for button operations</param>
        public static DialogResult Show(string text, string title, MessageBoxButtons buttons, MessageBoxIcon icon, int timeout)
        {
            // The timeout is passed to a WinForms Timer as its interval, so it is in milliseconds;
            // zero or less leaves the box waiting for a tap.
            msgbox = new IMessageBox(text, title, buttons, icon, timeout);
            DialogResult res = msgbox.ShowDialog();
            // The field is null here if CloseMessageBox ran while the dialog was open; it has
            // already disposed the box, so None is returned.
            if (msgbox != null)
            {
                msgbox.Dispose();
                msgbox = null;
                return res;
            }
            return DialogResult.None;
        }

        /// <summary>
        /// Show IMessageBox form
        /// </summary>
        /// <param name="text">The text of the display message</param>
        /// <param name="title">The text to display in the caption of final product</param>
        /// <param name="buttons">Display the buttons above the product</param>
        /// <param name="icon">Display icon of the finished product</param>
        public static DialogResult Show(string text, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Passing -1 leaves the auto-answer timer disabled.
            msgbox = new IMessageBox(text, title, buttons, icon, -1);
            DialogResult res = msgbox.ShowDialog();
            if (msgbox != null)
            {
                msgbox.Dispose();
                msgbox = null;
                return res;
            }
            return DialogResult.None;
        }

        /// <summary>
        /// Show IMessageBox form
        /// </summary>
        /// <param name="text">The text of the display message</param>
        /// <param name="title">The text to display in the caption of final product</param>
        /// <param name="buttons">Display the buttons above the product</param>
        /// <param name="icon">Display icon of the finished product</param>
        public static DialogResult Show(string text, string title, string leftBtnText, MessageBoxButtons buttons, MessageBoxIcon icon, IMessageBoxCallback callBack)
        {
            // Same dialog, but the left button shows leftBtnText, always answers OK and then runs
            // the callback.
            msgbox = new IMessageBox(text, title, buttons, icon, -1);
            // The keyword is cleared so the literal leftBtnText assigned below is the button's
            // only text.
            msgbox.btnDone.LocalizableTextKeyword = null;
            msgbox.btnDone.Location = new Point(msgbox.btnDone.Location.X, msgbox.btnDone.Location.Y);
            // With the default layout the left button spans 80 to 250 and the right one moves to
            // 300 and spans to 470, widening both by 20 pixels and the gap between them from 30 to
            // 50.
            msgbox.btnDone.Size = new Size(msgbox.btnDone.Size.Width + 20, msgbox.btnDone.Size.Height);
            msgbox.btnCancel.Location = new Point(msgbox.btnCancel.Location.X + 20, msgbox.btnCancel.Location.Y);
            msgbox.btnCancel.Size = new Size(msgbox.btnCancel.Size.Width + 20, msgbox.btnCancel.Size.Height);
            msgbox.btnDone.AutoAdjustmentFont = true;
            msgbox.btnDone.Text = leftBtnText;
            // Swaps the default handler for BtnTapped, so the left button's result no longer
            // depends on the button set.
            msgbox.btnDone.Tapped -= msgbox.btnDone_Click;
            msgbox.btnDone.Tapped += new EventHandler(BtnTapped);
            msgbox.callBackDelegate = callBack;
            DialogResult res = msgbox.ShowDialog();
            if (msgbox != null)
            {
                msgbox.Dispose();
                msgbox = null;
                return res;
            }
            return DialogResult.None;
        }

        /// <summary>
        /// Show IMessageBox form
        /// </summary>
        /// <param name="text">The text of the display message</param>
        /// <param name="title">The text to display in the caption of final product</param>
        /// <param name="buttons">Display the buttons above the product</param>
        /// <param name="icon">Display icon of the finished product</param>
        public static DialogResult Show(string text, string title, MessageBoxButtons buttons, MessageBoxIcon icon, bool isTopMost)
        {
            msgbox = new IMessageBox(text, title, buttons, icon, -1);
            // Lets the caller keep this box above other windows.
            msgbox.TopMost = isTopMost;
            DialogResult res = msgbox.ShowDialog();
            if (msgbox != null)
            {
                msgbox.Dispose();
                msgbox = null;
                return res;
            }
            return DialogResult.None;
        }

        /// <summary>
        /// Static, so it works on whichever box msgbox holds. Setting DialogResult ends ShowDialog
        /// after the handler returns, so the callback still runs before Show disposes the box.
        /// </summary>
        private static void BtnTapped(object sender, EventArgs e)
        {
            msgbox.DialogResult = DialogResult.OK;
            if (msgbox.callBackDelegate != null)
            {
                UIHelper.UIThreadSafe(msgbox, delegate
                {
                    msgbox.callBackDelegate(msgbox);
                });
            }
        }

        /// <summary>
        /// Create IMessageBox's instance.
        /// </summary>
        /// <param name="text">The text of the display message</param>
        /// <param name="title">The text to display in the caption of final product</param>
        /// <param name="buttons">Display the buttons above the product</param>
        /// <param name="icon">Display icon of the finished product</param>
        /// <param name="timeout">Time limit for button operations</param>
        /// <returns>New IMessageBox instance</returns>
        public static IMessageBox CreateMessageBox(string text, string title, MessageBoxButtons buttons, MessageBoxIcon icon, int timeout)
        {
            // The returned box is not stored in msgbox, so Show's cleanup and CloseMessageBox
            // leave it alone and the caller must show and dispose it.
            return new IMessageBox(text, title, buttons, icon, timeout);
        }

        /// <summary>
        /// Update information
        /// </summary>
        /// <param name="box">Bo to update</param>
        /// <param name="text">The text of the display message</param>
        /// <param name="title">The text to display in the caption of final product</param>
        public static void Update(IMessageBox box, string text, string title)
        {
            // Only the text is replaced and the box repainted; the form size and message rectangle
            // stay as the constructor measured them.
            if (box != null)
            {
                box._title = title;
                box._message = text;
                box.Refresh();
            }
        }

        /// <summary>
        /// Close MessageBox form
        /// </summary>
        public static DialogResult CloseMessageBox()
        {
            // Closes and disposes the box started by Show. The return value is None whether or not
            // a box was open.
            if (msgbox != null)
            {
                msgbox.Close();
                msgbox.Dispose();
                msgbox = null;
            }
            return DialogResult.None;
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            // Stopping the timer first keeps an auto-answer from overriding the tapped button.
            if (timer.Enabled)
            {
                timer.Enabled = false;
                this.timer.Tick -= new EventHandler(this.timer_Tick);
            }
            // The left button gives the affirmative answer of the button set: OK, Yes, or Retry.
            if (_buttons == MessageBoxButtons.OK || _buttons == MessageBoxButtons.OKCancel)
                base.DialogResult = DialogResult.OK;
            else if (_buttons == MessageBoxButtons.YesNo || _buttons == MessageBoxButtons.YesNoCancel)
                base.DialogResult = DialogResult.Yes;
            else if (_buttons == MessageBoxButtons.RetryCancel)
                base.DialogResult = DialogResult.Retry;
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            if (timer.Enabled)
            {
                timer.Enabled = false;
                this.timer.Tick -= new EventHandler(this.timer_Tick);
            }
            // The right button gives Cancel for OKCancel and RetryCancel, and No for YesNo and
            // YesNoCancel; with OK it is hidden.
            if (_buttons == MessageBoxButtons.OKCancel)
                base.DialogResult = DialogResult.Cancel;
            else if (_buttons == MessageBoxButtons.YesNo || _buttons == MessageBoxButtons.YesNoCancel)
                base.DialogResult = DialogResult.No;
            else if (_buttons == MessageBoxButtons.RetryCancel)
                base.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Painting
        /// </summary>
        /// <param name="e">Drawing event parameter</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Everything is composed on an off-screen bitmap and copied to the screen in one
            // DrawImage, together with the empty background handler below.
            Bitmap tmbmp = new Bitmap(this.Width, this.Height);
            Graphics tmpG = Graphics.FromImage(tmbmp);
            tmpG.Clear(this.BackColor);

            // A 55-pixel title band, then a workspace inset 2 pixels on the left, right and
            // bottom; at the design size of 510 by 235 the workspace is 506 by 178 at (2, 55),
            // leaving a frame of BackColor around it.
            Rectangle TitleRectangle = new Rectangle(0, 0, Width, 55);
            Rectangle MsgWorkspaceRect = new Rectangle(2, 55, Width - 4, Height - 55 - 2);
            Brush workspaceBrush = new SolidBrush(Theme.MsgBoxWorkspaceBackClr);
            tmpG.FillRectangle(workspaceBrush, MsgWorkspaceRect);
            workspaceBrush.Dispose();

            StringFormat titleFormat = new StringFormat();
            if (!string.IsNullOrEmpty(_title))
            {
                titleFormat.Alignment = StringAlignment.Center;
                titleFormat.LineAlignment = StringAlignment.Center;
                Font titleFont = new Font("Lucida Sans Unicode", 18f, FontStyle.Bold);
                Brush titleBrush = new SolidBrush(ForeColor);
                tmpG.DrawString(_title, titleFont, titleBrush, TitleRectangle, titleFormat);
                titleBrush.Dispose(); titleFont.Dispose();
            }

            if (!string.IsNullOrEmpty(_message))
            {
                // The same StringFormat is reused for the message, switched to top-left alignment
                // and told not to clip.
                titleFormat.Alignment = StringAlignment.Near;
                titleFormat.LineAlignment = StringAlignment.Near;
                titleFormat.FormatFlags = StringFormatFlags.NoClip;
                Brush msgBrush = new SolidBrush(Theme.MsgBoxMsgClr);
                // The message rectangle and font here are the ones the constructor sized to fit
                // the text.
                tmpG.DrawString(_message, _messageFont, msgBrush, _messageRectangle, titleFormat);
                msgBrush.Dispose();
            }
            e.Graphics.DrawImage(tmbmp, 0, 0);
            tmpG.Dispose();
            tmbmp.Dispose();
        }

        /// <summary>
        /// OnPaintBackground override
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Dispose resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (disposing)
            {
                // The message font is made at runtime, not by the designer, so it is released
                // here.
                if (_messageFont != null)
                {
                    _messageFont.Dispose();
                    _messageFont = null;
                }
                _message = string.Empty;
                if (this.timer != null)
                {
                    this.timer.Dispose();
                    this.timer = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout for a 510 by 235 box: a 60-pixel icon at the left and two 150 by 50
        /// buttons along the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.picMsgIcon = new ucPictureBox();
            this.btnDone = new ucTextButton();
            this.btnCancel = new ucTextButton();
            this.SuspendLayout();
            // 
            // picMsgIcon
            // 
            this.picMsgIcon.Image = null;
            this.picMsgIcon.Location = new Point(15, 76);
            this.picMsgIcon.Name = "picMsgIcon";
            this.picMsgIcon.Size = new Size(60, 60);
            this.picMsgIcon.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picMsgIcon.TabIndex = 3;
            // 
            // btnDone
            // 
            this.btnDone.Font = new Font("Lucida Sans Unicode", 16f, FontStyle.Bold);
            this.btnDone.LocalizableTextKeyword = "ATC_Done";
            this.btnDone.Location = new Point(80, 172);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new Size(150, 50);
            this.btnDone.TabIndex = 2;
            this.btnDone.Text = "Done";
            this.btnDone.TransParent = false;
            this.btnDone.Tapped += new EventHandler(btnDone_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new Font("Lucida Sans Unicode", 16f, FontStyle.Bold);
            this.btnCancel.LocalizableTextKeyword = "ATC_Cancel";
            this.btnCancel.Location = new Point(280, 172);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(150, 50);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TransParent = false;
            this.btnCancel.Tapped += new EventHandler(btnCancel_Click);
            // 
            // IMessageBox
            // 
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(510, 235);
            this.Controls.Add(this.btnDone);
            this.Controls.Add(this.picMsgIcon);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "IMessageBox";
            this.Text = "IMessageBox";
            this.ResumeLayout(false);

        }

        private IMessageBox(string text, string title, MessageBoxButtons buttons, MessageBoxIcon icon, int timeout)
        {
            _title = "";
            _message = "";
            _buttons = MessageBoxButtons.OKCancel;
            this.timer = new System.Windows.Forms.Timer();
            this.callBackDelegate = null;
            // Message area to the right of the icon, which ends at 75; starting at 90 with a width
            // of 420 it reaches the 510-pixel form width.
            _messageRectangle = new Rectangle(90, 75, 420, 60);
            _messageFont = null;

            InitializeComponent();
            // Suspend layout
            this.SuspendLayout();
            // Set background color
            this.BackColor = Theme.MsgBoxBackClr;
            this.ForeColor = Theme.MsgBoxForeClr;
            this.picMsgIcon.ImageDrawingMode = ImageDrawingMode.Normal;
            this._title = title;
            this._message = text;
            // Bold 14-point version of the form's font; the loop below may replace it with a
            // smaller one.
            this._messageFont = new Font(this.Font.Name, 14f, FontStyle.Bold);
            //Measure message height
            if (!string.IsNullOrEmpty(_message))
            {
                // Measured within the rectangle's width, so the returned height includes line
                // wrapping.
                Size sizeMessage = Native.MeasureString(this.Handle, _message, _messageRectangle, _messageFont);
                if (sizeMessage.Height > _messageRectangle.Height)
                {

                    // If the text would be taller than the screen height minus 200, the font
                    // shrinks in half-point steps from 14 until it fits; if nothing fits, the last
                    // font tried, 0.5 points, is kept.
                    if (sizeMessage.Height > Screen.PrimaryScreen.Bounds.Height - 200)
                    {
                        for (float fontSize = _messageFont.Size; fontSize > 0; fontSize -= 0.5f)
                        {
                            Font tmpFont = new Font(this._messageFont.Name, fontSize, this._messageFont.Style);
                            this._messageFont.Dispose();
                            this._messageFont = tmpFont;
                            sizeMessage = Native.MeasureString(this.Handle, _message, this._messageRectangle, this._messageFont);
                            if (sizeMessage.Height <= Screen.PrimaryScreen.Bounds.Height - 200)
                            {
                                break;
                            }
                        }
                    }
                    
                    // The message area only grows: text that fits in the default 60 pixels keeps
                    // the designer height.
                    _messageRectangle.Height = sizeMessage.Height;

                    // Form height is the message top (75), the text height, 20 pixels of space,
                    // the button height (50) and a 10-pixel margin; a message 120 pixels tall
                    // gives 275.
                    this.Height = _messageRectangle.Top + _messageRectangle.Height + 20 + this.btnDone.Height + 10;
                }
            }
            // Centres the box on the primary screen after any change of height.
            this.Left = (Screen.PrimaryScreen.Bounds.Width - Width) / 2;
            this.Top = (Screen.PrimaryScreen.Bounds.Height - Height) / 2;
            // Puts both buttons 10 pixels above the bottom edge; at the default height that is 235
            // - 50 - 10 = 175.
            this.btnDone.Top = this.btnCancel.Top = Height - btnDone.Height - 10;
            this._buttons = buttons;
            // Button sets not matched below keep the designer's Done and Cancel keywords.
            if (buttons == MessageBoxButtons.OKCancel)
            {
                this.btnDone.LocalizableTextKeyword = "ATC_Ok";
                this.btnCancel.LocalizableTextKeyword = "ATC_Cancel";
            }
            else if (buttons == MessageBoxButtons.OK)
            {
                this.btnDone.LocalizableTextKeyword = "ATC_Done";
                this.btnCancel.Visible = false;
                // With a single button it is centred: (510 - 150) / 2 = 180.
                btnDone.Left = (Width - btnDone.Width) / 2;
            }
            else if (buttons == MessageBoxButtons.YesNo)
            {
                this.btnDone.LocalizableTextKeyword = "ATC_Yes";
                this.btnCancel.LocalizableTextKeyword = "ATC_No";
            }
            else if (buttons == MessageBoxButtons.RetryCancel)
            {
                this.btnDone.LocalizableTextKeyword = "ATC_Retry";
                this.btnCancel.LocalizableTextKeyword = "ATC_No";
            }
            else if (buttons == MessageBoxButtons.YesNoCancel)
            {
                this.btnDone.LocalizableTextKeyword = "ATC_Yes";
                this.btnCancel.LocalizableTextKeyword = "ATC_No";
            }

            // Any icon value not matched here, such as Information, gets the info image; None
            // hides the picture box.
            if (icon == MessageBoxIcon.Warning)
            {
                this.picMsgIcon.Image = Resources.ImagesManager.MessageWarning;
            }
            else if (icon == MessageBoxIcon.Question)
            {
                this.picMsgIcon.Image = Resources.ImagesManager.MessageQuestion;
            }
            else if (icon == MessageBoxIcon.Error)
            {
                this.picMsgIcon.Image = Resources.ImagesManager.MessageError;
            }
            else if (icon == MessageBoxIcon.None)
            {
                this.picMsgIcon.Visible = false;
            }
            else
            {
                this.picMsgIcon.Image = Resources.ImagesManager.MessageInfo;
            }
            // A positive timeout starts a single countdown; timer_Tick stops it on the first tick.
            if (timeout > 0)
            {
                this.timer.Interval = timeout;
                this.timer.Tick += new EventHandler(this.timer_Tick);
                this.timer.Enabled = true;
            }
            else
            {
                this.timer.Enabled = false;
            }
            // Resume layout
            this.ResumeLayout(false);
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Disabled and unhooked at once, so the tick acts only once.
            this.timer.Enabled = false;
            this.timer.Tick -= new EventHandler(this.timer_Tick);
            // The automatic answer is OK for OK, Cancel for OKCancel and YesNoCancel, and No for
            // YesNo.
            if (_buttons == MessageBoxButtons.OK)
            {
                base.DialogResult = DialogResult.OK;
            }
            else if (_buttons == MessageBoxButtons.OKCancel)
            {
                base.DialogResult = DialogResult.Cancel;
            }
            else if (_buttons == MessageBoxButtons.YesNo)
            {
                base.DialogResult = DialogResult.No;
            }
            else if (_buttons == MessageBoxButtons.YesNoCancel)
            {
                base.DialogResult = DialogResult.Cancel;
            }
        }

        #region Fields

        private string _title;
        private string _message;
        private MessageBoxButtons _buttons;
        private System.Windows.Forms.Timer timer;
        private IMessageBoxCallback callBackDelegate;
        private Rectangle _messageRectangle;
        private Font _messageFont;
        /// <summary>
        /// Shared by the Show overloads, BtnTapped and CloseMessageBox; a second Show while one is
        /// open replaces the value the first one later checks.
        /// </summary>
        private static IMessageBox msgbox = null;
        private System.ComponentModel.IContainer components;
        private ucPictureBox picMsgIcon;
        private ucTextButton btnDone;
        private ucTextButton btnCancel;
        #endregion
    }
}
