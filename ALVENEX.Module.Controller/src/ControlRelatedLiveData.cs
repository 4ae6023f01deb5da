/*
 * Holds the nine control-related readings and fills them from a received block of nine four-byte
 * floats. Fields stay NaN until a successful parse, so an unparsed reading shows as NaN rather
 * than zero.
 */
using SelreFen.Conversion;

namespace ALVENEX.Module.Controller
{
    /// <summary>
    /// 控制相关数据块（LiveData 类型 DiagnosisEx 时附在诊断数据块之后）。报文顺序：9个浮点
    /// （膨胀阀开度0~1、主风扇转速、压缩机吸气压力MPa、排气压力MPa、吸气温度、排气温度、回液(泵入口)温度、
    /// 进风温度、大气压kPa）。
    /// </summary>
    public class ControlRelatedLiveData
    {
        public const int Size = 9 * 4;

        public float ExpansionValveOpening = float.NaN;
        public float MainFanSpeed = float.NaN;
        public float SuctionPressureByCompressor = float.NaN;
        public float ExhaustPressureByCompressor = float.NaN;
        public float SuctionTemp = float.NaN;
        public float ExhaustTemp = float.NaN;
        public float RehydrationTemp = float.NaN;
        public float AirInletTemp = float.NaN;
        public float APM = float.NaN;

        /// <summary>
        /// Reads Size bytes from startIndex; returns false, leaving data untouched, when the block
        /// is shorter.
        /// </summary>
        public static bool TryParse(byte[] block, int startIndex, ControlRelatedLiveData data)
        {
            // The block must hold all 36 bytes from startIndex; for example, a start of 10 needs
            // at least 46 bytes.
            if (block == null || block.Length < startIndex + Size)
                return false;
            float[] f = new float[9];
            // All nine values are read into a local array before any field is assigned, so a read
            // that throws changes nothing.
            for (int i = 0; i < f.Length; i++)
            {
                // Value i sits at startIndex + 4i and is read with IBitConverter's flag set to
                // true.
                f[i] = IBitConverter.ToSingle(block, startIndex + i * 4, true);
            }
            data.ExpansionValveOpening = f[0];
            data.MainFanSpeed = f[1];
            data.SuctionPressureByCompressor = f[2];
            data.ExhaustPressureByCompressor = f[3];
            data.SuctionTemp = f[4];
            data.ExhaustTemp = f[5];
            data.RehydrationTemp = f[6];
            data.AirInletTemp = f[7];
            data.APM = f[8];
            return true;
        }
    }
}
