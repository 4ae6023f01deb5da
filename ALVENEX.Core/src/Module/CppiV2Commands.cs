/*
 * Base class for talking to a device over the CppiV2 protocol; it holds a dispatcher and a
 * one-byte device address. Each Get or Set method builds a telegram from the address, a fixed 0x01
 * byte, a command byte and a payload, and runs it through Dispatcher.Execute. A reply counts only
 * when it casts to iCppiV2Telegram and IsStatusOk accepts it. Read methods decode the reply's
 * Block as ASCII text or as big-endian date bytes, while Set methods only report success.
 * ExecuteCommand is a separate static retry helper that callers can wrap around any of these
 * calls.
 */
using System;
using System.Text;
using SelreFen.Application.Core;
using SelreFen.Comm.Core;

namespace ALVENEX.Core.Module
{
    /// <summary>
    /// CppiV2指令
    /// </summary>
    public abstract class CppiV2Commands
    {
        /// <summary>
        /// 设备
        /// </summary>
        public SelreFen.Comm.Dispatcher.IDispatcher Dispatcher { get { return this.dispatcher; } }

        /// <summary>
        /// 设备地址
        /// </summary>
        public byte Address { get { return this.address; } }

        #region CppiV2Commands构造方法

        /// <summary>
        /// Every constructor assigns both fields, so these initial values are replaced before any
        /// use.
        /// </summary>
        private SelreFen.Comm.Dispatcher.IDispatcher dispatcher = null;
        private byte address = 0x01;
        /// <summary>
        /// Convenience overload: wraps a raw communication client in a new iCppiV2Dispatcher and
        /// hands it to the next constructor.
        /// </summary>
        public CppiV2Commands(IComm commClient, byte address) : this(new SelreFen.Protocols.Cppi.iCppiV2Dispatcher(commClient), address) { }
        public CppiV2Commands(SelreFen.Protocols.Cppi.iCppiV2Dispatcher dispatcher, byte address)
        {
            this.dispatcher = dispatcher;
            this.address = address;
        }
        /// <summary>
        /// Same as the previous constructor but accepts the proxy dispatcher; both kinds are stored
        /// as the common IDispatcher.
        /// </summary>
        public CppiV2Commands(SelreFen.Protocols.Cppi.iCppiV2WithCppiProxyDispatcher dispatcher, byte address)
        {
            this.dispatcher = dispatcher;
            this.address = address;
        }

        #endregion

        /// <summary>
        /// 执行操作
        /// </summary>
        public static bool ExecuteCommand(int retry, Func<bool> function)
        {
            // Pauses 100 ms between attempts.
            return ExecuteCommand(retry, function, 100);
        }

        /// <summary>
        /// 执行操作
        /// </summary>
        public static bool ExecuteCommand(int retry, Func<bool> function, int intervalMS)
        {
            // Calls function up to retry times and stops at the first true. The pause follows
            // every failed attempt, the last one included. With retry 3, interval 100 and three
            // failures, it makes three calls, sleeps about 300 ms and returns false. A retry of 0
            // or less makes no call and returns false at once.
            int times = 0;
            while (times++ < retry)
            {
                if (function())
                    return true;
                System.Threading.Thread.Sleep(intervalMS);
            }
            return false;
        }

        /// <summary>
        /// 读取仪器固件版本号
        /// </summary>
        public bool GetFirmwareVersion(out iVersion v)
        {
            // On failure the caller gets this empty iVersion along with false.
            v = new iVersion();
            // Command 0x06 with an empty payload and a 1200 ms policy. As with the other reads, a
            // null or non-CppiV2 reply returns false.
            var telegram = Dispatcher.Execute(new SelreFen.Protocols.Cppi.iCppiV2Telegram(Address, 0x01, 0x06, new byte[] { }), new SelreFen.Protocols.Cppi.iCppiV2Policy(1200)) as SelreFen.Protocols.Cppi.iCppiV2Telegram;
            if (SelreFen.Protocols.Cppi.iCppiV2Telegram.IsStatusOk(telegram))
            {
                // Only the first telegram.Length bytes of Block are decoded, then NUL, CR and LF
                // characters are trimmed from both ends.
                string text = System.Text.Encoding.ASCII.GetString(telegram.Block, 0, telegram.Length);
                v.Text = text.Trim('\0', '\r', '\n');
                return true;
            }
            return false;
        }

        /// <summary>
        /// 读取仪器硬件版本号
        /// </summary>
        public bool GetHardwareVersion(out iVersion v)
        {
            v = new iVersion();

            // Same exchange as GetFirmwareVersion, with command 0x08 and the same 1200 ms policy.
            var telegram = Dispatcher.Execute(new SelreFen.Protocols.Cppi.iCppiV2Telegram(Address, 0x01, 0x08, new byte[] { }), new SelreFen.Protocols.Cppi.iCppiV2Policy(1200)) as SelreFen.Protocols.Cppi.iCppiV2Telegram;
            if (SelreFen.Protocols.Cppi.iCppiV2Telegram.IsStatusOk(telegram))
            {
                string text = System.Text.Encoding.ASCII.GetString(telegram.Block, 0, telegram.Length);
                v.Text = text.Trim('\0', '\r', '\n');
                return true;
            }
            return false;
        }

        /// <summary>
        /// 读取设备名
        /// </summary>
        /// <param name="deviceType"></param>
        /// <returns></returns>
        public bool GetDeviceType(out string deviceType)
        {
            deviceType = string.Empty;
            // Unlike the version reads, this sends a null payload and no policy object. The text
            // is not trimmed, so any NUL or line-end padding from the device stays in deviceType.
            var telegram = Dispatcher.Execute(new SelreFen.Protocols.Cppi.iCppiV2Telegram(Address, 0x01, 0x02, null)) as SelreFen.Protocols.Cppi.iCppiV2Telegram;
            if (SelreFen.Protocols.Cppi.iCppiV2Telegram.IsStatusOk(telegram))
            {
                deviceType = System.Text.Encoding.ASCII.GetString(telegram.Block, 0, telegram.Length);

                return true;
            }
            return false;
        }

        /// <summary>
        /// 读取设备序列号
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public bool GetSerialNumber(out string sn)
        {
            sn = string.Empty;
            // Same pattern as GetDeviceType with command 0x04; the serial number comes back
            // untrimmed.
            var telegram = Dispatcher.Execute(new SelreFen.Protocols.Cppi.iCppiV2Telegram(Address, 0x01, 0x04, null)) as SelreFen.Protocols.Cppi.iCppiV2Telegram;
            if (SelreFen.Protocols.Cppi.iCppiV2Telegram.IsStatusOk(telegram))
            {
                sn = System.Text.Encoding.ASCII.GetString(telegram.Block, 0, telegram.Length);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置设备序列号
        /// </summary>
        /// <returns></returns>
        public bool SetSerialNumber(string value)
        {
            // Encoding.ASCII turns characters outside ASCII into '?'. No length cap applies here,
            // unlike SetDevieCopyrightInfo.
            byte[] block = System.Text.Encoding.ASCII.GetBytes(value);
            var telegram = Dispatcher.Execute(new SelreFen.Protocols.Cppi.iCppiV2Telegram(Address, 0x01, 0x05, block)) as SelreFen.Protocols.Cppi.iCppiV2Telegram;
            if (SelreFen.Protocols.Cppi.iCppiV2Telegram.IsStatusOk(telegram))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 读取设备识别码
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool GetTag(out string value)
        {
            value = string.Empty;
            // This decodes from the whole Block, while the other text reads use telegram.Length.
            var telegram = Dispatcher.Execute(new SelreFen.Protocols.Cppi.iCppiV2Telegram(Address, 0x01, 0x0A, null)) as SelreFen.Protocols.Cppi.iCppiV2Telegram;
            if (SelreFen.Protocols.Cppi.iCppiV2Telegram.IsStatusOk(telegram))
            {
                // The tag is read up to the first zero byte, or is the whole Block when it has
                // none.
                value = System.Text.Encoding.ASCII.GetString(telegram.Block, 0, telegram.Block.Length);
                // The full-block text above is replaced when a zero byte is found; for example,
                // bytes 'A', 'B', 0, 'C' give "AB".
                for (int i = 0; i < telegram.Block.Length; i++)
                {
                    if (telegram.Block[i] == 0)
                    {
                        value = System.Text.Encoding.ASCII.GetString(telegram.Block, 0, i);
                        break;
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// 设置设备识别码
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetTag(string value)
        {
            // Uses command 0x0B, the write counterpart of the 0x0A read. The string goes out as
            // its ASCII bytes, with no terminator or padding added.
            byte[] block = System.Text.Encoding.ASCII.GetBytes(value);
            var telegram = Dispatcher.Execute(new SelreFen.Protocols.Cppi.iCppiV2Telegram(Address, 0x01, 0x0B, block)) as SelreFen.Protocols.Cppi.iCppiV2Telegram;
            if (SelreFen.Protocols.Cppi.iCppiV2Telegram.IsStatusOk(telegram))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 读取设备版权信息
        /// </summary>
        /// <param name="cyInfo"></param>
        /// <returns></returns>
        public bool GetDeviceCopyrightInfo(out string cyInfo)
        {
            cyInfo = string.Empty;
            var telegram = Dispatcher.Execute(new SelreFen.Protocols.Cppi.iCppiV2Telegram(Address, 0x01, 0x0C, null)) as SelreFen.Protocols.Cppi.iCppiV2Telegram;
            if (SelreFen.Protocols.Cppi.iCppiV2Telegram.IsStatusOk(telegram))
            {
                cyInfo = System.Text.Encoding.ASCII.GetString(telegram.Block, 0, telegram.Length);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置设备版权信息
        /// </summary>
        /// <param name="cyInfo"></param>
        /// <returns></returns>
        public bool SetDevieCopyrightInfo(string cyInfo)
        {
            byte[] sendData = System.Text.Encoding.ASCII.GetBytes(cyInfo);
            byte[] block;
            // The payload is capped at 64 bytes: a 70-character ASCII string sends only its first
            // 64 bytes. Shorter strings go out unchanged and unpadded.
            if (sendData.Length > 64)
            {
                block = new byte[64];
                Array.Copy(sendData, block, 64);
            }
            else
            {
                block = sendData;
            }
            var telegram = Dispatcher.Execute(new SelreFen.Protocols.Cppi.iCppiV2Telegram(Address, 0x01, 0x0D, block)) as SelreFen.Protocols.Cppi.iCppiV2Telegram;
            if (SelreFen.Protocols.Cppi.iCppiV2Telegram.IsStatusOk(telegram))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 读取设备生产日期
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool GetMfrDate(out DateTime value)
        {
            value = default(DateTime);
            // Reply layout: Block[0] and Block[1] hold the year, high byte first; Block[2] holds
            // the month and Block[3] the day.
            var telegram = Dispatcher.Execute(new SelreFen.Protocols.Cppi.iCppiV2Telegram(Address, 0x01, 0x0E, null)) as SelreFen.Protocols.Cppi.iCppiV2Telegram;
            if (SelreFen.Protocols.Cppi.iCppiV2Telegram.IsStatusOk(telegram))
            {
                // The year is Block[0] * 256 + Block[1]. A month or day outside the calendar range
                // makes the DateTime constructor throw, and this method does not catch it.
                value = new DateTime(telegram.Block[0] << 8 | telegram.Block[1], telegram.Block[2], telegram.Block[3]);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 设置设备生产日期
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetMfrDate(DateTime value)
        {
            // Inverse of the GetMfrDate layout: the year is split into high and low bytes,
            // followed by month and day. The time of day is not sent.
            byte[] block = new byte[] { (byte)(value.Year >> 8), (byte)value.Year, (byte)value.Month, (byte)value.Day };
            var telegram = Dispatcher.Execute(new SelreFen.Protocols.Cppi.iCppiV2Telegram(Address, 0x01, 0x0F, block)) as SelreFen.Protocols.Cppi.iCppiV2Telegram;
            if (SelreFen.Protocols.Cppi.iCppiV2Telegram.IsStatusOk(telegram))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 读取设备校准日期
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool GetLfrDate(out DateTime value)
        {
            value = default(DateTime);
            // Reads the calibration date with command 0x10, using the same four-byte layout as
            // GetMfrDate.
            var telegram = Dispatcher.Execute(new SelreFen.Protocols.Cppi.iCppiV2Telegram(Address, 0x01, 0x10, null)) as SelreFen.Protocols.Cppi.iCppiV2Telegram;
            if (SelreFen.Protocols.Cppi.iCppiV2Telegram.IsStatusOk(telegram))
            {
                value = new DateTime(telegram.Block[0] << 8 | telegram.Block[1], telegram.Block[2], telegram.Block[3]);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 设置设备校准日期
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetLfrDate(DateTime value)
        {
            byte[] block = new byte[] { (byte)(value.Year >> 8), (byte)value.Year, (byte)value.Month, (byte)value.Day };
            // Writes with command 0x11, using the same four-byte layout as SetMfrDate.
            var telegram = Dispatcher.Execute(new SelreFen.Protocols.Cppi.iCppiV2Telegram(Address, 0x01, 0x11, block)) as SelreFen.Protocols.Cppi.iCppiV2Telegram;
            if (SelreFen.Protocols.Cppi.iCppiV2Telegram.IsStatusOk(telegram))
            {
                return true;
            }
            return false;
        }
    }
}
