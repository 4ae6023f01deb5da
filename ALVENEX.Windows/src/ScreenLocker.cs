/*
 * Holds one shared locked flag, reached through the lazily created Entity, and raises
 * OnScreenLockChanged whenever the flag changes value.
 */
namespace ALVENEX.Windows
{
    public delegate void OnScreenLockChangedEventHandler(bool locked);
    public delegate void OnScreentLockPromptHandler();

    /// <summary>
    /// 触屏锁定器类
    /// </summary>
    public class ScreenLocker
    {
        private bool locked = false;
        /// <summary>
        /// 触屏开启关闭事件处理
        /// </summary>
        public event OnScreenLockChangedEventHandler OnScreenLockChanged;
        /// <summary>
        /// 触屏锁定提示处理
        /// </summary>
        public OnScreentLockPromptHandler OnScreentLockPrompt;

        /// <summary>
        /// 触屏已锁定获取锁定。触屏的锁定状态，true则锁定，false则打开
        /// </summary>
        public bool Locked
        {
            get
            {
                return locked;
            }
            set
            {
                // Handlers run before the field is updated, so they receive the new value while
                // Locked still returns the old one; setting the same value raises nothing.
                if (value != locked && OnScreenLockChanged != null)
                {
                    OnScreenLockChanged(value);
                }

                locked = value;
            }
        }

        #region 方法

        #region 构造单例类
        private static ScreenLocker entity = null;
        /// <summary>
        /// 触屏控制类实体
        /// </summary>
        public static ScreenLocker Entity
        {
            get
            {
                // Created on first access; the private constructor leaves Entity as the only way
                // to get an instance.
                if (entity == null)
                {
                    entity = new ScreenLocker();
                }
                return entity;
            }
        }
        /// <summary>
        /// 创建触屏控制类的父实例
        /// </summary>
        private ScreenLocker()
        {

        }
        #endregion

        #endregion
    }
}
