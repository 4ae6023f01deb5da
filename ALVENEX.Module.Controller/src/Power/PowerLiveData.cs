/*
 * Parses the power board reply, which holds five floats at bytes 0 to 19 followed by ASCII version
 * text separated by commas.
 */
using System.Text;
using SelreFen.Conversion;

namespace ALVENEX.Module.Power
{
    /// <summary>
    /// 电源实时数据：5个4字节浮点（电压、频率、加热电流、加热功率、风扇转速），随后以逗号分隔的软件/硬件版本文本。
    /// </summary>
    public class PowerLiveData
    {
        public float Voltage = float.NaN;
        public float Frequency = float.NaN;
        public float HeatingCurrent = float.NaN;
        public float HeatingPower = float.NaN;
        public float PowerFanSpeed = float.NaN;
        public string SWVersion = string.Empty;
        public string HWVersion = string.Empty;

        public static bool TryParse(byte[] data, PowerLiveData live)
        {
            // A short reply returns false before anything is written, so the previous values stay.
            if (data == null || data.Length < 20)
                return false;
            live.Voltage = IBitConverter.ToSingle(data, 0, true);
            live.Frequency = IBitConverter.ToSingle(data, 4, true);
            live.HeatingCurrent = IBitConverter.ToSingle(data, 8, true);
            live.HeatingPower = IBitConverter.ToSingle(data, 12, true);
            live.PowerFanSpeed = IBitConverter.ToSingle(data, 16, true);
            // For example, the text "A,B" gives a SWVersion of A and a HWVersion of B. With no
            // comma, HWVersion is empty; parts after the second are ignored; and a reply of
            // exactly 20 bytes also leaves SWVersion empty.
            string[] versions = Encoding.ASCII.GetString(data, 20, data.Length - 20).Split(',');
            live.SWVersion = versions[0];
            live.HWVersion = versions.Length > 1 ? versions[1] : string.Empty;
            return true;
        }
    }
}
