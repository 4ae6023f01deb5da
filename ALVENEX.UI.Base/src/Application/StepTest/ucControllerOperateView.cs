/*
 * Lays out an operator control in one of several view modes. The abstract base stores the control
 * and the mode. Its constructor also moves the single static StepComponent onto that control, so
 * whichever view was built last owns it. The standard view places labels, the standby button and
 * the step panels according to the control's height, with separate positions for 330 and 480.
 * GetView chooses the subclass from the mode, and any mode other than Standard or Simple gets the
 * None view.
 */
using System.Drawing;
using ALVENEX.Resources;

namespace ALVENEX.UI.Base.Application.StepTest
{
    /// <summary>
    /// 显示部分
    /// </summary>
    internal abstract class ucControllerOperateView
    {
        #region 属性
        protected ucControllerOperate ControllerControl
        {
            get { return controllerControl; }
            private set { controllerControl = value; }
        }

        /// <summary>
        /// 控制器窗口显示模式
        /// </summary>
        public ucControllerOperateViewMode ViewMode
        {
            get { return viewMode; }
            private set { viewMode = value; }
        }

        /// <summary>
        /// 子窗口数量
        /// </summary>
        public virtual int SubWndCount
        {
            get { return 0; }
        }
        #endregion

        #region 变量
        //交流表控制器实体
        private ucControllerOperate controllerControl = null;
        private ucControllerOperateViewMode viewMode = ucControllerOperateViewMode.None;
        #endregion

        /// <summary>
        /// Private, so a subclass has to pass a control and a mode through the public constructor.
        /// </summary>
        private ucControllerOperateView()
        { }

        public ucControllerOperateView(ucControllerOperate uController, ucControllerOperateViewMode ctrlViewMode)
        {
            this.ControllerControl = uController;
            this.ViewMode = ctrlViewMode;
            // StepComponent is static, so this moves the one shared component onto this control;
            // building a second view takes it away from the first view's control.
            StepComponent.Parent = this.ControllerControl;
        }

        public virtual void OnDraw(Graphics g)
        {
            
        }

        #region 静态

        /// <summary>
        /// 界面布局
        /// </summary>
        public virtual void RelayOut()
        { }

        /// <summary>
        /// One instance shared by every view; each standard RelayOut overwrites its panel
        /// locations.
        /// </summary>
        public static StepFunctionComponent StepComponent = new StepFunctionComponent();
        #endregion
    }


    /// <summary>
    /// 标准窗口
    /// </summary>
    internal class ucStandardControllerOperateView : ucControllerOperateView
    {
        /// <summary>
        /// RelayOut matches only these exact heights and does not pick the nearest one.
        /// </summary>
        protected const int HEIGHT_NORMAL = 330;
        protected const int HEIGHT_MAX = 480;

        public override int SubWndCount
        {
            get { return 1; }
        }

        public ucStandardControllerOperateView(ucControllerOperate uController)
            : base(uController, ucControllerOperateViewMode.Standard)
        { }

        /// <summary>
        /// 界面布局
        /// </summary>
        public override void RelayOut()
        {
            ControllerControl.Visible = true;
            
            ControllerControl.lblPV.Font = ThemesManager.Theme.PVBigFont;
            ControllerControl.lblUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            ControllerControl.lblUnit.Font = ThemesManager.Theme.PVUnitBigFont;
            ControllerControl.lblPV.Size = new Size(260, 58);
            // The height is read after the fonts and the PV size are set; the branch below places
            // only the middle-row controls.
            int height = ControllerControl.Height;
            ControllerControl.lblOptions.Location = new Point(5, 5);
            ControllerControl.lblSetPoint.Location = new Point(55, 5);
            StepComponent.PnlStepIndicationsLocation = new Point(400, 5);

            // For any other height, such as 400, only the fonts, the PV size and the top-row
            // positions change; lblPV, lblUnit, lblTime, btnStandby and the operations panel keep
            // their earlier locations.
            if (height == HEIGHT_NORMAL)
            {
                ControllerControl.lblPV.Location = new Point(90, 125);
                ControllerControl.lblUnit.Location = new Point(350, 120);
                ControllerControl.lblTime.Location = new Point(350, 155);
                ControllerControl.btnStandby.Location = new Point(445, 115);
                StepComponent.PnlStepOperationsLocation = new Point(150, 240);
            }
            else if (height == HEIGHT_MAX)
            {
                // Compared with the 330 layout, the middle row moves down by 65 (125 to 190) and
                // the operations panel by 100 (240 to 340).
                ControllerControl.lblPV.Location = new Point(90, 190);
                ControllerControl.lblUnit.Location = new Point(350, 185);
                ControllerControl.lblTime.Location = new Point(350, 220);
                ControllerControl.btnStandby.Location = new Point(445, 180);
                StepComponent.PnlStepOperationsLocation = new Point(150, 340);
            }
        }
    }


    /// <summary>
    /// ucControllerOperateView的生成器类
    /// </summary>
    internal static class ucControllerOperateViewManager
    {
        /// <summary>
        /// Create ucControllerOperateView
        /// </summary>
        /// <param name="viewMode">操作器显示模式</param>
        public static ucControllerOperateView GetView(ucControllerOperateViewMode viewMode, ucControllerOperate uController)
        {
            // None, and any enum value not listed, falls through to the None view.
            switch (viewMode)
            {
                case ucControllerOperateViewMode.Standard:
                    return new ucStandardControllerOperateView(uController);
                case ucControllerOperateViewMode.Simple:
                    return new ucSimpleControllerOperateView(uController);
                case ucControllerOperateViewMode.None:
                default:
                    return new ucNoneControllerOperateView(uController);
            }
        }
    }
}
