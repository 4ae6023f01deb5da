/*
 * Upgrades firmware on a device reached through a controller over a serial port, and adds power
 * control through that controller. Most helper commands close the inherited connection, open their
 * own SerialClient on the same port at 115200 baud 8N1, exchange one telegram, close it and then
 * reopen the inherited connection. UpgradeFirmware chains the helpers: a soft or hard reset, a
 * handshake, switching the controller into transparent mode for SubAddress, an optional rate
 * change and finally DownloadFirmware.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Text;

using SelreFen.Conversion;
using SelreFen.Comm.Core;
using SelreFen.Protocols.Cppi;

namespace App.Updater.Ware
{
    public class CstV2Loader_Power : CstV2Loader
    {
        /// <summary>
        /// Same literal the one-argument constructor passes as its default port; the methods below
        /// open only connectPortName.
        /// </summary>
        public const string PortName = "COM3";
        /// <summary>
        /// Port every temporary SerialClient in the helper commands opens; set once by the
        /// constructor.
        /// </summary>
        private readonly string connectPortName;
        public byte SubAddress { get; private set; }
        public CstV2Loader_Power(byte subAddress) : this(subAddress,"COM3") { }
        /// <summary>
        /// The base link and every temporary client use 115200 baud, 8 data bits, no parity and one
        /// stop bit. Both loader rates are set to 115200, so unless they are changed later
        /// UpgradeFirmware finds them equal and sends no Cmd_ChangeBaudRate on either path.
        /// </summary>
        public CstV2Loader_Power(byte subAddress,string portName) : base(portName, 115200, Parity.None, 8, StopBits.One)
        {
            this.SubAddress = subAddress;
            this.connectPortName = portName;
            LoaderInitialBaudRate = 115200;
            LoaderRunningBaudRate = 115200;
        }

        public override bool PowerOn()
        {
            return SetPowerState(true);
        }
        public override bool PowerOff()
        {
            return SetPowerState(false);
        }

        /// <summary>
        /// Reboots the controller, then power-cycles it with 200 ms off and waits 2 s after
        /// power-on before returning; the results of both power commands are ignored.
        /// </summary>
        public void RebootControlAndPower()
        {
            Controller.Reboot();
            SetPowerState(false);
            System.Threading.Thread.Sleep(200);
            SetPowerState(true);
            System.Threading.Thread.Sleep(2000);

        }

        /// <summary>
        /// Sends command 505 to address 0x01 with one payload byte, 1 for on and 0 for off, and
        /// returns true only when the reply passes iCppiTelegram.IsStatusOk. The inherited
        /// connection is closed first so the temporary client can take the port, and Open()
        /// restores it afterwards.
        /// </summary>
        public bool SetPowerState(bool isPowerOn)
        {
            //强制重连
            Close();

            SerialClient client = new SerialClient(connectPortName, 115200, Parity.None, 8, StopBits.One);
            iCppiDispatcher controller = new iCppiDispatcher(client);

            client.Connect();
            bool retval;
            iCppiTelegram response = controller.Execute(new iCppiTelegram(0x01, 505, new byte[] { (byte)(isPowerOn ? 1 : 0) })) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(response))
                retval = true;
            else
                retval = false;
            client.Close();

            //重新连接
            Open();

            return retval;
        }

        /// <summary>
        /// Sends command 506 with an 8-byte payload: the rate 115200 as 4 bytes from
        /// IBitConverter.GetBytes, then data bits 8, stop bits 1, parity 0 and flow control 0.
        /// UpgradeFirmware calls this only on the hard-reset path and ignores its result.
        /// </summary>
        public bool ChangeBaudRate(){
            //强制重连
            Close();

            SerialClient client = new SerialClient(connectPortName, 115200, Parity.None, 8, StopBits.One);
            iCppiDispatcher controller = new iCppiDispatcher(client);

            client.Connect();
            bool retval;
            List<byte> dataList = new List<byte>();
            dataList.AddRange(IBitConverter.GetBytes(115200,false));  //config
            dataList.Add(8);    //data bits
            dataList.Add(1);    //stop bits
            dataList.Add(0);    //parity
            dataList.Add(0);    //flow control
            iCppiTelegram response = controller.Execute(new iCppiTelegram(0x01, 506, dataList.ToArray())) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(response))
                retval = true;
            else
                retval = false;
            client.Close();

            //重新连接
            Open();

            return retval;
        }

        //有些在boot中的命令需要通过主控转发给下级目的设备
        public bool ExecuteCmdThroughController(byte dtmAddress, iCppiV2Telegram reqTelegram, int respTimeoutMilliseconds, out iCppiV2Telegram respTelegram)
        {
            respTelegram = null;

            //强制重连
            Close();

            bool retval = false;
            SerialClient client = new SerialClient(connectPortName, 115200, Parity.None, 8, StopBits.One);
            iCppiDispatcher controller = new iCppiDispatcher(client);

            iCppiV2WithCppiProxyDispatcher dtmProxy = new iCppiV2WithCppiProxyDispatcher(controller,1,21,dtmAddress);
            if (!client.Connect())
                return false;

            // The caller's timeout goes into the iCppiV2Policy for this one exchange only.
            iCppiV2Telegram response = dtmProxy.Execute(reqTelegram, new iCppiV2Policy(respTimeoutMilliseconds)) as iCppiV2Telegram;
            if (iCppiV2Telegram.IsStatusOk(response))
            {
                respTelegram = response;
                retval = true;
            }
            else
                retval = false;
            client.Close();

            //重新连接
            Open();

            return retval;
        }

        //第一步，把主控设置到透传模式
        public bool SetControllerIntoTransparentMode(byte dtmAddress, int baudrate)
        {
            //强制重连
            Close();

            bool retval = false;

            SerialClient client = new SerialClient(connectPortName, 115200, Parity.None, 8, StopBits.One);
            iCppiDispatcher controller = new iCppiDispatcher(client);

            if (!client.Connect())
                return false;

            List<byte> dataList = new List<byte>();
            dataList.Add(dtmAddress);   //channel id
            dataList.AddRange(IBitConverter.GetBytes(baudrate, false));  //baudrate
            dataList.Add(8);    //数据位
            dataList.Add(1);    //停止位
            dataList.Add(0);    //校验位
            dataList.Add(1);    //printf之后继续透传

            iCppiTelegram response = controller.Execute(new iCppiTelegram(0x01, 555, dataList.ToArray())) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(response))
            {
                retval = true;
            }
            else
                retval = false;
            client.Close();

            //重新连接
            Open();

            return retval;
        }

        //完成与loader的硬件握手
        public override bool Cmd_HardReset_HandShake()
        {
            System.Threading.Thread.Sleep(10000);
            //硬复位控制电
            SetPowerState(false);
            System.Threading.Thread.Sleep(1000);
            SetPowerState(true);

            bool retval = false;

            //强制重连
            Close();

            //打开本地连接
            SerialClient client = new SerialClient(connectPortName, 115200, Parity.None, 8, StopBits.One);
            if (!client.Connect())
                return false;

            //发这个Telegram将强制面板复位重启后跳转到loader
            List<byte> teleDataList = new List<byte>();
            teleDataList.Add(SubAddress);
            teleDataList.AddRange(new byte[9] { 0x55, 0xAA, 0x81, 0x01, 0x00, 0x00, 0x00, 0xFB, 0xE1 });
            iCppiTelegram teleGram = new iCppiTelegram(0x01, 21, teleDataList.ToArray());

            //建立截取进入boot后发送的握手信号
            List<byte> rxBuffer = new List<byte>();

            int offset = 0;
            // The post-increment in the loop test runs the loop exactly five times. Each round
            // writes the telegram and drains the port after a 300 ms pause, so about 1.5 s of
            // replies are parsed together.
            int writeTryTimes = 0;
            //由于握手的信号比较难截获，尝试的次数需要比较多
            while (writeTryTimes++ < 5)
            {
                //发握手Telegram
                client.Write(teleGram.Telegram);
                //收枵
                System.Threading.Thread.Sleep(300);
                // Only bytes already buffered are read; anything arriving after the last pause is
                // not captured.
                if (client.Available > 0)
                {
                    byte[] buf = new byte[client.Available];
                    client.Read(buf, buf.Length);
                    rxBuffer.AddRange(buf);
                }
            }

            // Parsing starts at offset 0 over the whole capture, and the offset it hands back is
            // not used afterwards. A null list leaves retval false.
            List<iCppiTelegram> respTeleList = iCppiTelegram.Parse(rxBuffer.ToArray(), offset, rxBuffer.Count,out offset);
 
            if(respTeleList != null){
                foreach (iCppiTelegram telegram in respTeleList)
                    if (telegram.Length == 10)
                    {
                        retval = true;
                        break;
                    }
            }

            client.Close();

            //重新连接
            Open();

            return retval;
        }

        //自定义协议升级的顶级接口，接口规定的顶级接口的目的地址固定为21，所以falgHex那一个byte固定为0x01
        public override bool UpgradeFirmware(string fileName, bool softReset)
        {
            //前提，前面已经用我自定义接口完成了整机的复位
            if (Dispatcher == null || Client == null || !(Client is SerialClient))
            {
                return false;
            }

            if (!File.Exists(fileName))
                return false;

            //握手建立连接，硬复位和软复位分别实现对应的处理过程
            if (softReset)
            {
                // retval becomes true if SoftReset succeeds or the handshake completes.
                // handshakeSuccessed tracks only the handshake and, when the rates differ, the
                // rate change.
                bool retval;
                bool handshakeSuccessed = false;
                //stage 1
                //发软复位命令，硬件切换到boot模式运行
                retval = false;
                //发送命令
                if (SoftReset())
                {
                    retval = true;
                }
                {
                    // The braced block is not tied to the if above, so transparent mode and the
                    // handshake are attempted whether or not SoftReset returned true. The result
                    // of this first transparent-mode call is ignored.
                    SetControllerIntoTransparentMode(SubAddress, LoaderInitialBaudRate);
                    System.Threading.Thread.Sleep(100);
                    //握手。建立升级连接
                    if (Cmd_SoftReset_HandShake())
                    {
                        //发地址,切换baudrate。
                        if (LoaderInitialBaudRate == LoaderRunningBaudRate)
                        {
                            retval = true;
                            handshakeSuccessed = true;
                        }
                        else if (Cmd_ChangeBaudRate(LoaderRunningBaudRate))
                        {
                            // After a successful rate change the controller is rebooted and
                            // transparent mode is set again at the running rate. Only if that
                            // succeeds does the handshake count as done.
                            Controller.Reboot();
                            //切换波特率成功，按照一半工作事已经成功了，下载需要的软件
                            if (SetControllerIntoTransparentMode(SubAddress, LoaderRunningBaudRate))
                            {
                                retval = true;
                                handshakeSuccessed = true;
                            }
                        }
                        else
                            throw new IWareException(IWareException.CHANGE_BAUD_RATE_FAILED, "Change baudrate failed");
                    }
                }

                if (!retval)
                    throw new IWareException(IWareException.SOFT_RESET_FAILED, "soft reset failed");
                // handshakeSuccessed is set only after the handshake and, when the rates differ, a
                // successful rate change, so these must succeed for the soft path to reach the download.
                if (!handshakeSuccessed)
                    throw new IWareException(IWareException.HAND_SHAKE_FAILED, "hand shake failed");
            }
            else
            {
                // The ChangeBaudRate result is ignored, and so are the transparent-mode and
                // rate-change results below. Only a failed Cmd_HardReset_HandShake stops this path
                // before the download.
                ChangeBaudRate();
                //发起握手
                if (Cmd_HardReset_HandShake())
                {
                    //发送透传命令
                    if (SetControllerIntoTransparentMode(SubAddress, LoaderInitialBaudRate))
                    {
                        //发地址,切换baudrate。
                        if (LoaderInitialBaudRate != LoaderRunningBaudRate && Cmd_ChangeBaudRate(LoaderRunningBaudRate))
                        {
                        }
                    }
                }
                else
                    throw new IWareException(IWareException.HAND_SHAKE_FAILED, "hand shake failed");
            }
            //等loader稳定在运行
            System.Threading.Thread.Sleep(1000);

            bool success = false;
            // The bare throw rethrows the original exception with its stack trace, so
            // DownloadFirmware errors reach the caller unchanged.
            try
            {
                success = DownloadFirmware(fileName);
            }
            catch (Exception)
            {
                throw;
            }

            return success;
        }


    }
}
