/*
 * Numeric codes naming each control board diagnosis item, held as ushort constants so results can
 * be compared or stored by code. The codes fall into two bands, 1 to 14 and 202 to 236, and
 * neither band is contiguous, so look items up by name instead of looping over a range. Because
 * they are const, their values are compiled into every caller, and changing one means rebuilding
 * every assembly that uses it.
 */
namespace ALVENEX.Module.Controller.Diagnosis
{
    /// <summary>
    /// 控制板诊断项代码（与多语言文本 DiagnosisALVENEX_nnn 的编号一致）
    /// </summary>
    public static class TBoardCode
    {
        /// <summary>
        /// The low band runs from 1 to 14; no constant here uses 3, 4 or 10 to 12.
        /// </summary>
        public const ushort Control_OilLevel = 1;
        public const ushort Control_Turgidity = 2;
        public const ushort Control_Volatge_State = 5;
        public const ushort Control_Temp_OverHotSetpoint = 6;
        public const ushort Control_Temp_OverHotRange = 7;
        public const ushort Control_Temp_OverRange = 8;
        public const ushort Control_Temp_ChilledLimit = 9;
        public const ushort Control_BoardCommunication = 13;
        public const ushort Control_BoardComponent = 14;
        /// <summary>
        /// The high band starts at 202; no constant here uses 203, and from 204 every value up to
        /// 236 is used exactly once.
        /// </summary>
        public const ushort Control_RRef = 202;
        public const ushort Control_Compressor_Current_Idling = 204;
        public const ushort Control_Vol_OverHeat = 205;
        public const ushort Control_AD7193_Communication = 206;
        public const ushort Control_ACStatusADC_Communication = 207;
        public const ushort Control_Temp_BoardNTC = 208;
        public const ushort Control_K_CoupleTemp = 209;
        public const ushort Control_K_CompensateTempDiff = 210;
        public const ushort Control_Temp_InletNTC = 211;
        public const ushort Control_Compressor_Limit_Current = 212;
        public const ushort Control_Compressor_FaultAlarm = 213;
        public const ushort Control_Compressor_FanCurrentAlarm = 214;
        public const ushort Control_Compressor_OverCurrent = 215;
        public const ushort Control_Compressor_PhaseAlarm = 216;
        public const ushort Control_DC_Current_Idling = 217;
        public const ushort Control_Temp_TankNTC = 218;
        public const ushort Control_Temp_BoardPt100 = 219;
        public const ushort Control_Propeller_Rate = 220;
        public const ushort Control_TopFan_Rate = 221;
        public const ushort Control_CascadeFan_Rate = 222;
        public const ushort Control_BlockFan_Rate = 223;
        public const ushort Control_Propeller_OverHeat = 224;
        public const ushort Control_DC_CurrentCut = 225;
        public const ushort Control_AC_CurrentMeasure = 226;
        public const ushort Control_DC_CurrentShort = 227;
        public const ushort Control_Compressor_CurrentLarge = 228;
        public const ushort Control_DC_OverLoadAlarm = 229;
        public const ushort Control_Propeller_OverLoad = 230;
        public const ushort Control_ACSync_Status = 231;
        public const ushort Control_Trigger_Current_V = 232;
        public const ushort Control_DC_System_VoltageOut = 233;
        public const ushort Control_ACHeating_HotResistanceStatus = 234;
        public const ushort Control_NTC_CompressorBodyNTC = 235;
        public const ushort Control_NTC_CompressorExhaustNTC = 236;
    }
}
