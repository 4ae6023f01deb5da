/*
 * Holds one instrument's outcome in a task run and converts it to and from the stored DIResult.
 * Saving reduces the task and the instrument to their ids plus copies of their names, serial and
 * category, and wraps the recorded points in a DIResultData. Loading fetches the task and the
 * instrument again by id through TableTasks and TableInstruments. It then regroups the stored
 * contact points by repeat and by switch state. DIResult has no member for the standards, so a
 * loaded result always has an empty Standards list.
 */
using System;
using System.Collections.Generic;
using SelreFen.Application.Core;
using ALVENEX.Documenting.DataAccess;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Serialization.DIResults;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Results
{
    /// <summary>
    /// The result of one instrument (DUTInstrument) in a run of a task: who ran it, when, whether it passed,
    /// the recorded points (ResultData) and the standards used. The results of the instruments of one run share
    /// ExecutionId. Stored as a DIResult.
    /// </summary>
    public class TResult
    {
        public Guid Id { get; set; }
        public TResultType ResultType { get; set; }
        public bool IsPassed { get; set; }
        public string Operator { get; set; }
        public DateTimeEx ExecuteDateTime { get; set; }
        public Guid ExecutionId { get; set; }
        public TResultData ResultData { get; set; }
        public TTask Task { get; set; }
        public TInstrument DUTInstrument { get; set; }
        public List<TStandard> Standards { get; set; }

        /// <summary>
        /// Reads DUTInstrument.Id with no null check, so it throws a NullReferenceException while
        /// DUTInstrument is null.
        /// </summary>
        public Guid DUTId
        {
            get { return DUTInstrument.Id; }
        }

        public TResult(TResultType resultType, bool isPassed, string operatorName, DateTimeEx executeDateTime, Guid executionId,
            TResultData resultData, TTask task, TInstrument dutInstrument, List<TStandard> standards)
        {
            // Every construction gets a new Id. The load path replaces it with the stored Id
            // through an object initializer, which runs after this constructor.
            Id = Guid.NewGuid();
            ResultType = resultType;
            IsPassed = isPassed;
            Operator = operatorName;
            ExecuteDateTime = executeDateTime;
            ExecutionId = executionId;
            ResultData = resultData;
            Task = task;
            DUTInstrument = dutInstrument;
            // A null list becomes an empty one, so Standards is never null after construction.
            Standards = standards ?? new List<TStandard>();
        }

        /// <summary>
        /// Needs Task and DUTInstrument to be set, because their ids, names, category and serial
        /// are read with no null checks. A null result maps to null.
        /// </summary>
        public static implicit operator DIResult(TResult result)
        {
            if (result == null) return null;
            return new DIResult
            {
                Id = result.Id,
                TaskId = result.Task.Id,
                DUTId = result.DUTId,
                ExecutionId = result.ExecutionId,
                IsPassed = result.IsPassed,
                Operator = result.Operator,
                ResultType = (byte)result.ResultType,
                ExecuteDateTime = result.ExecuteDateTime,
                TaskName = result.Task.Name,
                DUTName = result.DUTInstrument.Name,
                Category = result.DUTInstrument.Category,
                DUTSN = result.DUTInstrument.SN,
                ResultData = new DIResultData(result.ResultData),
            };
        }

        /// <summary>
        /// A kept result with the task and the instrument it belongs to (loaded by their ids) and its recorded points.
        /// </summary>
        public static implicit operator TResult(DIResult diResult)
        {
            if (diResult == null) return null;
            TInstrument instrument = TableInstruments.Load(diResult.DUTId);
            TResultData data = new TResultData();
            // When the DIResultData or either of its lists is missing, the matching list stays
            // empty and nothing fails.
            if (diResult.ResultData != null && diResult.ResultData.ProcessResultPointLists != null)
                foreach (DIProcessResultPointList list in diResult.ResultData.ProcessResultPointLists)
                    data.ProcessResultPointLists.Add((TProcessResultPointList)list);
            if (diResult.ResultData != null && diResult.ResultData.ContactResultPointLists != null)
                foreach (DIContactResultPointList list in diResult.ResultData.ContactResultPointLists)
                {
                    // Holds one dictionary per repeat, indexed by RepeatIndex and keyed by the
                    // switch state as an int.
                    var repeats = new List<Dictionary<int, TContactResultPoint>>();
                    foreach (DIContactResultPoint point in list.Points)
                    {
                        var contact = new TContactResultPoint(point);
                        // Fills the gaps in repeat order. For example, points with RepeatIndex 0
                        // and 2 grow the list to three entries, and repeat 1 is left as an empty
                        // dictionary.
                        while (repeats.Count <= contact.RepeatIndex)
                            repeats.Add(new Dictionary<int, TContactResultPoint>());
                        // A later point with the same repeat and state replaces the earlier one.
                        repeats[contact.RepeatIndex][(int)contact.SWState] = contact;
                    }
                    data.ContactResultPointLists.Add(new TContactResultPointList(repeats, instrument));
                }
            return new TResult((TResultType)diResult.ResultType, diResult.IsPassed, diResult.Operator, diResult.ExecuteDateTime,
                diResult.ExecutionId, data, TableTasks.Load(diResult.TaskId), instrument, null) { Id = diResult.Id };
        }
    }
}
