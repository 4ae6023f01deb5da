using System.Collections.Generic;

namespace SelreFen.Application.ExceptionV2
{
    public delegate void OnExceptionDiagnosedHandler(List<TException> exceptions);

    /// <summary>
    /// Holds the faults present now, one per error code. A fault is written to the loggers of its
    /// option when it first appears; the diagnosable ones are handed to OnExceptionDiagnosed
    /// whenever their list changes.
    /// </summary>
    public static class ExceptionManager
    {
        private static readonly object syncObject = new object();
        private static readonly List<TException> exceptions = new List<TException>();

        /// <summary>
        /// Called with the whole list of diagnosable faults after it changes, on the thread that
        /// changed it.
        /// </summary>
        public static OnExceptionDiagnosedHandler OnExceptionDiagnosed;

        public static List<TException> DiagnosableExceptions
        {
            get
            {
                lock (syncObject)
                {
                    return exceptions.FindAll(IsDiagnosable);
                }
            }
        }

        /// <summary>
        /// Records an active fault. A fault already held under the same code is replaced, and it is
        /// logged again only if it had gone in between.
        /// </summary>
        public static void Add(TException exception)
        {
            if (exception == null || !exception.Active)
                return;
            TException old;
            lock (syncObject)
            {
                int index = exceptions.FindIndex(e => e.ErrorCode == exception.ErrorCode);
                old = index < 0 ? null : exceptions[index];
                if (index < 0)
                    exceptions.Add(exception);
                else
                    exceptions[index] = exception;
            }
            if (old == null && exception.Option != null)
            {
                foreach (DiagnosisLogger logger in exception.Option.Loggers)
                {
                    if (logger != null)
                        logger.Write(exception);
                }
            }
            bool changed = old == null || old.Message != exception.Message || IsDiagnosable(old) != IsDiagnosable(exception);
            if (changed && (IsDiagnosable(exception) || (old != null && IsDiagnosable(old))))
                NotifyDiagnosed();
        }

        /// <summary>
        /// Clears the fault held under errorCode, if any.
        /// </summary>
        public static void Remove(ushort errorCode)
        {
            TException old;
            lock (syncObject)
            {
                int index = exceptions.FindIndex(e => e.ErrorCode == errorCode);
                if (index < 0)
                    return;
                old = exceptions[index];
                exceptions.RemoveAt(index);
            }
            if (IsDiagnosable(old))
                NotifyDiagnosed();
        }

        /// <summary>
        /// The fault held under errorCode, or null when that code is not present.
        /// </summary>
        public static TException Find(ushort errorCode)
        {
            lock (syncObject)
            {
                return exceptions.Find(e => e.ErrorCode == errorCode);
            }
        }

        private static bool IsDiagnosable(TException exception)
        {
            return exception.Option != null && exception.Option.Diagnosable;
        }

        private static void NotifyDiagnosed()
        {
            OnExceptionDiagnosedHandler handler = OnExceptionDiagnosed;
            if (handler != null)
                handler(DiagnosableExceptions);
        }
    }
}
