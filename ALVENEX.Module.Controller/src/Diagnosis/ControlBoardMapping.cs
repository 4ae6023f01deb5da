/*
 * Builds and runs the control board's self-diagnosis checks. InitDiagItems creates one
 * DiagnosisItem per fault code, each bound to a callback that reads live values from
 * LiveData.DiagnosisData or Controller.Entity.Livedata, and adds it to a list that the static
 * constructor hands to DiagnosisManager. Each callback tests its reading against a range, a status
 * bit, or a commanded-versus-feedback pair, stores a DiagnosisResult on the item, and returns
 * false when it reports an exception. Many checks debounce through static counters that grow on
 * each abnormal reading and reset on a normal one, so they report only after several readings in a
 * row. Two summary items list the codes ExceptionManager currently holds, and the AC voltage check
 * also sets or clears a bit in Controller.Entity._isControlExceptionExist.
 */
using System;
using System.Collections.Generic;
using SelreFen.Application.ExceptionV2;
using ALVENEX.Diagnosis;
using SelreFen.Circulator.LiveData.Parameter;
using ALVENEX.Resources;

namespace ALVENEX.Module.Controller.Diagnosis
{
    /// <summary>
    /// Static holder for the control-board checks; all state lives in static fields, so every
    /// caller shares the same item list and the same debounce counters.
    /// </summary>
    public static class ControlBoardMapping
    {
        /// <summary>
        /// The list handed to DiagnosisManager in the static constructor; InitDiagItems appends to
        /// this same instance, and nothing in this class ever removes entries.
        /// </summary>
        private static List<IDiagnosisable> _diagItems = new List<IDiagnosisable>();
        /// <summary>
        /// Threshold shared by the speed and current checks: a target or PWM above 0.1 counts as
        /// commanded, and feedback at or below 0.1 counts as absent.
        /// </summary>
        private static float tolerance = 0.1f;
        /// <summary>
        /// Debounce counters, one per check. Each grows by one on every abnormal reading, goes back
        /// to 0 on a normal reading, and its check reports only once the counter, read before the
        /// increment, is above 3 (or 5 for 206 and 207).
        /// </summary>
        private static int retry205 = 0;
        private static int retry206 = 0;
        private static int retry207 = 0;
        private static int retry_210 = 0;
        private static int retry220 = 0;
        private static int retry221 = 0;
        private static int retry222 = 0;
        private static int retry_223 = 0;
        private static int retry_224 = 0;
        private static int retry_225 = 0;
        private static int retry_226 = 0;
        private static int retry_227 = 0;
        private static int retry_228 = 0;
        private static int retry_229 = 0;
        private static int retry_230 = 0;
        private static int retry_231 = 0;
        private static int retry005 = 0;

        /// <summary>
        /// Because this is a static constructor, C# runs it before the first use of any static
        /// member, so the list is registered before InitDiagItems first adds to it.
        /// </summary>
        static ControlBoardMapping()
        {
            DiagnosisManager.Register(_diagItems);
        }

        /// <summary>
        /// Fills the shared list with the control-board items; each call appends a new set, so
        /// calling it twice leaves every check in the list twice. The controller type is read here,
        /// so items 223 and 228 depend on the type at the time of the call.
        /// </summary>
        public static void InitDiagItems()
        {
            // Every item is created for BoardType.ControlBoard with the same third argument,
            // 20000, and a callback that sets item.DiagnosisResult and returns true when no
            // exception is reported.
            DiagnosisItem volOverHeatItem = new DiagnosisItem(BoardType.ControlBoard, 205, 20000, new Func<DiagnosisItem, bool>(Vol_OverHeatItemCallBack));
            _diagItems.Add(volOverHeatItem);
            DiagnosisItem ad7193Item = new DiagnosisItem(BoardType.ControlBoard, 206, 20000, new Func<DiagnosisItem, bool>(AD7193_CommunicationItemCallBack));
            _diagItems.Add(ad7193Item);
            // This item is created with number 206, the same as the AD7193 item above, while the
            // results its callback produces carry code 207.
            DiagnosisItem acMeasureItem = new DiagnosisItem(BoardType.ControlBoard, 206, 20000, new Func<DiagnosisItem, bool>(ACMeasureStatus_CommunicationItemCallBack));
            _diagItems.Add(acMeasureItem);
            DiagnosisItem boardNtcItem = new DiagnosisItem(BoardType.ControlBoard, 208, 20000, new Func<DiagnosisItem, bool>(BoardTemperature_NTCItemCallBack));
            _diagItems.Add(boardNtcItem);
            DiagnosisItem kCoupleItem = new DiagnosisItem(BoardType.ControlBoard, 209, 20000, new Func<DiagnosisItem, bool>(K_CoupleCallBack));
            _diagItems.Add(kCoupleItem);
            DiagnosisItem kDiffItem = new DiagnosisItem(BoardType.ControlBoard, 210, 20000, new Func<DiagnosisItem, bool>(K_DiffCallBack));
            _diagItems.Add(kDiffItem);
            DiagnosisItem inletNtcItem = new DiagnosisItem(BoardType.ControlBoard, 211, 20000, new Func<DiagnosisItem, bool>(InletTemperature_NTCItemCallBack));
            _diagItems.Add(inletNtcItem);
            DiagnosisItem compressorFaultItem = new DiagnosisItem(BoardType.ControlBoard, 212, 20000, new Func<DiagnosisItem, bool>(Compressor_FaultItemCallBack));
            _diagItems.Add(compressorFaultItem);
            DiagnosisItem triggerCurrentItem = new DiagnosisItem(BoardType.ControlBoard, 217, 20000, new Func<DiagnosisItem, bool>(Trigger_CurrentItemCallBack));
            _diagItems.Add(triggerCurrentItem);
            DiagnosisItem tankTemperatureItem = new DiagnosisItem(BoardType.ControlBoard, 218, 20000, new Func<DiagnosisItem, bool>(Tank_TemperatureItemCallBack));
            _diagItems.Add(tankTemperatureItem);
            DiagnosisItem boardPt100Item = new DiagnosisItem(BoardType.ControlBoard, 219, 20000, new Func<DiagnosisItem, bool>(BoardPt100_TemperatureItemCallBack));
            _diagItems.Add(boardPt100Item);
            DiagnosisItem propellerRateItem = new DiagnosisItem(BoardType.ControlBoard, 220, 20000, new Func<DiagnosisItem, bool>(Propeller_RateItemCallBack));
            _diagItems.Add(propellerRateItem);
            DiagnosisItem topFanRateItem = new DiagnosisItem(BoardType.ControlBoard, 221, 20000, new Func<DiagnosisItem, bool>(TopFan_RateItemCallBack));
            _diagItems.Add(topFanRateItem);
            DiagnosisItem mainFanRateItem = new DiagnosisItem(BoardType.ControlBoard, 222, 20000, new Func<DiagnosisItem, bool>(MainFan_RateItemCallBack));
            _diagItems.Add(mainFanRateItem);
            // The blower-speed check (223) is registered only when the controller is a
            // HighTemperatureDryBlock.
            if (Controller.Entity.ControllerType == ControllerType.HighTemperatureDryBlock)
            {
                DiagnosisItem blowerFanRateItem = new DiagnosisItem(BoardType.ControlBoard, 223, 20000, new Func<DiagnosisItem, bool>(BlowerFan_RateItemCallBack));
                _diagItems.Add(blowerFanRateItem);
            }
            DiagnosisItem smokeFanRateItem = new DiagnosisItem(BoardType.ControlBoard, 224, 20000, new Func<DiagnosisItem, bool>(SmokeFan_RateItemCallBack));
            _diagItems.Add(smokeFanRateItem);
            DiagnosisItem dcCurrentCutItem = new DiagnosisItem(BoardType.ControlBoard, 225, 20000, new Func<DiagnosisItem, bool>(DC_CurrentCutItemCallBack));
            _diagItems.Add(dcCurrentCutItem);
            DiagnosisItem acCurrentItem = new DiagnosisItem(BoardType.ControlBoard, 226, 20000, new Func<DiagnosisItem, bool>(AC_CurrentItemCallBack));
            _diagItems.Add(acCurrentItem);
            DiagnosisItem dcCurrentShortItem = new DiagnosisItem(BoardType.ControlBoard, 227, 20000, new Func<DiagnosisItem, bool>(DC_CurrentShortItemCallBack));
            _diagItems.Add(dcCurrentShortItem);
            // The compressor over-current check (228) is registered only when the controller is a
            // LowTemperatureDryBlock.
            if (Controller.Entity.ControllerType == ControllerType.LowTemperatureDryBlock)
            {
                DiagnosisItem compressorCurrentItem = new DiagnosisItem(BoardType.ControlBoard, 228, 20000, new Func<DiagnosisItem, bool>(Compressor_CurrentItemCallBack));
                _diagItems.Add(compressorCurrentItem);
            }
            DiagnosisItem dcShortItem = new DiagnosisItem(BoardType.ControlBoard, 229, 20000, new Func<DiagnosisItem, bool>(DC_ShortItemCallBack));
            _diagItems.Add(dcShortItem);
            DiagnosisItem overHeatItem = new DiagnosisItem(BoardType.ControlBoard, 230, 20000, new Func<DiagnosisItem, bool>(OverHeat_ItemCallBack));
            _diagItems.Add(overHeatItem);
            DiagnosisItem acSyncItem = new DiagnosisItem(BoardType.ControlBoard, 231, 20000, new Func<DiagnosisItem, bool>(AcSync_ItemCallBack));
            _diagItems.Add(acSyncItem);

            // Summary items 13 and 14 do not read hardware; they look up which lower-level codes
            // ExceptionManager currently holds.
            DiagnosisItem controlBoardItem = new DiagnosisItem(BoardType.ControlBoard, 13, 20000, new Func<DiagnosisItem, bool>(ControlBoardItemCallback));
            _diagItems.Add(controlBoardItem);
            DiagnosisItem controlBoardComponentItem = new DiagnosisItem(BoardType.ControlBoard, 14, 20000, new Func<DiagnosisItem, bool>(ControlBoardComponentItemCallback));
            _diagItems.Add(controlBoardComponentItem);

            // The AC mains voltage check reports code 5 and is also the one registered check that
            // writes the _isControlExceptionExist bit field.
            DiagnosisItem acVoltageItem = new DiagnosisItem(BoardType.ControlBoard, 5, 20000, new Func<DiagnosisItem, bool>(AcVoltageState));
            _diagItems.Add(acVoltageItem);
        }

        /// <summary>
        /// 控制板异常信号，出现异常信号，返回false
        /// </summary>
        static bool ControlBoardItemCallback(DiagnosisItem item)
        {
            // Codes whose active exceptions this summary item collects; code 13 is the code it
            // reports under.
            ushort[] codes = new ushort[] { 203, 204, 205, 206, 207, 208 };
            ushort code = 13;
            string detail = string.Empty;
            // Each code that ExceptionManager.Find returns non-null for is appended with a
            // trailing space, in array order. For example, with 205 and 207 active, detail becomes
            // "205 207 ".
            foreach (ushort e in codes)
            {
                if (ExceptionManager.Find(e) != null)
                {
                    detail += e + " ";
                }
            }
            // An empty detail means none of the listed codes is active, which leads to the plain
            // code-13 result and a return of true.
            if (!string.IsNullOrEmpty(detail))
            {
                TExceptionOption opt = SelfTestManager.ProptOption;
                string action = string.Format(StringsManager.GetString("Diagnosis_013"), detail);
                // Unlike most hardware checks, which use LogOption, both summary items report with
                // SelfTestManager.ProptOption, and the joined code list is inserted into the
                // Diagnosis_013 resource text.
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code, opt, true, action, "", ""));
                return false;
            }
            else
            {
                // A TException built from the code alone is the result every callback here stores
                // when it has nothing to report.
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// 控制板元器件异常信号，出现异常信号，返回false
        /// </summary>
        static bool ControlBoardComponentItemCallback(DiagnosisItem item)
        {
            // Same scan as ControlBoardItemCallback, over component codes 210 to 230, reporting
            // under code 14 with the Diagnosis_014 text.
            ushort[] codes = new ushort[] { 210, 211, 212, 213, 214, 215, 216, 217, 218, 219, 220, 221, 222, 223, 224, 225, 226, 227, 228, 229, 230 };
            ushort code = 14;
            string detail = string.Empty;
            foreach (ushort e in codes)
            {
                if (ExceptionManager.Find(e) != null)
                {
                    detail += e + " ";
                }
            }
            if (!string.IsNullOrEmpty(detail))
            {
                TExceptionOption opt = SelfTestManager.ProptOption;
                string action = string.Format(StringsManager.GetString("Diagnosis_014"), detail);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code, opt, true, action, "", ""));
                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        #region 温度异常

        /// <summary>
        ///- 	是否高温告警
        /// </summary>
        static bool Vol_OverHeatItemCallBack(DiagnosisItem item)
        {
            // The acceptable voltage window depends on the controller type: 1.219 to 1.419 for
            // HighTemperatureDryBlock, otherwise 0.733 to 0.933.
            float volt = LiveData.DiagnosisData.VoltageForOverTemp;
            double min = Controller.Entity.ControllerType == ControllerType.HighTemperatureDryBlock ? 1.219d : 0.733d;
            double max = Controller.Entity.ControllerType == ControllerType.HighTemperatureDryBlock ? 1.419d : 0.933d;
            // The limits themselves count as normal. For example, 1.5 on a high-temperature block
            // is above 1.419 and counts as abnormal, while 1.419 does not.
            bool current = volt > max || volt < min;
            ushort code = 205;
            if (current)
            {
                // Post-increment means the comparison sees the old value. Readings 1 to 4 in a row
                // see 0 to 3 and still return true, and the fifth sees 4 and reports 205. The
                // counter keeps growing while the fault lasts, so every later abnormal reading
                // also reports.
                if (retry205++ > 3)
                {
                    string detail = string.Empty;
                    TExceptionOption opt = SelfTestManager.LogOption;
                    detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_205"), volt);
                    TException exp = new TException(code, opt, true, detail, "", "");
                    item.DiagnosisResult = new SingleDiagnosisResult(exp);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                    return true;
                }
            }
            else
            {
                // Any normal reading resets the count, so a new fault needs five abnormal readings
                // in a row again.
                retry205 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// 	AD7193通讯异常
        /// </summary>
        static bool AD7193_CommunicationItemCallBack(DiagnosisItem item)
        {
            // Any nonzero value of the AD7193 error status is treated as a fault.
            bool current = LiveData.DiagnosisData.AD7193CommunacationErrorStatus != 0;
            ushort code = 206;
            if (current)
            {
                // This check uses a threshold of 5, so it reports on the seventh abnormal reading
                // in a row, when the old counter value is 6.
                if (retry206++ > 5)
                {
                    string detail = string.Empty;
                    TExceptionOption opt = SelfTestManager.LogOption;
                    // The status is formatted as at least two lowercase hex digits, so a status of
                    // 10 shows as "0a".
                    detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_206"), LiveData.DiagnosisData.AD7193CommunacationErrorStatus.ToString("x2"));
                    TException exp = new TException(code, opt, true, detail, "", "");
                    item.DiagnosisResult = new SingleDiagnosisResult(exp);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                    return true;
                }
            }
            else
            {
                retry206 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// Reports code 207 when bit 0x10 of the first AC heating status byte is set, using the
        /// same seven-reading debounce as the AD7193 check; the detail text is formatted with the
        /// AD7193 status value.
        /// </summary>
        static bool ACMeasureStatus_CommunicationItemCallBack(DiagnosisItem item)
        {
            // Reads index 0 of ACHeatingErrorStatus, so the array must hold at least one byte or
            // this line throws.
            bool current = (LiveData.DiagnosisData.ACHeatingErrorStatus[0] & 0x10) == 0x10;
            ushort code = 207;
            if (current)
            {
                if (retry207++ > 5)
                {
                    string detail = string.Empty;
                    TExceptionOption opt = SelfTestManager.LogOption;
                    detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_207"), LiveData.DiagnosisData.AD7193CommunacationErrorStatus.ToString("x2"));
                    TException exp = new TException(code, opt, true, detail, "", "");
                    item.DiagnosisResult = new SingleDiagnosisResult(exp);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                    return true;
                }
            }
            else
            {
                retry207 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// 控制板NTC温度值超量程异常
        /// </summary>
        static bool BoardTemperature_NTCItemCallBack(DiagnosisItem item)
        {
            // No debounce: a single reading of the NTC board temperature outside -40 to 85 reports
            // 208 at once.
            float myValue = LiveData.DiagnosisData.NTCBoardTemperature;
            int min = -40;
            int max = 85;
            bool current = myValue > max || myValue < min;
            ushort code = 208;
            if (current)
            {
                string detail = string.Empty;
                TExceptionOption opt = SelfTestManager.LogOption;
                // The range test uses NTCBoardTemperature, while the detail text shows
                // BoardCurrentTemperatureRaw from the controller live data.
                detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_208"), Controller.Entity.Livedata.BoardCurrentTemperatureRaw);
                TException exp = new TException(code, opt, true, detail, "", "");
                item.DiagnosisResult = new SingleDiagnosisResult(exp);
                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// K型热电偶温度值超量程
        /// </summary>
        static bool K_CoupleCallBack(DiagnosisItem item)
        {
            // The K-type thermocouple reading is valid from -50 to 300, limits included, and any
            // single reading outside that range reports 209 at once; the detail text takes no
            // value.
            float myValue = Controller.Entity.Livedata.KcoupleTemperature;
            int min = -50;
            int max = 300;
            bool current = myValue > max || myValue < min;
            ushort code = 209;
            if (current)
            {
                string detail = string.Empty;
                TExceptionOption opt = SelfTestManager.LogOption;
                detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_209"));
                TException exp = new TException(code, opt, true, detail, "", "");
                item.DiagnosisResult = new SingleDiagnosisResult(exp);
                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// K偶与主温度差值大于10
        /// </summary>
        static bool K_DiffCallBack(DiagnosisItem item)
        {
            // Faults when the thermocouple and the main temperature differ by more than 10 in
            // either direction. For example, 52.0 against 40.5 gives 11.5 and counts, while
            // exactly 10 does not.
            bool current = Math.Abs(Controller.Entity.Livedata.KcoupleTemperature - Controller.Entity.Livedata.Temperature) > 10;
            ushort code = 210;
            if (current)
            {
                // Same five-in-a-row debounce as 205, and both temperatures are written into the
                // detail text.
                if (retry_210++ > 3)
                {
                    string detail = string.Empty;
                    TExceptionOption opt = SelfTestManager.LogOption;
                    detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_210"), Controller.Entity.Livedata.KcoupleTemperature, Controller.Entity.Livedata.Temperature);
                    TException exp = new TException(code, opt, true, detail, "", "");
                    item.DiagnosisResult = new SingleDiagnosisResult(exp);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                    return true;
                }
            }
            else
            {
                retry_210 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// 进油口NTC温度值超量程
        /// </summary>
        static bool InletTemperature_NTCItemCallBack(DiagnosisItem item)
        {
            // The inlet check reads EnvironmentTemperature and reports 211 at once when it leaves
            // -40 to 85.
            float myValue = Controller.Entity.Livedata.EnvironmentTemperature;
            int min = -40;
            int max = 85;
            bool current = myValue > max || myValue < min;
            ushort code = 211;
            if (current)
            {
                string detail = string.Empty;
                TExceptionOption opt = SelfTestManager.LogOption;
                detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_211"), myValue);
                TException exp = new TException(code, opt, true, detail, "", "");
                item.DiagnosisResult = new SingleDiagnosisResult(exp);
                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        #endregion

        #region DC & AC
        /// <summary>
        /// Maps the compressor error status to one of five codes: values 1 to 5 report 212 to 216,
        /// each with the set PWM and the compressor current in the detail text.
        /// </summary>
        static bool Compressor_FaultItemCallBack(DiagnosisItem item)
        {
            // Zero means no compressor fault; the check has no debounce, so any nonzero reading
            // reports at once.
            uint value = LiveData.DiagnosisData.CompressorErrorStatus;
            bool current = value != 0;
            ushort code = 212;
            if (current)
            {
                string detail = string.Empty;
                TExceptionOption opt = SelfTestManager.LogOption;
                // A nonzero value outside 1 to 5 matches no case, so code stays 212 and detail
                // stays empty.
                switch (value)
                {
                    case 1:
                        code = 212;
                        detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_212"),
                        LiveData.DiagnosisData.CommpressorSetPwm, Controller.Entity.Livedata.CompressorCurrent);
                        break;
                    case 2:
                        code = 213;
                        detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_213"),
                        LiveData.DiagnosisData.CommpressorSetPwm, Controller.Entity.Livedata.CompressorCurrent);
                        break;
                    case 3:
                        code = 214;
                        detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_214"),
                        LiveData.DiagnosisData.CommpressorSetPwm, Controller.Entity.Livedata.CompressorCurrent);
                        break;
                    case 4:
                        code = 215;
                        detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_215"),
                        LiveData.DiagnosisData.CommpressorSetPwm, Controller.Entity.Livedata.CompressorCurrent);
                        break;
                    case 5:
                        code = 216;
                        detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_216"),
                        LiveData.DiagnosisData.CommpressorSetPwm, Controller.Entity.Livedata.CompressorCurrent);
                        break;
                }


                // The code picked by the switch goes into the single exception, so only one of 212
                // to 216 is reported per reading.
                TException exp = new TException(code, opt, true, detail, "", "");
                item.DiagnosisResult = new SingleDiagnosisResult(exp);
                return false;
            }
            else
            {
                // When the status is clear, the result holds one code-only TException for each of
                // 212 to 216, so every code this item can raise gets a result, not just 212.
                item.DiagnosisResult = new MultiDiagnosisResult(new List<TException>()
                {  new TException(212), new TException(213), new TException(214), new TException(215), new TException(216) });
                return true;
            }
        }

        /// <summary>
        /// Reports 217 at once when RitioResistanceValue falls outside 2.3 to 2.5, limits included,
        /// with no debounce and no value in the detail text.
        /// </summary>
        static bool Trigger_CurrentItemCallBack(DiagnosisItem item)
        {
            float myValue = LiveData.DiagnosisData.RitioResistanceValue;
            double min = 2.3;
            double max = 2.5;
            bool current = myValue > max || myValue < min;
            ushort code = 217;
            if (current)
            {
                string detail = string.Empty;
                TExceptionOption opt = SelfTestManager.LogOption;
                detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_217"));
                TException exp = new TException(code, opt, true, detail, "", "");
                item.DiagnosisResult = new SingleDiagnosisResult(exp);
                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }


        /// <summary>
        /// 槽液NTC温度值超量程
        /// </summary>
        static bool Tank_TemperatureItemCallBack(DiagnosisItem item)
        {
            // The tank temperature range is wide, -100 to 550, and the raw value is tested and
            // shown in the detail text.
            float myValue = Controller.Entity.Livedata.CurrentTemperatureRaw;
            int min = -100;
            int max = 550;
            bool current = myValue > max || myValue < min;
            ushort code = 218;
            if (current)
            {
                string detail = string.Empty;
                TExceptionOption opt = SelfTestManager.LogOption;
                detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_218"), myValue);
                TException exp = new TException(code, opt, true, detail, "", "");
                item.DiagnosisResult = new SingleDiagnosisResult(exp);
                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// 控制板PT100温度值超量程
        /// </summary>
        static bool BoardPt100_TemperatureItemCallBack(DiagnosisItem item)
        {
            // Same -100 to 550 range as the tank check, applied to the board PT100 temperature.
            float myValue = Controller.Entity.Livedata.BoardCurrentTemperature;
            int min = -100;
            int max = 550;
            bool current = myValue > max || myValue < min;
            ushort code = 219;
            if (current)
            {
                string detail = string.Empty;
                TExceptionOption opt = SelfTestManager.LogOption;
                detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_219"), myValue);
                TException exp = new TException(code, opt, true, detail, "", "");
                item.DiagnosisResult = new SingleDiagnosisResult(exp);
                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// 水泵电机没有反馈转速
        /// </summary>
        static bool Propeller_RateItemCallBack(DiagnosisItem item)
        {
            float current = Controller.Entity.Livedata.BlenderCurrentSpeed;
            // A stalled motor is one with a target above 0.1 and feedback at or below 0.1. A
            // target of 0 never faults, whatever the feedback.
            bool noCycle = Controller.Entity.Livedata.BlenderTargetSpeed > tolerance && current <= tolerance;
            ushort code = 220;
            if (noCycle)
            {
                // Five-in-a-row debounce, so a motor that takes a few readings to spin up after a
                // new target is not reported.
                if (retry220++ > 3)
                {
                    string detail = string.Empty;
                    TExceptionOption opt = SelfTestManager.LogOption;
                    detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_220"));
                    TException exp = new TException(code, opt, true, detail, "", "");
                    item.DiagnosisResult = new SingleDiagnosisResult(exp);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                    return true;
                }
            }
            else
            {
                retry220 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// Unlike the other fan checks, this one tests the top-fan rate against a fixed 8000 to
        /// 13000 window, whatever the commanded speed, with the five-in-a-row debounce before
        /// reporting 221.
        /// </summary>
        static bool TopFan_RateItemCallBack(DiagnosisItem item)
        {
            float value = LiveData.DiagnosisData.TopFanRate;
            int min = 8000;
            int max = 13000;
            bool current = value > max || value < min;
            ushort code = 221;
            if (current)
            {
                if (retry221++ > 3)
                {
                    string detail = string.Empty;
                    TExceptionOption opt = SelfTestManager.LogOption;
                    detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_221"));
                    TException exp = new TException(code, opt, true, detail, "", "");
                    item.DiagnosisResult = new SingleDiagnosisResult(exp);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                    return true;
                }
            }
            else
            {
                retry221 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// 主风机转速异常
        /// </summary>
        static bool MainFan_RateItemCallBack(DiagnosisItem item)
        {
            // Main fan: reports 222 when it is commanded above the tolerance yet reports a speed
            // at or below it, debounced like the propeller check.
            float current = Controller.Entity.Livedata.MainFanSpeed;
            bool noCycle = Controller.Entity.Livedata.MainFanTargetSpeed > tolerance && current <= tolerance;
            ushort code = 222;
            if (noCycle)
            {
                if (retry222++ > 3)
                {
                    string detail = string.Empty;
                    TExceptionOption opt = SelfTestManager.LogOption;
                    detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_222"));
                    TException exp = new TException(code, opt, true, detail, "", "");
                    item.DiagnosisResult = new SingleDiagnosisResult(exp);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                    return true;
                }
            }
            else
            {
                retry222 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// 鼓风机转速异常
        /// </summary>
        static bool BlowerFan_RateItemCallBack(DiagnosisItem item)
        {
            // The blower compares its measured speed with a target PWM value rather than a target
            // speed, using the same 0.1 tolerance on both.
            float current = Controller.Entity.Livedata.BlowerSpeed;
            bool noCycle = Controller.Entity.Livedata.BlowerTargetSpeedPwm > tolerance && current <= tolerance;
            ushort code = 223;
            if (noCycle)
            {
                if (retry_223++ > 3)
                {
                    string detail = string.Empty;
                    TExceptionOption opt = SelfTestManager.LogOption;
                    detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_223"));
                    TException exp = new TException(code, opt, true, detail, "", "");
                    item.DiagnosisResult = new SingleDiagnosisResult(exp);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                    return true;
                }
            }
            else
            {
                retry_223 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// 排气风机转速异常
        /// </summary>
        static bool SmokeFan_RateItemCallBack(DiagnosisItem item)
        {
            // Smoke fan: the PWM value from DiagnosisData is the command and SmokeFanRate is the
            // feedback.
            float value = LiveData.DiagnosisData.SmokeFanRate;
            bool noCycle = LiveData.DiagnosisData.SmokeFanPwm > tolerance && value <= tolerance;
            ushort code = 224;
            if (noCycle)
            {
                if (retry_224++ > 3)
                {
                    string detail = string.Empty;
                    TExceptionOption opt = SelfTestManager.LogOption;
                    detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_224"));
                    TException exp = new TException(code, opt, true, detail, "", "");
                    item.DiagnosisResult = new SingleDiagnosisResult(exp);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                    return true;
                }
            }
            else
            {
                retry_224 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// Reports 225 when internal heating PWM is above the tolerance but the measured DC current
        /// is at or below it, on the fifth such reading in a row; the measured current goes into
        /// the detail text.
        /// </summary>
        static bool DC_CurrentCutItemCallBack(DiagnosisItem item)
        {
            float current = Controller.Entity.Livedata.DcCurrent;
            bool noCurrnet = Controller.Entity.Livedata.IntHeatingPwm > tolerance && current <= tolerance;
            ushort code = 225;
            if (noCurrnet)
            {
                if (retry_225++ > 3)
                {
                    string detail = string.Empty;
                    TExceptionOption opt = SelfTestManager.LogOption;
                    detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_225"), current);
                    TException exp = new TException(code, opt, true, detail, "", "");
                    item.DiagnosisResult = new SingleDiagnosisResult(exp);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                    return true;
                }
            }
            else
            {
                retry_225 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// Same pattern as the DC check, pairing external heating PWM with the AC current and
        /// reporting 226.
        /// </summary>
        static bool AC_CurrentItemCallBack(DiagnosisItem item)
        {
            float current = Controller.Entity.Livedata.AcCurrent;
            bool noCurrnet = Controller.Entity.Livedata.ExtHeatingPwm > tolerance && current <= tolerance;
            ushort code = 226;
            if (noCurrnet)
            {
                if (retry_226++ > 3)
                {
                    string detail = string.Empty;
                    TExceptionOption opt = SelfTestManager.LogOption;
                    detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_226"), current);
                    TException exp = new TException(code, opt, true, detail, "", "");
                    item.DiagnosisResult = new SingleDiagnosisResult(exp);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                    return true;
                }
            }
            else
            {
                retry_226 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }


        /// <summary>
        /// Reports 227 from bit 0x10 of the fourth AC heating status byte, with five-in-a-row
        /// debounce; the detail text carries the AC current read at the top.
        /// </summary>
        static bool DC_CurrentShortItemCallBack(DiagnosisItem item)
        {
            float current = Controller.Entity.Livedata.AcCurrent;
            // Index 3 means the status array must hold at least four bytes or this line throws.
            bool noCurrnet = (LiveData.DiagnosisData.ACHeatingErrorStatus[3] & 0x10) == 0x10;
            ushort code = 227;
            if (noCurrnet)
            {
                if (retry_227++ > 3)
                {
                    string detail = string.Empty;
                    TExceptionOption opt = SelfTestManager.LogOption;
                    detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_227"), current);
                    TException exp = new TException(code, opt, true, detail, "", "");
                    item.DiagnosisResult = new SingleDiagnosisResult(exp);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                    return true;
                }
            }
            else
            {
                retry_227 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// 压缩机电流异常
        /// </summary>
        static bool Compressor_CurrentItemCallBack(DiagnosisItem item)
        {
            float current = Controller.Entity.Livedata.CompressorCurrent;
            // Over-current limit is strictly above 13.5, so exactly 13.5 counts as normal.
            bool currnet = current > 13.5f;
            ushort code = 228;
            if (currnet)
            {
                if (retry_228++ > 3)
                {
                    string detail = string.Empty;
                    TExceptionOption opt = SelfTestManager.LogOption;
                    detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_228"), current);
                    TException exp = new TException(code, opt, true, detail, "", "");
                    item.DiagnosisResult = new SingleDiagnosisResult(exp);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                    return true;
                }
            }
            else
            {
                retry_228 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// DC电流值超量程
        /// </summary>
        static bool DC_ShortItemCallBack(DiagnosisItem item)
        {
            // Same 13.5 limit as the compressor check, applied to the DC stick current and
            // reported as 229.
            float value = LiveData.DiagnosisData.DCStickCurrent;
            bool current = value > 13.5f;
            ushort code = 229;
            if (current)
            {
                if (retry_229++ > 3)
                {
                    string detail = string.Empty;
                    TExceptionOption opt = SelfTestManager.LogOption;
                    detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_229"), value);
                    TException exp = new TException(code, opt, true, detail, "", "");
                    item.DiagnosisResult = new SingleDiagnosisResult(exp);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                    return true;
                }
            }
            else
            {
                retry_229 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }
        #endregion

        #region 压缩机状态

        /// <summary>
        /// Reports 230 when bit 0x01 of the fourth AC heating status byte is set, after five
        /// readings in a row, with IntRefTemperature in the detail text.
        /// </summary>
        static bool OverHeat_ItemCallBack(DiagnosisItem item)
        {
            bool current = (LiveData.DiagnosisData.ACHeatingErrorStatus[3] & 0x01) == 0x01;
            ushort code = 230;
            if (current)
            {
                if (retry_230++ > 3)
                {
                    string detail = string.Empty;
                    TExceptionOption opt = SelfTestManager.LogOption;
                    detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_230"), Controller.Entity.Livedata.IntRefTemperature);
                    TException exp = new TException(code, opt, true, detail, "", "");
                    item.DiagnosisResult = new SingleDiagnosisResult(exp);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                    return true;
                }
            }
            else
            {
                retry_230 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// Reports 231 from bit 0x20 of the first status byte, after five readings in a row.
        /// </summary>
        static bool AcSync_ItemCallBack(DiagnosisItem item)
        {
            bool current = (LiveData.DiagnosisData.ACHeatingErrorStatus[0] & 0x20) == 0x20;
            ushort code = 231;
            if (current)
            {
                if (retry_231++ > 3)
                {
                    string detail = string.Empty;
                    TExceptionOption opt = SelfTestManager.LogOption;
                    // BitConverter.ToString writes the whole status array as dash-separated hex
                    // pairs, so all the status bytes appear in the message, not just the bit
                    // tested.
                    detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_231"), BitConverter.ToString(LiveData.DiagnosisData.ACHeatingErrorStatus));
                    TException exp = new TException(code, opt, true, detail, "", "");
                    item.DiagnosisResult = new SingleDiagnosisResult(exp);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                    return true;
                }
            }
            else
            {
                retry_231 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// 交流电电压判断
        /// </summary>
        static bool AcVoltageState(DiagnosisItem item)
        {
            float value = Controller.Entity.Livedata.AcVoltage;
            // Mains voltage from 77 to 286, limits included, counts as normal; for example, 70 or
            // 290 counts as a fault.
            bool current = value < 77 || value > 286;
            ushort code = 5;
            if (current)
            {
                // Five-in-a-row debounce; this check reports with ProptOption, as the summary
                // items do, rather than LogOption.
                if (retry005++ > 3)
                {
                    string detail = string.Empty;
                    TExceptionOption opt = SelfTestManager.ProptOption;
                    detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_005"), value);
                    TException exp = new TException(code, opt, true, detail, "", "");
                    item.DiagnosisResult = new SingleDiagnosisResult(exp);
                    // The flag bit is set only once the fault is confirmed and the exception is
                    // reported.
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, code);
                    return false;
                }
                else
                {
                    // While a fault is still being counted, the flag bit stays cleared, so it
                    // never runs ahead of the reported exception.
                    ClearBitByCode(ref Controller.Entity._isControlExceptionExist, 5);
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                    return true;
                }
            }
            else
            {
                // A normal reading resets the counter and clears the flag bit together.
                retry005 = 0;
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, 5);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// 控制板超温异常
        /// </summary>
        static bool OverRangeItemCallBack(DiagnosisItem item)
        {
            // Reads the same status bit as OverHeat_ItemCallBack but reports code 8 at once, with
            // no debounce, using ProptOption and IntRefTemperature in the message.
            bool current = (LiveData.DiagnosisData.ACHeatingErrorStatus[3] & 0x01) == 0x01;
            float value = Controller.Entity.Livedata.IntRefTemperature;
            ushort code = 8;
            if (current)
            {
                string detail = string.Empty;
                TExceptionOption opt = SelfTestManager.ProptOption;
                detail = string.Format(StringsManager.GetString("DiagnosisALVENEX_008"), value);
                TException exp = new TException(code, opt, true, detail, "", "");
                item.DiagnosisResult = new SingleDiagnosisResult(exp);
                // Sets and clears the flag bit for code 207, not for its own code 8, so this check
                // and the code-207 position share one bit.
                SetBitByCode(ref Controller.Entity._isControlExceptionExist, 207);
                return false;
            }
            else
            {
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, 207);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// Turns a code into a bit position by subtracting 201, so 201 is bit 0 and 207 is bit 6;
        /// the result is cast to byte before the shift.
        /// </summary>
        static void SetBitByCode(ref UInt32 value, UInt16 code)
        {
            SetBit(ref value, (byte)(code - 201));
        }

        /// <summary>
        /// Inverse of SetBitByCode, using the same code-to-bit mapping, so set and clear touch the
        /// same position for a given code.
        /// </summary>
        static void ClearBitByCode(ref UInt32 value, UInt16 code)
        {
            ClearBit(ref value, (byte)(code - 201));
        }

        /// <summary>
        /// 1 &lt;&lt; bits is an int shift, so C# uses only the low five bits of the count; bits =
        /// 6 ORs in 0x40 and leaves the other bits unchanged.
        /// </summary>
        static void SetBit(ref UInt32 value, byte bits)
        {
            value |= (UInt32)(1 << bits);
        }

        /// <summary>
        /// The mask is the int complement of the single bit; the AND is done in long, since uint
        /// and int widen, then cast back to 32 bits. For bit 6 this clears 0x40 and keeps the rest.
        /// </summary>
        static void ClearBit(ref UInt32 value, byte bits)
        {
            value = (UInt32)(value & ~(1 << bits));
        }

        #endregion

    }
}
