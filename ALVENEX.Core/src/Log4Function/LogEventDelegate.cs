/*
 * Declares callback signatures for logger exception notices, changes to the diagnosis item
 * dictionary, and changes to a handled flag.
 */
using ALVENEX.Core.Log4Function;
using System.Collections.Generic;

namespace ALVENEX.Core.Log4Function
{
    public delegate void OnOpenOrRunningExceptionNotifyHandler(FunctionalLogger sender, FunctionLog exceptionInfo, bool isHandled );
}

namespace ALVENEX.Core.Diagnosis
{
    public delegate void OnNotifyInfosChangedHandler(Dictionary<int, IDiagnosisItem> exceptions);

    public delegate void OnIsHandledChangedHandler(bool isHandled);
}
