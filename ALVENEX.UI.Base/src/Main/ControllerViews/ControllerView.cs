/*
 * Base for the layouts of a ucController. It holds the control and its display mode, reports zero
 * sub-windows and supplies empty drawing and layout hooks that subclasses override. The None
 * variant keeps the control but hides it when laid out.
 */
using System.Drawing;
using ALVENEX.Resources;

namespace ALVENEX.UI.Base.Main.ControllerViews
{
    /// <summary>
    /// 显示部分
    /// </summary>
    internal abstract class ControllerView
    {
        /// <summary>
        /// Height values for subclasses; neither class here reads them.
        /// </summary>
        protected const int HEIGHT_VERY_HIGH = 400;
        protected const int HEIGHT_HIGH = 270;
        protected const int HEIGHT_NORMAL = 230;
        protected const int HEIGHT_LOW = 210;

        #region 属性
        protected ucController ControllerControl
        {
            get { return controllerControl; }
            private set { controllerControl = value; }
        }

        /// <summary>
        /// 交流表显示模式
        /// </summary>
        public ControllerViewMode ViewMode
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
        private ucController controllerControl = null;
        private ControllerViewMode viewMode = ControllerViewMode.None;
        #endregion

        /// <summary>
        /// Private, so every view has to be given a control and a mode.
        /// </summary>
        private ControllerView()
        { }

        public ControllerView(ucController uController, ControllerViewMode ctrlViewMode)
        {
            this.ControllerControl = uController;
            this.ViewMode = ctrlViewMode;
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

        
        #endregion
    }


    /// <summary>
    /// 空窗口,不显示. 但拥有控制器实体.
    /// </summary>
    internal class NoneControllerView : ControllerView
    {
        public NoneControllerView(ucController uController)
            : base(uController, ControllerViewMode.None)
        { }

        /// <summary>
        /// 界面布局
        /// </summary>
        public override void RelayOut()
        {
            // The control is hidden but still held, so the view keeps its reference to the
            // control.
            this.ControllerControl.Visible = false;
        }
    }
}
