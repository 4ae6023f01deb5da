/*
 * Each public method passes a command's arguments on to one documenting table or manager call.
 * Text arguments are converted first: filters go through ParseCondition, page numbers through
 * PageOffset and id lists through TrimIds, while blobs are read into the DI types with
 * protobuf-net. Deletes that a table only builds as SQL text are run through Execute. Result
 * searches are split into one condition per device category by ToResultConditions, then summed or
 * merged again here. That split and merge is the only real logic in this class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using ProtoBuf;
using ALVENEX.Documenting;
using ALVENEX.Documenting.DataAccess;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Results;
using ALVENEX.Documenting.Serialization.DIInstruments;
using ALVENEX.Documenting.Serialization.DIResults;
using ALVENEX.Documenting.Serialization.DITasks;
using ALVENEX.Documenting.Serialization.SearchCandition;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Tools;

namespace ALVENEX.SCPI
{
    /// <summary>
    /// The documenting data (instruments, tasks, results) as the TASK: SCPI commands reach it.
    /// Records travel as protobuf-net blobs; a search filter is a JSON object with the fields of
    /// InstrumentSearchCondition, TaskSearchCondition or DIResultSearchCandition, and an empty
    /// filter finds everything.
    /// </summary>
    public static class SCPIManager
    {
        #region Instruments
        public static int GetInstrumentCount()
        {
            return InstrumentManager.GetInstrumentCount();
        }

        public static int GetInstrumentResultCount(Guid instrumentId)
        {
            return TableResults.GetInstrumentResultCount(instrumentId);
        }

        public static List<DIInstrumentHeader> LoadInstrumentHeaders(int offset, int quantity)
        {
            return InstrumentManager.LoadInstrumentHeaders(offset, quantity);
        }

        public static List<DIResult> LoadInstrumentResultHeaders(Guid instrumentId, int offset, int quantity)
        {
            return TableResults.LoadInstrumentResult(instrumentId, offset, quantity);
        }

        public static DIInstrument LoadInstrument(Guid instrumentId)
        {
            return TableInstruments.Load(instrumentId);
        }

        /// <summary>
        /// An instrument from its blob; format is the name of its DI class (as the replies name it,
        /// e.g. DIInstrumentRTD).
        /// </summary>
        public static DIInstrument LoadDIInstrument(string format, byte[] blob)
        {
            // The format may arrive in quotes, so they are trimmed before the name is joined to
            // DIInstrument's namespace and looked up in DIInstrument's assembly. GetType with
            // false returns null for a name that has no class instead of throwing.
            Type type = typeof(DIInstrument).Assembly.GetType(typeof(DIInstrument).Namespace + "." + format.Trim('"'), false);
            // The IsAssignableFrom test keeps out other types in that namespace, which could not
            // be cast below. A missing class and a wrong class both end in the same
            // ArgumentException.
            if (type == null || !typeof(DIInstrument).IsAssignableFrom(type))
                throw new ArgumentException("Unknown instrument format: " + format);
            // The runtime type is handed to protobuf-net so the blob is read as the concrete
            // subclass rather than the base. A null blob makes the MemoryStream constructor throw
            // ArgumentNullException.
            using (MemoryStream stream = new MemoryStream(blob))
                return (DIInstrument)Serializer.Deserialize(type, stream);
        }

        public static bool IsInstrumentExit(Guid instrumentId)
        {
            return TableInstruments.IsGuidExit(instrumentId);
        }

        public static void AddInstrument(DIInstrument instrument)
        {
            TableInstruments.Add(instrument);
        }

        public static void UpdateInstrument(DIInstrument instrument)
        {
            TableInstruments.Update(instrument);
        }

        public static void DeleteInstrumentAllResult(Guid instrumentId)
        {
            // TableResults only builds the delete text; the delete itself happens when Execute
            // runs it.
            Execute(TableResults.DeleteAllInstrumentResultText(instrumentId));
        }

        public static int GetInstrumentCountByCandition(string filter)
        {
            // The filter is parsed exactly as in LoadInstrumentSearchPage, so one filter string
            // gives the same condition for the count and for the pages.
            return TableInstruments.GetTotalSearchCount(ParseCondition<InstrumentSearchCondition>(filter));
        }

        /// <summary>
        /// Page currentPage (counted from 1) of perPage instruments that match the filter, newest first.
        /// </summary>
        public static List<DIInstrumentHeader> LoadInstrumentSearchPage(int perPage, int currentPage, string filter)
        {
            return TableInstruments.LoadSearchPage(PageOffset(perPage, currentPage), perPage, ParseCondition<InstrumentSearchCondition>(filter));
        }

        public static void DeleteInstruments(string[] ids)
        {
            // Ids may arrive quoted or padded from the command line, so TrimIds strips them before
            // InstrumentManager sees them.
            InstrumentManager.DeleteInstruments(TrimIds(ids));
        }

        public static void DeleteAllInstruments()
        {
            InstrumentManager.DeleteAll();
        }
        #endregion

        #region Tasks
        public static int GetTaskCount()
        {
            return TableTasks.GetTotalCount();
        }

        public static int GetTaskResultCount(Guid taskId)
        {
            return TableResults.GetTaskResultCount(taskId);
        }

        public static List<DITask> LoadTaskHeaders(int offset, int quantity)
        {
            return TableTasks.LoadPage(offset, quantity);
        }

        public static List<DIResult> LoadTaskResultHeaders(Guid taskId, int offset, int quantity)
        {
            return TableResults.loadTaskResult(taskId, offset, quantity);
        }

        public static DITask LoadTask(Guid taskId)
        {
            return TableTasks.Load(taskId);
        }

        public static DITask LoadDITask(byte[] blob)
        {
            // Unlike LoadDIInstrument there is no format argument: the blob is always read as
            // DITask itself.
            using (MemoryStream stream = new MemoryStream(blob))
                return Serializer.Deserialize<DITask>(stream);
        }

        public static bool IsTaskExit(Guid taskId)
        {
            return TableTasks.IsGuidExit(taskId);
        }

        public static void AddTask(DITask task)
        {
            TableTasks.Add(task);
        }

        public static void UpdateTask(DITask task)
        {
            TableTasks.Update(task);
        }

        public static void DeleteTaskAllResult(Guid taskId)
        {
            Execute(TableResults.DeleteAllTaskResultText(taskId));
        }

        public static int GetTaskCountByCandition(string filter)
        {
            return TableTasks.GetTotalSearchCount(ParseCondition<TaskSearchCondition>(filter));
        }

        public static List<DITask> LoadTaskSearchPage(int perPage, int currentPage, string filter)
        {
            return TableTasks.LoadSearchPage(PageOffset(perPage, currentPage), perPage, ParseCondition<TaskSearchCondition>(filter));
        }

        public static void DeleteTasks(string[] ids)
        {
            // TableTasks builds one delete text for all the trimmed ids, and Execute runs it as a
            // single command.
            Execute(TableTasks.DeleteCommandTexts(TrimIds(ids)));
        }

        public static void DeleteAllTasks()
        {
            Execute(TableTasks.DeleteAllCommandText());
        }
        #endregion

        #region Results
        public static int GetResultCount()
        {
            return TableResults.GetTotalCount();
        }

        public static List<DIResult> LoadResultHeaders(int offset, int quantity)
        {
            return TableResults.LoadPage(offset, quantity);
        }

        public static DIResult LoadResult(Guid resultId)
        {
            return TableResults.LoadResultInfo(resultId);
        }

        public static DIResult LoadDIResult(byte[] blob)
        {
            using (MemoryStream stream = new MemoryStream(blob))
                return Serializer.Deserialize<DIResult>(stream);
        }

        public static void AddResult(DIResult result)
        {
            TableResults.Add(result);
        }

        /// <summary>
        /// The number of results that match the filter: the sum over its device categories, at most
        /// its LatestCount when that is not negative.
        /// </summary>
        public static int GetResultCountByCandition(string filter)
        {
            // Example: DeviceCategory [1, 2] gives two conditions. If they match 7 and 4 results,
            // the sum is 11. LatestCount 10 cuts that to 10, while a negative LatestCount leaves
            // 11.
            DIResultSearchCandition candition = ParseCondition<DIResultSearchCandition>(filter);
            int count = 0;
            foreach (ResultSearchCondition condition in ToResultConditions(candition))
                count += TableResults.GetTotalSearchCount(condition);
            return candition.LatestCount >= 0 ? Math.Min(count, candition.LatestCount) : count;
        }

        /// <summary>
        /// The matching results from position startIndex to endIndex (both counted, from 0), newest first.
        /// </summary>
        public static List<DIResult> LoadResultSearchPage(int startIndex, int endIndex, string filter)
        {
            DIResultSearchCandition candition = ParseCondition<DIResultSearchCandition>(filter);
            // LatestCount caps the last index. With LatestCount 10, startIndex 5 and endIndex 20,
            // endIndex becomes 9 and count becomes 5.
            if (candition.LatestCount >= 0)
                endIndex = Math.Min(endIndex, candition.LatestCount - 1);
            int count = endIndex - startIndex + 1;
            // A negative start, or a window emptied by the cap, returns an empty list without
            // querying. For example, LatestCount 0 makes endIndex -1.
            if (startIndex < 0 || count <= 0)
                return new List<DIResult>();
            List<ResultSearchCondition> conditions = ToResultConditions(candition);
            // With one category, or none, there is nothing to merge, so the table pages that
            // condition directly from startIndex.
            if (conditions.Count == 1)
                return TableResults.LoadSearchPage(startIndex, count, conditions[0]);
            // Several categories: the first endIndex + 1 of each, merged newest first.
            List<DIResult> results = new List<DIResult>();
            // Each category must supply its first endIndex + 1 rows, because any of them could
            // land inside the window once all categories are merged and sorted by ExecuteDateTime.
            foreach (ResultSearchCondition condition in conditions)
                results.AddRange(TableResults.LoadSearchPage(0, endIndex + 1, condition));
            results.Sort((a, b) => b.ExecuteDateTime.CompareTo(a.ExecuteDateTime));
            // Both GetRange bounds are clamped. With 20 merged results, startIndex 5 and count 5,
            // it takes items 5 to 9. With only 3 results it calls GetRange(3, 0) and returns an
            // empty list instead of throwing.
            return results.GetRange(Math.Min(startIndex, results.Count), Math.Max(0, Math.Min(count, results.Count - startIndex)));
        }

        public static void DeleteResults(string[] ids)
        {
            Execute(TableResults.DeleteCommandTexts(TrimIds(ids)));
        }

        public static void DeleteAllResults()
        {
            Execute(TableResults.DeleteAllCommandText());
        }

        /// <summary>
        /// Each condition copies every field of the filter except DeviceCategory, which it takes
        /// one value at a time. A null or empty DeviceCategory yields a single condition with no
        /// category.
        /// </summary>
        private static List<ResultSearchCondition> ToResultConditions(DIResultSearchCandition candition)
        {
            List<ResultSearchCondition> conditions = new List<ResultSearchCondition>();
            List<int> categories = candition.DeviceCategory;
            int categoryCount = categories == null || categories.Count == 0 ? 1 : categories.Count;
            for (int i = 0; i < categoryCount; i++)
            {
                ResultSearchCondition condition = new ResultSearchCondition();
                condition.DeviceName = candition.DeviceName;
                condition.DeviceSN = candition.DeviceSN;
                condition.TestName = candition.TestName;
                condition.ResultType = candition.ResultType;
                condition.Operator = candition.Operator;
                condition.IsPassed = candition.IsPassed;
                condition.ExecutedStartTime = candition.ExecutedStartTime;
                condition.ExecutedEndTime = candition.ExecutedEndTime;
                if (categories != null && categories.Count > 0)
                    condition.DeviceCategory = categories[i];
                // SearchAll is true only when no field, category included, is set. A filter that
                // gives nothing but one category therefore still searches by that category.
                condition.SearchAll = string.IsNullOrEmpty(condition.DeviceName) && string.IsNullOrEmpty(condition.DeviceSN)
                    && string.IsNullOrEmpty(condition.TestName) && !condition.ResultType.HasValue && string.IsNullOrEmpty(condition.Operator)
                    && !condition.IsPassed.HasValue && !condition.ExecutedStartTime.HasValue && !condition.ExecutedEndTime.HasValue
                    && !condition.DeviceCategory.HasValue;
                conditions.Add(condition);
            }
            return conditions;
        }
        #endregion

        /// <summary>
        /// The filter's fields over a new condition; an empty filter leaves it as new (for the
        /// instrument and task conditions: SearchAll), a filter with fields searches by them.
        /// </summary>
        private static T ParseCondition<T>(string filter) where T : new()
        {
            T condition = new T();
            // A null, empty or whitespace-only filter skips parsing. PopulateObject sets only the
            // properties the JSON names, so every other field keeps its constructor value.
            if (!string.IsNullOrEmpty(filter) && filter.Trim().Length > 0)
            {
                JsonConvert.PopulateObject(filter, condition);
                // When the JSON leaves SearchAll out, PopulateObject keeps its new value, so it is
                // cleared here and the other fields decide the search. The test is a plain text
                // search of the whole filter string.
                if (condition is InstrumentSearchCondition && !filter.Contains("SearchAll"))
                    (condition as InstrumentSearchCondition).SearchAll = false;
                if (condition is TaskSearchCondition && !filter.Contains("SearchAll"))
                    (condition as TaskSearchCondition).SearchAll = false;
            }
            return condition;
        }

        private static int PageOffset(int perPage, int currentPage)
        {
            // currentPage counts from 1, and 0 or a negative page is treated as page 1. With
            // perPage 20, page 0 or 1 gives offset 0 and page 3 gives offset 40.
            return Math.Max(0, currentPage - 1) * perPage;
        }

        private static string[] TrimIds(string[] ids)
        {
            // Each id loses surrounding whitespace and then surrounding double quotes, so ' "abc"
            // ' becomes abc. A null array or a null element throws NullReferenceException.
            string[] trimmed = new string[ids.Length];
            for (int i = 0; i < ids.Length; i++)
                trimmed[i] = ids[i].Trim().Trim('"');
            return trimmed;
        }

        private static void Execute(string commandText)
        {
            // ExcuteCommand takes a list of commands, so the single command is wrapped in a
            // one-item list.
            TSQLiteHelper.ExcuteCommand(new List<string>() { commandText });
        }
    }
}
