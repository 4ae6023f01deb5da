using System;

namespace App.Updater
{
    /// <summary>
    /// Signal level of the serial link.
    /// </summary>
    public enum Level
    {
        TTL,
        RS232,
    }

    /// <summary>
    /// 更新结果
    /// </summary>
    public enum UpdateResult
    {
        /// <summary>
        /// 无效
        /// </summary>
        None,
        /// <summary>
        /// 更新失败
        /// </summary>
        Fail,
        /// <summary>
        /// 更新成功
        /// </summary>
        Success,
    }

    /// <summary>
    /// 更新错误码
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// 无效
        /// </summary>
        None = -1,
        /// <summary>
        /// 成功
        /// </summary>
        Success = 0,
        /// <summary>
        /// 握手失败
        /// </summary>
        Handshake_Failed = 1,
        /// <summary>
        /// 握手（参数验证）失败
        /// </summary>
        Handshake_CheckFailed = 2,
        /// <summary>
        /// 擦除芯片失败
        /// </summary>
        Erasechip_Failed = 3,

        /// <summary>
        /// Separate from CRC_Buffer_Error, which marks a failed CRC check.
        /// </summary>
        CRC_Error = 4,
        /// <summary>
        /// CRC验证失败
        /// </summary>
        CRC_Buffer_Error = 5,

        /// <summary>
        /// CDP更新时，请求升级失败
        /// </summary>
        CDP_RestartApp_Failed = 6,

        /// <summary>
        /// CDP更新时，获取固件版本信息失败
        /// </summary>
        CDP_CheckFirmwareVersion_Failed = 7,

        /// <summary>
        /// CDP更新时，向Flash写入固件版本信息失败
        /// </summary>
        CDP_WriteFirmware_Failed = 8,

        /// <summary>
        /// V2Loader握手失败
        /// </summary>
        V2Loader_HandShake_Failed = 21,
        /// <summary>
        /// 软复位失败
        /// </summary>
        V2Loader_SoftReset_Faield,
        /// <summary>
        /// 更改波特率失败
        /// </summary>
        V2Loader_ChangeBaudrate_Failed,
        /// <summary>
        /// 获取参数失败
        /// </summary>
        V2Loader_GetParam_Failed,
        /// <summary>
        /// 擦除内存失败
        /// </summary>
        V2Loader_EraseFlash_Failed,
        /// <summary>
        /// 向内存写入IVT失败
        /// </summary>
        V2Loader_LoadIvt_Failed,
        /// <summary>
        /// 向内存写入Image失败
        /// </summary>
        V2Loader_LoadFalshCode_Failed,
        /// <summary>
        /// 获取CRC失败
        /// </summary>
        V2Loader_GetCRC_Failed,
        /// <summary>
        /// CRC验证失败
        /// </summary>
        V2Loader_CRCCheck_Failed,
        /// <summary>
        /// 设置完成标志失败
        /// </summary>
        V2Loader_SetFinishFlag_Failed,

        /// <summary>
        /// 内部错误
        /// </summary>
        Exception = 100,
    }

    /// <summary>
    /// 文件操作选项
    /// </summary>
    public enum FileOptionMode
    {
        /// <summary>
        /// 无所操作
        /// </summary>
        None = 0,
        /// <summary>
        /// 复制文件
        /// </summary>
        CopyFile = 1,
        /// <summary>
        /// 复制目录
        /// </summary>
        CopyDirectory = 2,
        /// <summary>
        /// 删除文件
        /// </summary>
        DeleteFile = 3,
        /// <summary>
        /// 删除目录
        /// </summary>
        DeleteDirectory = 4,

        /// <summary>
        /// The relative-path variants use 0x0B and 0x0C, which are the copy modes 1 and 2 plus
        /// 0x0A.
        /// </summary>
        CopyFileRelativePath = 0x0B,
        CopyDirectoryRelativePath = 0x0C,
    }
}
