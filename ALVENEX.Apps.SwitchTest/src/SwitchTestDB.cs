/*
 * Stores switch test records in a SQLite file under the profiles path, one row per test in the
 * SwitchInfo table. Header fields are kept as text, while the test configuration and measured data
 * are stored as protobuf BLOBs. SwitchTestDataManager is static: its static constructor creates
 * the file and table and then closes the connection, and the SqlConn getter reopens it through
 * InitializeDatabase when next used. Records are written through AddSwitchInfo or
 * UpdateSwitchInfo, which both build their column values in GetSwitchInfoKeyValues. They are read
 * back either as header-only pages by LoadHeadPage or as one full record by LoadInfo.
 * SwitchTestData turns the recorded switch points of each channel into a setpoint error and a
 * deadband.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.IO;
using System.Data.SQLite;
using SelreFen.Data.SQLite;
using System.Globalization;
using SelreFen.Application.Core;
using ProtoBuf;

namespace ALVENEX.Apps.SwitchTest
{
    public class SwitchTestDataManager
    {
        internal static readonly string DATAFILE_PATH = string.Format("{0}\\Data\\SwitchTest", "\\Storage_Card");
        internal static readonly string PROFILES_PATH = string.Format("{0}", ALVENEX.Core.FilePath.Profiles);
        /// <summary>
        /// The database file sits in the profiles directory, which InitializeDatabase creates if it
        /// is missing.
        /// </summary>
        internal static readonly string DBSource = string.Format("{0}\\SwitchTest.db", PROFILES_PATH);

        /// <summary>
        /// The shared connection used by all overloads without a connection parameter. Null means
        /// it is closed and will be reopened on next access.
        /// </summary>
        static SQLiteConnection _SqlConn;
        public static SQLiteConnection SqlConn
        {
            get
            {
                // Opening is lazy: InitializeDatabase assigns a new open connection to this
                // property before it is returned.
                if (_SqlConn == null)
                    InitializeDatabase();
                return _SqlConn;
            }
            set
            {
                _SqlConn = value;
            }
        }

        /// <summary>
        /// Runs once, before the class is first used, so the file and table exist. The connection
        /// is then closed so it is not held open; the next SqlConn access opens it again.
        /// </summary>
        static SwitchTestDataManager()
        {
            InitializeDatabase();
            ConnectionClose();
        }

        public static void InitializeDatabase()
        {
            // The directory and an empty file are created only when the file is missing, so
            // existing records are kept.
            if (!File.Exists(DBSource))
            {
                if (!Directory.Exists(PROFILES_PATH)) Directory.CreateDirectory(PROFILES_PATH);
                // Create an empty TSDataBase
                SQLiteConnection.CreateFile(DBSource);
            }

            // Each call replaces the shared connection with a newly opened one.
            SqlConn = new SQLiteConnection("Data Source=" + DBSource + ";Pooling=true;FailIfMissing=false");
            SqlConn.Open();

            // Create the tables needed for the TSDataBase if they don't already exist

            SQLiteCommand command = new SQLiteCommand();
            command.Connection = SqlConn;

            // IF NOT EXISTS makes repeated calls harmless, and it also recreates the table after
            // FactoryReset has dropped it. The column names here must match the keys in
            // GetSwitchInfoKeyValues and the names read in LoadInfo.
            command.CommandText = "CREATE TABLE IF NOT EXISTS SwitchInfo (Guid VARCHAR(30) PRIMARY KEY, Name VARCHAR(30), Operator VARCHAR(30), Notes VARCHAR(30), StartTime DATETIME, Configration BLOB, TestData BLOB);";
            command.ExecuteNonQuery();
        }

        public static int GetCount()
        {
            return GetCount(SqlConn);
        }

        public static int GetCount(SQLiteConnection conn)
        {
            // COUNT(*) counts every stored test. The scalar result is converted to int.
            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(conn, "SELECT COUNT(*) FROM SwitchInfo"));
        }

        public static void AddSwitchInfo(SwitchInfo info)
        {
            // Inserts all seven columns. Guid is the primary key, so SQLite rejects a second row
            // that has an existing Guid.
            using (SQLiteCommand dbCommand = new SQLiteCommand(SqlConn))
                SQLiteHelper.Insert(dbCommand, "SwitchInfo",GetSwitchInfoKeyValues(info,false));
        }

        public static void UpdateSwitchInfo(SwitchInfo info)
        {
            Dictionary<string, object> conditionKeyValues = new Dictionary<string, object>();
            // The Guid serves only as the match condition; GetSwitchInfoKeyValues leaves it out of
            // the values to set when isUpdate is true.
            conditionKeyValues.Add("Guid", info.Guid);
            using (SQLiteCommand dbCommand = new SQLiteCommand(SqlConn))
                SQLiteHelper.Update(dbCommand, "SwitchInfo", GetSwitchInfoKeyValues(info, true), conditionKeyValues);
        }
        /// <summary>
        /// Builds the column-to-value map shared by insert and update. Header fields are stored as
        /// text, and TestConfig and TestData are stored as protobuf byte arrays.
        /// </summary>
        private static  Dictionary<string, object> GetSwitchInfoKeyValues(SwitchInfo info, bool isUpdate)
        {
            Dictionary<string, object> KeyValues = new Dictionary<string, object>();
            // Leaving out Guid on update keeps the primary key unchanged.
            if (!isUpdate)
            {
                KeyValues.Add("Guid", info.Guid);
            }
            KeyValues.Add("Name", info.Name);
            KeyValues.Add("Operator", info.Operator);
            KeyValues.Add("Notes", info.Note);
            // The fixed format stores only whole seconds, so 14:05:09.750 is stored as 14:05:09.
            // LoadHeadPage and LoadInfo parse this text back into a DateTime.
            KeyValues.Add("StartTime", info.StartTime.ToString("yyyy-MM-dd HH:mm:ss"));
            var configStream = new MemoryStream();
            // ToArray returns the whole buffer content no matter where the stream position is, so
            // no rewind is needed before it.
            Serializer.Serialize(configStream, info.TestConfig);
            KeyValues.Add("Configration", configStream.ToArray());
            configStream.Close();
            configStream.Dispose();
                      
            var dataStream = new MemoryStream();
            Serializer.Serialize(dataStream, info.TestData);
            KeyValues.Add("TestData", dataStream.ToArray());
            dataStream.Close();
            dataStream.Dispose();
            return KeyValues;
        }

        public static void DeleteInfo(string id)
        {
            DeleteInfo(SqlConn, id);
        }

        public static void DeleteInfo(SQLiteConnection conn, string id)
        {
            SQLiteCommand command = new SQLiteCommand();
            command.Connection = conn;
            command.CommandText = "DELETE FROM SwitchInfo WHERE Guid=@guid;";
            command.Parameters.AddWithValue("@guid", id);
            command.ExecuteNonQuery();
            command.Dispose();
        }

        public static DataSet GetPage(string tableName, string columns, int offset, int count)
        {
            return GetPage(SqlConn, tableName, columns, offset, count);
        }

        public static DataSet GetPage(SQLiteConnection conn, string tableName, string columns, int offset, int count)
        {
            StringBuilder sqlBuilder = new StringBuilder();
            // Sorting by rowid descending puts the most recently inserted rows first. For example,
            // offset 10 with count 10 returns the 11th to 20th newest rows. Columns and table name
            // are placed into the query text as given, so they must be valid SQL names.
            sqlBuilder.AppendFormat(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} order by rowid desc limit {2} offset {3}", columns, tableName, count, offset);

            DataSet ds = SQLiteHelper.ExecuteDataSet(conn, sqlBuilder.ToString(), null);

            return ds;
        }

        public static List<SwitchInfo> LoadHeadPage(int offsetIndex, int count)
        {
            return LoadHeadPage(SqlConn, offsetIndex, count);
        }

        public static List<SwitchInfo> LoadHeadPage(SQLiteConnection conn, int offsetIndex, int count)
        {
            // Only header columns are selected, so the BLOBs are never read. The returned items
            // keep TestConfig and TestData null; LoadInfo must be used to obtain them.
            DataSet ds = GetPage(conn, "SwitchInfo", "Guid, Name, Operator, Notes, StartTime", offsetIndex, count);
            List<SwitchInfo> infoList = new List<SwitchInfo>(ds.Tables[0].Rows.Count);
            foreach (DataRow r in ds.Tables[0].Rows)
            {
                SwitchInfo info = new SwitchInfo();
                info.Guid = Convert.ToString(r["Guid"]);
                info.Name = Convert.ToString(r["Name"]);
                info.Operator = Convert.ToString(r["Operator"]);
                info.Note = Convert.ToString(r["Notes"]);
                // StartTime holds the text written by GetSwitchInfoKeyValues, which is converted
                // back here.
                info.StartTime = Convert.ToDateTime(r["StartTime"]);
                infoList.Add(info);
            }
            return infoList;
        }

        /// <summary>
        /// Copies a BLOB column into a new MemoryStream in 256-byte chunks and rewinds it, so the
        /// deserializer reads from the first byte.
        /// </summary>
        private static Stream GetStream(SQLiteDataReader reader, int columnIndx)
        {
            byte[] bytes = new byte[256];
            long retValue;
            long curPos = 0;
            var ms = new MemoryStream();
            // GetBytes returns the number of bytes copied from offset curPos and returns 0 at the
            // end. A 600-byte BLOB is read as 256, 256 and 88 bytes, and the loop stops on the
            // following 0.
            while ((retValue = reader.GetBytes(columnIndx, curPos, bytes, 0, bytes.Length)) > 0)
            {
                ms.Write(bytes, 0, (int)retValue);
                curPos += retValue;
            }
            ms.Position = 0;
            return ms;
        }

        public static SwitchInfo LoadInfo(string guid)
        {
            return LoadInfo(SqlConn, guid);
        }

        public static SwitchInfo LoadInfo(SQLiteConnection conn, string guid)
        {

            // This object is returned even if no row matches, in which case it keeps default
            // values: null strings and a default DateTime.
            SwitchInfo info = new SwitchInfo();

            SQLiteCommand command = new SQLiteCommand();
            command.Connection = conn;
            command.CommandText = "SELECT * FROM SwitchInfo WHERE Guid=@guid;";
            command.Parameters.AddWithValue("@guid", guid);

            SQLiteDataReader reader = command.ExecuteReader();

            // Guid is the primary key, so this loop runs at most once.
            while (reader.Read())
            {
                info.Guid = reader["Guid"].ToString();
                info.StartTime = DateTime.Parse(reader["StartTime"].ToString());
                info.Name = reader["Name"].ToString();
                info.Operator = reader["Operator"].ToString();
                info.Note = reader["Notes"].ToString();
                Stream configStream = null;
                Stream dataStream = null;
                try
                {
                    // The configuration is deserialized first. If it throws, TestData is not
                    // attempted, and the empty catch still lets the header fields be returned with
                    // TestConfig and TestData left null.
                    int configIndex =reader.GetOrdinal("Configration");
                    configStream = GetStream(reader, configIndex);
                    info.TestConfig = ProtoBuf.Serializer.Deserialize<SwitchTestConfig>(configStream);
                    int dataIndex = reader.GetOrdinal("TestData");
                    dataStream = GetStream(reader, dataIndex);
                    info.TestData = ProtoBuf.Serializer.Deserialize<SwitchTestData>(dataStream);
                }
                catch { }
                finally
                {
                    // Both streams are disposed here whether or not deserialization succeeded.
                    if (configStream != null)
                    {
                        configStream.Close();
                        configStream.Dispose();
                    }
                    if (dataStream != null)
                    {
                        dataStream.Close();
                        dataStream.Dispose();
                    }
                }
            }
            command.Dispose();

            return info;
        }

        public static void ConnectionClose()
        {
            ConnectionClose(SqlConn);
        }

        /// <summary>
        /// Disposing closes the connection. The shared field is cleared only when conn is the
        /// shared connection, so the next SqlConn access reopens it; closing any other connection
        /// leaves the shared state unchanged.
        /// </summary>
        public static void ConnectionClose(SQLiteConnection conn)
        {
            try
            {
                conn.Dispose();
            }
            catch { }
            finally
            {
                if (ReferenceEquals(conn, _SqlConn))
                    _SqlConn = null;
                conn = null;
            }
        }

        public static void FactoryReset(Roles role)
        {
            // The comparison relies on enum order, so PowerUser and any role with a higher value
            // may reset.
            if (role >= Roles.PowerUser)
            {
                // The table stays missing until InitializeDatabase runs again. VACUUM rebuilds the
                // file so the freed space is returned.
                SQLiteHelper.DropTable(SqlConn, "SwitchInfo");
                SQLiteHelper.Execute(SqlConn, "VACUUM");
            }
        }
    }

    /// <summary>
    /// One stored test: header fields, the configuration it ran with, and the switch points it
    /// measured.
    /// </summary>
    public class SwitchInfo
    {
        private string _guid;
        public string Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }


        private string _operator;
        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }


        private string _note;
        public string Note
        {
            get { return _note; }
            set { _note = value; }
        }

        private DateTime _startTime;
        public DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        private SwitchTestConfig _testConfig;
        public SwitchTestConfig TestConfig
        {
            get { return _testConfig; }
            set { _testConfig = value; }
        }

        private SwitchTestData _testData;
        public SwitchTestData TestData
        {
            get { return _testData; }
            set { _testData = value; }
        }

        /// <summary>
        /// TestData is created with empty point lists only for the channels the configuration
        /// enables. A null testConfig throws here.
        /// </summary>
        public SwitchInfo(string id, string name,string operatePerson, string note,DateTime startTime, SwitchTestConfig testConfig)
        {
            Guid = id;
            Name = name;
            Operator = operatePerson;
            Note = note;
            StartTime = startTime;
            TestConfig = testConfig;
            _testData = new SwitchTestData(testConfig.ChaSwitchEnable, testConfig.ChbSwitchEnable);
        }

        /// <summary>
        /// Used by the loaders, which fill the properties one at a time.
        /// </summary>
        public SwitchInfo()
        {
        }
    }
    /// <summary>
    /// Protobuf contract: the member numbers define the stored BLOB format, so renumbering them
    /// stops existing records from deserializing correctly.
    /// </summary>
    [ProtoContract]
    public class SwitchTestConfig
    {
        [ProtoMember(1)]
        public float TempStart { get; set; }
        [ProtoMember(2)]
        public float TempEnd { get; set; }

        /// <summary>
        /// This property has no ProtoMember, so nothing extra is stored. It is converted from
        /// ControlSpeed using the current Unit, and its setter writes the converted value back into
        /// ControlSpeed.
        /// </summary>
        public float ControlSpeedCelsius
        {
            get
            {
                return TemperatureUnit.ConvertDiffToCelsius(ControlSpeed, Unit);
            }
            set
            {
                ControlSpeed = TemperatureUnit.ConvertDiffFromCelsius(value, Unit);
            }
        }

        [ProtoMember(3)]
        public float ControlSpeed { get; set; }
        [ProtoMember(4)]
        public int Stroke { get; set; }
        [ProtoMember(5)]
        public int Repeats { get; set; }

        [ProtoMember(6)]
        public bool ChaSwitchEnable { get; set; }

        [ProtoMember(7)]
        public bool ChbSwitchEnable { get; set; }

        [ProtoMember(8)]
        public string UnitName
        {
            get { return unitName; }
            set { unitName = value; }
        }

        /// <summary>
        /// Parsed from UnitName on each read, so only UnitName is persisted. JsonIgnore keeps it
        /// out of JSON output.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public TemperatureUnit Unit
        {
            get
            {
                return TemperatureUnit.ParseName(UnitName);
            }
        }

        /// <summary>
        /// The default unit used when none is set.
        /// </summary>
        private string unitName = "℃";

        public SwitchTestConfig(float start, float end, float speed, int stroke, int repeats,bool ch1Enable,bool ch2Enable,string unitName)
        {
            this.TempStart = start;
            this.TempEnd = end;
            this.ControlSpeed = speed;
            this.Stroke = stroke;
            this.Repeats = repeats;
            this.ChaSwitchEnable = ch1Enable;
            this.ChbSwitchEnable = ch2Enable;
            this.UnitName = unitName;
        }

        /// <summary>
        /// Needed by protobuf deserialization in LoadInfo to create an instance before its members
        /// are filled.
        /// </summary>
        public SwitchTestConfig()
        {

        }
    }
    /// <summary>
    /// Measured switch points of both channels, together with the error and deadband calculations
    /// based on them.
    /// </summary>
    [ProtoContract]
    public class SwitchTestData
    {
        bool chaSetpointEnable = false;
        [ProtoMember(1)]
        public bool ChaSetpointEnable
        {
            get { return chaSetpointEnable; }
            set { chaSetpointEnable = value; }
        }

        /// <summary>
        /// NaN means no setpoint has been recorded. Both setpoints are always written: protobuf
        /// would otherwise skip a 0, which then loads back as NaN.
        /// </summary>
        float chaSetpoint = float.NaN;
        [ProtoMember(2, IsRequired = true)]
        public float ChaSetpoint
        {
            get { return chaSetpoint; }
            set { chaSetpoint = value; }
        }

        float chbSetpoint = float.NaN;
        [ProtoMember(3, IsRequired = true)]
        public float ChbSetpoint
        {
            get { return chbSetpoint; }
            set { chbSetpoint = value; }
        }

        bool chbSetpointEnable = false;
        [ProtoMember(4)]
        public bool ChbSetpointEnable
        {
            get { return chbSetpointEnable; }
            set { chbSetpointEnable = value; }
        }

        /// <summary>
        /// Stays null unless the channel was enabled in the constructor or a list is assigned; an
        /// empty list is not stored, so it loads back as null. The Get* methods return NaN for null.
        /// </summary>
        List<SwitchActionData> chaSwitchData = null;
        [ProtoMember(5)]
        public List<SwitchActionData> ChaSwitchData
        {
            get { return chaSwitchData; }
            set { chaSwitchData = value; }
        }

        List<SwitchActionData> chbSwitchData = null;
        [ProtoMember(6)]
        public List<SwitchActionData> ChbSwitchData
        {
            get { return chbSwitchData; }
            set { chbSwitchData = value; }
        }

        /// <summary>
        /// Type decides which status counts as the actuation point in GetChaSetpointError and in
        /// both deadband methods; CH2Type plays that role only in GetChbSetpointError.
        /// </summary>
        SwitchNormalType type = SwitchNormalType.NO;
        [ProtoMember(7)]
        public SwitchNormalType Type
        {
            get { return type; }
            set { type = value; }
        }

        SwitchNormalType ch2Type = SwitchNormalType.NO;
        [ProtoMember(8)]
        public SwitchNormalType CH2Type
        {
            get { return ch2Type; }
            set { ch2Type = value; }
        }

        /// <summary>
        /// Returns the mean distance of channel A's switch points from the setpoint. It returns NaN
        /// when no points exist.
        /// </summary>
        public float GetChaSetpointError(float setpoint, int stroke)
        {
            if (ChaSwitchData == null || ChaSwitchData.Count == 0)
                return float.NaN;

            // With stroke 0 every point counts. For example, with setpoint 50 and points at 51 and
            // 49, the result is (1 + -1) / 2 = 0.
            if (stroke == 0)
            {
                float value = 0;
                for (int i = 0; i < ChaSwitchData.Count; i++)
                {
                    value += ChaSwitchData[i].SwitchValue - setpoint;
                }
                return value / ChaSwitchData.Count;
            }
            else
            {
                float value = 0;
                int count = 0;
                for (int i = 0; i < ChaSwitchData.Count; ++i)
                {
                    // Points whose status does not match the channel type are the reset points of
                    // each pair and are skipped.
                    if (Type == SwitchNormalType.NO && ChaSwitchData[i].Status == ALVENEX.Core.Module.SwitchStatus.Closed)
                    {
                        value += ChaSwitchData[i].SwitchValue - setpoint;
                        count++;
                    }
                    else if (Type == SwitchNormalType.NC && ChaSwitchData[i].Status == ALVENEX.Core.Module.SwitchStatus.Open)
                    {
                        value += ChaSwitchData[i].SwitchValue - setpoint;
                        count++;
                    }
                }

                // The sum is divided by the number of actuation points, one per on/off pair. For an
                // NO switch with setpoint 50, On at 51 and 52, and Off at 48 and 47: (1 + 2) / 2 =
                // 1.5. Without an actuation point the result is NaN.
                return value / count;
            }
        }

        /// <summary>
        /// Needs a nonzero stroke and a non-empty, even number of points, meaning complete on/off
        /// pairs. Otherwise it returns NaN.
        /// </summary>
        public float GetChaDeadband(int stroke)
        {
            if (stroke == 0 || ChaSwitchData == null || ChaSwitchData.Count % 2 != 0 || ChaSwitchData.Count == 0)
            {
                return float.NaN;
            }

            float onValue = 0;
            float offValue = 0;

            // Each point is counted as on if its status is the actuation status for Type, and as
            // off in every other case.
            for (int i = 0; i < ChaSwitchData.Count; i++)
            {
                if (Type == SwitchNormalType.NO)
                {
                    if (ChaSwitchData[i].Status == ALVENEX.Core.Module.SwitchStatus.Closed)
                    {
                        onValue += ChaSwitchData[i].SwitchValue;
                    }
                    else
                    {
                        offValue += ChaSwitchData[i].SwitchValue;
                    }
                }
                else
                {
                    if (ChaSwitchData[i].Status == ALVENEX.Core.Module.SwitchStatus.Open)
                    {
                        onValue += ChaSwitchData[i].SwitchValue;
                    }
                    else
                    {
                        offValue += ChaSwitchData[i].SwitchValue;
                    }
                }
            }

            // The absolute difference between the on and off sums is divided by the number of
            // pairs. For an NO switch with On at 51 and 52 and Off at 48 and 47: |103 - 95| / 2 =
            // 4.
            return Math.Abs(onValue - offValue) / (ChaSwitchData.Count / 2);
        }

        /// <summary>
        /// Mirrors GetChaSetpointError on ChbSwitchData, using CH2Type to choose the actuation
        /// status.
        /// </summary>
        public float GetChbSetpointError(float setpoint, int stroke)
        {
            if (ChbSwitchData == null || ChbSwitchData.Count == 0)
                return float.NaN;

            if (stroke == 0)
            {
                float value = 0;
                for (int i = 0; i < ChbSwitchData.Count; i++)
                {
                    value += ChbSwitchData[i].SwitchValue - setpoint;
                }
                return value / ChbSwitchData.Count;
            }
            else
            {
                float value = 0;
                int count = 0;
                for (int i = 0; i < ChbSwitchData.Count; ++i)
                {
                    if (CH2Type == SwitchNormalType.NO && ChbSwitchData[i].Status == ALVENEX.Core.Module.SwitchStatus.Closed)
                    {
                        value += ChbSwitchData[i].SwitchValue - setpoint;
                        count++;
                    }
                    else if (CH2Type == SwitchNormalType.NC && ChbSwitchData[i].Status == ALVENEX.Core.Module.SwitchStatus.Open)
                    {
                        value += ChbSwitchData[i].SwitchValue - setpoint;
                        count++;
                    }
                }

                return value / count;
            }
        }

        /// <summary>
        /// Mirrors GetChaDeadband on ChbSwitchData, with the same preconditions and the same NaN
        /// result.
        /// </summary>
        public float GetChbDeadband(int stroke)
        {
            if (stroke == 0 || ChbSwitchData == null || ChbSwitchData.Count % 2 != 0 || ChbSwitchData.Count == 0)
            {
                return float.NaN;
            }

            float onValue = 0;
            float offValue = 0;

            foreach (var data in ChbSwitchData)
            {
                if (Type == SwitchNormalType.NO)
                {
                    if (data.Status == ALVENEX.Core.Module.SwitchStatus.Closed)
                    {
                        onValue += data.SwitchValue;
                    }
                    else
                    {
                        offValue += data.SwitchValue;
                    }
                }
                else
                {
                    if (data.Status == ALVENEX.Core.Module.SwitchStatus.Open)
                    {
                        onValue += data.SwitchValue;
                    }
                    else
                    {
                        offValue += data.SwitchValue;
                    }
                }

            }

            return Math.Abs(onValue - offValue) / (ChbSwitchData.Count / 2);
        }

        /// <summary>
        /// Only enabled channels get an empty list. A disabled channel keeps a null list, so its
        /// Get* methods return NaN.
        /// </summary>
        public SwitchTestData(bool chaEnable, bool chbEnable)
        {
            if (chaEnable)
            {
                ChaSwitchData = new List<SwitchActionData>();
            }
            if (chbEnable)
            {
                ChbSwitchData = new List<SwitchActionData>();
            }
        }

        /// <summary>
        /// Needed by protobuf deserialization, which leaves the fields at their initializers unless
        /// they are present in the data.
        /// </summary>
        public SwitchTestData()
        {

        }
    }
}
