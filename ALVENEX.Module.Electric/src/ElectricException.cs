/*
 * Wraps four status bytes of the electric module and exposes set bits as named flags. The
 * constructor stores the input in reverse order, so byte 0 of Exceptions is the last of the four
 * input bytes. The bit flags, Messages, ToString and the equality operators all read through
 * Exceptions, which yields four zero bytes for a default instance. Messages turns each set bit
 * into a localized text, looked up by the bit's number across the four bytes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using ALVENEX.Resources;
namespace ALVENEX.Module.Electric
{
    /// <summary>
    /// 模拟通道检测到的异常
    /// </summary>
    public struct ElectricException
    {
        /// <summary>
        /// 异常具体内容
        /// </summary>
        private byte[] _Exceptions;
        /// <summary>
        /// 异常具体内容
        /// </summary>
        public byte[] Exceptions
        {
            get 
            {
                // A default struct has no array, so a new zeroed array is returned on each read;
                // it reads as no faults, and writes to it are lost.
                if (_Exceptions == null)
                {
                    byte[] ex = new byte[4];
                    return ex;
                }
                else
                    return _Exceptions; 
            }
        }

        /// <summary>
        /// 新建一个ElectricException
        /// </summary>
        /// <param name="exceptions">需要转换的异常信息</param>
        public ElectricException(byte[] exceptions)
            : this(exceptions, 0)
        {
        }

        /// <summary>
        /// 新建一个ElectricException
        /// </summary>
        /// <param name="bytes">一个字节数组，包括适用于该模块的异常信息</param>
        /// <param name="startIndex">字节数组bytes内部的开始索引</param>
        public ElectricException(byte[] bytes, int startIndex)
        {
            // The array always has four bytes, and slots with no matching input byte stay zero.
            _Exceptions = new byte[4];

            // A null array leaves all four bytes at zero.
            if (bytes != null)
            {
                // Copies up to four bytes from startIndex, filling from index 3 downward: input
                // {0x01,0x02,0x03,0x04} gives {0x04,0x03,0x02,0x01}. With only two bytes after
                // startIndex, indexes 3 and 2 are filled and indexes 1 and 0 stay zero.
                for (int i = bytes.Length, index = 3, j = startIndex;
                    index >= 0 && j < i; index--, j++)
                {
                    _Exceptions[index] = bytes[j];
                }
            }
        }

        #region Exception Properties
        /// <summary>
        /// 表示是否存在异常
        /// </summary>
        public bool IsExceptionExist
        {
            get
            {
                byte check = 0;
                // ORs all bytes together, so any single set bit makes this true.
                foreach (byte item in Exceptions)
                {
                    check |= item;
                }

                return !(check == 0);
            }
        }

        /// <summary>
        /// 仅仅指在调试界面和通道界面面板弹出的异常信息，其他异常仅表示了测量模块是否工作正常
        /// </summary>
        public bool IsPopupsExceptionExist
        {
            get
            {
                // return false here because we should not show the channel exception to user
                return false;
            }
        }

        /// <summary>
        /// 24v异常；当供电电压低于21.6v，或者高于30.4v时为异常，其他正常；需要特殊报出
        /// </summary>
        public bool Is24VAbnormal
        {
            // The flags of Exceptions[0] run from bit 0 (0x01) to bit 7 (0x80); because of the
            // reversed copy, this byte is the fourth input byte.
            get { return (Exceptions[0] & 0x01) == 0x01; }
        }

        /// <summary>
        /// 模拟5V异常
        /// </summary>
        public bool IsAnalog5vAbnormal
        {
            get { return (Exceptions[0] & 0x02) == 0x02; }
        }

        /// <summary>
        /// 模拟-5V异常
        /// </summary>
        public bool IsAnalogNeg5vAbnormal
        {
            get { return (Exceptions[0] & 0x04) == 0x04; }
        }

        /// <summary>
        /// 模拟2.5V异常
        /// </summary>
        public bool IsAnalog2_5vAbnormal
        {
            get { return (Exceptions[0] & 0x08) == 0x08; }
        }

        /// <summary>
        /// 模拟-2.5V异常
        /// </summary>
        public bool IsAnalogNeg2_5VAbnormal
        {
            get { return (Exceptions[0] & 0x10) == 0x10; }
        }

        /// <summary>
        /// AD5700异常
        /// </summary>
        public bool AD5700Error
        {
            get { return (Exceptions[0] & 0x20) == 0x20; }
        }

        /// <summary>
        /// AD7193未通信
        /// </summary>
        public bool AD7193NotOnline
        {
            get { return (Exceptions[0] & 0x40) == 0x40; }
        }

        /// <summary>
        /// AD7193与CPU中断失效（发现NSS的焊盘接错，导致硬件不通信）
        /// </summary>
        public bool AD7193NoINT
        {
            get { return (Exceptions[0] & 0x80) == 0x80; }
        }

        /// <summary>
        /// AD7193寄存器复位
        /// </summary>
        public bool AD7193Reseted
        {
            // Exceptions[1] carries the next eight flags, again starting at bit 0.
            get { return (Exceptions[1] & 0x01) == 0x01; }
        }

        /// <summary>
        /// 内存错误
        /// </summary>
        public bool MemeoryError
        {
            get { return (Exceptions[1] & 0x02) == 0x02; }
        }

        /// <summary>
        /// 生产（厂家）校准数据不存在
        /// </summary>
        public bool CalDataNotExist
        {
            get { return (Exceptions[1] & 0x04) == 0x04; }
        }

        /// <summary>
        /// 生产（厂家）校准数据CRC错误
        /// </summary>
        public bool CalDataCrcError
        {
            get { return (Exceptions[1] & 0x08) == 0x08; }
        }

        /// <summary>
        /// CPPI异常  arm模块需要对如下三种异常进行处理：队列错误，连续的空描述符，描述符错误
        /// </summary>
        public bool CPPIError
        {
            get { return (Exceptions[1] & 0x10) == 0x10; }
        }

        /// <summary>
        /// AD7190未通信
        /// </summary>
        public bool AD7190NotOnline
        {
            get { return (Exceptions[1] & 0x20) == 0x20; }
        }

        /// <summary>
        /// AD7190与CPU中断失效
        /// </summary>
        public bool AD7190NoINT
        {
            get { return (Exceptions[1] & 0x40) == 0x40; }
        }

        /// <summary>
        /// AD7190寄存器复位
        /// </summary>
        public bool AD7190Reseted
        {
            get { return (Exceptions[1] & 0x80) == 0x80; }
        }

        /// <summary>
        /// DS2431未通信
        /// </summary>
        public bool DS2431IsNotOnline
        {
            // Only bit 0 of Exceptions[2] has a named flag; the other bits, and all of
            // Exceptions[3], are reached only through Messages.
            get { return (Exceptions[2] & 0x01) == 0x01; }
        }

        /// <summary>
        /// Collects the localized texts of all set bits, ordered by byte index and then by bit.
        /// </summary>
        public List<string> Messages
        {
            get 
            {
                List<string> exceptionMessages = new List<string>();

                //判断异常数据是否在正确范围
                bool check = true;

                //异常数据在有效范围内，则进行解析.
                for (int i = 0; i < Exceptions.Length; i++)
                {
                    if (Exceptions[i] != 0)
                    {
                        for (int j = 0; j < 8; j++)
                        {
                            // check stays true, so every set bit is looked up.
                            if ((Exceptions[i] & ((byte)1 << j)) > 0 && check)
                            {
                                // The key suffix is the bit number across the four bytes:
                                // Exceptions[1] bit 2 (0x04) gives suffix 10, and Exceptions[0]
                                // bit 0 gives 0.
                                string key = string.Format(CultureInfo.InvariantCulture, "ATC_Msg_ElectricityException{0}", i * 8 + j);
                                string message = StringsManager.GetString(key);
                                // Bits that have no text in the string resources add nothing to
                                // the list.
                                if (!string.IsNullOrEmpty(message))
                                    exceptionMessages.Add(message);
                            }
                        }
                    }
                }

                return exceptionMessages;
            }
        }

        #endregion

        #region Override Methods
        /// <summary>
        /// 返回当前存储的异常
        /// </summary>
        /// <returns>返回当前存储的异常列表，以16进制表示</returns>
        public override string ToString()
        {
            // Produces hex pairs joined by hyphens in stored order, e.g. "01-00-00-00" when only
            // Exceptions[0] bit 0 is set.
            return BitConverter.ToString(Exceptions);
        }

        /// <summary>
        /// 获取当前对象的哈希码
        /// </summary>
        /// <returns>当前对象的哈希码</returns>
        public override int GetHashCode()
        {
            // Uses the hash of the array object, not of the byte values.
            return Exceptions.GetHashCode();
        }

        /// <summary>
        /// 获取一个值确定当前对象是否相等于另外一个对象
        /// </summary>
        /// <param name="obj">需要比较的对象</param>
        /// <returns>true,相等；false，不相等</returns>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }
        #endregion

        #region Operators
        /// <summary>
        /// 判断两个对象是否相等
        /// </summary>
        /// <param name="ex1">比较对象1</param>
        /// <param name="ex2">比较对象2</param>
        /// <returns>true，如果两个对象相等；false，不相等</returns>
        public static bool operator ==(ElectricException ex1, ElectricException ex2)
        {
            if (object.Equals(ex1, null) || object.Equals(ex2, null))
                return object.Equals(ex1, ex2);
            else
            {
                // Compares byte by byte. Because Exceptions gives four zero bytes for a default
                // instance, a default instance equals one built from zero bytes or from null.
                if (ex1.Exceptions.Length == ex2.Exceptions.Length)
                {
                    for (int i = 0; i < ex1.Exceptions.Length; i++)
                    {
                        if (!(ex1.Exceptions[i] == ex2.Exceptions[i]))
                            return false;
                    }
                }
                else
                    return false;
            }

            return true;
        }
        /// <summary>
        /// 判断两个对象是否不相等
        /// </summary>
        /// <param name="ex1">比较对象1</param>
        /// <param name="ex2">比较对象2</param>
        /// <returns>true，如果两个对象不相等；false，相等</returns>
        public static bool operator !=(ElectricException ex1, ElectricException ex2)
        {
            // Mirrors == with inverted results: true on a different length or at the first
            // differing byte.
            if (object.Equals(ex1, null) || object.Equals(ex2, null))
                return !object.Equals(ex1, ex2);
            else
            {
                if (ex1.Exceptions.Length == ex2.Exceptions.Length)
                {
                    for (int i = 0; i < ex1.Exceptions.Length; i++)
                    {
                        if (!(ex1.Exceptions[i] == ex2.Exceptions[i]))
                            return true;
                    }
                }
                else
                    return true;
            }

            return false;
        }
        #endregion
    }
}
