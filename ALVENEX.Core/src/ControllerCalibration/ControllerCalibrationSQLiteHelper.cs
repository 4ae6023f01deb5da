/*
 * Keeps one process-wide SQLite connection to a calibration database and wraps common table
 * operations around it. The static constructor creates the folder and an empty database file when
 * they are missing, then opens the connection before any member is used. Every helper below
 * therefore runs against whatever connection the field holds at call time. ConnectionClose nulls
 * that field, UpdateNewConnection switches it to another existing file, and ReStartBaseConnection
 * returns it to the default file; calls made between a close and a reopen find no connection.
 * Reads return DataSets filled through adapters, and the batch runners wrap several statements in
 * one transaction.
 */
namespace ALVENEX.Core.ControllerCalibration
{
    using System;
    using System.Data;
    using System.Data.SQLite;
    using System.Globalization;
    using System.IO;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using ALVENEX.Core;
    using SelreFen.Data.SQLite;

    public class ControllerCalibrationSQLiteHelper
    {
        /// <summary>
        /// 数据文件路径
        /// </summary>
        public static readonly string dataFilePath = 
            string.Format("{0}\\ControllerCalibration\\Calibration.db", FilePath.Profiles);

        /// <summary>
        /// 数据库连接
        /// </summary>
        private static SQLiteConnection connection = null;

        /// <summary>
        /// Exposes the shared field itself; it is null after ConnectionClose until
        /// UpdateNewConnection or ReStartBaseConnection opens a new one, so callers that build
        /// commands from it depend on that order.
        /// </summary>
        public static SQLiteConnection Connection
        {
            get { return connection; }
        }

        /// <summary>
        /// Any exception from Close or Dispose is swallowed, and the finally block clears the field
        /// in every case, so the method can be called repeatedly and on an already closed
        /// connection.
        /// </summary>
        public static void ConnectionClose()
        {
            try
            {
                if (connection != null)
                {
                    connection.Close();
                    connection.Dispose();
                }
            }
            catch
            {
            }
            finally
            {
                connection = null;
            }
        }


        /// <summary>
        /// 更新并打开新的连接
        /// </summary>
        public static bool UpdateNewConnection(string filePath)
        {
            // A null, empty or nonexistent path returns false before the current connection is
            // touched, so the old connection stays open on those inputs.
            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }
            else if (!File.Exists(filePath))
            {
                return false;
            }

            // From here the old connection is released first; a file that exists but cannot be
            // opened makes Open throw with the old connection already gone.
            ConnectionClose();

            connection = new SQLiteConnection();
            // FailIfMissing=false would let the provider create a missing file, but the existence
            // check above means only existing files reach this line.
            connection.ConnectionString = "Data Source=" + filePath + "; Pooling=true; FailIfMissing=false";
            connection.Open();
            return true;
        }

        /// <summary>
        /// Same reopen steps as UpdateNewConnection, but always against dataFilePath and without an
        /// existence check, so FailIfMissing=false lets the provider create the file again if it
        /// was removed.
        /// </summary>
        public static void ReStartBaseConnection()
        {
            ConnectionClose();
            connection = new SQLiteConnection();
            connection.ConnectionString = "Data Source=" + dataFilePath + "; Pooling=true; FailIfMissing=false";
            connection.Open();
        }

        /// <summary>
        /// Runs once before the first access to any static member; an exception here surfaces as a
        /// TypeInitializationException on every later use of the class.
        /// </summary>
        static ControllerCalibrationSQLiteHelper()
        {
            if (!File.Exists(dataFilePath))
            {
                string path = Path.GetDirectoryName(dataFilePath);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                SQLiteConnection.CreateFile(dataFilePath);
            }
            connection = new SQLiteConnection();
            connection.ConnectionString = "Data Source=" + dataFilePath + "; Pooling=true; FailIfMissing=false";
            connection.Open();
        }

        /// <summary>
        /// 创建表
        /// </summary>
        public static void CreateTable(string tableName, string[] columns)
        {
            SQLiteHelper.CreateTable(connection, tableName, columns);
        }

        /// <summary>
        /// 获取记录数
        /// </summary>
        public static int GetCount(string tableName, string columnName, string value)
        {
            // Table and column names are spliced into the SQL text while the value travels as the
            // @value parameter; the filter is added only when both are non-empty, so ("t", "name",
            // "a") runs "SELECT count(*) FROM t where name = @value" and ("t", null, "a") counts
            // every row.
            StringBuilder command = new StringBuilder("SELECT count(*) FROM ");
            command.Append(tableName);
            bool hasCondition = !string.IsNullOrEmpty(columnName) && !string.IsNullOrEmpty(value);
            if (hasCondition)
                command.AppendFormat(CultureInfo.InvariantCulture, " where {0} = @value", columnName);
            using (SQLiteCommand cmd = new SQLiteCommand(command.ToString(), Connection))
            {
                // The parameter is bound exactly when the where clause was added, which is why the
                // same hasCondition flag drives both steps.
                if (hasCondition)
                    cmd.Parameters.AddWithValue("@value", value);
                // count(*) comes back as a 64-bit integer; Convert.ToInt32 narrows it and throws
                // OverflowException above Int32.MaxValue.
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// 为指定表格创建索引
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="columns">列名</param>
        public static void CreateIndexs(string tableName, string[] columns)
        {
            List<string> commandText = new List<string>();
            foreach (string column in columns)
            {
                // Placeholder {0} is the column and {1} the table, so columns {"name"} on table
                // "cal" give "Create Index if not exists idx_name_cal on cal(name)"; "if not
                // exists" makes repeat calls harmless for indexes already present.
                string text = string.Format("Create Index if not exists idx_{0}_{1} on {1}({0})", column, tableName);
                commandText.Add(text);
            }
            // All index statements run in one transaction, so a failure on any column rolls back
            // the indexes created earlier in the same call.
            ExcuteCommand(commandText);
        }

        /// <summary>
        /// 选择数据
        /// </summary>
        public static DataSet Get(string tableName, string columnName, string value, bool isAsc)
        {
            // rowid is selected explicitly ahead of all columns because SELECT * does not include
            // it, so the first column of the result is the row id.
            StringBuilder command = new StringBuilder("SELECT rowid,* FROM ");
            command.Append(tableName);
            // Only value decides whether the filter is added; a null or empty value returns the
            // whole table regardless of columnName.
            if (!string.IsNullOrEmpty(value))
                command.AppendFormat(CultureInfo.InvariantCulture, " where {0} = @value", columnName);
            // Rows come back in insertion order by rowid, ascending unless isAsc is false.
            command.Append(" order by rowid");
            if (!isAsc)
                command.Append(" DESC");
            DataSet ds = new DataSet();
            using (SQLiteCommand cmd = new SQLiteCommand(command.ToString(), connection))
            {
                if (!string.IsNullOrEmpty(value))
                    cmd.Parameters.AddWithValue("@value", value);
                using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd))
                {
                    adapter.Fill(ds);
                }
            }
            return ds;
        }

        /// <summary>
        /// 选择数据
        /// </summary>
        public static DataSet Get(string tableName, string columnName, string value)
        {
            // Ascending order is the default for this overload.
            return Get(tableName, columnName, value, true);
        }

        /// <summary>
        /// 选择一页数据
        /// </summary>
        public static DataSet GetPage(string tableName, int offset, int count)
        {
            // This overload returns one page of the whole row, newest first.
            StringBuilder command = new StringBuilder("SELECT * FROM ");
            command.Append(tableName);
            command.Append(" order by rowid desc");
            // Offset counts rows from the newest, so offset 20 with count 10 returns the 21st to
            // 30th newest rows; both numbers are formatted invariantly into the text rather than
            // bound as parameters, and SQLite reads a negative count as no limit.
            command.AppendFormat(CultureInfo.InvariantCulture, " limit {0} offset {1}", count, offset);
            DataSet ds = SQLiteHelper.ExecuteDataSet(connection, command.ToString());
            return ds;
        }

        /// <summary>
        /// Same paging as the overload above, but columns is spliced verbatim as the select list,
        /// for example "id,name"; unlike Get, rowid is not part of the result unless it is listed.
        /// </summary>
        public static DataSet GetPage(string tableName, string columns, int offset, int count)
        {
            StringBuilder command = new StringBuilder();
            command.AppendFormat(CultureInfo.InvariantCulture,
                "SELECT {0} FROM {1} order by rowid desc limit {2} offset {3}",
                columns, tableName, count, offset);
            DataSet ds = SQLiteHelper.ExecuteDataSet(connection, command.ToString());
            return ds;
        }

        /// <summary>
        /// 增加数据
        /// </summary>
        public static void Add(string tableName, Dictionary<string, object> dic)
        {
            StringBuilder command = new StringBuilder("SELECT * FROM ");
            command.Append(tableName);
            command.AppendFormat(CultureInfo.InvariantCulture, " where {0} = @name", "name");
            command.Append(" order by rowid");
            DataSet ds = new DataSet();
            using (SQLiteCommand cmd = new SQLiteCommand(command.ToString(), connection))
            {
                // dic must contain a "name" key; without it the indexer throws
                // KeyNotFoundException before any row is inserted.
                cmd.Parameters.AddWithValue("@name", Convert.ToString(dic["name"], CultureInfo.InvariantCulture));
                using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd))
                {
                    adapter.Fill(ds);
                }
            }
            SQLiteHelper.Insert(connection, tableName, dic);
        }

        /// <summary>
        /// 增加数据
        /// </summary>
        public static void Add(SQLiteCommand cmd, string tableName, Dictionary<string, object> dic)
        {
            SQLiteHelper.Insert(cmd, tableName, dic);
        }

        /// <summary>
        /// 更新数据
        /// </summary>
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
            // Builds a temporary command on the shared connection and disposes it after the
            // update, for callers that do not manage their own command.
            using (SQLiteCommand cmd = new SQLiteCommand(Connection))
            {
                SQLiteHelper.Update(cmd, tableName, dicData, dicCond);
            }
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        public static int Delete(string tableName, string column, List<string> obj)
        {
            // The list is copied to an array for the helper, and its int result is passed through
            // unchanged.
            return SQLiteHelper.Delete(connection, tableName, column, obj.ToArray());
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        public static int Delete(string tableName, string column, string value)
        {
            // Single-value form wraps the value in a one-element array and uses the same helper as
            // the list overload.
            return SQLiteHelper.Delete(connection, tableName, column, new string[] { value });
        }

        /// <summary>
        /// 运行指定语句
        /// </summary>
        public static int ExcuteCommand(List<string> commandText)
        {
            // All statements share one transaction and one command whose text is swapped per
            // statement; any exception rolls back every statement in the batch and returns 0.
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                SQLiteCommand command = new SQLiteCommand(connection);
                command.Transaction = transaction;
                try
                {
                    int count = 0;
                    for (int i = 0; i < commandText.Count; i++)
                    {
                        string text = commandText[i];
                        // Blank or whitespace-only entries are skipped; a null entry throws inside
                        // the try and so rolls back the batch.
                        if (text.Trim().Length == 0) continue;
                        command.CommandText = text;
                        count += command.ExecuteNonQuery();
                    }
                    // The sum of affected rows is returned, so two UPDATEs touching 3 and 2 rows
                    // give 5; a return of 0 comes both from a rolled-back batch and from
                    // statements that changed no rows.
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

        public static int ExcuteCommand(SQLiteCommand[] commands)
        {
            using (SQLiteTransaction transaction= connection.BeginTransaction())
            {
                int count = 0;
                foreach (SQLiteCommand command in commands)
                {
                    command.Transaction = transaction;
                    // Execution sits outside the try, so an exception from a command leaves the
                    // method uncaught; only a failing Commit is turned into a rollback and a
                    // return of 0.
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
            byte[] outByte = new byte[1024];//reader每次传1kB到outByte  
            long retval;
            long startIndex = 0;
            MemoryStream retStream = new MemoryStream();
            // GetBytes returns how many bytes it copied from startIndex, and 0 ends the loop; a
            // 2500-byte value is read as 1024, 1024 and 452 bytes, then 0.
            while ((retval = reader.GetBytes(columnIndx, startIndex, outByte, 0, outByte.Length)) > 0)
            {
                retStream.Write(outByte, 0, (int)retval);
                startIndex += retval;
            }
            // Rewinds so the caller reads from the first byte; the caller owns the returned
            // stream.
            retStream.Position = 0;
            return retStream;
        }

        /// <summary>
        /// 初始化数据表，即恢复出厂设置
        /// </summary>
        public static void FactoryReset(string tableName)
        {
            // Dropping the table removes its rows and schema, so CreateTable must run again before
            // the table is used.
            SQLiteHelper.DropTable(connection, tableName);
        }

        public static void Vacuum()
        {
            // VACUUM rebuilds the database file to reclaim free pages, and SQLite refuses it while
            // a transaction is open on the connection.
            SQLiteHelper.Execute(connection, "VACUUM");
        }
    }
}
