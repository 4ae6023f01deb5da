/*
 * Describes a device module: its dispatcher, name, image, serial number, software and hardware
 * versions, a ModuleStatus, an online flag and the channels it exposes. ModuleStatus gives each
 * state an explicit number, so stored values keep their meaning.
 */
using SelreFen.Application.Core;
using SelreFen.Comm.Dispatcher;
using System.Drawing;

namespace ALVENEX.Core.Module
{
    /// <summary>
    /// 模块对象
    /// </summary>
    public interface IModule
    {
        /// <summary>
        /// 模块通讯
        /// </summary>
        IDispatcher Dispatcher { get; }
        /// <summary>
        /// 模块名称
        /// </summary>
        string Name { get; }
        /// <summary>
        /// 获取模块图片
        /// </summary>
        Image Image { get; }
        /// <summary>
        /// 模块序列号
        /// </summary>
        string SN { get; }
        /// <summary>
        /// 软件版本
        /// </summary>
        iVersion SWVersion { get; }
        /// <summary>
        /// 硬件版本
        /// </summary>
        iVersion HWVersion { get; }
        /// <summary>
        /// 获取模块状态
        /// </summary>
        ModuleStatus ModuleStatus { get; }

        /// <summary>
        /// 初始化模块
        /// </summary>
        /// <returns></returns>
        bool Initialize();

        /// <summary>
        /// 是否在线
        /// </summary>
        bool IsOnline { get; }

        /// <summary>
        /// 获取所有的通道
        /// </summary>
        IChannel[] Channels { get; }
    }

    /// <summary>
    /// 模块状态
    /// </summary>
    public enum ModuleStatus
    {
        /// <summary>
        /// At -1, None lies below the defined states, Initialized 0 through Online 3.
        /// </summary>
        None = -1,
        /// <summary>
        /// 已初始化
        /// </summary>
        Initialized = 0,
        /// <summary>
        /// 不在线
        /// </summary>
        Offline = 1,
        /// <summary>
        /// 已连接
        /// </summary>
        Connected = 2,
        /// <summary>
        /// 在线
        /// </summary>
        Online = 3
    }
}
