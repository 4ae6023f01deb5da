/*
 * Hands out a single process-wide XaAsyncWorker, created on the first read of Entity and shared by
 * all later callers.
 */
using SelreFen.Application.Core;
using ALVENEX.Module.Electric.Enums;

namespace ALVENEX.Module.Electric
{   
    /// <summary>
    /// 异步Hart工作器（单例模式）
    /// </summary>
    public class AsyncHartWorker
    {   
        private static XaAsyncWorker _HartWorker = null;
        private static object _LockObject = new object();
       
        public static XaAsyncWorker Entity
        {
            get
            {
                if (_HartWorker == null)
                {
                    lock (_LockObject)
                    {
                        // The second null check inside the lock stops two threads that both saw
                        // null from each creating a worker.
                        if (_HartWorker == null) _HartWorker = new XaAsyncWorker();
                    }   
                }
                return _HartWorker;
            }
        }
    }
}
