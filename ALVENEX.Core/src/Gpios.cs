using SelreFen.OS.Platform;

namespace ALVENEX.Core
{
    /// <summary>
    /// ALVENEX GPIO 定义
    /// </summary>
    public static class Gpios
    {
        /// <summary>
        /// 控制器电压输出开关
        /// p2_2 63 
        /// </summary>
        public static readonly int GPIO_Controller_Power = 63;

        /// <summary>
        /// 高压电压输出开关
        /// p2_30 62 
        /// </summary>
        public static readonly int GPIO_Electricity_Power = 62;

        /// <summary>
        /// P3_15 GPIO[113]
        /// </summary>
        public static readonly int GPIO_B_Diagnosis = 113;

        /// <summary>
        /// 蓝牙模块的唤醒管脚，
        /// </summary>
        public static readonly int BLUETOOTH_WAKE = 12;

        /// <summary>
        /// 通信模式切换管脚
        /// </summary>
        public static readonly int BLUETOOTH_COMM_CONFIG = 13;
    }
}
