/*
 * Builds four main-board voltage checks, function IDs 105 to 108 for the 24V, 12V, 5V and 3.3V
 * rails, each with a 10000 ms interval, and registers them with DiagnosisManager once, from the
 * static constructor. Each callback reads a voltage from SelfTestManager.MainboardLiveData,
 * compares it with its pair of limits in DiagnosisParams and stores a SingleDiagnosisResult on the
 * item. A static counter per rail filters short out-of-range spells. Only a reading that stays out
 * of range long enough yields a result with the logging option and localized text, and the
 * callback then returns false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SelreFen.Application.ExceptionV2;
using SelreFen.Application.Core;
using SelreFen.IO;
using SelreFen.IO.Profile;
using ALVENEX.Resources;
using SelreFen.Conversion;
using ALVENEX.Core;

namespace ALVENEX.Diagnosis
{
    /// <summary>
    /// 主板诊断功能集合（不可作为类对象使用）
    /// </summary>
    public static class MainBoardMapping
    {
        #region Field
        /// <summary>
        /// 设置电压精准度，默认3位小数
        /// </summary>
        private static int _decimals = 3;

        /// <summary>
        /// Shared by every InitItems call. Items are appended and never removed here, so calling
        /// InitItems again adds four more items to the same list.
        /// </summary>
        private static List<IDiagnosisable> _diagItems = new List<IDiagnosisable>();
        /// <summary>
        /// 当前设备类型
        /// </summary>
        public static DeviceType ControlType = DeviceType.Unknown;

        
        /// <summary>
        /// Compared with the counter value before its increment, so four consecutive bad readings
        /// are tolerated and the fifth one is reported.
        /// </summary>
        private const int MAX_RETRY = 3;
        /// <summary>
        /// One counter per rail, counting consecutive out-of-range readings. They are static, so
        /// each count survives between executions and is shared by any item using the same
        /// callback.
        /// </summary>
        private static int retry_105 = 0;
        private static int retry_106 = 0;
        private static int retry_107 = 0;
        private static int retry_108 = 0;

        #region Item
        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// Runs before the first access to any static member, including a write to ControlType, so
        /// InitItems always sees ControlType at its initial Unknown value here.
        /// </summary>
        static MainBoardMapping()
        {
            InitItems(ControlType);
            DiagnosisManager.Register(_diagItems);
        }
        #endregion

        #region Methods

        /// <summary>
        /// 初始化元件
        /// </summary>
        public static void InitItems(DeviceType controlType)
        {
            DiagnosisItem item;
            // The controlType argument plays no part in which items are built, so the same four
            // items come out for every device type.
            item = new DiagnosisItem(BoardType.MainBoard, 105, 10000, new Func<DiagnosisItem, bool>(Vol_24VItemCallBack));
            _diagItems.Add(item);
            item = new DiagnosisItem(BoardType.MainBoard, 106, 10000, new Func<DiagnosisItem, bool>(Vol_12VItemCallBack));
            _diagItems.Add(item);
            item = new DiagnosisItem(BoardType.MainBoard, 107, 10000, new Func<DiagnosisItem, bool>(Vol_5VItemCallBack));
            _diagItems.Add(item);
            item = new DiagnosisItem(BoardType.MainBoard, 108, 10000, new Func<DiagnosisItem, bool>(Vol_3_3VItemCallBack));
            _diagItems.Add(item);

        }

        private static bool Vol_24VItemCallBack(DiagnosisItem item)
        {
            float vol24V = SelfTestManager.MainboardLiveData.SysVoltage;
            float highLimit = DiagnosisParams.MB24VHighLimit;
            float lowLimit = DiagnosisParams.MB24VLowLimit;
            // A reading exactly equal to either limit counts as valid.
            bool unvalid = vol24V > highLimit || vol24V < lowLimit;

            ushort errCode = 105;

            if (unvalid)
            {
                // Trace starting with the counter at 0: bad readings one to four test 0, 1, 2 and
                // 3 against 3 and take the else branch. The fifth tests 4 > 3 and reports. The
                // counter keeps climbing, so every further bad reading reports too until a good
                // one resets it.
                if (retry_105++ > MAX_RETRY)
                {
                    TExceptionOption option = SelfTestManager.LogOption;
                    string desp = StringsManager.GetString("DiagnosisALVENEX_105");
                    // The localized text is a format string whose first placeholder receives the
                    // voltage, formatted with DiagnosisParams.Decimals.
                    desp = string.Format(desp, TextConverter.Format(vol24V, DiagnosisParams.Decimals, false));
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(
                        errCode, option, true, desp, "", ""));
                    return false;
                }
                else
                {
                    // While the streak is still within the tolerated count, the item gets a result
                    // built from the code alone and the callback reports success.
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode));
                    return true;
                }
            }
            else
            {
                // Any in-range reading clears the streak, so the five-in-a-row count starts over.
                retry_105 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode));
                return true;
            }
        }

        /// <summary>
        /// Same filter as the 24V check, applied to Voltage_12V with code 106 and counter
        /// retry_106.
        /// </summary>
        private static bool Vol_12VItemCallBack(DiagnosisItem item)
        {
            float vol12V = SelfTestManager.MainboardLiveData.Voltage_12V;
            float highLimit = DiagnosisParams.MB12VHighLimit;
            float lowLimit = DiagnosisParams.MB12VLowLimit;
            bool unvalid = vol12V > highLimit || vol12V < lowLimit;

            ushort errCode = 106;

            if (unvalid)
            {
                if (retry_106++ > MAX_RETRY)
                {
                    TExceptionOption option = SelfTestManager.LogOption;
                    string desp = StringsManager.GetString("DiagnosisALVENEX_106");
                    desp = string.Format(
                        desp,
                        TextConverter.Format(vol12V, DiagnosisParams.Decimals,
                        false));
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(
                        errCode, option, true, desp, "", ""));
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode));
                    return true;
                }
            }
            else
            {
                retry_106 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode));
                return true;
            }
        }

        /// <summary>
        /// Same filter applied to Voltage_5V with code 107 and counter retry_107.
        /// </summary>
        private static bool Vol_5VItemCallBack(DiagnosisItem item)
        {
            float vol5V = SelfTestManager.MainboardLiveData.Voltage_5V;
            float highLimit = DiagnosisParams.MB5VHighLimit;
            float lowLimit = DiagnosisParams.MB5VLowLimit;
            bool unvalid = vol5V > highLimit || vol5V < lowLimit;

            ushort errCode = 107;

            if (unvalid)
            {
                if (retry_107++ > MAX_RETRY)
                {
                    TExceptionOption option = SelfTestManager.LogOption;
                    string desp = StringsManager.GetString("DiagnosisALVENEX_107");
                    desp = string.Format(
                        desp,
                        TextConverter.Format(vol5V, DiagnosisParams.Decimals,
                        false));
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(
                        errCode, option, true, desp, "", ""));
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode));
                    return true;
                }
            }
            else
            {
                retry_107 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode));
                return true;
            }
        }

        /// <summary>
        /// Same filter applied to Voltage_3_3V with code 108 and counter retry_108.
        /// </summary>
        private static bool Vol_3_3VItemCallBack(DiagnosisItem item)
        {
            float vol3_3V = SelfTestManager.MainboardLiveData.Voltage_3_3V;
            float highLimit = DiagnosisParams.MB3_3VHighLimit;
            float lowLimit = DiagnosisParams.MB3_3VLowLimit;
            bool unvalid = vol3_3V > highLimit || vol3_3V < lowLimit;

            ushort errCode = 108;

            if (unvalid)
            {
                if (retry_108++ > MAX_RETRY)
                {
                    TExceptionOption option = SelfTestManager.LogOption;
                    string desp = StringsManager.GetString("DiagnosisALVENEX_108");
                    desp = string.Format(
                        desp,
                        TextConverter.Format(vol3_3V, DiagnosisParams.Decimals,
                        false));
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(
                        errCode, option, true, desp, "", ""));
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode));
                    return true;
                }
            }
            else
            {
                retry_108 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(errCode));
                return true;
            }
        }

        #endregion
    }
}
