/*
 * Base borderless popup menu window shown beside a context control in one of several directions.
 * Show stores the control and direction and, for Bottom or Right, sizes the window to leave a
 * strip for an arrow image, recording it as a top or right offset. It then shows the form
 * modelessly. OnPaint uses the same offsets to draw the arrow toward the context control and to
 * fill the rest with the theme menu colour. Activation and deactivation update State, and
 * deactivation also hides the menu and drops the context control. Subclasses override
 * IsMenuItemsFixed and DisplayedMenuItemCount.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.OS;
using ALVENEX.Windows;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.UI.Components
{
    /// <summary>
    /// 菜单
    /// </summary>
    public partial class ucMenu : ALVENEX.Windows.Forms.ucForm
    {
        #region 字段

        /// <summary>
        /// 获取或设置外部状态
        /// </summary>
        public int State
        {
            // Holds a MenuState value as an int, starting at NoneActive; the activation handlers
            // update the backing _State field directly.
            get
            {
                return this._State;
            }
            set
            {
                this._State = value;
            }
        }

        /// <summary>
        /// 获取在外部设置的上下文控件引用
        /// </summary>
        public ucBaseControl ContextControl
        {
            // Set by Show and cleared on deactivation; null before the first Show.
            get
            {
                return this._ContextControl;
            }
        }

        /// <summary>
        /// 获取图片和菜单顶部的偏移量
        /// </summary>
        protected int MenuTopOffset
        {
            // Zero unless Show placed an arrow strip on top for the Bottom direction.
            get
            {
                return this._MenuTopOffset;
            }
        }

        /// <summary>
        /// 获取图片和菜单右边的偏移量
        /// </summary>
        protected int MenuRightOffset
        {
            get
            {
                return this._MenuRightOffset;
            }
        }

        /// <summary>
        /// 菜单浮出方向
        /// </summary>
        protected MenuPopupDirection PopupDirection
        {
            get
            {
                return this._PopupDirection;
            }
        }

        /// <summary>
        /// 菜单项实例化前的预设宽度，该值应该由具体的菜单类实现决定(在构造函数中初始化)
        /// </summary>
        protected int PresetWidth
        {
            get
            {
                // The first read with no width set captures the current Width. Right-direction
                // shows then size from that base rather than from a width already widened by the
                // arrow.
                if (this._presetWidth < 0)
                {
                    this._presetWidth = this.Width;
                }
                return this._presetWidth;
            }
            set
            {
                this._presetWidth = value;
            }
        }

        /// <summary>
        /// 返回True设置所有菜单不能修改菜单图标的状态
        /// </summary>
        protected virtual bool IsMenuItemsFixed
        {
            get
            {
                // Subclasses return true when items carry no state, so Show sets up offsets only
                // on the first show.
                return false;
            }
        }

        /// <summary>
        /// 获取被显示的菜单项数
        /// </summary>
        public virtual int DisplayedMenuItemCount
        {
            get
            {
                // Returns 0 here; subclasses override it.
                return 0;
            }
        }


        #endregion 字段

        #region 私有成员
        /// <summary>
        /// 上下文控件
        /// </summary>
        private ALVENEX.Windows.Forms.ucBaseControl _ContextControl = null;

        /// <summary>
        /// 菜单状态
        /// </summary>
        public int _State = (int)MenuState.NoneActive;

        /// <summary>
        /// 图片和菜单区域顶部的偏移量，此值>0表示有图标，==0表示无
        /// </summary>
        private int _MenuTopOffset = 0;

        /// <summary>
        /// 图片和菜单区域右边的偏移量，此值>0表示有图标，==0表示无
        /// </summary>
        private int _MenuRightOffset = 0;

        /// <summary>菜单浮出方向</summary>
        private MenuPopupDirection _PopupDirection = MenuPopupDirection.Bottom;

        /// <summary>菜单项实例化前的预设宽度，该值应该由具体的菜对话框类实现决定</summary>        
        private int _presetWidth = -1;

        /// <summary>是否第一次显示菜单的标记</summary>
        private bool _IsFirstShow = true;

        #endregion 私有成员

        public ucMenu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Empty private members with the Form method names. Inside this class a parameterless Show
        /// or ShowDialog binds to them, which is why the Show overload below calls base.Show().
        /// </summary>
        new private void ShowDialog()
        {
        }

        new private void Show()
        {
        }

        public virtual void Show(ucBaseControl menuContextControl, MenuPopupDirection popupDir)
        {
            // The context control and direction are kept for OnPaint, which aims the arrow at the
            // control.
            this._ContextControl = menuContextControl;
            this._PopupDirection = popupDir;

            // 不是固定菜单项，则每次是显示菜单的时候都重新设置菜单项的图片及偏移量，适用于那些菜单项带有状态的菜单，如：排列多维数据菜单
            // 如果是固定菜单项，则只有第一次显示菜单的时候设置菜单项的图片及偏移量，这个适用于那些菜单项不带状态的菜单
            if (!this.IsMenuItemsFixed || (this.IsMenuItemsFixed && this._IsFirstShow))
            {
                // Each direction sets both offsets, so a direction without an arrow clears any
                // offset left from an earlier show.
                switch (this._PopupDirection)
                {
                    case MenuPopupDirection.Bottom:
                        {
                            //获取向下伸出的光标图片的大小            
                            Image cursorImage = ImagesManager.Menu_Arrow;
                            if (cursorImage != null)
                            {
                                this.SuspendLayout();

                                //开始设置菜单区顶部的偏移量和菜单的高度                            
                                this._MenuTopOffset = cursorImage.Height;
                                // Adds the arrow height to the current Height and moves every
                                // child down by the same amount; e.g. a 12-pixel arrow on the
                                // 200-pixel menu gives Height 212 with items starting 12 lower.
                                this.Height += _MenuTopOffset;

                                //开始设置菜单项相对于新区域的偏移量                            
                                foreach (Control item in this.Controls)
                                {
                                    item.Location = new Point(item.Location.X, item.Location.Y + this._MenuTopOffset);
                                }

                                this.ResumeLayout(false);
                            }

                            //这个类型的菜单没有右方偏移量
                            this._MenuRightOffset = 0;

                            break;
                        }
                    case MenuPopupDirection.Right:
                        {
                            //获取向右伸出的光标图片的大小            
                            Image cursorImage = ImagesManager.Menu_ArrowRight;
                            if (cursorImage != null)
                            {
                                this.SuspendLayout();

                                //开始设置菜单再区右方的偏移量和菜单的宽度                            
                                this._MenuRightOffset = cursorImage.Width;
                                // Width comes from PresetWidth rather than the current Width, so
                                // repeated shows do not keep widening the window. Children stay
                                // put because the strip is on the right.
                                this.Width = this.PresetWidth + this._MenuRightOffset;

                                this.ResumeLayout(false);
                            }

                            //这个类型的菜单没有下方偏移量
                            this._MenuTopOffset = 0;
                            break;
                        }
                    case MenuPopupDirection.Top:
                        {
                            //这个类型的菜单不需要偏移量，菜单区域就是元件图标区域
                            this._MenuRightOffset = 0;
                            this._MenuTopOffset = 0;
                            break;
                        }
                    default:
                        {
                            //这个类型的菜单不需要偏移量，菜单区域就是元件图标区域
                            this._MenuRightOffset = 0;
                            this._MenuTopOffset = 0;
                            break;
                        }
                }

                // Marks setup done, which fixed menus check on later shows.
                this._IsFirstShow = false;
            }
            // Shows modelessly; the menu later hides itself when it loses activation.
            base.Show();
        }

        public virtual void Show(ucBaseControl menuContextControl)
        {
            // Defaults to popping out downward.
            this.Show(menuContextControl, MenuPopupDirection.Bottom);
        }

        protected override void OnActivated(EventArgs e)
        {
            // Marks the menu active and sets the ALVENEX.Windows.Utils.TouchEnabled setting to
            // false.
            this._State = (int)MenuState.IsActive;

            ALVENEX.Windows.Utils.TouchEnabled = false;

            base.OnActivated(e);
        }

        protected override void OnDeactivate(EventArgs e)
        {
			// 调用基类方法
            base.Hide();
            // After hiding, the menu is marked Deactive and its context control dropped, so
            // OnPaint draws no arrow until the next Show supplies one.
            this._State = (int)MenuState.Deactive;

            this._ContextControl = null;


            base.OnDeactivate(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Nothing is drawn when the window has no height below the top arrow strip.
            if (this.Height <= this._MenuTopOffset) return;

            if ((this._MenuTopOffset != 0 || this._MenuRightOffset != 0) && this._ContextControl != null)
            {
                switch (this._PopupDirection)
                {
                    case MenuPopupDirection.Bottom:
                        {
                            Image cursorImage = ImagesManager.Menu_Arrow;

                            //paint the control composition diagramm
                            Point p = this._ContextControl.PointToScreen(new Point(this._ContextControl.Width / 3, 0));
                            // The arrow's X is a third of the way across the context control,
                            // converted from screen to this menu's client coordinates; it is drawn
                            // at Y 0 inside the top strip.
                            Point p1 = this.PointToClient(p);
                            GraphicsHelper.DrawImageWithDefaultColorKey(e.Graphics, cursorImage, p1.X, 0);
                            break;
                        }
                    case MenuPopupDirection.Right:
                        {
                            Image cursorImage = ImagesManager.Menu_ArrowRight;

                            //paint the control composition diagramm
                            Point p = this._ContextControl.PointToScreen(new Point(0, this._ContextControl.Height / 3));
                            // For Right the arrow sits in the right strip at Width minus the
                            // offset, level with a third of the context control's height.
                            Point p1 = this.PointToClient(p);
                            GraphicsHelper.DrawImageWithDefaultColorKey(e.Graphics, cursorImage, this.Width - this._MenuRightOffset, p1.Y);
                            break;
                        }
                }
            }

            //paint compositing diagram
            Bitmap bitmap = new Bitmap((this.Width - this._MenuRightOffset), (this.Height - this._MenuTopOffset));
            // The menu area, minus the arrow strips, is filled with the theme colour through a
            // bitmap drawn at the top offset, so it never covers the arrow; e.g. Width 260, Height
            // 212 and a 12-pixel top offset give a 260 by 200 fill at Y 12.
            Graphics g = Graphics.FromImage(bitmap);
            g.Clear(ThemesManager.Theme.MenuBackClr);

            e.Graphics.DrawImage(bitmap, 0, this._MenuTopOffset);
            bitmap.Dispose();
            bitmap = null;
            g.Dispose();
            g = null;
        }

    }
}
