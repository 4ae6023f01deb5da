using System;

namespace ALVENEX.Documenting
{
    /// <summary>
    /// A broken rule of the documenting model (a conversion given nothing to convert).
    /// </summary>
    public class TaskException : Exception
    {
        public TaskException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Throws a TaskException with the message when the condition does not hold.
        /// </summary>
        public static void Assert(bool condition, string message)
        {
            if (!condition)
                throw new TaskException(message);
        }
    }
}
