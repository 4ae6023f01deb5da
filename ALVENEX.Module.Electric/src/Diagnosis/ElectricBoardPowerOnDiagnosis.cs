/*
 * Picks the electric board checks from the board's online state and records their outcomes in
 * ExceptionManager. Each item's callback reads the Electricity fault flags and stores a
 * SingleDiagnosisResult on the item. PowerOnDiagnosis executes the items in list order and applies
 * each result before running the next item. Item 11 runs last and looks up codes in
 * ExceptionManager, so it relies on the earlier items having been applied first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SelreFen.Application.ExceptionV2;
using ALVENEX.Diagnosis;
using ALVENEX.Resources;
using ALVENEX.Module.Controller;

namespace ALVENEX.Module.Electric.Diagnosis
{
    /// <summary>
    /// Runs the board self-checks once at power-on and syncs each result into the exception
    /// manager: active results are added, inactive ones clear the same error code.
    /// </summary>
    public class ElectricBoardPowerOnDiagnosis
    {
        /// <summary>
        /// Shared by every call. Nothing in this class clears it, so items added by InitialItems
        /// accumulate.
        /// </summary>
        static List<SelreFen.Application.ExceptionV2.IDiagnosisable> _diagItems = new List<SelreFen.Application.ExceptionV2.IDiagnosisable>();

        public static void PowerOnDiagnosis()
        {
            // With the electric module disabled no items are built and no exceptions are touched.
            if (!Electricity.Enabled)
                return;

            // Items are appended to a static list, so a second call runs every earlier item again
            // as well.
            InitialItems();

            // One try wraps the whole loop. An exception from any item ends the pass, the items
            // after it are not run, and nothing is rethrown.
            try
            {
                foreach (var item in _diagItems)
                {
                    IDiagnosisResult result = item.Execute();

                    // A result that is neither SingleDiagnosisResult nor MultiDiagnosisResult, or
                    // is null, matches neither branch and changes nothing.
                    if ((result is SingleDiagnosisResult))
                    {
                        SingleDiagnosisResult singleResult = result as SingleDiagnosisResult;
                        // A result with no exception leaves ExceptionManager as it was for that
                        // item.
                        if (null != singleResult.Exception)
                        {
                            if (singleResult.Exception.Active)
                                ExceptionManager.Add(singleResult.Exception);
                            else
                                ExceptionManager.Remove(singleResult.Exception.ErrorCode);
                        }
                    }
                    else if ((result is MultiDiagnosisResult))
                    {
                        MultiDiagnosisResult multiResult = result as MultiDiagnosisResult;
                        if (null != multiResult.Exceptions)
                        {
                            // Each entry is handled on its own, so one list can both add some
                            // codes and clear others. Null entries are skipped.
                            foreach (var exception in multiResult.Exceptions)
                            {
                                if (null != exception)
                                {
                                    if (exception.Active)
                                        ExceptionManager.Add(exception);
                                    else
                                        ExceptionManager.Remove(exception.ErrorCode);
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// IsOnline is read once here to choose the set. Offline builds 313 then 11; online builds
        /// 301, 302, 303 then 11. Item 11 is appended last in both cases so that the earlier
        /// results are already in ExceptionManager when it looks them up.
        /// </summary>
        private static void InitialItems()
        {
            //Electric Board Device Check
            if (!Electricity.Entity.IsOnline)
            {
                DiagnosisItem alvenex_313 = new DiagnosisItem(BoardType.ElectricBoard, 313, 10000, EleboardInitItemCallback);
                _diagItems.Add(alvenex_313);
            }
            else
            {
                //AD7190 
                DiagnosisItem alvenex_301 = new DiagnosisItem(BoardType.ElectricBoard, 301, 10000, AD7190ItemCallback);
                _diagItems.Add(alvenex_301);

                //AD7193
                DiagnosisItem alvenex_302 = new DiagnosisItem(BoardType.ElectricBoard, 302, 10000, AD7193ItemCallback);
                _diagItems.Add(alvenex_302);

                //EEPROM
                DiagnosisItem alvenex_303 = new DiagnosisItem(BoardType.ElectricBoard, 303, 10000, EEPROMItemCallback);
                _diagItems.Add(alvenex_303);
            }

            //Electric Board
            DiagnosisItem alvenex_011 = new DiagnosisItem(BoardType.ElectricBoard, 11, 10000, ElectricBoardItemCallback);
            _diagItems.Add(alvenex_011);
        }

        /// <summary>
        /// Normal only when all three AD7190 flags are clear; any one set fails the check.
        /// </summary>
        private static bool IsAD7190Normal()
        {
            return !Electricity.Entity.Exception.AD7190NoINT && !Electricity.Entity.Exception.AD7190NotOnline && !Electricity.Entity.Exception.AD7190Reseted;
        }

        private static bool IsAD7193Normal()
        {
            return !Electricity.Entity.Exception.AD7193NoINT && !Electricity.Entity.Exception.AD7193NotOnline && !Electricity.Entity.Exception.AD7193Reseted;
        }

        /// <summary>
        /// Any of the memory, calibration CRC or missing calibration flags makes the EEPROM check
        /// fail.
        /// </summary>
        private static bool IsEEPROMNormal()
        {
            return !Electricity.Entity.Exception.MemeoryError && !Electricity.Entity.Exception.CalDataCrcError && !Electricity.Entity.Exception.CalDataNotExist;
        }

        #region Item callbacks
        /// <summary>
        /// （313）
        /// </summary>
        private static bool EleboardInitItemCallback(DiagnosisItem item)
        {
            // Reads IsOnline again when the item runs, instead of using the value InitialItems saw
            // when it chose the items.
            bool bHasException = !Electricity.Entity.IsOnline;
            ushort errCode = 313;
            if (bHasException)
            {
                // Built with LogOption, while summary item 11 uses ProptOption.
                TExceptionOption option = SelfTestManager.LogOption;
                string exString = StringsManager.GetString("DiagnosisALVENEX_313");
                // The third constructor argument marks the exception active, which makes
                // PowerOnDiagnosis add it. The false return reports the failed check to the item.
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode, option, true, exString));
                return false;
            }
            else
            {
                // An inactive exception with the same code is returned so that PowerOnDiagnosis
                // removes any earlier 313 entry.
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode));
                return true;
            }
        }

        /// <summary>
        /// （303）
        /// </summary>
        private static bool EEPROMItemCallback(DiagnosisItem item)
        {
            bool bHasException = !IsEEPROMNormal();
            ushort errCode = 303;
            if (bHasException)
            {
                TExceptionOption option = SelfTestManager.LogOption;
                string exString = StringsManager.GetString("DiagnosisALVENEX_303");
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode,option, true, exString));
                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode));
                return true;
            }
        }

        /// <summary>
        /// （301）
        /// </summary>
        private static bool AD7190ItemCallback(DiagnosisItem item)
        {
            // Same pattern as 303, driven by the AD7190 flags; 302 below uses the AD7193 flags.
            bool bHasException = !IsAD7190Normal();
            ushort errCode = 301;
            if (bHasException)
            {
                TExceptionOption option = SelfTestManager.LogOption;
                string exString = StringsManager.GetString("DiagnosisALVENEX_301");
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode,option, true, exString));
                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode));
                return true;
            }
        }

        /// <summary>
        /// （302）
        /// </summary>
        private static bool AD7193ItemCallback(DiagnosisItem item)
        {
            bool bHasException = !IsAD7193Normal();
            ushort errCode = 302;
            if (bHasException)
            {
                TExceptionOption option = SelfTestManager.LogOption;
                string exString = StringsManager.GetString("DiagnosisALVENEX_302");
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode,option, true, exString));
                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode));
                return true;
            }
        }
        #endregion

        /// <summary>
        /// （11）
        /// </summary>
        private static bool ElectricBoardItemCallback(DiagnosisItem item)
        {
            // Item 11 summarises the offline (313) and memory (303) results.
            ushort[] errCodes = {313,303};

            ushort errCode = 11;
            string foundCodes = string.Empty;
            // Example: online with CalDataCrcError set, 303 has already been added. Find(313)
            // returns null and foundCodes stays empty. Find(303) succeeds, foundCodes becomes "303
            // ", and the result is an active 11 whose message has 303 formatted in.
            foreach(ushort itemError in errCodes)
            {
                if (null != ExceptionManager.Find(itemError))
                {
                    foundCodes += itemError + " ";
                }
                // Checked inside the loop, so the first code found ends the check and only that
                // code is formatted into the message.
                if (!string.IsNullOrEmpty(foundCodes))
                {
                    TExceptionOption option = SelfTestManager.ProptOption;
                    // The placeholder receives itemError, the code found on this pass, rather than
                    // the accumulated foundCodes string.
                    string exString = string.Format(StringsManager.GetString("DiagnosisALVENEX_011"),itemError);
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode, option, true, exString));
                    return false;
                }
            }
            // When neither code is present, an inactive 11 is returned so that PowerOnDiagnosis
            // clears any earlier summary entry.
            item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode));
            return true;
        }
    }
}
