/*
 * Stores instruments in an SQLite table, keeping searchable header columns (id, name, sn,
 * category, flags, times) beside a protobuf-serialized copy of the whole object in binaryData,
 * plus its runtime class name. The static constructor asks TSQLiteHelper to create the table
 * before any member runs, and all queries go through TSQLiteHelper.Connection. Writes build a
 * column-to-value dictionary in GetInstrumentKeyValuePairs. Reads either rebuild a full
 * DIInstrument from the blob in Load, or map header columns into DIInstrumentHeader rows for
 * paging and search. The delete methods only return SQL text and leave running it to the caller.
 */
namespace ALVENEX.Documenting.DataAccess
{
	using System;
	using System.Data;
	using System.Globalization;
	using System.IO;
	using System.Text;

	using System.Collections.Generic;
	using System.Data.SQLite;

	using ProtoBuf;

	using ALVENEX.Documenting.Serialization.DIInstruments;
	using ALVENEX.Documenting.Tools;
	using ALVENEX.Documenting.Instruments;
	using ALVENEX.Documenting.Types;

	using SelreFen.Data.SQLite;

	public class TableInstruments
	{
		/// <summary>
		/// Shared by every statement in this class; the schema in the static constructor is created
		/// under this name.
		/// </summary>
		private static readonly string tableName = "Instruments";

		/// <summary>
		/// Runs once, before the first use of any static member, so the table exists before any
		/// query below is issued.
		/// </summary>
		static TableInstruments()
		{
			//create Table if not exits
			string[] columns =
			{
				"id VARCHAR(36) PRIMARY KEY ON CONFLICT ROLLBACK NOT NULL UNIQUE"
				, "createFlag INT(2)"
				, "name CHAR(16)"
				, "sn CHAR(16)"
				, "category INT(2)"
				, "isExecuted BOOLEAN DEFAULT (0)"
				, "createTime DATETIME"
				, "updateTime DATETIME"
				, "className VARCHAR(36)"
				, "binaryData BLOB"
			};

			// id holds the Guid as 36-character text; in SQLite, ON CONFLICT ROLLBACK makes
			// inserting an existing id roll back the surrounding transaction, not only the
			// statement.
			TSQLiteHelper.CreateTable(tableName, columns);
		}

		/// <summary>
		/// 获取数据库中记录的记录总数
		/// </summary>
		/// <returns></returns>
		public static int GetTotalCount()
		{
			string sqlCommand = string.Format("SELECT COUNT(*) FROM {0}", tableName);
			// SQLite returns COUNT(*) as a 64-bit integer, so Convert.ToInt32 narrows it.
			return Convert.ToInt32(SQLiteHelper.ExecuteScalar(TSQLiteHelper.Connection, sqlCommand));
		}

        /// <summary>
        /// 获取满足搜索条件的记录总数
        /// </summary>
        /// <param name="searchCondition"></param>
        /// <returns></returns>
        public static int GetTotalSearchCount(InstrumentSearchCondition searchCondition)
        {
            // With SearchAll set, every other filter is ignored and the plain table count is
            // returned.
            if (searchCondition.SearchAll)
            {
                return GetTotalCount();
            }
            // Builds the same WHERE clause as GetSearchPage but without ORDER BY or LIMIT, then
            // counts the fetched rows on the client; filters changed in one method must be changed
            // in the other, or page counts will not match the pages.
            StringBuilder sqlCommand = new StringBuilder();
            SQLiteCommand cmd = new SQLiteCommand(TSQLiteHelper.Connection);
            sqlCommand.AppendFormat(CultureInfo.InvariantCulture, "select id, name from {0}", tableName);
            // isDone records whether WHERE has been written: the first active filter emits WHERE
            // and each later one emits AND. With no filter set, every row is returned.
            Boolean isDone = false;
            if (!string.IsNullOrEmpty(searchCondition.Name))
            {
                if (!isDone)
                {
                    sqlCommand.Append(" where ");
                    isDone = true;
                }
                else
                    sqlCommand.Append(" and ");
                sqlCommand.Append("name = @name");
                // Name and Sn are bound as parameters and use exact equality, not pattern
                // matching.
                cmd.Parameters.AddWithValue("@name", searchCondition.Name);
            }
            if (!string.IsNullOrEmpty(searchCondition.Sn))
            {
                if (!isDone)
                {
                    sqlCommand.Append(" where ");
                    isDone = true;
                }
                else
                    sqlCommand.Append(" and ");
                sqlCommand.Append("sn = @sn");
                cmd.Parameters.AddWithValue("@sn", searchCondition.Sn);
            }
            if (searchCondition.Category.HasValue)
            {
                if (!isDone)
                {
                    sqlCommand.Append(" where ");
                    isDone = true;
                }
                else
                    sqlCommand.Append(" and ");
                sqlCommand.Append("category = '");
                sqlCommand.Append(searchCondition.Category.ToString());
                sqlCommand.Append("'");
            }
            if (searchCondition.IsExecuted.HasValue)
            {
                if (!isDone)
                {
                    sqlCommand.Append(" where ");
                    isDone = true;
                }
                else
                    sqlCommand.Append(" and ");
                sqlCommand.Append("isExecuted = '");
                // Compared against the same 1/0 values written by GetInstrumentKeyValuePairs and
                // UpdateExecuteInfo.
                sqlCommand.Append(searchCondition.IsExecuted.Value ? "1" : "0");
                sqlCommand.Append("'");
            }
            if (searchCondition.CreateStartTime.HasValue)
            {
                if (!isDone)
                {
                    sqlCommand.Append(" where ");
                    isDone = true;
                }
                else
                    sqlCommand.Append(" and ");
                sqlCommand.Append("createTime > '");
                // createTime is stored as 'yyyy-MM-dd HH:mm:ss' text, and a bare 'yyyy-MM-dd'
                // string sorts before every time of that same day, so the start day itself is
                // included.
                sqlCommand.Append(searchCondition.CreateStartTime.Value.ToString("yyyy-MM-dd"));
                sqlCommand.Append("'");
            }
            if (searchCondition.CreateEndTime.HasValue)
            {
                if (!isDone)
                {
                    sqlCommand.Append(" where ");
                    isDone = true;
                }
                else
                    sqlCommand.Append(" and ");
                sqlCommand.Append("createTime < '");
                // Adding 1439 minutes moves a midnight end value to 23:59:00 of the same day, so
                // records of the end day up to that time match.
                sqlCommand.Append(searchCondition.CreateEndTime.Value.Add(TimeSpan.FromMinutes(1439)).ToString("yyyy-MM-dd HH:mm:ss"));
                sqlCommand.Append("'");
            }
            cmd.CommandText = sqlCommand.ToString();
            DataSet ds = new DataSet();
            using (var adapter = new SQLiteDataAdapter(cmd))
                adapter.Fill(ds);
            // Rows are fetched only to be counted; the result is the number of matching rows.
            return ds.Tables[0].Rows.Count;
        }

       

		/// <summary>
		/// 根据给定的标志号判断数据库中是否存在相应记录
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static bool IsGuidExit(Guid id)
		{
			// Guid.ToString gives the lowercase hyphenated form, the same one Add writes into id.
			string sqlCommand = string.Format("SELECT COUNT(*) FROM {0} WHERE id = '{1}'", tableName, id.ToString());
			int count = Convert.ToInt32(SQLiteHelper.ExecuteScalar(TSQLiteHelper.Connection, sqlCommand));
			// Because id is the primary key, the count can only be 0 or 1.
			return count == 1;
		}

		/// <summary>
		/// Load Instrument by id
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static DIInstrument Load(Guid id)
		{
			// Stays null when no row matches, when the class name does not resolve to a type, or
			// when deserialization throws.
			var result = default(DIInstrument);

			var sql = string.Format("SELECT className, binaryData FROM {0} where id = '{1}'", tableName, id.ToString());
			using (var cmd = new SQLiteCommand(sql, TSQLiteHelper.Connection))
			using (var dr = cmd.ExecuteReader())
			{
				if (dr.Read())
				{
					var typeName = dr.GetString(0);
					var stream = TSQLiteHelper.GetStream(dr, 1);
					// className holds only the short type name, so it is prefixed with the
					// serialization namespace. Without an assembly name, Type.GetType searches the
					// calling assembly and mscorlib; the two false arguments mean no exception and
					// a case-sensitive match.
					var t = Type.GetType("ALVENEX.Documenting.Serialization.DIInstruments." + typeName, false, false);
					if (t != null)
					{
						// Any exception is swallowed. If deserialization succeeds but the
						// TableErrors lookup throws, result keeps the deserialized object with its
						// original error data.
						try
						{
							// The protobuf blob carries no type of its own, hence the resolved
							// type. For remotely created instruments whose segment error strings
							// are null, the error data is replaced from TableErrors when that
							// table holds its id.
							result = Serializer.Deserialize(t, stream) as DIInstrument;
							//远程功能信息加载
							if(result.CreationFlag==CreationFlag.Remote && result.ErrorDataInfo.SegmentErrorStrs == null)
								if(TableErrors.IsContainID(result.ErrorDataInfo.Id))
									result.ErrorDataInfo=TableErrors.Load(result.ErrorDataInfo.Id);
						}
						catch (Exception) { 
						}
					}
					// Runs whether or not deserialization succeeded, since the catch absorbs
					// failures.
					stream.Close();
					stream.Dispose();
				}
			}

			return result;
		}

		/// <summary>
		/// 加载直接读取字段
		/// </summary>
		/// <param name="offsetIndex"></param>
		/// <param name="count"></param>
		/// <returns></returns>
		public static List<DIInstrumentHeader> LoadPage(int offsetIndex, int count)
		{
			// Reads only header columns and leaves the blob untouched; paging is delegated to
			// TSQLiteHelper.GetPage.
			DataSet ds = TSQLiteHelper.GetPage(tableName, "id, createFlag, name, sn,category, createTime, updateTime,isExecuted", offsetIndex, count);
			List<DIInstrumentHeader> records = new List<DIInstrumentHeader>(ds.Tables[0].Rows.Count);
			foreach (DataRow dataRow in ds.Tables[0].Rows)
			{
				DIInstrumentHeader record = new DIInstrumentHeader();
				// id text parses back to a Guid; a malformed value throws FormatException.
				record.Id = new Guid(Convert.ToString(dataRow["id"]));
				// createFlag and category were written as integers and are cast back to their
				// enums through UInt16.
				record.CreationFlag = (CreationFlag)Convert.ToUInt16(dataRow["createFlag"]);
				record.Name = Convert.ToString(dataRow["name"]);
				record.SN = Convert.ToString(dataRow["sn"]);
				record.Category = (InstrumentCategory)Convert.ToUInt16(dataRow["category"]);
				// Convert.ToBoolean accepts the stored value as either a 0/1 number or a boolean.
				record.IsExecuted = Convert.ToBoolean(dataRow["isExecuted"]);
				// A NULL time column arrives as DBNull, and Convert.ToDateTime throws on it.
				record.CreateTime = Convert.ToDateTime(dataRow["createTime"]);
				record.UpdateTime = Convert.ToDateTime(dataRow["updateTime"]);
				records.Add(record);
			}
			return records;
		}

        /// <summary>
        /// 加载直接读取字段
        /// </summary>
        /// <param name="offsetIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static List<DIInstrumentHeader> LoadSearchPage(int offsetIndex, int count, InstrumentSearchCondition searchCondition)
        {
            // The row mapping matches LoadPage. Here the offset and count come first, while
            // GetSearchPage takes the condition first.
            DataSet ds = GetSearchPage(searchCondition, offsetIndex, count);
            List<DIInstrumentHeader> records = new List<DIInstrumentHeader>(ds.Tables[0].Rows.Count);
            foreach (DataRow dataRow in ds.Tables[0].Rows)
            {
                DIInstrumentHeader record = new DIInstrumentHeader();
                record.Id = new Guid(Convert.ToString(dataRow["id"]));
                record.CreationFlag = (CreationFlag)Convert.ToUInt16(dataRow["createFlag"]);
                record.Name = Convert.ToString(dataRow["name"]);
                record.SN = Convert.ToString(dataRow["sn"]);
                record.Category = (InstrumentCategory)Convert.ToUInt16(dataRow["category"]);
                record.IsExecuted = Convert.ToBoolean(dataRow["isExecuted"]);
                record.CreateTime = Convert.ToDateTime(dataRow["createTime"]);
                record.UpdateTime = Convert.ToDateTime(dataRow["updateTime"]);
                records.Add(record);
            }
            return records;
        }

		/// <summary>
		/// Insert the instrument
		/// </summary>
		/// <param name="instrument"></param>
		public static void Add(DIInstrument instrument)
		{
			// isUpdate false sends the full column set, including id and className.
			TSQLiteHelper.Add(tableName, GetInstrumentKeyValuePairs(instrument, false));
		}

		/// <summary>
		/// Same insert, but run through a command supplied by the caller rather than one built
		/// here.
		/// </summary>
		public static void Add(SQLiteCommand cmd, DIInstrument instrument)
		{
			TSQLiteHelper.Add(cmd, tableName, GetInstrumentKeyValuePairs(instrument, false));
		}

		/// <summary>
		/// With isUpdate false, every column is included. With true, only updateTime, isExecuted
		/// and binaryData are set, so an update never changes id, name, sn, category, createTime,
		/// createFlag or className.
		/// </summary>
		private static Dictionary<string, object> GetInstrumentKeyValuePairs(DIInstrument instrument, bool isUpdate)
		{
			var keyValuePairs = new Dictionary<string, object>();

			if (!isUpdate)
			{
				keyValuePairs.Add("id", instrument.Id.ToString());
				keyValuePairs.Add("name", instrument.Name);
				keyValuePairs.Add("sn", instrument.SN);
				keyValuePairs.Add("category", (Int32)instrument.Category);
				// Times use the 'yyyy-MM-dd HH:mm:ss' text format that the search filters compare
				// against.
				keyValuePairs.Add("createTime", instrument.CreateTime.ToString("yyyy-MM-dd HH:mm:ss"));
				keyValuePairs.Add("createFlag", (Int32)instrument.CreationFlag);
				// The runtime short class name, which Load prefixes with the serialization
				// namespace to find the type again.
				keyValuePairs.Add("className", instrument.GetType().Name);
			}
			keyValuePairs.Add("updateTime", instrument.UpdateTime.ToString("yyyy-MM-dd HH:mm:ss"));
			keyValuePairs.Add("isExecuted", instrument.IsExecuted ? 1 : 0);

			var stream = new MemoryStream();
			// The blob holds the whole object on insert and on update alike.
			Serializer.Serialize(stream, instrument);
			keyValuePairs.Add("binaryData", stream.ToArray());
			stream.Close();
			stream.Dispose();

			return keyValuePairs;
		}

		/// <summary>
		/// Update Records
		/// </summary>
		/// <param name="instrument"></param>
		public static void Update(DIInstrument instrument)
		{
			// The row is matched by its id text; only the update-set columns from
			// GetInstrumentKeyValuePairs change.
			var conditions = new Dictionary<string, object>();
			conditions.Add("id", instrument.Id.ToString());
			TSQLiteHelper.Update(tableName, GetInstrumentKeyValuePairs(instrument, true), conditions);
		}

		/// <summary>
		/// Update binary data of table
		/// </summary>
		/// <param name="instrument"></param>
		/// <returns></returns>
		public static int UpdateBinaryData(DIInstrument instrument)
		{
			var stream = new MemoryStream();
			Serializer.Serialize(stream, instrument);

			var cmd = new SQLiteCommand(TSQLiteHelper.Connection);
			// Only the blob is replaced; updateTime and every header column keep their stored
			// values.
			cmd.CommandText = string.Format("Update {0} set binaryData = (@binaryData) where id = '{1}' ", tableName, instrument.Id.ToString());

			cmd.Parameters.Add("@binaryData", DbType.Binary).Value = stream.ToArray();
			stream.Close();
			stream.Dispose();

			// Returns the number of rows changed: 0 when no row has that id, otherwise 1.
			return cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// update the excute state of instrument
		/// </summary>
		/// <param name="instrumentId"></param>
		/// <param name="isExecuted"></param>
		/// <param name="updateTime"></param>
		/// <returns></returns>
		public static int UpdateExecuteInfo(Guid instrumentId, bool isExecuted, DateTime updateTime)
		{
			var cmd = new SQLiteCommand(TSQLiteHelper.Connection);
			// Placeholders are filled out of order: {1} is the id, {2} the 1/0 flag and {3} the
			// time, in the same text format used on insert.
			cmd.CommandText = string.Format("Update {0} set isExecuted = '{2}', updateTime = '{3}' where id= '{1}' ",
				tableName, instrumentId.ToString(), isExecuted ? 1 : 0, updateTime.ToString("yyyy-MM-dd HH:mm:ss"));

			return cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Returns SQL without running it; the Guid formats the same way as the stored id.
		/// </summary>
		public static string DeleteCommandText(Guid instrumentId)
		{
			return string.Format("Delete from {0} where id = '{1}'", tableName, instrumentId);
		}

		/// <summary>
		/// Builds one delete statement for all given ids through SQLiteHelper; nothing is executed
		/// here.
		/// </summary>
		public static string DeleteCommandTexts(string[] ids)
		{
			return SQLiteHelper.GetDeleteCommandText(tableName, "id", ids);
		}

		/// <summary>
		/// Returns the statement text only; the caller executes it.
		/// </summary>
		public static string DeleteAllCommandText()
		{
			return SQLiteHelper.GetDeleteAllCommandText(tableName);
		}

        /// <summary>
        /// 返回有关仪器的DataSet
        /// </summary>
        /// <param name="searchCondition">查询条件</param>
        /// <param name="offset">偏移量</param>
        /// <param name="count">记录数</param>
        /// <returns></returns>
        public static DataSet GetSearchPage(InstrumentSearchCondition searchCondition, int offset, int count)
        {
            // SearchAll yields the same unfiltered page as LoadPage.
            if (searchCondition.SearchAll)
            {
                return TSQLiteHelper.GetPage(tableName, "id, createFlag, name, sn,category, createTime, updateTime,isExecuted", offset, count);
            }
            else
            {
                StringBuilder sqlCommand = new StringBuilder();
                SQLiteCommand cmd = new SQLiteCommand(TSQLiteHelper.Connection);
                sqlCommand.AppendFormat(CultureInfo.InvariantCulture, "select id, createFlag, name, sn,category, createTime, updateTime,isExecuted from {0}", tableName);
                Boolean isDone = false;
                if (!string.IsNullOrEmpty(searchCondition.Name))
                {
                    if (!isDone)
                    {
                        sqlCommand.Append(" where ");
                        isDone = true;
                    }
                    else
                        sqlCommand.Append(" and ");
                    sqlCommand.Append("name = @name");
                    cmd.Parameters.AddWithValue("@name", searchCondition.Name);
                }
                if (!string.IsNullOrEmpty(searchCondition.Sn))
                {
                    if (!isDone)
                    {
                        sqlCommand.Append(" where ");
                        isDone = true;
                    }
                    else
                        sqlCommand.Append(" and ");
                    sqlCommand.Append("sn = @sn");
                    cmd.Parameters.AddWithValue("@sn", searchCondition.Sn);
                }
                if (searchCondition.Category.HasValue)
                {
                    if (!isDone)
                    {
                        sqlCommand.Append(" where ");
                        isDone = true;
                    }
                    else
                        sqlCommand.Append(" and ");
                    sqlCommand.Append("category = '");
                    sqlCommand.Append(searchCondition.Category.ToString());
                    sqlCommand.Append("'");
                }
                if (searchCondition.IsExecuted.HasValue)
                {
                    if (!isDone)
                    {
                        sqlCommand.Append(" where ");
                        isDone = true;
                    }
                    else
                        sqlCommand.Append(" and ");
                    sqlCommand.Append("isExecuted = '");
                    sqlCommand.Append(searchCondition.IsExecuted.Value ? "1" : "0");
                    sqlCommand.Append("'");
                }
                if (searchCondition.CreateStartTime.HasValue)
                {
                    if (!isDone)
                    {
                        sqlCommand.Append(" where ");
                        isDone = true;
                    }
                    else
                        sqlCommand.Append(" and ");
                    sqlCommand.Append("createTime > '");
                    sqlCommand.Append(searchCondition.CreateStartTime.Value.ToString("yyyy-MM-dd"));
                    sqlCommand.Append("'");
                }
                if (searchCondition.CreateEndTime.HasValue)
                {
                    if (!isDone)
                    {
                        sqlCommand.Append(" where ");
                        isDone = true;
                    }
                    else
                        sqlCommand.Append(" and ");
                    sqlCommand.Append("createTime < '");
                    sqlCommand.Append(searchCondition.CreateEndTime.Value.Add(TimeSpan.FromMinutes(1439)).ToString("yyyy-MM-dd HH:mm:ss"));
                    sqlCommand.Append("'");
                }
                // Newest rows come first by descending rowid. For example, count 20 with offset 40
                // returns the third page of 20.
                sqlCommand.Append(string.Format(" order by rowid desc limit {0} offset {1}", count, offset));
                cmd.CommandText = sqlCommand.ToString();
                DataSet ds = new DataSet();
                using (var adapter = new SQLiteDataAdapter(cmd))
                    adapter.Fill(ds);
                return ds;
            }
        }

		/// <summary>
		/// After TSQLiteHelper clears the table, VACUUM rebuilds the database file to give back the
		/// freed space.
		/// </summary>
		public static void FactoryReset()
		{
			TSQLiteHelper.FactoryReset(tableName);
			TSQLiteHelper.Vacuum();
		}
	}
}
