/*
 * Supplies default behaviour for the application plug-ins that the loader discovers, so that a
 * subclass overrides only what it needs. Only Index keeps state. The other members return null or
 * zero, or do nothing, and Enable reports true.
 */
using System;
using System.Drawing;
using SelreFen.IO.Profile;
using SelreFen.Application.Core;
using SelreFen.OS;
using ALVENEX.Module.Controller;

namespace ALVENEX.Apps.AppBase
{
    public abstract class ApplicationBase : IApplication
    {
        /// <summary>
        /// Starts at 0 until LoadApps overwrites it from the section's Index key, which happens
        /// before the list is sorted.
        /// </summary>
        private int _Index = 0;

        public virtual int Index
        {
            get
            {
                return _Index;
            }
            set
            {
                _Index = value;
            }
        }

        /// <summary>
        /// 应用程序名字
        /// </summary>
        public virtual string AppName
        {
            get { return null; }
        }

        /// <summary>
        /// 应用程序图像
        /// </summary>
        public virtual Image AppImage
        {
            get { return null; }
        }

        /// <summary>
        /// 应用程序是否使能
        /// </summary>
        public virtual bool Enable
        {
            // Because this returns true, LoadApps keeps a subclass by default, and only an
            // override that returns false drops a visible app.
            get { return true; }
        }

        public virtual void Open()
        {
            
        }

        /// <summary>
        /// 恢复出厂设置
        /// </summary>
        public virtual void FactoryRestore(Roles role)
        {

        }
        /// <summary>
        /// 获取测试数据数
        /// </summary>
        public virtual int GetDatasCount()
        {
            return 0;
        }

        public virtual string GetDataConfigInfo(int index)
        {
            return null;
        }

        /// <summary>
        /// 通过数据guid删除数据
        /// </summary>
        /// <param name="guid">数据guid</param>
        public virtual void DeleteData(string guid)
        {

        }

    }
}
