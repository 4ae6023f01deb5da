/*
 * An owner-drawn radio button whose colors come from the current theme. Mouse handlers set an
 * Active (pressed) flag, and each change of that flag repaints the control at once. A click that
 * isn't blocked by Locked plays a sound and sets Checked. Setting Checked to true unchecks every
 * other ucRadioButton on the same parent and raises CheckedChanged. OnPaint draws the image,
 * border, rounded decoration and text into an off-screen bitmap and then copies it to the screen.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ALVENEX.Resources;
using SelreFen.OS;
using ALVENEX.Windows.Drawing;

namespace ALVENEX.Windows.Forms
{
	public class ucRadioButton : ucBaseButton
	{
		#region Private, Static Fields

		/// <summary>
		/// These theme colors are read once, when the class is first used, so later theme changes
		/// do not reach them; only the disabled text color is looked up again on each paint.
		/// </summary>
		static Color borderColor = ThemesManager.Theme.RadioButtonBorderClr;
		static Color activeBorderClr = ThemesManager.Theme.RadioButtonActivedBorderClr;
		static Color checkedBorderColor = ThemesManager.Theme.RadioButtonCheckedBorderClr;
		static Color textColor = ThemesManager.Theme.RadioButtonForeClr;
		static Color activeTextColor = ThemesManager.Theme.RadioButtonActivedForeClr;
		static Color backColor = ThemesManager.Theme.RadioButtonBackClr;
		static Color checkedBackColor = ThemesManager.Theme.RadioButtonCheckedBackClr;

		#endregion
		#region Private Fields

		Alignment textAlignment = Alignment.MiddleCenter;
		/// <summary>
		/// Holds the handlers for this class's CheckedChanged. Because the event is declared with
		/// new, handlers added through a ucBaseButton-typed reference go to the base event, not
		/// here.
		/// </summary>
		EventHandler bg = null;
		int paddingLeft = 2;
		int paddingRight = 0;
		Alignment _imageAlignment = Alignment.MiddleCenter;
		Image image = null;
		bool isImageTransparent = true;
		TextImageRelationStyle textImageRelationStyle = Forms.TextImageRelationStyle.Overlay;
		bool active = false;
		bool _checked = false;

		/// <summary>
		/// Cursor position from the previous mouse event, which OnMouseMove uses to tell when the
		/// pointer crosses the control's edge.
		/// </summary>
		int lastCursorCoordinateX = 0;
		int lastCursorCoordinateY = 0;

		#endregion

		#region Events

		public new event EventHandler CheckedChanged
		{
			add
			{
				lock (this)
				{
					bg += value;
				}
			}
			remove
			{
				lock (this)
				{
					bg -= value;
				}
			}
		}

		#endregion
		#region Constructors

				/// <summary>
				/// The designer leaves out the Font only when it matches the 15pt bold default set
				/// here.
				/// </summary>
				public ucRadioButton()
				{
					base.Width = 470;
					base.Height = 65;
					Font = new Font("Lucida Sans Unicode", 15, FontStyle.Bold);
				}
		#endregion
		#region Properties

		private bool ShouldSerializeFont()
		{
			return !(base.Font.Name.Equals("Lucida Sans Unicode") && 
				this.Font.Size == 15 && 
				this.Font.Style == FontStyle.Bold);
		}

		public Alignment TextAlignment
		{
			get
			{
				return textAlignment;
			}
			set
			{
				textAlignment = value;
			}
		}

		private bool ShouldSerializeTextAlignment()
		{
			return !(this.TextAlignment == Alignment.MiddleCenter);
		}

		public int PaddingLeft
		{
			get
			{
				return paddingLeft;
			}
			set
			{
				paddingLeft = value;
			}
		}

		private bool ShouldSerializePaddingLeft()
		{
			return false;
		}

		public int PaddingRight
		{
			get
			{
				return paddingRight;
			}
			set
			{
				paddingRight = value;
			}
		}

		private bool ShouldSerializePaddingRight()
		{
			return false;
		}

		public Image Image
		{
			get
			{
				return image;
			}
			set
			{
				image = value;
			}
		}

		public Alignment ImageAlignment
		{
			get
			{
				return _imageAlignment;
			}
			set
			{
				_imageAlignment = value;
			}
		}

		private bool ShouldSerializeImageAlignment()
		{
			return !(this.ImageAlignment == Alignment.MiddleCenter);
		}

		public bool IsImageTransparent
		{
			get
			{
				return isImageTransparent;
			}
			set
			{
				isImageTransparent = value;
			}
		}

		public TextImageRelationStyle TextImageRelationStyle
		{
			get
			{
				return textImageRelationStyle;
			}
			set
			{
				textImageRelationStyle = value;
			}
		}

		private bool ShouldSerializeTextImageRelationStyle()
		{
			return ( this.TextImageRelationStyle != Forms.TextImageRelationStyle.Overlay );
		}

		public bool Active
		{
			get
			{
				return active;
			}
			set
			{
				// Repaints only on a real change, and Refresh paints right away rather than
				// queuing it.
				if (active != value)
				{
					active = value;
					this.Refresh();
				}
			}
		}

		private bool ShouldSerializeActive()
		{
			return this.active;
		}

		public bool Checked
		{
			get
			{
				return _checked;
			}
			set
			{
				// Always repaints, even when the value is the same. Only a true value unchecks
				// siblings and raises the event, and it does so even if the button was already
				// checked. Siblings are set to false, which skips this branch, so there is no
				// recursion.
				_checked = value;
				this.Refresh();

				if (value)
				{
					if (Parent != null)
					{
						for (int i = 0; i < Parent.Controls.Count; i++)
						{
							if (Parent.Controls[i] is ucRadioButton &&
								!(Parent.Controls[i].Equals(this)))
							{
								((ucRadioButton)Parent.Controls[i]).Checked = false;
							}
						}
					}

					if (bg != null)
					{
						bg(this, EventArgs.Empty);
					}
				}
			}
		}

		private bool ShouldSerializeChecked()
		{
			return Checked;
		}

		#endregion

		#region Event Handlers

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (this.Enabled && !this.Locked)
			{
				// Records the press point so the first move is compared against the point where
				// the press began.
				lastCursorCoordinateX = e.X;
				lastCursorCoordinateY = e.Y;

				this.Active = true;

				base.OnMouseDown(e);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (this.Enabled && !this.Locked)
			{
				Rectangle rect = this.ClientRectangle;

				// Acts only when inside/outside differs between the last and the current point.
				// For example, a last point of (10,10) inside and a current one of (-3,10) outside
				// clears Active, and moving back in sets it again.
				if (rect.Contains(e.X, e.Y) != ClientRectangle.Contains(lastCursorCoordinateX, lastCursorCoordinateY))
				{
					if (ClientRectangle.Contains(e.X, e.Y))
					{
						this.Active = true;
					}
					else
					{
						this.Active = false;
					}
				}

				lastCursorCoordinateX = e.X;
				lastCursorCoordinateY = e.Y;

				base.OnMouseMove(e);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (this.Enabled && !this.Locked)
			{
				this.Active = false;

				base.OnMouseUp(e);
			}
		}

		protected override void OnClick(EventArgs e)
		{
			if (!this.Locked)
			{
				Utils.TouchingSound();

				// Checking happens before base.OnClick, so sibling buttons are cleared and
				// CheckedChanged has run before any Click handlers see the control.
				this.Checked = true;

				base.OnClick(e);
			}
		}

		#endregion
		#region Methods

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			// Drawing everything off-screen and copying it in one step, together with the empty
			// OnPaintBackground, avoids flicker.
			Bitmap MemBitmap = new Bitmap(this.Width, this.Height);
			Graphics MemGrp = Graphics.FromImage(MemBitmap);

			Color clientBackColor = Color.Empty;
			Color lineColor = Color.Empty;
			Color textClr = Color.Empty;

			if (this.Enabled)
			{
				// Active takes precedence over Checked, so a pressed checked button shows the
				// active colors. A disabled button always uses the plain border and background.
				if (Active)
				{
					clientBackColor = backColor;
					lineColor = activeBorderClr;
					textClr = activeTextColor;
				}
				else if (Checked)
				{
					clientBackColor = checkedBackColor;
					lineColor = checkedBorderColor;
					textClr = textColor;
				}
				else
				{
					clientBackColor = backColor;
					textClr = textColor;
					lineColor = borderColor;
				}
			}
			else
			{
				clientBackColor = backColor;
				textClr = ThemesManager.Theme.DisabledTextClr;
				lineColor = borderColor;
			}

			MemGrp.Clear(clientBackColor);

			// Shrinks the client area by the paddings. For example, a width of 470 with
			// PaddingLeft 2 gives x=2 and width 468. Without an image, this is the text area.
			Rectangle contentRect = new Rectangle(ClientRectangle.Left + this.PaddingLeft, this.ClientRectangle.Top, ClientRectangle.Width - this.PaddingLeft - this.PaddingRight, ClientRectangle.Height);
			Rectangle rect = contentRect;

			Image img = null;
			if (image != null)
			{
				bool mock = false;

				img = this.image;

				if (!this.Enabled)
				{
					// The gray copy is a new image and is disposed after drawing; the caller's
					// image is never disposed here.
					img = ALVENEX.Windows.Drawing.ImageConverter.ConvertToGray(img);

					mock = true;
				}

				// Returns the image rectangle and overwrites rect with the area later used to
				// place the text.
				Rectangle imageRectangle = TextImageRelation.CalculateTextImageRelationRectangle(this.TextImageRelationStyle, new Rectangle(PaddingLeft, 0, this.Width - PaddingLeft - PaddingRight, Height), img, out rect);

				if (IsImageTransparent)
				{
					GraphicsHelper.DrawImageWithDefaultColorKey(MemGrp, img, imageRectangle, ImageAlignment);
				}
				else
				{
					GraphicsHelper.DrawImage(MemGrp, img, imageRectangle, new Rectangle(0, 0, img.Width, img.Height), this.ImageAlignment, null);
				}

				if(mock)
					img.Dispose();
			}

			using (Pen borderPen = new Pen(lineColor))
			{
				// Width-1 and Height-1 keep the right and bottom pen lines inside the bitmap.
				MemGrp.DrawRectangle(borderPen, 0, 0, Width - 1, Height - 1);
			}

			// The rounded decoration is drawn after the border, so it lies on top of it.
			if (Active)
			{
				GraphicsHelper.DrawRadioActiveRoundRect(MemGrp, this.ClientRectangle);
			}
			else if (Checked)
			{
				GraphicsHelper.DrawRadioCheckedRoundRect(MemGrp, ClientRectangle);
			}
			else
			{
				GraphicsHelper.DrawRadioRoundRect(MemGrp, this.ClientRectangle);
			}

			Rectangle textSize = rect;

			HorizontalAlignment ha = GraphicsHelper.HorizonAlign(this.TextAlignment);
			VerticalAlignment va = GraphicsHelper.VerticalAlign(this.TextAlignment);

			if (!string.IsNullOrEmpty(this.Text))
			{
				string text = this.Text;
				// Measures the text against rect using this control's window handle. The result
				// drives the manual positioning below.
				Size maxMeasureSize = Native.MeasureString(Handle, text, rect, this.Font);
				StringFormat fmt = new StringFormat();
				fmt.FormatFlags = StringFormatFlags.NoWrap;

				int x;
				//格式化文本横向排列方式
				if (ha == HorizontalAlignment.Center)
				{
					fmt.Alignment = StringAlignment.Center;
					// Centered example: rect.Left 2, width 468 and text width 200 give x = 2 + 134
					// = 136.
					x = rect.Left + (rect.Width - maxMeasureSize.Width) / 2;
				}
				else if (ha == HorizontalAlignment.Left)
				{
					fmt.Alignment = StringAlignment.Near;
					x = rect.Left + 4;
				}
				else
				{
					fmt.Alignment = StringAlignment.Far;
					x = (rect.Left + rect.Width - maxMeasureSize.Width) - 8;
				}

				// Text wider than the area would give an x left of rect, so it is clamped to the
				// left edge.
				if (x < rect.Left)
				{
					x = rect.Left;
				}

				fmt.LineAlignment = StringAlignment.Near;

				int y;
				//格式化文本纵向排列方式
				if (va == VerticalAlignment.Middle)
				{
					// Middle example: a height of 65 and a text height of 23 give y = 21.
					y = rect.Top + (rect.Height - maxMeasureSize.Height) / 2;
				}
				else if (va == VerticalAlignment.Top)
				{
					y = rect.Top + 4;
				}
				else
				{
					y = (rect.Top + rect.Height - maxMeasureSize.Height) - 4;
				}

				// The width is the smaller of the measured text and the available area. With
				// NoWrap, overflowing text is cut off rather than wrapped.
				textSize = new Rectangle(x, y, textSize.Width > maxMeasureSize.Width ? maxMeasureSize.Width : textSize.Width, maxMeasureSize.Height);
				//创建绘制文本的画刷对象。最大绘制宽度为文本实际所占宽度
				SolidBrush sb = new SolidBrush(textClr);
				MemGrp.DrawString(text, Font, sb, textSize, fmt);

				sb.Dispose();
			}

			g.DrawImage(MemBitmap, 0, 0);

			MemGrp.Dispose();
			MemBitmap.Dispose();
		}

		/// <summary>
		/// Left empty so the background is never erased separately; OnPaint covers every pixel.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		#endregion
	}
}
