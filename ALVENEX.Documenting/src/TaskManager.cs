using SelreFen.Application.Core;
using System;
using System.Collections.Generic;
using ALVENEX.Documenting.DataAccess;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Tools;

namespace ALVENEX.Documenting
{
    /// <summary>
    /// The documenting data as a whole: instruments, their errors, tasks and results.
    /// </summary>
    public static class TaskManager
    {
        /// <summary>
        /// A factory restore (by the supervisor or the manufacturer) empties every documenting table.
        /// </summary>
        public static void FactoryReset(Roles roles)
        {
            TableResults.FactoryReset();
            TableTasks.FactoryReset();
            TableInstruments.FactoryReset();
            TableErrors.FactoryReset();
        }

        /// <summary>
        /// The task's row takes its edited settings and instruments.
        /// </summary>
        public static void Update(TTask task)
        {
            task.UpdateTime = DateTime.Now;
            TableTasks.Update(task);
        }

        /// <summary>
        /// The task and its results are deleted; its instruments stay.
        /// </summary>
        public static void Delete(Guid taskId)
        {
            TSQLiteHelper.ExcuteCommand(new List<string>() { TableResults.DeleteAllTaskResultText(taskId), TableTasks.DeleteCommandText(taskId) });
        }
    }
}
