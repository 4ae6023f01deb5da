using System;

namespace SelreFen.Application.ExceptionV2
{
    /// <summary>
    /// A check that DiagnosisManager runs once its NextExecutingTime is reached.
    /// </summary>
    public interface IDiagnosisable
    {
        DateTime NextExecutingTime { get; }

        IDiagnosisResult Execute();
    }
}
