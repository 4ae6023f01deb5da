/*
 * Stores test results in a SQLite table named Results, where each row holds summary columns for
 * filtering and listing plus a binaryData blob with the whole result serialized by protobuf-net. A
 * static constructor passes the table definition to TSQLiteHelper.CreateTable before any member
 * runs. Insert methods build a column-to-value map, and list and page methods read only the
 * summary columns back into partly filled DIResult objects. The single-result loaders deserialize
 * the blob instead. Search count and search page methods assemble the same WHERE clause from a
 * ResultSearchCondition, and delete methods only return SQL text for the caller to run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SQLite;
using System.IO;
using ALVENEX.Documenting.Serialization.DIResults;
using System.Data;
using ALVENEX.Documenting.Results;
using ALVENEX.Documenting.Types;
using ALVENEX.Documenting.Tools;
using System.Globalization;
using SelreFen.Conversion;
using SelreFen.Data.SQLite;
using ProtoBuf;

namespace ALVENEX.Documenting.DataAccess
{
    public class TableResults
    {
        /// <summary>
        /// Assigned once in the static constructor; every query, count and delete text in this
        /// class interpolates it.
        /// </summary>
        static readonly string tableName;

        /// <summary>
        /// The runtime runs this once, before the first access to any static member, so the table
        /// definition is always handed to TSQLiteHelper.CreateTable before a query can run.
        /// </summary>
        static TableResults()
        {
            tableName = "Results";

            // Column names here must match the keys written by GetInstrumentKeyValuePairs and the
            // column lists read back by the load and page methods. Renaming one in only one place
            // breaks inserts or reads.
            var columns = new[]
            {
                "id CHAR(36) PRIMARY KEY NOT NULL COLLATE 'BINARY'",
                "resultVersion INT(2)",
                "taskId CHAR(36)",
                "instrumentId CHAR(36)",
                "executionId CHAR(36)",
                "taskName CHAR(36)",
                "instrumentName CHAR(36)",
                "instrumentSN VARCHAR(16)",
                "category INT(2)",
                "resultType INT(1)",
                "operator VARCHAR(16)",
                "isPassed INT(1) DEFAULT (0)",
                "dateTime DATETIME",
                "binaryData BLOB",
            };

            // Passes the table name and the column definitions above to the shared helper, which
            // owns the connection used by every method below.
            TSQLiteHelper.CreateTable(tableName, columns);
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, for example
        /// a'b becomes a''b. A null input is returned unchanged as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// COUNT(*) comes back from ExecuteScalar as an object, and Convert.ToInt32 turns it into
        /// the int the callers expect.
        /// </summary>
        public static int GetTotalCount()
        {
            var obj = SelreFen.Data.SQLite.SQLiteHelper.ExecuteScalar(TSQLiteHelper.Connection, string.Format("SELECT COUNT(*) FROM {0}", tableName));
            return Convert.ToInt32(obj);
        }

        /// <summary>
        /// Builds the same filter clause as GetSearchPage, so a page count computed from this
        /// number matches the rows the pages return. Any filter added to one method must be added
        /// to the other.
        /// </summary>
        public static int GetTotalSearchCount(ResultSearchCondition searchCondition)
        {
            // SearchAll ignores every other field of the condition and counts the whole table.
            if (searchCondition.SearchAll)
            {
                return GetTotalCount();
            }

            var strBuilder = new StringBuilder();
            strBuilder.AppendFormat(CultureInfo.InvariantCulture, "select COUNT(*) from {0}", tableName);

            // Tracks whether a condition has been written yet: the first one is joined with "
            // where " and each later one with " and ". With only DeviceSN and IsPassed set, this
            // gives "where instrumentSN like '%x%' and isPassed = '1'".
            var have = false;

            // Text filters are substring matches: the escaped value is wrapped in % on both sides
            // of a LIKE. An empty or null field adds no condition.
            if (!string.IsNullOrEmpty(searchCondition.DeviceName))
            {
                if (!have)
                {
                    strBuilder.Append(" where ");
                    have = true;
                }
                else strBuilder.Append(" and ");

                strBuilder.Append("instrumentName like '%");
                strBuilder.Append(EscapeSql(searchCondition.DeviceName));
                strBuilder.Append("%'");
            }

            if (!string.IsNullOrEmpty(searchCondition.DeviceSN))
            {
                if (!have)
                {
                    strBuilder.Append(" where ");
                    have = true;
                }
                else strBuilder.Append(" and ");

                strBuilder.Append("instrumentSN like '%");
                strBuilder.Append(EscapeSql(searchCondition.DeviceSN));
                strBuilder.Append("%'");
            }

            if (!string.IsNullOrEmpty(searchCondition.TestName))
            {
                if (!have)
                {
                    strBuilder.Append(" where ");
                    have = true;
                }
                else strBuilder.Append(" and ");

                strBuilder.Append("taskName like '%");
                strBuilder.Append(EscapeSql(searchCondition.TestName));
                strBuilder.Append("%'");
            }

            // The nullable category value is turned into text with ToString and compared as a
            // quoted literal.
            if (searchCondition.DeviceCategory.HasValue)
            {
                if (!have)
                {
                    strBuilder.Append(" where ");
                    have = true;
                }
                else strBuilder.Append(" and ");

                strBuilder.Append("category = '");
                strBuilder.Append(searchCondition.DeviceCategory.ToString());
                strBuilder.Append("'");
            }

            if (!string.IsNullOrEmpty(searchCondition.Operator))
            {
                if (!have)
                {
                    strBuilder.Append(" where ");
                    have = true;
                }
                else strBuilder.Append(" and ");

                strBuilder.Append("operator like '%");
                strBuilder.Append(EscapeSql(searchCondition.Operator));
                strBuilder.Append("%'");
            }

            // True becomes '1' and false '0', matching the 1/0 integers written on insert.
            if (searchCondition.IsPassed.HasValue)
            {
                if (!have)
                {
                    strBuilder.Append(" where ");
                    have = true;
                }
                else strBuilder.Append(" and ");

                strBuilder.Append("isPassed = '");
                strBuilder.Append(searchCondition.IsPassed.Value ? "1" : "0");
                strBuilder.Append("'");
            }

            // A ResultType equal to TResultType.file filters on '0', and any other non-null value
            // filters on '1'.
            if (searchCondition.ResultType != null)
            {
                if (!have)
                {
                    strBuilder.Append(" where ");
                    have = true;
                }
                else strBuilder.Append(" and ");

                strBuilder.Append("resultType = '");
                strBuilder.Append(searchCondition.ResultType == TResultType.file ? "0" : "1");
                strBuilder.Append("'");
            }

            // The start bound is a date only, while stored values use "yyyy-MM-dd HH:mm:ss". When
            // compared as text, a stored value on the start day begins with the same ten
            // characters and is longer, so it sorts after the bound and is included.
            if(searchCondition.ExecutedStartTime != null)
            {
                if (!have)
                {
                    strBuilder.Append(" where ");
                    have = true;
                }
                else strBuilder.Append(" and ");

                strBuilder.Append("dateTime > '");
                strBuilder.Append(searchCondition.ExecutedStartTime.Value.ToString("yyyy-MM-dd"));
                strBuilder.Append("'");
            }

            // Adding 1439 minutes (23 hours 59 minutes) moves an end bound at midnight to 23:59:00
            // of that same day, so earlier results on the end day fall inside the range.
            if(searchCondition.ExecutedEndTime != null)
            {
                if (!have)
                {
                    strBuilder.Append(" where ");
                    have = true;
                }
                else strBuilder.Append(" and ");

                strBuilder.Append("dateTime < '");
                strBuilder.Append(searchCondition.ExecutedEndTime.Value.Add(TimeSpan.FromMinutes(1439)).ToString("yyyy-MM-dd HH:mm:ss"));
                strBuilder.Append("'");
            }

            // Runs the assembled statement on the shared connection and converts the scalar
            // COUNT(*) to int.
            var obj = SelreFen.Data.SQLite.SQLiteHelper.ExecuteScalar(TSQLiteHelper.Connection, strBuilder.ToString());
            return Convert.ToInt32(obj);
        }

        /// <summary>
        /// Counts rows whose instrumentId column equals the Guid's default hyphenated text, the
        /// same form written by GetInstrumentKeyValuePairs.
        /// </summary>
        public static int GetInstrumentResultCount(Guid instrumentId)
        {
            return TSQLiteHelper.GetCount(tableName, "instrumentId", instrumentId.ToString());
        }

        public static int GetTaskResultCount(Guid taskId)
        {
            return TSQLiteHelper.GetCount(tableName, "taskId", taskId.ToString());
        }

        /// <summary>
        /// Returns the full result restored from its binaryData blob, not from the summary columns.
        /// It returns null when no row has this id or when deserialization throws.
        /// </summary>
        public static DIResult LoadResultInfo(Guid resultId)
        {
            DIResult assemblyResult = null;

            using (var cmd = new SQLiteCommand(string.Format("SELECT binaryData FROM {0} where id = '{1}'", tableName, resultId.ToString()), TSQLiteHelper.Connection))
            {
                using (var diResult = cmd.ExecuteReader())
                {
                    if (diResult.Read())
                    {
                        // The helper turns column 0 of the current row, binaryData, into a stream
                        // that protobuf-net reads from.
                        var stream = TSQLiteHelper.GetStream(diResult, 0);
                        var type = typeof(DIResult);
                        if (type != null)
                        {
                            try
                            {
                                // Any exception from deserialization is swallowed, leaving
                                // assemblyResult null for the caller to handle.
                                assemblyResult = Serializer.Deserialize(type, stream) as DIResult;
                            }
                            catch (Exception) { }
                        }

                        // The blob stream is closed here, inside the reader's using block, before
                        // the reader and command are disposed.
                        stream.Close();
                        stream.Dispose();
                    }
                }
            }

            return assemblyResult;
        }

        /// <summary>
        /// Reads every result row for one instrument and fills only the summary fields. binaryData
        /// is not selected, so fields held only in the serialized blob stay at their defaults; call
        /// LoadResultInfo for the full object.
        /// </summary>
        public static List<DIResult> LoadInstrumentResult(Guid instrumentID)
        {
            var ds = TSQLiteHelper.Get(tableName, "id,resultVersion,taskId,instrumentId,executionId,taskName,instrumentName,instrumentSN,category,resultType,operator,isPassed,dateTime", "instrumentId", instrumentID.ToString());
            var list = new List<DIResult>(ds.Tables[0].Rows.Count);

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                var result = new DIResult();
                // The id columns are stored as text and parsed back into Guids. A value that is
                // not Guid text, including the empty string Convert.ToString gives for a database
                // NULL, makes the Guid constructor throw.
                result.Id = new Guid(Convert.ToString(row["id"]));
                result.ResultVersion = Convert.ToUInt16(row["resultVersion"]);
                result.TaskId = new Guid(Convert.ToString(row["taskId"]));
                result.DUTId = new Guid(Convert.ToString(row["instrumentId"]));
                result.ExecutionId = new Guid(Convert.ToString(row["executionId"]));
                // isPassed is stored as 1 or 0, and Convert.ToBoolean maps any nonzero value to
                // true.
                result.IsPassed = Convert.ToBoolean(row["isPassed"]);
                result.Operator = Convert.ToString(row["operator"]);
                result.ResultType = Convert.ToByte(row["resultType"]);
                // Parses the "yyyy-MM-dd HH:mm:ss" text written on insert back into a DateTime.
                result.ExecuteDateTime = Convert.ToDateTime(row["dateTime"]);
                result.TaskName = Convert.ToString(row["taskName"]);
                result.DUTName = Convert.ToString(row["instrumentName"]);
                // category holds the enum's integer value written on insert, so the cast restores
                // the same InstrumentCategory member.
                result.Category = (InstrumentCategory)Convert.ToInt16(row["category"]);
                result.DUTSN = Convert.ToString(row["instrumentSN"]);
                list.Add(result);
            }

            return list;
        }

        /// <summary>
        /// Same mapping as the overload above, but the helper returns only a window of rows,
        /// starting at offsetIndex and at most count long.
        /// </summary>
        public static List<DIResult> LoadInstrumentResult(Guid instrumentID, int offsetIndex, int count)
        {
            var ds = TSQLiteHelper.GetPage(tableName, "id,resultVersion,taskId,instrumentId,executionId,taskName,instrumentName,instrumentSN,category,resultType,operator,isPassed,dateTime", "instrumentId", instrumentID.ToString(), offsetIndex, count);
            var list = new List<DIResult>(ds.Tables[0].Rows.Count);

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                var result = new DIResult();
                result.Id = new Guid(Convert.ToString(row["id"]));
                result.ResultVersion = Convert.ToUInt16(row["resultVersion"]);
                result.TaskId = new Guid(Convert.ToString(row["taskId"]));
                result.DUTId = new Guid(Convert.ToString(row["instrumentId"]));
                result.ExecutionId = new Guid(Convert.ToString(row["executionId"]));
                result.IsPassed = Convert.ToBoolean(row["isPassed"]);
                result.Operator = Convert.ToString(row["operator"]);
                result.ResultType = Convert.ToByte(row["resultType"]);
                result.ExecuteDateTime = Convert.ToDateTime(row["dateTime"]);
                result.TaskName = Convert.ToString(row["taskName"]);
                result.DUTName = Convert.ToString(row["instrumentName"]);
                result.Category = (InstrumentCategory)Convert.ToInt16(row["category"]);
                result.DUTSN = Convert.ToString(row["instrumentSN"]);
                list.Add(result);
            }

            return list;
        }

        /// <summary>
        /// Same summary-only mapping, selecting rows by taskId instead of instrumentId.
        /// </summary>
        public static List<DIResult> loadTaskResult(Guid taskId)
        {
            var ds = TSQLiteHelper.Get(tableName, "id,resultVersion,taskId,instrumentId,executionId,taskName,instrumentName,instrumentSN,category,resultType,operator,isPassed,dateTime", "taskId", taskId.ToString());
            var list = new List<DIResult>(ds.Tables[0].Rows.Count);

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                var result = new DIResult();
                result.Id = new Guid(Convert.ToString(row["id"]));
                result.ResultVersion = Convert.ToUInt16(row["resultVersion"]);
                result.TaskId = new Guid(Convert.ToString(row["taskId"]));
                result.DUTId = new Guid(Convert.ToString(row["instrumentId"]));
                result.ExecutionId = new Guid(Convert.ToString(row["executionId"]));
                result.IsPassed = Convert.ToBoolean(row["isPassed"]);
                result.Operator = Convert.ToString(row["operator"]);
                result.ResultType = Convert.ToByte(row["resultType"]);
                result.ExecuteDateTime = Convert.ToDateTime(row["dateTime"]);
                result.TaskName = Convert.ToString(row["taskName"]);
                result.DUTName = Convert.ToString(row["instrumentName"]);
                result.Category = (InstrumentCategory)Convert.ToInt16(row["category"]);
                result.DUTSN = Convert.ToString(row["instrumentSN"]);
                list.Add(result);
            }

            return list;
        }

        /// <summary>
        /// Paged form of loadTaskResult, where offsetIndex and count are passed through to
        /// TSQLiteHelper.GetPage.
        /// </summary>
        public static List<DIResult> loadTaskResult(Guid taskId, int offsetIndex, int count)
        {
            var ds = TSQLiteHelper.GetPage(tableName, "id,resultVersion,taskId,instrumentId,executionId,taskName,instrumentName,instrumentSN,category,resultType,operator,isPassed,dateTime", "taskId", taskId.ToString(), offsetIndex, count);
            var list = new List<DIResult>(ds.Tables[0].Rows.Count);

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                var result = new DIResult();
                result.Id = new Guid(Convert.ToString(row["id"]));
                result.ResultVersion = Convert.ToUInt16(row["resultVersion"]);
                result.TaskId = new Guid(Convert.ToString(row["taskId"]));
                result.DUTId = new Guid(Convert.ToString(row["instrumentId"]));
                result.ExecutionId = new Guid(Convert.ToString(row["executionId"]));
                result.IsPassed = Convert.ToBoolean(row["isPassed"]);
                result.Operator = Convert.ToString(row["operator"]);
                result.ResultType = Convert.ToByte(row["resultType"]);
                result.ExecuteDateTime = Convert.ToDateTime(row["dateTime"]);
                result.TaskName = Convert.ToString(row["taskName"]);
                result.DUTName = Convert.ToString(row["instrumentName"]);
                result.Category = (InstrumentCategory)Convert.ToInt16(row["category"]);
                result.DUTSN = Convert.ToString(row["instrumentSN"]);
                list.Add(result);
            }

            return list;
        }

        /// <summary>
        /// Finds another result from the same execution with the given resultType, excluding
        /// resultID itself, and returns it fully deserialized. Only the first row the reader yields
        /// is used, and null is returned when none matches or deserialization fails.
        /// </summary>
        public static DIResult LoadSameTaskResultInfo(Guid resultID, int resultType, Guid executedID)
        {
            DIResult result = null;

            // resultType is compared as a quoted string, and id != '{3}' keeps the caller's own
            // result out of the match.
            using (var cmd = new SQLiteCommand(string.Format("SELECT binaryData FROM {0} where executionId = '{1}' and resultType='{2}' and id !='{3}'",
                tableName, executedID.ToString(), resultType.ToString(), resultID.ToString()), TSQLiteHelper.Connection))
            using (var diResult = cmd.ExecuteReader())
            {
                // A single Read means any further matches are ignored.
                if (diResult.Read())
                {
                    var stream = TSQLiteHelper.GetStream(diResult, 0);
                    var type = typeof(DIResult);
                    if (type != null)
                    {
                        try
                        {
                            result = Serializer.Deserialize(type, stream) as DIResult;
                        }
                        catch (Exception) { }
                    }

                    stream.Close();
                    stream.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Pages through the whole table with no filter, returning summary-only DIResult objects in
        /// whatever order TSQLiteHelper.GetPage applies.
        /// </summary>
        public static List<DIResult> LoadPage(int offsetIndex, int count)
        {
            var ds = TSQLiteHelper.GetPage(tableName, "id,resultVersion,taskId,instrumentId,executionId,taskName,instrumentName,instrumentSN,category,resultType,operator,isPassed,dateTime", offsetIndex, count);
            var list = new List<DIResult>(ds.Tables[0].Rows.Count);

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                var result = new DIResult();
                result.Id = new Guid(Convert.ToString(row["id"]));
                result.ResultVersion = Convert.ToUInt16(row["resultVersion"]);
                result.TaskId = new Guid(Convert.ToString(row["taskId"]));
                result.DUTId = new Guid(Convert.ToString(row["instrumentId"]));
                result.ExecutionId = new Guid(Convert.ToString(row["executionId"]));
                result.IsPassed = Convert.ToBoolean(row["isPassed"]);
                result.Operator = Convert.ToString(row["operator"]);
                result.ResultType = Convert.ToByte(row["resultType"]);
                result.ExecuteDateTime = Convert.ToDateTime(row["dateTime"]);
                result.TaskName = Convert.ToString(row["taskName"]);
                result.DUTName = Convert.ToString(row["instrumentName"]);
                result.Category = (InstrumentCategory)Convert.ToInt16(row["category"]);
                result.DUTSN = Convert.ToString(row["instrumentSN"]);
                list.Add(result);
            }

            return list;
        }

        /// <summary>
        /// Wraps GetSearchPage and maps its rows the same way as the other list loaders. Pair it
        /// with GetTotalSearchCount for paging, since both apply identical filters.
        /// </summary>
        public static List<DIResult> LoadSearchPage(int offsetIndex, int count, ResultSearchCondition searchCondition)
        {
            var ds = GetSearchPage(searchCondition, offsetIndex, count);
            var list = new List<DIResult>(ds.Tables[0].Rows.Count);

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                var result = new DIResult();
                result.Id = new Guid(Convert.ToString(row["id"]));
                result.ResultVersion = Convert.ToUInt16(row["resultVersion"]);
                result.TaskId = new Guid(Convert.ToString(row["taskId"]));
                result.DUTId = new Guid(Convert.ToString(row["instrumentId"]));
                result.ExecutionId = new Guid(Convert.ToString(row["executionId"]));
                result.IsPassed = Convert.ToBoolean(row["isPassed"]);
                result.Operator = Convert.ToString(row["operator"]);
                result.ResultType = Convert.ToByte(row["resultType"]);
                result.ExecuteDateTime = Convert.ToDateTime(row["dateTime"]);
                result.TaskName = Convert.ToString(row["taskName"]);
                result.DUTName = Convert.ToString(row["instrumentName"]);
                result.Category = (InstrumentCategory)Convert.ToInt16(row["category"]);
                result.DUTSN = Convert.ToString(row["instrumentSN"]);
                list.Add(result);
            }

            return list;
        }

        /// <summary>
        /// Inserts one row through the helper's own command, with the column map built by
        /// GetInstrumentKeyValuePairs.
        /// </summary>
        public static void Add(DIResult result)
        {
            TSQLiteHelper.Add(tableName, GetInstrumentKeyValuePairs(result));
        }

        /// <summary>
        /// Same insert, but executed through the SQLiteCommand the caller supplies, so the caller
        /// controls which command and connection state it runs under.
        /// </summary>
        public static void Add(SQLiteCommand cmd, DIResult result)
        {
            TSQLiteHelper.Add(cmd, tableName, GetInstrumentKeyValuePairs(result));
        }

        /// <summary>
        /// Maps a result to column names and values for insertion. Every key must be a column from
        /// the static constructor, and Dictionary.Add would throw if a key appeared twice.
        /// </summary>
        private static Dictionary<string, object> GetInstrumentKeyValuePairs(DIResult diResult)
        {
            var kv = new Dictionary<string, object>();
            kv.Add("id", diResult.Id.ToString());
            kv.Add("resultVersion", diResult.ResultVersion);
            kv.Add("taskId", diResult.TaskId.ToString());
            kv.Add("instrumentId", diResult.DUTId.ToString());
            kv.Add("executionId", diResult.ExecutionId.ToString());
            // ResultType and Category are stored as their integer values, which the load methods
            // convert back with Convert.ToByte and an InstrumentCategory cast.
            kv.Add("resultType", (int)diResult.ResultType);
            kv.Add("operator", diResult.Operator);
            kv.Add("isPassed", diResult.IsPassed ? 1 : 0);
            // This fixed format is what the date filters in the search methods compare against and
            // what Convert.ToDateTime parses on load.
            kv.Add("dateTime", diResult.ExecuteDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
            kv.Add("taskName", diResult.TaskName);
            kv.Add("instrumentName", diResult.DUTName);
            kv.Add("category", (int)diResult.Category);
            kv.Add("instrumentSN", diResult.DUTSN);

            // The whole object is also serialized with protobuf-net into binaryData. This blob is
            // the only source LoadResultInfo and LoadSameTaskResultInfo use, so data not kept in a
            // summary column survives here.
            var stream = new MemoryStream();
            Serializer.Serialize(stream, diResult);
            kv.Add("binaryData", stream.ToArray());
            stream.Close();
            stream.Dispose();

            return kv;
        }

        /// <summary>
        /// Only builds the DELETE text, and the caller executes it. Formatting a Guid with {1} uses
        /// its default hyphenated form, the same form stored in id.
        /// </summary>
        public static string DeleteCommandText(Guid resultId)
        {
            return string.Format("Delete from {0} where id = '{1}'", tableName, resultId);
        }

        /// <summary>
        /// Builds the text that deletes every result of one instrument, matched on instrumentId.
        /// </summary>
        public static string DeleteAllInstrumentResultText(Guid instrumentId)
        {
            return string.Format("Delete from {0} where instrumentId = '{1}'", tableName, instrumentId);
        }

        /// <summary>
        /// Builds the text that deletes every result of one task, matched on taskId.
        /// </summary>
        public static string DeleteAllTaskResultText(Guid taskId)
        {
            return string.Format("Delete from {0} where taskId = '{1}'", tableName, taskId);
        }

        /// <summary>
        /// The helper builds the text that deletes all rows whose id is among the given strings.
        /// </summary>
        public static string DeleteCommandTexts(string[] ids)
        {
            return SQLiteHelper.GetDeleteCommandText(tableName, "id", ids);
        }

        /// <summary>
        /// Returns text that clears the whole Results table without running it.
        /// </summary>
        public static string DeleteAllCommandText()
        {
            return SQLiteHelper.GetDeleteAllCommandText(tableName);
        }

        /// <summary>
        /// Returns a DataSet with the summary columns of one page of matching results, newest
        /// inserted first. The filter clause mirrors GetTotalSearchCount step for step.
        /// </summary>
        public static DataSet GetSearchPage(ResultSearchCondition searchCondition, int offset, int count)
        {
            // SearchAll skips every filter and uses the helper's unfiltered page query.
            if (searchCondition.SearchAll)
            {
                return TSQLiteHelper.GetPage(tableName, "id,resultVersion,taskId,instrumentId,executionId,taskName,instrumentName,instrumentSN,category,resultType,operator,isPassed,dateTime", offset, count);
            }

            var strBuilder = new StringBuilder();
            // The selected columns are the summary columns the loaders map; binaryData is left
            // out.
            strBuilder.AppendFormat(CultureInfo.InvariantCulture, "select id,resultVersion,taskId,instrumentId,executionId,taskName,instrumentName,instrumentSN,category,resultType,operator,isPassed,dateTime from {0}", tableName);

            var have = false;

            if (!string.IsNullOrEmpty(searchCondition.DeviceName))
            {
                if (!have)
                {
                    strBuilder.Append(" where ");
                    have = true;
                }
                else strBuilder.Append(" and ");

                strBuilder.Append("instrumentName like '%");
                strBuilder.Append(EscapeSql(searchCondition.DeviceName));
                strBuilder.Append("%'");
            }

            if (!string.IsNullOrEmpty(searchCondition.DeviceSN))
            {
                if (!have)
                {
                    strBuilder.Append(" where ");
                    have = true;
                }
                else strBuilder.Append(" and ");

                strBuilder.Append("instrumentSN like '%");
                strBuilder.Append(EscapeSql(searchCondition.DeviceSN));
                strBuilder.Append("%'");
            }

            if (!string.IsNullOrEmpty(searchCondition.TestName))
            {
                if (!have)
                {
                    strBuilder.Append(" where ");
                    have = true;
                }
                else strBuilder.Append(" and ");

                strBuilder.Append("taskName like '%");
                strBuilder.Append(EscapeSql(searchCondition.TestName));
                strBuilder.Append("%'");
            }

            if (searchCondition.DeviceCategory.HasValue)
            {
                if (!have)
                {
                    strBuilder.Append(" where ");
                    have = true;
                }
                else strBuilder.Append(" and ");

                strBuilder.Append("category = '");
                strBuilder.Append(searchCondition.DeviceCategory.ToString());
                strBuilder.Append("'");
            }

            if (!string.IsNullOrEmpty(searchCondition.Operator))
            {
                if (!have)
                {
                    strBuilder.Append(" where ");
                    have = true;
                }
                else strBuilder.Append(" and ");

                strBuilder.Append("operator like '%");
                strBuilder.Append(EscapeSql(searchCondition.Operator));
                strBuilder.Append("%'");
            }

            if (searchCondition.IsPassed.HasValue)
            {
                if (!have)
                {
                    strBuilder.Append(" where ");
                    have = true;
                }
                else strBuilder.Append(" and ");

                strBuilder.Append("isPassed = '");
                strBuilder.Append(searchCondition.IsPassed.Value ? "1" : "0");
                strBuilder.Append("'");
            }

            if (searchCondition.ResultType != null)
            {
                if (!have)
                {
                    strBuilder.Append(" where ");
                    have = true;
                }
                else strBuilder.Append(" and ");

                strBuilder.Append("resultType = '");
                strBuilder.Append(searchCondition.ResultType == TResultType.file ? "0" : "1");
                strBuilder.Append("'");
            }

            if (searchCondition.ExecutedStartTime != null)
            {
                if (!have)
                {
                    strBuilder.Append(" where ");
                    have = true;
                }
                else strBuilder.Append(" and ");

                strBuilder.Append("dateTime > '");
                strBuilder.Append(searchCondition.ExecutedStartTime.Value.ToString("yyyy-MM-dd"));
                strBuilder.Append("'");
            }

            if (searchCondition.ExecutedEndTime != null)
            {
                if (!have)
                {
                    strBuilder.Append(" where ");
                    have = true;
                }
                else strBuilder.Append(" and ");

                strBuilder.Append("dateTime < '");
                strBuilder.Append(searchCondition.ExecutedEndTime.Value.Add(TimeSpan.FromMinutes(1439)).ToString("yyyy-MM-dd HH:mm:ss"));
                strBuilder.Append("'");
            }

            // rowid desc puts the most recently inserted rows first. With offset 20 and count 10,
            // the query skips the 20 newest matches and returns the next 10.
            strBuilder.Append(string.Format(" order by rowid desc limit {0} offset {1}", count, offset));
            // Runs the finished statement with no parameters, because all values are already
            // inlined in the text.
            return SelreFen.Data.SQLite.SQLiteHelper.ExecuteDataSet(TSQLiteHelper.Connection, strBuilder.ToString(), null);
        }

        /// <summary>
        /// Hands the table to the helper's reset and then runs Vacuum, so SQLite rebuilds the
        /// database file after the rows are removed.
        /// </summary>
        public static void FactoryReset()
        {
            TSQLiteHelper.FactoryReset(tableName);
            TSQLiteHelper.Vacuum();
        }
    }
}
