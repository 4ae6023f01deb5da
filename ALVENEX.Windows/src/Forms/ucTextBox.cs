/*
 * A touch-oriented text box that draws itself into an off-screen bitmap and places the system
 * caret through SelreFen.OS.Native calls. Key input arrives as strings through InputChar, which
 * branches on BoxStyle and Style and then calls InsertText, ClearText, BackspaceText,
 * IndexInsertText or IndexBackspaceText. Those editing methods, the InputIndex setter and the
 * constructor all pass their work to ReDrawCaret. ReDrawCaret removes the caret, runs the change,
 * creates the caret again at the measured position and repaints. The shared state is inputIndex,
 * which is the index of the character just left of the caret (-1 puts the caret before the first
 * character), together with the selection and error flags that OnPaint reads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SelreFen.OS;

namespace ALVENEX.Windows.Forms
{
	public class ucTextBox : ucBaseControl
	{
		private bool passwordVisible;
		public bool PasswordVisible
		{
			get
			{
				return passwordVisible;
			}
			set
			{
				passwordVisible = value;
			}
		}

		/// <summary>
		/// The WinForms designer writes PasswordVisible into generated code only when this returns
		/// true, which here means it differs from its default of false. The other ShouldSerialize
		/// methods below follow the same rule.
		/// </summary>
		private bool ShouldSerializePasswordVisible()
		{
			return passwordVisible != false;
		}

		/// <summary>
		/// 初始化 <see cref="ALVENEX.Windows.Forms.ucTextBox"/> 的新实例。
		/// </summary>
		public ucTextBox()
		{
			// The colors are read from the current theme once, when the control is built.
			BackColor = ALVENEX.Resources.ThemesManager.Theme.TextBoxBackClr;
			ForeColor = ALVENEX.Resources.ThemesManager.Theme.TextBoxForeClr;
			Font = new System.Drawing.Font("Bitstream Vera Sans Mono", 27, FontStyle.Regular);
			// An empty delegate still goes through the full caret reset and Refresh, so the caret
			// and the box are set up once.
			ReDrawCaret(delegate { });
			// Tapped follows Click. OnClick skips base.OnClick while the box is Locked, so a
			// locked box raises neither Click nor Tapped.
			Click += delegate(object sender, EventArgs e)
			{
				if (Tapped != null)
				{
					Tapped(this, e);
				}
			};
		}

		/// <summary>
		/// Raised after each click the box lets through.
		/// </summary>
		public event EventHandler Tapped;

		/// <summary>
		/// Only the Text setter invokes this backing delegate. Edits made through TextNotRefresh do
		/// not notify subscribers.
		/// </summary>
		private EventHandler textChangedHandler;
		/// <summary>
		///  引发 <see cref="Text"/> 更改事件。
		/// </summary>
		public event EventHandler TextChanged
		{
			add
			{
				textChangedHandler += value;
			}
			remove
			{
				textChangedHandler -= value;
			}
		}

		/// <summary>
		/// While this is set, OnPaint uses the theme's error text color. Any assignment through
		/// Text or TextNotRefresh clears it.
		/// </summary>
		private bool error;

		/// <summary>
		/// 指示允许最多输入长度。<see cref="System.Int32"/>
		/// </summary>
		private int maxLength = 20;// default: 20
		/// <summary>
		/// 指示允许最多输入长度。<see cref="System.Int32"/>
		/// </summary>
		public int MaxLength
		{
			get
			{
				return maxLength;
			}
			set
			{
				maxLength = value;
			}
		}

		private bool ShouldSerializeMaxLength()
		{
			return maxLength != 20;
		}

		/// <summary>
		/// 光标闪烁
		/// </summary>
		private bool _isShowCaret = true;
		/// <summary>
		/// 光标闪烁
		/// </summary>
		public bool IsShowCaret
		{
			get
			{
				return _isShowCaret;
			}
			set
			{
				_isShowCaret = value;
				Refresh();
			}
		}

		private bool ShouldSerializeIsShowCaret()
		{
			return _isShowCaret != true;
		}

		/// <summary>
		/// 文本值
		/// </summary>
		public override string Text
		{
			get
			{
				// A null base text becomes empty, so callers can always use Length and Insert on
				// Text.
				if (base.Text == null)
				{
					base.Text = string.Empty;
				}
				return base.Text;
			}
			set
			{
				DrawCaretDelegate de = null;
				if (base.Text != value)
				{
					// oldIndex is the caret clamped to the old text. After the assignment, the
					// InputIndex getter clamps it again against the new text. For example, going
					// from "12345" with the caret at 4 to "12" gives 1, which differs from 4, so
					// the caret is moved to the end. Going from "12" with the caret at 1 to
					// "12345" keeps 1, so the caret stays where it was.
					var oldIndex = InputIndex;

					isTextSelected = false;
					error = false;
					base.Text = value;

					if (oldIndex != InputIndex)
					{
						if (de == null)
						{
							de = () =>
							{
								// Assigning Text.Length lands in the setter's overflow branch,
								// which stores Text.Length - 1, the index of the last character.
								// Empty text gives -1.
								InputIndex = base.Text.Length > 0 ? base.Text.Length : -1;
							};
						}
						ReDrawCaret(de);
					}

					// The event fires only when the value really changed, because the whole block
					// is guarded by the inequality check.
					if (textChangedHandler != null)
					{
						textChangedHandler(this, EventArgs.Empty);
					}
				}
			}
		}

		private bool ShouldSerializeText()
		{
			return !string.IsNullOrEmpty(Text);
		}

		/// <summary>
		/// 内部使用：文本值（不刷新）
		/// </summary>
		internal string TextNotRefresh
		{
			get
			{
				return base.Text;
			}
			set
			{
				isTextSelected = false;
				error = false;
				text = value;
			}
		}

		/// <summary>
		/// 设置错误效果
		/// </summary>
		public void SetError()
		{
			error = true;
			Refresh();
		}

		/// <summary>
		/// 取消错误效果
		/// </summary>
		public void ClearError()
		{
			error = false;
			Refresh();
		}

		/// <summary>
		/// Selection covers the whole text, never a range. Double tap toggles it, and the next
		/// typed character (other than a line break or an arrow command) clears the text first.
		/// </summary>
		private bool isTextSelected;
		/// <summary>
		/// 文本被选中
		/// </summary>
		public virtual bool TextSelected
		{
			get
			{
				return isTextSelected;
			}
			set
			{
				isTextSelected = value;
				Refresh();
			}
		}

		private bool ShouldSerializeTextSelected()
		{
			return isTextSelected != false;
		}

		/// <summary>
		/// When this is true, GetMultiText wraps the text for painting, caret placement and hit
		/// testing.
		/// </summary>
		private bool multiLine;
		/// <summary>
		/// 允许多行显示
		/// </summary>
		public bool MultiLine
		{
			get
			{
				return multiLine;
			}
			set
			{
				multiLine = value;
			}
		}

		private bool ShouldSerializeMultiLine()
		{
			return multiLine != false;
		}

		/// <summary>
		/// OnGotFocus and OnLostFocus keep this in step. It picks the border color and allows the
		/// caret to be drawn.
		/// </summary>
		private bool focused;
		/// <summary>
		/// 指示控件当前是否具有焦点。
		/// </summary>
		public bool Focused
		{
			get
			{
				return focused;
			}
			set
			{
				if (focused != value)
				{
					focused = value;
					Refresh();
				}
			}
		}

		/// <summary>
		/// Password masks the text when painting and limits numeric input to digits and commands.
		/// With IPAddress, InputChar ignores numeric input.
		/// </summary>
		private TextStyle textStyle;
		/// <summary>
		/// 显示样式
		/// </summary>
		public TextStyle Style
		{
			get
			{
				return textStyle;
			}
			set
			{
				textStyle = value;
				Refresh();
			}
		}

		private bool ShouldSerializeStyle()
		{
			return textStyle != TextStyle.Double;
		}

		/// <summary>
		/// This chooses the InputChar branch. KeypadBox inserts any string, and NumericBox runs the
		/// number-entry rules.
		/// </summary>
		private BoxStyle boxStyle;
		/// <summary>
		/// 键盘类型
		/// </summary>
		public BoxStyle BoxStyle
		{
			get
			{
				return boxStyle;
			}
			set
			{
				if (boxStyle != value)
				{
					boxStyle = value;
					Refresh();
				}
			}
		}

		private bool ShouldSerializeBoxStyle()
		{
			return boxStyle != ALVENEX.Windows.Forms.BoxStyle.NumericBox;
		}

		/// <summary>
		/// The caret's x position is the measured width of the text up to and including the
		/// character at InputIndex. With InputIndex at -1 that prefix is empty, so the caret sits
		/// at the left margin.
		/// </summary>
		private void DrawCaret(Graphics gImage, string p, Font font)
		{
			if (IsShowCaret && Focused)
			{
				string s = p.Substring(0, InputIndex + 1);
				if (!MultiLine)
				{
					SizeF ssf = gImage.MeasureString(text, font);
					int width = (int)ssf.Width;
					// This scroll offset matches the one OnPaint uses when the text is wider than
					// the inner width (Width - 12). For example, a text 300 wide in a box 200 wide
					// gives xls = 301 - 200 + 12 = 113. A prefix measuring 250 then puts the caret
					// at 250 - 113 + 6 = 143.
					int xls = width + 1 > Width - 12 ? width + 1 - Width + 12 : 0;
					var sf = gImage.MeasureString(s, font);
					SelreFen.OS.Native.CreateCaret(Handle, 0, 1, (int)caretHeght);
					SelreFen.OS.Native.SetCaretPos((int)(sf.Width - xls + textHead), textTop);
					SelreFen.OS.Native.ShowCaret(Handle);
				}
				else
				{
					var sf = gImage.MeasureString(s, font);
					// The prefix is wrapped the same way as the painted text. The caret goes to
					// the end of the last wrapped line, and its y is the line height times the
					// number of lines above.
					string multiText = GetMultiText(gImage, s, Font, Width);
					string[] lines = multiText.Split('\n');
					var w = gImage.MeasureString(lines[lines.Length - 1], font);
					float x = w.Width + textHead;
					float y = gImage.MeasureString(lines[0], font).Height * (lines.Length - 1) + textTop;

					SelreFen.OS.Native.CreateCaret(Handle, 0, 1, (int)caretHeght);
					SelreFen.OS.Native.SetCaretPos((int)x, (int)y);
					SelreFen.OS.Native.ShowCaret(Handle);
				}
			}
		}

		/// <summary>
		/// 输入索引：（-1 ~ Text.Lenght - 1或 -2）
		/// </summary>
		private int inputIndex = -2;
		/// <summary>
		/// 输入索引：（-1 ~ Text.Lenght - 1或 -2）
		/// </summary>
		public int InputIndex
		{
			get
			{
				// For example, with Text "abc" and inputIndex -2 or 7, the getter stores and
				// returns 2, so the caret moves after the last character.
				if ((inputIndex < -1) || (inputIndex > Text.Length - 1))
				{
					inputIndex = Text.Length - 1;
				}
				return inputIndex;
			}
			set
			{
				// Values below -1 become -1, and values at or past the length become Text.Length -
				// 1. The new value is stored inside ReDrawCaret, so the caret is rebuilt at its
				// new place.
				int newIndex = inputIndex;
				if (value >= -1 && value < Text.Length)
				{
					newIndex = value;
				}
				else if (value < -1)
				{
					newIndex = -1;
				}
				else
				{
					newIndex = Text.Length - 1;
				}

				ReDrawCaret(() =>
				{
					inputIndex = newIndex;
				});
			}
		}

		/// <summary>
		/// These static colors are read once, when the type is first used.
		/// </summary>
		private static Color BorderColor = ALVENEX.Resources.ThemesManager.Theme.TextBoxBorderClr;

		private static Color FocusedBorderColor = ALVENEX.Resources.ThemesManager.Theme.TextBoxActivedBorderColor;

		private static Color SelectedBackColor = ALVENEX.Resources.ThemesManager.Theme.TextBoxActivedBackClr;

		private static Color SelectedForeColor = ALVENEX.Resources.ThemesManager.Theme.TextBoxActivedForeClr;

		/// <summary>
		/// These are the left and top text insets in pixels, shared by painting, caret placement
		/// and click hit testing.
		/// </summary>
		private const int textHead = 6;
		private const int textTop = 6;

		/// <summary>
		/// 获取或设置控件要应用的字体。
		/// </summary>
		public override Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				// The caret height is measured from the new font before it is applied. The
				// constructor sets Font, so caretHeght has a real value from then on.
				Graphics graphics = this.CreateGraphics();
				caretHeght = graphics.MeasureString("A", value).Height;//获取默认的文本
				base.Font = value;
				graphics.Dispose();
			}
		}

		private float caretHeght = 0.0f;

		/// <summary>
		/// 引发 MouseDown 事件。
		/// </summary>
		/// <param name="e">一个 MouseEventArgs，其中包含事件数据。</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A press clears the selection, takes focus and moves the caret to the character under
			// the pointer. The flag makes OnMouseUp act only after a press that this box accepted.
			if (Enabled && !Locked)
			{
				if (TextSelected)
				{
					TextSelected = false;
				}
				Focus();

				_isMouseDowm = true;
				InputIndex = GetSelectedIndexFromPointX(e.X, e.Y);
				base.OnMouseDown(e);
			}
		}

		private bool _isMouseDowm = false;
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (Enabled && !Locked && _isMouseDowm)
			{
				_isMouseDowm = false;
				InputIndex = GetSelectedIndexFromPointX(e.X, e.Y);
				base.OnMouseUp(e);
			}
		}

		/// <summary>
		/// 引发 Click 事件。
		/// </summary>
		/// <param name="e">一个 EventArgs，其中包含事件数据。</param>
		protected override void OnClick(EventArgs e)
		{
			if (!Locked)
			{
				Utils.TouchingSound();
				base.OnClick(e);
			}
		}

		/// <summary>
		/// Each double tap flips whole-text selection on or off.
		/// </summary>
		protected override void OnDoubleTap(GestureEventArgs e)
		{
			TextSelected = !TextSelected;
		}

		/// <summary>
		/// 根据位置计算光标点击的索引
		/// </summary>
		private int GetSelectedIndexFromPointX(int x, int y)
		{
			int px = x - textHead;
			var g = CreateGraphics();

			if (!MultiLine)
			{
				var index = CalculateSingleLineMinIndex(g, px, Text, Font);
				g.Dispose();

				return index;
			}
			else
			{
				//对可输入的起始行和结束行进行判断
				float singleHeight = g.MeasureString("a", Font).Height;
				string multiText = GetMultiText(g, Text, Font, Width);
				string[] lines = multiText.Split('\n');

				// A point below the last line returns the last index, and a point above the top
				// inset returns 0.
				if (y > lines.Length * singleHeight + textTop)
				{
					g.Dispose();
					return Text.Length - 1;
				}
				else if (y < textTop)
				{
					g.Dispose();
					return 0;
				}

				int result = 0;
				if (lines.Length > 1)
				{
					//计算出被点击的行
					int lineIndex = 0, index = 0;
					// Lengths of the lines above the clicked band are added up, and then the index
					// within that line is added. For example, with lines "abcd" and "ef", a height
					// of 20 and y = 35, row 0 adds 4 and row 1 matches, so the result is 4 plus
					// the index in "ef".
					for (int i = 0; i <= lines.Length; i++)
					{
						if (y >= i * singleHeight + textTop && y <= (i + 1) * singleHeight + textTop)
						{
							lineIndex = i;
							break;
						}
						else if (y > i * singleHeight + textTop)
						{
							index += lines[i].Length;
						}
					}
					var minIdex = CalculateSingleLineMinIndex(g, px, lines[lineIndex], Font);
					result = index + minIdex;
				}
				else
				{
					result = CalculateSingleLineMinIndex(g, px, Text, Font);
				}
				g.Dispose();
				return result;
			}
		}

		/// <summary>
		/// 计算单行文本中字符串最接近的索引
		/// </summary>
		/// <param name="xInText">在文本框中点击的x坐标</param>
		/// <param name="text">文本</param>
		/// <param name="font">字体</param>
		/// <returns>文本索引，0开始</returns>
		private int CalculateSingleLineMinIndex(Graphics g, float xInText, string text, Font font)
		{
			if (xInText <= 0)
			{
				return 0;
			}

			SizeF ssf = g.MeasureString(text, font);
			int width = (int)ssf.Width;
			// This is the same overflow offset that OnPaint and DrawCaret apply, so hit testing
			// matches what is shown on screen.
			int xls = width + 1 > Width - (textHead * 2) ? width + 1 - Width + (textHead * 2) : 0;
			if (xInText >= g.MeasureString(text, font).Width)
			{
				return text.Length - 1;
			}
			int result = -1;
			for (int i = 0; i < text.Length; i++)
			{
				float widths = (g.MeasureString(text.Substring(0, i + 1), font).Width) - xls;
				if (widths - xInText > 0)
				{
					result = i;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// A double click is sent through OnClick, so the second click also plays the touch sound
		/// and raises Click and Tapped.
		/// </summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			OnClick(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			#region draw
			// Everything is drawn into a bitmap first and then copied in one DrawImage call.
			// OnPaintBackground does nothing because Clear paints the whole surface here.
			Bitmap bitmap = new Bitmap(Width, Height);
			Graphics gImage = Graphics.FromImage(bitmap);
			Region region = new Region(ClientRectangle);
			gImage.Clip = region;
			Color fore = ForeColor;
			Color borderclr = Color.Empty;
			if (Focused)
			{
				borderclr = FocusedBorderColor;
			}
			else
			{
				borderclr = BorderColor;
			}

			gImage.Clear(BackColor);
			Pen pen = new Pen(borderclr);
			gImage.DrawRectangle(pen, new Rectangle(0, 0, Width - 1, Height - 1));
			pen.Dispose();
			if (Text.Length > 0)
			{
				SizeF ssf = gImage.MeasureString(Text, Font);
				if (isTextSelected)
				{
					Brush brush = new SolidBrush(SelectedBackColor);
					gImage.FillRectangle(brush, textHead - 2, 1, (int)ssf.Width + textHead - 2, Height - 2);
					brush.Dispose();
					fore = SelectedForeColor;
				}

				// The error color is checked after the selection color, so it wins when both
				// apply.
				if (error)
				{
					fore = ALVENEX.Resources.ThemesManager.Theme.ErrorTextClr;
				}

				if (Style == TextStyle.Password)
				{
					string password = Text;
					if (!PasswordVisible)
					{
						// Unless PasswordVisible is set, the password is masked with one asterisk
						// per character.
						password = new string('*', Text.Length);
					}

					if (multiLine)
					{
						ssf = gImage.MeasureString(password, Font);//测量文本长度
						password = GetMultiText(gImage, password, Font, Width);
					}
					gImage.DrawString(password, Font, new SolidBrush(fore), textHead, textTop);
				}
				else
				{
					Font drawFont = Font;
					bool drawFontDispose = false;
					string text = Text;

					Brush txtBrush = new SolidBrush(fore);

					if (multiLine)
					{
						text = GetMultiText(gImage, Text, Font, Width);
						gImage.DrawString(text, drawFont, txtBrush, textHead, textTop);
					}
					else
					{
						// The text is drawn into a bitmap sized to fit it. When the text is wider
						// than the inner width, the source rectangle starts at the overflow, so
						// the rightmost part stays visible. For example, an image 301 wide in a
						// box 200 wide gives a source x of 113.
						Bitmap image = new Bitmap((int)ssf.Width + 1, Height - 2);
						Graphics graphics = Graphics.FromImage(image);
						if (isTextSelected)
						{
							graphics.Clear(SelectedBackColor);
						}
						else
						{
							graphics.Clear(BackColor);
						}
						graphics.DrawString(text, drawFont, txtBrush, 0, textTop - 1);
						gImage.DrawImage(image, textHead, 1, new Rectangle((image.Width > Width - (textHead * 2)) ? image.Width - Width + (textHead * 2) : 0, 0, Width, Height), GraphicsUnit.Pixel);
						graphics.Dispose();
						image.Dispose();
					}
					txtBrush.Dispose();

					if (drawFontDispose)
					{
						drawFont.Dispose();
						drawFont = null;
					}
				}
			}

			e.Graphics.DrawImage(bitmap, 0, 0);
			gImage.Dispose();
			bitmap.Dispose();
			region.Dispose();
			#endregion
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			// A resize changes wrapping and scrolling, so the caret is put back at the last
			// character.
			ReDrawCaret(() =>
			{
				InputIndex = Text.Length > 0 ? Text.Length : -1;
			});
		}

		/// <summary>
		/// This wraps greedily, one character at a time. While the rest of the text is wider than
		/// width - 12, it cuts at the longest prefix that fits and inserts '\n'. For example, with
		/// room for 5 characters, "abcdefgh" becomes "abcde\nfgh".
		/// </summary>
		private static string GetMultiText(Graphics gImage, string txtValue, Font font, float width)
		{
			string newTxtValue = txtValue;
			float new_width = width - (textHead * 2);

			string str_message = txtValue;

			List<string> list_msg = new List<string>();
			while (str_message.Length > 0 && gImage.MeasureString(str_message, font).Width > new_width)
			{
				int lenght = 0;
				for (int i = 0; i < str_message.Length; i++)
				{
					SizeF ssf = gImage.MeasureString(str_message.Substring(0, i + 1), font);
					if (ssf.Width > new_width)
					{
						// Math.Max keeps at least one character per line, so the loop keeps moving
						// even when a single character is wider than the box.
						lenght = Math.Max(i - 1, 0);
						break;
					}
				}
				list_msg.Add(str_message.Substring(0, lenght + 1));
				str_message = str_message.Remove(0, lenght + 1);
			}
			if (list_msg.Count > 0)
			{
				newTxtValue = string.Empty;
				foreach (string item in list_msg)
				{
					newTxtValue += item + '\n';
				}
				newTxtValue += str_message;
			}
			else
			{
				newTxtValue = str_message;
			}
			return newTxtValue;
		}

		/// <summary>
		/// 绘制背景样式
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnGotFocus(EventArgs e)
		{
			Focused = true;
			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			Focused = false;
			base.OnLostFocus(e);
		}

		#region 辅助代码
		/// <summary>
		/// An "E" marks scientific notation, which the "Exp" command adds.
		/// </summary>
		private bool isExponent
		{
			get
			{
				return Text.Contains("E");
			}
		}
		#endregion

		#region 函数
		public delegate void DrawCaretDelegate();

		/// <summary>
		/// value holds key text. That is either characters to insert or a command word such as
		/// "Clear", "Back", "Left", "Right", ".", "+/-" or "Exp". A line break never clears
		/// selected text.
		/// </summary>
		public void InputChar(string value)
		{
			if (BoxStyle == BoxStyle.KeypadBox)
			{
				// Character code 8 is backspace. It clears selected text, and otherwise removes
				// the character left of the caret.
				if (value.Length == 1 && ((int)value[0]) == 8)//退格键
				{
					if (TextSelected)
					{
						ClearText();
						return;
					}

					BackspaceText();
				}
				else
				{
					if (TextSelected && (value != "\r" && value != "\n" && value != "\r\n" && value != "\n\r"))
					{
						ClearText();
					}
					if ((Text.Length + value.Length) <= MaxLength)
					{
						InsertText(value);
					}
					else
					{
						Utils.PromptSound();
					}
				}
			}
			else if (this.BoxStyle == BoxStyle.NumericBox)
			{
				#region
				#region 输入ip地址
				if (Style == TextStyle.IPAddress)
				{
					return;
				}
				#endregion

				#region 输入密码
				else if (Style == TextStyle.Password)
				{
					if (TextSelected && (value != "\r" && value != "\n" && value != "\r\n" && value != "\n\r"))
					{
						ClearText();
					}

					#region 输入常规的数字
					// IsMatch succeeds when value contains a digit anywhere. In that case the
					// whole value is inserted.
					Regex reg = new Regex(@"\d");
					if (reg.IsMatch(value))
					{
						if (Text.Length < MaxLength)
						{
							InsertText(value);
						}
					}
					#endregion

					#region 输入快捷符号指代的值
					else
					{
						if (string.Equals(value, "Clear", StringComparison.OrdinalIgnoreCase))
						{
							ClearText();
						}
						else if (string.Equals(value, "Back", StringComparison.OrdinalIgnoreCase))
						{
							if (Text.Length > 0)
							{
								BackspaceText();
							}
						}
						else if (string.Equals(value, "Left", StringComparison.OrdinalIgnoreCase))
						{
							ReDrawCaret(() =>
							{
								InputIndex = InputIndex - 1;
							});
						}
						else if (string.Equals(value, "Right", StringComparison.OrdinalIgnoreCase))
						{
							ReDrawCaret(() =>
							{
								InputIndex = InputIndex + 1;
							});
						}
					}
					#endregion
				}
				#endregion

				#region 一般的数字内容
				else
				{
					#region 变成此处已经被选中 且输入键不是 换行符 和  左右方向键 （单字符）
					if (TextSelected && (value != "\r" && value != "\n" && value != "\r\n" && value != "\n\r") &&

							 #region 且输入键不是左右方向键
						!(string.Equals(value, "Left", StringComparison.OrdinalIgnoreCase) || string.Equals(value, "Right", StringComparison.OrdinalIgnoreCase))
							 #endregion

						)
					{
						ClearText();
					}
					#endregion

					#region 输入常规的数字
					Regex reg = new Regex(@"\d");
					if (reg.IsMatch(value))
					{
						// A lone "0" is replaced by the next digit. A digit typed before a leading
						// '-' is refused with the prompt sound.
						if (Text == "0")
						{
							ClearText();
						}
						#region 变为负数且输入点位处于起始处（从左到右）
						if ((Text.Length > 0 && Text[0] == '-') && InputIndex == -1)
						{
							Utils.PromptSound();
						}
						#endregion
						else if (Text.Length < MaxLength)
						{
							InsertText(value);
						}
					}
					#endregion

					#region 输入快捷符号指代的值
					else
					{
						if (string.Equals(value, "Clear", StringComparison.OrdinalIgnoreCase))
						{
							ClearText();
						}
						else if (string.Equals(value, "Back", StringComparison.OrdinalIgnoreCase))
						{
							if (Text.Length > 0)
							{
								BackspaceText();
							}
						}
						else if (string.Equals(value, "."))//.符号
						{
							// Only one decimal point is allowed. A point is also refused when the
							// caret is at or past the 'E'.
							if (Text.IndexOf('.') == -1)
							{
								if (isExponent && InputIndex >= Text.IndexOf('E'))
								{
									return;
								}
								InsertText(".");
							}
						}
						else if (string.Equals(value, "+/-", StringComparison.OrdinalIgnoreCase))// -符号
						{
							#region 非科学计算格式
							// Without an exponent, "+/-" adds or removes a leading '-'. Empty text
							// or "0" becomes just "-".
							if (!isExponent)
							{
								#region 已有数据输入
								if (Text.Length > 0)
								{
									#region 数值 = 0
									if (Text == "0")
									{
										ClearText();
										InsertText("-");
									}
									#endregion
									#region 数值 < 0
									else if (Text[0] == '-')
									{
										IndexBackspaceText(0);
									}
									#endregion
									#region 数值 > 0
									else
									{
										IndexInsertText("-", 0);
									}
									#endregion
								}
								#endregion
								#region 未有数据输入
								else
								{
									ClearText();
									InsertText("-");
								}
								#endregion
							}
							#endregion
							#region 是科学计算格式
							else
							{
								#region 光标录于指数部分
								// When the 'E' lies after the caret, the sign of the number in
								// front of it is toggled.
								if (Text.IndexOf('E') > InputIndex)
								{
									if (Text[0] == '-')
									{
										IndexBackspaceText(0);
									}
									else
									{
										IndexInsertText("-", 0);
									}
								}
								#endregion
								#region 其他情况
								else
								{
									// Otherwise the sign after 'E' is flipped, or inserted if
									// there is none. The text is rebuilt through ClearText and
									// InsertText, and then the caret is restored. For example,
									// "1.5E+3" becomes "1.5E-3".
									string[] values = Text.Split('E');
									if (values[1].Length == 0)
									{
										InsertText("-");
									}
									else if (values[1][0] == '-')
									{
										var oldIndex = InputIndex;
										ClearText();
										ReDrawCaret(() =>
										{
											string str = values[0] + 'E' + values[1].Replace('-', '+');
											InsertText(str);
											InputIndex = oldIndex;
										});
									}
									else if (values[1][0] == '+')
									{
										var oldIndex = InputIndex;
										ClearText();
										ReDrawCaret(() =>
										{
											string str = values[0] + 'E' + values[1].Replace('+', '-');
											InsertText(str);
											InputIndex = oldIndex;
										});
									}
									else
									{
										var oldIndex = InputIndex;
										ClearText();
										ReDrawCaret(() =>
										{
											string str = values[0] + "E-" + values[1];
											InsertText(str);
											InputIndex = oldIndex;
										});
									}
								}
								#endregion
							}
							#endregion
						}

						#region 左右移动
						else if (string.Equals(value, "Left", StringComparison.OrdinalIgnoreCase))
						{
							TextSelected = false;
							ReDrawCaret(() =>
							{
								InputIndex = InputIndex - 1;
							});
						}
						else if (string.Equals(value, "Right", StringComparison.OrdinalIgnoreCase))
						{
							TextSelected = false;
							ReDrawCaret(() =>
							{
								InputIndex = InputIndex + 1;
							});
						}
						#endregion

						#region 转换为科学计数格式（用户需帮助）
						else if (string.Equals(value, "Exp", StringComparison.OrdinalIgnoreCase) && !isExponent)
						{
							// For example, "12" with the caret at the end becomes "12.E+".
							if (Text.IndexOf('.') == -1)
							{
								InsertText(".");
							}
							InsertText("E+");
						}
						#endregion
					}
					#endregion
				}
				#endregion
				#endregion
			}
		}

		/// <summary>
		/// The value is inserted after the character at the caret, and the caret moves past it. For
		/// example, inserting "2" into "15" with the caret at 0 gives "125" with the caret at 1.
		/// </summary>
		public void InsertText(string value)
		{
			ReDrawCaret(() =>
			{
				TextNotRefresh = Text.Insert(InputIndex + 1, value);
				inputIndex = InputIndex + value.Length;
			});
		}

		public void ClearText()
		{
			ReDrawCaret(() =>
			{
				TextNotRefresh = string.Empty;
				inputIndex = -1;
			});
		}

		/// <summary>
		/// This removes the character at InputIndex, the one just left of the caret. When that is
		/// the last character, inputIndex is left alone and the getter clamps it. For example,
		/// "123" with the caret at 2 becomes "12" with the caret at 1. At -1 there is nothing to
		/// remove, so it plays the prompt sound.
		/// </summary>
		public void BackspaceText()
		{
			ReDrawCaret(() =>
			{
				if (TextSelected)
				{
					ClearText();
					return;
				}
				if (InputIndex >= 0)
				{
					if (InputIndex + 1 != Text.Length)
					{
						TextNotRefresh = Text.Remove(InputIndex, 1);
						inputIndex--;
					}
					else
					{
						TextNotRefresh = Text.Remove(InputIndex, 1);
					}
				}
				else
				{
					Utils.PromptSound();
				}
			});
		}

		/// <summary>
		/// This inserts at an absolute position and shifts the caret by the inserted length, so the
		/// caret stays beside the same character. For example, inserting "-" at 0 into "12" with
		/// the caret at 1 gives "-12" with the caret at 2.
		/// </summary>
		public void IndexInsertText(string value, int index)
		{
			ReDrawCaret(() =>
				{
					TextNotRefresh = Text.Insert(index, value);
					inputIndex += value.Length;
				});
		}

		/// <summary>
		/// This removes the character at index. The caret steps back unless it was at the end or
		/// before the start.
		/// </summary>
		public void IndexBackspaceText(int index)
		{
			ReDrawCaret(() =>
				{
					if (InputIndex + 1 != Text.Length && InputIndex >= 0)
					{
						TextNotRefresh = Text.Remove(index, 1);
						inputIndex--;
					}
					else
					{
						TextNotRefresh = Text.Remove(index, 1);
					}
				});
		}

		/// <summary>
		/// This passes two delegates to UIHelper.UIThread. The first one destroys the old caret
		/// before running code, then measures the updated text to create a new caret and refreshes,
		/// so the caret always reflects the state after the change.
		/// </summary>
		public void ReDrawCaret(DrawCaretDelegate code)
		{
			UIHelper.UIThread(this, () =>
			{
				SelreFen.OS.Native.HideCaret(Handle);
				SelreFen.OS.Native.DestroyCaret();

				code();

				var g = this.CreateGraphics();
				this.DrawCaret(g, this.Text, this.Font);
				g.Dispose();
				this.Refresh();
			}, () => { });
		}
		#endregion
	}
}
