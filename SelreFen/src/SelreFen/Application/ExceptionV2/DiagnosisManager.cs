using System;
using System.Collections.Generic;
using System.Threading;

namespace SelreFen.Application.ExceptionV2
{
    /// <summary>
    /// Runs the registered diagnosis items on a background thread, each when its NextExecutingTime
    /// is reached, and passes their results to ExceptionManager: an active fault is added, an
    /// inactive one clears its code. The lists are kept by reference, so items added to a list
    /// after it was registered are run too.
    /// </summary>
    public static class DiagnosisManager
    {
        private const int Tick = 200;

        private static readonly List<List<IDiagnosisable>> registered = new List<List<IDiagnosisable>>();
        private static Thread worker;

        public static void Register(List<IDiagnosisable> items)
        {
            if (items == null)
                return;
            lock (registered)
            {
                if (!registered.Contains(items))
                    registered.Add(items);
                if (worker == null)
                {
                    worker = new Thread(Run);
                    worker.IsBackground = true;
                    worker.Name = "DiagnosisManager";
                    worker.Start();
                }
            }
        }

        private static void Run()
        {
            while (true)
            {
                List<IDiagnosisable> due = new List<IDiagnosisable>();
                lock (registered)
                {
                    foreach (List<IDiagnosisable> items in registered)
                    {
                        IDiagnosisable[] copy;
                        try
                        {
                            // The owners fill their lists from other threads; a list caught
                            // mid-change is taken on the next tick.
                            copy = items.ToArray();
                        }
                        catch (ArgumentException)
                        {
                            continue;
                        }
                        foreach (IDiagnosisable item in copy)
                        {
                            if (item != null && item.NextExecutingTime <= DateTime.Now)
                                due.Add(item);
                        }
                    }
                }
                foreach (IDiagnosisable item in due)
                {
                    try
                    {
                        Apply(item.Execute());
                    }
                    catch (Exception)
                    {
                        // A failing check leaves the faults as they were; it is tried again.
                    }
                }
                Thread.Sleep(Tick);
            }
        }

        private static void Apply(IDiagnosisResult result)
        {
            List<TException> exceptions = new List<TException>();
            if (result is SingleDiagnosisResult)
                exceptions.Add((result as SingleDiagnosisResult).Exception);
            else if (result is MultiDiagnosisResult && (result as MultiDiagnosisResult).Exceptions != null)
                exceptions.AddRange((result as MultiDiagnosisResult).Exceptions);
            foreach (TException exception in exceptions)
            {
                if (exception == null)
                    continue;
                if (exception.Active)
                    ExceptionManager.Add(exception);
                else
                    ExceptionManager.Remove(exception.ErrorCode);
            }
        }
    }
}
