/*
 * Plain data holder for one calibration record: a numeric row id, a Guid, a name, the calibration
 * date, the operator, a note and a DataType. Every property is a bare get/set over its field, with
 * no validation or change notification.
 */
using System;

namespace ALVENEX.Core.ControllerCalibration
{
    public class CalibrationHeader
    {
        /// <summary>
        /// Starts at 0 until a value is assigned; nothing in this class generates or checks it.
        /// </summary>
        private long rowid = 0;
        public long Rowid
        {
            get { return rowid; }
            set { rowid = value; }
        }

        private Guid _Id;
        public Guid Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        /// <summary>
        /// Text fields start as empty strings rather than null, but the setters accept any value,
        /// including null.
        /// </summary>
        private string _name = string.Empty;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private DateTime _calibrateDate;
        public DateTime CalibrateDate
        {
            get { return _calibrateDate; }
            set { _calibrateDate = value; }
        }

        private string _operator = string.Empty;
        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        private string _note = string.Empty;
        public string Note
        {
            get { return _note; }
            set { _note = value; }
        }

        /// <summary>
        /// A new header is tagged DrywellFieldCalibration unless the caller assigns another
        /// DataType.
        /// </summary>
        private DataType dataType = DataType.DrywellFieldCalibration;
        public DataType DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }
    }
}
