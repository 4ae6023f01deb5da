/*
 * A controller operate view for the None mode that, when laid out, just hides the controller
 * control.
 */
using System.Windows.Forms;

namespace ALVENEX.UI.Base.Application.StepTest
{
    internal class ucNoneControllerOperateView : ucControllerOperateView
    {
        public ucNoneControllerOperateView(ucControllerOperate controller)
            : base(controller, ucControllerOperateViewMode.None)
        {
        }

        public override void RelayOut()
        {
            // The control is only hidden; nothing is repositioned.
            this.ControllerControl.Visible = false;
        }
    }
}
