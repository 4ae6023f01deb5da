/*
 * Wraps CPPI V3 request and response exchanges with a module. Each query builds an R3 telegram
 * from the shared target and source addresses and the next serial number, sends it through the
 * dispatcher, and decodes the ASCII payload of a successful reply. The serial counter and both
 * addresses are static, so every instance and every ProduceTelegram call share one numbering
 * sequence and one target address. ExecuteCommand adds a generic retry loop around any boolean
 * command.
 */
using SelreFen.Application.Core;
using SelreFen.Comm.Core;
using SelreFen.Comm.Dispatcher;
using SelreFen.Protocols.CppiV3;
using System.Text;
using System;
using System.Threading;

namespace ALVENEX.Core.Module
{
    public abstract class CppiV3Commands
    {
        static private byte serialNum = 0;
        static private byte sourceAddress = 0x02;
        static private byte targetAddress = 0x01;

        /// <summary>
        /// Returns the current number, then increments it. After 254 is returned the field holds
        /// 255, and the next read resets it to 0, so numbers cycle from 0 to 254 and 255 is never
        /// sent.
        /// </summary>
        static public byte SerialNum { get { if (serialNum > 254) serialNum = 0; return serialNum++; } }
        static public byte SourceAddress { get { return sourceAddress; } }
        /// <summary>
        /// Static, so every constructor call replaces it for all instances; every later telegram
        /// carries the address set most recently.
        /// </summary>
        static public byte TargetAddress { get { return targetAddress; } set { targetAddress = value; } }

        IDispatcher dispatcher = null;
        public IDispatcher Dispatcher { get { return dispatcher; } }

        /// <summary>
        /// Creates a new CppiV3Dispatcher over the link, so each instance built this way has its
        /// own dispatcher.
        /// </summary>
        public CppiV3Commands(IComm commClient, byte address)
            : this(new CppiV3Dispatcher(commClient), address) { }

        public CppiV3Commands(CppiV3Dispatcher dispatcher, byte address)
        {
            this.dispatcher = dispatcher;
            TargetAddress = address;
        }

        /// <summary>
        /// Each call uses up one serial number, even if the telegram is never sent.
        /// </summary>
        static public CppiV3Telegram ProduceTelegram(ushort code, byte[] block)
        {
            return new CppiV3Telegram(CppiV3TelegramVersion.R3, TargetAddress, SourceAddress, code, SerialNum, block);
        }
        static public CppiV3Telegram ProduceTelegram(ushort code)
        {
            return new CppiV3Telegram(CppiV3TelegramVersion.R3, TargetAddress, SourceAddress, code, SerialNum, new byte[0]);
        }

        public static bool ExecuteCommand(int retry, Func<bool> function)
        {
            return ExecuteCommand(retry, function, 100);
        }

        /// <summary>
        /// Calls function up to retry times and sleeps intervalMS after every failure, including
        /// the last. For example, retry 3 with all failures makes 3 calls and sleeps 300 ms in
        /// total. A retry of zero or less returns false without calling function.
        /// </summary>
        public static bool ExecuteCommand(int retry, Func<bool> function, int intervalMS)
        {
            int count = 0;

            while (count++ < retry)
            {
                if (function())
                    return true;

                Thread.Sleep(intervalMS);
            }
            return false;
        }

        /// <summary>
        /// 获取固件版本
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public bool GetFirmwareVersion(out iVersion v)
        {
            // v is assigned before the exchange, so whenever false is returned the out value is a
            // blank iVersion.
            v = new iVersion();

            var response = Dispatcher.Execute(
                 new CppiV3Telegram(CppiV3TelegramVersion.R3, TargetAddress, SourceAddress, (ushort)CppiV3Code.FirmwareVersion, SerialNum, new byte[0])
                 , new CppiV3Policy(1200)) as CppiV3Telegram;           

            if (response.TelegramStatus == CppiV3TelegramStatus.OK)
            {
                string strVersion = Encoding.ASCII.GetString(response.ResponseData, 0, response.ResponseData.Length);

                // Keeps only the text before the first comma, then trims NUL, CR and LF from both
                // ends; a reply of "1.02,abc\r\n" yields "1.02".
                string Version = strVersion.Split(',')[0];
                v.Text = Version.Trim('\0', '\r', '\n');
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取硬件版本
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public bool GetHardwareVersion(out iVersion v)
        {
            v = new iVersion();

            var response = Dispatcher.Execute(
                 new CppiV3Telegram(CppiV3TelegramVersion.R3, TargetAddress, SourceAddress, (ushort)CppiV3Code.HardwareVersion, SerialNum, new byte[0])
                 , new CppiV3Policy(1200)) as CppiV3Telegram;

            if (response.IsOK())
            {
                string strVersion = Encoding.ASCII.GetString(response.ResponseData, 0, response.ResponseData.Length);
                // Unlike the firmware reply, the whole payload is kept, with only NUL, CR and LF
                // trimmed from both ends.
                v.Text = strVersion.Trim('\0', '\r', '\n');
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取SN
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public bool GetSerialNumber(out string sn)
        {
            sn = string.Empty;
            var response = Dispatcher.Execute(
                new CppiV3Telegram(CppiV3TelegramVersion.R3, TargetAddress, SourceAddress, (ushort)CppiV3Code.GetSerialNumber, SerialNum, null)) as CppiV3Telegram;
            if (response.IsOK())
            {
                // The payload is returned untrimmed, so any padding bytes remain in sn.
                sn = Encoding.ASCII.GetString(response.ResponseData, 0, response.ResponseData.Length);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 写SN
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetSerialNumber(string value)
        {
            // The ASCII encoder sends any non-ASCII character as '?'.
            byte[] bytes = Encoding.ASCII.GetBytes(value);

            var response = Dispatcher.Execute(
                new CppiV3Telegram(CppiV3TelegramVersion.R3, TargetAddress, SourceAddress, (ushort)CppiV3Code.SetSerialNumber, SerialNum, bytes)) as CppiV3Telegram;
            if (response.IsOK())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 读取TAG
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool GetTag(out string value)
        {
            value = string.Empty;

            var response = Dispatcher.Execute(
                new CppiV3Telegram(CppiV3TelegramVersion.R3, TargetAddress, SourceAddress, (ushort)CppiV3Code.GetTag, SerialNum, null)) as CppiV3Telegram;
            // An OK reply with an empty payload still counts as a failure here.
            if (response.IsOK() && response.ResponseData.Length > 0)
            {
                value = Encoding.ASCII.GetString(response.ResponseData, 0, response.ResponseData.Length);
                // The tag ends at the first NUL byte, so bytes 'A','B',0,'C' give "AB"; without a
                // NUL the whole payload is used.
                for (int i = 0; i < response.ResponseData.Length; i++)
                {
                    if (response.ResponseData[i] == 0x00)
                    {
                        value = Encoding.ASCII.GetString(response.ResponseData, 0, i);
                        break;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 写Tag
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetTag(string value)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(value);

            var response = Dispatcher.Execute(
                   new CppiV3Telegram(CppiV3TelegramVersion.R3, TargetAddress, SourceAddress, (ushort)CppiV3Code.SetTag, SerialNum, bytes)) as CppiV3Telegram;
            if (response.IsOK())
            {
                return true;
            }
            return false;
        }
    }
}
