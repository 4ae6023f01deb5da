/*
 * Numeric and symbol layout for the keyboard base: the constructor builds four rows of keys whose
 * rectangles tile a 540-pixel-wide panel in 55-pixel rows, and the base class then hit-tests and
 * paints them. Digits and symbols are Alpha keys, space, '\b' and '\r' are BackgroundFunction
 * keys, and the keys built with two rectangles are Function keys added after the table. Row 4
 * starts with either one wide Function key or two narrow ones, depending on
 * IsSupportLanguageChange. RefreshPanelKey swaps the first key of row 3 for a fresh one.
 */
namespace ALVENEX.Windows.Forms.Keyboard
{
    using System.Collections.Generic;
    using System.Drawing;

    public class ucNumericKeyPanel : ucKeyPanel
    {
        public ucNumericKeyPanel(bool isSupportCH, bool isChinese, Image normal, Image active, Image disable)
            : base(isSupportCH, isChinese, normal, active, disable){
            // Called here rather than by the base, after the base constructor has stored
            // IsSupportLanguageChange, which the layout reads.
            this.InitialPanelKeys();
        }

        protected override void InitialPanelKeys()
        {
            // Row 1 has ten 54-wide keys covering x 0 to 540, and row 2 has nine 60-wide keys that
            // also end at 540. Row 3 starts at x 81 and row 4 at x 162, which leaves room for the
            // Function keys inserted below.
            KeyButtons = new Dictionary<int, List<ucKeyButton>>
                             {
                                 {
                                     1, new List<ucKeyButton>
                                            {
                                                new ucKeyButton(ucKeyType.Alpha,'1',new Rectangle(0,0,54,55)),
                                                new ucKeyButton(ucKeyType.Alpha,'2',new Rectangle(54,0,54,55)),
                                                new ucKeyButton(ucKeyType.Alpha,'3',new Rectangle(108,0,54,55)),
                                                new ucKeyButton(ucKeyType.Alpha,'4',new Rectangle(162,0,54,55)),
                                                new ucKeyButton(ucKeyType.Alpha,'5',new Rectangle(216,0,54,55)),
                                                new ucKeyButton(ucKeyType.Alpha,'6',new Rectangle(270,0,54,55)),
                                                new ucKeyButton(ucKeyType.Alpha,'7',new Rectangle(324,0,54,55)),
                                                new ucKeyButton(ucKeyType.Alpha,'8',new Rectangle(378,0,54,55)),
                                                new ucKeyButton(ucKeyType.Alpha,'9',new Rectangle(432,0,54,55)),
                                                new ucKeyButton(ucKeyType.Alpha,'0',new Rectangle(486,0,54,55))
                                            }
                                     },
                                 {
                                     2, new List<ucKeyButton>
                                            {
                                                new ucKeyButton(ucKeyType.Alpha,'-',new Rectangle(0,55,60,55)),
                                                new ucKeyButton(ucKeyType.Alpha,'+',new Rectangle(60,55,60,55)),
                                                new ucKeyButton(ucKeyType.Alpha,'*',new Rectangle(120,55,60,55)),
                                                new ucKeyButton(ucKeyType.Alpha,'/',new Rectangle(180,55,60,55)),
                                                new ucKeyButton(ucKeyType.Alpha,'(',new Rectangle(240,55,60,55)),
                                                new ucKeyButton(ucKeyType.Alpha,')',new Rectangle(300,55,60,55)),
                                                new ucKeyButton(ucKeyType.Alpha,'=',new Rectangle(360,55,60,55)),
                                                new ucKeyButton(ucKeyType.Alpha,'"',new Rectangle(420,55,60,55)),
                                                new ucKeyButton(ucKeyType.Alpha,'\'',new Rectangle(480,55,60,55))
                                            }
                                     },
                                 {
                                     3, new List<ucKeyButton>
                                            {
                                                new ucKeyButton(ucKeyType.Alpha,'°',new Rectangle(81,110,54,55)),
                                                new ucKeyButton(ucKeyType.Alpha,':',new Rectangle(135,110,54,55)),
                                                new ucKeyButton(ucKeyType.Alpha,',',new Rectangle(189,110,54,55)),
                                                new ucKeyButton(ucKeyType.Alpha,'?',new Rectangle(243,110,54,55)),
                                                new ucKeyButton(ucKeyType.Alpha,'!',new Rectangle(297,110,54,55)),
                                                new ucKeyButton(ucKeyType.Alpha,'.',new Rectangle(351,110,54,55)),
                                                new ucKeyButton(ucKeyType.Alpha,'_',new Rectangle(405,110,54,55)),
                                                new ucKeyButton(ucKeyType.BackgroundFunction,'\b',new Rectangle(459,110,81,55))
                                            }
                                     },
                                 {
                                     4, new List<ucKeyButton>
                                            {  
                                                new ucKeyButton(ucKeyType.BackgroundFunction,' ',new Rectangle(162,165,216,55)),
                                                new ucKeyButton(ucKeyType.BackgroundFunction,'\r',new Rectangle(378,165,162,55))
                                            }
                                     }
                             };

            // Placed at index 0 of row 3; its second rectangle, (0,110,81,55), covers the gap
            // before the first symbol key at x 81.
            KeyButtons[3].Insert(0,new ucKeyButton(ucKeyType.Function,'\u0014',new Rectangle(243,55,81,55),
                new Rectangle(0,110,81,55)));

            // The left 162 pixels of row 4 hold either two 81-wide Function keys, whose second
            // rectangles span x 0 to 81 and 81 to 162, or one 162-wide key.
            if (this.IsSupportLanguageChange)
            {
                KeyButtons[4].Insert(0,new ucKeyButton(ucKeyType.Function,'\u0012',new Rectangle(162,55,81,55),
                   new Rectangle(0,165,81,55)));

                // Inserted at 0 after the other key, so the row order becomes this key, the
                // previous one, space, then '\r'. The order matters only at the shared edge x 81,
                // where the first key in the list wins the hit test.
                KeyButtons[4].Insert(0,new ucKeyButton(ucKeyType.Function,'\u0011',new Rectangle(405,0,81,55),
                    new Rectangle(81,165,81,55)));
            }
            else
            {
                KeyButtons[4].Insert(0,new ucKeyButton(ucKeyType.Function,'\u0012',new Rectangle(0,55,162,55),
                   new Rectangle(0,165,162,55)));

            }
        }

        public override void RefreshPanelKey(bool isChineseInput)
        {
            this.IsChineseInput = isChineseInput;
            // Requires row 3 to be non-empty; index 0 holds the key inserted by InitialPanelKeys.
            KeyButtons[3].RemoveAt(0);
            // The replacement is built from the same values as in InitialPanelKeys, so any state
            // set on the old button after construction is dropped.
            KeyButtons[3].Insert(0, new ucKeyButton(ucKeyType.Function, '\u0014', new Rectangle(243, 55, 81, 55),
                new Rectangle(0, 110, 81, 55)));
        }
    }
}
