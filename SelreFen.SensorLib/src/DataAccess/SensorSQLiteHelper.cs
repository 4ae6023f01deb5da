using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SQLite;
using SelreFen.OS;
using SelreFen.SensorLib.Sensors;
using SelreFen.Data.SQLite;

namespace SelreFen.SensorLib.DataAccess
{
	public class SensorSQLiteHelper
	{
		private static readonly int database_version=1;
		public static readonly string dataFilePath = string.Format(@"{0}\Profiles\SensorLib\Sensors.db", Utility.StartupPath);
		/// <summary>
		/// Null until InitializeSensorSQLiteHelper runs, so every query method depends on that call
		/// having happened first. Calling it again replaces the reference with a new open
		/// connection.
		/// </summary>
		private static SQLiteConnection connection = null;
		public static SQLiteConnection Connection { get { return connection; } }
		public static void InitializeSensorSQLiteHelper(string path) {
			// A new file starts at database_version directly, so no upgrade step runs for it. Only
			// an existing file can reach UpdateDBUserVersionTo.
			if(!File.Exists(path)) {
				string folder = Path.GetDirectoryName(path);
				if(!Directory.Exists(folder)) {
					Directory.CreateDirectory(folder);
				}
				SQLiteConnection.CreateFile(path);
				connection = new SQLiteConnection();
				connection.ConnectionString = "Data Source=" + path + "; Pooling=true; FailIfMissing=false";
				connection.Open();
				SetDBUserVersion(database_version);
			} else {
				connection = new SQLiteConnection();
				connection.ConnectionString = "Data Source=" + path + "; Pooling=true; FailIfMissing=false";
				connection.Open();
				// 获取数据库版本号
				int curVersion=GetDBUserVersion();
				// The upgrade is chosen by the target version, not the stored one. For example, a
				// file at version 0 runs the version 1 action once, and then user_version is set
				// to 1 so it is not repeated on the next start.
				if (curVersion != database_version) {
					UpdateDBUserVersionTo(database_version); 
					// 更新数据库版本号
					SetDBUserVersion(database_version);
				}
			}
		}
		public static void SetDBUserVersion(int user_version)
		{
			string sql=string.Format("PRAGMA user_version = {0};",user_version);
			SQLiteHelper.Execute(connection, sql);
		}
		public static int GetDBUserVersion()
		{
			string sql = "PRAGMA user_version;";
			return Convert.ToInt32(SQLiteHelper.ExecuteScalar(connection, sql));
		}
		public static void CreateTable(string tableName, string[] columns) {
			SQLiteHelper.CreateTable(connection,tableName,columns);
		}
		 
		/// <summary>
		/// Counts every row unless both columnName and value are non-empty. For example,
		/// ("Sensors", "name", "O'Brien") yields SELECT count(*) FROM Sensors where name =
		/// 'O''Brien'.
		/// </summary>
		public static int GetCount(string tableName, string columnName, string value) {
			StringBuilder sb = new StringBuilder("SELECT count(*) FROM ");
			sb.Append(tableName);
			if(!string.IsNullOrEmpty(columnName) && !string.IsNullOrEmpty(value))
				sb.AppendFormat(CultureInfo.InvariantCulture, " where {0} = '{1}'", columnName, EscapeSqlValue(value));
			return Convert.ToInt32(SQLiteHelper.ExecuteScalar(Connection, sb.ToString()));
		}
		/// <summary>
		/// Loads every matching row and counts them in memory rather than using count(*). The type
		/// number is compared as quoted text.
		/// </summary>
		public static int GetTypeCount(int type, string tableName) {
			var ds = Get(tableName, "type", type.ToString());
			return ds.Tables[0].Rows.Count;
		}
		/// <summary>
		/// Runs the full GetSearch query and counts the returned rows. Its filters and result match
		/// GetSearch exactly.
		/// </summary>
		public static int GetSearchCount(SearchCondition searchCondition, string tableName) {
			var ds = GetSearch(searchCondition, tableName);
			return ds.Tables[0].Rows.Count;
		}
		/// <summary>
		/// Index names follow idx_{column}_{table}. For example, column "sn" on table "Sensors"
		/// gives idx_sn_Sensors on Sensors(sn). All statements run in one transaction, so either
		/// all are created or none are.
		/// </summary>
		public static void CreateIndexs(string tableName, string[] columns) {
			List<string> sqls = new List<string>();
			foreach(string col in columns) {
				string crtIndexSql = string.Format("Create Index if not exists idx_{0}_{1} on {1}({0})", col, tableName);
				sqls.Add(crtIndexSql);
			}

			ExcuteCommand(sqls);
		}
		public static DataSet Get(string tableName, string columnName, string value, bool isAsc) {
			StringBuilder sb = new StringBuilder("SELECT * FROM ");
			sb.Append(tableName);
			// An empty value drops the filter entirely and returns the whole table; columnName is
			// then ignored. isAsc only flips rowid order, which is insertion order for rows never
			// deleted.
			if(!string.IsNullOrEmpty(value))
				sb.AppendFormat(CultureInfo.InvariantCulture, " where {0} = '{1}'", columnName, EscapeSqlValue(value));
			sb.Append(" order by rowid");
			if(!isAsc)
                sb.Append(" DESC");
			var ds = SQLiteHelper.ExecuteDataSet(connection,sb.ToString(), null);
			return ds;
		}
		public static DataSet Get(string tableName, string columnName1, string value1, string columnName2, string value2, bool isAsc) {
			StringBuilder sb = new StringBuilder("SELECT * FROM ");
			sb.Append(tableName);
			// When both values are non-empty, the result is where c1 = 'v1' and c2 = 'v2'. An
			// empty value1 adds no filter on columnName1.
			if(!string.IsNullOrEmpty(value1))
				sb.AppendFormat(CultureInfo.InvariantCulture, " where {0} = '{1}'", columnName1, EscapeSqlValue(value1));
			if(!string.IsNullOrEmpty(value2)) {
				if(!string.IsNullOrEmpty(value1))
                    sb.Append(" and ");
				sb.AppendFormat(CultureInfo.InvariantCulture, "{0} = '{1}'", columnName2, EscapeSqlValue(value2));
			}
			sb.Append(" order by rowid");
			if(!isAsc)
                sb.Append(" DESC");
			var ds = SQLiteHelper.ExecuteDataSet(connection,sb.ToString(), null);
			return ds;
		}
		public static DataSet Get(string tableName, string columnName1, List<string> value1, string columnName2, string value2, bool isAsc) {
			StringBuilder sb = new StringBuilder("SELECT * FROM ");
			sb.Append(tableName);
			// The list items are joined with commas as they are, without quoting or escaping, so
			// callers must pass ready-made SQL literals. For example, items 'a' and 'b' already
			// quoted produce in ('a','b'). An empty list adds no in filter.
			if(value1.Count > 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, " where {0} in ({1})", columnName1, string.Join(",", value1.ToArray()));
			if(!string.IsNullOrEmpty(value2)) {
				if(value1.Count>0)
                    sb.Append(" and ");
				sb.AppendFormat(CultureInfo.InvariantCulture, "{0} = '{1}'", columnName2, EscapeSqlValue(value2));
			}
			sb.Append(" order by rowid");
			if(!isAsc)
                sb.Append(" DESC");
			var ds = SQLiteHelper.ExecuteDataSet(connection, sb.ToString(), null);
			return ds;
		}
		public static DataSet Get(string tableName, string columnName, string value) {
			return Get(tableName, columnName, value, true);
		}
		public static DataSet GetPage(string tableName, int offset, int count) {
			StringBuilder sb = new StringBuilder("SELECT * FROM ");
			sb.Append(tableName);
			// Pages start from the newest rowid. For example, offset 20 with count 10 returns the
			// 21st to 30th newest rows.
			sb.AppendFormat(CultureInfo.InvariantCulture, " order by rowid desc limit {0} offset {1}", count, offset);
			var ds = SQLiteHelper.ExecuteDataSet(connection, sb.ToString(), null);
			return ds;
		}
		public static DataSet GetPage(string tableName, string columns, int offset, int count) {
			var sb = new StringBuilder();
			// columns is a raw select list such as "id,name", placed into the statement unchanged.
			sb.AppendFormat(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} order by rowid desc limit {2} offset {3}", columns, tableName, count, offset);
			var ds = SQLiteHelper.ExecuteDataSet(Connection, sb.ToString(), null);
			return ds;
		}
		// 根据搜索条件搜索传感器
		public static DataSet GetSearch(SearchCondition searchCondition, string tableName)
		{
			var sb = new StringBuilder();
			sb.AppendFormat(CultureInfo.InvariantCulture, "select id,name,type,sn,tmin,tmax,calibrateDate,indateDays,nextCalDate,note,isReadOnly from " + tableName);
			bool isAddWhere = false;
			// Free-text search: an id matches when any of the Likestrings terms occurs anywhere in
			// name, sn or note. Each term goes into its own LIKE '%term%' subquery, and the
			// subqueries are combined with union. Only quotes are doubled, so % or _ inside a term
			// still act as LIKE wildcards.
			if (!string.IsNullOrEmpty(searchCondition.SensorString))
			{
				isAddWhere = true;
				sb.Append(" where id in (select id from " + tableName +" where id in (");
				int len = searchCondition.Likestrings.Length;
				for (int i = 0; i < len; i++)
				{
					sb.Append("select distinct id from " + tableName + " where name like '%");
					sb.Append(EscapeSqlValue(searchCondition.Likestrings[i]));
					sb.Append("%'");
					if (i < len - 1)
						sb.Append(" union ");
					else
						sb.Append(" )");
				}
				for (int i = 0; i < len; i++)
				{
					sb.Append("union select id from " + tableName + " where sn like '%");
					sb.Append(EscapeSqlValue(searchCondition.Likestrings[i]));
					sb.Append("%'");
				}
				sb.Append("");
				for (int i = 0; i < len; i++)
				{
					sb.Append(" union select id from " + tableName + " where note like '%");
					sb.Append(EscapeSqlValue(searchCondition.Likestrings[i]));
					sb.Append("%'");
				}
				sb.Append(")");
			}

			// Every enabled filter below uses the same isAddWhere switch. The first appends "
			// where " and each later one appends " and ", so any combination of filters forms one
			// conjunction.
			if (searchCondition.TminEnable)
			{
				if (!isAddWhere)
				{
					sb.Append(" where ");
					isAddWhere = true;
				}
				else
					sb.Append(" and ");
				switch (searchCondition.TminAs)
				{
					case Enums.MathCompare.LessOrEqual:
						sb.Append("tmin <= '");
						break;
					case Enums.MathCompare.Less:
						sb.Append("tmin < '");
						break;
					case Enums.MathCompare.GreaterOrEqual:
						sb.Append("tmin >= '");
						break;
					case Enums.MathCompare.Greater:
						sb.Append("tmin > '");
						break;
				}
				sb.Append(searchCondition.Tmin.ToString());
				sb.Append("'");
			}
			if (searchCondition.TmaxEnable)
			{
				if (!isAddWhere)
				{
					sb.Append(" where ");
					isAddWhere = true;
				}
				else
					sb.Append(" and ");
				switch (searchCondition.TmaxAs)
				{
					case Enums.MathCompare.GreaterOrEqual:
						sb.Append("tmax >= '");
						break;
					case Enums.MathCompare.Greater:
						sb.Append("tmax > '");
						break;
					case Enums.MathCompare.Less:
						sb.Append("tmax < '");
						break;
					case Enums.MathCompare.LessOrEqual:
						sb.Append("tmax <= '");
						break;
				}
				sb.Append(searchCondition.Tmax.ToString());
				sb.Append("'");
			}
			if (searchCondition.Types.Count > 0)
			{
				if (!isAddWhere)
				{
					sb.Append(" where ");
					isAddWhere = true;
				}
				else
					sb.Append(" and ");
				var t = new string[searchCondition.Types.Count];
				for (int i = 0; i < searchCondition.Types.Count; i++)
				{
					// Enum values become quoted integers. For example, two types whose numbers are
					// 3 and 5 give type in ('3','5').
					t[i] = string.Format("'{0}'", (int)searchCondition.Types[i]);
				}
				sb.Append(string.Format("type in ({0})", string.Join(",", t)));
			}
            if (searchCondition.CalibrateDateStartEnable)
            {
                if (!isAddWhere)
				{
					sb.Append(" where ");
					isAddWhere = true;
				}
				else
					sb.Append(" and ");
                // Dates are written as fixed-width, year-first text, so string comparison follows
                // time order. The bounds are exclusive on both ends.
                sb.Append("calibrateDate > '");
                sb.Append(searchCondition.CalibrateDateStart.ToString("yyyy-MM-dd HH:mm:ss"));
                sb.Append("'");
            }

            if (searchCondition.CalibrateDateEndEnable)
            {
                if (!isAddWhere)
				{
					sb.Append(" where ");
					isAddWhere = true;
				}
				else
					sb.Append(" and ");
                sb.Append("calibrateDate < '");
                sb.Append(searchCondition.CalibrateDateEnd.ToString("yyyy-MM-dd HH:mm:ss"));
                sb.Append("'");
            }
            if (searchCondition.NextCalDateStartEnable)
            {
                if (!isAddWhere)
                {
                    sb.Append(" where ");
                    isAddWhere = true;
                }
                else
                    sb.Append(" and ");
                sb.Append("nextCalDate > '");
                sb.Append(searchCondition.NextCalDateStart.ToString("yyyy-MM-dd HH:mm:ss"));
                sb.Append("'");
            }

            if (searchCondition.NextCalDateEndEnable)
            {
                if (!isAddWhere)
                {
                    sb.Append(" where ");
                    isAddWhere = true;
                }
                else
                    sb.Append(" and ");
                sb.Append("nextCalDate < '");
                sb.Append(searchCondition.NextCalDateEnd.ToString("yyyy-MM-dd HH:mm:ss"));
                sb.Append("'");
            }
            if (searchCondition.IsReadOnlyEnable)
            {
                if (!isAddWhere)
                {
                    sb.Append(" where ");
                    isAddWhere = true;
                }
                else
                    sb.Append(" and ");
                // The flag is matched against the stored text '1' or '0'.
                sb.Append("isReadOnly = '");
                sb.Append(searchCondition.IsReadOnly? "1":"0");
                sb.Append("'");
            }
		
			sb.Append(" order by rowid desc ");
			var ds = SQLiteHelper.ExecuteDataSet(connection,sb.ToString(), null);
			return ds;
		}

		public static void Add(string tableName, Dictionary<string, object> dic) {
			StringBuilder sb = new StringBuilder("SELECT * FROM ");
			sb.Append(tableName);
			// dic must contain a "name" key; a missing key throws KeyNotFoundException from the
			// indexer before anything is inserted.
			sb.AppendFormat(CultureInfo.InvariantCulture, " where {0} = '{1}'", "name", EscapeSqlValue(dic["name"]));
			sb.Append(" order by rowid");
			var ds = SQLiteHelper.ExecuteDataSet(connection,sb.ToString(),null);
			SQLiteHelper.Insert(connection, tableName, dic);
		}
		public static void Add(SQLiteCommand cmd, string tableName, Dictionary<string, object> dic) {
			SQLiteHelper.Insert(cmd, tableName, dic);
		}
		public static void Update(SQLiteCommand cmd, string tableName, Dictionary<string, object> dic, Dictionary<string, object> dicCond) {
			SQLiteHelper.Update(cmd, tableName, dic, dicCond);
		}
		public static void Update(SQLiteCommand cmd, string tableName, Dictionary<string, object> dic, string colCond, object varCond) {
			SQLiteHelper.Update(cmd, tableName, dic,colCond,varCond);
		}
		/// <summary>
		/// Opens a short-lived command on the shared connection and disposes it afterwards. The
		/// overloads above instead take the caller's command, which can already be enlisted in a
		/// transaction.
		/// </summary>
		public static void Update(string tableName, Dictionary<string, object> dicData, Dictionary<string, object> dicCond) {
			using(SQLiteCommand cmd = new SQLiteCommand(Connection))
			{
				SQLiteHelper.Update(cmd, tableName, dicData, dicCond);
			}
		}
		/// <summary>
		/// Returns whatever SQLiteHelper.Delete reports for the given values. The single-value
		/// overload wraps its value in a one-element array.
		/// </summary>
		public static int Delete(string tableName, string column, List<string> obj)
		{
			return SQLiteHelper.Delete(connection, tableName, column, obj.ToArray());
		}
		public static int Delete(string tableName, string column, string value)
		{
			return SQLiteHelper.Delete(connection, tableName, column, new string[] { value });
		}
		/// <summary>
		/// Runs all statements in one transaction and returns the sum of their affected-row counts.
		/// Blank or whitespace-only entries are skipped. Any exception rolls everything back and
		/// returns 0, which a caller cannot tell apart from a batch that changed no rows.
		/// </summary>
		public static int ExcuteCommand(List<string> commandText) {
			// 在事务下进行插入操作
			using(SQLiteTransaction tran = connection.BeginTransaction()) {
				SQLiteCommand cmd = new SQLiteCommand(connection);
				cmd.Transaction = tran;
				try {
					int result = 0;
					for(int i = 0; i < commandText.Count; i++) {
						string item = commandText[i];
						if(item.Trim().Length > 0) {
							cmd.CommandText = item;
							result = result + cmd.ExecuteNonQuery();
						}
					}
					tran.Commit();
					return result;
				} catch {
					tran.Rollback();
					return 0;
				}
			}
		}

		/// <summary>
		/// Each command is enlisted in the transaction before it runs. An exception from
		/// ExecuteNonQuery is not caught here and leaves through the using block. A failed Commit
		/// rolls back and returns 0.
		/// </summary>
		public static int ExcuteCommand(SQLiteCommand[] commands) {
			// 在事务下进行插入操作
			using(SQLiteTransaction tran = connection.BeginTransaction()) {
				int result = 0;
				foreach(SQLiteCommand item in commands) {
					item.Transaction = tran;
					result = result + item.ExecuteNonQuery();
				}
				try {
					tran.Commit();
					return result;
				} catch {
					tran.Rollback();
					return 0;
				}
			}
		}

		//将数据库的字段转化为stream对象
		public static Stream GetStream(SQLiteDataReader reader, int columnIndx) {
			byte[] bytes = new byte[1024];
			long retval;
			long startIndx = 0;

			MemoryStream memStream = new MemoryStream();

			// Reads the blob in 1024-byte chunks until GetBytes returns 0. For example, a
			// 2500-byte value arrives as 1024, 1024 and 452 bytes.
			while((retval = reader.GetBytes(columnIndx, startIndx, bytes, 0, bytes.Length)) > 0) {
				//将字节数组写入内存流  
				memStream.Write(bytes, 0, (int)retval);

				//增加每次copy的字节数  
				startIndx += retval;
			}
			// Rewound so the caller reads from the first byte. The caller owns the returned
			// stream.
			memStream.Position=0;
			return memStream;
		}
		public static void FactoryReset(string tableName) {
			// Drops the table outright. It must be recreated, for example with CreateTable, before
			// it is used again.
			SQLiteHelper.DropTable(connection, tableName);
		}
		public static void Vacuum() {
			// VACUUM rebuilds the database file to reclaim the space freed by deletes and drops.
			SQLiteHelper.Execute(connection, "VACUUM");
		}
		/// <summary>
		/// 更新数据库版本号，并版本做相应的操作
		/// </summary>
		/// <param name="version">数据库当前版本号</param>
		private static void UpdateDBUserVersionTo(int version)
		{
			// Only version 1 has an action, which updates existing standard temperature probe
			// records. Any other version leaves the data unchanged.
			switch (version)
			{
				case 1:
					// 更新老用户标准温度探头数据
					TableUUTSensor.UpdateStandardTCSensors();
					break;
				default:
					break;
			}
		}
		private static string EscapeSqlValue(object value)
		{
			if (value == null)
				return null;
			// Formats with the invariant culture, so a number like 1.5 keeps its dot. Quotes are
			// doubled: it's becomes it''s. A null value stays null, and string.Format then inserts
			// an empty string.
			string text = Convert.ToString(value, CultureInfo.InvariantCulture);
			return text == null ? null : text.Replace("'", "''");
		}
	}
}
