/*
 * Holds the settings a loader uses to write firmware: packet size, per-packet and erase response
 * times, and the start address, length and file offset of three regions. Those regions are an
 * interrupt vector table, an inner flash image and an external flash image. The class is a plain
 * settable bag with no validation, and every field is zero until set.
 * CstV3Loader.Cmd_GetDownloadParams fills the packet, timeout and inner flash fields.
 * DownloadFirmware then reads them to cut the firmware file into packets and give each packet its
 * address.
 */
using System;

namespace App.Updater.Ware
{
    public class CstV2LoaderParam
    {
        /// <summary>
        /// 包长度 bytes
        /// </summary>
        private UInt16 _packageLength;
        /// <summary>
        /// Bytes per download packet. DownloadFirmware divides the image length by this value, so
        /// it must be nonzero before a download.
        /// </summary>
        public UInt16 PackageLength
        {
            get { return this._packageLength; }
            set { this._packageLength = value; }
        }

        /// <summary>
        /// 包响应时间 ms
        /// </summary>
        private UInt16 _packageResponseTimeMilliSecond;
        /// <summary>
        /// Passed as the per-packet response timeout in milliseconds. As a UInt16 it cannot exceed
        /// 65535 ms.
        /// </summary>
        public UInt16 PackageResponseTimeMilliSecond
        {
            get { return this._packageResponseTimeMilliSecond; }
            set { this._packageResponseTimeMilliSecond = value; }
        }

        /// <summary>
        /// 擦除Flash响应时间
        /// </summary>
        private UInt16 _flashEraseResponseTimeMilliSecond;
        /// <summary>
        /// Erase response timeout in milliseconds, likewise capped at 65535 by its type.
        /// </summary>
        public UInt16 FlashEraseResponseTimeMilliSecond
        {
            get { return this._flashEraseResponseTimeMilliSecond; }
            set { this._flashEraseResponseTimeMilliSecond = value; }
        }

        /// <summary>
        /// 中断向量表起始地址
        /// </summary>
        private UInt32 _interruptVectorTableStartAddress;
        public UInt32 InterruptVectorTableStartAddress
        {
            get { return this._interruptVectorTableStartAddress; }
            set { this._interruptVectorTableStartAddress = value; }
        }

        /// <summary>
        /// 中断向量表长度 bytes
        /// </summary>
        private UInt32 _interruptVectorTableLength;
        public UInt32 InterruptVectorTableLength
        {
            get { return this._interruptVectorTableLength; }
            set { this._interruptVectorTableLength = value; }
        }

        /// <summary>
        /// 中断向量表偏移量
        /// </summary>
        private UInt32 _interruptVectorTableOffset_bin;
        public UInt32 InterruptVectorTableOffset_bin
        {
            get { return this._interruptVectorTableOffset_bin; }
            set { this._interruptVectorTableOffset_bin = value; }
        }

        /// <summary>
        /// 控制器固件起始地址
        /// </summary>
        private UInt32 _innerFlashStartAddress;
        /// <summary>
        /// Flash address of the first packet. Each later packet's address is this value plus the
        /// packet's byte offset within the image.
        /// </summary>
        public UInt32 InnerFlashStartAddress
        {
            get { return this._innerFlashStartAddress; }
            set { this._innerFlashStartAddress = value; }
        }

        /// <summary>
        /// 控制器固件长度
        /// </summary>
        private UInt32 _innerFlashLength;
        /// <summary>
        /// Upper bound on the number of bytes read from the file. A shorter file shrinks the image
        /// to whatever remains after the offset.
        /// </summary>
        public UInt32 InnerFlashLength
        {
            get { return this._innerFlashLength; }
            set { this._innerFlashLength = value; }
        }

        /// <summary>
        /// 控制器固件偏移量
        /// </summary>
        private UInt32 _innerFlashOffset_bin;
        /// <summary>
        /// Position in the firmware file where the inner flash image begins; DownloadFirmware seeks
        /// to it before reading.
        /// </summary>
        public UInt32 InnerFlashOffset_bin
        {
            get { return this._innerFlashOffset_bin; }
            set { this._innerFlashOffset_bin = value; }
        }

        /// <summary>
        /// 电源板固件起始地址
        /// </summary>
        private UInt32 _extFlashStartAddress;
        public UInt32 ExtFlashStartAddress
        {
            get { return this._extFlashStartAddress; }
            set { this._extFlashStartAddress = value; }
        }

        /// <summary>
        /// 电源板固件长度
        /// </summary>
        private UInt32 _extFlashLength;
        public UInt32 ExtFlashLength
        {
            get { return this._extFlashLength; }
            set { this._extFlashLength = value; }
        }

        /// <summary>
        /// 电源板固件偏移量
        /// </summary>
        private UInt32 _extFlashOffset_bin;
        public UInt32 ExtFlashOffset_bin
        {
            get { return this._extFlashOffset_bin; }
            set { this._extFlashOffset_bin = value; }
        }


        public CstV2LoaderParam()
        {

        }
    }
}
