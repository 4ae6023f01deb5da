/*
 * Lays out and draws a ucController in dual mode, where the control shows an external reference
 * reading next to the controller's own readings. RelayOut chooses label positions from the
 * control's height and from whether the controller uses an internal reference. OnDraw draws a
 * dashed separator line between the two areas. GetSeparateLineTop gives both methods the same
 * separator position, so the set point and option labels line up with the drawn line.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Module.Controller;

namespace ALVENEX.UI.Base.Main.ControllerViews
{
    /// <summary>
    /// Dual Controller View
    /// </summary>
    internal class DualControllerView : ControllerView
    {
        /// <summary>
        /// Sub Window Count
        /// </summary>
        public override int SubWndCount
        {
            get
            {
                // Dual mode always reports two sub windows.
                return 2;
            }
        }

        /// <summary>
        /// Dual Controller View Constructor
        /// </summary>
        /// <param name="uController">ucController</param>
        public DualControllerView(ucController uController)
            : base(uController, ControllerViewMode.Dual)
        {

        }

        /// <summary>
        /// Get Separate Line Top
        /// </summary>
        /// <param name="controllerHeight">Controller Height</param>
        /// <param name="isInternalReference">Is Internal Reference</param>
        /// <returns>Separate Line Top</returns>
        private int GetSeparateLineTop(int controllerHeight, bool isInternalReference)
        {
            // Stays 0 when the height passes none of the three checks.
            int separateLineTop = 0;

            // Checks run from the tallest threshold down, so the first one the height reaches
            // decides the result. For example, a height that passes only the 230 check puts the
            // line at 90 with an internal reference and at 196 without one.
            if (controllerHeight >= HEIGHT_VERY_HIGH)
                separateLineTop = isInternalReference ? 190 : 376;
            else if (controllerHeight >= HEIGHT_HIGH)
                separateLineTop = isInternalReference ? 120 : 236;
            else if (controllerHeight >= 230)
                separateLineTop = isInternalReference ? 90 : 196;

            return separateLineTop;
        }

        /// <summary>
        /// On Draw
        /// </summary>
        /// <param name="g">Graphics</param>
        public override void OnDraw(Graphics g)
        {
            // Uses the same helper as RelayOut, so the dashed line falls where the labels were
            // placed.
            int separateLineTop = GetSeparateLineTop(ControllerControl.Height, ControllerControl.Controller.IsInternalReference);
            Image dashLineImage = ImagesManager.DashLine;

            // The line is drawn only with an internal reference. The source rectangle crops the
            // image to 430 px wide, and the target starts at x 108 on the separator row.
            if (dashLineImage != null && ControllerControl.Controller.IsInternalReference)
                GraphicsHelper.DrawImage(g, dashLineImage, new Rectangle(108, separateLineTop, 430, dashLineImage.Height),
                    new Rectangle(0, 0, 430, dashLineImage.Height), Alignment.MiddleLeft, null);
        }

        /// <summary>
        /// Relay Out
        /// </summary>
        public override void RelayOut()
        {
            // Makes the control visible before any layout is applied.
            ControllerControl.Visible = true;

            bool isInternalReference = ControllerControl.Controller.IsInternalReference;
            int controllerHeight = ControllerControl.Height;
            int separateLineTop = GetSeparateLineTop(controllerHeight, isInternalReference);

            // These are the default positions, and they stay in use when the height passes none of
            // the checks below.
            int lblOptionsTop = 2;
            int lblRefPVTop = 35;
            int lblRefUnitTop = 35;
            int lblSetPointTop = 84;
            int lblPVTop = 138;
            int lblUnitTop = 138;
            int btnStandbyTop = 0;

            // Without an internal reference, the PV and unit labels use plain 12-point Arial
            // instead of the theme's large fonts, to match the small 70x28 PV label set further
            // down.
            Font pvBigFont = isInternalReference ? ThemesManager.Theme.PVBigFont : new Font("Arial", 12f, FontStyle.Regular);
            Font    pvUnitBigFont = isInternalReference ? ThemesManager.Theme.PVUnitBigFont : new Font("Arial", 12f, FontStyle.Regular);
            ControllerControl.lblPV.Font = pvBigFont;
            ControllerControl.lblUnit.Font = pvUnitBigFont;

            // Uses the same height tiers as GetSeparateLineTop, so the two must change together.
            if (controllerHeight >= HEIGHT_VERY_HIGH)
            {
                if (isInternalReference)
                {
                    lblRefPVTop = 70;
                    lblRefUnitTop = 70;
                    // Puts the set point just below the separator: on the tallest tier the line is
                    // at 190, so the set point sits at 194.
                    lblSetPointTop = separateLineTop + 4;
                    lblPVTop = 250;
                    lblUnitTop = 250;
                    btnStandbyTop = 250;
                }
                else
                {
                    lblRefPVTop = 155;
                    lblRefUnitTop = 155;
                    // Without an internal reference there is no separator, so the set point moves
                    // to the top and the reference PV sits lower.
                    lblSetPointTop = 4;
                    lblPVTop = 390;
                    lblUnitTop = 390;
                    btnStandbyTop = 150;
                }
            }
            else if (controllerHeight >= HEIGHT_HIGH)
            {
                if (isInternalReference)
                {
                    lblRefPVTop = 40;
                    lblRefUnitTop = 40;
                    lblSetPointTop = separateLineTop + 2;
                    lblPVTop = 180;
                    lblUnitTop = 180;
                    btnStandbyTop = 170;
                }
                else
                {
                    lblRefPVTop = 105;
                    lblRefUnitTop = 105;
                    lblSetPointTop = 2;
                    lblPVTop = 240;
                    lblUnitTop = 240;
                    btnStandbyTop = 100;
                }
            }
            else if (controllerHeight >= 230)
            {
                if (isInternalReference)
                {
                    lblRefPVTop = 32;
                    lblRefUnitTop = 32;
                    lblSetPointTop = separateLineTop + 2;
                    lblPVTop = 140;
                    lblUnitTop = 140;
                    btnStandbyTop = 135;
                }
                else
                {
                    lblRefPVTop = 90;
                    lblRefUnitTop = 90;
                    lblSetPointTop = 2;
                    lblPVTop = 200;
                    lblUnitTop = 200;
                    btnStandbyTop = 85;
                }
            }

            ControllerControl.lblExtOptions.Top = lblOptionsTop;
            ControllerControl.lblExtPV.Top = lblRefPVTop;
            ControllerControl.lblRefUnit.Top = lblRefUnitTop;
            // Reads lblRefUnit.Bottom, so it must run after the line above positions lblRefUnit.
            ControllerControl.lblExRefStabled.Top = ControllerControl.lblRefUnit.Bottom; 
            ControllerControl.lblSetPoint.Top = lblSetPointTop;
            ControllerControl.lblPV.Top = lblPVTop;
            ControllerControl.lblUnit.Top = lblUnitTop;
            ControllerControl.btnStandby.Top = btnStandbyTop;

            // With an internal reference, the controller's own PV becomes the large central
            // reading. Without one, the PV shrinks and the external reference reading dominates.
            if (isInternalReference)
            {
                // Option labels start 2 px under the separator line.
                ControllerControl.lblOptions.Top = separateLineTop + 2;
                ControllerControl.lblPV.Size = new Size(325, 58);
                ControllerControl.lblPV.Left = 125;
                // The PV text switches to the stabled colour once Controller.Entity.TargetArrived
                // is true.
                ControllerControl.lblPV.ForeColor = ALVENEX.Module.Controller.Controller.Entity.TargetArrived ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.NumericLabelForeClr;
                // Placed after lblPV's size and left are set: 125 + 325 + 5 puts the unit at x
                // 455.
                ControllerControl.lblUnit.Left = ControllerControl.lblPV.Right + 5;
                ControllerControl.lblUnit.ForeColor = ThemesManager.Theme.NumericLabelForeClr;
                ControllerControl.lblRefSensorName.Top = lblOptionsTop;
                ControllerControl.lblRefSensorName.Left = 160;
                ControllerControl.lblRefSensorName.Alignment = Alignment.MiddleLeft;

                // The time label sits under the unit and the state label under the PV, so both
                // follow the positions set just above.
                ControllerControl.lblTime.Top = ControllerControl.lblUnit.Bottom + 5;
                ControllerControl.lblTime.Left = ControllerControl.lblUnit.Left;
                ControllerControl.lblCurrentState.Top = ControllerControl.lblPV.Bottom + 5;
                ControllerControl.lblCurrentState.Left = ControllerControl.lblPV.Left;

                ControllerControl.lblExRefStabled.Visible = true;

            }
            else
            {
                // Option labels share the PV row here instead of sitting under a separator.
                ControllerControl.lblOptions.Top = lblPVTop;
                ControllerControl.lblPV.Size = new Size(70, 28);
                ControllerControl.lblPV.Left = 150;
                ControllerControl.lblPV.ForeColor = ThemesManager.Theme.LabelForeClr;
                // With the small PV label, 150 + 70 + 5 puts the unit at x 225.
                ControllerControl.lblUnit.Left = ControllerControl.lblPV.Right + 5;
                ControllerControl.lblUnit.ForeColor = ThemesManager.Theme.LabelForeClr;
                ControllerControl.lblRefSensorName.Top = lblSetPointTop;
                ControllerControl.lblRefSensorName.Left = 440;
                ControllerControl.lblRefSensorName.Alignment = Alignment.MiddleRight;

                // The time label goes under the reference unit instead, because that reading is
                // the prominent one in this layout.
                ControllerControl.lblTime.Top = ControllerControl.lblRefUnit.Bottom + 5;
                ControllerControl.lblTime.Left = ControllerControl.lblRefUnit.Left;
                ControllerControl.lblCurrentState.Top = ControllerControl.lblPV.Bottom + 5;
                ControllerControl.lblCurrentState.Left = ControllerControl.lblPV.Left;

                ControllerControl.lblExRefStabled.Visible = false;
            }

            // The item button fills the control's height less 8 px and is resized on every
            // relayout.
            ControllerControl.btnItem.Height = controllerHeight - 8;
            ControllerControl.lblExtOptions.Visible = true;
            ControllerControl.lblExtPV.Visible = true;
            ControllerControl.lblRefUnit.Visible = true;
            ControllerControl.lblRefSensorName.Visible = true;
            // The reference reading always uses the theme's large fonts and highlight colour,
            // whichever branch ran above.
            ControllerControl.lblExtPV.Font = ThemesManager.Theme.PVBigFont;
            ControllerControl.lblRefUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            ControllerControl.lblRefUnit.Font = ThemesManager.Theme.PVUnitBigFont;
            ControllerControl.lblPV.Visible = true;
            ControllerControl.lblTime.Visible = true;
        }
    }
}
