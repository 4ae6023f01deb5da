/*
 * Polls the power board through the controller's command dispatcher and caches the result in one
 * shared PowerLiveData. Update sends a get-live-data command and parses the reply. Start runs
 * Update every 500 ms on a background thread, and Stop ends that loop. IsOnline and the version
 * objects reflect only the latest Update, while SetFanPWM sends a separate command.
 */
using System.Collections.Generic;
using System.Threading;
using ALVENEX.Module.Controller;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.Protocols.CppiV3;

namespace ALVENEX.Module.Power
{
    /// <summary>
    /// 电源板：经控制板转发读取电源实时数据、设置电源风扇。
    /// </summary>
    public class Power
    {
        static Power entity = null;
        /// <summary>
        /// Created on first access. The constructor runs one Update, so that first access waits for
        /// a full command round trip.
        /// </summary>
        public static Power Entity
        {
            get
            {
                if (entity == null)
                    entity = new Power();
                return entity;
            }
        }

        PowerLiveData livedata = new PowerLiveData();
        public PowerLiveData Livedata
        {
            get { return livedata; }
        }

        bool isOnline = false;
        public bool IsOnline
        {
            get { return isOnline; }
        }

        public iVersion SWVersion { get; private set; }
        public iVersion HWVersion { get; private set; }

        Thread tRunning = null;
        bool bExit = false;

        private Power()
        {
            SWVersion = new iVersion();
            HWVersion = new iVersion();
            Update();
        }

        /// <summary>
        /// 读取一次电源实时数据（电压、频率、加热电流、加热功率、电源风扇转速，及版本文本）
        /// </summary>
        bool Update()
        {
            CppiV3Telegram response = Controller.Controller.Commands.Dispatcher.Execute(ControlCommands.ProduceTelegram((ushort)MODULA_CONTROLLER_CMDSET.E_CONTROLLER_GET_POWER_LIVEDATA)) as CppiV3Telegram;
            // All three conditions must hold; when any one fails, IsOnline turns false while
            // livedata keeps whatever values were read earlier.
            isOnline = response != null && response.IsOK() && PowerLiveData.TryParse(response.ResponseData, livedata);
            if (isOnline)
            {
                // The versions are replaced only on success, so a failed poll keeps the last known
                // versions.
                SWVersion = new iVersion() { Text = livedata.SWVersion };
                HWVersion = new iVersion() { Text = livedata.HWVersion };
            }
            return isOnline;
        }

        public void Start()
        {
            // A second Start while a thread still exists does nothing.
            if (tRunning == null)
            {
                bExit = false;
                tRunning = new Thread(() =>
                {
                    while (!bExit)
                    {
                        Update();
                        Thread.Sleep(500);
                    }
                }) { IsBackground = true };
                tRunning.Start();
            }
        }

        public void Stop()
        {
            bExit = true;
            tRunning = null;
        }

        /// <summary>
        /// 设置电源风扇PWM（0~1）
        /// </summary>
        public bool SetFanPWM(float fanPwm, float reserved)
        {
            // The payload is 8 bytes: fanPwm followed by reserved, each written as a 4-byte float
            // with the flag set to true.
            List<byte> bytes = new List<byte>();
            bytes.AddRange(IBitConverter.GetBytes(fanPwm, true));
            bytes.AddRange(IBitConverter.GetBytes(reserved, true));
            CppiV3Telegram response = Controller.Controller.Commands.Dispatcher.Execute(ControlCommands.ProduceTelegram((ushort)MODULA_CONTROLLER_CMDSET.E_CONTROLLER_SET_POWER_FAN_PWM, bytes.ToArray())) as CppiV3Telegram;
            return response != null && response.IsOK();
        }
    }
}
