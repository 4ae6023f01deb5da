namespace SelreFen.OS.Async
{
    /// <summary>
    /// A call queued on an asynchronous worker (ALVENEX.Module.Electric.XaAsyncWorker): its callback, the
    /// parameter and user data the callback reads, and how often it runs. With times N > 0 the call is done
    /// after a successful run or after N failed runs (a failed run is tried again at once); with times -1 it
    /// is a standing call that runs again every round, after a failed run too.
    /// </summary>
    public class XAsyncCall
    {
        private readonly object param;
        private readonly object userData;
        private readonly XAsyncCallBack callBack;
        private int times;
        private bool executeFlag = false;
        private bool requiredToCall = true;

        public XAsyncCall(object param, XAsyncCallBack callBack, int times)
            : this(param, callBack, times, null)
        {
        }

        public XAsyncCall(object param, XAsyncCallBack callBack, int times, object userData)
        {
            this.param = param;
            this.callBack = callBack;
            this.times = times;
            this.userData = userData;
        }

        public object Param
        {
            get { return param; }
        }

        public object UserData
        {
            get { return userData; }
        }

        public XAsyncCallBack CallBack
        {
            get { return callBack; }
        }

        /// <summary>
        /// Whether the call still has to run; the callback may clear it to end the call.
        /// </summary>
        public bool RequiredToCall
        {
            get { return requiredToCall; }
            set { requiredToCall = value; }
        }

        /// <summary>
        /// Whether a failed run is run again at once, before the other calls.
        /// </summary>
        public bool RequiredToRetry
        {
            get { return requiredToCall && times > 0; }
        }

        /// <summary>
        /// The worker sets the result of each run here; a run uses one of the call's times.
        /// </summary>
        public bool ExecuteFlag
        {
            get { return executeFlag; }
            set
            {
                executeFlag = value;
                if (times > 0) times--;
                if (value ? times != -1 : times == 0) requiredToCall = false;
            }
        }
    }
}
