/*
 * Decodes one control board live data frame into a LiveData object. The calibration, diagnosis and
 * control related blocks are decoded into static objects that every frame shares. TryParse checks
 * the length and the type, then reads a 10-byte header and 37 floats in property order. It then
 * passes the following offsets to the calibration parser and, for DiagnosisEx frames only, to the
 * diagnosis and control related parsers. Each call creates a new LiveData, but the static blocks
 * are overwritten in place, so they always hold the latest frame's values, not those tied to any
 * particular instance.
 */
using SelreFen.Conversion;

namespace ALVENEX.Module.Controller
{
    /// <summary>
    /// 控制板实时数据（摄氏温度）。报文顺序：计数(4字节)、数据类型、测量参考、控制状态、状态位
    /// (bit0稳定、bit1交流220V、bit2压缩机可用、bit3压缩机加热件正常)、异常位、压缩机错误状态，
    /// 随后37个4字节浮点（顺序同下方属性），再跟校准数据块（CalibrationLiveData, 29字节），
    /// 类型为DiagnosisEx时最后附诊断数据块，其后为控制相关数据块（ControlRelatedLiveData）。
    /// </summary>
    public class LiveData
    {
        /// <summary>
        /// The header holds a 4-byte counter followed by single bytes for type, measure config,
        /// status, flag bits, exception bits and compressor error state, giving 4 + 6 = 10.
        /// </summary>
        public const int HeaderSize = 10;
        public const int FloatCount = 37;
        /// <summary>
        /// This must match the length CalibrationLiveData.Parse consumes, because the diagnosis
        /// block offset is computed from it.
        /// </summary>
        public const int CalibrationSize = 29;
        /// <summary>
        /// 10 + 37 × 4 + 29 gives 187 bytes; a DiagnosisEx frame needs 187 + 86 = 273.
        /// </summary>
        public const int BaseSize = HeaderSize + FloatCount * 4 + CalibrationSize;

        /// <summary>
        /// 诊断数据（所有实时数据共用）
        /// </summary>
        public static DiagnosisLiveData DiagnosisData = new DiagnosisLiveData();

        /// <summary>
        /// 校准数据（所有实时数据共用）
        /// </summary>
        public static CalibrationLiveData CalibrationData = new CalibrationLiveData();

        /// <summary>
        /// 控制相关数据（所有实时数据共用）
        /// </summary>
        public static ControlRelatedLiveData ControlRelatedData = new ControlRelatedLiveData();

        public uint TickCounter { get; set; }
        public byte DataType { get; set; }
        public byte MeasureConfig { get; set; }
        /// <summary>
        /// Cast directly from byte 6, so a value with no named member still keeps its number.
        /// </summary>
        public ControlStatus Status { get; set; }
        /// <summary>
        /// These four flags come from bits 0 to 3 of byte 7; for example, a byte of 0x05 sets only
        /// IsStabled and IsCompressorAvailable.
        /// </summary>
        public bool IsStabled { get; set; }
        public bool IsAc220V { get; set; }
        public bool IsCompressorAvailable { get; set; }
        public bool IsCompressorHeatingElementNormal { get; set; }
        /// <summary>
        /// Raw byte 9, kept without decoding.
        /// </summary>
        public byte CompressorErrorState { get; set; }
        public LiveDataException ExceptionData { get; set; }

        public float TargetTemperature { get; set; }
        public float CurrentTemperatureRaw { get; set; }
        public float CurrentTemperatureCalibrated { get; set; }
        public float IntRefTemperature { get; set; }
        public float ExtRefTemperature { get; set; }
        public float TargetSlewRate { get; set; }
        public float CurrentSlewRate { get; set; }
        public float BoardTargetTemperature { get; set; }
        public float BoardCurrentTemperatureRaw { get; set; }
        public float EnvironmentTemperature { get; set; }
        public float EnvironmentTemperatureForSetPoint { get; set; }
        public float KcoupleTemperature { get; set; }
        public float BlenderTargetSpeed { get; set; }
        public float BlenderCurrentSpeed { get; set; }
        public float BlenderCoolingFanSpeed { get; set; }
        public float BlenderCurrent { get; set; }
        public float BlenderValveValue { get; set; }
        public float ExtHeatingPwm { get; set; }
        public float IntHeatingPwm { get; set; }
        public float HeatingPiecePwm { get; set; }
        public float HeatingPieceTarget { get; set; }
        public float CompressorTargetFrequency { get; set; }
        public float CompressorCurrentFrequency { get; set; }
        public float CompressorOutTemperature { get; set; }
        public float CompressorInTemperature { get; set; }
        public float CompressorBodyTemperature { get; set; }
        public float CompressorCurrent { get; set; }
        public float MainFanTargetSpeed { get; set; }
        public float MainFanSpeed { get; set; }
        public float BlowerTargetSpeedPwm { get; set; }
        public float BlowerSpeed { get; set; }
        public float AcVoltage { get; set; }
        public float AcFrequency { get; set; }
        public float AcCurrent { get; set; }
        public float DcVoltage { get; set; }
        public float DcCurrent { get; set; }
        public float NetPower { get; set; }

        /// <summary>
        /// 当前控制温度（摄氏，已校准）
        /// </summary>
        public float Temperature
        {
            // Same value as CurrentTemperatureCalibrated, in degrees Celsius.
            get { return CurrentTemperatureCalibrated; }
        }

        /// <summary>
        /// NaN marks a value that has not been read yet, and ExceptionData starts at zero so every
        /// exception flag reads false.
        /// </summary>
        public LiveData()
        {
            TargetTemperature = float.NaN;
            CurrentTemperatureRaw = float.NaN;
            CurrentTemperatureCalibrated = float.NaN;
            IntRefTemperature = float.NaN;
            ExtRefTemperature = float.NaN;
            TargetSlewRate = float.NaN;
            CurrentSlewRate = float.NaN;
            BoardTargetTemperature = float.NaN;
            BoardCurrentTemperatureRaw = float.NaN;
            EnvironmentTemperature = float.NaN;
            EnvironmentTemperatureForSetPoint = float.NaN;
            KcoupleTemperature = float.NaN;
            BlenderTargetSpeed = float.NaN;
            BlenderCurrentSpeed = float.NaN;
            BlenderCoolingFanSpeed = float.NaN;
            BlenderCurrent = float.NaN;
            BlenderValveValue = float.NaN;
            ExtHeatingPwm = float.NaN;
            IntHeatingPwm = float.NaN;
            HeatingPiecePwm = float.NaN;
            HeatingPieceTarget = float.NaN;
            CompressorTargetFrequency = float.NaN;
            CompressorCurrentFrequency = float.NaN;
            CompressorOutTemperature = float.NaN;
            CompressorInTemperature = float.NaN;
            CompressorBodyTemperature = float.NaN;
            CompressorCurrent = float.NaN;
            MainFanTargetSpeed = float.NaN;
            MainFanSpeed = float.NaN;
            BlowerTargetSpeedPwm = float.NaN;
            BlowerSpeed = float.NaN;
            AcVoltage = float.NaN;
            AcFrequency = float.NaN;
            AcCurrent = float.NaN;
            DcVoltage = float.NaN;
            DcCurrent = float.NaN;
            NetPower = float.NaN;
            ExceptionData = new LiveDataException(0);
        }

        /// <summary>
        /// Fails when the block is shorter than BaseSize, or than BaseSize plus the diagnosis block
        /// for type DiagnosisEx, or when the block's type differs from the requested one.
        /// </summary>
        public static bool TryParse(byte[] data, out LiveData live, byte liveDataType, bool isLittleEndian)
        {
            // Created before the checks, so on failure the caller receives this default object,
            // never null.
            live = new LiveData();
            // Byte 4 holds the frame type and must equal the requested one.
            if (data == null || data.Length < BaseSize || data[4] != liveDataType)
                return false;
            // DiagnosisEx frames must also carry the 86-byte diagnosis block, making 273 bytes in
            // all.
            if (liveDataType == (byte)LiveDataType.DiagnosisEx && data.Length < BaseSize + DiagnosisLiveData.Size)
                return false;
            // Only the counter and the floats use the isLittleEndian flag; the other header fields
            // are single bytes.
            live.TickCounter = IBitConverter.ToUInt32(data, 0, isLittleEndian);
            live.DataType = data[4];
            live.MeasureConfig = data[5];
            live.Status = (ControlStatus)data[6];
            live.IsStabled = (data[7] & 0x01) != 0;
            live.IsAc220V = (data[7] & 0x02) != 0;
            live.IsCompressorAvailable = (data[7] & 0x04) != 0;
            live.IsCompressorHeatingElementNormal = (data[7] & 0x08) != 0;
            // Byte 8 is wrapped so that its bits can be read through LiveDataException's named
            // properties.
            live.ExceptionData = new LiveDataException(data[8]);
            live.CompressorErrorState = data[9];
            // Floats start after the 10-byte header, and field k sits at 10 + 4k, so NetPower,
            // where k is 36, reads bytes 154 to 157.
            int index = HeaderSize;
                live.TargetTemperature = IBitConverter.ToSingle(data, index + 0, isLittleEndian);
                live.CurrentTemperatureRaw = IBitConverter.ToSingle(data, index + 4, isLittleEndian);
                live.CurrentTemperatureCalibrated = IBitConverter.ToSingle(data, index + 8, isLittleEndian);
                live.IntRefTemperature = IBitConverter.ToSingle(data, index + 12, isLittleEndian);
                live.ExtRefTemperature = IBitConverter.ToSingle(data, index + 16, isLittleEndian);
                live.TargetSlewRate = IBitConverter.ToSingle(data, index + 20, isLittleEndian);
                live.CurrentSlewRate = IBitConverter.ToSingle(data, index + 24, isLittleEndian);
                live.BoardTargetTemperature = IBitConverter.ToSingle(data, index + 28, isLittleEndian);
                live.BoardCurrentTemperatureRaw = IBitConverter.ToSingle(data, index + 32, isLittleEndian);
                live.EnvironmentTemperature = IBitConverter.ToSingle(data, index + 36, isLittleEndian);
                live.EnvironmentTemperatureForSetPoint = IBitConverter.ToSingle(data, index + 40, isLittleEndian);
                live.KcoupleTemperature = IBitConverter.ToSingle(data, index + 44, isLittleEndian);
                live.BlenderTargetSpeed = IBitConverter.ToSingle(data, index + 48, isLittleEndian);
                live.BlenderCurrentSpeed = IBitConverter.ToSingle(data, index + 52, isLittleEndian);
                live.BlenderCoolingFanSpeed = IBitConverter.ToSingle(data, index + 56, isLittleEndian);
                live.BlenderCurrent = IBitConverter.ToSingle(data, index + 60, isLittleEndian);
                live.BlenderValveValue = IBitConverter.ToSingle(data, index + 64, isLittleEndian);
                live.ExtHeatingPwm = IBitConverter.ToSingle(data, index + 68, isLittleEndian);
                live.IntHeatingPwm = IBitConverter.ToSingle(data, index + 72, isLittleEndian);
                live.HeatingPiecePwm = IBitConverter.ToSingle(data, index + 76, isLittleEndian);
                live.HeatingPieceTarget = IBitConverter.ToSingle(data, index + 80, isLittleEndian);
                live.CompressorTargetFrequency = IBitConverter.ToSingle(data, index + 84, isLittleEndian);
                live.CompressorCurrentFrequency = IBitConverter.ToSingle(data, index + 88, isLittleEndian);
                live.CompressorOutTemperature = IBitConverter.ToSingle(data, index + 92, isLittleEndian);
                live.CompressorInTemperature = IBitConverter.ToSingle(data, index + 96, isLittleEndian);
                live.CompressorBodyTemperature = IBitConverter.ToSingle(data, index + 100, isLittleEndian);
                live.CompressorCurrent = IBitConverter.ToSingle(data, index + 104, isLittleEndian);
                live.MainFanTargetSpeed = IBitConverter.ToSingle(data, index + 108, isLittleEndian);
                live.MainFanSpeed = IBitConverter.ToSingle(data, index + 112, isLittleEndian);
                live.BlowerTargetSpeedPwm = IBitConverter.ToSingle(data, index + 116, isLittleEndian);
                live.BlowerSpeed = IBitConverter.ToSingle(data, index + 120, isLittleEndian);
                live.AcVoltage = IBitConverter.ToSingle(data, index + 124, isLittleEndian);
                live.AcFrequency = IBitConverter.ToSingle(data, index + 128, isLittleEndian);
                live.AcCurrent = IBitConverter.ToSingle(data, index + 132, isLittleEndian);
                live.DcVoltage = IBitConverter.ToSingle(data, index + 136, isLittleEndian);
                live.DcCurrent = IBitConverter.ToSingle(data, index + 140, isLittleEndian);
                live.NetPower = IBitConverter.ToSingle(data, index + 144, isLittleEndian);
            // Moves to 158, where the 29-byte calibration block begins.
            index += FloatCount * 4;
            // This writes into the shared CalibrationData, not into live.
            CalibrationLiveData.Parse(CalibrationData, data, index);
            // The index is now 187, the start of the diagnosis block.
            index += CalibrationSize;
            // Other frame types stop after calibration and leave the shared diagnosis and control
            // related data from the last DiagnosisEx frame.
            if (liveDataType == (byte)LiveDataType.DiagnosisEx)
            {
                // The earlier check already ensured at least 273 bytes, so this call's own length
                // check passes and its result is not needed.
                DiagnosisLiveData.TryParse(data, index, DiagnosisData);
                // The control related block starts at 187 + 86 = 273; this method returns true
                // whatever this call reports.
                ControlRelatedLiveData.TryParse(data, index + DiagnosisLiveData.Size, ControlRelatedData);
            }
            return true;
        }
    }
}
