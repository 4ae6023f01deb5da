/*
 * Holds one function-log entry as a value type whose fields are filled only by the constructor,
 * since no member calls the private setters. FunctionalLogBrowser.TryParse builds one from a text
 * line. The shared Empty instance, marked by LogLevel.All, is what TryParse returns on failure,
 * and IsEmpty detects it.
 */
using System;
using SelreFen.Application.Core;

namespace ALVENEX.Core.Log4Function
{
    public struct FunctionLog
    {
        private DateTimeEx _Datetime;
        private LogLevel _Level;
        private UInt16 _FunctionId;
        private byte _SubFunctionId;
        private byte _ResultCode;
        private string _Name;
        private string _ValueText;
        private string _UnitText;
        private string _ErrorMsg;
        /// <summary>
        /// 時間戳記
        /// </summary>
        public DateTimeEx Datetime { get { return _Datetime; } private set { _Datetime = value; } }
        /// <summary>
        /// 記錄等級
        /// </summary>
        public LogLevel Level { get { return _Level; } private set { _Level = value; } }
        /// <summary>
        /// 功能函式類型
        /// </summary>
        public UInt16 FunctionId { get { return _FunctionId; } private set { _FunctionId = value; } }
        /// <summary>
        /// Function中的項目類型
        /// </summary>
        public byte SubFunctionId { get { return _SubFunctionId; } private set { _SubFunctionId = value; } }
        /// <summary>
        /// 回傳狀態
        /// </summary>
        public byte ResultCode { get { return _ResultCode; } private set { _ResultCode = value; } }
        /// <summary>
        /// 功能函式名稱
        /// </summary>
        public string Name { get { return _Name; } private set { _Name = value; } }
        /// <summary>
        /// 值
        /// </summary>
        public string ValueText { get { return _ValueText; } private set { _ValueText = value; } }
        /// <summary>
        /// 輸出源位
        /// </summary>
        public string UnitText { get { return _UnitText; } private set { _UnitText = value; } }
        /// <summary>
        /// 錯誤鑑別
        /// </summary>
        public string ErrorMsg { get { return _ErrorMsg; } private set { _ErrorMsg = value; } }

        /// <summary>
        /// Copies each argument straight into its backing field with no validation, so the string
        /// fields keep whatever the caller passes, null included.
        /// </summary>
        public FunctionLog(DateTimeEx dt, LogLevel level, UInt16 funcId, byte subFuncId, byte resultCode, string name, string valueText, string unitText, string errorMsg)
        {
            _Datetime = dt;
            _Level = level;
            _FunctionId = funcId;
            _SubFunctionId = subFuncId;
            _ResultCode = resultCode;
            _Name = name;
            _ValueText = valueText;
            _UnitText = unitText;
            _ErrorMsg = errorMsg;
        }

        /// <summary>
        /// 判斷此LOG是否為空值
        /// </summary>
        /// <param name="funcLog">LOG項目</param>
        /// <returns>true表是LOG為空值;false表示LOG為非空值</returns>
        public static bool IsEmpty(FunctionLog funcLog)
        {
            // Only Level is checked. Any entry whose level is LogLevel.All counts as empty, even a
            // parsed line with real ids and text, because Empty is recognised by that level alone.
            if (LogLevel.All == funcLog.Level)
                return true;
            return false;
        }

        /// <summary>
        /// 判斷此LOG是否為正常的LOG
        /// </summary>
        public bool IsNormal
        {
            get 
            {
                // ResultCode 0 means normal, and any nonzero code means not normal. For example, a
                // parsed id whose low byte is 0x05 gives ResultCode 5, so IsNormal is false.
                if (ResultCode > 0)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Fallback value: date 2000-01-01, LogLevel.All, zero ids and empty strings. Its level is
        /// what makes IsEmpty return true.
        /// </summary>
        public static readonly FunctionLog Empty = new FunctionLog(new DateTimeEx(2000, 1, 1), LogLevel.All, 0x0000, 0x00, 0x00, string.Empty,string.Empty,string.Empty,string.Empty);
    }
}
