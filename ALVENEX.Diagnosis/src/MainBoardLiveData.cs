/*
 * Plain holder for four main-board voltage readings in volts, set through the constructor or the
 * setters with no range check. MainBoardMapping reads them from SelfTestManager.MainboardLiveData
 * and compares each one against its limits.
 */
using System;
using SelreFen.Conversion;
using SelreFen.Application.Core;
using ALVENEX.Core;
using SelreFen.Application.ExceptionV2;
using SelreFen.IO.Profile;
using ALVENEX.Resources;
using SelreFen.OS;
using ALVENEX.Wlan;

namespace ALVENEX.Diagnosis
{
    /// <summary>
    /// 主板实时工作参数
    /// </summary>
    public class MainBoardLiveData
    {
        #region Field
        /// <summary>
        /// Compared with the 24V high and low limits by the function 105 check in MainBoardMapping.
        /// </summary>
        private float _sysVoltage;
        private float _voltage_5V;
        private float _voltage_3_3V;
        private float _voltage_12V;

        #endregion

        #region Attribute

        /// <summary>
        /// 主板电压 (V)
        /// </summary>
        public float SysVoltage
        {
            get { return _sysVoltage; }
            set { _sysVoltage = value; }
        }
        /// <summary>
        /// 主板5V电压 (V)
        /// </summary>
        public float Voltage_5V
        {
            get { return _voltage_5V; }
            set { _voltage_5V = value; }
        }
        /// <summary>
        /// 主板3.3V电压 (V)
        /// </summary>
        public float Voltage_3_3V
        {
            get { return _voltage_3_3V; }
            set { _voltage_3_3V = value; }
        }
        /// <summary>
        /// 主板12V电压 (V)
        /// </summary>
        public float Voltage_12V
        {
            get { return _voltage_12V; }
            set { _voltage_12V = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="sysVol"></param>
        /// <param name="vol_5V"></param>
        /// <param name="vol_3_3V"></param>
        /// <param name="vol_12V"></param>
        public MainBoardLiveData(float sysVol, float vol_5V, float vol_3_3V,
            float vol_12V)
        {
            // The constructor takes the system, 5V, 3.3V and 12V values in that order. The
            // assignments here run in a different order, but each argument lands in its matching
            // field.
            _sysVoltage = sysVol;
            _voltage_12V = vol_12V;
            _voltage_3_3V = vol_3_3V;
            _voltage_5V = vol_5V;
        }
        #endregion
    }
}
