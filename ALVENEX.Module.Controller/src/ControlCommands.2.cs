/*
 * Sends commands to a controller module and decodes its replies over the CppiV3 telegram protocol.
 * Each public method packs its arguments into a byte payload, wraps the payload with
 * ProduceTelegram and a MODULA_CONTROLLER_CMDSET code, and runs it through the inherited
 * Dispatcher.Execute. It then turns the reply's IsOK result into a bool and decodes ResponseData
 * into out parameters at fixed byte offsets. Numbers are encoded and decoded with IBitConverter
 * and the same flag true throughout, so the field layouts on both sides match. Two setters retry
 * up to three times with a one-second pause between attempts. SetControllerRangeLower chains
 * ReadFRAMSection and WriteFRAMSection, so a write happens only after a successful read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelreFen.Conversion;
using SelreFen.Application.Core;
using SelreFen.Comm;
using ALVENEX.Module;
using SelreFen.OS;
using SelreFen.Comm.Dispatcher;
using SelreFen.Protocols.CppiV3;
using SelreFen.Comm.Core;
using ALVENEX.Core.Module;
using ALVENEX.Core;
using SelreFen.Formulae;
using System.Runtime.CompilerServices;

namespace ALVENEX.Module.Controller
{
    /// <summary>
    /// 附加控制器的命令字
    /// </summary>
    public class ControlCommands : CppiV3Commands
    {
        #region 测试

        private static byte SwitchTestState = 0x00;

        public bool DropTankHighlyReset()
        {
            return true;
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// Hands the serial client and module address to the CppiV3Commands base, which supplies
        /// the Dispatcher and ProduceTelegram used by every command below.
        /// </summary>
        public ControlCommands(iSerialCommClient serialCommClient,byte address)
            : base(serialCommClient, address)
        {
        }
        #endregion

        #region 设定控制PWM输出
        /// <summary>
        /// 设定控制PWM输出
        /// </summary>
        /// <param name="pwm">pwm</param>
        /// <returns>成功与否</returns>
        public bool SetControlCoolPWM(float pwm)
        {
            // The payload is the 4-byte float alone, so the telegram carries exactly 4 data bytes.
            List<byte> temptable = new List<byte>();
            temptable.AddRange(IBitConverter.GetBytes(pwm, true));
            CppiV3Telegram responseTelegram = Dispatcher.Execute(ProduceTelegram((ushort)MODULA_CONTROLLER_CMDSET.E_CONTROLLER_CONTROLSTATE_PWM_OUTPUT, temptable.ToArray())) as CppiV3Telegram;

            // Only the protocol status is checked; no reply data is read for this command.
            if (responseTelegram.IsOK())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 设定超时时间
        /// <summary>
        /// 设定超时时间
        /// </summary>
        /// <param name="time">超时</param>
        /// <returns></returns>
        public bool SetControlTimeOutAction(uint time,ControlStatus status,float targetValue)
        {
            // Payload layout is 9 bytes: the 4-byte time at offset 0, one status byte at offset 4,
            // and the 4-byte target at offset 5. GetControlTimeOutAction reads the reply at the
            // same offsets, so this order must not change.
            List<byte> temptable = new List<byte>();
            temptable.AddRange(IBitConverter.GetBytes(time, true));
            // The enum is cast to a single byte, so any ControlStatus value above 255 would be cut
            // to its low 8 bits.
            temptable.Add((byte)(status));
            temptable.AddRange(IBitConverter.GetBytes(targetValue,true));
            CppiV3Telegram responseTelegram = Dispatcher.Execute(ProduceTelegram((ushort)MODULA_CONTROLLER_CMDSET.E_CONTROLLER_CONTROLPOWER_SET_TIME_OUT_ACTION, temptable.ToArray())) as CppiV3Telegram;

            if (responseTelegram.IsOK())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 获取超时相关的参数
        /// <summary>
        /// 获取超时相关的参数
        /// </summary>
        /// <param name="time">时间</param>
        /// <returns>所有数据</returns>
        public bool GetControlTimeOutAction(out uint time,out ControlStatus status,out float targetValue)
        {
            // 初始默认值
            time = 0;
            // These defaults stay in the out parameters when the reply is not OK, so the caller
            // receives zero, Unkown and 0f together with false.
            status = ControlStatus.Unkown;
            targetValue = 0f;

            CppiV3Telegram responseTelegram = Dispatcher.Execute(ProduceTelegram((ushort)MODULA_CONTROLLER_CMDSET.E_CONTROLLER_GET_CONTROLPOWER_TIME_OUT_ACTION)) as CppiV3Telegram;

            if (responseTelegram.IsOK())
            {
                byte[] buff = responseTelegram.ResponseData;
                // Decodes with the same layout that SetControlTimeOutAction writes: uint at 0,
                // status byte at 4, float at 5. A reply shorter than 9 bytes is not checked here
                // before indexing.
                time = IBitConverter.ToUInt32(buff, 0, true);
                status = (ControlStatus)(buff[4]);
                targetValue = IBitConverter.ToSingle(buff, 5, true);
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 设定控制参数
        /// <summary>
        /// 设定控制参数
        /// </summary>
        /// <param name="ctrlParams">控制参数</param>
        /// <returns></returns>
        public bool SetControlParams(ControlParams ctrlParams)
        {
            // Up to three attempts are made. Each failed or throwing attempt is followed by a
            // one-second sleep, including the third one, so a total failure blocks for at least
            // three seconds plus the time spent in the three Execute calls.
            for (int x = 0; x < 3; ++x)
            {
                try
                {
                    ControlStatus tempStatus = ControlStatus.Measure;
                    CppiV3Telegram responseTelegram = Dispatcher.Execute(ProduceTelegram((ushort)MODULA_CONTROLLER_CMDSET.E_CONTROLLER_SET_CONTROLPOWER_PARAM,
                        ctrlParams.ToTelegram)) as CppiV3Telegram;
                    // Success needs both an OK status and a non-empty Block. An OK reply with an
                    // empty block counts as a failure and is retried.
                    if (responseTelegram.IsOK() && responseTelegram.Block.Length > 0)
                    {
                        tempStatus = (ControlStatus)(responseTelegram.Block[0]);
                        return true;
                    }
                }
                catch (Exception)
                {
                }
                System.Threading.Thread.Sleep(1000);
            }
            return false;
        }
        #endregion

        #region 获取控制器的量程
        /// <summary>
        /// 获取控制器的量程
        /// </summary>
        /// <param name="lowLimitTemp"></param>
        /// <param name="highLimitTemp"></param>
        /// <returns></returns>
        public bool GetControllerRange(out float lowLimitTemp, out float highLimitTemp)
        {
            try
            {
                // The out values are set to NaN first, so a non-OK reply returns false with NaN
                // limits.
                lowLimitTemp = float.NaN;
                highLimitTemp = float.NaN;
                CppiV3Telegram responseTelegram = Dispatcher.Execute(ProduceTelegram((ushort)MODULA_CONTROLLER_CMDSET.E_CONTROLLER_GET_POWER_RANGE)) as CppiV3Telegram;
                if (responseTelegram.IsOK())
                {
                    // The reply holds two 4-byte floats: the low limit at offset 0 and the high
                    // limit at offset 4.
                    lowLimitTemp = IBitConverter.ToSingle(responseTelegram.ResponseData, 0, true);
                    highLimitTemp = IBitConverter.ToSingle(responseTelegram.ResponseData, 4, true);
                    return true;
                }
                else
                    return false;
            }
            catch (Exception)
            {
                // Only the exception path fills in -50 and 1000. A caller therefore sees numeric
                // limits after an exception, but NaN after a plain non-OK reply, and false in both
                // cases.
                lowLimitTemp = -50;
                highLimitTemp = 1000;
                return false;
            }
        }
        #endregion

        #region 设置控制方块量程下限
        /// <summary>
        /// 设置控制方块量程下限
        /// </summary>
        /// <param name="lrv">量程下限值</param>
        /// <returns></returns>
        public bool SetControllerRangeLower(float lrv)
        {
            // Reads 4 bytes at FRAM address 1796 and writes the new lower limit to 1792 only when
            // the float read back truncates to 155.
            uint paraAddress = 1796;
            uint controllerRangeLowAdd = 1792;
            byte[] controllerRangeBuff;
            ushort len = 0x0004;
            if (this.ReadFRAMSection(paraAddress, len, out controllerRangeBuff))
            {
                float value = IBitConverter.ToSingle(controllerRangeBuff, 0, true);
                // The cast truncates toward zero: a stored 155.7 gives 155 and allows the write,
                // while 154.99 gives 154 and returns false without writing anything.
                if ((int)value == 155)
                {
                    // The 4-byte encoding of lrv replaces the buffer that was read, and those
                    // bytes are written at the lower-limit address.
                    controllerRangeBuff = IBitConverter.GetBytes(lrv, true);
                    return this.WriteFRAMSection(controllerRangeLowAdd, controllerRangeBuff);
                }
            }
            return false;
        }
        #endregion      

        #region 获取模块的当前状态
        /// <summary>
        /// 获取模块的当前状态
        /// </summary>
        /// <param name="liveDataType">状态类型</param>
        /// <param name="status">返回模块的当前状态</param>
        /// <returns></returns>
        public bool GetLiveData(byte liveDataType, float exTemp, out LiveData live)
        {
            try
            {
                // In simulation mode no telegram is sent. The simulated live data is returned, and
                // the static LiveData.DiagnosisData is overwritten with the simulated diagnosis
                // data as a side effect.
                if (Controller.IsSimulateState)
                {
                    live = Controller.SimulateLivedata;
                    LiveData.DiagnosisData = Controller.SimulateDiagnosisdata;
                    return true;
                }
                live = new LiveData();

                // Request payload is 5 bytes: the liveDataType byte followed by exTemp as a 4-byte
                // float.
                List<byte> bytes = new List<byte>();
                bytes.Add(liveDataType);
                bytes.AddRange(IBitConverter.GetBytes(exTemp, true));
                // This call passes a CppiV3Policy built with 500, unlike the plain Execute calls
                // used by most other commands.
                CppiV3Telegram responseTelegram = Dispatcher.Execute(
                    ProduceTelegram((ushort)MODULA_CONTROLLER_CMDSET.E_CONTROLLER_GET_LIVEDATA, bytes.ToArray()),
                    new CppiV3Policy(500)) as CppiV3Telegram;
                if (responseTelegram.IsOK())
                {
                    // Parsing is guided by liveDataType. A parse failure on an OK reply still
                    // returns false, with live set to whatever TryParse produced.
                    if (LiveData.TryParse(responseTelegram.ResponseData, out live, liveDataType,true))
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception)
            {
                // On any exception live is reset to a new instance, so the caller never gets an
                // unassigned value.
                live = new LiveData();
                return false;
            }
        }
        #endregion

        #region 设定温度
        /// <summary>
        /// 设定温度
        /// </summary>
        /// <param name="target">目标温度值</param>
        /// <returns></returns>
        public bool SetHeatingPieceTarget(float target)
        {
            List<byte> temptable = new List<byte>();
            // The target is sent as a single 4-byte float payload.
            temptable.AddRange(IBitConverter.GetBytes((float)target, true));
            CppiV3Telegram responseTelegram = Dispatcher.Execute(ProduceTelegram((ushort)MODULA_CONTROLLER_CMDSET.E_CONTROLLER_SET_HEATING_NON_CONTROL_TARGET, temptable.ToArray())) as CppiV3Telegram;

            if (responseTelegram.IsOK())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 设定待校准铂电阻的校准数据
        /// <summary>
        /// 设定待校准铂电阻的校准数据
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetComparisonRTDData(float value)
        {
            // The same value fills both value arguments of the constructor, and the current
            // DateTimeEx.Now time is attached. The whole Datagram becomes the payload.
            COMParisonresData comparisonCalRes = new COMParisonresData(value, value, DateTimeEx.Now);
            CppiV3Telegram responseTelegram = Dispatcher.Execute(ProduceTelegram((ushort)MODULA_CONTROLLER_CMDSET.E_CONTROLLER_SET_COM_RTDCAL, comparisonCalRes.Datagram)) as CppiV3Telegram;

            if (responseTelegram.IsOK())
                return true;
            else
                return false;
        }
        #endregion

        #region 获取比较校准值
        /// <summary>
        /// 获取比较校准值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool GetComparisonRTDData(out float value)
        {
            // value starts as NaN, so a non-OK reply returns false with NaN.
            value = float.NaN;
            COMParisonresData comparisonCalRes = new COMParisonresData();
            // Sends the fixed one-byte payload 0x55 with a CppiV3Policy built with 500.
            CppiV3Telegram responseTelegram = Dispatcher.Execute(ProduceTelegram((ushort)(MODULA_CONTROLLER_CMDSET.E_CONTROLLER_GET_COM_RTDCAL), new byte[] { 0x55 }), new CppiV3Policy(500)) as CppiV3Telegram;

            if (responseTelegram.IsOK())
            {
                // The parsed record may hold more fields, but only CalR0 is passed back to the
                // caller.
                comparisonCalRes = COMParisonresData.Parse(responseTelegram.ResponseData);
                value = comparisonCalRes.CalR0;
                return true;
            }
            else
                return false;
        }
        #endregion

        #region 获取控制量程变送
        /// <summary>
        /// 获取控制量程变送
        /// </summary>
        /// <param name="lrv">量程下限</param>
        /// <param name="urv">量程上限</param>
        /// <returns></returns>
        public bool GetControlRangeTransfer(out float lrv,out float urv)
        {
            try
            {
                // Follows the same pattern as GetControllerRange: NaN on a non-OK reply, the -50
                // and 1000 fallbacks only when an exception is caught, and two 4-byte floats at
                // offsets 0 and 4 on success.
                lrv = float.NaN;
                urv = float.NaN;
                CppiV3Telegram responseTelegram = Dispatcher.Execute(ProduceTelegram((ushort)(MODULA_CONTROLLER_CMDSET.E_CONTROLLER_GET_CAL_RANGE_TRANSFER))) as CppiV3Telegram;
                if (responseTelegram.IsOK())
                {
                    lrv = IBitConverter.ToSingle(responseTelegram.ResponseData, 0, true);
                    urv = IBitConverter.ToSingle(responseTelegram.ResponseData, 4, true);
                    return true;
                }
                else
                    return false;
            }
            catch (Exception)
            {
                lrv = -50;
                urv = 1000;
                return false;
            }
        }
        #endregion
        #region 设定控制量程变送
        /// <summary>
        /// 设定控制量程变送
        /// </summary>
        /// <param name="lrv">量程下限</param>
        /// <param name="urv">量程上限</param>
        /// <returns></returns>
        public bool SetControlRangeTransfer(float lrv,float urv)
        {
            // Payload is 8 bytes, lrv then urv, matching the offsets that GetControlRangeTransfer
            // decodes.
            List<byte> bytes = new List<byte>();
            bytes.AddRange(IBitConverter.GetBytes(lrv,true));
            bytes.AddRange(IBitConverter.GetBytes(urv,true));
            CppiV3Telegram responseTelegram = Dispatcher.Execute(ProduceTelegram(
                (ushort)MODULA_CONTROLLER_CMDSET.E_CONTROLLER_SET_CAL_RANGE_TRANSFER, 
                bytes.ToArray())) as CppiV3Telegram;

            if (responseTelegram.IsOK())
                return true;
            else
                return false;
        }
        #endregion

        #region 设定电压档位
        /// <summary>
        /// 设定电压档位
        /// </summary>
        /// <param name="voltageMode"></param>
        /// <returns></returns>
        public bool SetPowerVoltage(byte voltageMode)
        {
            // The voltage mode goes out as one byte, using a CppiV3Policy built with 1000.
            CppiV3Telegram responseTelegram = Dispatcher.Execute(ProduceTelegram((ushort)(MODULA_CONTROLLER_CMDSET.E_CONTROLLER_SET_POWER_VOLTAGE), new byte[] { voltageMode }),new CppiV3Policy(1000)) as CppiV3Telegram;
            if (responseTelegram.IsOK())
                return true;
            else
                return false;
        }
        #endregion

        #region （关键参数）控制Pt传感器信息
        /// <summary>
        /// 控制Pt传感器信息
        /// </summary>
        /// <param name="controllerInfo">内部Pt传感器信息</param>
        /// <returns></returns>
        public bool GetPtSensorInfo(out InnerPtSensorInfo controllerInfo)
        {
            // Starts with a fresh instance so the out parameter holds a value even when the reply
            // is not OK or parsing fails.
            controllerInfo = new InnerPtSensorInfo();
            CppiV3Telegram responseTelegram = Dispatcher.Execute(ProduceTelegram
                ((ushort)(MODULA_CONTROLLER_CMDSET.E_CONTROLLER_GET_TEMPERATURE_DRIVE_PINFO)))as CppiV3Telegram;
            if (responseTelegram.IsOK())
            {
                // Only failures inside InnerPtSensorInfo.Parse are caught here; a parse exception
                // turns into a false return.
                try
                {
                    controllerInfo = InnerPtSensorInfo.Parse(responseTelegram.ResponseData);
                    return true;
                }
                catch
                {
                }
            }
            return false;
        }
        #endregion

        #region （关键参数）设置控制传感器的信息
        /// <summary>
        /// 设置控制传感器的信息
        /// </summary>
        /// <param name="controllerInfo">温度传感器的信息</param>
        /// <returns></returns>
        public bool SetPtSensorInfo(InnerPtSensorInfo controllerInfo)
        {
            // The payload is whatever controllerInfo.GetBytes produces, so its layout must match
            // what InnerPtSensorInfo.Parse reads back in GetPtSensorInfo.
            CppiV3Telegram responseTelegram = Dispatcher.Execute(
                ProduceTelegram
                ((ushort)(MODULA_CONTROLLER_CMDSET.E_CONTROLLER_SET_TEMPERATURE_DRIVE_PINFO),controllerInfo.GetBytes()))as CppiV3Telegram;
            if (responseTelegram.IsOK())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region （关键参数）控制初始化编码
        /// <summary>
        /// 获取控制初始化编码
        /// </summary>
        /// <param name="SN">初始化编码</param>
        /// <returns></returns>
        public bool GetPtSensorSN(out string SN)
        {
            // SN stays empty on a non-OK reply.
            SN = string.Empty;
            CppiV3Telegram responseTelegram = Dispatcher.Execute(ProduceTelegram
                ((ushort)(MODULA_CONTROLLER_CMDSET.E_CONTROLLER_GET_TEMPERATURE_DRIVE_SN))) as CppiV3Telegram;
            if (responseTelegram.IsOK())
            {
                // The whole reply is decoded as ASCII, and Trim strips NUL, CR and LF only from
                // both ends. For example, the bytes "AB12" followed by two NULs become "AB12",
                // while a NUL in the middle would stay.
                string temp = Encoding.ASCII.GetString(
                    responseTelegram.ResponseData,
                    0, responseTelegram.ResponseData.Length);
                SN = temp.Trim('\0', '\r', '\n');
                return true;
            }
            else
                return false;

        }
        #endregion

        #region （关键参数）设置控制初始化编码
        /// <summary>
        /// 设置控制初始化编码
        /// </summary>
        /// <param name="SN">初始化编码</param>
        /// <returns></returns>
        public bool SetPtSensorSN(string SN)
        {
            // Encoding.ASCII replaces any non-ASCII character with '?', and a null SN throws
            // ArgumentNullException before anything is sent. No terminator or padding is added.
            byte[] data = Encoding.ASCII.GetBytes(SN);
            CppiV3Telegram responseTelegram = Dispatcher.Execute(ProduceTelegram
                ((ushort)(MODULA_CONTROLLER_CMDSET.E_CONTROLLER_SET_TEMPERATURE_DRIVE_SN), data)) as CppiV3Telegram;
            if (responseTelegram.IsOK())
                return true;
            else
                return false;
        }
        #endregion

        #region 恢复校准信息（模块内存in FRAM）
        /// <summary>
        /// 恢复校准信息（模块内存in FRAM）
        /// </summary>
        /// <returns></returns>
        public bool RestoreControllerCalibrationInfo(byte calItem)
        {
            // The calItem byte is the only payload byte, passed through unchanged.
            CppiV3Telegram responseTelegram = Dispatcher.Execute(ProduceTelegram(
            (ushort)MODULA_CONTROLLER_CMDSET.E_CONTROLLER_SET_RESTORE_CAL,
            new byte[] { calItem })) as CppiV3Telegram;
            if (responseTelegram.IsOK())
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 获取控制器的自校值
        /// <summary>
        /// 获取控制器的自校值
        /// </summary>
        /// <param name="corrInfo">自校数据</param>
        /// <returns></returns>
        public bool GetSelfCalibrationFinally(out ControllerCalibrationData corrInfo,CalibrationRole role)
        {
            // The role picks the requested record type: User asks for
            // CONTROL_CAL_INFO_TYPE_CORRECT, and every other role asks for
            // CONTROL_CAL_INFO_TYPE_ADJUST. That type is sent as a single byte.
            corrInfo = new ControllerCalibrationData();
            CppiV3Telegram responseTelegram = Dispatcher.Execute(ProduceTelegram(
                (ushort)(MODULA_CONTROLLER_CMDSET.E_CONTROLLER_GET_CONTROL_CAL),
                new byte[] { (byte)(role == CalibrationRole.User ? MODULA_CONTROLLER_CMDSET.CONTROL_CAL_INFO_TYPE_CORRECT : MODULA_CONTROLLER_CMDSET.CONTROL_CAL_INFO_TYPE_ADJUST) })) as CppiV3Telegram;
            if (responseTelegram.IsOK())
            {
                // Parse is not guarded here, so an exception from a malformed reply reaches the
                // caller.
                corrInfo = ControllerCalibrationData.Parse(responseTelegram.ResponseData);
                return true;
            }
            else
                return false;
        }
        #endregion

        #region 设定控制器的增量校准系数
        /// <summary>
        /// 设定控制器的增量校准系数
        /// </summary>
        /// <param name="corrInfo">校准数据</param>
        /// <returns></returns>
        public bool SetSelfCalibrationIncrement(ControllerCalibrationData corrInfo)
        {
            // Type is always set to the CORRECT type, whatever role the caller has in mind, and
            // the incremental datagram is then sent under the SET_ADJUST_CAL command.
            corrInfo.Type = (byte)MODULA_CONTROLLER_CMDSET.CONTROL_CAL_INFO_TYPE_CORRECT;
            CppiV3Telegram responseTelegram = Dispatcher.Execute(ProduceTelegram((ushort)(MODULA_CONTROLLER_CMDSET.E_CONTROLLER_SET_ADJUST_CAL), corrInfo.DatagramIncrement)) as CppiV3Telegram;
            if (responseTelegram.IsOK())
                return true;
            else
                return false;
        }
        #endregion

        #region 设定控制器的绝对校准系数
        /// <summary>
        /// 设定控制器的绝对校准系数
        /// </summary>
        /// <param name="corrInfo">校准数据</param>
        /// <returns></returns>
        public bool SetSelfCalibrationAbsolute(ControllerCalibrationData corrInfo, CalibrationRole role)
        {
            // The same role-to-type rule used when reading is written into corrInfo.Type before
            // the datagram is built, so Datagram includes the chosen type.
            corrInfo.Type = (byte)(role == CalibrationRole.User ? MODULA_CONTROLLER_CMDSET.CONTROL_CAL_INFO_TYPE_CORRECT : MODULA_CONTROLLER_CMDSET.CONTROL_CAL_INFO_TYPE_ADJUST);
            CppiV3Telegram responseTelegram = Dispatcher.Execute(ProduceTelegram(
                (ushort)(MODULA_CONTROLLER_CMDSET.E_CONTROLLER_SET_CORRECT_CAL),
                corrInfo.Datagram)) as CppiV3Telegram;
            if (responseTelegram.IsOK())
                return true;
            else
                return false;
        }
        #endregion

        #region 获取AD24低精度的交流档位的电压校准信息
        /// <summary>
        /// 获取AD24低精度的交流档位的电压校准信息
        /// </summary>
        /// <param name="acVoltCalInfo">AD24低精度的交流档位的电压校准信息</param>
        /// <param name="role">角色</param>
        /// <returns></returns>
        public bool GetACVoltCalibrationInfo(out ControllerCalibrationData acVoltCalInfo, CalibrationRole role)
        {
            // Mirrors GetSelfCalibrationFinally with the AD24 AC-voltage command: User maps to the
            // CORRECT type, other roles to ADJUST, and the reply is parsed into a
            // ControllerCalibrationData.
            acVoltCalInfo = new ControllerCalibrationData();
            CppiV3Telegram responseTelegram =
                Dispatcher.Execute(ProduceTelegram((ushort)(MODULA_CONTROLLER_CMDSET.E_CONTROLLER_GET_AD24ACVOLT_CAL),
                new byte[] { (byte)(role == CalibrationRole.User ? MODULA_CONTROLLER_CMDSET.CONTROL_CAL_INFO_TYPE_CORRECT : MODULA_CONTROLLER_CMDSET.CONTROL_CAL_INFO_TYPE_ADJUST) })) as CppiV3Telegram;
            if (responseTelegram.IsOK())
            {
                acVoltCalInfo = ControllerCalibrationData.Parse(responseTelegram.ResponseData);
                return true;
            }
            else
                return false;
        }
        #endregion

        #region 设定AD24低精度的交流档位的电压校准信息
        /// <summary>
        /// 设定AD24低精度的交流档位的电压校准信息
        /// </summary>
        /// <param name="acVoltCalInfo">AD24低精度的交流档位的电压校准信息</param>
        /// <param name="role">角色</param>
        /// <returns></returns>
        public bool SetACVoltCalibrationInfo(ControllerCalibrationData acVoltCalInfo, CalibrationRole role)
        {
            // Type must be set before reading Datagram so the chosen record type goes out in the
            // payload.
            acVoltCalInfo.Type = (byte)(role == CalibrationRole.User ? MODULA_CONTROLLER_CMDSET.CONTROL_CAL_INFO_TYPE_CORRECT : MODULA_CONTROLLER_CMDSET.CONTROL_CAL_INFO_TYPE_ADJUST);
                CppiV3Telegram responseTelegram = Dispatcher.Execute(ProduceTelegram((ushort)MODULA_CONTROLLER_CMDSET.E_CONTROLLER_SET_AD24ACVOLT_CAL,acVoltCalInfo.Datagram)) as CppiV3Telegram;
                if (responseTelegram.IsOK())
                    return true;
                else
                    return false;
   
        }

        #endregion

        #region 设定控制参考设置
        /// <summary>
        /// 设定控制参考设置
        /// </summary>
        /// <param name="measurementConfig">控制参考</param>
        /// <returns></returns>
        public bool SetControlSystemConfig(TemperatureReference measurementConfig)
        {
            // Up to three attempts with a one-second sleep after each failure, including the last.
            // The reference is sent as its enum value cast to one byte.
            for (int x = 0; x < 3; ++x)
            {
                CppiV3Telegram responseTelegram = Dispatcher.Execute(ProduceTelegram((ushort)MODULA_CONTROLLER_CMDSET.E_CONTROLLER_SET_FEEDBACK_TEMPERATURE, new byte[] { (byte)measurementConfig })) as CppiV3Telegram;

                if (responseTelegram.IsOK())
                {
                    return true;
                }
                // Logging of a failed attempt is wrapped so that a failure while formatting or
                // writing the log cannot stop the retry loop.
                try
                {
                    // An invalid telegram is logged as a timeout. Any other failure logs the raw
                    // Block bytes in hex-pair form from BitConverter.ToString.
                    if (responseTelegram.IsInvalidTelegram())
                    {
                        SelreFen.IO.Log.LogHelper.WriteDebug(typeof(ControlCommands), "518, command timeout");
                    }
                    else
                    {
                        SelreFen.IO.Log.LogHelper.WriteDebug(typeof(ControlCommands), string.Format("SetControlSystemConfig fail gram:{0}", BitConverter.ToString(responseTelegram.Block)));
                    }
                }
                catch { }
                System.Threading.Thread.Sleep(1000);
            }
            return false;
        }
        #endregion

        #region 获取 PID 参数
        /// <summary>
        /// 获取 PID 参数
        /// </summary>
        /// <returns>成功与否</returns>
        public bool GetControlUnderlyingParams(out float dampingRatio, out float timeConstant,out float KKp,out float KTi,out float KTd,out float KTf)
        {
            // All six outputs start as NaN and stay NaN when the reply is not OK.
            dampingRatio = float.NaN;
            timeConstant = float.NaN;
            KKp = float.NaN;
            KTi = float.NaN;
            KTd = float.NaN;
            KTf = float.NaN;
            CppiV3Telegram responseTelegram = Dispatcher.Execute(ProduceTelegram((ushort)(MODULA_CONTROLLER_CMDSET.E_CONTROLLER_CONTROLSTATE_SETING_PID))) as CppiV3Telegram;
            if (responseTelegram.IsOK())
            {
                try
                {
                    // The reply is read as six consecutive 4-byte floats at offsets 0 to 20, 24
                    // bytes in total. If a read throws, the outputs assigned before it keep their
                    // decoded values while the rest stay NaN, and false is returned.
                    dampingRatio = IBitConverter.ToSingle(responseTelegram.ResponseData, 0, true);
                    timeConstant = IBitConverter.ToSingle(responseTelegram.ResponseData, 4, true);
                    KKp = IBitConverter.ToSingle(responseTelegram.ResponseData, 8, true);
                    KTi = IBitConverter.ToSingle(responseTelegram.ResponseData, 12, true);
                    KTd = IBitConverter.ToSingle(responseTelegram.ResponseData, 16, true);
                    KTf = IBitConverter.ToSingle(responseTelegram.ResponseData, 20, true);
                    return true;
                }
                catch
                {
                }
            }
            return false;
        }
        #endregion

        #region 读取保护FRAM
        /// <summary>
        /// 读取保护FRAM
        /// </summary>
        /// <param name="address">读取地址</param>
        /// <param name="length">读取长度</param>
        /// <returns></returns>
        public bool ReadFRAMSection(uint address, ushort length,out byte[] bytes)
        {
            // An empty array rather than null is returned on failure, so callers can read
            // bytes.Length without a null check.
            bytes = new byte[0];
            List<byte> cmdBytes = new List<byte>();
            // Request payload is 6 bytes: the 4-byte address followed by the 2-byte length. A
            // CppiV3Policy built with 300 is used.
            cmdBytes.AddRange(IBitConverter.GetBytes(address, true));
            cmdBytes.AddRange(IBitConverter.GetBytes( length,true));
            CppiV3Telegram responseTelegram = Dispatcher.Execute(
                ProduceTelegram((ushort)MODULA_CONTROLLER_CMDSET.E_CONTROLLER_READ_FRAM, cmdBytes.ToArray()), 
                new CppiV3Policy(300)) as CppiV3Telegram;

            if (responseTelegram.IsOK())
            {
                // ResponseData is returned as is; its length is not compared with the requested
                // length here.
                bytes = responseTelegram.ResponseData;
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 写入保护FRAM
        /// <summary>
        /// 写入保护FRAM
        /// </summary>
        /// <param name="address">写入地址</param>
        /// <param name="bytes">写入内容</param>
        /// <returns></returns>
        public bool WriteFRAMSection(uint address, byte[] bytes)
        {
            // Payload is the 4-byte address, a 2-byte length, then the data bytes, so the data
            // starts at offset 6. A null bytes argument throws when Length is read.
            List<byte> cmdBytes = new List<byte>();
            cmdBytes.AddRange(IBitConverter.GetBytes(address, true));
            // The length is cut to 16 bits. For example, 70000 data bytes give a length field of
            // 4464, yet all 70000 bytes are still appended.
            cmdBytes.AddRange(IBitConverter.GetBytes((ushort)bytes.Length, true));
            cmdBytes.AddRange(bytes);
            CppiV3Telegram responseTelegram = Dispatcher.Execute(
                ProduceTelegram((ushort)MODULA_CONTROLLER_CMDSET.E_CONTROLLER_WRITE_FRAM, cmdBytes.ToArray()), 
                new CppiV3Policy(300)) as CppiV3Telegram;

            if (responseTelegram.IsOK())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

      

        #region 获取Loader版本
        /// <summary>
        /// 获取Loader版本
        /// </summary>
        /// <param name="version">返回Loader版本</param>
        /// <returns>获取是否成功与否</returns>
        public bool GetBoardLoaderVersion(out iVersion version, out bool isExist)
        {
            // Both outputs start at their failure values, so a non-OK or empty reply returns false
            // with isExist false.
            version = new iVersion();
            isExist = false;
            CppiV3Telegram responseTelegram = Dispatcher.Execute(ProduceTelegram((ushort)MODULA_CONTROLLER_CMDSET.E_CONTROLLER_GET_LOADER_VERSION)) as CppiV3Telegram;
            // The reply must be OK, non-null and non-empty before its content is examined.
            if (responseTelegram.IsOK() && responseTelegram.ResponseData != null && responseTelegram.ResponseData.Length > 0)
            {
                // Only a reply of exactly one byte equal to LOADER_NOT_EXIST means no loader is
                // present. Any other single byte is treated as version text.
                if (responseTelegram.ResponseData.Length == 1 && responseTelegram.ResponseData[0] == (byte)MODULA_CONTROLLER_CMDSET.LOADER_NOT_EXIST)
                {
                    isExist = false;
                    return false;
                }
                else
                {
                    isExist = true;
                    // The version text is decoded as ASCII and trimmed of NUL, CR and LF at both
                    // ends, the same way as GetPtSensorSN.
                    string temp = Encoding.ASCII.GetString(
                        responseTelegram.ResponseData,
                        0, responseTelegram.ResponseData.Length);
                    version.Text = temp.Trim('\0', '\r', '\n');
                    return true;
                }
            }
            else
                return false;
        }

        #endregion
    }
}
