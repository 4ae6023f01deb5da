/*
 * Runs the control board's power-on diagnosis and mirrors each outcome into ExceptionManager.
 * PowerOnDiagnosis first registers the online check through InitialItems, then executes every item
 * in the shared static list. An active exception from a result is added, and an inactive one is
 * removed by its error code.
 */
using ALVENEX.Diagnosis;
using ALVENEX.Resources;
using System;
using System.Collections.Generic;
using System.Text;
using SelreFen.Application.ExceptionV2;

namespace ALVENEX.Module.Controller.Diagnosis
{
    /// <summary> 控制板上电诊断类。
    /// </summary>
    public class ControlBoardPowerOnDiagnosis
    {
        /// <summary>
        /// Static list shared across calls; InitialItems fills it before each run.
        /// </summary>
        private static List<IDiagnosisable> _diagItems = new List<IDiagnosisable>();

        public static void PowerOnDiagnosis()
        {
            InitialItems();
            // Any exception thrown by an item or by ExceptionManager ends the loop silently, so
            // items after it are not run.
            try
            {
                foreach (IDiagnosisable item in _diagItems)
                {
                    // Only SingleDiagnosisResult and MultiDiagnosisResult are handled; any other
                    // result type is ignored.
                    IDiagnosisResult result = item.Execute();
                    if (result is SingleDiagnosisResult)
                    {
                        var r = result as SingleDiagnosisResult;
                        if (r.Exception != null)
                        {
                            if (r.Exception.Active)
                                ExceptionManager.Add(r.Exception);
                            else
                                ExceptionManager.Remove(r.Exception.ErrorCode);
                        }
                    }
                    else if (result is MultiDiagnosisResult)
                    {
                        var r = result as MultiDiagnosisResult;
                        if (r.Exceptions != null)
                        {
                            // Null entries in the list are skipped; each remaining one is added or
                            // removed by its Active flag.
                            foreach (var ex in r.Exceptions)
                            {
                                if (ex != null)
                                {
                                    if (ex.Active)
                                        ExceptionManager.Add(ex);
                                    else
                                        ExceptionManager.Remove(ex.ErrorCode);
                                }
                            }
                        }
                    }
                }
            }
            catch
            { }
        }

        private static void InitialItems()
        {
            // Registers error code 203 for the control board with OnlineItemCallBack as the check.
            var onlineItem = new DiagnosisItem(BoardType.ControlBoard, 203, 20000, OnlineItemCallBack);
            _diagItems.Add(onlineItem);
        }

        private static bool OnlineItemCallBack(DiagnosisItem item)
        {
            UInt16 ec = 203;
            // When offline, builds an active exception with the localized text and the
            // SelfTestManager log option, and returns false. When online, stores an exception made
            // from the code alone, which PowerOnDiagnosis removes if it is inactive.
            if (!Controller.Entity.IsOnline)
            {
                string description = StringsManager.GetString("DiagnosisALVENEX_203");
                TExceptionOption eop = SelfTestManager.LogOption;
                TException ex_0 = new TException(ec, eop, true, description, "", "");
                item.DiagnosisResult = new SingleDiagnosisResult(ex_0);

                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(ec));
                return true;
            }
        }
    }
}
