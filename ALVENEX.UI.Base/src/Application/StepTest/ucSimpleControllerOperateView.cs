/*
 * Lays out and paints the single-panel simple view of a controller operate control. RelayOut
 * places the labels and standby button using one of two fixed layouts, picked by the control's
 * exact width, and sets the step-panel positions. OnDraw adds a vertical divider in the narrower
 * layout and a dashed separator at y 120.
 */
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using System.Drawing;
using System.Windows.Forms;
namespace ALVENEX.UI.Base.Application.StepTest
{
    internal class ucSimpleControllerOperateView : ucControllerOperateView
    {
        /// <summary>
        /// The two layout widths differ by one pixel and are compared with ==, so any other width
        /// keeps the labels' current fonts and positions and draws no divider.
        /// </summary>
        protected const int WIDTH_NORMAL = 539;
        protected const int WIDTH_MAX = 540;

        public override int SubWndCount
        {
            get { return 1; }
        }

        public ucSimpleControllerOperateView(ucControllerOperate uController)
            : base(uController, ucControllerOperateViewMode.Simple)
        {
        }

        public override void OnDraw(Graphics g)
        {
            // The divider at x 268, from y 0 to 120, appears only in the 539-wide layout; the pen
            // is disposed right after drawing.
            if (this.ControllerControl.Width == WIDTH_NORMAL)
            {
                Pen pen = new Pen(this.ControllerControl.BorderColor, this.ControllerControl.BorderWidth);
                GraphicsHelper.DrawVLine(g, pen, 268, 0, 120);
                pen.Dispose();
            }

            Image image = ImagesManager.DashLine;
            // Source and destination rectangles are both 530 wide at the image's own height, so
            // the dash strip runs from x 5 to 535 starting at y 120.
            System.Drawing.Rectangle destRect = new System.Drawing.Rectangle(5, 120, 530, image.Height);
            System.Drawing.Rectangle srcRect = new System.Drawing.Rectangle(0, 0, 530, image.Height);
            GraphicsHelper.DrawImage(g, image, destRect, srcRect, Alignment.MiddleLeft, null);
        }

        /// <summary>
        /// 计算显示坐标位置
        /// </summary>
        public override void RelayOut()
        {
            this.ControllerControl.Visible = true;
            this.ControllerControl.lblUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;

            int width = this.ControllerControl.Width;
            this.ControllerControl.lblOptions.Location = new Point(5, 5);
            this.ControllerControl.lblSetPoint.Location = new Point(55, 5);
            // Width 539 uses small fonts and keeps the PV label and standby button left of the
            // divider; width 540 uses larger fonts and a 240×60 PV label spread across the
            // control.
            if (width == WIDTH_NORMAL)
            {
                this.ControllerControl.lblPV.Font = ThemesManager.Theme.PVVerySmallFont;
                this.ControllerControl.lblUnit.Font = ThemesManager.Theme.PVUnitMediumFont;
                this.ControllerControl.lblPV.Size = new Size(90, 30);
                this.ControllerControl.lblPV.Location = new Point(40, 55);
                this.ControllerControl.lblUnit.Location = new Point(130, 55);
                this.ControllerControl.lblTime.Location = new Point(130, 93);
                this.ControllerControl.btnStandby.Location = new Point(180, 27);
            }
            else if (width == WIDTH_MAX)
            {
                this.ControllerControl.lblPV.Font = ThemesManager.Theme.PVMediumFont;
                this.ControllerControl.lblUnit.Font = ThemesManager.Theme.PVUnitBigFont;
                this.ControllerControl.lblPV.Size = new Size(240, 60);
                this.ControllerControl.lblPV.Location = new Point(90, 35);
                this.ControllerControl.lblUnit.Location = new Point(350, 30);
                this.ControllerControl.lblTime.Location = new Point(350, 93);
                this.ControllerControl.btnStandby.Location = new Point(445, 27);
            }

            // These positions are static on StepComponent, so they are shared across views and set
            // whatever the width; x 270 sits just right of the divider at 268.
            ucControllerOperateView.StepComponent.PnlStepIndicationsLocation = new Point(5, 122);
            ucControllerOperateView.StepComponent.PnlStepOperationsLocation = new Point(270, 122);
        }
    }
}
