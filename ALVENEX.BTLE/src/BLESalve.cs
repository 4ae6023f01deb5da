using System;
using System.IO.Ports;
using System.Threading;
using SelreFen.Comm;
using SelreFen.Comm.Core;
using SelreFen.IO.Log;

namespace ALVENEX.BTLE
{
    /// <summary>
    /// Serial port wrapper for the Bluetooth module; opening, buffer clearing and raw writes go
    /// straight to the underlying port in Client.
    /// </summary>
    public class BLESalve : SerialClient
    {
        public event SerialDataReceivedHanlder OnSerialDataReceivedEvent;

        /// <summary>
        /// Counts failed open attempts across calls and is never reset, so the retry budget is
        /// shared by every StartListen call on this instance.
        /// </summary>
        private int openFailures = 0;
        /// <summary>
        /// 一个串口只开启一次侦听功能
        /// </summary>
        private bool startListenEnable=false;

        public BLESalve(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
            : base(portName, baudRate, parity, dataBits, stopBits)
        {
        }

        /// <summary>
        /// 丢弃串口输入缓存的所有内容。
        /// </summary>
        public void DiscardInputBuffer()
        {
            Client.DiscardInBuffer();
        }
        /// <summary>
        /// 丢弃串口输出缓存的所有内容。
        /// </summary>

        public void DiscardOutputBuffer()
        {
            Client.DiscardOutBuffer();
        }


        /// <summary>
        /// 通过串口发送一串字节数组（用于发送AT指令）
        /// </summary>
        public void Write(byte[] buffer)
        {
            Client.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// 打开串口侦听
        /// </summary>
        public bool StartListen()
        {
            // On failure this retries by calling itself after 500 ms; once openFailures exceeds 20 it
            // returns false. The recursive result is discarded, so the outer call returns whatever
            // startListenEnable holds at that point.
            try
            {
                if (Client.IsOpen)
                {
                    LogHelper.WriteInfo(typeof(BLESalve), "COM2 is opened");
                    //先关闭，再重新打开  
                    Client.Close();
                }
                Client.Open();  
                // Clearing both buffers right after opening drops bytes left over from before the
                // port was opened.
                DiscardInputBuffer();
                DiscardOutputBuffer();

                // The handler is removed before it is added, so it stays subscribed only once
                // however often StartListen is called.
                Client.DataReceived -= Client_DataReceived;
                Client.DataReceived += Client_DataReceived;
                ALVENEX.Communication.Comm.SerialDataReceivedPump.Start(Client);
                startListenEnable = true;
            }
            catch (Exception ex)
            {
                if (openFailures > 20)
                {
                    startListenEnable = false;
                    return startListenEnable;
                }
                else
                {
                    openFailures++;
                    LogHelper.WriteInfo(typeof(BLESalve), string.Format("StartListen faild  num = {0}", openFailures));
                    LogHelper.WriteInfo(typeof(BLESalve), ex.Message);
                    Thread.Sleep(500);
                    StartListen();
                }
            }
            return startListenEnable;
        }
        /// <summary>
        /// 关闭串口侦听
        /// </summary>
        public void StopListen()
        {
            //停止侦听
            Client.Close();
            Client.DataReceived -= Client_DataReceived;
        }
        /// <summary>
        /// 串口有数据发过来收执行的事件。
        /// </summary>
        void Client_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Raised on the port's event thread; subscribers get no data and must read the port
            // themselves.
            if (OnSerialDataReceivedEvent != null)
                OnSerialDataReceivedEvent();
        }
    }
}
