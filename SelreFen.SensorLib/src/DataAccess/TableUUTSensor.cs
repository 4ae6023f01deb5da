/*
 * Stores temperature sensors in one SQLite table and reads them back. Every public method first
 * goes through the Connection property, which opens the sensor database if needed and creates the
 * table and its indexes whenever the helper's connection has changed. Writes turn a sensor into a
 * row with ToRow, storing plain columns alongside the serialized object. Reads either rebuild the
 * full sensor from className and data (GetSensor) or build headers from the plain columns alone
 * (ToHeaders, ToInfos). UpdateStandardTCSensors rewrites rows of one type into their replacement
 * classes through the same UpdateSensor path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using SelreFen.Data.SQLite;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;

namespace SelreFen.SensorLib.DataAccess
{
    /// <summary>
    /// The sensor library table of Sensors.db: one row per sensor, holding its searchable columns,
    /// its class name and its protobuf data with their checksum. The database is opened at
    /// SensorSQLiteHelper.dataFilePath on first use unless SensorSQLiteHelper was initialized first.
    /// </summary>
    public static class TableUUTSensor
    {
        public const string TableName = "UUTSensor";
        /// <summary>
        /// Dates are written and parsed with this one invariant pattern. Text in this form also
        /// sorts in time order.
        /// </summary>
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Every column that ToHeaders reads must appear here. className, data and crc are left out
        /// so that list queries never fetch the serialized sensors.
        /// </summary>
        private const string HeaderColumns = "id,name,type,sn,tmin,tmax,calibrateDate,indateDays,nextCalDate,note,isReadOnly";
        private static readonly object locker = new object();
        /// <summary>
        /// Holds the helper connection the table was last created on. A different or null value
        /// makes Connection create the table again.
        /// </summary>
        private static SQLiteConnection tableConnection = null;

        private static SQLiteConnection Connection
        {
            get
            {
                // The lock stops two threads from initializing the helper or creating the table at
                // the same time.
                lock (locker)
                {
                    if (SensorSQLiteHelper.Connection == null)
                        SensorSQLiteHelper.InitializeSensorSQLiteHelper(SensorSQLiteHelper.dataFilePath);
                    // This is true on first use, after the helper opens a new connection, and
                    // after FactoryReset clears the cache. Each database therefore gets the table
                    // before any query runs against it.
                    if (tableConnection != SensorSQLiteHelper.Connection)
                    {
                        tableConnection = SensorSQLiteHelper.Connection;
                        SensorSQLiteHelper.CreateTable(TableName, new string[] { "id TEXT PRIMARY KEY", "name TEXT", "type INTEGER", "sn TEXT",
                            "tmin REAL", "tmax REAL", "calibrateDate TEXT", "indateDays INTEGER", "nextCalDate TEXT", "note TEXT",
                            "isReadOnly INTEGER", "className TEXT", "data BLOB", "crc INTEGER" });
                        SensorSQLiteHelper.CreateIndexs(TableName, new string[] { "name", "sn", "type" });
                    }
                    return tableConnection;
                }
            }
        }

        public static void AddSensor(TemperatureSensorInfo sensor)
        {
            // The value is read only to make sure the table exists, because the helper's Add takes
            // no connection.
            SQLiteConnection connection = Connection;
            SensorSQLiteHelper.Add(TableName, ToRow(sensor));
        }

        public static void UpdateSensor(TemperatureSensorInfo sensor)
        {
            // Read for the same reason as in AddSensor.
            SQLiteConnection connection = Connection;
            Dictionary<string, object> cond = new Dictionary<string, object>();
            // Rows are matched on the id text exactly as ToRow writes it, using Guid.ToString.
            cond.Add("id", sensor.Id.ToString());
            SensorSQLiteHelper.Update(TableName, ToRow(sensor), cond);
        }

        /// <summary>
        /// Deletes the sensors with these ids; returns how many were deleted.
        /// </summary>
        public static int DeleteSensors(string[] ids)
        {
            // Read for the same reason as in AddSensor.
            SQLiteConnection connection = Connection;
            return SensorSQLiteHelper.Delete(TableName, "id", ids.ToList());
        }

        /// <summary>
        /// Removes every stored sensor; the table is created again on the next use.
        /// </summary>
        public static void FactoryReset()
        {
            SQLiteConnection connection = Connection;
            SensorSQLiteHelper.FactoryReset(TableName);
            // Clearing the cache makes the next Connection read create the table again, even
            // though the helper connection has not changed.
            tableConnection = null;
        }

        /// <summary>
        /// The whole sensor stored under id, or null.
        /// </summary>
        public static TemperatureSensorInfo GetSensor(Guid id)
        {
            // Only className and data are read, because the full sensor is rebuilt from its
            // serialized form rather than from the columns.
            return ReadSensor(SQLiteHelper.ExecuteDataSet(Connection, "SELECT className, data FROM " + TableName + " WHERE id = @id",
                new SQLiteParameter("@id", id.ToString())));
        }

        /// <summary>
        /// The first stored sensor of this type with this name, serial number and read-only flag, or null.
        /// </summary>
        public static TemperatureSensorInfo GetSensor(string name, string sn, SensorType type, bool isReadOnly)
        {
            // ORDER BY rowid makes the earliest inserted row win when several share the same name,
            // sn, type and read-only flag.
            return ReadSensor(SQLiteHelper.ExecuteDataSet(Connection, "SELECT className, data FROM " + TableName +
                " WHERE name = @name AND sn = @sn AND type = @type AND isReadOnly = @ro ORDER BY rowid",
                new SQLiteParameter("@name", name), new SQLiteParameter("@sn", sn), new SQLiteParameter("@type", (int)type),
                new SQLiteParameter("@ro", isReadOnly ? 1 : 0)));
        }

        /// <summary>
        /// The common data (no sensor-specific values) of every stored sensor, newest first.
        /// </summary>
        public static List<TemperatureSensorInfo> GetSensorInfo()
        {
            return ToInfos(SQLiteHelper.ExecuteDataSet(Connection, "SELECT " + HeaderColumns + " FROM " + TableName + " ORDER BY rowid DESC"));
        }

        /// <summary>
        /// The common data of the sensors matching condition (all of them when SearchAll), newest first.
        /// </summary>
        public static List<TemperatureSensorInfo> GetSensorInfo(SearchCondition condition)
        {
            return ToInfos(Search(condition));
        }

        public static int GetTotalCount()
        {
            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(Connection, "SELECT count(*) FROM " + TableName));
        }

        public static int GetTotalCount(SensorType type, bool isReadOnly)
        {
            return GetTotalCount(new List<SensorType> { type }, isReadOnly);
        }

        public static int GetTotalCount(List<SensorType> types, bool isReadOnly)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string where = TypesWhere(types, isReadOnly, parameters);
            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(Connection, "SELECT count(*) FROM " + TableName + where, parameters.ToArray()));
        }

        /// <summary>
        /// count headers from the start-th newest sensor on.
        /// </summary>
        public static List<SensorHeader> LoadSensorHeaders(int start, int count)
        {
            // With start 20 and count 10 this returns the 21st to 30th newest rows. An OFFSET past
            // the end gives an empty list.
            return ToHeaders(SQLiteHelper.ExecuteDataSet(Connection, "SELECT " + HeaderColumns + " FROM " + TableName +
                " ORDER BY rowid DESC LIMIT @count OFFSET @start", new SQLiteParameter("@count", count), new SQLiteParameter("@start", start)));
        }

        public static List<SensorHeader> LoadSensorHeaders(SensorType type, bool isReadOnly, int start, int count)
        {
            return LoadSensorHeaders(new List<SensorType> { type }, isReadOnly, start, count);
        }

        public static List<SensorHeader> LoadSensorHeaders(List<SensorType> types, bool isReadOnly, int start, int count)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string where = TypesWhere(types, isReadOnly, parameters);
            // @count and @start are appended after the parameters from TypesWhere. Their position
            // in the list does not matter because every parameter is named.
            parameters.Add(new SQLiteParameter("@count", count));
            parameters.Add(new SQLiteParameter("@start", start));
            return ToHeaders(SQLiteHelper.ExecuteDataSet(Connection, "SELECT " + HeaderColumns + " FROM " + TableName + where +
                " ORDER BY rowid DESC LIMIT @count OFFSET @start", parameters.ToArray()));
        }

        public static List<SensorHeader> LoadSensorHeaders(SearchCondition condition)
        {
            return ToHeaders(Search(condition));
        }

        /// <summary>
        /// Database version 1: a standard thermocouple stored as StandardTCSensor becomes the
        /// TCStandardSensor of its type (B, S or R), keeping its data and calibration points.
        /// </summary>
        public static void UpdateStandardTCSensors()
        {
            DataSet ds = SQLiteHelper.ExecuteDataSet(Connection, "SELECT className, data FROM " + TableName + " WHERE type = @type",
                new SQLiteParameter("@type", (int)SensorType.StandardTCSensor));
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                StandardTCSensor old = TemperatureSensorInfo.DeserializeTemperatureSensorInfo(Convert.ToString(row["className"]), (byte[])row["data"]) as StandardTCSensor;
                // Rows that do not deserialize as a StandardTCSensor, or that have no BaseTCName,
                // are left unchanged.
                if (old == null || old.BaseTCName == null)
                    continue;
                TCStandardSensor sensor;
                // The name is trimmed and upper-cased, so " s " selects TCSStandardSensor. Any
                // other name skips the row and leaves it unchanged.
                switch (old.BaseTCName.Trim().ToUpperInvariant())
                {
                    case "B":
                        sensor = new TCBStandardSensor();
                        break;
                    case "S":
                        sensor = new TCSStandardSensor();
                        break;
                    case "R":
                        sensor = new TCRStandardSensor();
                        break;
                    default:
                        continue;
                }
                // Copying Id makes UpdateSensor replace the old row in place. Its className, type
                // and data columns then describe the new class.
                sensor.Id = old.Id;
                sensor.Name = old.Name;
                sensor.Type = SensorType.TCStandardSensor;
                sensor.ElectricalUnitId = old.ElectricalUnitId;
                sensor.TemperatureUnitId = old.TemperatureUnitId;
                sensor.TMin = old.TMin;
                sensor.TMax = old.TMax;
                sensor.CalibrateDate = old.CalibrateDate;
                sensor.IndateDays = old.IndateDays;
                sensor.SN = old.SN;
                sensor.Note = old.Note;
                sensor.IsReadOnly = old.IsReadOnly;
                sensor.BaseTCName = old.BaseTCName;
                sensor.SensorParameter = old.SensorParameter;
                UpdateSensor(sensor);
            }
        }

        private static DataSet Search(SearchCondition condition)
        {
            SQLiteConnection connection = Connection;
            // A null condition or SearchAll returns every row's header columns, newest first.
            // Otherwise the helper builds the query from the condition.
            if (condition == null || condition.SearchAll)
                return SQLiteHelper.ExecuteDataSet(connection, "SELECT " + HeaderColumns + " FROM " + TableName + " ORDER BY rowid DESC");
            return SensorSQLiteHelper.GetSearch(condition, TableName);
        }

        private static string TypesWhere(List<SensorType> types, bool isReadOnly, List<SQLiteParameter> parameters)
        {
            List<string> marks = new List<string>();
            // Each type gets its own named parameter (@t0, @t1 and so on), so no value is pasted
            // into the SQL. Types [A, B] give " WHERE type IN (@t0,@t1) AND isReadOnly = @ro". A
            // null list throws.
            for (int i = 0; i < types.Count; i++)
            {
                marks.Add("@t" + i);
                parameters.Add(new SQLiteParameter("@t" + i, (int)types[i]));
            }
            parameters.Add(new SQLiteParameter("@ro", isReadOnly ? 1 : 0));
            return string.Format(" WHERE type IN ({0}) AND isReadOnly = @ro", string.Join(",", marks.ToArray()));
        }

        private static Dictionary<string, object> ToRow(TemperatureSensorInfo sensor)
        {
            string text;
            ushort crc;
            // Serialization also produces a checksum of the data, which is stored in the crc
            // column.
            byte[] data = TemperatureSensorInfo.SerializeTemperatureSensorInfo(sensor, out text, out crc);
            Dictionary<string, object> row = new Dictionary<string, object>();
            row.Add("id", sensor.Id.ToString());
            row.Add("name", sensor.Name);
            row.Add("type", (int)sensor.Type);
            row.Add("sn", sensor.SN);
            row.Add("tmin", sensor.TMin);
            row.Add("tmax", sensor.TMax);
            // Dates are written as invariant text in DateFormat, which is the form ParseDate reads
            // back.
            row.Add("calibrateDate", sensor.CalibrateDate.ToString(DateFormat, CultureInfo.InvariantCulture));
            row.Add("indateDays", sensor.IndateDays);
            // nextCalDate is stored as its own column so that headers can get it without reading
            // the blob.
            row.Add("nextCalDate", sensor.NextCalDate.ToString(DateFormat, CultureInfo.InvariantCulture));
            row.Add("note", sensor.Note);
            row.Add("isReadOnly", sensor.IsReadOnly ? 1 : 0);
            // The runtime class name is stored, not TemperatureSensorInfo, so ReadSensor can
            // rebuild the correct subclass.
            row.Add("className", sensor.GetType().Name);
            row.Add("data", data);
            // The ushort checksum is widened to int for the INTEGER column, and every value from 0
            // to 65535 fits.
            row.Add("crc", (int)crc);
            return row;
        }

        private static TemperatureSensorInfo ReadSensor(DataSet ds)
        {
            // A result with no table, or with no row, yields null instead of an exception.
            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return null;
            DataRow row = ds.Tables[0].Rows[0];
            return TemperatureSensorInfo.DeserializeTemperatureSensorInfo(Convert.ToString(row["className"]), (byte[])row["data"]);
        }

        private static List<TemperatureSensorInfo> ToInfos(DataSet ds)
        {
            List<TemperatureSensorInfo> infos = new List<TemperatureSensorInfo>();
            foreach (SensorHeader h in ToHeaders(ds))
            {
                // Only the header fields are filled in. 0 and 1001 are passed as they stand, and
                // the serialized data is never read.
                infos.Add(new TemperatureSensorInfo(h.Id, h.Name, h.Type, 0, 1001, h.TMin, h.TMax, h.CalibrateDate, h.IndateDays, h.SN, h.Note, h.IsReadOnly));
            }
            return infos;
        }

        private static List<SensorHeader> ToHeaders(DataSet ds)
        {
            List<SensorHeader> headers = new List<SensorHeader>();
            // The DataSet must contain a table. Every row's id must be in Guid format, or the Guid
            // constructor throws FormatException.
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                SensorHeader h = new SensorHeader();
                h.Id = new Guid(Convert.ToString(row["id"]));
                h.Name = Convert.ToString(row["name"]);
                h.Type = (SensorType)Convert.ToInt32(row["type"]);
                h.SN = Convert.ToString(row["sn"]);
                // The invariant culture matters when the value arrives as text.
                h.TMin = Convert.ToDouble(row["tmin"], CultureInfo.InvariantCulture);
                h.TMax = Convert.ToDouble(row["tmax"], CultureInfo.InvariantCulture);
                h.CalibrateDate = ParseDate(row["calibrateDate"]);
                h.IndateDays = Convert.ToInt32(row["indateDays"]);
                h.NextCalDate = ParseDate(row["nextCalDate"]);
                h.Note = Convert.ToString(row["note"]);
                // Any non-zero stored value reads as read-only.
                h.IsReadOnly = Convert.ToInt32(row["isReadOnly"]) != 0;
                headers.Add(h);
            }
            return headers;
        }

        private static DateTime ParseDate(object value)
        {
            DateTime date;
            // A value that is already a DateTime is returned as is; anything else is parsed as
            // text.
            if (value is DateTime)
                return (DateTime)value;
            // For a value that does not match DateFormat, including null or DBNull (which convert
            // to an empty string), TryParseExact fails and date is DateTime.MinValue.
            DateTime.TryParseExact(Convert.ToString(value), DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
            return date;
        }
    }
}
