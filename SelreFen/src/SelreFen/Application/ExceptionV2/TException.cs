/*
 * Holds one diagnosed fault as an immutable value: a code, its reporting option, whether it is
 * currently active, and message, reason and solution texts. All constructors funnel into the
 * six-argument one, which replaces null texts with empty strings.
 */
namespace SelreFen.Application.ExceptionV2
{
    /// <summary>
    /// One diagnosed fault: its code, how it is reported (option) and whether it is present now.
    /// TException(code) alone is the inactive form a passing check returns to clear that code.
    /// </summary>
    public class TException
    {
        private readonly ushort _errorCode;
        private readonly TExceptionOption _option;
        private readonly bool _active;
        private readonly string _message;
        private readonly string _reason;
        private readonly string _solution;

        /// <summary>
        /// Gives the cleared form: Option null, Active false and all three texts empty, so only
        /// ErrorCode carries meaning.
        /// </summary>
        public TException(ushort errorCode)
            : this(errorCode, null, false, string.Empty, string.Empty, string.Empty)
        {
        }

        public TException(ushort errorCode, TExceptionOption option, bool active, string message)
            : this(errorCode, option, active, message, string.Empty, string.Empty)
        {
        }

        public TException(ushort errorCode, TExceptionOption option, bool active, string message, string reason, string solution)
        {
            _errorCode = errorCode;
            // Option is stored unchecked and may be null.
            _option = option;
            _active = active;
            // Null texts become empty, so readers can use Message, Reason and Solution without
            // null checks.
            _message = message ?? string.Empty;
            _reason = reason ?? string.Empty;
            _solution = solution ?? string.Empty;
        }

        public ushort ErrorCode
        {
            get { return _errorCode; }
        }

        public TExceptionOption Option
        {
            get { return _option; }
        }

        public bool Active
        {
            get { return _active; }
        }

        public string Message
        {
            get { return _message; }
        }

        public string Reason
        {
            get { return _reason; }
        }

        public string Solution
        {
            get { return _solution; }
        }
    }
}
