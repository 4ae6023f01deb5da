/*
 * Event data carrying a read-only Argument fixed at construction and a settable Result, with the
 * Cancel flag inherited from CancelEventArgs.
 */
namespace ALVENEX.Windows.ComponentModel
{
    /// <summary>
    /// DoWork事件的参数
    /// </summary>
    public class DoWorkEventArgs : System.ComponentModel.CancelEventArgs
    {
        private readonly object mArgument;
        private object mResult;

        public DoWorkEventArgs(object aArgument)
        {
            mArgument = aArgument;
        }

        public object Argument
        {
            get { return mArgument; }
        }

        public object Result
        {
            get { return mResult; }
            set { mResult = value; }
        }
    }
}
