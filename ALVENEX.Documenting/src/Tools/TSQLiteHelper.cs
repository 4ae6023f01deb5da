/*
 * Keeps one SQLite connection to the task database under the profiles folder; the static
 * constructor opens it once, and every query and write goes through it. Read methods build SELECT
 * text, bind a single @value parameter when a filter value exists, and fill a DataSet. Writes and
 * schema changes mostly pass the shared connection to SQLiteHelper. The batch methods run several
 * statements in one transaction, so they commit together or roll back together.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Text;
using SelreFen.Data.SQLite;
using ALVENEX.Core;


namespace ALVENEX.Documenting.Tools
{
    /// <summary>
    /// SQLite帮助类
    /// </summary>
    public class TSQLiteHelper
    {
        /// <summary>
        /// Fixed at type initialization as the task\TaskData.db file inside FilePath.Profiles.
        /// </summary>
        private static readonly string dataFilePath;
        private static SQLiteConnection connection;
        public static SQLiteConnection Connection
        {
            get { return connection; }
        }

        /// <summary>
        /// Runs once before the class is first used. It creates the missing folder and file, then
        /// opens the connection, which stays open afterwards. If any step throws, the type
        /// initializer fails and every later use of the class throws TypeInitializationException.
        /// </summary>
        static TSQLiteHelper()
        {
            dataFilePath =string.Format(@"{0}\task\TaskData.db", FilePath.Profiles);
            connection = null;

            if (!File.Exists(dataFilePath))
            {
                string folder = Path.GetDirectoryName(dataFilePath);
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                SQLiteConnection.CreateFile(dataFilePath);
            }

            connection = new SQLiteConnection();
            // Pooling is enabled. FailIfMissing=false lets the provider create the file if it
            // disappears after the existence check above.
            connection.ConnectionString = "Data Source=" + dataFilePath + @"; Pooling=true; FailIfMissing=false";
            connection.Open();
        }

        public static void CreateTable(string tableName, string[] columns)
        {
            SQLiteHelper.CreateTable(connection, tableName, columns);
        }

        public static int GetCount(string tableName, string columnName, string value)
        {
            using (SQLiteCommand command = new SQLiteCommand(Connection))
            {
                StringBuilder sb = new StringBuilder("SELECT count(*) FROM ");
                sb.Append(tableName);
                // The filter is added only when both column and value are non-empty; otherwise all
                // rows are counted. The column name is placed into the text, and only the value is
                // bound.
                if (!string.IsNullOrEmpty(columnName) && !string.IsNullOrEmpty(value))
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, " where {0} = @value", columnName);
                    command.Parameters.AddWithValue("@value", value);
                }
                command.CommandText = sb.ToString();
                // count(*) comes back from ExecuteScalar as a 64-bit number and is converted to
                // int here.
                return System.Convert.ToInt32(command.ExecuteScalar());
            }
        }

        public static void CreateIndexs(string tableName, string[] columns)
        {
            List<string> cmds = new List<string>();
            string[] array = columns;
            for (int i = 0; i < array.Length; i++)
            {
                string col = array[i];
                // For example, column Code on table Task gives Create Index if not exists idx_Code
                // on Task(Code). Because of "if not exists", repeated calls skip indexes that
                // already exist. The batch runs in one transaction, so one failure rolls back
                // every index and returns 0.
                string cmd = string.Format("Create Index if not exists idx_{0} on {1}({0})", col, tableName);
                cmds.Add(cmd);
            }
            ExcuteCommand(cmds);
        }

        /// <summary>
        /// 查询返回排序后的结果 根据isAsc = True 升序 false = 倒序
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columnName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static DataSet Get(string tableName, string columnName, string value, bool isAsc)
        {
            StringBuilder sb = new StringBuilder("SELECT * FROM ");
            sb.Append(tableName);
            // An empty or null value drops the WHERE clause and returns the whole table. isAsc
            // only switches the rowid order between ascending and descending.
            if (!string.IsNullOrEmpty(value))
                sb.AppendFormat(CultureInfo.InvariantCulture, " where {0} = @value", columnName);
            sb.Append(" order by rowid");
            if (!isAsc) sb.Append(" DESC");
            DataSet ds = ExecuteDataSet(sb.ToString(), string.IsNullOrEmpty(value) ? null : value);
            return ds;
        }

        /// <summary>
        /// 按创建时间倒序 查询数据库
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columns"></param>
        /// <param name="conditionStr"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static DataSet Get(string tableName, string columns, string conditionStr, string value)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} WHERE {2} = @value order by rowid desc", columns, tableName, conditionStr);
            // A null value is bound as an empty string, so the WHERE clause always applies.
            DataSet ds = ExecuteDataSet(sb.ToString(), value ?? string.Empty);
            return ds;
        }

        public static DataSet Get(string tableName, string columnName, string value)
        {
            return Get(tableName, columnName, value, true);
        }

        public static DataSet GetPage(string tableName, string columns, string conditionStr, string conditionValue, int offset, int count)
        {
            StringBuilder sb = new StringBuilder();
            // Rows come newest rowid first. For example, offset 20 with count 10 returns the 21st
            // to 30th rows counted from the highest rowid.
            sb.AppendFormat(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} WHERE {2} = @value order by rowid desc limit {3} offset {4}", columns, tableName, conditionStr, count, offset);
            DataSet ds = ExecuteDataSet(sb.ToString(), conditionValue ?? string.Empty);
            return ds;
        }

        public static DataSet GetPage(string tableName, string columns, int offset, int count)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} order by rowid desc limit {2} offset {3}", columns, tableName, count, offset);
            // Has no filter, so it goes straight to SQLiteHelper with the shared connection and no
            // parameter value.
            DataSet ds = SQLiteHelper.ExecuteDataSet(connection, sb.ToString(), null);
            return ds;
        }

        private static DataSet ExecuteDataSet(string commandText, string value)
        {
            using (SQLiteCommand command = new SQLiteCommand(commandText, connection))
            {
                // @value is bound only when a value is passed. The text must contain @value
                // exactly when value is non-null.
                if (value != null)
                    command.Parameters.AddWithValue("@value", value);
                DataSet ds = new DataSet();
                using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(command))
                {
                    adapter.Fill(ds);
                }
                return ds;
            }
        }

        public static void Add(string tableName, Dictionary<string, object> dic)
        {
            SQLiteHelper.Insert(connection, tableName, dic);
        }

        public static void Add(SQLiteCommand cmd, string tableName, Dictionary<string, object> dic)
        {
            SQLiteHelper.Insert(cmd, tableName, dic);
        }

        public static void Update(SQLiteCommand cmd, string tableName, Dictionary<string, object> dic, Dictionary<string, object> dicCond)
        {
            SQLiteHelper.Update(cmd, tableName, dic, dicCond);
        }

        public static void Update(SQLiteCommand cmd, string tableName, Dictionary<string, object> dic, string colCond, object varCond)
        {
            SQLiteHelper.Update(cmd, tableName, dic, colCond, varCond);
        }

        public static void Update(string tableName, Dictionary<string, object> dicData, Dictionary<string, object> dicCond)
        {
            using (SQLiteCommand dbCmd = new SQLiteCommand(Connection))
            {
                SQLiteHelper.Update(dbCmd, tableName, dicData, dicCond);
            }
        }

        public static int Delete(string tableName, string column, List<string> obj)
        {
            // obj must not be null, since it is converted to an array for the delete.
            return SQLiteHelper.Delete(connection, tableName, column, obj.ToArray());
        }

        public static int Delete(string tableName, string column, string value)
        {
            return SQLiteHelper.Delete(connection, tableName, column, new string[] { value });
        }

        /// <summary>
        /// 使用事务执行多条sql脚本
        /// </summary>
        /// <param name="commandText"></param>
        /// <returns></returns>
        public static int ExcuteCommand(List<string> commandText)
        {
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                SQLiteCommand command = new SQLiteCommand(connection);
                command.Transaction = transaction;
                try
                {
                    int rows = 0;
                    for (int i = 0; i < commandText.Count; i++)
                    {
                        string strSql = commandText[i];
                        // Empty or whitespace-only statements are skipped, so they neither run nor
                        // add to the row count.
                        if (strSql.Trim().Length > 0)
                        {
                            command.CommandText = strSql;
                            rows += command.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                    return rows;
                }
                catch
                {
                    // Any failing statement rolls back the whole batch and returns 0. A 0 can
                    // therefore mean failure or that no rows changed.
                    transaction.Rollback();
                    return 0;
                }
            }
        }

        /// <summary>
        /// 使用事务执行多条sql脚本
        /// </summary>
        /// <param name="commands"></param>
        /// <returns></returns>
        public static int ExcuteCommand(SQLiteCommand[] commands)
        {
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                int count = 0;
                foreach (SQLiteCommand command in commands)
                {
                    // Each command is bound to the shared transaction before it runs. The commit
                    // happens only after every command has executed.
                    command.Transaction = transaction;
                    count += command.ExecuteNonQuery();
                }
                try
                {
                    transaction.Commit();
                    return count;
                }
                catch
                {
                    transaction.Rollback();
                    return 0;
                }
            }
        }

        public static Stream GetStream(SQLiteDataReader reader, int columnIndx)
        {
            int chunk = 2048;
            byte[] buffer = new byte[chunk];
            long readData;
            long posData = 0;
            MemoryStream se = new MemoryStream();
            // Copies the blob column in 2048-byte chunks until GetBytes returns 0, moving the read
            // offset forward each time. For example, a 5000-byte blob reads 2048, 2048, then 904
            // bytes.
            while ((readData = reader.GetBytes(columnIndx, posData, buffer, 0, buffer.Length)) > 0)
            {
                se.Write(buffer, 0, (int)readData);
                posData += readData;
            }
            // The stream is rewound so the caller reads from the start; the caller owns it and
            // must dispose it.
            se.Position = 0;
            return se;
        }

        /// <summary>
        /// 还原出厂设置
        /// </summary>
        public static void FactoryReset(string tableName)
        {
            // Drops the whole table, removing its rows and definition, rather than just clearing
            // rows.
            SQLiteHelper.DropTable(connection, tableName);
        }

        /// <summary>
        /// 重新整理数据库
        /// </summary>
        public static void Vacuum()
        {
            // VACUUM rebuilds the database file to reclaim free pages, and SQLite refuses it while
            // a transaction is open on the connection.
            SQLiteHelper.Execute(connection, "VACUUM");
        }
    }
}
