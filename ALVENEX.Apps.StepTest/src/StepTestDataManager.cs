/*
 * Stores step test results in a local SQLite database, one row per test keyed by Guid, with the
 * configuration stored as protobuf bytes and the test data as JSON with type names. One shared
 * connection is kept in a static field. The static constructor opens it once to create the file
 * and table, then closes it, and the SqlConn getter later reopens it on demand through
 * InitializeDatabase. The overloads that take no connection all pass SqlConn. Writes build their
 * column values in GetStepTestResultKeyValues. LoadHeadPage reads only the header columns for
 * paged lists, while LoadInfo reads one full record and decodes both payloads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Text;
using ALVENEX.Core;
using SelreFen.Application.Core;
using SelreFen.Data.SQLite;
using ProtoBuf;
using Newtonsoft.Json;

namespace ALVENEX.Apps.StepTest
{
    public class StepTestDataManager
    {
        internal static readonly string PROFILES_PATH = string.Format("{0}", FilePath.Profiles);

        internal static readonly string DBSource = string.Format("{0}\\StepTest.db", FilePath.Profiles);

        /// <summary>
        /// Shared connection. Null means it was never opened or was released by ConnectionClose,
        /// which makes the SqlConn getter open a new one.
        /// </summary>
        private static SQLiteConnection _SqlConn;

        public static SQLiteConnection SqlConn
        {
            get
            {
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
        /// Runs once before the class is first used. It makes sure the database file and table
        /// exist, then releases the connection so later access reopens it lazily.
        /// </summary>
        static StepTestDataManager()
        {
            InitializeDatabase();
            ConnectionClose();
        }

        /// <summary>
        /// 初始化數據庫
        /// </summary>
        public static void InitializeDatabase()
        {
            // CreateFile makes an empty database file, and the profiles folder must exist before
            // it can be created there.
            if (!File.Exists(DBSource))
            {
                if (!Directory.Exists(PROFILES_PATH))
                    Directory.CreateDirectory(PROFILES_PATH);

                SQLiteConnection.CreateFile(DBSource);
            }

                      // Each call opens a new connection and stores it as the shared one through
                      // the property setter.
                      SqlConn = new SQLiteConnection("Data Source=" + DBSource + ";Pooling=true;FailIfMissing=false");
                      SqlConn.Open();

            SQLiteCommand cmd = new SQLiteCommand();
            cmd.Connection = SqlConn;

            // IF NOT EXISTS lets InitializeDatabase run on every reopen without touching stored
            // rows. TestDate is filled with formatted text, Configuration with protobuf bytes and
            // TestData with a JSON string.
            cmd.CommandText = "CREATE TABLE IF NOT EXISTS StepTestResult " +
                "(Guid VARCHAR(30) PRIMARY KEY, Operator VARCHAR(30), Notes VARCHAR(30), TestDate DATETIME, Configuration BLOB, TestData BLOB);";

            cmd.ExecuteNonQuery();
        }

        #region  Update数据
        /// <summary>
        /// 数据库行数
        /// </summary>
        /// <returns>行数</returns>
        public static int GetCount() { return GetCount(SqlConn); }

        /// <summary>
        /// 数据库行数
        /// </summary>
        /// <returns>行数</returns>
        public static int GetCount(SQLiteConnection conn)
        {
            // The COUNT(*) scalar is converted to int with Convert.ToInt32.
            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(conn, "SELECT COUNT(*) FROM StepTestResult"));
        }

        /// <summary>
        /// 新增一筆 步階測試 的 Entity 到 db 中。
        /// </summary>
        /// <param name="result"></param>
        public static void AddStepTestResult(StepTestResult result)
        {
            // Guid is included in the inserted values and is the table's primary key, so each new
            // result needs a Guid that is not already stored.
            using (SQLiteCommand cmd = new SQLiteCommand(SqlConn))
                SQLiteHelper.Insert(cmd, "StepTestResult", GetStepTestResultKeyValues(result, false));
        }

        /// <summary>
        /// 根據編號修改一筆 步階測試 的 Entity 到 db 中.
        /// </summary>
        /// <param name="result"></param>
        public static void UpdateStepTestResult(StepTestResult result)
        {
            // The row is located by Guid alone, so the result must carry the Guid it was inserted
            // with.
            Dictionary<string, object> where = new Dictionary<string, object>();
            where.Add("Guid", result.Guid);

            using (SQLiteCommand cmd = new SQLiteCommand(SqlConn))
                SQLiteHelper.Update(cmd, "StepTestResult", GetStepTestResultKeyValues(result, true), where);
        }

        /// <summary>
        /// 去封裝成 Dictionary 
        /// </summary>
        /// <param name="result"></param>
        /// <param name="isUpdate"></param>
        /// <returns></returns>
        private static Dictionary<string, object> GetStepTestResultKeyValues(StepTestResult result, bool isUpdate)
        {
            Dictionary<string, object> para = new Dictionary<string, object>();

            // For updates, Guid is left out of the column values because it serves only as the row
            // key in the WHERE dictionary.
            if (!isUpdate)
            {
                para.Add("Guid", result.Guid);
            }
            para.Add("Operator", result.RecordOperator);
            para.Add("Notes", result.RecordNote);
            // Fixed 24-hour format with seconds and no fraction. LoadHeadPage reads it back with
            // Convert.ToDateTime and LoadInfo with DateTime.Parse.
            string date = result.RecordDate.ToString("yyyy-MM-dd HH:mm:ss");
            para.Add("TestDate", date);

            MemoryStream stream = new MemoryStream();
            // ConfigInfo is encoded by protobuf-net using the ProtoMember numbers on
            // ConfigurationInfo. LoadInfo decodes it with the same contract.
            Serializer.Serialize(stream, result.ConfigInfo);
            para.Add("Configuration", stream.ToArray());
            stream.Close();
            stream.Dispose();

            JsonSerializerSettings localSetting = new JsonSerializerSettings();
            localSetting.TypeNameHandling = TypeNameHandling.All;
            // TestData is stored as indented JSON text with type names. LoadInfo reads it with
            // GetString and deserializes it using the same settings.
            string str = JsonConvert.SerializeObject(result.TestData, Formatting.Indented, localSetting);

            para.Add("TestData", str);

            return para;
        }

        #endregion

        #region Delete数据
        /// <summary>
        /// 刪除指定的記錄
        /// </summary>
        /// <param name="id">編號</param>
        public static void DeleteInfo(string id) { DeleteInfo(SqlConn, id); }
        /// <summary>
        /// 刪除指定的記錄
        /// </summary>
        /// <param name="id">編號</param>
        public static void DeleteInfo(SQLiteConnection conn, string id)
        {
            SQLiteCommand cmd = new SQLiteCommand();
            cmd.Connection = conn;

            cmd.CommandText = "DELETE FROM StepTestResult WHERE Guid=@guid;";
            // A null id is bound as an empty string, so only a row whose Guid is empty would
            // match.
            cmd.Parameters.AddWithValue("@guid", id ?? string.Empty);
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }
        #endregion

        #region  get数据
        /// <summary>
        /// 獲取分頁數據
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columns"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static DataSet GetPage(string tableName, string columns, int offset, int count) 
        { 
            return GetPage(SqlConn, tableName, columns, offset, count); 
        }
        /// <summary>
        /// 獲取分頁數據
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columns"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static DataSet GetPage(SQLiteConnection conn, string tableName, string columns, int offset, int count)
        {
            StringBuilder sb_memory = new StringBuilder();
            // Rows come newest first by rowid. For example, offset 20 and count 10 give "limit 10
            // offset 20", which returns the 21st to 30th newest rows.
            sb_memory.AppendFormat(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} order by rowid desc limit {2} offset {3}", columns, tableName, count, offset);
            DataSet ds = SQLiteHelper.ExecuteDataSet(conn, sb_memory.ToString());
            return ds;
        }

        /// <summary>
        /// 頭部數據加载
        /// </summary>
        /// <param name="offsetIndex"></param>
        /// <param name="count"></param>
        public static List<StepTestResult> LoadHeadPage(int offsetIndex, int count) { return LoadHeadPage(SqlConn, offsetIndex, count); }
        /// <summary>
        /// 頭部數據加载
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="offsetIndex"></param>
        /// <param name="count"></param>

        public static List<StepTestResult> LoadHeadPage(SQLiteConnection conn, int offsetIndex, int count)
        {
            // Only the four header columns are fetched, so every listed record has null ConfigInfo
            // and TestData. The order is the same newest-first order used by GetPage.
            DataSet ds = GetPage(conn, "StepTestResult", "Guid, Operator, Notes, TestDate", offsetIndex, count);
            List<StepTestResult> list = new List<StepTestResult>(ds.Tables[0].Rows.Count);

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                StepTestResult record = new StepTestResult();
                record.Guid = Convert.ToString(row["Guid"]);
                record.RecordOperator = Convert.ToString(row["Operator"]);
                record.RecordNote = Convert.ToString(row["Notes"]);
                // TestDate holds the text written by GetStepTestResultKeyValues, which
                // Convert.ToDateTime parses back.
                record.RecordDate = Convert.ToDateTime(row["TestDate"]);
                list.Add(record);
            }

            return list;
        }

        /// <summary>
        /// Copies a blob column into a MemoryStream in 256-byte chunks. For a 600-byte blob, reads
        /// return 256, 256, 88 and then 0, which ends the loop with indx at 600.
        /// </summary>
        private static Stream GetStream(SQLiteDataReader reader, int columnIndx)
        {
            byte[] outbyte = new byte[256];

            long indx = 0;
            long readBytes = -1;
            MemoryStream stream = new MemoryStream();

            while ((readBytes = reader.GetBytes(columnIndx, indx, outbyte, 0, outbyte.Length)) > 0)
            {
                stream.Write(outbyte, 0, (int)readBytes);
                indx += readBytes;
            }
            // The stream is rewound so the protobuf deserializer starts at the first byte instead
            // of the end.
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// 讀取記錄
        /// </summary>
        /// <param name="guid"></param>
        public static StepTestResult  LoadInfo(string guid) { return LoadInfo(SqlConn, guid); }
        /// <summary>
        /// 讀取記錄
        /// </summary>
        /// <param name="guid"></param>
        public static StepTestResult LoadInfo(SQLiteConnection conn, string guid)
        {
            // If no row matches, this empty instance is returned with all fields null and
            // RecordDate at its default value.
            StepTestResult record = new StepTestResult();
            SQLiteCommand cmd = new SQLiteCommand();
            cmd.Connection = conn;

            cmd.CommandText = "SELECT * FROM StepTestResult WHERE Guid=@guid;";
            cmd.Parameters.AddWithValue("@guid", guid ?? string.Empty);
            SQLiteDataReader rdr = cmd.ExecuteReader();

            // Guid is the primary key, so the loop runs at most once.
            while (rdr.Read())
            {
                record.Guid = (rdr["Guid"]).ToString();
                record.RecordDate = DateTime.Parse((rdr["TestDate"]).ToString());
                record.RecordOperator = (rdr["Operator"]).ToString();
                record.RecordNote = (rdr["Notes"]).ToString();

                Stream stream = null;
                string json = null;
                // Any exception while decoding the payloads is swallowed. Payload fields decoded
                // before the failure keep their values, and the rest stay null, while the header
                // fields are already set.
                try
                {

                    //存貯 ConfigurationInfo , 所有資料用 ProtoBuf 的離散格式放入
                    int configColumn = rdr.GetOrdinal("Configuration");
                    stream = GetStream(rdr, configColumn);
                    record.ConfigInfo = (ConfigurationInfo)ProtoBuf.Serializer.Deserialize<ConfigurationInfo>(stream);

                    //用 json 紀錄所有的 TestData
                    int testDataColumn = rdr.GetOrdinal("TestData");
                    // TestData is read as text because it was stored as a JSON string, not as
                    // bytes.
                    json = rdr.GetString(testDataColumn);
                    JsonSerializerSettings localSetting = new JsonSerializerSettings();
                    localSetting.TypeNameHandling = TypeNameHandling.All;
                    record.TestData = (TestData)JsonConvert.DeserializeObject(json, typeof(TestData), localSetting);
                }
                catch
                {
                }
                finally
                {
                    // The MemoryStream from GetStream is closed here whether decoding succeeded or
                    // not.
                    if (stream != null)
                    {
                        stream.Close();
                        stream.Dispose();
                    }
                }
            }

            cmd.Dispose();
            return record;

        }
        #endregion

        /// <summary>
        /// 關閉數據庫
        /// </summary>
        public static void ConnectionClose() { ConnectionClose(SqlConn); }
        /// <summary>
        /// 關閉數據庫
        /// </summary>
        public static void ConnectionClose(SQLiteConnection conn)
        {
            try
            {
                try
                {
                    // Any exception from Dispose is ignored, so the finally block still clears the
                    // shared field.
                    conn.Dispose();
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                // The cached field is cleared only when the shared connection itself is closed, so
                // the next SqlConn access reopens it through InitializeDatabase.
                if (ReferenceEquals(conn, _SqlConn))
                    _SqlConn = null;
                conn = null;
            }
        }

        /// <summary>
        /// 恢復出廠設置
        /// </summary>
        public static void FactoryReset(Roles role)
        {
            // Relies on the numeric order of Roles: Seller and any higher value may reset.
            if (role >= Roles.Seller)
            {
                // The table stays dropped until InitializeDatabase runs again, which recreates it
                // empty.
                SQLiteHelper.DropTable(SqlConn, "StepTestResult");
                // VACUUM rebuilds the database file so that space freed by the dropped table is
                // released.
                SQLiteHelper.Execute(SqlConn, "VACUUM");//類似對碎片整理
            }
        }
    }
}
