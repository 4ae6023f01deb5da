/*
 * A themed button that caches its look in Frame, a bitmap of three stacked bands, each one
 * control-height tall with one-pixel gaps: normal at y 0, pressed (Active) at Height + 1 and
 * focused at Height * 2 + 2. OnDrawFrameBuffer rebuilds Frame and draws only the normal band, and
 * OnPaint draws the other two on first use, tracked by two flags that FrameInvalidated clears. At
 * runtime OnPaint only copies the clip area from the band for the current state. Design mode draws
 * a plain outline with Name and Text. Mouse handlers drive Active, and DrawButton paints one band.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.Design;

//
using SelreFen.OS;
using ALVENEX.Windows;
using ALVENEX.Windows.Drawing;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Resources.Themes;

namespace ALVENEX.Windows.XForms
{
    public class XButton : XControl
    {
        protected String text;
	    private Alignment alignment = Alignment.MiddleCenter;
        private Boolean active;
        private Image image;
        private Image activeImage;
        private TextImageRelationStyle textImageRelationStyle;
        private Boolean autoAdjustmentFont;
        private Boolean border = true;
        private Int32 bottomSpace = 25;
        private DialogResult dialogResult;
        private Boolean focused;
        private Boolean isDelayBuffered = true;

        /// <summary>
        /// Theme colors are copied into these fields when the button is constructed, so a later
        /// change to the theme does not reach them.
        /// </summary>
        private Color borderColor = ThemesManager.Theme.ButtonBorderClr;
        private Color activedBorderColor = ThemesManager.Theme.ButtonActivedBorderClr;
        private Color activedBackColor = ThemesManager.Theme.ButtonActivedBackClr;
        private Color activedForeColor = ThemesManager.Theme.ActivedTextClr;
        private Color focusedBackColor = ThemesManager.Theme.FocusedBackClr;
        private Color focusedBorderColor = ThemesManager.Theme.FocusedBorderClr;
        private Color focusedForeColor = ThemesManager.Theme.FocusedTextClr;

        private Boolean _transparent;

        /// <summary>
        /// Cursor position from the last mouse-down or mouse-move, used by OnMouseMove to detect
        /// when the cursor crosses the client edge.
        /// </summary>
        private int lastCursorCoordinateX;
        private int lastCursorCoordinateY;

        // Delay buffering
        private Boolean activedButtonBuffered;  // #1
        private Boolean focusedButtonBuffered;  // #2


        public XButton()
        {
            Frame = null;
            IsNotifyParent = false;
            CanFocus = true;
            CanSelect = true;
            // In the designer the border is black instead of the theme color.
            borderColor = IsDesignMode ? Color.Black : borderColor;
            BackColor = ThemesManager.Theme.ButtonBackClr;
            ForeColor = ThemesManager.Theme.HighlightTextClr;
        }
        /// <summary>
        /// Repaints only when the value changes, so the mouse handlers can set it repeatedly
        /// without extra redraws.
        /// </summary>
        public Boolean Active
        {
            get
            {
                return active;
            }
            set
            {
                if (active != value)
                {
                    active = value;
                    Refresh();
                }
            }
        }
        private Boolean ShouldSerializeActive()
        {
            return false;
        }

        public override String Text
        {
            get
            {
                // When a localization keyword is set and the lookup returns a non-empty string,
                // that string wins over the stored text. Otherwise base.Text is returned, so a
                // missing key falls back to the designer text.
                if (!String.IsNullOrEmpty(LocalizableTextKeyword))
                {
                    // Get string from StringsManager at runtime 
                    String localizableString = StringsManager.GetString(LocalizableTextKeyword);
                    if (!String.IsNullOrEmpty(localizableString))
                    {
                        return localizableString;
                    }
                }
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }
        public Image Image
        {
            get
            {
                return image;
            }
            set
            {
                if (image != value)
                {
                    image = value;
                    // Marks the cached frame stale, which also clears both band flags. It repaints
                    // only while the top-level window exists and is visible.
                    FrameInvalidated = true;

                    if (TopLevelControl != null && TopLevelControl.Visible)
                    {
                        Refresh();
                    }
                }
            }
        }
        private Boolean ShouldSerializeImage()
        {
            return Image != null;
        }
        /// <summary>
        /// Only stored. It shows up the next time the Active or Focused band is drawn, where it
        /// takes priority over Image.
        /// </summary>
        public Image ActiveImage
        {
            get
            {
                return activeImage;
            }
            set
            {
                activeImage = value;
            }
        }
        private Boolean ShouldSerializeActiveImage()
        {
            return ActiveImage != null;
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
        private Boolean ShouldSerializeTextImageRelation()
        {
            return textImageRelationStyle != TextImageRelationStyle.Overlay;
        }
        public Alignment Alignment
        {
            get
            {
                return alignment;
            }
            set
            {
                alignment = value;
            }
        }
        private Boolean ShouldSerializeAlignment()
        {
            return alignment != Alignment.MiddleCenter;
        }

        /// <summary>
        /// When true, DrawButton shrinks the font for the text until it fits the button width.
        /// </summary>
        public Boolean AutoAdjustmentFont
        {
            get
            {
                return autoAdjustmentFont;
            }
            set
            {
                autoAdjustmentFont = value;
            }
        }
        private Boolean ShouldSerializeAutoAdjustmentFont()
        {
            return autoAdjustmentFont;
        }
        public Color BorderColor
        {
            get
            {
                return borderColor;
            }
            set
            {
                borderColor = value;
                Refresh();
            }
        }
        /// <summary>
        /// When false, no border is drawn at runtime, while design mode draws a dashed outline
        /// instead.
        /// </summary>
        public Boolean Border
        {
            get
            {
                return border;
            }
            set
            {
                border = value;
            }
        }
        private Boolean ShouldSerializeBorder()
        {
            return !Border;
        }
        /// <summary>
        /// Gap in pixels kept below the text when the vertical alignment is the lower one. The
        /// designer writes it only when it differs from 25.
        /// </summary>
        public Int32 BottomSpace
        {
            get
            {
                return bottomSpace;
            }
            set
            {
                bottomSpace = value;
            }
        }
        private Boolean ShouldSerializeBottomSpace()
        {
            return BottomSpace != 25;
        }
        public DialogResult DialogResult
        {
            get
            {
                return dialogResult;
            }
            set
            {
                dialogResult = value;
            }
        }
        private Boolean ShouldSerializeDialogResult()
        {
            return dialogResult != System.Windows.Forms.DialogResult.None;
        }
        public Boolean Focused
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

                    // Clears the Active band flag and invalidates, so the next paint picks the
                    // band from the new Focused value.
                    activedButtonBuffered = false;

                    Invalidate();
                }
            }
        }
        private Boolean ShouldSerializeFocused()
        {
            return Focused;
        }
        public Boolean IsDelayBuffered
        {
            get
            {
                return isDelayBuffered;
            }
            set
            {
                isDelayBuffered = true;  // 'XButton' must delay buffering.
            }
        }
        /// <summary>
        /// Never written by the designer, since the setter ignores the assigned value.
        /// </summary>
        private Boolean ShouldSerializeIsDelayBuffered()
        {
            return false;
        }
        /// <summary>
        /// When true, the normal band takes the parent's back color.
        /// </summary>
        public Boolean Transparent
        {
            get
            {
                return _transparent;
            }
            set
            {
                _transparent = value;
            }
        }
        private Boolean ShouldSerializeTransparent()
        {
            return Transparent;
        }

        /// <summary>
        /// Whenever the frame is marked invalid, both lazily drawn bands must be redrawn on next
        /// use, because Frame may be a newly built bitmap holding only the normal band.
        /// </summary>
        public override Boolean FrameInvalidated
        {
            set
            {
                base.FrameInvalidated = value;

                // Delay buffering (#1) (#2) [1/3]
                activedButtonBuffered = false;
                focusedButtonBuffered = false;
            }
        }
        /// <summary>
        /// Active takes priority over Focused. Each of those bands is drawn once per frame and
        /// afterwards only copied.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (!IsDesignMode)
            {
                if (Active)
                {
                    // Delay buffering (#1) [2/3]
                    if (!activedButtonBuffered)
                    {
                        Graphics gBuffer = Graphics.FromImage(Frame);
                        Rectangle rect = ClientRectangle;
                        // The Active band sits one pixel below the normal band, at y Height + 1,
                        // inside the same Frame bitmap.
                        rect.Offset(0, Height + 1);
                        DrawButton(gBuffer, rect, true, true, false);  // Actived
                        gBuffer.Dispose();

                        activedButtonBuffered = true;
                    }
                    
                    // Copies the part of the band that matches the clip to the clip's top-left.
                    e.Graphics.DrawImage(Frame,
                                e.ClipRectangle.Left, e.ClipRectangle.Top,
                                new Rectangle(e.ClipRectangle.Left, Height + 1 + e.ClipRectangle.Top, e.ClipRectangle.Width, e.ClipRectangle.Height),
                                GraphicsUnit.Pixel);
                }
                else if (Focused)
                {
                    // Delay buffering (#2) [2/3]
                    if (!focusedButtonBuffered)
                    {
                        Graphics gBuffer = Graphics.FromImage(Frame);
                        Rectangle rect = ClientRectangle;
                        // The Focused band sits at Height * 2 + 2, below the normal band, the
                        // Active band and both gap rows.
                        rect.Offset(0, Height * 2 + 2);
                        DrawButton(gBuffer, rect, true, false, true);  // Focused
                        gBuffer.Dispose();

                        focusedButtonBuffered = true;
                    }

                    // Same copy as the Active case, taken from the third band. With Height 40 and
                    // clip (10, 5, 20, 10), the source is (10, 87, 20, 10); in the Active case it
                    // would be (10, 46, 20, 10).
                    e.Graphics.DrawImage(Frame,
                                e.ClipRectangle.Left, e.ClipRectangle.Top,
                                new Rectangle(e.ClipRectangle.Left, Height * 2 + 2 + e.ClipRectangle.Top, e.ClipRectangle.Width, e.ClipRectangle.Height),
                                GraphicsUnit.Pixel);
                }
                else
                {
                    // !IsDesignMode [3/3]
                    e.Graphics.DrawImage(Frame,
                                e.ClipRectangle.Left, e.ClipRectangle.Top,
                                e.ClipRectangle,
                                GraphicsUnit.Pixel);
                }

                // Runtime painting ends here; the code below runs only in design mode.
                return;
            }

            //
            // IsDesignMode
            //

            Graphics g = e.Graphics;
            // Design mode paints directly, without Frame. It uses a solid border when Border is
            // true and a dashed one when false, so a borderless button still shows its outline in
            // the designer.
            g.Clear(BackColor);

            if (Border)
            {
                g.DrawRectangle(new Pen(BorderColor, 2), new Rectangle(0, 0, Width - 1, Height - 1));
            }
            else
            {
                // Draw DashStyle.Dash
                Pen pen = new Pen(BorderColor, 2);
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                g.DrawRectangle(pen, new Rectangle(0, 0, Width - 1, Height - 1));
            }

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            // Name is drawn centered along the top, and Text is centered both horizontally and
            // vertically.
            g.DrawString(Name, Font, new SolidBrush(ForeColor), ClientRectangle, format);

            // Center horizontal always
            SizeF size = g.MeasureString(Text, Font);
            g.DrawString(Text, Font, new SolidBrush(ForeColor), new Rectangle(0, (Int32)(Height - size.Height) / 2, Width, (Int32)size.Height), format);
        }

        /// <summary>
        /// Mouse events reach the base class, and so the event handlers, only while the button is
        /// enabled and not Locked.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!Locked && Enabled)
            {
                lastCursorCoordinateX = e.X;
                lastCursorCoordinateY = e.Y;

                Active = true;  // Refresh never if i cannot see.

                base.OnMouseDown(e);
            }
        }
        /// <summary>
        /// Releasing restores the normal look wherever the cursor is; the base handler again runs
        /// only when enabled and not Locked.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!Locked && Enabled)
            {
                Active = false;  // Refresh never if i cannot see.

                base.OnMouseUp(e);
            }
        }
        /// <summary>
        /// The touch sound plays before base.OnClick raises Click, and neither happens when
        /// disabled or Locked.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (!Locked && Enabled)
            {
                Utils.TouchingSound();

                base.OnClick(e);
            }
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (Enabled == true & Locked == false)
            {
                Rectangle rc = ClientRectangle;
                // Active changes only when the previous and current positions lie on different
                // sides of the client edge. For example, last (5, 5) inside and now (-3, 5)
                // outside sets Active false, and moving back inside sets it true.
                if (rc.Contains(e.X, e.Y) != ClientRectangle.Contains(lastCursorCoordinateX, lastCursorCoordinateY))
                {
                    if (ClientRectangle.Contains(e.X, e.Y) == true)
                    {
                        Active = true;  // Refresh never if i cannot see.
                    }
                    else
                    {
                        Active = false;  // Refresh never if i cannot see.
                    }
                }

                lastCursorCoordinateX = e.X;
                lastCursorCoordinateY = e.Y;

                base.OnMouseMove(e);
            }
        }
        protected override void OnDrawFrameBuffer(Graphics gBuffer)
        {
            // The bitmap is three bands tall plus two gap rows, so Height 40 gives 122 pixels.
            Frame = new Bitmap(ClientRectangle.Width, ClientRectangle.Height * 3 + 2, PixelFormat.Format32bppRgb);

            // Bitmap nedd first initialize.
            Graphics gImage = Graphics.FromImage(Frame);
            // GetBackColor() fills the whole bitmap, gap rows included, before the normal band is
            // drawn with the current Enabled state.
            gImage.Clear(GetBackColor());

            Rectangle clientRectangle = ClientRectangle;

            // 1/3
            DrawButton(gImage, ClientRectangle, Enabled, false, false);

            // Delay buffering (#1) [3/3]
            if (!IsDelayBuffered)
            {
                // 2/3
                clientRectangle.Offset(0, Height + 1);  // Vertical shift
                DrawButton(gImage, clientRectangle, true, true, false);  // Actived
                activedButtonBuffered = true;

                // 3/3
                clientRectangle.Offset(0, Height * 2 + 2);  // Vertical shift
                DrawButton(gImage, clientRectangle, true, false, true);  // Focused
                focusedButtonBuffered = true;
            }
            gImage.Dispose();
        }

        /// <summary>
        /// Paints one band of Frame into clientRectangle, whose top gives the band's offset.
        /// enabled, actived and focused pick the colors, and actived wins over focused.
        /// </summary>
        private void DrawButton(Graphics gImage, Rectangle clientRectangle, Boolean enabled, Boolean actived, Boolean focused)
        {
            // Clipping to the band rectangle keeps this band's drawing out of the neighbouring
            // bands in the shared bitmap.
            Region region = new Region(clientRectangle);
            gImage.Clip = region;

            Color backColor = Color.Empty,
                      borderColor = Color.Empty,
                          foreColor = Color.Empty;

            // Text uses the whole band unless an image is drawn, in which case
            // CalculateTextImageRelationRectangle returns the text area through its out parameter.
            Rectangle textRect = clientRectangle;

            if (enabled)
            {
                if (actived || focused)  // Actived or Focused
                {
                    if (actived)
                    {
                        backColor = activedBackColor;
                        borderColor = activedBorderColor;
                        foreColor = activedForeColor;
                    }
                        // IsFocused
                    else
                    {
                        backColor = focusedBackColor;
                        borderColor = focusedBorderColor;
                        foreColor = focusedForeColor;
                    }
                    gImage.Clear(backColor);

                    // In the Active or Focused look, ActiveImage is used when set, otherwise
                    // Image.
                    if (ActiveImage != null)
                    {
                        Rectangle imageRectangle = ALVENEX.Windows.Forms.TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, clientRectangle, ActiveImage, out textRect);
                        GraphicsHelper.DrawImageWithDefaultColorKey(gImage, ActiveImage, imageRectangle, Alignment.MiddleCenter);
                    }
                    else if (Image != null)
                    {
                        Rectangle imageRectangle = ALVENEX.Windows.Forms.TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, clientRectangle, Image, out textRect);
                        GraphicsHelper.DrawImageWithDefaultColorKey(gImage, Image, imageRectangle, Alignment.MiddleCenter);
                    }
                }
                else
                {
                    // With Transparent on and a parent present, the parent's back color is used so
                    // the button blends into it.
                    backColor = Transparent && Parent != null ? Parent.BackColor : BackColor;
                    foreColor = ForeColor;
                    borderColor = this.borderColor;

                    gImage.Clear(backColor);

                    if (Image != null)
                    {
                        Rectangle imageRectangle = ALVENEX.Windows.Forms.TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, clientRectangle, Image, out textRect);
                        GraphicsHelper.DrawImageWithDefaultColorKey(gImage, Image, imageRectangle, Alignment.MiddleCenter);
                    }
                }
            }
                // Disabled
            else
            {
                // The disabled look uses the button's own BackColor, never the parent's, with the
                // theme's disabled text color.
                backColor = BackColor;
                foreColor = ThemesManager.Theme.DisabledTextClr;
                borderColor = this.borderColor;

                gImage.Clear(backColor);

                if (Image != null)
                {
                    // A gray copy of Image is drawn, placed by the original image's size, and
                    // disposed right after drawing.
                    Bitmap imageGray = ALVENEX.Windows.Drawing.ImageConverter.ConvertToGray(Image);
                    Rectangle imageRectangle = ALVENEX.Windows.Forms.TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, clientRectangle, Image, out textRect);
                    GraphicsHelper.DrawImageWithDefaultColorKey(gImage, imageGray, imageRectangle, Alignment.MiddleCenter);
                    imageGray.Dispose();
                }
            }

            if (Border)
            {
                // The border is offset by the band's left and top but sized from the control's
                // Width and Height, so it outlines exactly one band.
                gImage.DrawRectangle(new Pen(borderColor), clientRectangle.Left, clientRectangle.Top, Width - 1, Height - 1);

                // Focused Border Style
                if (focused)
                {
                    // The focused look adds two-pixel-thick lines in a fixed color along the top
                    // and bottom of the band.
                    Pen PenReflect = new Pen(Color.FromArgb(3, 86, 238));

                    gImage.DrawLine(PenReflect, clientRectangle.Left, clientRectangle.Top,
                                                clientRectangle.Left + Width - 1, clientRectangle.Top);
                    gImage.DrawLine(PenReflect, clientRectangle.Left, clientRectangle.Top + 1,
                                                clientRectangle.Left + Width - 1, clientRectangle.Top + 1);
                    gImage.DrawLine(PenReflect, clientRectangle.Left, clientRectangle.Top + Height - 2,
                                                clientRectangle.Left + Width - 1, clientRectangle.Top + Height - 2);
                    gImage.DrawLine(PenReflect, clientRectangle.Left, clientRectangle.Top + Height - 1,
                                                clientRectangle.Left + Width - 1, clientRectangle.Top + Height - 1);
                }
            }

            if (!String.IsNullOrEmpty(Text))
            {
                // font starts as the control's Font and may be replaced by smaller copies in the
                // loop below.
                Font font = Font;
                SizeF fontSize = gImage.MeasureString(Text, font);

                // Fit text to button
                if (AutoAdjustmentFont)
                {
                    // Shrinks the font one point at a time until the text fits 95% of the width
                    // or the size is one point or less. For Width 100 the limit is 95 pixels.
                    while (fontSize.Width > Width * 0.95f && font.Size > 1)
                    {
                        font = new Font(font.Name, font.Size - 1, font.Style);
                        fontSize = gImage.MeasureString(Text, font);
                    }
                }

                float fFontX;
                float fFontY;

                // Alignment is split into horizontal and vertical parts. X and Y are offsets
                // inside textRect, so the band offset carries through to the text.
                HorizontalAlignment horz = GraphicsHelper.HorizonAlign(Alignment);
                if (horz == HorizontalAlignment.Center)
                {
                    // For example, textRect width 100 and text 60 wide gives X 20 centered, 4 left
                    // and 36 right. A 98-wide text centered gives 1, which is raised to 4.
                    fFontX = (textRect.Width - fontSize.Width) / 2.0f;
                    fFontX = fFontX < 4 ? 4 : fFontX;
                }
                else if (horz == HorizontalAlignment.Left)
                {
                    fFontX = 4;
                }
                else  // Horizontal.Right
                {
                    fFontX = textRect.Width - fontSize.Width - 4;
                }
                // Every horizontal case ends at least 4 pixels in from textRect's left edge, even
                // when right-aligned text is wider than the area.
                fFontX = fFontX < 4 ? 4 : fFontX;


                // For example, with textRect height 80 and text height 15, middle gives 32.5, top
                // gives 2 and bottom gives 80 - 15 - 25 = 40 with the default BottomSpace.
                VerticalAlignment vert = GraphicsHelper.VerticalAlign(Alignment);
                if (vert == VerticalAlignment.Middle)
                {
                    fFontY = (textRect.Height - fontSize.Height) / 2.0f;
                }
                else if (vert == VerticalAlignment.Top)  // Upper
                {
                    fFontY = 2;
                }
                else  // Lower
                {
                    fFontY = textRect.Height - fontSize.Height - bottomSpace;
                }

                // Width is capped at textRect width minus 8, so a long string is laid out within
                // that narrower rectangle instead of running across the border.
                RectangleF textArea = new RectangleF(textRect.Left + fFontX, textRect.Top + fFontY,
                                                   (textRect.Width - 8 > fontSize.Width ? fontSize.Width : textRect.Width - 8),
                                                   fontSize.Height);
                gImage.DrawString(Text, font, new SolidBrush(foreColor), textArea);
            }
            region.Dispose();
        }
    }
}
