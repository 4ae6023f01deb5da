/*
 * Builds the uppercase layout of an on-screen keyboard as a dictionary of four numbered rows of
 * key buttons, each with fixed pixel rectangles. It then adds function keys that depend on whether
 * language switching is supported and whether Chinese input is on. InitialPanelKeys reads
 * IsSupportLanguageChange and IsChineseInput, so it runs after the base constructor has received
 * the flags. RefreshPanelKey later swaps only the first key of row 3, which relies on
 * InitialPanelKeys having put the function key at that index.
 */
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ALVENEX.Windows.Forms.Keyboard
{
    /// <summary>
    /// Represents a key panel of Keyboard which mode is Uppercase.
    /// </summary>
    public class ucUppercaseKeyPanel : ucKeyPanel
    {
        /// <summary>
        /// UppercaseKeyPanel Constructor
        /// </summary>
        public ucUppercaseKeyPanel(bool isSupportCH, bool isChinese, Image normal, Image active, Image disable)
            : base(isSupportCH, isChinese, normal, active, disable)
        {
            // Builds the rows once at construction; a later call to InitialPanelKeys would assign
            // a fresh dictionary and discard any key swapped in by RefreshPanelKey.
            InitialPanelKeys();
        }

        /// <summary>
        /// Initialize Keyboard panel's keys
        /// </summary>
        protected override void InitialPanelKeys()
        {
            // Rows are keyed 1 to 4 from top to bottom, and every key is 55 pixels high. Row n
            // sits at y = 55 × (n − 1), so row 3 starts at 110 and row 4 at 165.
            Dictionary<int, List<ucKeyButton>> panelKeys = new Dictionary<int, List<ucKeyButton>>();
            // Ten letter keys, each 54 wide, span x 0 to 540 (10 × 54).
            panelKeys.Add(1, new List<ucKeyButton>() {
                new ucKeyButton(ucKeyType.Alpha, 'Q', new Rectangle(0, 0, 54, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'W', new Rectangle(54, 0, 54, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'E', new Rectangle(108, 0, 54, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'R', new Rectangle(162, 0, 54, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'T', new Rectangle(216, 0, 54, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'Y', new Rectangle(270, 0, 54, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'U', new Rectangle(324, 0, 54, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'I', new Rectangle(378, 0, 54, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'O', new Rectangle(432, 0, 54, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'P', new Rectangle(486, 0, 54, 55))});
            // Nine keys of width 60 span x 0 to 540 (9 × 60).
            panelKeys.Add(2, new List<ucKeyButton>() {
                new ucKeyButton(ucKeyType.Alpha, 'A', new Rectangle(0, 55, 60, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'S', new Rectangle(60, 55, 60, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'D', new Rectangle(60 * 2, 55, 60, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'F', new Rectangle(60 * 3, 55, 60, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'G', new Rectangle(60 * 4, 55, 60, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'H', new Rectangle(60 * 5, 55, 60, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'J', new Rectangle(60 * 6, 55, 60, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'K', new Rectangle(60 * 7, 55, 60, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'L', new Rectangle(60 * 8, 55, 60, 55))});
            // Letters start at x 81, leaving 0 to 81 free for the function key inserted below.
            // Back sits at 81 + 54 × 7 = 459 with width 81, so the row ends at 540.
            panelKeys.Add(3, new List<ucKeyButton>() {
                new ucKeyButton(ucKeyType.Alpha, 'Z', new Rectangle(81, 110, 54, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'X', new Rectangle(81 + 54, 110, 54, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'C', new Rectangle(81 + 54 * 2, 110, 54, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'V', new Rectangle(81 + 54 * 3, 110, 54, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'B', new Rectangle(81 + 54 * 4, 110, 54, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'N', new Rectangle(81 + 54 * 5, 110, 54, 55)),
                new ucKeyButton(ucKeyType.Alpha, 'M', new Rectangle(81 + 54 * 6, 110, 54, 55)),
                new ucKeyButton(ucKeyType.BackgroundFunction, (char)Keys.Back, new Rectangle(81 + 54 * 7, 110, 81, 55))});
            // Space covers x 162 to 378 and Enter 378 to 540, leaving 0 to 162 free for the
            // function keys added below.
            panelKeys.Add(4, new List<ucKeyButton>() {
                new ucKeyButton(ucKeyType.BackgroundFunction, (char)Keys.Space, new Rectangle(0 + 81 * 2, 110 + 55, 216, 55)),
                new ucKeyButton(ucKeyType.BackgroundFunction, (char)Keys.Enter, new Rectangle(378, 110 + 55, 81 * 2, 55))});
            KeyButtons = panelKeys;
            // The flags choose the key placed at index 0 of row 3 and the keys at the front of row
            // 4. Their second rectangle lies in the free slot (0 to 81 in row 3, 0 to 162 in row
            // 4), while the first rectangle differs by key.
            if (IsSupportLanguageChange)
            {
                if (IsChineseInput)
                {
                    // With Chinese input the row-3 key is Keys.Packet, otherwise it is ShiftKey;
                    // the two differ only in key code and in the y of the first rectangle (0
                    // versus 55).
                    KeyButtons[3].Insert(0, new ucKeyButton(ucKeyType.Function, (char)Keys.Packet, new Rectangle(81 * 4, 0 + 55 * 0, 81, 55), new Rectangle(0, 55 * 2, 81, 55)));
                }
                else
                {
                    KeyButtons[3].Insert(0, new ucKeyButton(ucKeyType.Function, (char)Keys.ShiftKey, new Rectangle(81 * 4, 0 + 55 * 1, 81, 55), new Rectangle(0, 55 * 2, 81, 55)));
                }
                // Both row-4 keys are inserted at index 0, so H (inserted last, at x 0) ends up
                // first and I (at x 81) second, ahead of Space and Enter.
                KeyButtons[4].Insert(0, new ucKeyButton(ucKeyType.Function, (char)Keys.I, new Rectangle(81 * 5, 0 + 55 * 0, 81, 55), new Rectangle(81, 55 * 3, 81, 55)));
                KeyButtons[4].Insert(0, new ucKeyButton(ucKeyType.Function, (char)Keys.H, new Rectangle(81 * 2, 0 + 55 * 0, 81, 55), new Rectangle(0, 55 * 3, 81, 55)));
            }
            else
            {
                // Without language switching the row-3 key is always ShiftKey, and row 4 gets one
                // double-width Menu key filling x 0 to 162.
                KeyButtons[3].Insert(0, new ucKeyButton(ucKeyType.Function, (char)Keys.ShiftKey, new Rectangle(81 * 4, 0 + 55 * 1, 81, 55), new Rectangle(0, 110, 81, 55)));
                KeyButtons[4].Insert(0, new ucKeyButton(ucKeyType.Function, (char)Keys.Menu, new Rectangle(0, 0, 81*2, 55), new Rectangle(0, 55 * 3, 81*2, 55)));
            }
        }

        /// <summary>
        /// Refresh all keys of the Panel
        /// </summary>
        /// <param name="isChineseInput"></param>
        public override void RefreshPanelKey(bool isChineseInput)
        {
            // Row 4 is not touched here, so its function keys stay as InitialPanelKeys built them.
            IsChineseInput = isChineseInput;
            if (IsSupportLanguageChange)
            {
                // Drops the function key that InitialPanelKeys put at the front of row 3; row 3
                // always holds it after construction, so the list is not empty here.
                KeyButtons[3].RemoveAt(0);
                if (IsChineseInput)
                {
                    KeyButtons[3].Insert(0, new ucKeyButton(ucKeyType.Function, (char)Keys.Packet, new Rectangle(81 * 4, 0 + 55 * 0, 81, 55), new Rectangle(0, 55 * 2, 81, 55)));
                }
                else
                {
                    KeyButtons[3].Insert(0, new ucKeyButton(ucKeyType.Function, (char)Keys.ShiftKey, new Rectangle(81 * 4, 0 + 55 * 1, 81, 55), new Rectangle(0, 55 * 2, 81, 55)));
                }
            }
            else
            {
                // The same ShiftKey is rebuilt whatever isChineseInput says, and its second
                // rectangle (0, 110) equals the one built at construction.
                KeyButtons[3].RemoveAt(0);
                KeyButtons[3].Insert(0, new ucKeyButton(ucKeyType.Function, (char)Keys.ShiftKey, new Rectangle(81 * 4, 0 + 55 * 1, 81, 55), new Rectangle(0, 55 * 2, 81, 55)));
            }
        }
    }
}
