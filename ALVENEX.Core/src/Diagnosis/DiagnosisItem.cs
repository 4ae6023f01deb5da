/*
 * Builds one diagnosis record. Each constructor stores the function and sub-function codes, the
 * level and the name, and derives a numeric ItemId from the two codes. It formats any value
 * together with its unit into ValueText and fills Description from an optional callback. Consumers
 * read the record through IDiagnosisItem, so the generic value type matters only during
 * construction.
 */
using ALVENEX.Core.Log4Function;
using System;

namespace ALVENEX.Core.Diagnosis
{
    /// <summary>
    /// 诊断记录子项数据
    /// </summary>
    public class DiagnosisItem<T> : IDiagnosisItem
    {
        private int _ItemId;
        private UInt16 _FuncId;
        private byte _SubFuncId;
        private LogLevel _Level;
        private string _Name;
        private string _ValueText;
        private string _Description;

        public int ItemId
        {
            get { return _ItemId; }
            set { _ItemId = value; }
        }

        public UInt16 FuncId
        {
            get { return _FuncId; }
            set { _FuncId = value; }
        }

        public byte SubFuncId
        {
            get { return _SubFuncId; }
            set { _SubFuncId = value; }
        }

        public LogLevel Level
        {
            get { return _Level; }
            set { _Level = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string ValueText
        {
            get { return _ValueText; }
            set { _ValueText = value; }
        }

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        /// <summary>
        /// ItemId is funcId * 100 + subFuncId, so funcId 12 and subFuncId 3 give 1203; ids stay
        /// distinct per pair only while subFuncId is below 100. ValueText joins value and unit with
        /// no space, so 25.5 and "℃" give "25.5℃". A null callback leaves Description null.
        /// </summary>
        public DiagnosisItem(UInt16 funcId, byte subFuncId, LogLevel level, string name, T value, string unitText, Func<T, string> GetDescription)
        {
            this.FuncId = funcId;
            SubFuncId = subFuncId;
            ItemId = funcId * 100 + subFuncId;
            Level = level;
            Name = name;
            ValueText = string.Format("{0}{1}", value, unitText);
            if (GetDescription != null)
            {
                Description = GetDescription(value);
            }
        }

        /// <summary>
        /// Same steps as the constructor above, except the description callback is called without
        /// the value.
        /// </summary>
        public DiagnosisItem(UInt16 funcId, byte subFuncId, LogLevel level, string name, T value, string unitText, Func<string> GetDescription)
        {
            this.FuncId = funcId;
            SubFuncId = subFuncId;
            ItemId = funcId * 100 + subFuncId;
            Level = level;
            Name = name;
            ValueText = string.Format("{0}{1}", value, unitText);
            if (GetDescription != null)
            {
                Description = GetDescription();
            }
        }

        /// <summary>
        /// Used for records with no measured value: ValueText is never assigned and stays null, so
        /// readers must handle null text.
        /// </summary>
        public DiagnosisItem(UInt16 funcId, byte subFuncId, LogLevel level, string name, Func<string> GetDescription)
        {
            this.FuncId = funcId;
            SubFuncId = subFuncId;
            ItemId = funcId * 100 + subFuncId;
            Level = level;
            Name = name;
            if (GetDescription != null)
            {
                Description = GetDescription();
            }
        }

    }
}
