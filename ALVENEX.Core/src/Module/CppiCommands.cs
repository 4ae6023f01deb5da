/*
 * Sends the common device query and set commands over a CPPI dispatcher and turns the replies into
 * .NET values. Each method builds a telegram from the stored device address and one command code,
 * runs it through dispatcher.Execute, and treats the call as successful only when IsStatusOk
 * accepts the reply. Getters decode the reply Block as ASCII text or as packed date bytes, while
 * setters encode their argument into the request block and report only the status. The class is
 * abstract and holds no state beyond the dispatcher and address fixed by its constructors.
 */
namespace ALVENEX.Core.Module
{
    using System;
    using System.Text;

    using SelreFen.Comm.Core;
    using SelreFen.Application.Core;
    using SelreFen.Protocols.Cppi;

    /// <summary>
    /// CPPI命令集
    /// </summary>
    public abstract class CppiCommands
    {
        /// <summary>
        /// Every item that can be written uses its read code plus one, for example customer tag 10
        /// to read and 11 to write; device type, firmware and hardware revision have read codes
        /// only.
        /// </summary>
        const ushort DTIP_DEVICE_TYPE = 2;
        const ushort DTIP_PRODUCT_SERIAL_NAME = 4;
        const ushort DTIP_SET_PRODUCT_SERIAL_NAME = 5;
        const ushort DTIP_FIRMWARE_REVISION = 6;
        const ushort DTIP_HARDWARE_REVISION = 8;
        const ushort DTIP_CUSTOMERTAG = 10;
        const ushort DTIP_SETCUSTOMERTAG = 11;
        const ushort DTIP_COPYRIGHT = 12;
        const ushort DTIP_SETCOPYRIGHT = 13;
        const ushort DTIP_MFRDATE = 14;
        const ushort DTIP_SETMFRDATE = 15;
        const ushort DTIP_LFRDATE = 16;
        const ushort DTIP_SETLFRDATE = 17;

        /// <summary>
        /// Set by a constructor and used by every command, so all requests from one instance go
        /// through the same dispatcher to the same address.
        /// </summary>
        iCppiDispatcher dispatcher = null;
        byte address = 1;

        /// <summary>
        /// 调度器
        /// </summary>
        public iCppiDispatcher Dispatcher
        {
            get { return this.dispatcher; }
        }

        public byte Address
        {
            get { return address; }
        }

        /// <summary>
        /// Wraps a raw communication client in a new dispatcher and chains to the dispatcher
        /// constructor.
        /// </summary>
        public CppiCommands(IComm commClient, byte address)
            : this(new iCppiDispatcher(commClient), address)
        {
        }

        public CppiCommands(iCppiDispatcher dispatcher, byte address)
        {
            this.dispatcher = dispatcher;
            this.address = address;
        }

        #region 通用CPPI命令

        /// <summary>
        /// Like the other getters, this checks IsStatusOk, so a null telegram returns false.
        /// </summary>
        public bool GetFirmwareVersion(out iVersion v)
        {
            v = new iVersion();
            iCppiTelegram telegram = dispatcher.Execute(new iCppiTelegram(this.Address, DTIP_FIRMWARE_REVISION)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                // Only the first Length bytes of Block are decoded, and NUL, CR and LF are trimmed
                // from both ends, so a block "1.2\0\0" with Length 5 gives "1.2".
                string verText = Encoding.ASCII.GetString(telegram.Block, 0, (int)telegram.Length);
                v.Text = verText.Trim('\0', '\r', '\n');
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 获取设备硬件版本
        /// </summary>
        public bool GetHardwareVersion(out iVersion v)
        {
            v = new iVersion();
            iCppiTelegram telegram = dispatcher.Execute(new iCppiTelegram(this.Address, DTIP_HARDWARE_REVISION)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                string verText = Encoding.ASCII.GetString(telegram.Block, 0, (int)telegram.Length);
                v.Text = verText.Trim('\0', '\r', '\n');
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 获取设备的类型
        /// </summary>
        public bool GetDeviceType(out string deviceType)
        {
            deviceType = string.Empty;
            // Unlike the version getters, the text is decoded from Length bytes without trimming,
            // so trailing NUL or line-end bytes stay in the returned string.
            iCppiTelegram telegram = dispatcher.Execute(new iCppiTelegram(this.Address, DTIP_DEVICE_TYPE, null)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                deviceType = Encoding.ASCII.GetString(telegram.Block, 0, (int)telegram.Length);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 获取设备的出厂序列号
        /// </summary>
        public bool GetSerialNumber(out string sn)
        {
            sn = string.Empty;
            iCppiTelegram telegram = dispatcher.Execute(new iCppiTelegram(this.Address, DTIP_PRODUCT_SERIAL_NAME, null)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                // Same decoding as GetDeviceType: raw ASCII of Length bytes, untrimmed.
                sn = Encoding.ASCII.GetString(telegram.Block, 0, (int)telegram.Length);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 设置设备的出厂序列号
        /// </summary>
        public bool SetSerialNumber(String value)
        {
            // Encoding.ASCII turns each non-ASCII character into '?', the whole string is sent
            // with no length limit, and a null value throws before anything is sent.
            byte[] data = Encoding.ASCII.GetBytes(value);
            iCppiTelegram telegram = dispatcher.Execute(new iCppiTelegram(this.Address, DTIP_SET_PRODUCT_SERIAL_NAME, data)) as iCppiTelegram;

            if (iCppiTelegram.IsStatusOk(telegram))
                return true;
            else
                return false;
        }

        /// <summary>
        /// 获取设备用户标示符
        /// </summary>
        public bool GetTag(out string value)
        {
            value = string.Empty;
            iCppiTelegram telegram = dispatcher.Execute(new iCppiTelegram(this.Address, DTIP_CUSTOMERTAG, null)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                // The tag is read up to the first NUL byte, ignoring Length, or is the whole
                // block when it holds no NUL.
                value = Encoding.ASCII.GetString(telegram.Block, 0, telegram.Block.Length);
                for (int i = 0; i < telegram.Block.Length; i++)
                {
                    if (telegram.Block[i] == 0)
                    {
                        // i is the number of bytes before the first NUL, so a block "AB\0C" yields
                        // "AB".
                        value = Encoding.ASCII.GetString(telegram.Block, 0, i);
                        break;
                    }
                }
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 给设备设置用户标示符
        /// </summary>
        public bool SetTag(string value)
        {
            // Same encoding as SetSerialNumber; unlike SetDevieCopyrightInfo, no 64-byte cut is
            // applied.
            byte[] tag = Encoding.ASCII.GetBytes(value);
            iCppiTelegram telegram = dispatcher.Execute(new iCppiTelegram(this.Address, DTIP_SETCUSTOMERTAG, tag)) as iCppiTelegram;

            if (iCppiTelegram.IsStatusOk(telegram))
                return true;
            else
                return false;
        }

        /// <summary>
        /// 获取设备的版权信息
        /// </summary>
        public bool GetDeviceCopyrightInfo(out string cyInfo)
        {
            cyInfo = string.Empty;
            iCppiTelegram telegram = dispatcher.Execute(new iCppiTelegram(this.Address, DTIP_COPYRIGHT, null)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                // Decoded like the serial number: Length bytes of Block, untrimmed.
                cyInfo = Encoding.ASCII.GetString(telegram.Block, 0, (int)telegram.Length);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 给设备设置版权信息
        /// </summary>
        public bool SetDevieCopyrightInfo(string cyInfo)
        {
            byte[] data;

            byte[] dataTemp = Encoding.ASCII.GetBytes(cyInfo);
            //C#中byte[]每个位置一个byte,64 byte=64个英语字符或32个中文字符  
            //当长度大于64时，只取其中64个字节转成字符串
            if (dataTemp.Length > 64)
            {
                // Encoding.ASCII gives one byte per character, so a 70-character string is cut to
                // its first 64 characters, while strings of 64 or fewer are sent as encoded.
                data = new byte[64];
                Array.Copy(dataTemp, data, 64);
            }
            else
            {
                data = dataTemp;
            }
            iCppiTelegram telegram = dispatcher.Execute(new iCppiTelegram(this.Address, DTIP_SETCOPYRIGHT, data)) as iCppiTelegram;

            if (iCppiTelegram.IsStatusOk(telegram))
                return true;
            else
                return false;
        }

        /// <summary>
        /// 获取设备的出厂日期
        /// </summary>
        public bool GetMfrDate(out DateTime value)
        {
            value = new DateTime();
            iCppiTelegram telegram = dispatcher.Execute(new iCppiTelegram(this.Address, DTIP_MFRDATE)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                // Wire format is 4 bytes: big-endian year, then month, then day. For example 07 E8
                // 03 0F gives 2024-03-15. A zero month or day makes the DateTime constructor
                // throw, and the call then returns false.
                try
                {
                    value = new DateTime(telegram.Block[0] << 8 | telegram.Block[1], telegram.Block[2], telegram.Block[3]);
                }
                catch (ArgumentOutOfRangeException)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置设备的出厂日期
        /// </summary>
        public bool SetMfrDate(DateTime value)
        {
            // Packs the date as big-endian year, month and day, the layout GetMfrDate reads back;
            // year 4660 (0x1234) becomes bytes 0x12 and 0x34, and the time of day is dropped.
            byte[] date = new byte[] { (byte)(value.Year >> 8), (byte)value.Year, (byte)value.Month, (byte)value.Day };
            iCppiTelegram telegram = dispatcher.Execute(new iCppiTelegram(this.Address, DTIP_SETMFRDATE, date)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
                return true;
            else
                return false;
        }

        /// <summary>
        /// 获取设备的最近维护日期
        /// </summary>
        public bool GetLfrDate(out DateTime value)
        {
            value = new DateTime();
            iCppiTelegram telegram = dispatcher.Execute(new iCppiTelegram(this.Address, DTIP_LFRDATE)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                try
                {
                    // Decodes the same 4-byte year, month and day layout as GetMfrDate, and
                    // likewise returns false when those bytes do not form a valid date.
                    value = new DateTime(telegram.Block[0] << 8 | telegram.Block[1], telegram.Block[2], telegram.Block[3]);
                }
                catch (ArgumentOutOfRangeException)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置设备的最近维护日期
        /// </summary>
        public bool SetLfrDate(DateTime value)
        {
            // Encoded exactly as in SetMfrDate; only the command code differs.
            byte[] date = new byte[] { (byte)(value.Year >> 8), (byte)value.Year, (byte)value.Month, (byte)value.Day };
            iCppiTelegram telegram = dispatcher.Execute(new iCppiTelegram(this.Address, DTIP_SETLFRDATE, date)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
                return true;
            else
                return false;
        }

        #endregion // 通用CPPI命令

    }
}
