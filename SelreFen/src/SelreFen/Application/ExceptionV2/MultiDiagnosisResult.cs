using System.Collections.Generic;

namespace SelreFen.Application.ExceptionV2
{
    /// <summary>
    /// The result of a check that reports several codes at once.
    /// </summary>
    public class MultiDiagnosisResult : IDiagnosisResult
    {
        private readonly List<TException> _exceptions;

        public MultiDiagnosisResult(List<TException> exceptions)
        {
            _exceptions = exceptions;
        }

        public List<TException> Exceptions
        {
            get { return _exceptions; }
        }
    }
}
