using SelreFen.Application.Core;
using ALVENEX.Documenting.DataAccess;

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
    }
}
