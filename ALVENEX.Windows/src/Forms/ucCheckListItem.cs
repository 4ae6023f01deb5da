/*
 * A list item that paints a check mark, an optional head image, one or two head text lines and
 * right-aligned tail texts with an optional tail image. OnPaint draws into an off-screen bitmap:
 * background and borders first, then OnDrawListHead lays out the left side and DrawListTail the
 * right, and the bitmap is copied to the screen in one call. Both drawing steps read state from
 * ucListItem, such as HeadText, TailText, TailImage and textBrush. Clicks are ignored while Locked
 * and are otherwise passed to the base, with ItemStyle forced to Custom unless SetTailImageNull
 * was called.
 */
namespace ALVENEX.Windows.Forms
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using ALVENEX.Resources;

    public class ucCheckListItem : ucListItem
    {
        /// <summary>
        /// Space kept free at the right edge by DrawListTail before the tail image or text; it
        /// defaults to 100.
        /// </summary>
        public int MarginRight
        {
            get { return marginRight; }
            set { marginRight = value; }
        }

        /// <summary>
        /// Setting it repaints at once through Refresh, whether or not the value changed.
        /// </summary>
        public bool ItemChecked
        {
            get { return itemChecked; }
            set
            {
                this.itemChecked = value;
                Refresh();
            }
        }

        private int marginRight = 100;

        /// <summary>
        /// Check-mark image loaded once and shared by every instance.
        /// </summary>
        private static Image frontImage = ImagesManager.ItemChecked;

        private bool itemChecked;

        /// <summary>
        /// Set only by SetTailImageNull and never cleared; it decides how OnClick calls the base.
        /// </summary>
        private bool isTailImageNull;

        public ucCheckListItem() { }

        public void SetTailImageNull()
        {
            // Clears the base image field directly and does not repaint, so the change shows on
            // the next paint.
            this._tailImage = null;
            this.isTailImageNull = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Everything is drawn to this bitmap first and then copied in one call, so the control
            // is updated in a single draw.
            var imageTemp = new Bitmap(this.Width, this.Height);
            var gImage = Graphics.FromImage(imageTemp);

            // Active items use the theme's active background colour instead of BackColor.
            gImage.Clear(Active ? ALVENEX.Resources.ThemesManager.Theme.CheckListItemActivedBackColor : this.BackColor);

            if (Border)
            {
                Pen aa = new Pen(BorderColor, BorderWidth);
                if (TopBorder)
                {
                    // Offsetting by (BorderWidth+1)/2 keeps a thick pen inside the control: width
                    // 3 draws at y 2 from the top and at Height-2 for the bottom line, which is
                    // drawn whenever Border is set.
                    gImage.DrawLine(aa, 0, (BorderWidth + 1) / 2, Width, (BorderWidth + 1) / 2);
                }

                gImage.DrawLine(aa, 0, Height - (BorderWidth + 1) / 2, Width, Height - (BorderWidth + 1) / 2);
                aa.Dispose();
            }

            // The head is drawn before the tail, so tail text lands on top wherever the two
            // overlap.
            this.OnDrawListHead(gImage);
            this.DrawListTail(gImage);

            e.Graphics.DrawImage(imageTemp, 0, 0);
            gImage.Dispose();
            imageTemp.Dispose();
        }

        protected void OnDrawListHead(Graphics g)
        {
            int x = 4;

            int y = 0;
            // Checked items draw the check mark at x 4 and move x past it plus 4, while unchecked
            // items skip a fixed 52 pixels; the text therefore starts at the same x in both cases
            // only when the mark is 44 wide.
            if (this.ItemChecked)
            {
                #region
                Rectangle frontRec = new Rectangle(x, (Height - frontImage.Height) / 2, frontImage.Width, frontImage.Height);
                GraphicsHelper.DrawImageWithDefaultColorKey(g, frontImage, frontRec, new Rectangle(0, 0, frontImage.Width, frontImage.Height));
                x += frontImage.Width + 4;
                #endregion
            }
            else
            {
                x += 26 * 2;
            }

            int w = 0;
            // With the head image shown, a null image still reserves 54 pixels and the text may
            // run to the right edge. Otherwise x moves by 8 and the text width is Width-20, or
            // Width/2 when there is tail text.
            if (this.HeadImageVisible)
            {
                if (HeadImage != null)
                {
                    Rectangle headRec = new Rectangle(x, (this.Height - HeadImage.Height) / 2, HeadImage.Width, HeadImage.Height);
                    GraphicsHelper.DrawImageWithDefaultColorKey(g, HeadImage, headRec, new Rectangle(0, 0, HeadImage.Width, HeadImage.Height));
                    x += HeadImage.Width + 4;
                }
                else
                {
                    x += 27 * 2;
                }

                w = this.Width - x;
            }
            else
            {
                x += 4 * 2;

                w = String.IsNullOrEmpty(TailText) ? Width - 10 * 2 : Width / 2;
            }

            #region 绘制标题
            string headStr = this.HeadText;

            SizeF sizeF = SizeF.Empty;
            int h = 0;
            bool headStrIsNull = string.IsNullOrEmpty(headStr);
            if (headStrIsNull)
            {
                // Empty head text is measured as a single space, so h still holds a line height
                // for the layout below.
                h = (int)g.MeasureString(" ", this.Font).Height;
            }
            else
            {
                sizeF = g.MeasureString(headStr, this.Font);
                h = (int)sizeF.Height;
            }

            //两行::需要把标题位置往上移，以免遮住了第二行标题
            if (!string.IsNullOrEmpty(HeadSecondRowText))
            {
                // With a second row, the first line is centred in the top half: Height 80 and h 20
                // give y 10, and the second row is then drawn at y 50.
                y = (Height / 2 - h) / 2;
            }
            else if (HeadTextAlign == VerticalAlignment.Top)
            {
                y = 4;
            }
            else if (HeadTextAlign == VerticalAlignment.Middle)
            {
                y = (this.Height - h) / 2;
            }
            else
            {
                // Bottom alignment puts y at Height - 4 - h, so the text box ends near the bottom
                // edge.
                y = Height - 4 - h;
            }

            Rectangle headWordRec = new Rectangle(x, y, w, h);

            if (!string.IsNullOrEmpty(headStr))
            {
                // shouldDispose records that drawFont is a font created in the loop rather than
                // the control's own Font, which must not be disposed here.
                bool shouldDispose = false;
                Font drawFont = this.Font;
                if (AutoAdjustmentFont)
                {
                    // Shrinks the font one point at a time while the text is wider than 95% of the
                    // rectangle, and stops once the size falls below 10; a 12-point font can
                    // therefore end at 9 and still overflow.
                    while (sizeF.Width > headWordRec.Width * 0.95f || sizeF.Height > h)
                    {
                        if (drawFont.Size < 10)
                        {
                            break;
                        }
                        drawFont = new Font(drawFont.Name, drawFont.Size - 1, drawFont.Style);
                        sizeF = g.MeasureString(headStr, drawFont);
                        shouldDispose = true;
                    }
                }

                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Near;

                var brush = new SolidBrush(this.ForeColor);

                g.DrawString(headStr, drawFont, brush, headWordRec, sf);

                brush.Dispose();
                if (shouldDispose)
                {
                    drawFont.Dispose();
                }
            }

            if (!string.IsNullOrEmpty(HeadSecondRowText))
            {
                y += Height / 2;
                // The second row uses the control's Font and the shared textBrush, drawn at a
                // point with no width limit and no shrinking.
                g.DrawString(HeadSecondRowText, this.Font, textBrush, x, y);
            }

            #endregion
        }

        protected void DrawListTail(Graphics gImage)
        {
            bool tailTextIsNotEmpty = !string.IsNullOrEmpty(TailText);
            bool tailAdditionalTextIsNotEmpty = !string.IsNullOrEmpty(TailAdditionalText);

            // Tail text occupies the right part of the item, from Width/2 to endPos.
            int startPos = Width / 2;
            int endPos = 0;

            if (TailImage != null)
            {
                // With Width 400, MarginRight 100 and a 20-wide tail image, the image goes at x
                // 279 and the text ends at 272, 7 pixels before it; without an image the text ends
                // at Width - MarginRight - 10, here 290.
                endPos = Width - marginRight - 1 - TailImage.Width;
                Rectangle imgRec = new Rectangle(endPos, (Height - TailImage.Height) / 2, TailImage.Width, TailImage.Height);
                GraphicsHelper.DrawImageWithDefaultColorKey(gImage, TailImage, imgRec, new Rectangle(0, 0, TailImage.Width, TailImage.Height));
                endPos -= 7;
            }
            else
            {
                endPos = Width - marginRight - 10;
            }

            // The tail image has already been drawn by this point, even when there is no tail
            // text.
            if (tailTextIsNotEmpty == false && tailAdditionalTextIsNotEmpty == false)
            {
                return;
            }

            Rectangle recTailText = Rectangle.Empty;
            Rectangle recTailAdditionalText = Rectangle.Empty;

            // A single text takes the full height; with both, the additional text sits in the top
            // half from y 4 and TailText in the bottom half, stopping 4 pixels short of the
            // bottom.
            if (tailAdditionalTextIsNotEmpty == false)
            {
                recTailText = new Rectangle(startPos, 0, endPos - startPos, Height);
            }
            else if (tailTextIsNotEmpty == false)
            {
                recTailAdditionalText = new Rectangle(startPos, 0, endPos - startPos, Height);
            }
            else
            {
                recTailAdditionalText = new Rectangle(startPos, 4, endPos - startPos, Height / 2);
                recTailText = new Rectangle(startPos, Height / 2, endPos - startPos, Height / 2 - 4);
            }

            StringFormat sft = new StringFormat();
            sft.Alignment = StringAlignment.Far;
            sft.LineAlignment = StringAlignment.Center; //垂直居中

            if (tailTextIsNotEmpty)
            {
                Font drawFont = TextFont;
                SizeF sizeF = gImage.MeasureString(TailText, drawFont);

                if (AutoAdjustmentFont)
                {
                    // Unlike the head, only width is checked here and the floor is 9. Below that
                    // floor, the font is not shrunk further; the rectangle is widened to start at
                    // x 4, so the text may run into the head area.
                    while (sizeF.Width > recTailText.Width * 0.95f)
                    {
                        if (drawFont.Size < 9)
                        {
                            recTailText.X = 4;
                            recTailText.Width = endPos - recTailText.X;
                            break;
                        }

                        drawFont = new Font(drawFont.Name, drawFont.Size - 1, drawFont.Style);
                        sizeF = gImage.MeasureString(TailText, drawFont);
                    }
                }

                // The shared textBrush is used when the colour equals the theme default; any other
                // colour gets its own brush.
                if (TailTextColor == ALVENEX.Resources.ThemesManager.Theme.ListItemForeClr)
                {
                    gImage.DrawString(TailText, drawFont, textBrush, recTailText, sft);
                }
                else
                {
                    gImage.DrawString(TailText, drawFont, new SolidBrush(TailTextColor), recTailText, sft);
                }
            }

            if (tailAdditionalTextIsNotEmpty)
            {
                Font drawFont = TextFont;
                SizeF sizeF = gImage.MeasureString(TailAdditionalText, drawFont);

                if (AutoAdjustmentFont)
                {
                    while (sizeF.Width > recTailAdditionalText.Width * 0.95f)
                    {
                        if (drawFont.Size < 9)
                        {
                            recTailAdditionalText.X = 4;
                            recTailAdditionalText.Width = endPos - recTailAdditionalText.Left;
                            break;
                        }

                        drawFont = new Font(drawFont.Name, drawFont.Size - 1, drawFont.Style);
                        sizeF = gImage.MeasureString(TailAdditionalText, drawFont);
                    }
                }

                gImage.DrawString(TailAdditionalText, drawFont, textBrush, recTailAdditionalText, sft);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // While Locked, a click produces no sound and no base handling.
            if (!Locked)
            {
                Utils.TouchingSound();
                if (!isTailImageNull)
                {
                    // ItemStyle reads Custom while the base click handling runs and is restored to
                    // its old value after that handling returns.
                    var oldStyle = this.ItemStyle;
                    this.ItemStyle = ListItemStyle.Custom;
                    base.OnClick(e);
                    this.ItemStyle = oldStyle;
                }
                else
                {
                    base.OnClick(e);
                }
            }
        }
    }
}
