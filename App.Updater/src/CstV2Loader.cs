/*
 * Drives a device's serial flash loader through master/slave v2 frames in order to program new
 * firmware. Each Cmd_ method builds one CSTLoaderV2Command from the master address, the slave
 * address and a command code, sends it through Dispatcher, and reports whether the reply is OK.
 * UpgradeFirmware is the entry point: it needs a SerialClient, resets the device into the loader
 * by a soft or hard path, performs a handshake, optionally switches the port to the running baud
 * rate, then calls DownloadFirmware. DownloadFirmware reads the loader's layout parameters, erases
 * flash, sends the vector table and the inner flash image in packets, checks both against
 * device-side CRCs, and finishes with Complete and ExitLoader. GetVersion separately scans a
 * file's ASCII text for a version pattern.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelreFen.Comm.Core;
using SelreFen.Protocols.CSTLoaderV2;
using SelreFen.Comm.Dispatcher;
using System.Threading;
using System.IO;
using System.Runtime.CompilerServices;
using SelreFen.CRC;
using SelreFen.Protocols.Cppi;
using SelreFen.Application.Core;
using CstV2LoaderParam = App.Updater.Ware.CstV2LoaderParam;

namespace App.Updater
{
    /// <summary>
    /// 主从协议v2
    /// </summary>
    public class CstV2Loader
    {
        //主硬件版本更改为 “（?!V\d{1,10}.\d{1,10}.\d{1,10}.\d{1,10}）V\d{1,3}.\d{1,3}(_\d{1,3})*”
        public const string HARDWARE_REG = "(?!V\\d{1,10}\\.\\d{1,10}\\.\\d{1,10}\\.\\d{1,10})V\\d{1,3}\\.\\d{1,3}(_\\d{1,3})*";        
        public const string FIRMWARE_REG = "V\\d{1,10}\\.\\d{1,10}\\.\\d{1,10}\\.\\d{1,10}";

        #region 公共属性
        /// <summary>
        /// Every command method reaches the device through this connection. It is shared with
        /// Dispatcher, which the serial constructor builds on the same client.
        /// </summary>
        IComm _client = null;
        public IComm Client
        {
            get { return _client; }
            set { _client = value;}
        }

        /// <summary>
        /// Every Cmd_ method except Cmd_HardReset_HandShake sends its frame and waits for the reply
        /// through this dispatcher. A null value makes those calls fail, so it must be set before
        /// any command is sent.
        /// </summary>
        CSTLoaderV2Dispatcher _dispatcher = null;
        public CSTLoaderV2Dispatcher Dispatcher
        {
            get { return _dispatcher; }
            set { _dispatcher = value; }
        }

        /// <summary>
        /// Goes into every command as the sender address. The default is set in _masterAddress.
        /// </summary>
        public byte MasterAddress
        {
            get { return _masterAddress; }
            private set { this._masterAddress = value; }
        }

        /// <summary>
        /// Goes into every command as the target device. Only code in this assembly can change it.
        /// </summary>
        public byte SlaveAddress
        {
            get { return _slaveAddress; }
            internal set { this._slaveAddress = value; }
        }

        /// <summary>
        /// The rate the port is opened at for the reset and the handshake, before any baud change
        /// is requested. Only derived classes can change it.
        /// </summary>
        int _loaderInitialBaudRate = 115200;
        public int LoaderInitialBaudRate
        {
            get { return _loaderInitialBaudRate; }
            protected set { this._loaderInitialBaudRate = value; }
        }

        /// <summary>
        /// The rate UpgradeFirmware switches to after a successful Cmd_ChangeBaudRate. When it
        /// equals the initial rate, the hard-reset path skips the change, but the soft-reset path
        /// still sends the command.
        /// </summary>
        int _loaderRunningBaudRate = 115200;
        public int LoaderRunningBaudRate
        {
            get { return _loaderRunningBaudRate; }
            protected set { this._loaderRunningBaudRate = value; }
        }

        /// <summary>
        /// Holds the handlers of OnLoadingProgressChanged. DownloadFirmware invokes this field
        /// directly after each packet is accepted.
        /// </summary>
        OnLoadingProgressChangedEventHandler _ProgressChanged = null;
        /// <summary>
        /// 进度修改触发器
        /// </summary>
        public event OnLoadingProgressChangedEventHandler OnLoadingProgressChanged
        {
            // Synchronized makes add and remove take a lock on this instance, so concurrent
            // subscribers don't overwrite each other's delegate combination.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _ProgressChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _ProgressChanged -= value; }
        }

        #endregion

        #region 私有变量
        /// <summary>
        /// 0x81 and 1 are the first two bytes of the sample frames in the method comments, i.e.
        /// master then slave.
        /// </summary>
        byte _masterAddress = 0x81;
        byte _slaveAddress = 1;

        #region 通讯属性
        #endregion
        #endregion
        #region 构造方法

        /// <summary>
        /// Leaves Client and Dispatcher null, so both must be assigned before Open or any command.
        /// UpgradeFirmware returns false while either is missing.
        /// </summary>
        public CstV2Loader()
        { 
        }

        /// <summary>
        /// Creates the serial connection and a dispatcher bound to it, so both share one port. The
        /// port is not opened here; Open must be called first.
        /// </summary>
        public CstV2Loader(string portName, int baudRate, System.IO.Ports.Parity parity, int dataBits, System.IO.Ports.StopBits stopBits)
        {
            Client = new SerialClient(
                portName,
                baudRate,
                parity,
                dataBits,
                stopBits);
            Dispatcher = new CSTLoaderV2Dispatcher(Client);
        }

        #endregion

        #region 公共方法
        /// <summary>
        /// 打开
        /// </summary>
        /// <returns></returns>
        public virtual bool Open()
        {
            // Returns the client's connect result, or false when no client is set.
            if (Client != null)
                return Client.Connect();
            return false;
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public virtual void Close()
        {
            if (Client != null)
                Client.Close();
        }

        /// <summary>
        /// 软复位
        /// </summary>
        /// <returns></returns>
        /// 
        public virtual bool SoftReset()
        {
            // Uses a different protocol dispatcher on the same client, because the reset that
            // enters the loader is sent as a Cppi v2 telegram rather than a loader v2 frame.
            iCppiV2Dispatcher dis = new iCppiV2Dispatcher(Client);
            List<byte> resetParam = new List<byte>();
            resetParam.Add(0);
            resetParam.Add(0);
            resetParam.Add(0);
            // Sends the reset command code with 0x0c8 and a 500 ms policy. It succeeds only when
            // the returned telegram passes IsStatusOk.
            iCppiV2Telegram _response = dis.Execute(new iCppiV2Telegram(iCppiV2Telegram.CME_RESET_CMD, 0x0c8), new iCppiV2Policy(500)) as iCppiV2Telegram;
            if (iCppiV2Telegram.IsStatusOk(_response))
            {
                return true;
            }          
            return false;
        }

        /// <summary>
        /// 上电
        /// </summary>
        /// <returns></returns>
        public virtual bool PowerOn()
        {
            // Always returns false here, so UpgradeFirmware stops at its power-on check unless a
            // derived class overrides this.
            return false;
        }
    

        /// <summary>
        /// 断电
        /// </summary>
        public virtual bool PowerOff()
        {
            // Always returns false here. Only the hard-reset path of UpgradeFirmware calls it, and
            // that path ignores the result.
            return false;
        }

        /// <summary>
        /// 硬复位握手
        /// s:81 01 D0 0F 00 00 01 00 51 ==状态字：0F
        /// </summary>
        public virtual bool Cmd_HardReset_HandShake()
        {
            // The handshake bypasses Dispatcher and parses the byte stream by hand. It resends the
            // same COMMAND_DEV_SOFT_RESET frame until a complete, CRC-valid reply arrives or one
            // second passes, which keeps catching the device just as its loader starts listening.
            CSTLoaderV2Command cmd = new CSTLoaderV2Command(MasterAddress, SlaveAddress, CSTLoaderV2Telegram.COMMAND_DEV_SOFT_RESET);
            // Checks each candidate reply header with the same CRC coding that DownloadFirmware
            // uses on file data.
            CRCEntity crcEntity = new CRCEntity(CRCCoding.BigEndianCoding);

            // Gathers every byte read during the handshake; headerPos indexes the start of the
            // candidate frame inside it.
            List<byte> recvedList = new List<byte>(128);
            CSTLoaderV2Response response = null;

            // Start of the one-second window checked at the bottom of the outer loop.
            DateTime tempTime = DateTime.Now;

            //头部开始查找的位置
            int headerPos = 0;
            //是否已经找到了响应头
            bool responseHeaderFound = false;
            // Set once the CRC of the fixed-size response header has matched. After that, only the
            // frame length needs to be waited for.
            bool crcChecked = false;
            // Payload length taken from header bytes 5 and 6 (high byte first). Zero means the
            // frame is just the header.
            int blockLength = 0;
            #region 这里做的不好，说明底层无法实时精准返回数据帧

            // Returns false unless the dispatcher's client is a SerialClient with a non-null port.
            SerialClient cl = this.Dispatcher.Client as SerialClient;
            if (cl == null)
                return false;
            System.IO.Ports.SerialPort port = cl.Client;
            if (port == null)
                return false;
            // Each pass writes the command once, sleeps about 1 ms, then drains whatever bytes
            // have arrived.
            while (true)
            {
                //acknowledge

                Client.Write(cmd.Telegram);
                Thread.Sleep(1);

                // When nothing has arrived, the loop skips to the timeout check and sends the
                // command again.
                if (Client.Available > 0)
                {
                    while (Client.Available > 0)
                    {
                        recvedList.Add(Client.ReadByte());

                        // Header search starts once enough bytes exist. While searching, each new
                        // byte moves headerPos by at most one, so the compared window
                        // headerPos..headerPos+HEADER.Length-1 never runs past the buffer.
                        if (recvedList.Count >= CSTLoaderV2Telegram.HEADER.Length)
                        {
                            if (!responseHeaderFound)
                            {
                                // Compares HEADER byte by byte against the window at headerPos. A
                                // full match leaves i at the end of the window.
                                int i = headerPos;
                                for (; i < headerPos + CSTLoaderV2Telegram.HEADER.Length; i++)
                                {
                                    if (recvedList[i] != CSTLoaderV2Telegram.HEADER[i - headerPos])
                                        break;
                                }
                                // On a mismatch the window slides by one byte. For example, one
                                // noise byte before the header costs one extra byte read before
                                // the match is found.
                                if (i == headerPos + CSTLoaderV2Telegram.HEADER.Length) responseHeaderFound = true;
                                else headerPos++;

                                // Skips the length checks for this byte, so frame parsing starts
                                // with the next byte received.
                                continue;
                            }
                            else
                            {
                                // Waits until the whole response header from headerPos has been
                                // read before checking its CRC.
                                if (recvedList.Count - headerPos >= CSTLoaderV2Response.RESPONSE_HEADER_LENGTH)
                                {
                                    if (!crcChecked)
                                    {
                                        // The header's CRC is taken from its bytes 8 and 9, high
                                        // byte first. It is compared with the sum over the first
                                        // RESPONSE_HEADER_LENGTH - 2 header bytes.
                                        ushort crc = (ushort)((ushort)recvedList[headerPos + 8] << 8 | recvedList[headerPos + 9]);
                                        if (crc == (ushort)crcEntity.Sum(recvedList, headerPos, CSTLoaderV2Response.RESPONSE_HEADER_LENGTH - 2))
                                        {
                                            crcChecked = true;
                                            // Once the header is valid, its length field decides
                                            // how many more bytes belong to the frame.
                                            blockLength = (ushort)((ushort)recvedList[headerPos + 5] << 8 | recvedList[headerPos + 6]);

                                            // Total frame length: only the header when there is no
                                            // payload, otherwise header + payload + a 2-byte
                                            // trailer. For example, blockLength 3 gives
                                            // RESPONSE_HEADER_LENGTH + 5.
                                            int tlen = CSTLoaderV2Response.RESPONSE_HEADER_LENGTH;
                                            if (blockLength > 0)
                                                tlen = CSTLoaderV2Response.RESPONSE_HEADER_LENGTH + blockLength + 2;
                                            if (recvedList.Count - headerPos >= tlen)
                                            {
                                                //接收响应帧完成
                                                response = new CSTLoaderV2Response(recvedList.GetRange(headerPos, tlen));
                                                // This break leaves only the inner read loop; the
                                                // outer loop then ends because a response was found.
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            // A CRC mismatch means this was a false header match.
                                            // The search resumes one byte further on, and the
                                            // bytes already read are kept and rescanned as more
                                            // arrive.
                                            responseHeaderFound = false;
                                            headerPos++;
                                            //重置
                                            blockLength = 0;
                                        }
                                    }
                                    else
                                    {
                                        // The header is already verified, so this branch only
                                        // waits until the rest of the payload and trailer are
                                        // buffered.
                                        int tlen = CSTLoaderV2Response.RESPONSE_HEADER_LENGTH;
                                        if (blockLength > 0)
                                            tlen = CSTLoaderV2Response.RESPONSE_HEADER_LENGTH + blockLength + 2;
                                        if (recvedList.Count - headerPos >= tlen)
                                        {
                                            //接收响应帧完成
                                            response = new CSTLoaderV2Response(recvedList.GetRange(headerPos, tlen));
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Ends the handshake on the first complete frame or after more than one second;
                // the frame's status is not inspected.
                if (response != null || (DateTime.Now - tempTime).TotalSeconds > 1)
                {
                    //超时
                    break;
                }
            }
            #endregion
            if (response != null)
                return true;
            return false;

        }
        /// <summary>
        /// 软复位握手
        /// s:81 01 D0 0F 00 00 01 00 51 ==状态字：0F
        /// </summary>
        public virtual bool Cmd_SoftReset_HandShake()
        {
            // Same command code as the hard handshake, but sent through the dispatcher with a 500
            // ms policy, for use after a soft reset when the loader is already listening.
            CSTLoaderV2Response _response = Dispatcher.Execute(
                new CSTLoaderV2Command(MasterAddress, SlaveAddress, CSTLoaderV2Telegram.COMMAND_DEV_SOFT_RESET),
                new CSTLoaderV2Policy(500)) as CSTLoaderV2Response;
            if (_response.IsOK())
                return true;
            return false;

        }


        /// <summary>
        /// 获取下载数据
        /// </summary>
        /// <param name="type">0-内部FLash下载参数，1-外部Flash下载参数</param>
        /// <param name="param">下载参数</param>
        /// <returns></returns>
        public virtual bool Cmd_GetDownloadParams(byte type, out CstV2LoaderParam param)
        {
            param = null;
            // The single parameter byte selects the layout: 0 asks for inner-flash parameters, and
            // any other value is treated as external flash below.
            CSTLoaderV2Command cmd = new CSTLoaderV2Command(MasterAddress, SlaveAddress, CSTLoaderV2Telegram.COMMAND_GET_DOWNLOAD_PARAM, new byte[] { type });
            CSTLoaderV2Response response = Dispatcher.Execute(
                cmd,
                new CSTLoaderV2Policy(1000)) as CSTLoaderV2Response;

            if (response.IsOK())
            {
                // Type 0 reads three UInt16 values at offsets 0, 2 and 4, then six UInt32 values
                // at 6 to 26, so the block must hold at least 30 bytes. The other layout needs 18
                // bytes. Values are decoded with the converter's false flag, matching how command
                // parameters are encoded.
                param = new CstV2LoaderParam();
                if (type == 0)
                {
                    //package length
                    param.PackageLength = SelreFen.Conversion.IBitConverter.ToUInt16(response.Block, 0, false);
                    //package response ms
                    param.PackageResponseTimeMilliSecond = SelreFen.Conversion.IBitConverter.ToUInt16(response.Block, 2, false);
                    //erase flash response timer second
                    param.FlashEraseResponseTimeMilliSecond = SelreFen.Conversion.IBitConverter.ToUInt16(response.Block, 4, false);
                    param.InterruptVectorTableStartAddress = SelreFen.Conversion.IBitConverter.ToUInt32(response.Block, 6, false);
                    param.InterruptVectorTableLength = SelreFen.Conversion.IBitConverter.ToUInt32(response.Block, 10, false);
                    param.InterruptVectorTableOffset_bin = SelreFen.Conversion.IBitConverter.ToUInt32(response.Block, 14, false);
                    param.InnerFlashStartAddress = SelreFen.Conversion.IBitConverter.ToUInt32(response.Block, 18, false);
                    param.InnerFlashLength = SelreFen.Conversion.IBitConverter.ToUInt32(response.Block, 22, false);
                    param.InnerFlashOffset_bin = SelreFen.Conversion.IBitConverter.ToUInt32(response.Block, 26, false);
                }
                else
                {
                    //package length
                    param.PackageLength = SelreFen.Conversion.IBitConverter.ToUInt16(response.Block, 0, false);
                    //package response ms
                    param.PackageResponseTimeMilliSecond = SelreFen.Conversion.IBitConverter.ToUInt16(response.Block, 2, false);
                    //erase flash response timer second
                    param.FlashEraseResponseTimeMilliSecond = SelreFen.Conversion.IBitConverter.ToUInt16(response.Block, 4, false);
                    // External-flash parameters reuse offset 6 onward for the external start
                    // address, length and file offset. The vector-table and inner-flash fields
                    // stay unset.
                    param.ExtFlashStartAddress = SelreFen.Conversion.IBitConverter.ToUInt32(response.Block, 6, false);
                    param.ExtFlashLength = SelreFen.Conversion.IBitConverter.ToUInt32(response.Block, 10, false);
                    param.ExtFlashOffset_bin = SelreFen.Conversion.IBitConverter.ToUInt32(response.Block, 14, false);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取Loader版本
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public virtual bool Cmd_GetLoaderVersion(out string version)
        {
            version = string.Empty;
            CSTLoaderV2Command cmd = new CSTLoaderV2Command(MasterAddress, SlaveAddress, CSTLoaderV2Telegram.COMMAND_GET_LOADER_VERSION);
            // No policy is passed, so the dispatcher's own default wait applies, unlike the erase
            // and download commands.
            CSTLoaderV2Response response = Dispatcher.Execute(cmd) as CSTLoaderV2Response;
            if (response.IsOK())
            {
                version = Encoding.ASCII.GetString(response.Block, 0, response.Block.Length);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取固件版本
        /// s:81 01 F2 00 00
        /// r:81 01 D2 21 00 03 01 00 32 56 32 2E 30 2E 30 2E 30 07 AE ==状态字：21 值：V2.0.0.0
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public virtual bool Cmd_GetFirmwareVersion(out string version)
        {
            version = string.Empty;
            CSTLoaderV2Command cmd = new CSTLoaderV2Command(MasterAddress, SlaveAddress, CSTLoaderV2Telegram.COMMAND_GET_FIRMWARE_VERSION);
            CSTLoaderV2Response response = Dispatcher.Execute(cmd) as CSTLoaderV2Response;
            if (response.IsOK())
            {
                // The whole reply block becomes the version string. Callers can check it against
                // FIRMWARE_REG.
                version = Encoding.ASCII.GetString(response.Block, 0, response.Block.Length);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取固件校验码
        /// s:81 01 F4 00 08 10 00 00 00 00 03 00 00 C3 EB ==起始：0x10000 长度0x30000
        /// r:81 01 D4 21 00 02 6B 9E 9C 5C ==状态字：21 内容：0X6B9E 和CRC：0X9C5C
        /// </summary>
        /// <param name="start"></param>
        /// <param name="length"></param>
        /// <param name="crc"></param>
        /// <returns></returns>
        public virtual bool Cmd_GetFirmwareChecksum(UInt32 start, UInt32 length, out ushort crc)
        {
            crc = 0;
            
            // Eight parameter bytes: start address, then length, each encoded as four bytes. For
            // example, start 0x10000 and length 0x30000 give 00 01 00 00 00 03 00 00.
            List<byte> param = new List<byte>();
            param.AddRange(SelreFen.Conversion.IBitConverter.GetBytes(start, false));
            param.AddRange(SelreFen.Conversion.IBitConverter.GetBytes(length, false));

            CSTLoaderV2Command cmd = new CSTLoaderV2Command(MasterAddress, SlaveAddress, CSTLoaderV2Telegram.COMMAND_CALC_FW_CHECKSUM, param.ToArray());
            CSTLoaderV2Response response = Dispatcher.Execute(cmd) as CSTLoaderV2Response;
            if (response.IsOK())
            {
                // The device's CRC is the first two bytes of the reply block. DownloadFirmware
                // compares it with a CRCEntity sum over the same bytes as they were sent.
                crc = SelreFen.Conversion.IBitConverter.ToUInt16(response.Block, 0, false);
                return true;
            }
            return false;
        }


        /// <summary>
        /// 修改波特率
        /// </summary>
        /// <param name="baudRate"></param>
        /// <returns></returns>
        public virtual bool Cmd_ChangeBaudRate(int baudRate)
        {
            // The new rate is sent as the four bytes of the int. The port itself is not changed
            // here; UpgradeFirmware reopens it at the new rate only after this returns true.
            CSTLoaderV2Response response = Dispatcher.Execute(
                new CSTLoaderV2Command(MasterAddress, SlaveAddress, CSTLoaderV2Telegram.COMMAND_CHANGE_BAUDRATE, SelreFen.Conversion.IBitConverter.GetBytes(baudRate, false))) as CSTLoaderV2Response;

            if (response.IsOK()) return true;
            return false;
        }

        /// <summary>
        /// 擦除Flash
        /// </summary>
        /// <param name="firmwareStartAddress">需要擦除的FLASH起始地址</param>
        /// <param name="firmwareLength">需要擦除的FLASH长度</param>
        /// <param name="maxResponseMilliSeconds">最大响应时间（单位：ms）</param>
        /// <returns></returns>
        public virtual bool Cmd_EraseFlash(UInt32 firmwareStartAddress,UInt32 firmwareLength, int maxResponseMilliSeconds)
        {
            // Same 8-byte layout as the checksum request: start address in bytes 0 to 3, length in
            // bytes 4 to 7.
            byte[] param = new byte[8];

            byte[] startAddr = SelreFen.Conversion.IBitConverter.GetBytes(firmwareStartAddress, false);
            byte[] length = SelreFen.Conversion.IBitConverter.GetBytes(firmwareLength, false);

            Array.Copy(startAddr,param,startAddr.Length);
            Array.Copy(length, 0, param, 4, length.Length);

            CSTLoaderV2Command cmd = new CSTLoaderV2Command(MasterAddress, SlaveAddress, CSTLoaderV2Telegram.COMMAND_ERASE_FLASH,param);

            // Erasing can take much longer than an ordinary reply, so the caller supplies the
            // wait, taken from the loader's reported erase time.
            CSTLoaderV2Response response = Dispatcher.Execute(cmd,
                new CSTLoaderV2Policy(maxResponseMilliSeconds)) as CSTLoaderV2Response;

            if (response.IsOK())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 下载数据
        /// </summary>
        /// <param name="address">地址</param>
        /// <param name="data">数据</param>
        /// <returns></returns>
        public virtual bool Cmd_DownloadData(UInt32 address, byte[] data, int responseMilliSeconds)
        {
            // Frame payload is the 4-byte target address followed by the packet bytes, so a packet
            // of PackageLength bytes yields PackageLength + 4 parameter bytes.
            List<byte> param = new List<byte>();
            param.AddRange(SelreFen.Conversion.IBitConverter.GetBytes(address, false));
            param.AddRange(data);

            CSTLoaderV2Response response = Dispatcher.Execute(
                new CSTLoaderV2Command(MasterAddress, SlaveAddress, CSTLoaderV2Telegram.COMMAND_DOWNLOAD_DATA, param.ToArray()),
                new CSTLoaderV2Policy(responseMilliSeconds)) as CSTLoaderV2Response;
            
            if (response.IsOK())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 命令完成
        /// </summary>
        /// <returns></returns>
        public virtual bool Cmd_Complete()
        {
            // Sent once every packet and both CRC checks have passed. DownloadFirmware sends
            // ExitLoader only if this returns true.
            CSTLoaderV2Response response = Dispatcher.Execute(
            new CSTLoaderV2Command(MasterAddress, SlaveAddress, CSTLoaderV2Telegram.COMMAND_COMPLETE)) as CSTLoaderV2Response;
            if (response.IsOK())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 退出Flash Loader
        /// </summary>
        /// <returns></returns>
        public virtual bool Cmd_ExitLoader()
        {
            CSTLoaderV2Response response = Dispatcher.Execute(
             new CSTLoaderV2Command(MasterAddress, SlaveAddress, CSTLoaderV2Telegram.COMMAND_EXIT_LOADER)) as CSTLoaderV2Response;


            if (response.IsOK())
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 组合操作

        /// <summary>
        /// 更新硬件软件
        /// <para>如果为真，则设备已经启动到tuner软件里面去了</para>
        /// </summary>
        /// <returns></returns>
        public virtual bool UpgradeFirmware(string fileName, bool softReset)
        {
            // Only a serial client works here, because the baud rate is changed directly on its
            // underlying port.
            if (this.Dispatcher == null || this.Client == null || !(this.Client is SerialClient))
                return false;

            //switch into loader mode
            if (!this.PowerOn())
            {
                return false;
            }
            // Gives the device time to power up before the port is configured.
            Thread.Sleep(500);
            SerialClient cli = this.Client as SerialClient;
            
            //x.xxx.bin or x.xxx.cst格式
            if (File.Exists(fileName))
            {
                //ext bin
                cli.Client.BaudRate = LoaderInitialBaudRate;
                //下载级别0的应用程序-loader
                this.Open();
                // The soft path resets a running device through its Cppi command, while the hard
                // path power-cycles it and catches the loader with the polling handshake.
                if (softReset)
                {
                    if (SoftReset())
                    {
                        // The port is closed and reopened at the initial rate after the reset, so
                        // the loader handshake starts on a freshly opened connection.
                        Close();
                        Thread.Sleep(100);
                        cli.Client.BaudRate = LoaderInitialBaudRate;
                        this.Open();
                        //握手
                        Thread.Sleep(100);
                        if (Cmd_SoftReset_HandShake())
                        {
                            // Order matters: the device must acknowledge the new rate at the old
                            // one before the port is reopened at the new rate. If the change is
                            // refused, the download continues at the initial rate.
                            if (Cmd_ChangeBaudRate(LoaderRunningBaudRate))
                            {
                                Close();

                                Thread.Sleep(100);
                                cli.Client.BaudRate = LoaderRunningBaudRate;
                                this.Open();
                                App.Updater.Log.WriteLine("Program", "BaudRate changed to 115200");
                            }
                            // A false result from DownloadFirmware falls through to return false.
                            // Failures inside the download raise IWareException instead.
                            if (DownloadFirmware(fileName))
                                return true;
                        }
                        else
                            throw new IWareException(IWareException.HAND_SHAKE_FAILED, "hand shake failed");
                    }
                    else
                        throw new IWareException(IWareException.SOFT_RESET_FAILED, "soft reset failed");
                }
                else
                {
                    // The result of PowerOff is ignored; the 100 ms gap separates the power-off
                    // from the following power-on.
                    PowerOff();
                    Thread.Sleep(100);
                    if (PowerOn())
                    {
                        //硬复位
                        //等待上电
                        Close();
                        cli.Client.BaudRate = LoaderInitialBaudRate;
                        this.Open();
                        //握手
                        if (Cmd_HardReset_HandShake())
                        {
                            // The baud change is requested only when the two rates differ, and the
                            // port is switched only after the device acknowledges.
                            if (LoaderRunningBaudRate != LoaderInitialBaudRate && Cmd_ChangeBaudRate(this._loaderRunningBaudRate))
                            {
                                Close();
                                Thread.Sleep(100);
                                cli.Client.BaudRate = LoaderRunningBaudRate;
                                this.Open();
                                App.Updater.Log.WriteLine("Program", "BaudRate changed to 115200");
                            }
                            if (DownloadFirmware(fileName))
                                return true;
                        }
                        else
                            throw new IWareException(IWareException.HAND_SHAKE_FAILED, "hand shake failed");
                    }
                }
            }
            // Reached when the file does not exist, when PowerOn fails on the hard path, or when
            // the download returns false.
            return false;
        }

        /// <summary>
        /// Expects the loader to have been entered and the handshake done. Returns true only after
        /// erase, all packets, both CRC comparisons, Complete and ExitLoader succeed, and throws
        /// IWareException at the first failing stage.
        /// </summary>
        internal bool DownloadFirmware(string fileName)
        {
            CstV2LoaderParam downloadInfo=null;
            // Asks for inner-flash parameters up to three times, 100 ms apart; downloadInfo stays
            // null only if all three attempts fail.
            for (int i = 0; i < 3; i++)
            {
                if (Cmd_GetDownloadParams(0, out downloadInfo))
                {
                    break;
                }
                Thread.Sleep(100);
            }

            if (downloadInfo == null)
                return false;

            // The file is read once into two buffers, the vector table and the inner flash image,
            // and closed before any packet is sent.
            FileStream fileStream = File.Open(fileName, FileMode.Open, FileAccess.Read);
            long fileLength = fileStream.Length;

            byte[] intVecTable;
            //offset不能超过文件长度不再继续检查
            if (downloadInfo.InterruptVectorTableLength == 0)
                intVecTable = new byte[0];
            else
            {
                // The vector table is read from its file offset, InterruptVectorTableOffset_bin,
                // for the length the loader reported.
                intVecTable = new byte[downloadInfo.InterruptVectorTableLength];
                fileStream.Seek(downloadInfo.InterruptVectorTableOffset_bin, SeekOrigin.Begin);
                fileStream.Read(intVecTable, 0, intVecTable.Length);
            }

            // If the file ends early, the image is cut to what remains. For example, offset
            // 0x1000, length 0x8000 and a 0x5000-byte file give 0x4000 bytes.
            int innerFlashLength = (int)downloadInfo.InnerFlashLength;
            //防止读取文件越界
            if (fileStream.Length < downloadInfo.InnerFlashOffset_bin + downloadInfo.InnerFlashLength)
                innerFlashLength = (int)(fileStream.Length - downloadInfo.InnerFlashOffset_bin);

            byte[] innerFlash = new byte[innerFlashLength];

            fileStream.Seek(downloadInfo.InnerFlashOffset_bin, SeekOrigin.Begin);
            fileStream.Read(innerFlash, 0, innerFlash.Length);

            fileStream.Close();

            //计算需要下载帧的次数
            int InterruptVectorTableCount = intVecTable.Length == 0 ? 0 : (intVecTable.Length - 1) / downloadInfo.PackageLength + 1;
            // Packet counts round up: 1000 bytes with PackageLength 256 give (999 / 256) + 1 = 4
            // packets, the last holding 232 bytes. An empty vector table gives 0 packets.
            int FlashCount = (innerFlash.Length - 1) / downloadInfo.PackageLength + 1;

            //先擦flash
            if (Cmd_EraseFlash(downloadInfo.InterruptVectorTableStartAddress, (UInt32)fileLength, downloadInfo.FlashEraseResponseTimeMilliSecond))
            {
                UInt32 ivTableIndex = 0;
                int packageStartAddress;
                int packageLength;
                byte[] packageContent;
                int tryTime;
                float packageProgress;
                // Each vector-table packet is taken from the buffer at index × PackageLength and
                // written at the same offset from InterruptVectorTableStartAddress.
                for (; ivTableIndex < InterruptVectorTableCount; ivTableIndex++)
                {
                    packageStartAddress = (int)ivTableIndex * downloadInfo.PackageLength;
                    packageLength = downloadInfo.PackageLength;
                    //最后一帧
                    if (packageStartAddress + downloadInfo.PackageLength > intVecTable.Length)
                        packageLength = intVecTable.Length - packageStartAddress;
                    packageContent = new byte[packageLength];
                    Array.Copy(intVecTable, packageStartAddress, packageContent, 0, packageLength);
                    packageStartAddress = packageStartAddress + (int)downloadInfo.InterruptVectorTableStartAddress;

                    // Up to ten immediate attempts per packet, each waiting
                    // PackageResponseTimeMilliSecond. Ten failures abort the whole download.
                    for (tryTime = 0; tryTime < 10; tryTime++)
                    {
                        if (Cmd_DownloadData((UInt32)packageStartAddress, packageContent, downloadInfo.PackageResponseTimeMilliSecond))
                        {
                            // Progress counts packets across both regions. With 2 table packets
                            // and 8 flash packets, the first packet reports 1 / 10 × 100 = 10%.
                            packageProgress = ((float)ivTableIndex + 1) / (InterruptVectorTableCount + FlashCount) * 100;
                            if (_ProgressChanged != null)
                                _ProgressChanged(this, packageProgress);
                            break;
                        }
                    }
                    if (tryTime >= 10)
                        throw new IWareException(IWareException.DOWNLOAD_IVT_FAILED, "download ivt failed");
                }
                // The loop exits normally only after every table packet, since a failed packet
                // throws.
                if (ivTableIndex == InterruptVectorTableCount)
                {
                    ivTableIndex= 0;
                    for (; ivTableIndex < FlashCount; ivTableIndex++)
                    {
                        packageStartAddress = (int)ivTableIndex * downloadInfo.PackageLength;
                        packageLength = downloadInfo.PackageLength;
                        //最后一帧
                        if (packageStartAddress + downloadInfo.PackageLength > innerFlash.Length)
                            packageLength = innerFlash.Length - packageStartAddress;
                        packageContent = new byte[packageLength];
                        Array.Copy(innerFlash, packageStartAddress, packageContent, 0, packageLength);
                        packageStartAddress = packageStartAddress + (int)downloadInfo.InnerFlashStartAddress;

                        // Flash packets also get up to ten attempts, with a 10 ms pause after each
                        // failed attempt before retrying.
                        for (tryTime = 0; tryTime < 10; tryTime++, Thread.Sleep(10))
                        {
                            if (Cmd_DownloadData((UInt32)packageStartAddress, packageContent, downloadInfo.PackageResponseTimeMilliSecond))
                            {
                                // Flash progress is offset by the table packets, so with 2 table
                                // and 8 flash packets the first flash packet reports (0 + 1 + 2) /
                                // 10 × 100 = 30% and the last reports 100%.
                                packageProgress = ((float)ivTableIndex + 1 + InterruptVectorTableCount) / (InterruptVectorTableCount + FlashCount) * 100;
                                if (_ProgressChanged != null)
                                    _ProgressChanged(this, packageProgress);
                                break;
                            }
                        }
                        if (tryTime >= 10)
                            throw new IWareException(IWareException.DOWNLOAD_FLASH_FAILED, "download flash failed");
                    }
                    if (ivTableIndex == FlashCount)
                    {
                        ushort ivCrc = 0;
                        ushort FlashCrc = 0;
                        // The device computes CRCs over exactly the ranges just written. The table
                        // check is skipped when it is empty, and the flash request is sent only if
                        // the table request succeeded.
                        if ((intVecTable.Length <= 0 || Cmd_GetFirmwareChecksum(downloadInfo.InterruptVectorTableStartAddress, (UInt32)intVecTable.Length, out ivCrc)) && Cmd_GetFirmwareChecksum(downloadInfo.InnerFlashStartAddress, (UInt32)innerFlash.Length, out FlashCrc))
                        {

                            CRCEntity crcEntity=new CRCEntity(CRCCoding.BigEndianCoding);

                            // Both local CRCs are computed over the same buffers that were sent,
                            // so a match confirms that what reached flash equals the file data.
                            bool ivCrcOk = (intVecTable.Length <= 0 ||
                                ivCrc == crcEntity.Sum(intVecTable));
                            bool FlashCrcOk = (FlashCrc == crcEntity.Sum(innerFlash));

                            if (ivCrcOk && FlashCrcOk)
                            {
                                //0条命令完成
                                if (Cmd_Complete() && Cmd_ExitLoader())
                                    return true;
                                else
                                    throw new IWareException(IWareException.COMPLETE_FAILED, "complete failed");
                            }
                            else
                                throw new IWareException(IWareException.CRC_FAILED, "crc failed");
                        }
                        else
                            throw new IWareException(IWareException.GET_CRC_FAILED, "get crc failed");
                    }
                    else
                        throw new IWareException(IWareException.GET_CRC_FAILED, "get crc failed");
                }
            }
            else
                throw new IWareException(IWareException.ERASE_FLASH_FAILED, "erase flash failed");
            return false;
        }
        #endregion

        #region 静态方法

        /// <summary>
        /// 获取版本号,mcpu:cpu0:aux
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetVersion(string fileName, string versionPattern)
        {
            //读取版本信息
            iVersion version = new iVersion();
            // The whole file is loaded and decoded as ASCII, and the regex is run over that text.
            byte[] bytes;
            using (FileStream reader = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                bytes = new byte[reader.Length];
                reader.Read(bytes, 0, bytes.Length);
                reader.Close();
            }
            string text = Encoding.ASCII.GetString(bytes, 0, bytes.Length);
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(versionPattern);
            System.Text.RegularExpressions.Match match = reg.Match(text);
            // Only the first match counts. Without one, version.Text is left untouched before
            // ToString is called.
            if (match.Success)
                version.Text = match.Value;
            return version.ToString();
        }


        #endregion
        /// <summary>
        /// percent runs from just above 0 up to 100 as packets are accepted during
        /// DownloadFirmware.
        /// </summary>
        public delegate void OnLoadingProgressChangedEventHandler(CstV2Loader loader, float percent);
    }
}
