/*
 * Stores calibration records in two SQLite tables on the connection supplied by
 * ControllerCalibrationSQLiteHelper. The main table serves header lists, paging, detail reads and
 * deletes, while the second table is used only by the "other" methods at the end. Each row holds
 * searchable header columns (name, date, operator, note, type) next to a protobuf blob of the
 * whole CalibrationDataInfo. GetCalDataInfoKeyValuePairs builds both parts for inserts and
 * updates, so they change together unless UpdateBinaryData rewrites the blob alone. The static
 * constructor creates both tables before any member runs, and BackupCopy and ReplaceCopy copy the
 * whole database file out and back.
 */
using System;
using System.IO;
using System.Data;
using System.Collections.Generic;

using SelreFen.IO.Log;
using SelreFen.Data.SQLite;

namespace ALVENEX.Core.ControllerCalibration
{
    /// <summary>
    /// 温度校准点数据的管理类
    /// </summary>
    public class TempCalibrationDataMgr
    {
        /// <summary>
        /// 存储卡备份文件夹路径
        /// </summary>
        public const string SDCARD_DIR_PATH = @"\Storage_Card";
        /// <summary>
        /// U盘备份文件夹路径
        /// </summary>
        public const string UDISK_DIR_PATH = @"\Hard Disk";
        /// <summary>
        /// 存储卡备份文件目录
        /// </summary>
        public const string SDCARD_CALDIR_PATH = @"\Storage_Card\TempCalBackcup";
        /// <summary>
        /// U盘备份文件目录
        /// </summary>
        public const string UDISK_CALDIR_PATH = @"\Hard Disk\TempCalBackcup";
        /// <summary>
        /// 备份文件的后缀名
        /// </summary>
        public const string BACK_EXTENSION_NAME = "tempCalibrationBack";

        /// <summary>
        /// 表名
        /// </summary>
        private static readonly string tableName = "TableTempCalibration";
        /// <summary>
        /// 其它校准点数据的保存表
        /// </summary>
        private static readonly string otherTableName = "TableOtherCalibration";

        /// <summary>
        /// 静态构造函数，
        /// </summary>
        static TempCalibrationDataMgr()
        {
            //校准数据表
            string[] colDefs ={
                                  "id VARCHAR(34) PRIMARY KEY ON CONFLICT ROLLBACK NOT NULL UNIQUE",
                                  "name CHAR(16)",
                                  "calibrateDate DATETIME",
                                  "operator CHAR(16)",
                                  "note CHAR(16)",
                                  "dataType BYTE",
                                  "binaryData BLOB" 
                              };
            // Both tables get the same column definitions. The id primary key uses ON CONFLICT
            // ROLLBACK, so in SQLite inserting a duplicate id fails and rolls back the whole
            // current transaction, not just that statement. Indexes cover the name, calibrateDate
            // and operator columns.
            ControllerCalibrationSQLiteHelper.CreateTable(tableName, colDefs);
            ControllerCalibrationSQLiteHelper.CreateIndexs(tableName, new string[] { "name",
                                                                  "calibrateDate", "operator" });

            // The second table is created with an identical schema, so GetCalDataInfoKeyValuePairs
            // can feed either table.
            ControllerCalibrationSQLiteHelper.CreateTable(otherTableName, colDefs);
            ControllerCalibrationSQLiteHelper.CreateIndexs(otherTableName, new string[] { "name",
                                                                  "calibrateDate", "operator" });
        }


        /// <summary>
        /// 获取详细数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static CalibrationDataInfo GetCalDataInfo(Guid id)
        {
            // Stays null when no row has this id or when the blob cannot be deserialized, because
            // the catch below discards the exception. Callers must read null as "not found or
            // unreadable".
            CalibrationDataInfo calDataInfo = null;
            using (System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(
                string.Format(@"SELECT binaryData FROM {0} where id = '{1}'"
                , tableName, id.ToString()
                ), ControllerCalibrationSQLiteHelper.Connection))
            {
                using (System.Data.SQLite.SQLiteDataReader dataReader = command.ExecuteReader())
                {
                    // Only the first row is read; id is the primary key, so there is no second
                    // match.
                    if (dataReader.Read())
                    {
                        //0表示读取第1个。
                        Stream stream = ControllerCalibrationSQLiteHelper.GetStream(dataReader, 0);
                        try
                        {
                            calDataInfo = ProtoBuf.Serializer.Deserialize(typeof(CalibrationDataInfo), stream) as CalibrationDataInfo;
                        }
                        catch (Exception)
                        {
                        }

                        // The stream is closed here whether or not deserialization succeeded,
                        // because the catch above swallows the error instead of leaving the
                        // method.
                        stream.Close();
                        stream.Dispose();
                    }
                }
            }
            return calDataInfo;
        }

        #region 数据头信息相关操作
        /// <summary>
        /// 获取所有校准数据的头信息
        /// </summary>
        /// <returns></returns>
        public static List<CalibrationHeader> GetCalibrationDataHeaders()
        {
            //读取
            DataSet ds = ControllerCalibrationSQLiteHelper.Get(tableName, "id", string.Empty);
            // Builds one header per row without reading binaryData. Rowid comes from the result's
            // rowid column. DataType is parsed from the stored byte text, so "2" becomes
            // (DataType)2.
            List<CalibrationHeader> headers = new List<CalibrationHeader>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                CalibrationHeader header = new CalibrationHeader();
                header.Id = new Guid(dr["id"].ToString());
                header.Name = dr["name"].ToString();
                // Convert.ToDateTime accepts either a DateTime value or the "yyyy-MM-dd HH:mm:ss"
                // text written by GetCalDataInfoKeyValuePairs.
                header.CalibrateDate = Convert.ToDateTime(dr["calibrateDate"]);
                header.Note = dr["note"].ToString();
                header.Operator = dr["operator"].ToString();
                header.Rowid = Convert.ToInt64(dr["rowid"].ToString());
                header.DataType = (DataType)byte.Parse(dr["dataType"].ToString());
                headers.Add(header);
            }
            return headers;
        }

        /// <summary>
        /// 按编号查找校准数据的头信息。
        /// </summary>
        /// <param name="id">校准数据编号</param>
        /// <returns></returns>
        public static List<CalibrationHeader> GetCalibrationDataHeader(Guid id)
        {
            // Same column mapping as GetCalibrationDataHeaders, but the id text is passed to the
            // helper as the filter value. When nothing matches, an empty list is returned rather
            // than null.
            DataSet ds = ControllerCalibrationSQLiteHelper.Get(tableName, "id", id.ToString());
            List<CalibrationHeader> headers = new List<CalibrationHeader>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                CalibrationHeader header = new CalibrationHeader();
                header.Id = new Guid(dr["id"].ToString());
                header.Name = dr["name"].ToString();
                header.CalibrateDate = Convert.ToDateTime(dr["calibrateDate"]);
                header.Note = dr["note"].ToString();
                header.Operator = dr["operator"].ToString();
                header.Rowid = Convert.ToInt64(dr["rowid"].ToString());
                header.DataType = (DataType)byte.Parse(dr["dataType"].ToString());
                headers.Add(header);
            }
            return headers;
        }

        /// <summary>
        /// 分页加载校准数据的头信息。
        /// </summary>
        /// <param name="offsetIndex">开始读取的偏移量。</param>
        /// <param name="count">加载的记录数。</param>
        /// <returns></returns>
        public static List<CalibrationHeader> LoadCalibrationDataInfoHeaders(int offsetIndex, int count)
        {
            // Pages through the main table by offset and count. For example, offsetIndex 20 and
            // count 10 asks for the third page of ten. The list capacity is set to the number of
            // rows actually returned, which may be smaller on the last page.
            DataSet ds = ControllerCalibrationSQLiteHelper.GetPage(tableName,
                "id, name, note, operator , calibrateDate,dataType", offsetIndex, count);
            List<CalibrationHeader> calibrationDataInfoHeaders = new List<CalibrationHeader>(ds.Tables[0].Rows.Count);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                CalibrationHeader header = new CalibrationHeader();
                header.Id = new Guid(Convert.ToString(dr["id"]));
                // Convert.ToString maps a NULL column (DBNull) to an empty string, so missing
                // name, note or operator values come back as "" rather than null.
                header.Name = Convert.ToString(dr["name"]);
                header.Note = Convert.ToString(dr["note"]);
                header.Operator = Convert.ToString(dr["operator"]);
                header.CalibrateDate = Convert.ToDateTime(dr["calibrateDate"]);
                header.Rowid = Convert.ToInt64(dr["rowid"].ToString());
                header.DataType = (DataType)byte.Parse(dr["dataType"].ToString());
                calibrationDataInfoHeaders.Add(header);
            }

            return calibrationDataInfoHeaders;
        }
        /// <summary>
        /// 查找所有的名称
        /// </summary>
        /// <returns></returns>
        public static List<string> GetNames()
        {
            // Reads every header row only to collect names, in the helper's row order. Duplicate
            // names are kept, and an empty table yields an empty list.
            DataSet ds = ControllerCalibrationSQLiteHelper.Get(tableName, "id", string.Empty);
            List<string> names = new List<string>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string name = dr["name"].ToString();
                names.Add(name);
            }
            return names;
        }
        #endregion 数据头信息相关操作

        #region 增，删，改
        /// <summary>
        /// 添加一条新的纪录
        /// </summary>
        /// <param name="calDataInfo">校准实体。</param>
        /// <returns></returns>
        public static void AddCalDataInfo(CalibrationDataInfo calDataInfo)
        {
            // Inserts the id, all header columns and the protobuf blob as one row. A duplicate id
            // triggers the table's ON CONFLICT ROLLBACK.
            ControllerCalibrationSQLiteHelper.Add(tableName, GetCalDataInfoKeyValuePairs(calDataInfo, false));
        }
        /// <summary>
        /// 批量添加
        /// </summary>
        /// <param name="calDataInfos"></param>
        public static void AddCalDataInfos(CalibrationDataInfo[] calDataInfos)
        {
            // A null array is ignored. An empty array still opens and commits an empty
            // transaction.
            if (calDataInfos != null)
            {
                // Begins one transaction on the shared connection and commits once after the loop.
                // If an insert throws, Commit is skipped and disposing the transaction rolls it
                // back.
                using (System.Data.SQLite.SQLiteTransaction trans = ControllerCalibrationSQLiteHelper.Connection.BeginTransaction())
                {
                    System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(ControllerCalibrationSQLiteHelper.Connection);
                    foreach (CalibrationDataInfo calDataInfo in calDataInfos)
                    {
                        AddCalDataInfo(calDataInfo);
                    }
                    trans.Commit();
                    cmd.Dispose();
                }
            }
        }
        /// <summary>
        /// Inserts through a caller-supplied command instead of the helper's own, using the same
        /// column values as AddCalDataInfo.
        /// </summary>
        private static void Add(System.Data.SQLite.SQLiteCommand cmd, CalibrationDataInfo calDataInfo)
        {
            ControllerCalibrationSQLiteHelper.Add(cmd, tableName, GetCalDataInfoKeyValuePairs(calDataInfo, false));
        }
        /// <summary>
        /// 升级校准点的基本信息。
        /// </summary>
        /// <param name="calDataInfo">新的校准实体。</param>
        public static void UpdateCalDataInfo(CalibrationDataInfo calDataInfo)
        {
            // The id goes only into the WHERE dictionary. Passing isUpdate true leaves it out of
            // the SET values, so the key itself is never rewritten while all header columns and
            // the blob are replaced together.
            Dictionary<string, object> columnObjValues = new Dictionary<string, object>();
            columnObjValues.Add("id", calDataInfo.Id.ToString());
            ControllerCalibrationSQLiteHelper.Update(tableName, GetCalDataInfoKeyValuePairs(calDataInfo, true), columnObjValues);
        }

        /// <summary>
        /// Shared by inserts and updates on both tables. With isUpdate false the id column is
        /// included; with true it is left for the caller's WHERE clause.
        /// </summary>
        private static Dictionary<string, object> GetCalDataInfoKeyValuePairs(CalibrationDataInfo calDataInfo, bool isUpdate)
        {
            Dictionary<string, object> columnObjValues = new Dictionary<string, object>();
            if (!isUpdate)
            {
                columnObjValues.Add("id", calDataInfo.Id.ToString());
            }

            columnObjValues.Add("name", calDataInfo.Name);
            // Dates are stored as 24-hour text with second precision, so milliseconds are dropped:
            // a time of 14:05:30.750 is saved as 14:05:30.
            columnObjValues.Add("calibrateDate", calDataInfo.CalibrateDate.ToString("yyyy-MM-dd HH:mm:ss"));
            columnObjValues.Add("note", calDataInfo.Note);
            columnObjValues.Add("operator", calDataInfo.Operator);
            columnObjValues.Add("dataType", (byte)calDataInfo.DataType);

            MemoryStream memoryStream = new MemoryStream();
            // The whole entity, header fields included, is serialized into binaryData. The blob
            // therefore duplicates the header columns, and GetCalDataInfo can rebuild the entity
            // from the blob alone.
            ProtoBuf.Serializer.Serialize<CalibrationDataInfo>(memoryStream, calDataInfo);
            columnObjValues.Add("binaryData", memoryStream.ToArray());
            memoryStream.Close();
            memoryStream.Dispose();

            return columnObjValues;
        }

        /// <summary>
        /// 更新校准点数据的详细信息。
        /// </summary>
        /// <param name="calDataInfo"></param>
        /// <returns></returns>
        public static int UpdateBinaryData(CalibrationDataInfo calDataInfo)
        {
            // Rewrites only the blob. The name, date, operator, note and dataType columns keep
            // their old values even if the entity's fields now differ.
            MemoryStream memoryStream = new MemoryStream();
            ProtoBuf.Serializer.Serialize<CalibrationDataInfo>(memoryStream, calDataInfo);

            System.Data.SQLite.SQLiteCommand updateCommand = new System.Data.SQLite.SQLiteCommand(ControllerCalibrationSQLiteHelper.Connection);
            updateCommand.CommandText = string.Format("Update {0} set binaryData = (@binaryData) where id = '{1}' "
                , tableName, calDataInfo.Id.ToString());
            // The serialized bytes go in as a binary parameter. ToArray copies them, so the memory
            // stream can be closed before the command executes.
            updateCommand.Parameters.Add("@binaryData", DbType.Binary).Value = memoryStream.ToArray();

            memoryStream.Close();
            memoryStream.Dispose();
            // Returns the affected row count: 0 when no row has the id, 1 when it is found.
            return updateCommand.ExecuteNonQuery();
        }
        /// <summary>
        /// 按编号删除。
        /// </summary>
        /// <param name="id"></param>
        public static void DeleteCalDataInfo(Guid id)
        {
            // Sends a single DELETE through the helper's command list. Deleting an absent id
            // affects no rows and is not treated as an error.
            List<string> sqlCommands = new List<string>();
            sqlCommands.Add(DeleteCommandText(id));
            int rowsAffected = ControllerCalibrationSQLiteHelper.ExcuteCommand(sqlCommands);
        }
        /// <summary>
        /// 按指定的校准点实体删除。
        /// </summary>
        /// <param name="calDataInfo"></param>
        public static void DeleteCalDataInfo(CalibrationDataInfo calDataInfo)
        {
            List<string> sqlCommands = new List<string>();
            sqlCommands.Add(DeleteCommandText(calDataInfo.Id));
            int rowsAffected = ControllerCalibrationSQLiteHelper.ExcuteCommand(sqlCommands);
        }
        /// <summary>
        /// 批量删除指定编号的数据。
        /// </summary>
        /// <param name="ids">需要删除的实体的编号。</param>
        public static int DeleteCalDataInfos(string[] ids)
        {
            // Builds one DELETE covering all given ids through SQLiteHelper and returns the
            // helper's affected-row count.
            List<string> sqlCommands = new List<string>();
            sqlCommands.Add(DeleteCommandTexts(ids));
            int rowsAffected = ControllerCalibrationSQLiteHelper.ExcuteCommand(sqlCommands);
            return rowsAffected;
        }
        /// <summary>
        /// 删除所有的实体。
        /// </summary>
        public static void DeleteAll()
        {
            // Removes every row from the main table only. Unlike FactoryReset, no vacuum follows,
            // so the database file is not compacted.
            List<string> sqlCommands = new List<string>();
            sqlCommands.Add(DeleteAllCommandText());
            int rowsAffected = ControllerCalibrationSQLiteHelper.ExcuteCommand(sqlCommands);
        }

        private static string DeleteCommandText(Guid calDataInfoId)
        {
            return string.Format("Delete from {0} where id = '{1}'", tableName, calDataInfoId);
        }

        private static string DeleteCommandTexts(string[] ids)
        {
            return SQLiteHelper.GetDeleteCommandText(tableName, "id", ids);
        }

        private static string DeleteAllCommandText()
        {
            return SQLiteHelper.GetDeleteAllCommandText(tableName);
        }

        /// <summary>
        /// 删除指定校准点起始编号之后的所有校准点。
        /// </summary>
        /// <param name="startIndex">校准点的在数据库中的起始编号。</param>
        /// <returns></returns>
        public static int DeleteIneffectiveDataInfos(long startIndex)
        {
            // Loads every header and keeps those whose rowid is strictly greater than startIndex.
            // With startIndex 5 and rows at rowid 4, 5, 6 and 7, only the rows at 6 and 7 are
            // deleted.
            List<CalibrationHeader> headers = TempCalibrationDataMgr.GetCalibrationDataHeaders();
            // 找出无效的校准点。
            List<string> deleteIds = new List<string>();
            for (int i = 0; i < headers.Count; i++)
            {
                if (headers[i].Rowid > startIndex)
                {
                    deleteIds.Add(headers[i].Id.ToString());
                }
            }
            return TempCalibrationDataMgr.DeleteCalDataInfos(deleteIds.ToArray());
        }
        #endregion 增，删，改

        /// <summary>
        /// 数据库工厂复位，删除所有数据，
        /// </summary>
        public static void FactoryReset()
        {
            // Resets the main table through the helper, then VACUUM rebuilds the SQLite file so
            // the space of the removed rows is released.
            ControllerCalibrationSQLiteHelper.FactoryReset(tableName);
            ControllerCalibrationSQLiteHelper.Vacuum();
        }

        /// <summary>
        /// 获取校准点的数量。
        /// </summary>
        /// <returns></returns>
        public static int GetTotalCount()
        {
            string selectCount = string.Format("SELECT COUNT(*) FROM {0}", tableName);
            // SQLite returns COUNT(*) as a 64-bit integer, which Convert.ToInt32 narrows to int.
            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(ControllerCalibrationSQLiteHelper.Connection, selectCount));
        }
        #region 备份文件的处理


        /// <summary>
        /// 备份，把备份文件拷贝到文件管理器指定优盘或SD卡目录下。
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public static bool BackupCopy(string filepath)
        {
            // Creates the backup folder under the SD-card and USB-disk roots only when those roots
            // exist. This runs before the file check below, so folders may be created even when
            // the copy is refused.
            if (System.IO.Directory.Exists(TempCalibrationDataMgr.SDCARD_DIR_PATH))
            {
                if (!System.IO.Directory.Exists(TempCalibrationDataMgr.SDCARD_CALDIR_PATH))
                    System.IO.Directory.CreateDirectory(TempCalibrationDataMgr.SDCARD_CALDIR_PATH);
            }
            if (System.IO.Directory.Exists(TempCalibrationDataMgr.UDISK_DIR_PATH))
            {
                if (!System.IO.Directory.Exists(TempCalibrationDataMgr.UDISK_CALDIR_PATH))
                    System.IO.Directory.CreateDirectory(TempCalibrationDataMgr.UDISK_CALDIR_PATH);
            }

            // An existing file at filepath is never overwritten; the method returns false instead.
            // Any exception during the copy also yields false.
            if (System.IO.File.Exists(filepath)) return false; //文件已存在。

            try
            {
                System.IO.File.Copy(ControllerCalibrationSQLiteHelper.dataFilePath, filepath);
                return true;
            }
            catch
            {
                return false;
            }
            finally { }
        }

        /// <summary>
        /// 还原，使用指定文件替换校准点数据库文件。
        /// </summary>
        /// <param name="targetFilepath"></param>
        /// <returns></returns>
        public static bool ReplaceCopy(string targetFilepath)
        {
            // Overwrites the live database file with the given file. False means either the source
            // is missing or the copy threw.
            if (!System.IO.File.Exists(targetFilepath)) return false; //文件不存在。

            try
            {
                System.IO.File.Copy(targetFilepath, ControllerCalibrationSQLiteHelper.dataFilePath, true);
                return true;
            }
            catch
            {
                return false;
            }
            finally { }
        }

        #endregion 备份文件的处理

        #region  其它校准点数据的保存和读取
        /// <summary>
        /// 获取其它校准点的数量。
        /// </summary>
        /// <returns></returns>
        static int GetOtherTableCount()
        {
            // Same count query as GetTotalCount, run against the second table.
            string selectCount = string.Format("SELECT COUNT(*) FROM {0}", otherTableName);
            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(ControllerCalibrationSQLiteHelper.Connection, selectCount));
        }
        /// <summary>
        /// 按编号获取详细的其它校准点数据。
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static CalibrationDataInfo GetOtherCalDataInfo(Guid id)
        {
            // Same lookup as GetCalDataInfo, but against the second table. Null again means no row
            // or an unreadable blob.
            CalibrationDataInfo calDataInfo = null;
            using (System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(
                string.Format(@"SELECT binaryData FROM {0} where id = '{1}'"
                , otherTableName, id.ToString()
                ), ControllerCalibrationSQLiteHelper.Connection))
            {
                using (System.Data.SQLite.SQLiteDataReader dataReader = command.ExecuteReader())
                {
                    if (dataReader.Read())
                    {
                        //0表示读取第1个。
                        Stream stream = ControllerCalibrationSQLiteHelper.GetStream(dataReader, 0);
                        try
                        {
                            calDataInfo = ProtoBuf.Serializer.Deserialize(typeof(CalibrationDataInfo), stream) as CalibrationDataInfo;
                        }
                        catch (Exception)
                        {
                        }

                        stream.Close();
                        stream.Dispose();
                    }
                }
            }
            return calDataInfo;
        }

        /// <summary>
        /// 添加一条新的纪录
        /// </summary>
        /// <param name="calDataInfo">校准实体。</param>
        /// <returns></returns>
        private static void AddOtherCalDataInfo(CalibrationDataInfo calDataInfo)
        {
            ControllerCalibrationSQLiteHelper.Add(otherTableName, GetCalDataInfoKeyValuePairs(calDataInfo, false));
        }

        /// <summary>
        /// 升级其它类型的校准数据。
        /// </summary>
        /// <param name="calDataInfo"></param>
        /// <param name="id"></param>
        public static void UpdateOtherCalDataInfo(CalibrationDataInfo calDataInfo, Guid id)
        {
            // The given id is written into the caller's entity before use, so the object keeps
            // that id after the call.
            calDataInfo.Id = id;

            // Acts as an upsert. A null read, which covers both a missing row and a blob that
            // fails to deserialize, leads to an insert; otherwise every column except id is
            // replaced.
            if (TempCalibrationDataMgr.GetOtherCalDataInfo(id) == null)
            {
                TempCalibrationDataMgr.AddOtherCalDataInfo(calDataInfo);
            }
            else
            {
                Dictionary<string, object> columnObjValues = new Dictionary<string, object>();
                columnObjValues.Add("id", calDataInfo.Id.ToString());
                ControllerCalibrationSQLiteHelper.Update(otherTableName, GetCalDataInfoKeyValuePairs(calDataInfo, true), columnObjValues);
            }
        }
        #endregion  其它校准点数据的保存和读取
    } //====class end ====
}
