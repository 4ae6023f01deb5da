/*
 * Keeps a static table of active diagnosis items keyed by ItemId and tells listeners when it
 * changes. AddOrUpdate inserts or replaces an item and writes a function log entry only on first
 * insertion. The delete and clear methods remove entries. Every change to the table runs
 * NotifyToShow, which raises OnNotifyInfosChanged with the table and then sets IsExcpHandled to
 * true only when the table is empty. Ids are grouped by hundreds, so each clear method drops one
 * board's items at once.
 */
using ALVENEX.Core.Log4Function;
using System;
using System.Collections.Generic;
using System.Linq;
namespace ALVENEX.Core.Diagnosis
{
    public class SmartDiagnosisCore
    {
        public static event OnIsHandledChangedHandler OnIsHandledChanged;
        public static event OnNotifyInfosChangedHandler OnNotifyInfosChanged;

        static FunctionalLogger functionalLogger = null;

        public static FunctionalLogger FunctionalLogger
        {
            get { return SmartDiagnosisCore.functionalLogger; }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so callers see every later change.
        /// </summary>
        public static Dictionary<int, IDiagnosisItem> Exceptions
        {
            get { return SmartDiagnosisCore.exceptions; }
        }

        static Dictionary<int, IDiagnosisItem> exceptions = new Dictionary<int, IDiagnosisItem>();
        public static void AddOrUpdate(IDiagnosisItem diagnosisItem)
        {
            // Replacing an existing id refreshes its data but writes no new log entry, so a
            // repeated fault is logged once until it is deleted.
            if (exceptions.Keys.Contains(diagnosisItem.ItemId))
            {
                exceptions[diagnosisItem.ItemId] = diagnosisItem;
            }
            else
            {
                exceptions.Add(diagnosisItem.ItemId, diagnosisItem);
                FunctionLog log = new FunctionLog(DateTime.UtcNow,
                    diagnosisItem.Level,
                    diagnosisItem.FuncId,
                    diagnosisItem.SubFuncId,
                    0,
                    diagnosisItem.Name,
                    diagnosisItem.ValueText,
                    "",
                    diagnosisItem.Description);
                // Logging is skipped while no logger is set.
                if (FunctionalLogger != null)
                    FunctionalLogger.LogFunc(log);

            }
            // This also runs for replacements, so listeners are told even when only an item's
            // content changed.
            NotifyToShow();
        }

        public static void Delete(IDiagnosisItem diagnosisItem)
        {
            if (exceptions.Keys.Contains(diagnosisItem.ItemId))
            {
                exceptions.Remove(diagnosisItem.ItemId);
                NotifyToShow();
            }
        }

        public static void DeleteIfExist(int itemId)
        {
            if (exceptions.Keys.Contains(itemId))
            {
                exceptions.Remove(itemId);
                NotifyToShow();
            }
        }

        public static void ClearControllerBoardError()
        {
            if (exceptions.Count > 0)
            {
                // The keys are copied to a list first, because removing entries while enumerating
                // the dictionary's own Keys would throw.
                List<int> itemIds = exceptions.Keys.ToList();
                bool canNotify = false;
                foreach (int itemId in itemIds)
                {
                    // Integer division groups ids by hundreds: ids 100 to 199 give 1 and are
                    // removed, while 250 gives 2 and -150 gives -1, so both are kept.
                    if ((itemId / 100) == 1)
                    {
                        exceptions.Remove(itemId);
                        canNotify = true;
                    }
                }
                // Listeners are notified only if at least one item was removed.
                if (canNotify)
                {
                    NotifyToShow();
                }
            }
        }
        public static void ClearElectricBoardError()
        {
            List<int> itemIds = exceptions.Keys.ToList();
            bool canNotify = false;
            foreach (int itemId in itemIds)
            {
                // Removes ids 200 to 299. With an empty table the loop does nothing and no
                // notification is sent.
                if ((itemId / 100) == 2)
                {
                    exceptions.Remove(itemId);
                    canNotify = true;
                }
            }
            if (canNotify)
            {
                NotifyToShow();
            }
        }

        private static void NotifyToShow()
        {
            if (OnNotifyInfosChanged != null)
            {
                // The table itself is passed, so subscribers receive the same dictionary instance.
                OnNotifyInfosChanged(exceptions);
            }
            // Handled means nothing is outstanding: deleting the last remaining item sets it to
            // true.
            if (exceptions.Count == 0)
            {
                IsExcpHandled = true;
            }
            else
            {
                IsExcpHandled = false;
            }
        }

        private static bool _isExcpHandled = true;
        public static bool IsExcpHandled
        {
            get { return SmartDiagnosisCore._isExcpHandled; }
            set
            {
                SmartDiagnosisCore._isExcpHandled = value;
                // The event fires on every assignment, even when the value is unchanged, so each
                // NotifyToShow also raises OnIsHandledChanged.
                if (OnIsHandledChanged != null)
                    OnIsHandledChanged(value);
            }
        }
    }
}
