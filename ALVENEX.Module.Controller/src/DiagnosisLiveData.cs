/*
 * Decodes the control board's diagnosis block, the part of a DiagnosisEx live data frame that
 * follows the core and calibration data, into one reusable object. TryParse checks the length
 * first. It then reads sixteen 4-byte floats, six single status bytes and four 4-byte error bit
 * groups in wire order, and writes them into the instance it is given instead of allocating a new
 * one. Until the first successful parse, the floats stay NaN and the bytes stay zero.
 */
using SelreFen.Conversion;

namespace ALVENEX.Module.Controller
{
    /// <summary>
    /// 控制板诊断数据块（LiveData 类型 DiagnosisEx 时附在核心数据之后）。报文顺序：16个浮点
    /// （12V、5V、过温电压、板NTC、3.3V、MCU温度、排烟风扇PWM、排烟风扇转速、顶盖风扇PWM、顶盖风扇转速、
    /// 比值电阻、压缩机进口压力、出口压力、恒流源电流、压缩机设定PWM、直流粘滞电流），6个状态字节
    /// （压缩机状态、AD7193、FOC、存储、驱动严重错误、压缩机错误），4组4字节错误位（交流加热、搅拌驱动、搅拌控制、压缩机直流电流）。
    /// </summary>
    public class DiagnosisLiveData
    {
        /// <summary>
        /// The size is 86 bytes: 64 for the floats, 6 for the status bytes and 16 for the four
        /// error groups. LiveData adds this to its base size for DiagnosisEx frames.
        /// </summary>
        public const int Size = 16 * 4 + 6 + 4 * 4;

        public float VoltageFor12V = float.NaN;
        public float VoltageFor5V = float.NaN;
        public float VoltageForOverTemp = float.NaN;
        public float NTCBoardTemperature = float.NaN;
        public float VoltageForD3_3 = float.NaN;
        public float MCUTemperature = float.NaN;
        public float SmokeFanPwm = float.NaN;
        public float SmokeFanRate = float.NaN;
        public float TopFanPwm = float.NaN;
        public float TopFanRate = float.NaN;
        public float RitioResistanceValue = float.NaN;
        public float CompressorInPressure = float.NaN;
        public float CompressorOutPressure = float.NaN;
        public float ConstantCurrent = float.NaN;
        public float CommpressorSetPwm = float.NaN;
        public float DCStickCurrent = float.NaN;

        public byte CompressorStatus;
        public byte AD7193CommunacationErrorStatus;
        public byte FOCCommunacationErrorStatus;
        public byte StorageCommunacationErrorStatus;
        public byte DriverSeriousError;
        public byte CompressorErrorStatus;

        /// <summary>
        /// Callers may keep these array references, because parsing copies into the same arrays
        /// instead of replacing them, so their contents change in place.
        /// </summary>
        public byte[] ACHeatingErrorStatus = new byte[4];
        public byte[] BlederDriverErrorStatus = new byte[4];
        public byte[] BlederControllerErrorStatus = new byte[4];
        public byte[] Compressor_DC_CurrentErrorStatus = new byte[4];

        /// <summary>
        /// Reads Size bytes from startIndex; returns false, leaving data untouched, when the block
        /// is shorter.
        /// </summary>
        public static bool TryParse(byte[] block, int startIndex, DiagnosisLiveData data)
        {
            if (block == null || block.Length < startIndex + Size)
                return false;
            float[] f = new float[16];
            for (int i = 0; i < f.Length; i++)
            {
                // The byte-order flag here is always true, whatever flag LiveData.TryParse
                // received for the core data.
                f[i] = IBitConverter.ToSingle(block, startIndex + i * 4, true);
            }
            data.VoltageFor12V = f[0];
            data.VoltageFor5V = f[1];
            data.VoltageForOverTemp = f[2];
            data.NTCBoardTemperature = f[3];
            data.VoltageForD3_3 = f[4];
            data.MCUTemperature = f[5];
            data.SmokeFanPwm = f[6];
            data.SmokeFanRate = f[7];
            data.TopFanPwm = f[8];
            data.TopFanRate = f[9];
            data.RitioResistanceValue = f[10];
            data.CompressorInPressure = f[11];
            data.CompressorOutPressure = f[12];
            data.ConstantCurrent = f[13];
            data.CommpressorSetPwm = f[14];
            data.DCStickCurrent = f[15];
            // This skips the 64 float bytes. With a startIndex of 187, the six status bytes sit at
            // 251 to 256.
            int index = startIndex + 64;
            data.CompressorStatus = block[index++];
            data.AD7193CommunacationErrorStatus = block[index++];
            data.FOCCommunacationErrorStatus = block[index++];
            data.StorageCommunacationErrorStatus = block[index++];
            data.DriverSeriousError = block[index++];
            data.CompressorErrorStatus = block[index++];
            // Each group takes the next four bytes. From a startIndex of 187 the groups start at
            // 257, 261, 265 and 269, and the block ends at 273, which is 187 plus Size.
            foreach (byte[] bits in new byte[][] { data.ACHeatingErrorStatus, data.BlederDriverErrorStatus, data.BlederControllerErrorStatus, data.Compressor_DC_CurrentErrorStatus })
            {
                System.Array.Copy(block, index, bits, 0, 4);
                index += 4;
            }
            return true;
        }
    }
}
