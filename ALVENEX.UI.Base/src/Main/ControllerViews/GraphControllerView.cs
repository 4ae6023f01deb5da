/*
 * Defines the graph layout of a controller view. It reports one sub-window and passes
 * ControllerViewMode.Graph to the base class. RelayOut shows the chart and the y-unit label and
 * hides the view-switch, PV and time labels. It places the graph PV value, unit, options and
 * set-point labels at fixed pixel positions and sizes, colored from the current theme.
 */
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Module.Controller;
using ALVENEX.UI.Base;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using static ALVENEX.Resources.ThemesManager;

namespace ALVENEX.UI.Base.Main.ControllerViews
{
    class GraphControllerView : ControllerView
    {
        #region ControllerControl

        /// <summary>
        /// The graph layout uses a single sub-window.
        /// </summary>
        public override int SubWndCount { get { return 1; } }

        #endregion

        #region 构造函数

        public GraphControllerView(ucController uController) : base(uController, ControllerViewMode.Graph) { }
        #endregion

        #region override

        public override void RelayOut()
        {
            ControllerControl.Chart.Visible = true;
            ControllerControl.lblViewSwitch.Visible = false;

            ControllerControl.lblPVGrapgh.Visible = true;
            ControllerControl.lblPVGrapgh.Location = new Point(370, 1);
            ControllerControl.lblPVGrapgh.ForeColor = Theme.PVGrapghTextClr;
            // Each call assigns a newly created 25-point Arial font to the PV label.
            ControllerControl.lblPVGrapgh.Font = new Font("Arial", 25, FontStyle.Regular);

            ControllerControl.lblUnit.ForeColor = Theme.HighlightTextClr;
            ControllerControl.lblUnit.Location = new Point(500, 6);
            ControllerControl.lblUnit.Size = new Size(50, 40);

            ControllerControl.lblOptions.Location = new Point(170, 1);
            ControllerControl.lblOptions.Size = new System.Drawing.Size(60, 40);

            ControllerControl.lblSetPoint.Location = new Point(230, 1);
            ControllerControl.lblSetPoint.Size = new System.Drawing.Size(120, 40);

            ControllerControl.lblPV.Visible = false;
            ControllerControl.lblTime.Visible = false;
            ControllerControl.lblYUnit.Visible = true;
        }
        #endregion
    }
}
