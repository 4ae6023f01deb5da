/*
 * Drives a firmware loader on a device over a serial link using CppiV3 telegrams. Each Cmd_ method
 * builds a telegram from a command code and payload, runs it through a dispatcher and reports
 * whether the reply is OK. UpgradeFirmware opens the port and resets the device by soft reset or a
 * PowerOff/PowerOn cycle. It then handshakes with the loader, optionally switches baud rate and
 * hands off to DownloadFirmware. DownloadFirmware erases flash, writes the file in retried
 * packets, compares the device CRC with a local sum, then completes and exits the loader.
 * GetVersion pulls a version string out of a file's bytes.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using System.Threading;
using SelreFen.CRC;
using SelreFen.Comm.Core;
using SelreFen.Protocols.CppiV3;
using SelreFen.OS;
using ALVENEX.Core.Module;

namespace App.Updater.Ware
{
    public class CstV3Loader
    {
        #region Static Elements

        public const string HARDWARE_REG = @"(?!V\d{1,10}\.\d{1,10}\.\d{1,10}\.\d{1,10})V\d{1,3}\.\d{1,3}(_\d{1,3})*";

        /// <summary>
        /// Matches V followed by four dot-separated numbers of 1 to 10 digits each, such as
        /// V1.0.2.15.
        /// </summary>
        public const string FIRMWARE_REG = @"V\d{1,10}\.\d{1,10}\.\d{1,10}\.\d{1,10}";

        #endregion

        #region Local Elements

        public delegate void OnLoadingProgressChangedEventHandler(CstV3Loader loader, float percent);

        /// <summary>
        /// 正在下载事件
        /// </summary>
        public event OnLoadingProgressChangedEventHandler OnLoadingProgressChanged = null;

        /// <summary>
        /// Default addresses. MasterAddress can only be changed inside this class, and SlaveAddress
        /// only within this assembly.
        /// </summary>
        private byte _masterAddress = 0x81;

        private byte _slaveAddress = 0x01;

        /// <summary>
        /// Both rates start at 115200, and derived classes can change them through the protected
        /// setters. UpgradeFirmware opens the port at the initial rate and moves to the running
        /// rate only after Cmd_ChangeBaudRate succeeds.
        /// </summary>
        private int _loaderInitialBaudRate = 115200;
        private int _loaderRunningBaudRate = 115200;

        #endregion

        #region Attribute Definition

        /// <summary>
        /// 通讯接口
        /// </summary>
        private IComm _client;
        public IComm Client
        {
            get { return this._client; }
            set { this._client = value; }
        }

        /// <summary>
        /// Set by the port constructor on the same client, and used by most Cmd_ methods. SoftReset
        /// and Cmd_HardReset_HandShake instead build their own dispatcher on Client.
        /// </summary>
        private CppiV3Dispatcher _dispatcher = null;
        /// <summary>
        /// 协议转换器
        /// </summary>
        public CppiV3Dispatcher Dispatcher
        {
            get { return this._dispatcher; }
            set { this._dispatcher = value; }
        }

        /// <summary>
        /// 本机地址
        /// </summary>
        public byte MasterAddress
        {
            get { return this._masterAddress; }
            private set { this._masterAddress = value; }
        }

        /// <summary>
        /// 目标站地址
        /// </summary>
        public byte SlaveAddress
        {
            get { return this._slaveAddress; }
            internal set { this._slaveAddress = value; }
        }

        /// <summary>
        /// Loader初始波特率（出厂方式或SoftReset时的状态）
        /// </summary>
        public int LoaderInitialBaudRate
        {
            get { return this._loaderInitialBaudRate; }
            protected set { this._loaderInitialBaudRate = value; }
        }

        /// <summary>
        /// Loader运行波特率（cmd_HardReset_HandShake时的状态）
        /// </summary>
        public int LoaderRunningBaudRate
        {
            get { return this._loaderRunningBaudRate; }
            protected set { this._loaderRunningBaudRate = value; }
        }

        #endregion

        #region Construct Methods

        /// <summary>
        /// 构造函数：CstV3Loader类的｛公共｝构造函数
        /// </summary>
        public CstV3Loader()
        {

        }

        /// <summary>
        /// 构造函数：CstV3Loader类的｛公共｝构造函数
        /// </summary>
        /// <param name="portName">端口号</param>
        /// <param name="baudRate">波特率</param>
        /// <param name="parity">校验位</param>
        /// <param name="dataBits">数据位</param>
        /// <param name="stopBits">停止位</param>
        public CstV3Loader(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            // The parameterless constructor leaves Client and Dispatcher null, so UpgradeFirmware
            // returns false until both are set and Client is a SerialClient.
            this.Client = new SerialClient(portName, baudRate, parity, dataBits, stopBits);
            this.Dispatcher = new CppiV3Dispatcher(this.Client);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false when no client is set; otherwise returns the client's Connect result.
        /// </summary>
        public virtual bool Open()
        {
            if(this.Client != null)
                return this.Client.Connect();
            else
                return false;
        }

        public virtual void Close()
        {
            if (this.Client != null)
            {
                this.Client.Close();
            }
        }

        /// <summary>
        /// 软件全局复位
        /// </summary>
        /// <returns></returns>
        public virtual bool SoftReset()
        {
            // Uses a fresh dispatcher bound to Client rather than the Dispatcher property.
            CppiV3Dispatcher dispatcher = new CppiV3Dispatcher(this.Client);

            List<byte> data = new List<byte>();

            //Boot Control Codes
            data.Add(0x00);
            data.Add(0x00);
            data.Add(0x00); //BankID Normal

            //SoftReset
            CppiV3Telegram item = dispatcher.Execute(CppiV3Commands.ProduceTelegram(200), new CppiV3Policy(500)) as CppiV3Telegram;
            if (item.IsOK())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 仪器上电
        /// </summary>
        /// <returns></returns>
        public virtual bool PowerOn()
        {
            return false;
        }

        /// <summary>
        /// 仪器掉电
        /// </summary>
        /// <returns></returns>
        public virtual bool PowerOff()
        {
            return false;
        }

        /// <summary>
        /// Loader硬复位+Loader握手
        /// </summary>
        public virtual bool Cmd_HardReset_HandShake()
        {
            CppiV3Dispatcher dispatcher = new CppiV3Dispatcher(this.Client);

            //HardReset and HandShake
            CppiV3Telegram item = dispatcher.Execute(CppiV3Commands.ProduceTelegram((0xfd00)), new CppiV3Policy(50000)) as CppiV3Telegram;

            // This handshake runs under a 50000 ms policy, versus 500 ms in
            // Cmd_SoftReset_HandShake, although both send the same command code.
            if (item.IsOK())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Loader软复位+Loader握手
        /// </summary>
        public virtual bool Cmd_SoftReset_HandShake()
        {
            //SoftReset and HandShake
            CppiV3Telegram item = Dispatcher.Execute(CppiV3Commands.ProduceTelegram(0xfd00), new CppiV3Policy(500)) as CppiV3Telegram;

            if (item.IsOK())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 读取Loader 下载份参数
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public virtual bool Cmd_GetDownloadParams(byte type, out CstV2LoaderParam param)
        {
            // Fills fixed values without contacting the loader, so it always returns true. The
            // vector table and external flash fields stay zero, and so does InnerFlashOffset_bin,
            // which means reading starts at the beginning of the file.
            param = new CstV2LoaderParam();

            param.PackageLength = 2048;
            param.PackageResponseTimeMilliSecond = 1000;
            param.FlashEraseResponseTimeMilliSecond = 20000;
            param.InnerFlashStartAddress = 134348800;
            param.InnerFlashLength = 917504;
            param.InnerFlashOffset_bin = 0;


            return true;
        }

        /// <summary>
        /// 读取Loader 版本
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public virtual bool Cmd_GetLoaderVersion(out string version)
        {
            version = string.Empty;

            //Read Loader Version
            CppiV3Telegram item = Dispatcher.Execute(CppiV3Commands.ProduceTelegram(0xfd02)) as CppiV3Telegram;
            if (item.IsOK())
            {
                // The whole reply block is decoded as ASCII text.
                version = Encoding.ASCII.GetString(item.Block, 0, item.Block.Length);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 读取CRC
        /// </summary>
        /// <param name="crc"></param>
        /// <returns></returns>
        public virtual bool Cmd_GetFirmwareChecksum(uint start, uint length, out ushort crc)
        {
            crc = 0;

            List<byte> data = new List<byte>();
            // The payload is the start address followed by the length, each converted to four
            // bytes with the true flag. The reply's first two bytes are read back as the CRC.
            data.AddRange(SelreFen.Conversion.IBitConverter.GetBytes((UInt32)start, true));
            data.AddRange(SelreFen.Conversion.IBitConverter.GetBytes((UInt32)length, true));

            //Get Firmware CRC16
            CppiV3Telegram item = Dispatcher.Execute(CppiV3Commands.ProduceTelegram(0xfd03, data.ToArray())) as CppiV3Telegram;
            if (item.IsOK())
            {
                crc = SelreFen.Conversion.IBitConverter.ToUInt16(item.ResponseData, 0, true);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 调节串口波特率
        /// </summary>
        /// <returns></returns>
        public virtual bool Cmd_ChangeBaudRate(int baudRate)
        {
            //Change Baud
            CppiV3Telegram item = Dispatcher.Execute(CppiV3Commands.ProduceTelegram(0xfd04, SelreFen.Conversion.IBitConverter.GetBytes(baudRate, false))) as CppiV3Telegram;
            // The baud payload is converted with the false flag, unlike the address and length
            // fields, which pass true.
            if (item.IsOK())
                return true;
            else
                return false;
        }

        /// <summary>
        /// 擦除Flash
        /// </summary>
        /// <returns></returns>
        public virtual bool Cmd_EraseFlash(uint firmwareStartAddress, uint firmwareLength, int maxResponseMilliSeconds)
        {
            // Builds an eight-byte payload: start address in bytes 0-3 and length in bytes 4-7.
            byte[] data = new byte[8];

            byte[] start = SelreFen.Conversion.IBitConverter.GetBytes((UInt32)firmwareStartAddress, true);
            byte[] length = SelreFen.Conversion.IBitConverter.GetBytes((UInt32)firmwareLength, true);

            Array.Copy(start, data, start.Length);
            Array.Copy(length, 0, data, 4, length.Length);

            //Erase Flash
            CppiV3Telegram item = Dispatcher.Execute(CppiV3Commands.ProduceTelegram(0xfd05, data), new CppiV3Policy(maxResponseMilliSeconds)) as CppiV3Telegram;
            // The erase may take up to maxResponseMilliSeconds; DownloadFirmware passes
            // FlashEraseResponseTimeMilliSecond here.
            if (item.IsOK())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 下载数据到Flash
        /// </summary>
        /// <returns></returns>
        public virtual bool Cmd_DownloadData(uint address, byte[] data, int responseMilliSeconds)
        {
            List<byte> buffer = new List<byte>();
            // Each packet payload is the four-byte flash address followed by the packet's data
            // bytes.
            buffer.AddRange(SelreFen.Conversion.IBitConverter.GetBytes(address, true));
            buffer.AddRange(data);

            //Download Flash
            CppiV3Telegram item = Dispatcher.Execute(CppiV3Commands.ProduceTelegram(0xfd06, buffer.ToArray()), new CppiV3Policy(responseMilliSeconds)) as CppiV3Telegram;
            if (item.IsOK())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 通知Loader下载结束
        /// </summary>
        /// <returns></returns>
        public virtual bool Cmd_Complete()
        {
            //Load Complete
            CppiV3Telegram item = Dispatcher.Execute(CppiV3Commands.ProduceTelegram(0xfd07)) as CppiV3Telegram;
            if (item.IsOK())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 退出Loader
        /// </summary>
        /// <returns></returns>
        public virtual bool Cmd_ExitLoader()
        {
            //Exit Loader And Jump Fireware
            CppiV3Telegram item = Dispatcher.Execute(CppiV3Commands.ProduceTelegram(0xfd08)) as CppiV3Telegram;
            if (item.IsOK())
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// 升级固件
        /// </summary>
        /// <param name="fileName">文件名</param>      
        /// <returns></returns>
        public virtual bool UpgradeFirmware(string fileName, bool softReset)
        {
            // Only a SerialClient is accepted, because the baud rate is set directly on its
            // underlying port below.
            if (this.Dispatcher == null || this.Client == null || !(this.Client is SerialClient))
                return false;

            if (!PowerOn())
            {
                return false;
            }

            Thread.Sleep(500);

            SerialClient client = this.Client as SerialClient;

            // A missing file skips the whole sequence and the method returns false.
            if (File.Exists(fileName))
            {
                client.Client.BaudRate = this.LoaderInitialBaudRate;

                Open();

                if (softReset)
                {
                    // Soft reset path: reset at the initial rate, close, wait 100 ms, reopen at
                    // the initial rate, wait 100 ms, then handshake.
                    if (SoftReset())
                    {
                        Close();

                        //复位的动作可能会打断Loader的启动，导致Loader启动失败。
                        //从控制器上电到手动发起软复位可以有较大的延时；
                        //从软复位到“软复位 + Shakehand”的这段时间应尽量短，否则会导致Loader无法启动。运行几次试验，将延时设置为100ms；
                        Thread.Sleep(100);

                        //由于延时的时间短，原发起软复位的连接需要被强制断开！
                        client.Client.BaudRate = this.LoaderInitialBaudRate;
                        Open();

                        Thread.Sleep(100);

                        if (Cmd_SoftReset_HandShake())
                        {
                            // A failed baud change is not treated as an error: the port stays at
                            // the initial rate and the download still runs.
                            if (Cmd_ChangeBaudRate(this.LoaderRunningBaudRate))
                            {
                                Close();

                                Thread.Sleep(100);

                                // Closing, setting the rate and reopening moves the host port to
                                // the rate the loader has just switched to.
                                client.Client.BaudRate = this.LoaderRunningBaudRate;
                                Open();

                                Log.WriteLine("Program","BaudRate changed to 115200");
                            }

                            // DownloadFirmware either returns true or throws, so errors from the
                            // download steps reach the caller as exceptions.
                            if (DownloadFirmware(fileName))
                                return true;
                        }
                        else
                        {
                            throw new IWareException(0x02, "hand shake failed");
                        }
                    }
                    else
                    {
                        throw new IWareException(0x01, "soft reset failed");
                    }
                }
                else
                {
                    // Hard reset path: power off, wait 100 ms, power on, reopen at the initial
                    // rate, then handshake with the long timeout. If PowerOn fails here, the
                    // method falls through to return false.
                    PowerOff();

                    Thread.Sleep(100);

                    if (PowerOn())
                    {
                        Close();

                        Thread.Sleep(100);

                        client.Client.BaudRate = this.LoaderInitialBaudRate;
                        Open();

                        Thread.Sleep(100);

                        if (Cmd_HardReset_HandShake())
                        {
                            if (DownloadFirmware(fileName))
                                return true;
                        }
                        else
                        {
                            throw new IWareException(0x02, "hand shake failed");
                        }
                    }
                }
            }
            

            return false;
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// 下载固件
        /// </summary>
        /// <returns></returns>
        internal bool DownloadFirmware(string fileName)
        {
            CstV2LoaderParam param = null;
            Cmd_GetDownloadParams(0, out param);


            //读取固件
            FileStream fs = File.Open(fileName, FileMode.Open, FileAccess.Read);

            long fileLength = fs.Length;

            //计算长度
            int length = (int)param.InnerFlashLength;

            // If the file ends before offset + InnerFlashLength, only the bytes after the offset
            // are read. With the fixed parameters, a 100000-byte file gives a 100000-byte image,
            // while a larger file is cut to 917504 bytes.
            if (fs.Length < (param.InnerFlashOffset_bin + param.InnerFlashLength))
                length = (int)(fs.Length - param.InnerFlashOffset_bin);

            byte[] data = new byte[length];
            fs.Seek(param.InnerFlashOffset_bin, SeekOrigin.Begin);
            fs.Read(data, 0, data.Length);
            fs.Close();

            // This is ceiling division: 5000 bytes in 2048-byte packets gives (4999 / 2048) + 1 =
            // 3 packets, the last holding 904 bytes. An empty image still yields one zero-length
            // packet.
            int packetCount = (data.Length - 1) / param.PackageLength + 1;

            //擦除Flash
            if (Cmd_EraseFlash(param.InnerFlashStartAddress, (UInt32)data.Length, param.FlashEraseResponseTimeMilliSecond))
            {
                //下载固件
                int i = 0, index, count;
                byte[] buffer;
                for (; i < packetCount; i++)
                {
                    index = i * param.PackageLength;
                    count = param.PackageLength;

                    // Only the last packet can be short; count then becomes the number of bytes
                    // left.
                    if (index + param.PackageLength > data.Length)
                        count = data.Length - index;

                    buffer = new byte[count];
                    Array.Copy(data, index, buffer, 0, count);

                    // From here on index holds the flash address: InnerFlashStartAddress plus the
                    // packet's byte offset.
                    index += (int)param.InnerFlashStartAddress;

                    int j = 0;
                    // Each packet is tried up to 10 times, with a 10 ms sleep after every failed
                    // try. A success breaks out before the sleep.
                    for (; j < 10; j++, Thread.Sleep(10))
                    {
                        if (Cmd_DownloadData((uint)index, buffer, param.PackageResponseTimeMilliSecond))
                        {
                            //通知事件
                            float percent = ((i + 1f) / packetCount) * 100f;
                            // Progress is raised only after a packet succeeds, as the percentage
                            // of packets done; packet 2 of 3 gives about 66.67.
                            if (this.OnLoadingProgressChanged != null)
                                this.OnLoadingProgressChanged(this, percent);

                            break;
                        }
                    }

                    // j reaches 10 only when every try failed, because a success breaks out with j
                    // below 10.
                    if (j >= 10)
                    {
                        throw new IWareException(0x06, "download flash failed");
                    }
                }

                //验证Flash数据
                UInt16 crc = 0;
                // The device CRC is requested over the same start address and length that were
                // erased and written.
                if (i == packetCount && Cmd_GetFirmwareChecksum(param.InnerFlashStartAddress, (UInt32)data.Length, out crc))
                {
                    // The local CRC is computed over the image bytes read from the file; a
                    // mismatch throws code 0x08.
                    CRCEntity item = new CRCEntity(CRCCoding.FULL_BITS);
                    bool checkSum = crc == item.Sum(data);

                    if (checkSum)
                    {
                        // Complete is sent before ExitLoader. If Complete fails, short-circuit
                        // evaluation means ExitLoader is never sent.
                        if (Cmd_Complete() && Cmd_ExitLoader())
                            return true;
                        else
                        {
                            throw new IWareException(0x09, "complete failed");
                        }
                    }
                    else
                    {
                        throw new IWareException(0x08, "crc failed");
                    }
                }

                else
                {
                    throw new IWareException(0x07, "get crc failed");
                }
            }
            else
            {
                throw new IWareException(0x04, "erase flash failed");
            }
        }



        #endregion


        #region Helper Methods

        /// <summary>
        /// 获取版本号
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="versionPattern">匹配模式</param>
        /// <returns>匹配的结果（以字符串形式返回）</returns>
        public static string GetVersion(string fileName, string versionPattern)
        {
            iVersion version = new iVersion();

            // The whole file is read into memory and decoded as ASCII, which turns any byte above
            // 0x7F into '?' before the regex runs.
            FileStream stream = File.Open(fileName, FileMode.Open);
            byte[] bytes = new byte[stream.Length];
            stream.Read(bytes, 0, (int)bytes.Length);
            stream.Close();

            string chip = Encoding.ASCII.GetString(bytes, 0, (int)bytes.Length);

            Regex regex = new Regex(versionPattern);
            Match match = regex.Match(chip);
            // If nothing matches, Text is left unset and whatever version.ToString() gives is
            // returned.
            if (match.Success) version.Text = match.Value;

            return version.ToString();
        }

        #endregion
    }
}
