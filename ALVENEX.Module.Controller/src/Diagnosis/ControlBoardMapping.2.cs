/*
 * Runs the control-board fault checks. The static constructor registers the shared _diagItems list
 * with DiagnosisManager, and InitDiagItems fills it with DiagnosisItem objects, each pairing a
 * board code with one callback below; ControllerType decides whether the compressor and block-fan
 * items are added. Each callback reads LiveData.DiagnosisData or Controller.Entity.Livedata, tests
 * one condition, and uses a private static counter so a fault is confirmed only after several
 * consecutive abnormal calls; a normal reading resets it. Callbacks write item.DiagnosisResult and
 * return false only for a confirmed fault. Many also call SetMeasure and keep a bit per code in
 * Controller.Entity._isControlExceptionExist.
 */
using ALVENEX.Core.Module;
using ALVENEX.Diagnosis;
using ALVENEX.Resources;
using System;
using System.Collections.Generic;
using SelreFen.Application.ExceptionV2;
using SelreFen.Conversion;
using SelreFen.OS;

namespace ALVENEX.Module.Controller.Diagnosis
{
    /// <summary>
    /// All state here is static: the item list and every retry counter are shared by the whole
    /// process and keep their values between calls to the callbacks.
    /// </summary>
    public static class ControlBoardMapping
    {
        /// <summary>
        /// The one list given to DiagnosisManager.Register. InitDiagItems appends to it, and
        /// nothing in this class removes or clears entries.
        /// </summary>
        private static List<IDiagnosisable> _diagItems = new List<IDiagnosisable>();
        /// <summary>
        /// 最小PWM，因为初始LiveData.Heating电流为0
        /// </summary>
        private static float minPwm = 0.1f;
        /// <summary>
        /// 小数位
        /// </summary>
        private static int decimals = 4;

        /// <summary>
        /// C# runs a static constructor once, before the first use of any static member. A call to
        /// InitDiagItems therefore registers the list before its first item is added.
        /// </summary>
        static ControlBoardMapping()
        {
            DiagnosisManager.Register(_diagItems);
        }

        /// <summary>
        /// Appends one DiagnosisItem per check, each bound to its callback. A second call appends a
        /// second full set, because the list is not cleared first. ControllerType is read while the
        /// items are built, so it must already hold its final value; a later change does not add or
        /// remove items.
        /// </summary>
        public static void InitDiagItems()
        {
            // 块温偏高            
            DiagnosisItem blockOverTemp1 = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_Vol_OverHeat, 1000, Vol_OverHeatItemCallBack);
            // Every item is built from board type, code, a numeric argument of 1000 or 10000, and
            // the callback; the callback alone decides the reported result.
            _diagItems.Add(blockOverTemp1);

            // 主控AD7193通讯故障            
            DiagnosisItem boardADC = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_AD7193_Communication, 1000, AD7193_CommunicationItemCallBack);
            _diagItems.Add(boardADC);

            // 副控驱动AD7190通讯故障            
            DiagnosisItem acBoardADC = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_ACStatusADC_Communication, 1000, ACMeasureStatus_CommunicationItemCallBack);
            _diagItems.Add(acBoardADC);

            // 主控板环境温度传感器NTC异常           
            DiagnosisItem boardNTC = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_Temp_BoardNTC, 10000, BoardTemperature_NTCItemCallBack);
            _diagItems.Add(boardNTC);

            // 块体温偏低            
            DiagnosisItem blockTemp3 = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_K_CoupleTemp, 10000, K_CoupleCallBack);
            _diagItems.Add(blockTemp3);

            // 块体与板载环境差异
            DiagnosisItem env3 = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_K_CompensateTempDiff, 10000, K_DiffCallBack);
            _diagItems.Add(env3);

            // 面板温度传感器异常            
            DiagnosisItem inletTemp = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_Temp_InletNTC, 10000, InletTemperature_NTCItemCallBack);
            _diagItems.Add(inletTemp);

            // Low-temperature dry block only. Its callback reads CompressorErrorState and can
            // report any of five compressor codes, not just Control_Compressor_Limit_Current.
            if (Controller.Entity.ControllerType == ControllerType.LowTemperatureDryBlock)
            {
                //压缩机驱动板故障
                DiagnosisItem DriverBoard = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_Compressor_Limit_Current, 1000, Compressor_FaultItemCallBack);
                _diagItems.Add(DriverBoard);
            }

            // 主控板比值电阻开路故障            
            DiagnosisItem rCheck = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_RRef, 1000, RatioResistanceMeasureItemCallBack);
            _diagItems.Add(rCheck);

            // 校温点温度传感器异常            
            DiagnosisItem lineTemp = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_Temp_TankNTC, 1000, Tank_TemperatureItemCallBack);
            _diagItems.Add(lineTemp);

            // 主控板Pt100异常           
            DiagnosisItem boardPt100 = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_Temp_BoardPt100, 1000, BoardPt100_TemperatureItemCallBack);
            _diagItems.Add(boardPt100);

            // 桨叶电机转速异常            
            DiagnosisItem speedBlender = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_Propeller_Rate, 1000, Propeller_RateItemCallBack);
            _diagItems.Add(speedBlender);

            // 顶盖风扇转速异常            
            DiagnosisItem topFan = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_TopFan_Rate, 10000, TopFan_RateItemCallBack);
            _diagItems.Add(topFan);

            // 制冷复叠风扇转速异常           
            DiagnosisItem cascadeFan = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_CascadeFan_Rate, 10000, MainFan_RateItemCallBack);
            _diagItems.Add(cascadeFan);

            // High-temperature dry block only. Its callback compares BlowerSpeed with the blower
            // PWM target.
            if (Controller.Entity.ControllerType == ControllerType.HighTemperatureDryBlock)
            {
                // 块温度调节板风扇转速异常异常           
                DiagnosisItem fan = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_BlockFan_Rate, 1000, BlowerFan_RateItemCallBack);
                _diagItems.Add(fan);
            }

            // 搅拌电机过热默认  
            DiagnosisItem speedBlenderOverHeat = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_Propeller_OverHeat, 1000, BlenderOverHeat_ItemCallBack);
            _diagItems.Add(speedBlenderOverHeat);

            // 直流过流
            DiagnosisItem dcCut = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_DC_CurrentCut, 10000, DC_CurrentCutItemCallBack);
            _diagItems.Add(dcCut);

            // 交流过流            
            DiagnosisItem acCut = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_AC_CurrentMeasure, 10000, AC_CurrentItemCallBack);
            _diagItems.Add(acCut);

            // 直流短路            
            DiagnosisItem dcShort = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_DC_CurrentShort, 1000, DC_CurrentShortItemCallBack);
            _diagItems.Add(dcShort);

            // Low-temperature dry block only; the check reads element 1 of
            // Compressor_DC_CurrentErrorStatus.
            if (Controller.Entity.ControllerType == ControllerType.LowTemperatureDryBlock)
            {
                // 压缩机电流过载
                DiagnosisItem compressorCurrentLarge = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_Compressor_CurrentLarge, 1000, Compressor_CurrentItemCallBack);
                _diagItems.Add(compressorCurrentLarge);
            }


            // 直流过载            
            DiagnosisItem dcOverload = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_DC_OverLoadAlarm, 1000, DC_ShortItemCallBack);
            _diagItems.Add(dcOverload);

            // 搅拌电机过载
            DiagnosisItem overLoad = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_Propeller_OverLoad, 1000, BlenderOverLoad_ItemCallBack);
            _diagItems.Add(overLoad);

            // 交流同步故障
            DiagnosisItem acSync = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_ACSync_Status, 10000, AcSync_ItemCallBack);
            _diagItems.Add(acSync);

            // 触发板电流值异常        
            DiagnosisItem curTrigger = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_Trigger_Current_V, 1000, TriggerCurrent_ItemCallBack);
            _diagItems.Add(curTrigger);

            // 触发板或主板工作电压异常            
            DiagnosisItem sysVolt = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_DC_System_VoltageOut, 10000, TriggerBoardVoltages_ItemCallBack);
            _diagItems.Add(sysVolt);

            // Four compressor checks are added together for the low-temperature dry block: heating
            // element, body temperature, exhaust temperature and idling current.
            if (Controller.Entity.ControllerType == ControllerType.LowTemperatureDryBlock)
            {
                // 压缩机加热件工作异常            
                DiagnosisItem compressorHeatItem = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_ACHeating_HotResistanceStatus, 10000, HeatingPiece_ItemCallBack);
                _diagItems.Add(compressorHeatItem);
                // 压缩机体温偏高             
                DiagnosisItem BodyTemp = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_NTC_CompressorBodyNTC, 10000, CompressorBodyNTC_ItemCallBack);
                _diagItems.Add(BodyTemp);
                // 压缩机排气温度偏高            
                DiagnosisItem exhaustTemp = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_NTC_CompressorExhaustNTC, 10000, CompressorExhaustNTC_ItemCallBack);
                _diagItems.Add(exhaustTemp);
                // 压缩机空载
                DiagnosisItem compressorIdling = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_Compressor_Current_Idling, 1000, CompressorIdlingCurrent_ItemCallBack);
                _diagItems.Add(compressorIdling);
            }

            // 空载报警
            DiagnosisItem dcIdling = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_DC_Current_Idling, 1000, DCIdlingCurrent_ItemCallBack);
            _diagItems.Add(dcIdling);

            // ==================== 应用层诊断
            // 与控制盒通讯连接状态
            DiagnosisItem boardConnect = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_BoardCommunication, 10000, ControlBoardItemCallback);
            _diagItems.Add(boardConnect);

            // Uses the component summary callback, which covers sensor, fan, current, blender and
            // compressor codes.
            DiagnosisItem boardComponent = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_BoardComponent, 10000, ControlBoardComponentItemCallback);
            _diagItems.Add(boardComponent);

            // 油面低            
            DiagnosisItem oilLow = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_OilLevel, 1000, OilLevelLowCallBack);
            _diagItems.Add(oilLow);

            // 工油粘度大
            DiagnosisItem oilTurgidityHigh = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_Turgidity, 1000, OilHighViscosityCallBack);
            _diagItems.Add(oilTurgidityHigh);


            // 系统电源电压状态
            DiagnosisItem power = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_Volatge_State, 10000, AcVoltageState);
            _diagItems.Add(power);

            // 温度超设定点
            DiagnosisItem tempOverBlockSetpoint = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_Temp_OverHotSetpoint, 1000, SetpointOverHeatItemCallBack);
            _diagItems.Add(tempOverBlockSetpoint);

            // 软关机            
            DiagnosisItem softoff = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_Temp_OverHotRange, 1000, RangeOverHeatItemCallBack);
            _diagItems.Add(softoff);

            // 温度超量程            
            DiagnosisItem overRange = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_Temp_OverRange, 1000, OverRangeItemCallBack);
            _diagItems.Add(overRange);

            // Low-temperature dry block only; the check follows Livedata.IsCompressorAvailable.
            if (Controller.Entity.ControllerType == ControllerType.LowTemperatureDryBlock)
            {
                // 冷却环境超限
                DiagnosisItem chilled = new DiagnosisItem(BoardType.ControlBoard, TBoardCode.Control_Temp_ChilledLimit, 1000, CoollingLimitItemCallBack);
                _diagItems.Add(chilled);
            }
        }
        /// <summary>
        /// Combines the board-level functional codes into one Control_BoardCommunication result.
        /// ExceptionManager.Find is called for each code, and a non-null return counts as present.
        /// Each present code is appended to a space-separated list. Any present code makes the
        /// method report one exception formatted with DiagnosisALVENEX_013 and return false. With
        /// nothing present it reports the plain code and returns true. The option starts as
        /// SelfTestManager.DiagnosisOption and is raised to ProptOption when a present code's text
        /// appears in NoRecoverableFuncionalException.
        /// </summary>
        private static bool ControlBoardItemCallback(DiagnosisItem item)
        {
            // 明确功能性故障（有一个线路故障点 断开，整板失效）
            ushort[] extraFuncionalException = new ushort[]{
                TBoardCode.Control_RRef,
                203,
                TBoardCode.Control_Compressor_Current_Idling,
                TBoardCode.Control_Vol_OverHeat,
                TBoardCode.Control_AD7193_Communication,
                TBoardCode.Control_ACStatusADC_Communication,
                TBoardCode.Control_Temp_BoardNTC,
                TBoardCode.Control_DC_Current_Idling,
                TBoardCode.Control_ACSync_Status,
                TBoardCode.Control_Trigger_Current_V,
                TBoardCode.Control_DC_System_VoltageOut
            };
            // 切换模式的必报故障
            string NoRecoverableFuncionalException = "202 204 205 206 207 232 233 217";
            // Every outcome is reported under this one code; the codes actually found appear only
            // inside the message text.
            ushort curItemCode = TBoardCode.Control_BoardCommunication;
            string curItemExceptionsString = string.Empty;
            // Nothing resets this inside the loop, so one matching code keeps ProptOption for the
            // whole result, whatever codes come after it.
            TExceptionOption timeOut = SelfTestManager.DiagnosisOption;
            foreach (ushort code in extraFuncionalException)
            {
                TException info = ExceptionManager.Find(code);
                // A null lookup means that code is not currently recorded. It is skipped, so a
                // pass with no hits leaves the list empty.
                if (info == null)
                {
                    continue;
                }
                else
                {
                    // Codes are added in array order, each followed by a space. Example: if only
                    // the first and last entries are found, the text is those two numbers, each
                    // with a trailing space.
                    curItemExceptionsString += code + " ";
                    // string.Contains matches substrings, so a code counts whenever its decimal
                    // digits occur anywhere in the string, not only as a whole space-separated
                    // entry.
                    if (NoRecoverableFuncionalException.Contains(code.ToString()))
                        timeOut = SelfTestManager.ProptOption;
                }
            }

            // An empty list is the only sign that no listed code was present; the string, not a
            // separate flag, drives the result.
            if (!string.IsNullOrEmpty(curItemExceptionsString))
            {
                // The whole code list is a single format argument, so the resource string needs
                // only one placeholder.
                string extraException = String.Format(StringsManager.GetString("DiagnosisALVENEX_013"), curItemExceptionsString);

                // The three-argument-plus-message form used for every reported fault in this
                // class: code, option, true, message text.
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode,
                    timeOut, true, extraException));
                return false;
            }

            // A TException that carries only the code is the normal result used by every callback
            // here.
            item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
            return true;
        }

        /// <summary>
        /// Same summary as ControlBoardItemCallback, for sensor, fan, current, blender and
        /// compressor codes, with message DiagnosisALVENEX_014. It fails while any of them has an
        /// active exception.
        /// </summary>
        private static bool ControlBoardComponentItemCallback(DiagnosisItem item)
        {
            // 明确功能性故障（有一个线路故障点 断开，整板失效）
            ushort[] extraFuncionalException = new ushort[]{
                TBoardCode.Control_K_CoupleTemp,
                TBoardCode.Control_Temp_InletNTC,
                TBoardCode.Control_Compressor_Limit_Current,
                TBoardCode.Control_Compressor_FaultAlarm,
                TBoardCode.Control_Compressor_FanCurrentAlarm,
                TBoardCode.Control_Compressor_OverCurrent,
                TBoardCode.Control_Compressor_PhaseAlarm,
                TBoardCode.Control_Temp_TankNTC,
                TBoardCode.Control_Temp_BoardPt100,
                TBoardCode.Control_TopFan_Rate,
                TBoardCode.Control_CascadeFan_Rate,
                TBoardCode.Control_BlockFan_Rate,
                TBoardCode.Control_DC_CurrentCut,
                TBoardCode.Control_AC_CurrentMeasure,
                TBoardCode.Control_DC_CurrentShort,
                TBoardCode.Control_Compressor_CurrentLarge,
                TBoardCode.Control_DC_OverLoadAlarm,
                TBoardCode.Control_Propeller_Rate,
                TBoardCode.Control_Propeller_OverLoad,
                TBoardCode.Control_Propeller_OverHeat,
                TBoardCode.Control_ACHeating_HotResistanceStatus};
            // 切换模式的必报故障
            string NoRecoverableFuncionalException = "209 213 218 219 221 223 227 228 229 220 230 224 ";
            // Results are reported under Control_BoardComponent, with the present codes listed in
            // the DiagnosisALVENEX_014 message.
            ushort curItemCode = TBoardCode.Control_BoardComponent;
            string curItemExceptionsString = string.Empty;
            bool needMeasure;
            // Same escalation rule as the board summary: the option stays DiagnosisOption unless a
            // present code's text occurs in the string above.
            TExceptionOption timeOut = SelfTestManager.DiagnosisOption;
            foreach (ushort code in extraFuncionalException)
            {
                // A non-null lookup marks the code as present. Codes that exist only on one
                // controller type simply return null on the other and are skipped.
                TException info = ExceptionManager.Find(code);
                if (info == null)
                {
                    continue;
                }
                else
                {
                    if (code == TBoardCode.Control_DC_System_VoltageOut)
                    {
                        needMeasure = false;
                        JudgeVoltageNormal(out needMeasure);
                        if (needMeasure)
                        {
                            timeOut = SelfTestManager.ProptOption;
                        }
                    }
                    // Present codes are appended in array order, each followed by a space, and the
                    // text becomes the single argument of the message.
                    curItemExceptionsString += code + " ";
                    // Substring match, as in the board summary, so the trailing space in the
                    // string does not affect which codes match.
                    if (NoRecoverableFuncionalException.Contains(code.ToString()))
                        timeOut = SelfTestManager.ProptOption;
                }
            }

            // Any present listed code makes the method return false. Without one it reports the
            // plain code and returns true.
            if (!string.IsNullOrEmpty(curItemExceptionsString))
            {
                string extraException = String.Format(StringsManager.GetString("DiagnosisALVENEX_014"), curItemExceptionsString);

                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode,
                    timeOut, true, extraException));
                return false;
            }

            item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
            return true;
        }

        /// <summary>
        /// Counts consecutive abnormal calls. The test compares the value before the increment, so
        /// counts 0 to 3 pass and the fifth abnormal call in a row is the first failure. The
        /// counter keeps rising while the fault lasts, so every later abnormal call fails too,
        /// until one normal call resets it to 0.
        /// </summary>
        private static int retry205 = 0;
        /// <summary>
        /// VoltageForOverTemp is compared with the limit pair for the current ControllerType: the
        /// Hc pair for HighTemperatureDryBlock, and the Lc pair for any other type. Both bounds are
        /// exclusive, so a value exactly on a limit is normal.
        /// </summary>
        private static bool Vol_OverHeatItemCallBack(DiagnosisItem item)
        {
            float curVoltage = LiveData.DiagnosisData.VoltageForOverTemp;
            float lowLimit = Controller.Entity.ControllerType == ControllerType.HighTemperatureDryBlock ? DiagnosisParams.HcOverTempVoltageLowLimit : DiagnosisParams.LcOverTempVoltageLowLimit;
            float highLimit = Controller.Entity.ControllerType == ControllerType.HighTemperatureDryBlock ? DiagnosisParams.HcOverTempVoltageHighLimit : DiagnosisParams.LcOverTempVoltageHighLimit;
            bool block_OverHeatState = curVoltage > highLimit || curVoltage < lowLimit;
            ushort curItemCode = TBoardCode.Control_Vol_OverHeat;
            if (block_OverHeatState)
            {
                // Until the fifth consecutive abnormal call, the method reports the plain code and
                // leaves the exception bit as it was. A short excursion is not reported.
                if (retry205++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    // The voltage is shown with DiagnosisParams.Decimals places, not with the
                    // class field decimals.
                    itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_205"), TextConverter.Format(curVoltage, DiagnosisParams.Decimals, false));
                    TException info = new TException(curItemCode, timeOut, true, itemException);

                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    // SetMeasure and the bit are applied on every confirmed call, not just the
                    // first, because the counter stays above 3 for as long as the fault lasts.
                    Controller.Entity.SetMeasure();
                    // The bit index comes from this code minus 201; see SetBitByCode.
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                // A single normal reading ends the fault. It resets the count and clears the bit,
                // so _isControlExceptionExist reflects the latest reading for this code.
                retry205 = 0;
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }
        
        /// <summary>
        /// Debounce counter for the AD7193 flags, with the same five-call rule as retry205.
        /// </summary>
        private static int retry206 = 0;
        /// <summary>
        /// Abnormal when the Sensor_2nd or the Environment_2nd flag is set in
        /// AD7193CommunacationErrorStatus. Each test masks the status with one flag, so other bits
        /// do not count here. Several later checks, however, need the whole status word to equal 0,
        /// so any set bit suspends them.
        /// </summary>
        private static bool AD7193_CommunicationItemCallBack(DiagnosisItem item)
        {
            bool ad7193_heatErrorStatus = ((LiveData.DiagnosisData.AD7193CommunacationErrorStatus & (int)TAD7193_HeatingError.Sensor_2nd) == (int)TAD7193_HeatingError.Sensor_2nd)
                || ((LiveData.DiagnosisData.AD7193CommunacationErrorStatus & (int)TAD7193_HeatingError.Environment_2nd) == (int)TAD7193_HeatingError.Environment_2nd);
            ushort curItemCode = TBoardCode.Control_AD7193_Communication;
            if (ad7193_heatErrorStatus)
            {
                if (retry206++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = StringsManager.GetString("DiagnosisALVENEX_206");
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    // The confirmed path calls SetMeasure and sets the bit before it stores the
                    // result, while the other callbacks store the result first. Nothing that is
                    // stored depends on this order.
                    Controller.Entity.SetMeasure();
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                // Clears the bit only when neither flag is set; another bit in the status word
                // does not stop recovery.
                retry206 = 0;
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }
        private static int retry207 = 0;
        /// <summary>
        /// Tests the TimeOut flag in element 0 of ACHeatingErrorStatus, so that array needs at
        /// least one element. A confirmed fault is reported and logged only: no SetMeasure and no
        /// bit change.
        /// </summary>
        private static bool ACMeasureStatus_CommunicationItemCallBack(DiagnosisItem item)
        {
            bool acHeatErrorStatus = (LiveData.DiagnosisData.ACHeatingErrorStatus[0] & (int)TACHeatingError.TimeOut) == (int)TACHeatingError.TimeOut;
            ushort curItemCode = TBoardCode.Control_ACStatusADC_Communication;
            if (acHeatErrorStatus)
            {
                if (retry207++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    // String.Format with only a format string returns that text after brace
                    // processing; the message takes no values.
                    itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_207"));
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry207 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry_208 = 0;
        /// <summary>
        /// The board NTC reading must lie strictly between NTCTempLowLimit and NTCTempHighLimit.
        /// The fifth consecutive reading outside that range reports the temperature. This check
        /// neither calls SetMeasure nor touches a bit.
        /// </summary>
        private static bool BoardTemperature_NTCItemCallBack(DiagnosisItem item)
        {
            float curTemp = LiveData.DiagnosisData.NTCBoardTemperature;
            bool boardProb_state = curTemp > DiagnosisParams.NTCTempHighLimit || curTemp < DiagnosisParams.NTCTempLowLimit;
            ushort curItemCode = TBoardCode.Control_Temp_BoardNTC;

            if (boardProb_state)
            {
                if (retry_208++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_208"), TextConverter.Format(curTemp, DiagnosisParams.Decimals, false));
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_208 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry_209 = 0;
        /// <summary>
        /// KcoupleTemperature is judged only when the AD7193 status word is 0 and the board NTC
        /// reading lies strictly inside its limits. In any other case boardProb_state stays false,
        /// which takes the normal branch and resets retry_209. A communication error or a bad NTC
        /// therefore clears a partial count. Example: an NTC reading equal to NTCTempHighLimit
        /// fails the strict test, so the couple limits are not consulted.
        /// </summary>
        private static bool K_CoupleCallBack(DiagnosisItem item)
        {
            // 块体温度
            float curTemp = Controller.Entity.Livedata.KcoupleTemperature;
            bool boardProb_state = false;
            if (LiveData.DiagnosisData.AD7193CommunacationErrorStatus == 0)
            {
                if (LiveData.DiagnosisData.NTCBoardTemperature < DiagnosisParams.NTCTempHighLimit && LiveData.DiagnosisData.NTCBoardTemperature > DiagnosisParams.NTCTempLowLimit)
                {
                    // The KCouple limits are exclusive: a reading equal to either limit is normal.
                    boardProb_state = curTemp > DiagnosisParams.KCoupleTempHighLimit || curTemp < DiagnosisParams.KCoupleTempLowLimit;
                }
            }

            ushort curItemCode = TBoardCode.Control_K_CoupleTemp;
            if (boardProb_state)
            {
                if (retry_209++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_209"), TextConverter.Format(curTemp, DiagnosisParams.Decimals, false));
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_209 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }
        /// <summary>
        /// 块温差值 K M 都有可能超限缺失
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private static int retry_210 = 0;
        /// <summary>
        /// Abnormal when the absolute difference between KcoupleTemperature and IntRefTemperature
        /// exceeds KCoupleDiffLimit, and only while the AD7193 status word is 0. Example: 102.5 and
        /// 100.0 give 2.5, which is abnormal only if the limit is below 2.5. The message shows both
        /// temperatures, so the format string takes two arguments.
        /// </summary>
        private static bool K_DiffCallBack(DiagnosisItem item)
        {
            bool block_diffLimitState = false;
            if (LiveData.DiagnosisData.AD7193CommunacationErrorStatus == 0)
            {
                // Math.Abs makes the check symmetric, so it does not matter which of the two
                // readings is higher.
                block_diffLimitState = Math.Abs(Controller.Entity.Livedata.KcoupleTemperature - Controller.Entity.Livedata.IntRefTemperature) > DiagnosisParams.KCoupleDiffLimit;
            }
            ushort curItemCode = TBoardCode.Control_K_CompensateTempDiff;
            if (block_diffLimitState)
            {
                if (retry_210++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = String.Format(
                        StringsManager.GetString("DiagnosisALVENEX_210"),
                        TextConverter.Format(Controller.Entity.Livedata.KcoupleTemperature, DiagnosisParams.Decimals, false),
                        TextConverter.Format(Controller.Entity.Livedata.IntRefTemperature, DiagnosisParams.Decimals, false));
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_210 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry_211 = 0;
        /// <summary>
        /// Uses the same NTC limits as the board NTC check, but applies them to
        /// Livedata.EnvironmentTemperature. Like that check, it only reports and logs.
        /// </summary>
        private static bool InletTemperature_NTCItemCallBack(DiagnosisItem item)
        {
            float curTemp = Controller.Entity.Livedata.EnvironmentTemperature;
            bool boardProb_state = curTemp > DiagnosisParams.NTCTempHighLimit || curTemp < DiagnosisParams.NTCTempLowLimit;
            ushort curItemCode = TBoardCode.Control_Temp_InletNTC;

            if (boardProb_state)
            {
                if (retry_211++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_211"), TextConverter.Format(curTemp, DiagnosisParams.Decimals, false));
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_211 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry_212 = 0;
        /// <summary>
        /// Any nonzero CompressorErrorState counts as abnormal. After five consecutive nonzero
        /// calls the value picks the code and message: 1 and 6 give Limit_Current, 2 gives
        /// FaultAlarm (the only case that calls SetMeasure), 3 FanCurrentAlarm, 4 OverCurrent and 5
        /// PhaseAlarm. No bit is set. Example: value 3 held for five calls reports normal four
        /// times, then FanCurrentAlarm.
        /// </summary>
        private static bool Compressor_FaultItemCallBack(DiagnosisItem item)
        {
            try
            {
                // Convert.ToInt32 throws when the value cannot be converted or does not fit an
                // int. The catch below then resets the count and reports all five codes as normal.
                int value = Convert.ToInt32(Controller.Entity.Livedata.CompressorErrorState);
                bool Compressor_FaultState = value != 0;

                ushort curItemCode = TBoardCode.Control_Compressor_Limit_Current;
                if (Compressor_FaultState)
                {
                    // The count is shared by all nonzero values, so a change from 2 to 4 part way
                    // through keeps the count, and the value seen on the confirming call decides
                    // the code.
                    if (retry_212++ > 3)
                    {
                        string itemException = string.Empty;
                        TExceptionOption timeOut = SelfTestManager.LogOption;
                        // A nonzero value outside 1 to 6 matches no case. The code stays
                        // Limit_Current and the message stays the empty string set above.
                        switch (value)
                        {
                            case 1:
                            case 6:
                                curItemCode = TBoardCode.Control_Compressor_Limit_Current;
                                // Each compressor message receives CompressorTargetFrequency and
                                // CompressorCurrent as its two arguments.
                                itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_212"), Controller.Entity.Livedata.CompressorTargetFrequency, Controller.Entity.Livedata.CompressorCurrent);
                                break;
                            case 2:
                                curItemCode = TBoardCode.Control_Compressor_FaultAlarm;
                                itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_213"), Controller.Entity.Livedata.CompressorTargetFrequency, Controller.Entity.Livedata.CompressorCurrent);
                                Controller.Entity.SetMeasure();
                                break;
                            case 3:
                                curItemCode = TBoardCode.Control_Compressor_FanCurrentAlarm;
                                itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_214"), Controller.Entity.Livedata.CompressorTargetFrequency, Controller.Entity.Livedata.CompressorCurrent);
                                break;
                            case 4:
                                curItemCode = TBoardCode.Control_Compressor_OverCurrent;
                                itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_215"), Controller.Entity.Livedata.CompressorTargetFrequency, Controller.Entity.Livedata.CompressorCurrent);
                                break;
                            case 5:
                                curItemCode = TBoardCode.Control_Compressor_PhaseAlarm;
                                itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_216"), Controller.Entity.Livedata.CompressorTargetFrequency, Controller.Entity.Livedata.CompressorCurrent);
                                break;
                        }
                        TException info = new TException(curItemCode, timeOut, true, itemException);
                        item.DiagnosisResult = new SingleDiagnosisResult(info);
                        return false;
                    }
                    else
                    {
                        // While the count builds, all five compressor codes are reported together
                        // as normal in one MultiDiagnosisResult, not only the one in curItemCode.
                        item.DiagnosisResult = new MultiDiagnosisResult(new List<TException>() {
                        new TException( TBoardCode.Control_Compressor_Limit_Current),
                        new TException( TBoardCode.Control_Compressor_FaultAlarm),
                        new TException( TBoardCode.Control_Compressor_FanCurrentAlarm),
                        new TException( TBoardCode.Control_Compressor_OverCurrent),
                        new TException( TBoardCode.Control_Compressor_PhaseAlarm) });
                        return true;
                    }
                }
                else
                {
                    // On a zero state the count resets and the same five-code normal result is
                    // stored as in the pending branch.
                    retry_212 = 0;
                    item.DiagnosisResult = new MultiDiagnosisResult(new List<TException>() {
                        new TException( TBoardCode.Control_Compressor_Limit_Current),
                        new TException( TBoardCode.Control_Compressor_FaultAlarm),
                        new TException( TBoardCode.Control_Compressor_FanCurrentAlarm),
                        new TException( TBoardCode.Control_Compressor_OverCurrent),
                        new TException( TBoardCode.Control_Compressor_PhaseAlarm) });
                    return true;
                }
            }
            catch
            {
                // Failed conversion is treated exactly like a zero state: count reset, all five
                // codes normal, true returned.
                retry_212 = 0;
                item.DiagnosisResult = new MultiDiagnosisResult(new List<TException>() {
                        new TException( TBoardCode.Control_Compressor_Limit_Current),
                        new TException( TBoardCode.Control_Compressor_FaultAlarm),
                        new TException( TBoardCode.Control_Compressor_FanCurrentAlarm),
                        new TException( TBoardCode.Control_Compressor_OverCurrent),
                        new TException( TBoardCode.Control_Compressor_PhaseAlarm) });
                return true;
            }
        }        
        private static int retry_202 = 0;
        /// <summary>
        /// RitioResistanceValue must lie strictly between the ratio limits. The fifth consecutive
        /// reading outside them reports the ratio, calls SetMeasure and sets this code's bit. A
        /// normal reading clears the bit.
        /// </summary>
        private static bool RatioResistanceMeasureItemCallBack(DiagnosisItem item)
        {
            float curRatio = LiveData.DiagnosisData.RitioResistanceValue;
            bool rProb_state = curRatio > DiagnosisParams.RatioResistaneHighLimit || curRatio < DiagnosisParams.RatioResistaneLowLimit;
            ushort curItemCode = TBoardCode.Control_RRef;

            if (rProb_state)
            {
                if (retry_202++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_202"), TextConverter.Format(curRatio, DiagnosisParams.Decimals, false));
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    Controller.Entity.SetMeasure();
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_202 = 0;
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry_218 = 0;
        /// <summary>
        /// Checks the raw tank temperature only while the AD7193 status word is 0 and
        /// ConstantCurrent lies strictly inside its limits. The limit pair follows ControllerType
        /// as in the over-temperature check. When the gate is closed the state is false, so the
        /// counter resets and the bit is cleared. The constant-current gate uses the same limits
        /// that TriggerCurrent_ItemCallBack tests, so while that fault is active this check stays
        /// normal.
        /// </summary>
        private static bool Tank_TemperatureItemCallBack(DiagnosisItem item)
        {
            float curTemp = Controller.Entity.Livedata.CurrentTemperatureRaw;
            bool tempProb_state = false;
            if (LiveData.DiagnosisData.AD7193CommunacationErrorStatus == 0 && (LiveData.DiagnosisData.ConstantCurrent < DiagnosisParams.ConstantCurrentHighLimit && LiveData.DiagnosisData.ConstantCurrent > DiagnosisParams.ConstantCurrentLowLimit))
            {
                float highlimit = Controller.Entity.ControllerType == ControllerType.HighTemperatureDryBlock ? DiagnosisParams.HighBlockSensorHighLimit : DiagnosisParams.LowBlockSensorHighLimit;
                float lowlimit = Controller.Entity.ControllerType == ControllerType.HighTemperatureDryBlock ? DiagnosisParams.HighBlockSensorLowLimit : DiagnosisParams.LowBlockSensorLowLimit;
                // Every comparison with NaN is false, so the explicit IsNaN test is the only way a
                // NaN reading counts as abnormal.
                tempProb_state = float.IsNaN(curTemp) || curTemp > highlimit || curTemp < lowlimit;
            }

            ushort curItemCode = TBoardCode.Control_Temp_TankNTC;
            if (tempProb_state)
            {
                if (retry_218++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = string.Format(StringsManager.GetString("DiagnosisALVENEX_218"), TextConverter.Format(curTemp, DiagnosisParams.Decimals, false));
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    Controller.Entity.SetMeasure();
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_218 = 0;
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry_219 = 0;
        /// <summary>
        /// Same gate, limits and NaN rule as the tank check, applied to BoardCurrentTemperatureRaw.
        /// A confirmed fault calls SetMeasure and sets this code's bit.
        /// </summary>
        private static bool BoardPt100_TemperatureItemCallBack(DiagnosisItem item)
        {
            float curTemp = Controller.Entity.Livedata.BoardCurrentTemperatureRaw;
            bool tempProb_state = false;
            if (LiveData.DiagnosisData.AD7193CommunacationErrorStatus == 0 && (LiveData.DiagnosisData.ConstantCurrent < DiagnosisParams.ConstantCurrentHighLimit && LiveData.DiagnosisData.ConstantCurrent > DiagnosisParams.ConstantCurrentLowLimit))
            {
                float highlimit = Controller.Entity.ControllerType == ControllerType.HighTemperatureDryBlock ? DiagnosisParams.HighBlockSensorHighLimit : DiagnosisParams.LowBlockSensorHighLimit;
                float lowlimit = Controller.Entity.ControllerType == ControllerType.HighTemperatureDryBlock ? DiagnosisParams.HighBlockSensorLowLimit : DiagnosisParams.LowBlockSensorLowLimit;
                tempProb_state = float.IsNaN(curTemp) || curTemp > highlimit || curTemp < lowlimit;
            }

            ushort curItemCode = TBoardCode.Control_Temp_BoardPt100;
            if (tempProb_state)
            {
                if (retry_219++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = string.Format(StringsManager.GetString("DiagnosisALVENEX_219"), TextConverter.Format(curTemp, DiagnosisParams.Decimals, false));
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    Controller.Entity.SetMeasure();
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_219 = 0;
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry220 = 0;
        /// <summary>
        /// Abnormal when BlenderTargetSpeed is above ZeroLimit but BlenderCurrentSpeed is at or
        /// below it. A stopped target never counts. This check uses a higher threshold: counts 0 to
        /// 10 pass, so the twelfth consecutive abnormal call is the first failure.
        /// </summary>
        private static bool Propeller_RateItemCallBack(DiagnosisItem item)
        {
            float speed = Controller.Entity.Livedata.BlenderCurrentSpeed;
            bool topfan_rate = Controller.Entity.Livedata.BlenderTargetSpeed > DiagnosisParams.ZeroLimit && (speed <= DiagnosisParams.ZeroLimit);
            ushort curItemCode = TBoardCode.Control_Propeller_Rate;
            if (topfan_rate)
            {
                if (retry220++ > 10)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_220"));
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    Controller.Entity.SetMeasure();
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry220 = 0;
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry221 = 0;
        /// <summary>
        /// Abnormal whenever BlenderCoolingFanSpeed is below BlenderTopFanRateLowLimit. No target
        /// speed is consulted. A confirmed fault always returns false, but calls SetMeasure only
        /// when CurrentTemperatureRaw is above 125 and IsControlUpOnTrip is true. No bit is kept.
        /// </summary>
        private static bool TopFan_RateItemCallBack(DiagnosisItem item)
        {
            float topFan = Controller.Entity.Livedata.BlenderCoolingFanSpeed;
            bool topfan_rate = topFan < DiagnosisParams.BlenderTopFanRateLowLimit;
            ushort curItemCode = TBoardCode.Control_TopFan_Rate;
            if (topfan_rate)
            {
                if (retry221++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_221"));
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    if (Controller.Entity.Livedata.CurrentTemperatureRaw > 125 && Controller.Entity.IsControlUpOnTrip)
                    {
                        Controller.Entity.SetMeasure();
                    }
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry221 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry222 = 0;
        /// <summary>
        /// Judged only while Controller.Entity.IsOnline is true. Offline, the state is false and
        /// the count resets. Abnormal when MainFanTargetSpeed is positive and MainFanSpeed is at or
        /// below target times 4800 times 0.7. Example: a target of 0.5 gives 1680, and a measured
        /// 1680 is abnormal. Counts 0 to 6 pass, so the eighth consecutive abnormal call fails.
        /// </summary>
        private static bool MainFan_RateItemCallBack(DiagnosisItem item)
        {
            bool fanSpeed = false;
            if (Controller.Entity.IsOnline)
            {
                // The product mixes float, int and double, so the threshold is computed in double.
                fanSpeed = Controller.Entity.Livedata.MainFanTargetSpeed > 0 && Controller.Entity.Livedata.MainFanSpeed <= Controller.Entity.Livedata.MainFanTargetSpeed * 4800 * 0.7;
            }

            ushort curItemCode = TBoardCode.Control_CascadeFan_Rate;
            if (fanSpeed)
            {
                if (retry222++ > 6)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = StringsManager.GetString("DiagnosisALVENEX_222");
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry222 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry_223 = 0;
        /// <summary>
        /// Abnormal when BlowerTargetSpeedPwm is above ZeroLimit and BlowerSpeed is at or below
        /// FanRateLowLimit. Five consecutive abnormal calls confirm it, and then SetMeasure is
        /// called and this code's bit is set.
        /// </summary>
        private static bool BlowerFan_RateItemCallBack(DiagnosisItem item)
        {
            float speed = Controller.Entity.Livedata.BlowerSpeed;
            bool fan_rate = Controller.Entity.Livedata.BlowerTargetSpeedPwm > DiagnosisParams.ZeroLimit && (speed <= DiagnosisParams.FanRateLowLimit);
            ushort curItemCode = TBoardCode.Control_BlockFan_Rate;
            if (fan_rate)
            {
                if (retry_223++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = StringsManager.GetString("DiagnosisALVENEX_223");
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    Controller.Entity.SetMeasure();
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_223 = 0;
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry_225 = 0;
        /// <summary>
        /// An undercurrent test on the internal heater. With IntHeatingPwm above 0.1, DcCurrent is
        /// abnormal below 8.33 times the PWM times 0.75. Example: PWM 0.5 gives 3.12375, so 3.0 is
        /// abnormal and 3.2 is not. PWM of 0.1 or less skips the test. A confirmed fault is only
        /// reported and logged.
        /// </summary>
        private static bool DC_CurrentCutItemCallBack(DiagnosisItem item)
        {
            float dcCurrent = Controller.Entity.Livedata.DcCurrent;
            bool dcCurrentCut_state = (Controller.Entity.Livedata.IntHeatingPwm > minPwm && dcCurrent < 8.33 * Controller.Entity.Livedata.IntHeatingPwm * 0.75);
            ushort curItemCode = TBoardCode.Control_DC_CurrentCut;
            if (dcCurrentCut_state)
            {
                if (retry_225++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_225"), TextConverter.Format(dcCurrent, DiagnosisParams.Decimals, false));
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_225 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry_226 = 0;
        /// <summary>
        /// The same undercurrent idea for ExtHeatingPwm. With PWM above 0.1, AcCurrent is abnormal
        /// below 2.35 times PWM times 0.5 when IsAc220V, and below 4.7 times PWM times 0.5
        /// otherwise. Example: PWM 0.8 gives 0.94 on 220 V and 1.88 on the other supply. Five
        /// consecutive abnormal calls confirm it. No SetMeasure and no bit.
        /// </summary>
        private static bool AC_CurrentItemCallBack(DiagnosisItem item)
        {
            float acCurrent = Controller.Entity.Livedata.AcCurrent;
            bool acCurrentCut_state = false;
            if (Controller.Entity.Livedata.ExtHeatingPwm > minPwm)
            {
                if (Controller.Entity.Livedata.IsAc220V)
                {
                    acCurrentCut_state = acCurrent < 2.35 * Controller.Entity.Livedata.ExtHeatingPwm * 0.5;
                }
                else
                {
                    acCurrentCut_state = acCurrent < 4.7 * Controller.Entity.Livedata.ExtHeatingPwm * 0.5;
                }
            }

            ushort curItemCode = TBoardCode.Control_AC_CurrentMeasure;
            if (acCurrentCut_state)
            {
                if (retry_226++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_226"), TextConverter.Format(acCurrent, DiagnosisParams.Decimals, false));
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_226 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry_227 = 0;
        /// <summary>
        /// Tests the HotResistFanFault flag in element 3 of ACHeatingErrorStatus, so that array
        /// needs at least four elements. A confirmed fault calls SetMeasure and sets this code's
        /// bit.
        /// </summary>
        private static bool DC_CurrentShortItemCallBack(DiagnosisItem item)
        {
            bool dcCurrentShort_state = (LiveData.DiagnosisData.ACHeatingErrorStatus[3] & (int)TACHeatingError.HotResistFanFault) == (int)TACHeatingError.HotResistFanFault;
            ushort curItemCode = TBoardCode.Control_DC_CurrentShort;
            if (dcCurrentShort_state)
            {
                if (retry_227++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = StringsManager.GetString("DiagnosisALVENEX_227");
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    Controller.Entity.SetMeasure();
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_227 = 0;
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry_228 = 0;
        /// <summary>
        /// Tests the Large flag in element 1 of Compressor_DC_CurrentErrorStatus. Element 0 of the
        /// same array feeds the DC checks, so the index selects which circuit is judged.
        /// </summary>
        private static bool Compressor_CurrentItemCallBack(DiagnosisItem item)
        {
            bool currentLarge_state = (LiveData.DiagnosisData.Compressor_DC_CurrentErrorStatus[1] & (int)TCompressorCurrentError.Large) == (int)TCompressorCurrentError.Large;
            ushort curItemCode = TBoardCode.Control_Compressor_CurrentLarge;
            if (currentLarge_state)
            {
                if (retry_228++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_228"));
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    Controller.Entity.SetMeasure();
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_228 = 0;
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry_229 = 0;
        /// <summary>
        /// Reports Control_DC_OverLoadAlarm from the Short flag in element 0 of
        /// Compressor_DC_CurrentErrorStatus. Five consecutive set flags confirm it, then SetMeasure
        /// is called and the bit is set.
        /// </summary>
        private static bool DC_ShortItemCallBack(DiagnosisItem item)
        {
            bool dcShort_state = (LiveData.DiagnosisData.Compressor_DC_CurrentErrorStatus[0] & (int)TCompressorCurrentError.Short) == (int)TCompressorCurrentError.Short;
            ushort curItemCode = TBoardCode.Control_DC_OverLoadAlarm;
            if (dcShort_state)
            {
                if (retry_229++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_229"));
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    Controller.Entity.SetMeasure();
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_229 = 0;
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry_230 = 0;
        /// <summary>
        /// Abnormal when element 1 of BlederControllerErrorStatus has either the OverLoad or the
        /// OverTime flag set. The two flags share one counter, so alternating between them still
        /// counts as consecutive.
        /// </summary>
        private static bool BlenderOverLoad_ItemCallBack(DiagnosisItem item)
        {
            bool blenderOverload_state = (LiveData.DiagnosisData.BlederControllerErrorStatus[1] & (int)TBlenderControllerError.OverLoad) == (int)TBlenderControllerError.OverLoad || (LiveData.DiagnosisData.BlederControllerErrorStatus[1] & (int)TBlenderControllerError.OverTime) == (int)TBlenderControllerError.OverTime;
            ushort curItemCode = TBoardCode.Control_Propeller_OverLoad;
            if (blenderOverload_state)
            {
                if (retry_230++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = StringsManager.GetString("DiagnosisALVENEX_230");
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    Controller.Entity.SetMeasure();
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_230 = 0;
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry_224 = 0;
        /// <summary>
        /// Either OverHot or Propeller_OverHot in element 1 of BlederDriverErrorStatus. Like the
        /// propeller-rate check, it uses the higher threshold: the twelfth consecutive abnormal
        /// call is the first failure.
        /// </summary>
        private static bool BlenderOverHeat_ItemCallBack(DiagnosisItem item)
        {
            bool blenderOverHeat_state = (LiveData.DiagnosisData.BlederDriverErrorStatus[1] & (int)TBlenderControlBoardError.OverHot) == (int)TBlenderControlBoardError.OverHot || (LiveData.DiagnosisData.BlederDriverErrorStatus[1] & (int)TBlenderControlBoardError.Propeller_OverHot) == (int)TBlenderControlBoardError.Propeller_OverHot;
            ushort curItemCode = TBoardCode.Control_Propeller_OverHeat;
            if (blenderOverHeat_state)
            {
                if (retry_224++ > 10)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = StringsManager.GetString("DiagnosisALVENEX_224");
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    Controller.Entity.SetMeasure();
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_224 = 0;
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry_231 = 0;
        /// <summary>
        /// Tests the SyncErr flag in element 0 of ACHeatingErrorStatus, which is the same element
        /// the AC timeout check reads. A confirmed fault is reported and logged only.
        /// </summary>
        private static bool AcSync_ItemCallBack(DiagnosisItem item)
        {
            bool acSync_state = (LiveData.DiagnosisData.ACHeatingErrorStatus[0] & (int)TACHeatingError.SyncErr) == (int)TACHeatingError.SyncErr;
            ushort curItemCode = TBoardCode.Control_ACSync_Status;
            if (acSync_state)
            {
                if (retry_231++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_231"));
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_231 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry_232 = 0;
        /// <summary>
        /// Judged only while the controller is online and the AD7193 status word is 0.
        /// ConstantCurrent is abnormal outside its exclusive limits. The tank and Pt100 checks stop
        /// judging under the same condition, so this code is the one that reports a bad constant
        /// current.
        /// </summary>
        private static bool TriggerCurrent_ItemCallBack(DiagnosisItem item)
        {
            bool curProb_state = false;
            if (Controller.Entity.IsOnline && LiveData.DiagnosisData.AD7193CommunacationErrorStatus == 0)
            {
                float curValue = LiveData.DiagnosisData.ConstantCurrent;
                curProb_state = (curValue < DiagnosisParams.ConstantCurrentLowLimit) || (curValue > DiagnosisParams.ConstantCurrentHighLimit);
            }

            ushort curItemCode = TBoardCode.Control_Trigger_Current_V;
            if (curProb_state)
            {
                if (retry_232++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = StringsManager.GetString("DiagnosisALVENEX_232");
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    Controller.Entity.SetMeasure();
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_232 = 0;
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }
        private static int retry_217 = 0;
        /// <summary>
        /// Tests the Idling flag in element 0 of Compressor_DC_CurrentErrorStatus. A confirmed
        /// fault calls SetMeasure and sets this code's bit.
        /// </summary>
        private static bool DCIdlingCurrent_ItemCallBack(DiagnosisItem item)
        {
            bool dcIdlingCurrent_state = (LiveData.DiagnosisData.Compressor_DC_CurrentErrorStatus[0] & (int)TCompressorCurrentError.Idling) == (int)TCompressorCurrentError.Idling;
            ushort curItemCode = TBoardCode.Control_DC_Current_Idling;
            if (dcIdlingCurrent_state)
            {
                if (retry_217++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = StringsManager.GetString("DiagnosisALVENEX_217");
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    Controller.Entity.SetMeasure();
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_217 = 0;
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry_204 = 0;
        /// <summary>
        /// The same Idling flag, read from element 1. Only the array index distinguishes this
        /// compressor check from the DC idling check above.
        /// </summary>
        private static bool CompressorIdlingCurrent_ItemCallBack(DiagnosisItem item)
        {
            bool compressorIdlingCurrent_state = (LiveData.DiagnosisData.Compressor_DC_CurrentErrorStatus[1] & (int)TCompressorCurrentError.Idling) == (int)TCompressorCurrentError.Idling;
            ushort curItemCode = TBoardCode.Control_Compressor_Current_Idling;
            if (compressorIdlingCurrent_state)
            {
                if (retry_204++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = StringsManager.GetString("DiagnosisALVENEX_204");
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    Controller.Entity.SetMeasure();
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_204 = 0;
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, curItemCode);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry_233 = 0;
        /// <summary>
        /// Abnormal when JudgeVoltageNormal returns false, meaning some rail is outside ±10% of
        /// nominal. On the fifth consecutive abnormal call it reports all four rails. It calls
        /// SetMeasure only when the same call's check found a rail beyond ±20%. Example: a 12 V
        /// rail at 10.5 fails the 10.8 bound but not the 9.6 bound, so the fault is reported
        /// without SetMeasure.
        /// </summary>
        private static bool TriggerBoardVoltages_ItemCallBack(DiagnosisItem item)
        {
            bool needMeasure = false;

            bool TriggerBoardProb_state = !JudgeVoltageNormal(out needMeasure);
            ushort curItemCode = TBoardCode.Control_DC_System_VoltageOut;
            if (TriggerBoardProb_state)
            {
                if (retry_233++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    // All four rails are listed, each with two decimals and a V suffix, even
                    // though JudgeVoltageNormal stops at the first rail out of tolerance.
                    string strMsg = TextConverter.Format(Controller.Entity.Livedata.DcVoltage, 2, false) + "V " +
                                    TextConverter.Format(LiveData.DiagnosisData.VoltageFor12V, 2, false) + "V " +
                                    TextConverter.Format(LiveData.DiagnosisData.VoltageFor5V, 2, false) + "V " +
                                    TextConverter.Format(LiveData.DiagnosisData.VoltageForD3_3, 2, false) + "V";
                    itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_233"), strMsg);
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    if (needMeasure)
                    {
                        Controller.Entity.SetMeasure();
                    }
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_233 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry_234 = 0;
        /// <summary>
        /// isHeatPieceOk is true when IsCompressorHeatingElementNormal is false, and true takes the
        /// fault path. Five consecutive such calls confirm it. No SetMeasure and no bit.
        /// </summary>
        private static bool HeatingPiece_ItemCallBack(DiagnosisItem item)
        {
            bool isHeatPieceOk = !Controller.Entity.Livedata.IsCompressorHeatingElementNormal;
            ushort curItemCode = TBoardCode.Control_ACHeating_HotResistanceStatus;
            if (isHeatPieceOk)
            {
                if (retry_234++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_234"));
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_234 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry_235 = 0;
        /// <summary>
        /// The compressor body temperature is abnormal if it is NaN, above 150 or below -45. Both
        /// bounds are exclusive, so exactly 150 or -45 is normal. A confirmed fault is only
        /// reported and logged.
        /// </summary>
        private static bool CompressorBodyNTC_ItemCallBack(DiagnosisItem item)
        {
            bool hasNTCIssue = float.IsNaN(Controller.Entity.Livedata.CompressorBodyTemperature) || Controller.Entity.Livedata.CompressorBodyTemperature > 150 || Controller.Entity.Livedata.CompressorBodyTemperature < -45;
            ushort curItemCode = TBoardCode.Control_NTC_CompressorBodyNTC;
            if (hasNTCIssue)
            {
                if (retry_235++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_235"));
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_235 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry_236 = 0;
        /// <summary>
        /// Same NaN and -45 to 150 rule as the body sensor, applied to CompressorOutTemperature.
        /// </summary>
        private static bool CompressorExhaustNTC_ItemCallBack(DiagnosisItem item)
        {
            bool hasNTCIssue = float.IsNaN(Controller.Entity.Livedata.CompressorOutTemperature) || Controller.Entity.Livedata.CompressorOutTemperature > 150 || Controller.Entity.Livedata.CompressorOutTemperature < -45;
            ushort curItemCode = TBoardCode.Control_NTC_CompressorExhaustNTC;
            if (hasNTCIssue)
            {
                if (retry_236++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.LogOption;
                    itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_236"));
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_236 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        /// <summary>
        /// Checks the supply rails in a fixed order, 24 V, 12 V, 5 V and 3.3 V, and returns false
        /// at the first rail outside ±10% of nominal. needMeasure becomes true only if that rail is
        /// also outside ±20%. Rails after a failing one are not examined. Returns true only when
        /// all four are within ±10%.
        /// </summary>
        private static bool JudgeVoltageNormal(out bool needMeasure)
        {
            needMeasure = false;

            // The nominal is a double, so each float reading is promoted to double for the
            // comparisons.
            double defaultVoltage = 24;
            float curVoltage = Controller.Entity.Livedata.DcVoltage;
            // For 24 V the normal band is 21.6 to 26.4. Example: 21 fails the band but stays
            // within 19.2 to 28.8, so the result is false with needMeasure false. A reading of 18
            // would set needMeasure.
            if (curVoltage < defaultVoltage * 0.9 || curVoltage > defaultVoltage * 1.1)
            {
                if (curVoltage < defaultVoltage * 0.8 || curVoltage > defaultVoltage * 1.2)
                {
                    needMeasure = true;
                }
                return false;
            }

            // Reached only when the 24 V rail is normal. Normal band 10.8 to 13.2; needMeasure
            // outside 9.6 to 14.4.
            defaultVoltage = 12;
            curVoltage = LiveData.DiagnosisData.VoltageFor12V;
            if (curVoltage < defaultVoltage * 0.9 || curVoltage > defaultVoltage * 1.1)
            {
                if (curVoltage < defaultVoltage * 0.8 || curVoltage > defaultVoltage * 1.2)
                {
                    needMeasure = true;
                }
                return false;
            }

            // Normal band 4.5 to 5.5; needMeasure outside 4 to 6.
            defaultVoltage = 5;
            curVoltage = LiveData.DiagnosisData.VoltageFor5V;
            if (curVoltage < defaultVoltage * 0.9 || curVoltage > defaultVoltage * 1.1)
            {
                if (curVoltage < defaultVoltage * 0.8 || curVoltage > defaultVoltage * 1.2)
                {
                    needMeasure = true;
                }
                return false;
            }

            // Normal band about 2.97 to 3.63; needMeasure outside about 2.64 to 3.96. These limits
            // are double products of 3.3, so they are close to, not exactly, those decimals.
            defaultVoltage = 3.3;
            curVoltage = LiveData.DiagnosisData.VoltageForD3_3;
            if (curVoltage < defaultVoltage * 0.9 || curVoltage > defaultVoltage * 1.1)
            {
                if (curVoltage < defaultVoltage * 0.8 || curVoltage > defaultVoltage * 1.2)
                {
                    needMeasure = true;
                }
                return false;
            }
            return true;
        }

        private static int retry_001 = 0;
        /// <summary>
        /// Abnormal only while Status is Control, BlenderCurrentSpeed is above 1400 on the
        /// high-temperature dry block (1800 otherwise), and BlenderCurrent is below 0.05 (0.04
        /// otherwise). Five consecutive calls confirm it with ProptOption. The bit set and cleared
        /// is MajorException.Level_Control_Low_1, not the item's own code.
        /// </summary>
        private static bool OilLevelLowCallBack(DiagnosisItem item)
        {
            bool isOilLevelLow = false;

            float oilDiagRange = Controller.Entity.ControllerType == ControllerType.HighTemperatureDryBlock ? 0.05f : 0.04f;
            int speed = Controller.Entity.ControllerType == ControllerType.HighTemperatureDryBlock ? 1400 : 1800;
            isOilLevelLow = Controller.Entity.Status == ControlStatus.Control && Controller.Entity.Livedata.BlenderCurrentSpeed > speed && Controller.Entity.Livedata.BlenderCurrent < oilDiagRange;
            ushort curItemCode = TBoardCode.Control_OilLevel;
            if (isOilLevelLow)
            {
                if (retry_001++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.ProptOption;
                    itemException = StringsManager.GetString("DiagnosisALVENEX_001");
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    Controller.Entity.SetMeasure();
                    // The MajorException value is cast to ushort and goes through the same
                    // minus-201 mapping as board codes.
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)MajorException.Level_Control_Low_1);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_001 = 0;
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)MajorException.Level_Control_Low_1);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry_002 = 0;
        /// <summary>
        /// Abnormal when the blender is turning (speed above ZeroLimit) and BlenderCurrent exceeds
        /// BlenderValveValue. Counts 0 to 10 pass, so the twelfth consecutive call confirms it with
        /// ProptOption. No SetMeasure and no bit.
        /// </summary>
        private static bool OilHighViscosityCallBack(DiagnosisItem item)
        {
            bool isOilHighVisHigh = false;
            isOilHighVisHigh = (Controller.Entity.Livedata.BlenderCurrentSpeed > DiagnosisParams.ZeroLimit && Controller.Entity.Livedata.BlenderCurrent > Controller.Entity.Livedata.BlenderValveValue);
            ushort curItemCode = TBoardCode.Control_Turgidity;
            if (isOilHighVisHigh)
            {
                if (retry_002++ > 10)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.ProptOption;
                    itemException = StringsManager.GetString("DiagnosisALVENEX_002");
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry_002 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry005 = 0;
        /// <summary>
        /// Livedata.AcVoltage must lie strictly between ACVoltageLowLimit and ACVoltageHighLimit.
        /// Counts 0 to 6 pass, so the eighth consecutive abnormal call fails. It reports with
        /// DiagnosisOption and the voltage, and makes no SetMeasure call and no bit change.
        /// </summary>
        private static bool AcVoltageState(DiagnosisItem item)
        {
            float curVoltage = Controller.Entity.Livedata.AcVoltage;
            bool acProb_state = curVoltage < DiagnosisParams.ACVoltageLowLimit || curVoltage > DiagnosisParams.ACVoltageHighLimit;
            ushort curItemCode = TBoardCode.Control_Volatge_State;
            if (acProb_state)
            {
                if (retry005++ > 6)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.DiagnosisOption;
                    itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_005"), TextConverter.Format(curVoltage, DiagnosisParams.Decimals, false));
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry005 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry008 = 0;
        /// <summary>
        /// Tests the OverRange flag in element 3 of ACHeatingErrorStatus. Five consecutive set
        /// flags report the displayed temperature with ProptOption, call SetMeasure and set the
        /// MinorException.Displaybeyondrange bit.
        /// </summary>
        private static bool OverRangeItemCallBack(DiagnosisItem item)
        {
            bool acCurrentOverMax = (LiveData.DiagnosisData.ACHeatingErrorStatus[3] & (int)TACHeatingError.OverRange) == (int)TACHeatingError.OverRange;
            // Formatted on every call, including normal ones; only the confirmed branch uses it.
            string curTemp = TextConverter.Format(Controller.Entity.Temperature, DiagnosisParams.Decimals, false) + Controller.Entity.UnitName;
            ushort curItemCode = TBoardCode.Control_Temp_OverRange;
            if (acCurrentOverMax)
            {
                if (retry008++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.ProptOption;
                    itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_008"), curTemp);
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    Controller.Entity.SetMeasure();
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)MinorException.Displaybeyondrange);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry008 = 0;
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)MinorException.Displaybeyondrange);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry006 = 0;
        /// <summary>
        /// Needs all of the following: SetpointTrunOffEnable is on, Livedata.Temperature is above
        /// TargetValueCelsius plus SetpointTrunOffDiffCelsius, and both IsControlling and
        /// IsControlUpOnTrip are true. Example: target 100 and a difference of 5 make 105.1
        /// abnormal and 105 normal. Five consecutive calls confirm it with ProptOption and
        /// SetMeasure, and it uses the MajorException.Temperature_Over_SetPoint bit.
        /// </summary>
        private static bool SetpointOverHeatItemCallBack(DiagnosisItem item)
        {
            bool overTempSetPointState = Controller.Entity.CtrlOptions.SetpointTrunOffEnable && Controller.Entity.Livedata.Temperature > Controller.Entity.TargetValueCelsius + Controller.Entity.CtrlOptions.SetpointTrunOffDiffCelsius && (Controller.Entity.IsControlling && Controller.Entity.IsControlUpOnTrip);
            ushort curItemCode = TBoardCode.Control_Temp_OverHotSetpoint;
            if (overTempSetPointState)
            {
                if (retry006++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.ProptOption;
                    // The message uses the display text and unit, while the test above compares
                    // Celsius values.
                    itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_006"), Controller.Entity.TemperatureText + Controller.Entity.UnitName);
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    Controller.Entity.SetMeasure();
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)MajorException.Temperature_Over_SetPoint);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry006 = 0;
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)MajorException.Temperature_Over_SetPoint);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry007 = 0;
        /// <summary>
        /// Abnormal when soft turn-off is enabled, StatusFurnace is Heating, and IntRefTemperature
        /// is above SoftTurnOffTemperatureCelsius. Five consecutive calls confirm it with
        /// ProptOption and SetMeasure, and it sets MajorException.Temperature_Over_Range. Any other
        /// furnace status resets the count and clears that bit.
        /// </summary>
        private static bool RangeOverHeatItemCallBack(DiagnosisItem item)
        {
            bool isAbsoluteOverHeat = Controller.Entity.SoftTurnOffEnabled && (Controller.Entity.StatusFurnace == ControlFurnaceStatus.Heating) && Controller.Entity.Livedata.IntRefTemperature > Controller.Entity.SoftTurnOffTemperatureCelsius;
            ushort curItemCode = TBoardCode.Control_Temp_OverHotRange;
            if (isAbsoluteOverHeat)
            {
                if (retry007++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.ProptOption;
                    itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_007"), Controller.Entity.TemperatureText + Controller.Entity.UnitName);
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    Controller.Entity.SetMeasure();
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)MajorException.Temperature_Over_Range);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry007 = 0;
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)MajorException.Temperature_Over_Range);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        private static int retry009 = 0;
        /// <summary>
        /// Abnormal whenever Livedata.IsCompressorAvailable is false. The fifth consecutive call
        /// reports the environment temperature with ProptOption. No SetMeasure and no bit.
        /// </summary>
        private static bool CoollingLimitItemCallBack(DiagnosisItem item)
        {
            bool coollingLimit = !Controller.Entity.Livedata.IsCompressorAvailable;
            string envTemperature = TextConverter.Format(Controller.Entity.Livedata.EnvironmentTemperature, DiagnosisParams.Decimals, false);
            ushort curItemCode = TBoardCode.Control_Temp_ChilledLimit;
            if (coollingLimit)
            {
                if (retry009++ > 3)
                {
                    string itemException = string.Empty;
                    TExceptionOption timeOut = SelfTestManager.ProptOption;
                    itemException = String.Format(StringsManager.GetString("DiagnosisALVENEX_009"), envTemperature);
                    TException info = new TException(curItemCode, timeOut, true, itemException);
                    item.DiagnosisResult = new SingleDiagnosisResult(info);
                    return false;
                }
                else
                {
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                    return true;
                }
            }
            else
            {
                retry009 = 0;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(curItemCode));
                return true;
            }
        }

        /// <summary>
        /// Maps a code to a bit index by subtracting 201 and narrowing to byte. Example: 205 gives
        /// 4, so SetBit ORs in 0x10. C# uses only the low five bits of a shift count for uint, so
        /// indexes that differ by 32 act on the same bit.
        /// </summary>
        private static void SetBitByCode(ref uint value, ushort code)
        {
            SetBit(ref value, (byte)(code - 201));
        }
        /// <summary>
        /// Uses the same minus-201 mapping as SetBitByCode, so a set and a clear for one code
        /// always touch the same bit.
        /// </summary>
        private static void ClearBitByCode(ref uint value, ushort code)
        {
            ClearBit(ref value, (byte)(code - 201));
        }
        /// <summary>
        /// OR with a single-bit mask sets that bit and leaves every other bit of the shared word as
        /// it was.
        /// </summary>
        private static void SetBit(ref uint value, byte bits)
        {
            value |= ((uint)1 << bits);
        }
        /// <summary>
        /// AND with the complement of the mask clears only that bit; the other codes' bits in the
        /// word are unchanged.
        /// </summary>
        private static void ClearBit(ref uint value, byte bits)
        {
            value &= ~((uint)1 << bits);
        }
    }
}
