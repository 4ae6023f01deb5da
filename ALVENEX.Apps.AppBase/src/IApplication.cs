using System;
using System.Drawing;
using SelreFen.Application.Core;

namespace ALVENEX.Apps.AppBase
{
    /// <summary>
    /// Implementations are found by reflection in the Applications folder and created through a
    /// parameterless constructor.
    /// </summary>
    public interface IApplication
    {
        /// <summary>
        /// 应用程序名字
        /// </summary>
        string AppName { get; }

        /// <summary>
        /// 应用程序图像
        /// </summary>
        Image AppImage { get; }

        /// <summary>
        /// 打开应用程序
        /// </summary>
        void Open();

        /// <summary>
        /// 应用程序的索引
        /// </summary>
        int Index { get; set; }

        /// <summary>
        /// 应用程序是否使能
        /// </summary>
        bool Enable { get; }

        /// <summary>
        /// 恢复出厂设置
        /// </summary>
        void FactoryRestore(Roles role);

        /// <summary>
        /// 获取保存的记录数
        /// </summary>
        int GetDatasCount();

        /// <summary>
        /// 得到保存的记录信息
        /// </summary>
        string GetDataConfigInfo(int index);

        /// <summary>
        /// 删除某条记录
        /// </summary>
        /// <param name="guid">数据guid</param>
        void DeleteData(string guid);
    }
}
