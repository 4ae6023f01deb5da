/*
 * Lays out the single-value controller display. RelayOut reads the control's current height and
 * picks vertical offsets for the option row, PV value, unit and standby button from three height
 * bands. It then hides the secondary PV and reference labels and applies the large theme fonts.
 * Finally it places the time and state labels relative to the unit and PV labels it has just
 * positioned. The view reports one sub-window.
 */
using System;
using SelreFen.Application.Core;
using SelreFen.OS;
using SelreFen.Formulae;
using ALVENEX.Core;
using ALVENEX.Communication;
using ALVENEX.Core.Module;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Module.Electric;

namespace ALVENEX.UI.Base.Main.ControllerViews
{
    /// <summary>
    /// ControllerView는 주 인터페이스에서 Controller 영역의 Display 형태를 의미한다.
    /// 여러 형태의 Controller Display Option을 혼용될 수 있도록 SingleControllerView, DualControllerView로 분리하여 구성하였다.
    /// </summary>
    internal class SingleControllerView : ControllerView
    {
        /// <summary>
        /// View Counts.
        /// </summary>
        public override int SubWndCount
        {
            // One value area is shown, unlike a multi-area mode.
            get { return 1; }
        }


        /// <summary>
        /// Defines <see cref="SingleControllerView"/> object.
        /// </summary>
        /// <param name="uController"><see cref="ucController"/> object to get Size Top Location is different by Controller Height.</param>
        public SingleControllerView(ucController uController)
            : base(uController, ControllerViewMode.Single)
        {
        }

        /// <summary>
        /// 배치를 다시 해준다.
        /// </summary>
        public override void RelayOut()
        {
            ControllerControl.Visible = true;
            int height = ControllerControl.Height;

            // These defaults apply when the height fails every band test below. For example, a
            // height under 210 that is also below HEIGHT_VERY_HIGH keeps itemTop 2 and all other
            // tops at 0.
            int itemTop = 2;          //Option Top Postion
            int valueTop = 0;         //PV Top
            int unitTop = 0;          //Unit Top
            int standbyIconTop = 0;   //StandbyIcon Top

            // The bands are tested top-down and the first match wins. For example, a height of 220
            // that is below HEIGHT_VERY_HIGH fails the 230 test and takes the 210 band: item 4, PV
            // and unit 80, standby 75.
            if (height >= HEIGHT_VERY_HIGH)
            {
                itemTop = 8;
                valueTop = 160;
                unitTop = 160;
                standbyIconTop = 150;
            }
            else if (height >= 230)
            {
                itemTop = 4;
                valueTop = 85;
                unitTop = 85;
                standbyIconTop = 80;
            }
            else if (height >= 210)
            {
                itemTop = 4;
                valueTop = 80;
                unitTop = 80;
                standbyIconTop = 75;
            }

            ControllerControl.lblOptions.Image = ImagesManager.Ch_Int_Item;
            // The item button tracks the control height minus 8, so it is resized on every
            // relayout and not only once.
            ControllerControl.btnItem.Height = height - 8;


            // Secondary-value and reference labels are hidden because this mode shows only the
            // primary PV.
            ControllerControl.lblExtOptions.Visible = false;//Thermistor Option
            ControllerControl.lblExtPV.Visible = false;     //MultiDrop에서 PV_value2
            ControllerControl.lblRefUnit.Visible = false;
            ControllerControl.lblRefSensorName.Visible = false;
            ControllerControl.lblExRefStabled.Visible = false;
            ControllerControl.lblPV.Font = ThemesManager.Theme.PVBigFont;
            ControllerControl.lblUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            ControllerControl.lblUnit.Font = ThemesManager.Theme.PVUnitBigFont;

            // Fonts and colours are also set on the hidden secondary labels, so they look
            // consistent if something makes them visible later.
            ControllerControl.lblExtPV.Font = ThemesManager.Theme.PVBigFont;
            ControllerControl.lblRefUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            ControllerControl.lblRefUnit.Font = ThemesManager.Theme.PVUnitBigFont;

            ControllerControl.lblOptions.Top = itemTop;
            ControllerControl.lblSetPoint.Top = itemTop;
            ControllerControl.lblPV.Top = valueTop;
            ControllerControl.lblUnit.Top = unitTop;
            ControllerControl.btnStandby.Top = standbyIconTop;

            // This must run after lblUnit.Top is set above, because Bottom is derived from the new
            // Top. Moving it earlier would place the time label against the old position.
            ControllerControl.lblTime.Top = ControllerControl.lblUnit.Bottom + 5;
            ControllerControl.lblTime.Left = ControllerControl.lblUnit.Left;

            // The state label sits 5 px under the PV label and is left-aligned with it, so it
            // depends on lblPV.Top being assigned first.
            ControllerControl.lblCurrentState.Top = ControllerControl.lblPV.Bottom + 5;
            ControllerControl.lblCurrentState.Left = ControllerControl.lblPV.Left;

            ControllerControl.lblPV.Visible = true;
            ControllerControl.lblTime.Visible = true;
        }

    }
}
