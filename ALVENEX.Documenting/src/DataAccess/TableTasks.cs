/*
 * Stores DITask records in a SQLite table named Tasks. Each row keeps summary columns for listing
 * and searching, plus a protobuf copy of the whole task in binaryData. The static constructor asks
 * for the table before any member runs, and every write goes through GetInstrumentKeyValuePairs,
 * which turns a task into column/value pairs for TSQLiteHelper.Add or Update. Reads come in two
 * depths: LoadPage and LoadSearchPage build tasks from the summary columns only, while Load
 * deserializes the blob for one id. The two search methods build the same WHERE clause from a
 * TaskSearchCondition, and the delete methods only return SQL text for the caller to run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Text;
using ALVENEX.Documenting.Serialization.DITasks;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Tools;
using ALVENEX.Documenting.Types;
using ProtoBuf;
using System.Globalization;
using SelreFen.Data.SQLite;

namespace ALVENEX.Documenting.DataAccess
{
    /// <summary>
    /// Task类表相关的操作
    /// </summary>
    public class TableTasks
    {
        /// <summary>
        /// Table name used by every query, insert, update and delete in this class.
        /// </summary>
        private static readonly string tableName = "Tasks";
        /// <summary>
        /// Runs once, before the first use of any TableTasks member, so TSQLiteHelper.CreateTable
        /// is called before any read or write here.
        /// </summary>
        static TableTasks()
        {
            // ON CONFLICT ROLLBACK on the primary key means that inserting a second row with an
            // existing id rolls back the enclosing transaction instead of failing only that
            // statement. The DATETIME columns are filled with 'yyyy-MM-dd HH:mm:ss' text by the
            // writers below.
            string[] columns = new string[]
            {
                "id VARCHAR(36) PRIMARY KEY ON CONFLICT ROLLBACK NOT NULL UNIQUE",
                "createFlag INT(2)",
                "taskVersion INT(2)",
                "name CHAR(16)",
                "notes CHAR(36)",
                "createTime DATETIME",
                "updateTime DATETIME",
                "isExecuted BOOLEAN DEFAULT (0)",
                "uutNames CHAR(36)",
                "uutSNs CHAR(36)",
                "uutIds CHAR(75)",
                "category INT(2)",
                "binaryData BLOB"
            };
            TSQLiteHelper.CreateTable(tableName, columns);
        }

        /// <summary>
        /// Doubles each single quote so a search term stays inside the quoted LIKE literal it is
        /// spliced into. For example, a'b becomes a''b. Callers only pass strings that have already
        /// passed an IsNullOrEmpty check.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Counts every row and ignores all filters. GetTotalSearchCount falls back to this when
        /// SearchAll is set.
        /// </summary>
        public static int GetTotalCount()
        {
            string sql = string.Format("SELECT COUNT(*) FROM {0}", tableName);

            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(TSQLiteHelper.Connection, sql));
        }

        /// <summary>
        /// Builds the same WHERE clause as GetSearchPage, without ORDER BY or LIMIT, and counts the
        /// rows returned, so the total matches the pages GetSearchPage yields. If no filter is set,
        /// the query has no WHERE and counts the whole table.
        /// </summary>
        public static int GetTotalSearchCount(TaskSearchCondition searchCondition)
        {
            if (searchCondition.SearchAll)
            {
                return GetTotalCount();
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.InvariantCulture, "select id,createFlag,name from {0}", tableName);
            // Starts false and becomes true once " where " has been written, so each later filter
            // joins with " and " instead. For example, setting Name x and DeviceSN y gives "...
            // where name like '%x%' and uutSNs like '%y%'".
            bool isFirst = false;
            if (!string.IsNullOrEmpty(searchCondition.Name))
            {
                if (!isFirst)
                {
                    sb.Append(" where ");
                    isFirst = true;
                }
                else
                    sb.Append(" and ");

                // Substring match: the escaped term is wrapped in % on both sides.
                sb.Append("name like '%");
                sb.Append(EscapeSql(searchCondition.Name));
                sb.Append("%'");
            }

            if (!string.IsNullOrEmpty(searchCondition.DeviceName))
            {
                if (!isFirst)
                {
                    sb.Append(" where ");
                    isFirst = true;
                }
                else
                    sb.Append(" and ");

                sb.Append("uutNames like '%");
                sb.Append(EscapeSql(searchCondition.DeviceName));
                sb.Append("%'");
            }

            if (!string.IsNullOrEmpty(searchCondition.DeviceSN))
            {
                if (!isFirst)
                {
                    sb.Append(" where ");
                    isFirst = true;
                }
                else
                    sb.Append(" and ");

                sb.Append("uutSNs like '%");
                sb.Append(EscapeSql(searchCondition.DeviceSN));
                sb.Append("%'");
            }

            // Compares against '1' or '0' because the writers store isExecuted as 1 or 0.
            if (searchCondition.IsExecuted.HasValue)
            {
                if (!isFirst)
                {
                    sb.Append(" where ");
                    isFirst = true;
                }
                else
                    sb.Append(" and ");

                sb.Append("isExecuted = '");
                sb.Append(searchCondition.IsExecuted.Value ? "1" : "0");
                sb.Append("'");
            }

            // Only the date part of CreateStartTime is used, so any time of day it carries is
            // dropped from the bound.
            if (searchCondition.CreateStartTime.HasValue)
            {
                if (!isFirst)
                {
                    sb.Append(" where ");
                    isFirst = true;
                }
                else
                    sb.Append(" and ");

                sb.Append("createTime > '");
                sb.Append(searchCondition.CreateStartTime.Value.ToString("yyyy-MM-dd"));
                sb.Append("'");
            }

            // Adds 23 h 59 min (23*60+59 = 1439 minutes) to the end value. An end date at 00:00
            // becomes 23:59:00 of the same day, so tasks created earlier that day pass the < test.
            if (searchCondition.CreateEndTime.HasValue)
            {
                if (!isFirst)
                {
                    sb.Append(" where ");
                    isFirst = true;
                }
                else
                    sb.Append(" and ");

                sb.Append("createTime < '");
                sb.Append(searchCondition.CreateEndTime.Value.Add(TimeSpan.FromMinutes(23 * 60 + 59))
                                         .ToString("yyyy-MM-dd HH:mm:ss"));
                sb.Append("'");
            }

            // Same date-only start bound as for createTime, applied to updateTime.
            if (searchCondition.UpdateStartTime.HasValue)
            {
                if (!isFirst)
                {
                    sb.Append(" where ");
                    isFirst = true;
                }
                else
                    sb.Append(" and ");

                sb.Append("updateTime > '");
                sb.Append(searchCondition.UpdateStartTime.Value.ToString("yyyy-MM-dd"));
                sb.Append("'");
            }

            // Same 1439-minute widening as CreateEndTime, applied to updateTime.
            if (searchCondition.UpdateEndTime.HasValue)
            {
                if (!isFirst)
                {
                    sb.Append(" where ");
                    isFirst = true;
                }
                else
                    sb.Append(" and ");

                sb.Append("updateTime < '");
                sb.Append(searchCondition.UpdateEndTime.Value.Add(TimeSpan.FromMinutes(23 * 60 + 59))
                                         .ToString("yyyy-MM-dd HH:mm:ss"));
                sb.Append("'");
            }

            // Fetches the matching rows only to count them; Tables[0] holds the single result set.
            DataSet ds = SQLiteHelper.ExecuteDataSet(TSQLiteHelper.Connection, sb.ToString(), null);
            return ds.Tables[0].Rows.Count;
        }

        /// <summary>
        /// 表格中是否已经存储了有相应ID的记录(条件)
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool IsGuidExit(Guid id)
        {
            // id is the primary key, so the count is 0 or 1, and the method returns true only when
            // the row exists. The Guid is rendered with the same ToString form used when the row
            // was inserted.
            string sql = string.Format("SELECT COUNT(*) FROM {0} WHERE id = '{1}'", tableName, id.ToString());
            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(TSQLiteHelper.Connection, sql)) == 1;
        }

        /// <summary>
        /// 读取指定ID的Task
        /// </summary>
        /// <returns></returns>
        public static DITask Load(Guid id)
        {
            // Stays null when no row has this id or when the blob cannot be deserialized.
            DITask newTask = null;

            using (SQLiteCommand command = new SQLiteCommand
                (string.Format("SELECT isExecuted,updateTime,binaryData FROM {0} where id = '{1}'", tableName, id.ToString()), TSQLiteHelper.Connection))
            {
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // Reads columns by index, so the SELECT above must keep the order
                        // isExecuted, updateTime, binaryData.
                        bool isExecuted = reader.GetBoolean(0);
                        DateTime updateTime = reader.GetDateTime(1);
                        Stream stream = TSQLiteHelper.GetStream(reader, 2);
                        Type type = typeof(DITask);
                        if (type != null)
                        {
                            try
                            {
                                // Rebuilds the full task from the protobuf blob. Any exception
                                // here is swallowed, and the method then returns null.
                                newTask = Serializer.Deserialize(type, stream) as DITask;
                                if (newTask != null)
                                {
                                    // The column values override the blob for these two fields.
                                    // UpdateExecuteInfo changes isExecuted and updateTime without
                                    // rewriting binaryData, so the blob can hold older values.
                                    newTask.IsExecuted = isExecuted;
                                    newTask.UpdateTime = updateTime;
                                }
                            }
                            catch (Exception) { }
                        }
                        stream.Close();
                        stream.Dispose();
                    }
                }

            }
            return newTask;
        }

        /// <summary>
        /// Load page of tasks records
        /// </summary>
        /// <param name="offsetIndex">position of start from</param>
        /// <param name="count">target count of records</param>
        /// <returns></returns>
        public static List<DITask> LoadPage(int offsetIndex, int count)
        {
            // Requests only the summary columns, not binaryData, so these tasks are built from
            // those columns alone; use Load for the full serialized content.
            DataSet taskInfos = TSQLiteHelper.GetPage(tableName, "id,createFlag,name,notes,createTime,updateTime,isExecuted,uutNames,uutSNs,uutIds,category", offsetIndex, count);
            List<DITask> tasks = new List<DITask>(taskInfos.Tables[0].Rows.Count);
            foreach (DataRow row in taskInfos.Tables[0].Rows)
            {
                // The id text is parsed back into a Guid; it was written with Guid.ToString.
                Guid id = new Guid(Convert.ToString(row["id"]));
                ushort createFlag = Convert.ToUInt16(row["createFlag"]);
                string name = Convert.ToString(row["name"]);
                string notes = Convert.ToString(row["notes"]);
                DateTime createTime = Convert.ToDateTime(row["createTime"]);
                DateTime updateTime = Convert.ToDateTime(row["updateTime"]);
                bool isExecuted = Convert.ToBoolean(row["isExecuted"]);
                string uutNames = Convert.ToString(row["uutNames"]);
                string uutSNs = Convert.ToString(row["uutSNs"]);
                string uutIds = Convert.ToString(row["uutIds"]);
                // category is stored as the enum's integer value by GetInstrumentKeyValuePairs and
                // cast back here.
                InstrumentCategory category = (InstrumentCategory)Convert.ToUInt16(row["category"]);

                DITask task = new DITask(id, createFlag, name, notes, createTime, updateTime,
                    isExecuted, uutNames, uutSNs, uutIds, category);
                tasks.Add(task);
            }

            return tasks;
        }

        /// <summary>
        /// Load page of search tasks records
        /// </summary>
        /// <param name="offsetIndex">position of start from</param>
        /// <param name="count">target count of records</param>
        /// <param name="searchCondition"></param>
        /// <returns></returns>
        public static List<DITask> LoadSearchPage(int offsetIndex, int count, TaskSearchCondition searchCondition)
        {
            // Uses the same row mapping as LoadPage, but the rows come from GetSearchPage, so they
            // follow the search filters, newest-first order and limit.
            DataSet taskInfos = GetSearchPage(searchCondition, offsetIndex, count);
            List<DITask> tasks = new List<DITask>(taskInfos.Tables[0].Rows.Count);
            foreach (DataRow row in taskInfos.Tables[0].Rows)
            {
                Guid id = new Guid(Convert.ToString(row["id"]));
                ushort createFlag = Convert.ToUInt16(row["createFlag"]);
                string name = Convert.ToString(row["name"]);
                string notes = Convert.ToString(row["notes"]);
                DateTime createTime = Convert.ToDateTime(row["createTime"]);
                DateTime updateTime = Convert.ToDateTime(row["updateTime"]);
                bool isExecuted = Convert.ToBoolean(row["isExecuted"]);
                string uutNames = Convert.ToString(row["uutNames"]);
                string uutSNs = Convert.ToString(row["uutSNs"]);
                string uutIds = Convert.ToString(row["uutIds"]);
                InstrumentCategory category = (InstrumentCategory)Convert.ToUInt16(row["category"]);

                DITask task = new DITask(id, createFlag, name, notes, createTime, updateTime,
                    isExecuted, uutNames, uutSNs, uutIds, category);
                tasks.Add(task);
            }

            return tasks;
        }

        /// <summary>
        /// 依照一个给定的Task对象生成一个component-value键值对表
        /// </summary>
        /// <param name="diTask"></param>
        /// <param name="isUpdate">生成的键值对中不同之处在于：更新会少几行组分</param>
        /// <returns></returns>
        private static Dictionary<string, object> GetInstrumentKeyValuePairs(DITask diTask, bool isUpdate)
        {
            // The keys must match the column names declared in the static constructor, because
            // TSQLiteHelper receives them as column names.
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            // id, createTime, createFlag and taskVersion are written only on insert, so Update
            // leaves a task's identity and creation data as first stored.
            if (!isUpdate)
            {
                dictionary.Add("id", diTask.Id.ToString());
                // Times use 'yyyy-MM-dd HH:mm:ss', the same text form that the search filters and
                // UpdateExecuteInfo use.
                dictionary.Add("createTime", diTask.CreateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                dictionary.Add("createFlag", (int)diTask.CreationFlag);
                dictionary.Add("taskVersion", diTask.TaskRevision);
            }

            dictionary.Add("name", diTask.Name);
            dictionary.Add("notes", diTask.Notes);
            dictionary.Add("updateTime", diTask.UpdateTime.ToString("yyyy-MM-dd HH:mm:ss"));
            dictionary.Add("isExecuted", diTask.IsExecuted ? 1 : 0);
            dictionary.Add("uutNames", diTask.UutNames);
            dictionary.Add("uutSNs", diTask.UutSNs);
            dictionary.Add("uutIds", diTask.UutIDs);
            dictionary.Add("category", (int)diTask.Category);

            // The whole task is serialized with protobuf into binaryData so Load can rebuild it
            // later. Update rewrites this blob as well.
            MemoryStream ms = new MemoryStream();
            Serializer.Serialize(ms, diTask);
            dictionary.Add("binaryData", ms.ToArray());
            ms.Close();
            ms.Dispose();
            return dictionary;
        }

        /// <summary>
        /// 增加一条Task记录
        /// </summary>
        /// <param name="diTask">DITask对象，用于产生相应的键值对并插入到表格中</param>
        public static void Add(DITask diTask)
        {
            TSQLiteHelper.Add(tableName, GetInstrumentKeyValuePairs(diTask, false));
        }

        /// <summary>
        /// Inserts the same row as Add(DITask), but passes the caller's SQLiteCommand through to
        /// TSQLiteHelper.Add.
        /// </summary>
        public static void Add(SQLiteCommand cmd,DITask diTask)
        {
            TSQLiteHelper.Add(cmd, tableName,GetInstrumentKeyValuePairs(diTask,false));
        }

        /// <summary>
        /// 更新Task记录
        /// </summary>
        /// <param name="diTask"></param>
        public static void Update(DITask diTask)
        {
            // Matches the row by id only; every other column and the blob are replaced from the
            // task.
            Dictionary<string, object> whereDic = new Dictionary<string, object>();
            whereDic.Add("id", diTask.Id.ToString());
            TSQLiteHelper.Update(tableName, GetInstrumentKeyValuePairs(diTask, true), whereDic);
        }

        public static int UpdateBinaryData(DITask diTask)
        {
            MemoryStream ms = new MemoryStream();
            Serializer.Serialize(ms, diTask);
            SQLiteCommand command = new SQLiteCommand(TSQLiteHelper.Connection);
            command.CommandText = string.Format("Update {0} set binaryData = (@binaryData) where id = '{1}' ", tableName, diTask.Id.ToString());

            command.Parameters.Add("@binaryData", DbType.Binary).Value = ms.ToArray();
            ms.Close();
            ms.Dispose();
            return command.ExecuteNonQuery();
        }
        /// <summary>
        /// 更新Task执行信息
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="isExecuted"></param>
        /// <param name="updateTime"></param>
        /// <returns></returns>
        public static int UpdateExecuteInfo(Guid taskId, bool isExecuted, DateTime updateTime)
        {
            // Changes only isExecuted (as 1 or 0) and updateTime and leaves binaryData as it was,
            // which is why Load overlays these two columns onto the deserialized task. Returns the
            // number of rows changed, 0 if no row has the id.
            SQLiteCommand command = new SQLiteCommand(TSQLiteHelper.Connection);
            command.CommandText = string.Format
                ("Update {0} set isExecuted = '{2}', updateTime = '{3}' where id= '{1}' ", tableName, taskId.ToString(),
                isExecuted ? 1 : 0, updateTime.ToString("yyyy-MM-dd HH:mm:ss"));
            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Create the sql to delete a task record.
        /// </summary>
        /// <param name="taskId">The id of task.</param>
        /// <returns></returns>
        public static string DeleteCommandText(Guid taskId)
        {
            // Only builds the statement; the caller runs it. Formatting the Guid yields the same
            // text form stored in id.
            return string.Format("Delete from {0} where id = '{1}'", tableName, taskId);
        }

        /// <summary>
        /// Create the sql to delete the task records.
        /// </summary>
        /// <param name="ids">The ids of task.</param>
        /// <returns></returns>
        public static string DeleteCommandTexts(string[] ids)
        {
            // Leaves building the multi-id statement to SQLiteHelper; like the other delete
            // helpers, it only returns text.
            return SQLiteHelper.GetDeleteCommandText(tableName, "id", ids);
        }

        /// <summary>
        /// Create the sql to delete all task records.
        /// </summary>
        /// <returns></returns>
        public static string DeleteAllCommandText()
        {
            return SQLiteHelper.GetDeleteAllCommandText(tableName);
        }

        /// <summary>
        /// Builds the filter exactly like GetTotalSearchCount and then adds paging. When SearchAll
        /// is set, it hands off to TSQLiteHelper.GetPage with the same column list. LoadSearchPage
        /// reads these columns by name, so the list must keep them all.
        /// </summary>
        public static DataSet GetSearchPage(TaskSearchCondition searchCondition, int offset, int count)
        {
            if (searchCondition.SearchAll)
            {
                return TSQLiteHelper.GetPage(tableName, "id,createFlag,name,notes,createTime,updateTime,isExecuted,uutNames,uutSNs,uutIds,category", offset, count);
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.InvariantCulture, "select id,createFlag,name,notes,createTime,updateTime,isExecuted,uutNames,uutSNs,uutIds,category from {0}", tableName);
            bool isFirst = false;
            if (!string.IsNullOrEmpty(searchCondition.Name))
            {
                if (!isFirst)
                {
                    sb.Append(" where ");
                    isFirst = true;
                }
                else
                    sb.Append(" and ");

                sb.Append("name like '%");
                sb.Append(EscapeSql(searchCondition.Name));
                sb.Append("%'");
            }

            if (!string.IsNullOrEmpty(searchCondition.DeviceName))
            {
                if (!isFirst)
                {
                    sb.Append(" where ");
                    isFirst = true;
                }
                else
                    sb.Append(" and ");

                sb.Append("uutNames like '%");
                sb.Append(EscapeSql(searchCondition.DeviceName));
                sb.Append("%'");
            }

            if (!string.IsNullOrEmpty(searchCondition.DeviceSN))
            {
                if (!isFirst)
                {
                    sb.Append(" where ");
                    isFirst = true;
                }
                else
                    sb.Append(" and ");

                sb.Append("uutSNs like '%");
                sb.Append(EscapeSql(searchCondition.DeviceSN));
                sb.Append("%'");
            }

            if (searchCondition.IsExecuted.HasValue)
            {
                if (!isFirst)
                {
                    sb.Append(" where ");
                    isFirst = true;
                }
                else
                    sb.Append(" and ");

                sb.Append("isExecuted = '");
                sb.Append(searchCondition.IsExecuted.Value ? "1" : "0");
                sb.Append("'");
            }

            if (searchCondition.CreateStartTime.HasValue)
            {
                if (!isFirst)
                {
                    sb.Append(" where ");
                    isFirst = true;
                }
                else
                    sb.Append(" and ");

                sb.Append("createTime > '");
                sb.Append(searchCondition.CreateStartTime.Value.ToString("yyyy-MM-dd"));
                sb.Append("'");
            }

            if (searchCondition.CreateEndTime.HasValue)
            {
                if (!isFirst)
                {
                    sb.Append(" where ");
                    isFirst = true;
                }
                else
                    sb.Append(" and ");

                sb.Append("createTime < '");
                sb.Append(searchCondition.CreateEndTime.Value.Add(TimeSpan.FromMinutes(23 * 60 + 59))
                                         .ToString("yyyy-MM-dd HH:mm:ss"));
                sb.Append("'");
            }

            if (searchCondition.UpdateStartTime.HasValue)
            {
                if (!isFirst)
                {
                    sb.Append(" where ");
                    isFirst = true;
                }
                else
                    sb.Append(" and ");

                sb.Append("updateTime > '");
                sb.Append(searchCondition.UpdateStartTime.Value.ToString("yyyy-MM-dd"));
                sb.Append("'");
            }

            if (searchCondition.UpdateEndTime.HasValue)
            {
                if (!isFirst)
                {
                    sb.Append(" where ");
                    isFirst = true;
                }
                else
                    sb.Append(" and ");

                sb.Append("updateTime < '");
                sb.Append(searchCondition.UpdateEndTime.Value.Add(TimeSpan.FromMinutes(23 * 60 + 59))
                                         .ToString("yyyy-MM-dd HH:mm:ss"));
                sb.Append("'");
            }

            // Orders by rowid descending, so the most recently inserted rows come first. With
            // count 10 and offset 20, the query returns the 21st to 30th rows in that order.
            sb.Append(string.Format(" order by rowid desc limit {0} offset {1}", count, offset));
            DataSet ds = SQLiteHelper.ExecuteDataSet(TSQLiteHelper.Connection, sb.ToString(), null);
            return ds;
        }

        /// <summary>
        /// Factory reset Tasks.
        /// </summary>
        public static void FactoryReset()
        {
            // Clears the table through TSQLiteHelper.FactoryReset, then calls Vacuum after the
            // reset so the rebuild happens once the rows are gone.
            TSQLiteHelper.FactoryReset(tableName);
            TSQLiteHelper.Vacuum();
        }
    }
}
