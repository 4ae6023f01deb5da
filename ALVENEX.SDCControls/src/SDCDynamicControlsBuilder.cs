/*
 * Turns one SDCDrawBase item into the matching list-item control, chooses the control class from
 * the item's DisplayType, and adds it to a parent control. Each call adds at most one control. The
 * static layout constants describe small cells of 100 by 20 pixels. A large column is three small
 * ones, 3 × 100 = 300 pixels, with the same 20-pixel row. The canvas spans three large columns, 3
 * × 300 = 900 pixels. Static readonly fields initialise top to bottom, so each derived constant
 * must stay declared after the ones it reads, or it would read zero.
 */
using System;
using SDCModule.SDCDrawClass;
using System.Drawing;
using System.Windows.Forms;

namespace ALVENEX.SDCControls
{

    /// <summary>
    /// 各式SDC動態元件建立類別
    /// </summary>
    public class SDCDynamicControlsBuilder
    {
        /// <summary>
        /// 小畫布欄的寬度，單位是像素。
        /// </summary>
        public static readonly int SmallColumnStepInPixel = 100;

        /// <summary>
        /// 小畫布欄的高度，單位是像素。
        /// </summary>
        public static readonly int SmallRowStepInPixel = 20;

        /// <summary>
        /// 代表一個大畫布欄的寬度，單位是像素。
        /// </summary>
        public static readonly int DDColumnStepInPixel = SDCDynamicControlsBuilder.SmallColumnStepInPixel * 3;

        /// <summary>
        /// 代表一個大畫布欄的高度，單位是像素。
        /// </summary>
        public static readonly int DDRowStepInPixel = SDCDynamicControlsBuilder.SmallRowStepInPixel;

        /// <summary>
        /// 一般SDC小元件的預設大小
        /// </summary>
        public static readonly Size SmallControlDefaultSizeInPixel = new Size(SDCDynamicControlsBuilder.SmallColumnStepInPixel, SDCDynamicControlsBuilder.SmallRowStepInPixel);

        /// <summary>
        /// 支援的大畫布數。目前定義支援三個大畫布。
        /// </summary>
        public static readonly int SupportDDColumn = 3;

        /// <summary>
        /// 支援的畫布寬度(包括Combo Chart部分)，單位是像素。
        /// </summary>
        public static readonly int CanvasInPixel = SDCDynamicControlsBuilder.SupportDDColumn * DDColumnStepInPixel;

        /// <summary>
        /// 根據設定檔lcrm 的定義，建立不同的DD-Item 元件。
        /// </summary>
        /// <returns>正常建立時，回傳true; 否則，都是false</returns>
        public static bool CreateDynamicControl(Control parentControl, SDCDrawBase controlData)
        {
            bool ret = false;
            // A null item or a null parent returns false before anything is created.
            if ((controlData == null) || (parentControl == null))
            {
                return false;
            }

            // Each case casts controlData with as to the data class its list item expects, so a
            // type mismatch passes null to that constructor rather than throwing at the cast.
            switch (controlData.DisplayType)
            {
                // These eight layout styles share a single control, the table list item built from
                // SDCDrawLayout.
                case SDCModule.menuItemDrawingStyles.menuItemDrawingStyleAsFormat:
                case SDCModule.menuItemDrawingStyles.menuItemDrawingStyleAsText:
                case SDCModule.menuItemDrawingStyles.menuItemDrawingStyleAsADC:
                case SDCModule.menuItemDrawingStyles.menuItemDrawingStyleAsLargeNumber:
                case SDCModule.menuItemDrawingStyles.menuItemDrawingStyleAsTiny:
                case SDCModule.menuItemDrawingStyles.menuItemDrawingStyleAsComboChart:
                case SDCModule.menuItemDrawingStyles.menuItemDrawingStyleAsTable:
                case SDCModule.menuItemDrawingStyles.menuItemDrawingStyleAsGroup:
                    DrawLayoutListItem.SDCDrawTableListItem tableItem = new DrawLayoutListItem.SDCDrawTableListItem((controlData as SDCDrawLayout));
                    if (tableItem != null)
                    {
                        ret = true;
                        parentControl.Controls.Add(tableItem);
                    }
                    break;
                // The bit-enum item comes from the layout item namespace, unlike the plain enum
                // case further down.
                case SDCModule.menuItemDrawingStyles.menuItemDrawingStyleAsBitEnum:
                    DrawLayoutListItem.SDCDrawBitEnumListItem enumItem = new DrawLayoutListItem.SDCDrawBitEnumListItem((controlData as SDCDrawBitEnum));
                    if (enumItem != null)
                    {
                        ret = true;
                        parentControl.Controls.Add(enumItem);
                    }
                    break;
                case SDCModule.menuItemDrawingStyles.menuItemDrawingStyleAsVariable:
                    DrawBaseListItem.SDCDrawVariableListItem variableItem = new DrawBaseListItem.SDCDrawVariableListItem((controlData as SDCDrawVariable));
                    if (variableItem != null)
                    {
                        ret = true;
                        parentControl.Controls.Add(variableItem);
                    }
                    break;
                case SDCModule.menuItemDrawingStyles.menuItemDrawingStyleAsBit:
                    DrawBaseListItem.SDCDrawBitListItem bitItem = new DrawBaseListItem.SDCDrawBitListItem((controlData as SDCDrawBit));
                    if (bitItem != null)
                    {
                        ret = true;
                        parentControl.Controls.Add(bitItem);
                    }
                    break;

                case SDCModule.menuItemDrawingStyles.menuItemDrawingStyleAsEditDisplay:
                    //WA-O可以覆寫到，所以會有控制項。
                    DrawBaseListItem.SDCDrawEditDisplayListItem editDisplayItem = new DrawBaseListItem.SDCDrawEditDisplayListItem((controlData as SDCDrawEditDisplay));
                    if (editDisplayItem != null)
                    {
                        ret = true;
                        parentControl.Controls.Add(editDisplayItem);
                    }
                    break;

                case SDCModule.menuItemDrawingStyles.menuItemDrawingStyleAsEnum:
                    // When its data is non-null, the enum item's constructor registers for update
                    // events and runs an ALL update. Its label and display value are therefore
                    // filled in before it is added to the parent.
                    DrawBaseListItem.SDCDrawEnumListItem enumStructureItem = new DrawBaseListItem.SDCDrawEnumListItem((controlData as SDCDrawEnum));
                    if (enumStructureItem != null)
                    {
                        ret = true;
                        parentControl.Controls.Add(enumStructureItem);
                    }
                    break;
                case SDCModule.menuItemDrawingStyles.menuItemDrawingStyleAsGrid:
                    DrawBaseListItem.SDCDrawGridListItem gridItem = new DrawBaseListItem.SDCDrawGridListItem((controlData as SDCDrawGrid));
                    if (gridItem != null)
                    {
                        ret = true;
                        parentControl.Controls.Add(gridItem);
                    }
                    break;
                case SDCModule.menuItemDrawingStyles.menuItemDrawingStyleAsImage:
                    // Unlike the other cases, the image item is added only if its constructor left
                    // a non-empty HeadText. Otherwise ret stays false and the parent is left
                    // unchanged.
                    DrawBaseListItem.SDCDrawImageListItem imageItem = new DrawBaseListItem.SDCDrawImageListItem((controlData as SDCDrawImage));
                    //Need to have HeadText
                    if (imageItem != null && !String.IsNullOrEmpty(imageItem.HeadText))
                    {
                        ret = true;
                        parentControl.Controls.Add(imageItem);
                    }
                    break;
                case SDCModule.menuItemDrawingStyles.menuItemDrawingStyleAsIndex:
                    DrawBaseListItem.SDCDrawIndexListItem indexItem = new DrawBaseListItem.SDCDrawIndexListItem((controlData as SDCDrawIndex));
                    if (indexItem != null)
                    {
                        ret = true;
                        parentControl.Controls.Add(indexItem);
                    }
                    break;
                case SDCModule.menuItemDrawingStyles.menuItemDrawingStyleAsMethod:
                    DrawBaseListItem.SDCDrawMethodListItem methodItem = new DrawBaseListItem.SDCDrawMethodListItem((controlData as SDCDrawMethod));
                    if (methodItem != null)
                    {
                        ret = true;
                        parentControl.Controls.Add(methodItem);
                    }
                    break;
                // String items get no control and report false. Any style without a case does the
                // same, because the switch has no default.
                case SDCModule.menuItemDrawingStyles.menuItemDrawingStyleAsString:
                    break;
            }
            // True means one control was appended to parentControl.Controls after the controls
            // already there.
            return ret;
        }

    }
}
