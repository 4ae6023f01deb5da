/*
 * Draws a list row and, in the Edit styles, turns taps into option selections. OnPaint composes
 * the row in an off-screen bitmap. It draws the inherited border line and list head first. Then it
 * draws either the selected option alone (View styles) or every option slot from OptionRect (Edit
 * styles). OnTap uses the same OptionRect, so the drawn slots and the tap targets always match.
 * OptionText and OptionImage return an empty string or null for an index with no entry, so
 * SelectedIndex and OptionCount may go beyond the given texts and images without failing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// A list row with the head text at the left and OptionCount option buttons at the right, one
    /// of them selected. In the Edit styles a tap on an option selects it and raises
    /// OnOptionsSelectedChanged; the View styles show only the selected option and take no taps.
    /// </summary>
    public class ucListOptionsItem : ucListItem
    {
        /// <summary>
        /// Width in pixels of one option slot; the slots sit side by side with no gap between them.
        /// </summary>
        private const int OptionWidth = 90;

        public event OnOptionsSelectedChangedHandler OnOptionsSelectedChanged;

        /// <summary>
        /// Starts empty rather than null so OptionText can read its Length without a null check;
        /// the setter keeps it non-null.
        /// </summary>
        private string[] optionsTexts = new string[0];
        /// <summary>
        /// May stay null; OptionText then takes every option text from optionsTexts.
        /// </summary>
        private string[] localizeableOptionsTextKeywords;
        private Image[] optionImages = new Image[0];
        // Rows whose designer gives only their option texts are on/off rows of two options.
        private int optionCount = 2;
        /// <summary>
        /// Not clamped to OptionCount. An index with no option draws as empty text and no image,
        /// and in the Edit styles no slot then appears selected.
        /// </summary>
        private int selectedIndex;
        private ListOptionsItemStyle itemStyle = ListOptionsItemStyle.TextEdit;

        public int OptionCount
        {
            get { return optionCount; }
            set { optionCount = Math.Max(0, value); Invalidate(); }
        }

        public string[] OptionsTexts
        {
            get { return optionsTexts; }
            set { optionsTexts = value ?? new string[0]; Invalidate(); }
        }

        /// <summary>
        /// Images shown on the options, image i on option i, with or in place of their texts.
        /// </summary>
        public Image[] OptionImages
        {
            get { return optionImages; }
            set { optionImages = value ?? new Image[0]; Invalidate(); }
        }

        /// <summary>
        /// The keys of the option texts in the language file; setting them sets OptionsTexts.
        /// </summary>
        public string[] LocalizeableOptionsTextKeywords
        {
            get { return localizeableOptionsTextKeywords; }
            set
            {
                // Stored even when null, which makes OptionText stop using keys; a null value
                // leaves OptionsTexts as it was.
                localizeableOptionsTextKeywords = value;
                if (value != null)
                {
                    string[] texts = new string[value.Length];
                    for (int i = 0; i < value.Length; i++)
                    {
                        // These looked-up copies are what the OptionsTexts getter returns;
                        // OptionText looks the same keys up again on every paint.
                        texts[i] = StringsManager.GetString(value[i]);
                    }
                    OptionsTexts = texts;
                }
            }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set { selectedIndex = value; Invalidate(); }
        }

        public new ListOptionsItemStyle ItemStyle
        {
            get { return itemStyle; }
            set { itemStyle = value; Invalidate(); }
        }

        private bool IsEditable
        {
            // TextEdit and ImageEdit take taps and draw every option; any other style counts as a
            // View style.
            get { return ItemStyle == ListOptionsItemStyle.TextEdit || ItemStyle == ListOptionsItemStyle.ImageEdit; }
        }

        private Rectangle OptionRect(int index)
        {
            // Slots are right-aligned with a 10 pixel margin and inset 8 pixels top and bottom.
            // For Width 480 and two options, left is 480 - 10 - 180 = 290, so option 0 spans x 290
            // to 380 and option 1 spans x 380 to 470.
            int left = Width - 10 - OptionWidth * OptionCount;
            return new Rectangle(left + index * OptionWidth, 8, OptionWidth, Height - 16);
        }

        protected override void OnTap(GestureEventArgs e)
        {
            if (!IsEditable)
            {
                return;
            }
            // The first slot containing the point wins; a tap outside all slots does nothing.
            for (int i = 0; i < OptionCount; i++)
            {
                if (OptionRect(i).Contains(e.X, e.Y))
                {
                    // Tapping the option that is already selected plays no sound and raises no
                    // event.
                    if (i != selectedIndex)
                    {
                        Utils.TouchingSound();
                        SelectedIndex = i;
                        // Raised after SelectedIndex is set, so a handler reads the new index and
                        // the repaint is already requested.
                        if (OnOptionsSelectedChanged != null)
                        {
                            OnOptionsSelectedChanged(this, EventArgs.Empty);
                        }
                    }
                    return;
                }
            }
        }

        private Image OptionImage(int index)
        {
            // Null for an index outside the array, including a negative one.
            return index >= 0 && index < optionImages.Length ? optionImages[index] : null;
        }

        private string OptionText(int index)
        {
            // The language file's text wins over the text the designer wrote after the keys.
            if (localizeableOptionsTextKeywords != null && index >= 0 && index < localizeableOptionsTextKeywords.Length)
            {
                return StringsManager.GetString(localizeableOptionsTextKeywords[index]);
            }
            return index >= 0 && index < optionsTexts.Length ? optionsTexts[index] : string.Empty;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The row is composed here and copied to the screen in one DrawImage call. Math.Max
            // keeps the bitmap at least 1 by 1 pixel when the control has zero width or height.
            using (Bitmap bitmap = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1)))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(BackColor);
                    if (Border)
                    {
                        using (Pen pen = new Pen(BorderColor, BorderWidth))
                        {
                            // Drawn at the bottom edge, raised by half the pen width rounded up,
                            // so the whole stroke stays inside the row.
                            g.DrawLine(pen, 0, Height - (BorderWidth + 1) / 2, Width, Height - (BorderWidth + 1) / 2);
                        }
                    }
                    OnDrawListHead(g);
                    Color disabled = ThemesManager.Theme.DisabledTextClr;
                    if (!IsEditable)
                    {
                        // View styles show only the selected option. Its image goes in the
                        // rightmost OptionWidth slot over the full height, and its text is
                        // right-aligned in the right half of the row, 10 pixels from the edge.
                        Image selectedImage = OptionImage(selectedIndex);
                        if (selectedImage != null)
                        {
                            GraphicsHelper.DrawImageWithDefaultColorKey(g, selectedImage, new Rectangle(Width - 10 - OptionWidth, 0, OptionWidth, Height), Alignment.MiddleCenter);
                        }
                        GraphicsHelper.DrawString(g, OptionText(selectedIndex), TextFont, Enabled ? ThemesManager.Theme.ListOptItemForeClr : disabled, new Rectangle(Width / 2, 0, Width / 2 - 10, Height), Alignment.MiddleRight);
                    }
                    else
                    {
                        using (Pen pen = new Pen(ThemesManager.Theme.ListOptItemBorderClr))
                        {
                            for (int i = 0; i < OptionCount; i++)
                            {
                                Rectangle rect = OptionRect(i);
                                bool selected = i == selectedIndex;
                                // ImageEdit draws a themed button picture in each slot, the active
                                // picture for the selected one; TextEdit fills the slot with a
                                // themed colour and outlines it.
                                if (ItemStyle == ListOptionsItemStyle.ImageEdit)
                                {
                                    Image img = selected ? ImagesManager.ListOptionsItem_SingleButtonAvtive : ImagesManager.ListOptionsItem_SingleButton;
                                    GraphicsHelper.DrawImageWithDefaultColorKey(g, img, rect, Alignment.MiddleCenter);
                                }
                                else
                                {
                                    using (SolidBrush brush = new SolidBrush(selected ? ThemesManager.Theme.ListOptItemActivedBackClr : ThemesManager.Theme.ListOptItemBackClr))
                                    {
                                        g.FillRectangle(brush, rect);
                                    }
                                    // Width and height less one keep the outline inside rect,
                                    // since DrawRectangle draws one pixel past the size it is
                                    // given.
                                    g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                                }
                                // The option image goes over the slot background and under the
                                // text, so an option can show both.
                                if (OptionImage(i) != null)
                                {
                                    GraphicsHelper.DrawImageWithDefaultColorKey(g, OptionImage(i), rect, Alignment.MiddleCenter);
                                }
                                // A disabled control draws every option text in the disabled
                                // colour, whether selected or not.
                                Color fore = !Enabled ? disabled : (selected ? ThemesManager.Theme.ListOptItemSelectedForeClr : ThemesManager.Theme.ListOptItemForeClr);
                                GraphicsHelper.DrawString(g, OptionText(i), TextFont, fore, rect, Alignment.MiddleCenter);
                            }
                        }
                    }
                }
                // Copied only after the bitmap's Graphics is disposed, so all drawing into the
                // bitmap is finished.
                e.Graphics.DrawImage(bitmap, 0, 0);
            }
        }
    }
}
