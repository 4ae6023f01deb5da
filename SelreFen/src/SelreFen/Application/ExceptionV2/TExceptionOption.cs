namespace SelreFen.Application.ExceptionV2
{
    /// <summary>
    /// How ExceptionManager reports a fault when it first appears: the loggers it is written to, and
    /// whether it is listed among the DiagnosableExceptions that the diagnosis centre shows.
    /// </summary>
    public class TExceptionOption
    {
        private readonly bool _diagnosable;
        private readonly DiagnosisLogger[] _loggers;

        public TExceptionOption(bool diagnosable, params DiagnosisLogger[] loggers)
        {
            _diagnosable = diagnosable;
            _loggers = loggers ?? new DiagnosisLogger[0];
        }

        public bool Diagnosable
        {
            get { return _diagnosable; }
        }

        public DiagnosisLogger[] Loggers
        {
            get { return _loggers; }
        }
    }
}
