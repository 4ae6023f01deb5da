/*
 * Shows a modal, borderless wait box with a title band, a message and an optional Abort button
 * while work supplied by the caller runs on a thread-pool thread. The constructor measures the
 * message and, when it overflows its default area, grows the form and may shrink the font to fit
 * the primary screen; it then centres the form. The static Show methods start the callback and
 * block in ShowDialog. The box closes when the callback's result is set as DialogResult on the UI
 * thread, or when Abort sets Cancel. Painting goes through an off-screen bitmap.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.OS;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.UI.Components
{
	public partial class IWaitingMessageBox : ucForm
	{
		/// <summary>
		/// The callback receives the box itself, so the work can poll CancellationPending.
		/// </summary>
		public delegate DialogResult BackgroundCallback(IWaitingMessageBox messageBox);

		string _title = string.Empty;
		string _message = string.Empty;
		/// <summary>
		/// The message area starts below the 55 px title band and to the right of the 60 px
		/// animation at x=30. Only its height changes later.
		/// </summary>
		Rectangle _messageRectangle = new Rectangle(105, 70, 405, 60);
		Font _messageFont = null;

		public IWaitingMessageBox(string text, string title, bool abortEnable)
		{
			InitializeComponent();
			SuspendLayout();

			this.BackColor = ThemesManager.Theme.WaitingMsgBoxWorkspaceBackClr;
			this.ForeColor = ThemesManager.Theme.WaitingMsgBoxForeClr;

			_title = title;
			_message = text;
			this.btnAbort.Visible = abortEnable;
			_messageFont = new Font(this.Font.Name, 14, FontStyle.Bold);
			if(!string.IsNullOrEmpty(_message))
			{
				Size size = Native.MeasureString(this.Handle, _message, _messageRectangle, _messageFont);
				if(size.Height > _messageRectangle.Height)
				{
					if(size.Height > Screen.PrimaryScreen.Bounds.Height - 200)
					{
						// Steps down in 0.5-point sizes, disposing each replaced font, until the
						// measured height fits within the screen height minus 200. If no size
						// fits, the smallest font tried is kept.
						for(float fontSize = _messageFont.Size; fontSize > 0; fontSize -= 0.5F)
						{
							Font newFont = new Font(_messageFont.Name, fontSize, _messageFont.Style);
							_messageFont.Dispose();
							_messageFont = newFont;

							size = Native.MeasureString(this.Handle, _message, _messageRectangle, _messageFont);
							if(size.Height <= Screen.PrimaryScreen.Bounds.Height - 200) break;
						}
					}
					_messageRectangle.Height = size.Height;
					// For example, a 90 px message gives 70 + 90 + 20 + 55 + 10 = 245 px, which
					// leaves room for the button below the text.
					this.Height = _messageRectangle.Top + _messageRectangle.Height + 20 + btnAbort.Height + 10;
				}
			}
			this.Left = (Screen.PrimaryScreen.Bounds.Width - this.Width) / 2;
			this.Top = (Screen.PrimaryScreen.Bounds.Height - this.Height) / 2;
			// The Abort button is pinned 10 px above the bottom edge, whether or not the height
			// changed.
			this.btnAbort.Top = this.Height - btnAbort.Height - 10;

			ResumeLayout(false);
		}

		bool cancellationPending = false;
		public bool CancellationPending
		{
			get { return cancellationPending; }
			private set { cancellationPending = true; }
		}

		private void btnAbort_Click(object sender, EventArgs e)
		{
			CancellationPending = true;
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// This overload always shows the Abort button; the one below lets the caller hide it.
		/// </summary>
		public static DialogResult Show(string text, string caption, BackgroundCallback callback)
		{
			IWaitingMessageBox msgbox = new IWaitingMessageBox(text, caption, true);
			if(callback != null)
				System.Threading.ThreadPool.QueueUserWorkItem((state) =>
				{
					DialogResult res = callback(msgbox);
					// Setting DialogResult closes the modal form, and that must happen on the UI
					// thread, so the result is marshaled there.
					UIHelper.UIThreadSafe(msgbox, delegate()
					{
						msgbox.DialogResult = res;
					});
				});
			DialogResult dialogResult = msgbox.ShowDialog();
			msgbox.Dispose();

			return dialogResult;
		}

		public static DialogResult Show(string text, string caption, bool abortEnable, BackgroundCallback callback)
		{
			IWaitingMessageBox msgbox = new IWaitingMessageBox(text, caption, abortEnable);
			if(callback != null)
				System.Threading.ThreadPool.QueueUserWorkItem((state) =>
				{
					DialogResult res = callback(msgbox);
					UIHelper.UIThreadSafe(msgbox, delegate()
					{
						msgbox.DialogResult = res;
					});
				});
			DialogResult dialogResult = msgbox.ShowDialog();
			msgbox.Dispose();

			return dialogResult;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The form is drawn into a bitmap and copied in one call. With the empty
			// OnPaintBackground, the background is not erased separately before each paint.
			Bitmap buffer = new Bitmap(this.Width, this.Height);
			Graphics workspaceGraphics = Graphics.FromImage(buffer);

			workspaceGraphics.Clear(ThemesManager.Theme.WaitingMsgBoxBackClr);

			Rectangle titleRect = new Rectangle(0, 0, this.Width, 55);
			// Leaves a 2 px frame at the sides and bottom in the outer clear colour.
			Rectangle workspaceRect = new Rectangle(2, 55, this.Width - 4, this.Height - 55 - 2);
			Brush workspaceBrush = new SolidBrush(ThemesManager.Theme.WaitingMsgBoxWorkspaceBackClr);
			workspaceGraphics.FillRectangle(workspaceBrush, workspaceRect);
			workspaceBrush.Dispose();

			StringFormat sf = new StringFormat();

			if(!string.IsNullOrEmpty(_title))
			{
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				Font titleFont = new Font("Lucida Sans Unicode", 18, FontStyle.Bold);
				Brush titleBrush = new SolidBrush(this.ForeColor);
				workspaceGraphics.DrawString(_title, titleFont, titleBrush, titleRect, sf);
				titleFont.Dispose();
				titleBrush.Dispose();
			}
			if(!string.IsNullOrEmpty(_message))
			{
				sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Near;
				// NoClip lets text that still exceeds the measured area draw past it instead of
				// being cut off.
				sf.FormatFlags = StringFormatFlags.NoClip;
				Brush messageBrush = new SolidBrush(ThemesManager.Theme.WaitingMsgBoxMsgClr);
				workspaceGraphics.DrawString(_message, _messageFont, messageBrush, _messageRectangle, sf);
				messageBrush.Dispose();
			}
			e.Graphics.DrawImage(buffer, 0, 0);
			workspaceGraphics.Dispose();
			buffer.Dispose();
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{

		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			if(disposing)
			{
				if(_messageFont != null)
				{
					_messageFont.Dispose();
					_messageFont = null;
				}
			}
			base.Dispose(disposing);
		}
	}
}
