/*
 * Wraps exactly one TException as a diagnosis result and hands it back unchanged through
 * Exception.
 */
namespace SelreFen.Application.ExceptionV2
{
    public class SingleDiagnosisResult : IDiagnosisResult
    {
        private readonly TException _exception;

        public SingleDiagnosisResult(TException exception)
        {
            _exception = exception;
        }

        public TException Exception
        {
            get { return _exception; }
        }
    }
}
