/*
 * Holds an arbitrary value together with an info string, an integer result code and a timestamp.
 * The properties read and write the backing fields directly, so serialization round-trips them.
 */
using System;
using Newtonsoft.Json;
using SelreFen.Application.Core;

namespace ALVENEX.UI.SmartDiagnosisCenter.NewTypes
{
    public class ComplexType
    {
        private object mValue = null;
        private string mInfo = string.Empty;
        private int mResult = -1;
        private DateTime mDate = DateTime.MinValue;

        public ComplexType(object value, string info, int result, DateTime date)
        {
            mValue = value;
            mInfo = info;
            mResult = result;
            mDate = date;
        }

        /// <summary>
        /// Matches the field initializers: null value, empty info, result -1 and DateTime.MinValue.
        /// </summary>
        public ComplexType()
            : this(null, string.Empty, -1, DateTime.MinValue)
        {
        }

        public object MValue{get{return mValue;}set{mValue = value;}}
        public string MInfo{get{return mInfo;}set{mInfo = value;}}
        public int MResult
            {get{return mResult;}set{mResult = value;}}

        public DateTime MDate
            {get{return mDate;}set{mDate = value;}}

        /// <summary>
        /// This text is rebuilt from MDate through a DateTimeEx cast on every read, and JsonIgnore
        /// keeps it out of serialized output.
        /// </summary>
        [JsonIgnore]
        public string MDateText{get{return ((DateTimeEx)mDate).ToDateString();}}
    }
}
