/*
 * An on-screen keyboard that holds two key panels, one of letters and one of digits and symbols,
 * and shows one at a time through currentPanel. The key faces of each panel are rendered here into
 * three bitmaps (normal, pressed, disabled) from the panel's own key rectangles and labels;
 * painting and hit-testing are handed to the current panel. Releasing the pointer on a key returns
 * a packed int, which is unpacked into a key type and a character and routed by OnKey. Function
 * keys change the panel, the letter case or the language and repaint; Enter raises
 * OnKeyboardEnter; every other key raises OnFullKeyboardClick. Rebuilding the panels always
 * returns to the letter panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms.Keyboard;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// Full keyboard (540 x 221) made of two key panels, letters and digits/symbols. Character
    /// keys raise OnFullKeyboardClick, Enter raises OnKeyboardEnter; the function keys switch the
    /// panel (Menu), the letter case (Shift, Capital) and the input language (H).
    /// </summary>
    public class ucKeypad : ucBaseControl
    {
        public event OnFullKeyboardClickEventHander OnFullKeyboardClick;
        public event OnKeyboardEnterEventHander OnKeyboardEnter;
        public event OnKeyboardLanguageChangedEventHandler OnKeyboardLanguageChanged;

        private ucKeyPanel alphaPanel;
        private ucKeyPanel numericPanel;
        private ucKeyPanel currentPanel;
        private bool isChinese;
        private bool isSupportLanguageChange;
        /// <summary>
        /// Shift and Capital flip this flag; it changes both the letter labels painted into the
        /// letter panel and the character passed to OnFullKeyboardClick.
        /// </summary>
        private bool lowerCase;

        public ucKeypad()
        {
            Size = new Size(540, 221);
            Font = new Font("Arial", 16f, FontStyle.Bold);
            // Font has to be set before this call, because PaintPanel draws the key labels with
            // it.
            BuildPanels();
        }

        public bool IsChinese
        {
            get { return isChinese; }
            set
            {
                isChinese = value;
                // Both panels are told the new language, and Invalidate repaints the current one.
                alphaPanel.RefreshPanelKey(value);
                numericPanel.RefreshPanelKey(value);
                Invalidate();
            }
        }

        public bool IsSupportLanguageChange
        {
            get { return isSupportLanguageChange; }
            set
            {
                // Only a real change rebuilds, because rebuilding replaces both panels, repaints
                // all six backgrounds and returns to the letter panel.
                if (isSupportLanguageChange != value)
                {
                    isSupportLanguageChange = value;
                    BuildPanels();
                }
            }
        }

        private void BuildPanels()
        {
            alphaPanel = new ucUppercaseKeyPanel(isSupportLanguageChange, isChinese, null, null, null);
            numericPanel = new ucNumericKeyPanel(isSupportLanguageChange, isChinese, null, null, null);
            PaintBackgrounds(alphaPanel);
            PaintBackgrounds(numericPanel);
            currentPanel = alphaPanel;
            Invalidate();
        }

        /// <summary>
        /// The panels draw their keys from background pictures; they are painted here from the
        /// panel's own key layout: normal, pressed and disabled faces with the key labels.
        /// </summary>
        private void PaintBackgrounds(ucKeyPanel panel)
        {
            // Normal and disabled faces share the button back colour and differ only in text
            // colour; the pressed face uses the active back and text colours.
            panel.NormalBackground = PaintPanel(panel, ThemesManager.Theme.ButtonBackClr, ThemesManager.Theme.ForeColor);
            panel.ActiveBackground = PaintPanel(panel, ThemesManager.Theme.ButtonActivedBackClr, ThemesManager.Theme.ActivedTextClr);
            panel.DisableBackground = PaintPanel(panel, ThemesManager.Theme.ButtonBackClr, ThemesManager.Theme.DisabledTextClr);
        }

        private Bitmap PaintPanel(ucKeyPanel panel, Color back, Color fore)
        {
            // The bitmap has the control's fixed 540 x 221 size, so each key rectangle maps one to
            // one onto it.
            Bitmap bitmap = new Bitmap(540, 221);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Pen pen = new Pen(ThemesManager.Theme.ButtonBorderClr))
            using (SolidBrush brush = new SolidBrush(back))
            {
                // The gaps between keys keep the theme background colour.
                g.Clear(ThemesManager.Theme.BackColor);
                foreach (var row in panel.KeyButtons.Values)
                {
                    foreach (ucKeyButton key in row)
                    {
                        Rectangle rc = key.DestinateRec;
                        // Each key is inset by one pixel on every side, so neighbouring keys show
                        // a gap. The outline is one pixel smaller because DrawRectangle covers
                        // width + 1 pixels: a 60 x 40 key at (0,0) is filled at (1,1,58,38) and
                        // outlined at (1,1,57,37), and both end at x 58.
                        g.FillRectangle(brush, rc.X + 1, rc.Y + 1, rc.Width - 2, rc.Height - 2);
                        g.DrawRectangle(pen, rc.X + 1, rc.Y + 1, rc.Width - 3, rc.Height - 3);
                        GraphicsHelper.DrawString(g, KeyLabel(key), Font, fore, rc, Alignment.MiddleCenter);
                    }
                }
            }
            return bitmap;
        }

        private string KeyLabel(ucKeyButton key)
        {
            // Letter keys show their character, lowered when lowerCase is set; for every other
            // key, KeyChar is read as a Keys code to pick the names below.
            if (key.Type == ucKeyType.Alpha)
            {
                return lowerCase ? char.ToLower(key.KeyChar).ToString() : key.KeyChar.ToString();
            }
            switch ((Keys)key.KeyChar)
            {
                case Keys.Back: return "Back";
                case Keys.Space: return "Space";
                case Keys.Enter: return "Enter";
                case Keys.ShiftKey:
                case Keys.Capital: return "Shift";
                // The Menu key is labelled with the panel it switches to.
                case Keys.Menu: return currentPanel == numericPanel ? "ABC" : "123";
                // The H key is labelled with the language it switches to.
                case Keys.H: return isChinese ? "EN" : "中";
                case Keys.I:
                case Keys.Packet: return string.Empty;
            }
            // Any other key, such as a digit or a symbol, is labelled with its own character.
            return key.KeyChar.ToString();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (Enabled && !Locked)
            {
                // The panel gets a Graphics on the control's surface, which is disposed as soon as
                // the call returns.
                using (Graphics g = CreateGraphics())
                {
                    currentPanel.OnMouseDown(g, e.X, e.Y);
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (Enabled && !Locked)
            {
                int key;
                using (Graphics g = CreateGraphics())
                {
                    key = currentPanel.OnMouseUp(g, e.X, e.Y);
                }
                // A return value of 0 means no key was reported, so no event is raised.
                if (key != 0)
                {
                    // The panel packs the key type's bytes high first in the low half and the
                    // character's bytes high first in the upper half.
                    ucKeyType type = (ucKeyType)(((key & 0xff) << 8) | ((key >> 8) & 0xff));
                    // For example, Enter carries '\r' (0x000D) as byte 2 = 0x00 and byte 3 = 0x0D,
                    // so key & 0xFFFF0000 is 0x0D000000; this unpacks to (0x00 << 8) | 0x0D =
                    // 0x0D.
                    char keyChar = (char)((((key >> 16) & 0xff) << 8) | ((key >> 24) & 0xff));
                    OnKey(type, keyChar);
                }
            }
            base.OnMouseUp(e);
        }

        private void OnKey(ucKeyType type, char keyChar)
        {
            // The touch sound plays for every decoded key, function keys included.
            Utils.TouchingSound();
            if (type == ucKeyType.Function)
            {
                switch ((Keys)keyChar)
                {
                    case Keys.Menu:
                        // Switching panels only changes which panel is painted and hit-tested;
                        // both panels keep their backgrounds.
                        currentPanel = currentPanel == alphaPanel ? numericPanel : alphaPanel;
                        break;
                    case Keys.ShiftKey:
                    case Keys.Capital:
                        lowerCase = !lowerCase;
                        // Only the letter panel is repainted, because only the labels of Alpha
                        // keys depend on the case.
                        PaintBackgrounds(alphaPanel);
                        break;
                    case Keys.H:
                        // Setting the property refreshes both panels before listeners are told the
                        // new value.
                        IsChinese = !isChinese;
                        if (OnKeyboardLanguageChanged != null)
                        {
                            OnKeyboardLanguageChanged(isChinese);
                        }
                        break;
                }
                // Every function key ends with a repaint and raises no character event.
                Invalidate();
                return;
            }
            // Enter is recognised by its carriage-return character, not by its key type.
            if (keyChar == '\r')
            {
                if (OnKeyboardEnter != null)
                {
                    OnKeyboardEnter();
                }
            }
            else if (OnFullKeyboardClick != null)
            {
                // The case is applied here as well, because Shift does not change the key's own
                // KeyChar.
                OnFullKeyboardClick(lowerCase ? char.ToLower(keyChar) : keyChar);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            currentPanel.OnPaint(e.Graphics);
        }

        /// <summary>
        /// This is left empty, so WinForms does not clear the area before OnPaint runs.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
