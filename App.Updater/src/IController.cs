/*
 * Drives a controller board over a serial port using CppiV3 telegrams. Each command builds a
 * telegram from a command code and an optional payload, sends it through the Dispatcher, and
 * reports success from the reply's IsOK check. The IWare base supplies the port, Open, Close and
 * the Client that the Dispatcher wraps, so both constructors create the Dispatcher before any
 * command can run. Commands need the port open first. Initial shows the sequence: open, read
 * diagnosis, switch off both supplies, wait, read again, close.
 */
using System;
using System.Text;
using SelreFen.Comm;
using System.IO.Ports;
using ALVENEX.Core.Module;
using SelreFen.Protocols.CppiV3;
using System.Threading;

namespace App.Updater
{
    class IController : IWare
    {
        #region Singleton

        /// <summary>
        /// Created lazily on the first Entity access and always bound to COM3 through the
        /// defaulting constructor.
        /// </summary>
        static IController entity = null;

        internal static IController Entity
        {
            get
            {
                if (entity == null)
                {
                    entity = new IController("COM3");
                    Log.WriteLine("IController", "IController Created.");
                }

                return entity;
            }
        }

        #endregion

        #region Properties

        private byte address = 1;
        #endregion

        /// <summary>
        /// Uses 115200 baud, no parity, 8 data bits and one stop bit; the other constructor takes
        /// all five settings.
        /// </summary>
        public IController(string portName)
            : base(portName, 115200, Parity.None, 8, StopBits.One)
        {
            Dispatcher = new CppiV3Dispatcher(Client);
        }

        public IController(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
            : base(portName, baudRate, parity, dataBits, stopBits)
        {
            Dispatcher = new CppiV3Dispatcher(Client);
        }

        #region Custom Functions

        /// <summary>
        /// 取得气压计SN
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public bool GetBarometerSN(out string sn)
        {
            // Set before the request so the out value is an empty string, not null, when the reply
            // is not OK.
            sn = string.Empty;

            CppiV3Telegram telegram = Dispatcher.Execute(CppiV3Commands.ProduceTelegram((ushort)ALVENEX.Module.Controller.MODULA_CONTROLLER_CMDSET.E_CONTROLLER_GET_BAROMETER_SN), new CppiV3Policy(250)) as CppiV3Telegram;

            if (telegram.IsOK())
            {
                // Decodes the whole reply block as ASCII, so any zero bytes in it remain in the
                // string as '\0' characters.
                sn = Encoding.ASCII.GetString(telegram.Block, 0, telegram.Block.Length);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 设置气压计SN
        /// 长度为20字节
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public bool SetBarometerSN(string sn)
        {
            // The payload is always exactly 20 bytes: shorter text is zero-padded and longer text
            // is cut. "AB12" gives 4 text bytes followed by 16 zeros, a 25-character serial keeps
            // only its first 20 characters, and null or empty input sends 20 zeros.
            byte[] bytes = string.IsNullOrEmpty(sn) ? new byte[0] : Encoding.ASCII.GetBytes(sn);
            byte[] array = new byte[20];

            Array.Clear(array, 0, array.Length);
            Buffer.BlockCopy(bytes, 0, array, 0, bytes.Length > array.Length ? array.Length : bytes.Length);

            CppiV3Telegram telegram = Dispatcher.Execute(CppiV3Commands.ProduceTelegram((ushort)ALVENEX.Module.Controller.MODULA_CONTROLLER_CMDSET.E_CONTROLLER_SET_BAROMETER_SN, array), new CppiV3Policy(250)) as CppiV3Telegram;

            if (telegram.IsOK())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取诊断数据
        /// </summary>
        /// <param name="diagData"></param>
        /// <returns></returns>
        public bool GetDiagnosisData(out DiagnosisData diagData)
        {
            // Starting from the shared Empty record keeps the out value non-null when the request
            // fails.
            diagData = DiagnosisData.Empty;

            CppiV3Telegram telegram = Dispatcher.Execute(CppiV3Commands.ProduceTelegram((ushort)0x0258)) as CppiV3Telegram;

            if (telegram.IsOK())
            {
                // A reply that is OK but shorter than 37 bytes still returns true, with an all-NaN
                // record from Parse.
                diagData = DiagnosisData.Parse(telegram.Block);
                return true;
            }

            return false;
        }


        /// <summary>
        /// 设置仪器进入App_Loader模式
        /// </summary>
        /// <returns></returns>
        public bool SetLoaderON()
        {
            CppiV3Telegram telegram = Dispatcher.Execute(CppiV3Commands.ProduceTelegram((ushort)0x03e7)) as CppiV3Telegram;

            if (telegram.IsOK())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 主板控制供电模块的供电
        /// </summary>
        /// <param name="is8_8vOpened"></param>
        /// <param name="is8vOpened"></param>
        /// <returns></returns>
        public bool Diag_SetPowerSupply(bool is8_8vOpened, bool is8vOpened)
        {
            // Sends a two-byte payload: the first byte for the 8.8 V supply and the second for the
            // 8 V supply. Each is 0x01 to open or 0x00 to close.
            CppiV3Telegram telegram = Dispatcher.Execute(CppiV3Commands.ProduceTelegram((ushort)0x0259,
                new byte[] { (byte)(is8_8vOpened ? 0x01 : 0x00), (byte)(is8vOpened ? 0x01 : 0x00) })) as CppiV3Telegram;

            if (telegram.IsOK())
            {
                return true;
            }

            return false;
        }
        #endregion

        #region interface functions

        /// <summary>
        /// Returns true whenever no exception is thrown; the results of the diagnosis reads and the
        /// power-off call are not checked.
        /// </summary>
        public bool Initial()
        {
            try
            {
                Log.WriteLine("IController", "COM Openning...");
                this.Open();
                Log.WriteLine("IController", string.Format("{0} Opened.", "COM3"));

                {
                    DiagnosisData diagData = null;
                    this.GetDiagnosisData(out diagData);//读取诊断数据

                    bool res = this.Diag_SetPowerSupply(false, false);//关闭供电
                    // Waits 50 ms after switching off the supplies before the second diagnosis
                    // read.
                    Thread.Sleep(50);

                    this.GetDiagnosisData(out diagData);
                }

                this.Close();
                Log.WriteLine("IController", string.Format("{0} Closed.", "COM3"));
            }
            catch (Exception e)
            {
                // Closes the port on failure as well. This Close catches its own exceptions, so
                // the original error is still logged and false returned.
                this.Close();
                Log.WriteLine("IController", e.Message);
                Log.WriteLine("IController StackTrace", e.StackTrace);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Wraps the base Close to log exceptions and return false instead of letting them
        /// propagate.
        /// </summary>
        public bool Close()
        {
            try
            {
                base.Close();
                Log.WriteLine("IController", string.Format("{0} Closed.", "COM3"));
            }
            catch (Exception e)
            {
                Log.WriteLine("IController", e.Message);
                Log.WriteLine("IController StackTrace", e.StackTrace);

                return false;
            }

            return true;
        }
        #endregion
    }
}
