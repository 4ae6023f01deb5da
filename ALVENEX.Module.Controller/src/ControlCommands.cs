/*
 * Sends CPPI V3 commands to a controller board and decodes its replies. Each method builds a byte
 * payload and wraps it with a numeric command code through ProduceTelegram. It runs the telegram
 * synchronously with Dispatcher.Execute, sometimes passing a CppiV3Policy, and reports success
 * only when the reply IsOK. Getters give their out parameters defaults first, then decode
 * ResponseData at fixed byte offsets. SetControllerRangeLower builds on the FRAM pair: it reads a
 * check word through ReadFRAMSection and calls WriteFRAMSection only when that word matches.
 */
using ALVENEX.Core.Module;
using ALVENEX.Diagnosis;
using System;
using System.Collections.Generic;
using System.Text;
using SelreFen.Application.Core;
using SelreFen.Comm.Core;
using SelreFen.Comm.Dispatcher;
using SelreFen.Conversion;
using SelreFen.Protocols.CppiV3;

namespace ALVENEX.Module.Controller
{
    public class ControlCommands : CppiV3Commands
    {
        public bool DropTankHighlyReset()
        {
            return true;
        }

        static private byte SwitchTestState = 0;

        /// <summary>
        /// Hands the serial client and device address to CppiV3Commands; no other state is set up
        /// here.
        /// </summary>
        public ControlCommands(iSerialCommClient serialCommClient, byte address)
            : base(serialCommClient, address)
        { }

        #region 42层 - 
        public bool SetControlTimeOutAction(uint time, ControlStatus status, float targetValue)
        {
            // Builds a 9-byte payload for command 98: bytes 0–3 hold time, byte 4 holds the
            // status, and bytes 5–8 hold targetValue.
            var bytes = new List<byte>();
            bytes.AddRange(IBitConverter.GetBytes(time, false));
            bytes.Add((byte)status);
            bytes.AddRange(IBitConverter.GetBytes(targetValue, false));

            // The reply carries no data to read; IsOK alone decides the result.
            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(98, bytes.ToArray())) as CppiV3Telegram;
            if (c.IsOK())
            {
                return true;
            }
            return false;
        }

        public bool GetControlTimeOutAction(out uint time, out ControlStatus status, out float targetValue)
        {
            // Defaults are assigned first so a caller holds defined values (0, Unkown, 0) when the
            // reply is not OK.
            time = 0;
            status = ControlStatus.Unkown;
            targetValue = 0;

            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(99)) as CppiV3Telegram;
            if (c.IsOK())
            {
                var resp = c.ResponseData;
                // Reads offsets 0–3, 4 and 5–8, the same layout SetControlTimeOutAction sends.
                time = IBitConverter.ToUInt32(resp, 0, false);
                status = (ControlStatus)resp[4];
                targetValue = IBitConverter.ToSingle(resp, 5, true);
                return true;
            }
            return false;
        }

        public bool SetControlParams(ControlParams ctrlParams)
        {
            ControlStatus status = ControlStatus.Measure;
            // The ControlParams object supplies its own payload through ToTelegram for command
            // 500.
            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(500, ctrlParams.ToTelegram)) as CppiV3Telegram;
            if (c.IsOK())
            {
                status = (ControlStatus)c.Block[0];
                return true;
            }
            return false;
        }
        #endregion

        #region 50层 - 响应模式设置
        /// <summary> 
        ///     获取控制器量程
        /// <para> 50层：目标 </para>
        /// </summary>
        /// <param name="lowLimitTemp"></param>
        /// <param name="highLimitTemp"></param>
        /// <returns></returns>
        public bool GetControllerRange(out float lowLimitTemp, out float highLimitTemp)
        {
            // The outs are set to NaN inside the try so they are assigned before any throw. A
            // non-OK reply leaves them NaN, while an exception replaces them with -50 and 1000;
            // both cases return false.
            try
            {
                lowLimitTemp = float.NaN;
                highLimitTemp = float.NaN;
                CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(502)) as CppiV3Telegram;
                if (c.IsOK())
                {
                    // The reply holds two 4-byte floats: the low limit at offset 0 and the high
                    // limit at offset 4.
                    lowLimitTemp = IBitConverter.ToSingle(c.ResponseData, 0, true);
                    highLimitTemp = IBitConverter.ToSingle(c.ResponseData, 4, true);
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                // Fallback range used only when the exchange or decoding throws, so a caller gets
                // usable numbers despite the false result.
                lowLimitTemp = -50f;
                highLimitTemp = 1000f;
                return false;
            }

        }

        /// <summary>
        ///  设置控制器量程下限
        /// </summary>
        /// <param name="lrv"></param>
        /// <returns></returns>
        public bool SetControllerRangeLower(float lrv)
        {
            // The check word sits 4 bytes past the parameter block start (0x0700 + 4 = 0x0704),
            // and the lower limit is stored at the block start itself.
            const uint U_CHECK = 0x0704;  //1792 + 4;//起始地址 + 索引地址
            const uint U_Parameters_start = 0x0700;  //1792
            const UInt16 U_CHECK_LEN = 4;
            byte[] c;

            // If the FRAM read fails, nothing is written and the method returns false.
            if (ReadFRAMSection(U_CHECK, U_CHECK_LEN, out c))
            {
                float scode = IBitConverter.ToSingle(c, 0, true);
                // The float is truncated to an int before comparing. A stored 155.0f or 155.9f
                // both become 155, which equals 0x9B and allows the write; 154.9f becomes 154 and
                // blocks it.
                if (0x9B == (int)scode)
                {
                    // Writes lrv as 4 bytes at 0x0700; the result of the FRAM write becomes the
                    // method result.
                    c = IBitConverter.GetBytes(lrv, true);
                    return WriteFRAMSection(U_Parameters_start, c);
                }
            }

            return false;
        }



        #endregion

        #region 50层 - 实时读取数据
        /// <summary> 
        ///    读取实时数据
        /// </summary>
        /// <param name="exTemp">外部温度LH</param>
        /// <param name="exDiffTemp">外部温度温差</param>
        /// <param name="live">实时数据</param>
        /// <returns></returns>
        public bool GetLiveData(byte liveDataType, float exTemp, float exDiffTemp, out LiveData live)
        {
            try
            {
                // live is assigned up front, and again in the catch, so the out is set on every
                // path.
                live = new LiveData();
                List<byte> byteList = new List<byte>();
                // Payload for command 503 is 9 bytes: the type byte, then exTemp and exDiffTemp as
                // 4-byte floats.
                byteList.Add(liveDataType);
                byteList.AddRange(IBitConverter.GetBytes((float)exTemp, true));
                byteList.AddRange(IBitConverter.GetBytes((float)exDiffTemp, true));

                CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(503, byteList.ToArray()), new CppiV3Policy(500)) as CppiV3Telegram;
                if (c.IsOK())
                {
                    // The reply must be OK and also parse for the requested liveDataType; a failed
                    // parse returns false.
                    if (LiveData.TryParse(c.ResponseData, out live, liveDataType, true))
                    {
                        return true;
                    }
                }
                return false;

            }
            catch (Exception)
            {
                live = new LiveData();
                return false;
            }
        }

        public bool SetComparisonRTDData(float value)
        {
            // Sends the single float as a 4-byte payload for command 509.
            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(509, IBitConverter.GetBytes(value, false)), new CppiV3Policy(500)) as CppiV3Telegram;
            if (c.IsOK())
            {
                return true;
            }
            return false;
        }

        public bool GetComparisonRTDData(out float value)
        {
            value = float.NaN;
            // Command 510 replies with one float at offset 0; value stays NaN when the reply is
            // not OK.
            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(510), new CppiV3Policy(500)) as CppiV3Telegram;
            if (c.IsOK())
            {
                value = IBitConverter.ToSingle(c.ResponseData, 0, true);
                return true;
            }
            return false;
        }
        #endregion

        #region 50层 - 测量范围与控制点范围设置
        /// <summary> 
        ///    获取控制器测量范围 
        /// 	 <para> 50层：传输测量下限值 </para> 
        ///    <para> 50层：传输量程上限值 </para> 
        /// </summary>
        /// <param name="lrv"></param>
        /// <param name="urv"></param>
        /// <returns></returns>
        public bool GetControlRangeTransfer(out float lrv, out float urv)
        {
            // Same pattern as GetControllerRange but with command 517: NaN on a non-OK reply, -50
            // and 1000 when an exception is caught.
            try
            {
                lrv = float.NaN;
                urv = float.NaN;
                CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(517)) as CppiV3Telegram;
                if (c.IsOK())
                {
                    lrv = IBitConverter.ToSingle(c.ResponseData, 0, true);
                    urv = IBitConverter.ToSingle(c.ResponseData, 4, true);
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                lrv = -50f;
                urv = 1000f;
                return false;
            }
        }
        /// <summary> 
        ///    设置控制器测量范围 
        /// 	 <para> 50层：传输测量下限值 </para> 
        ///    <para> 50层：传输量程上限值 </para> 
        /// </summary>
        /// <param name="lrv"></param>
        /// <param name="urv"></param>
        /// <returns></returns>
        public bool SetControlRangeTransfer(float lrv, float urv)
        {
            var bytes = new List<byte>();
            // Payload for command 516 is 8 bytes, lrv first and then urv, matching the order
            // GetControlRangeTransfer decodes.
            bytes.AddRange(IBitConverter.GetBytes(lrv, true));
            bytes.AddRange(IBitConverter.GetBytes(urv, true));
            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(516, bytes.ToArray())) as CppiV3Telegram;
            if (c.IsOK())
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 51层 - 阀体电压设置
        /// <summary> 
        ///    设置电压模式 
        /// </summary>
        /// <param name="voltageMode">0 - 24.5V</param>
        /// <returns></returns>
        public bool SetPowerVoltage(byte voltageMode)
        {
            // Sends one mode byte for command 519 with a CppiV3Policy(1000) instead of the default
            // used by most commands.
            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(519, new byte[] { voltageMode }), new CppiV3Policy(1000)) as CppiV3Telegram;
            if (c.IsOK())
            {
                return true;
            }
            return false;
        }

        #endregion

        #region 52层-PT100温度传感器信息设置
        public bool GetPtSensorInfo(out InnerPtSensorInfo controllerInfo)
        {
            // Starts as an empty instance so the out is set even when the reply fails or parsing
            // throws.
            controllerInfo = new InnerPtSensorInfo();
            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(506)) as CppiV3Telegram;
            if (c.IsOK())
            {
                try
                {
                    // A parse exception is swallowed, and the method returns false with the empty
                    // instance.
                    controllerInfo = InnerPtSensorInfo.Parse(c.ResponseData);
                    return true;
                }
                catch
                {
                }
            }
            return false;
        }

        public bool SetPtSensorInfo(InnerPtSensorInfo controllerInfo)
        {
            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(505, controllerInfo.GetBytes())) as CppiV3Telegram;
            if (c.IsOK())
            {
                return true;
            }
            return false;
        }

        public bool GetPtSensorSN(out string SN)
        {
            SN = string.Empty;
            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(508)) as CppiV3Telegram;
            if (c.IsOK())
            {
                // Decodes the whole reply as ASCII, then strips NUL, CR and LF from both ends; a
                // reply of "AB12\0\0" yields "AB12".
                var sn = Encoding.ASCII.GetString(c.ResponseData, 0, c.ResponseData.Length);
                SN = sn.Trim(new char[] { '\0', '\r', '\n' });
                return true;
            }
            return false;
        }

        public bool SetPtSensorSN(string SN)
        {
            // The serial number is sent as plain ASCII bytes with no terminator. Characters
            // outside ASCII are encoded as '?', and a null SN throws before anything is sent.
            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(507, Encoding.ASCII.GetBytes(SN))) as CppiV3Telegram;
            if (c.IsOK())
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 55层-自校准相关
        public bool RestoreControllerCalibrationInfo(byte calItem)
        {
            // Command 550 carries a single byte naming the calibration item to restore.
            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(550, new byte[] { calItem })) as CppiV3Telegram;
            if (c.IsOK())
            {
                return true;
            }
            return false;
        }

        public bool GetSelfCalibrationFinally(out ControllerCalibrationData corrInfo, CalibrationRole role)
        {
            corrInfo = new ControllerCalibrationData();
            // The request byte is 0x55 for CalibratedModule and 0x46 for any other role, the same
            // mapping the setters use for Type. Unlike GetPtSensorInfo, an exception from Parse is
            // not caught here.
            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(542, new byte[] { role == CalibrationRole.CalibratedModule ? (byte)0x55 : (byte)0x46 })) as CppiV3Telegram;
            if (c.IsOK())
            {
                corrInfo = ControllerCalibrationData.Parse(c.ResponseData);
                return true;
            }
            return false;
        }

        public bool SetSelfCalibrationIncrement(ControllerCalibrationData corrInfo)
        {
            // Type is fixed to 0x55 whatever the role, and it is assigned before DatagramIncrement
            // is read for command 541.
            corrInfo.Type = 0x55;
            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(541, corrInfo.DatagramIncrement)) as CppiV3Telegram;
            if (c.IsOK())
            {
                return true;
            }
            return false;
        }

        public bool SetSelfCalibrationAbsolute(ControllerCalibrationData corrInfo, CalibrationRole role)
        {
            // Type is set from the role before Datagram is read, so the payload of command 540
            // carries the role value.
            corrInfo.Type = role == CalibrationRole.CalibratedModule ? (byte)0x55 : (byte)0x46;
            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(540, corrInfo.Datagram)) as CppiV3Telegram;
            if (c.IsOK())
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 56层-控制器AD电压校准和输出电压校准
        // 获取AD参考电压获取和输出PWM幅值校准    
        public bool GetACVoltCalibrationInfo(out ControllerCalibrationData acVoltCalInfo, CalibrationRole role)
        {
            acVoltCalInfo = new ControllerCalibrationData();
            // Command 512 uses the same role byte as the self-calibration getter, and its reply
            // goes to the same Parse.
            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(512, new byte[] { role == CalibrationRole.CalibratedModule ? (byte)0x55 : (byte)0x46 })) as CppiV3Telegram;
            if (c.IsOK())
            {
                acVoltCalInfo = ControllerCalibrationData.Parse(c.ResponseData);
                return true;
            }
            return false;
        }

        //设置AD参考电压获取和输出PWM幅值校准
        public bool SetACVoltCalibrationInfo(ControllerCalibrationData acVoltCalInfo, CalibrationRole role)
        {
            // Type is assigned from the role before Datagram is read for command 511.
            acVoltCalInfo.Type = role == CalibrationRole.CalibratedModule ? (byte)0x55 : (byte)0x46;
            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(511, acVoltCalInfo.Datagram)) as CppiV3Telegram;
            if (c.IsOK())
            {
                return true;
            }
            return false;
        }
        #endregion



        #region 569层-设置测量方法、温度范围和叠加模式
        //设置测量方法、温度范围和叠加模式
        public bool SetControlSystemConfig(Core.Module.TemperatureReference measurementConfig)
        {
            // The TemperatureReference value is cast to a single byte as the whole payload of
            // command 518.
            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(518, new byte[] { (byte)measurementConfig })) as CppiV3Telegram;
            if (c.IsOK())
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 58层-  设置控制器底层参数
        public bool SetControlUnderlyingParams(float dampingRatio, float timeConstant, float KKp, float KTi, float KTd, float KTf)
        {
            // Payload for command 520 is 24 bytes: six 4-byte floats in parameter order, the same
            // order GetControlUnderlyingParams reads back.
            var bytes = new List<byte>();
            bytes.AddRange(IBitConverter.GetBytes(dampingRatio, false));
            bytes.AddRange(IBitConverter.GetBytes(timeConstant, false));
            bytes.AddRange(IBitConverter.GetBytes(KKp, false));
            bytes.AddRange(IBitConverter.GetBytes(KTi, false));
            bytes.AddRange(IBitConverter.GetBytes(KTd, false));
            bytes.AddRange(IBitConverter.GetBytes(KTf, false));
            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(520, bytes.ToArray())) as CppiV3Telegram;
            if (c.IsOK())
            {
                return true;
            }
            return false;
        }
        public bool GetControlUnderlyingParams(out float dampingRatio, out float timeConstant, out float KKp,
            out float KTi, out float KTd, out float KTf)
        {
            // Every out starts as NaN, so a non-OK reply returns false with all six unset.
            dampingRatio = float.NaN;
            timeConstant = float.NaN;
            KKp = float.NaN;
            KTi = float.NaN;
            KTd = float.NaN;
            KTf = float.NaN;


            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(521)) as CppiV3Telegram;
            if (c.IsOK())
            {
                try
                {
                    // Offsets run 0, 4, 8, 12, 16 and 20. If a conversion throws partway, the
                    // values already decoded keep their numbers, the rest stay NaN, and the method
                    // returns false.
                    dampingRatio = IBitConverter.ToSingle(c.ResponseData, 0, true);
                    timeConstant = IBitConverter.ToSingle(c.ResponseData, 4, true);
                    KKp = IBitConverter.ToSingle(c.ResponseData, 8, true);
                    KTi = IBitConverter.ToSingle(c.ResponseData, 12, true);
                    KTd = IBitConverter.ToSingle(c.ResponseData, 16, true);
                    KTf = IBitConverter.ToSingle(c.ResponseData, 20, true);
                    return true;
                }
                catch
                {
                }
            }
            return false;
        }
        #endregion


        #region 1001 FRAM操作
        /// <summary>
        /// FRAM Memory, 随机存取数据存储器
        /// </summary>
        /// <param name="address"></param>
        /// <param name="length"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public bool ReadFRAMSection(uint address, UInt16 length, out byte[] bytes)
        {
            // An empty array is returned when the reply is not OK.
            bytes = new byte[0];
            List<byte> byteList = new List<byte>();
            // Payload for command 1001 is 6 bytes: the 4-byte address, then the 2-byte length to
            // read.
            byteList.AddRange(IBitConverter.GetBytes(address, false));
            byteList.AddRange(IBitConverter.GetBytes(length, false));

            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(1001, byteList.ToArray()), new CppiV3Policy(300)) as CppiV3Telegram;
            if (c.IsOK())
            {
                // Reply data is returned as received, and callers rely on its first bytes.
                bytes = c.ResponseData;
                return true;
            }
            return false;
        }
        public bool WriteFRAMSection(uint address, byte[] bytes)
        {
            List<byte> byteList = new List<byte>();
            // Payload for command 1002 is the address, then the data length as 2 bytes, then the
            // data. The length is cast to UInt16, so 65536 bytes would be announced as 0.
            byteList.AddRange(IBitConverter.GetBytes(address, false));
            byteList.AddRange(IBitConverter.GetBytes((UInt16)bytes.Length, false));
            byteList.AddRange(bytes);

            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(1002, byteList.ToArray()), new CppiV3Policy(300)) as CppiV3Telegram;
            if (c.IsOK())
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 接口命令
        /// <summary>
        /// 板加载器版本信息
        /// </summary>
        /// <param name="version"></param>
        /// <param name="isExist"></param>
        /// <returns></returns>
        public bool GetBoardLoaderVersion(out iVersion version, out bool isExist)
        {
            // Both outs start as "no version, not present" for every failure path.
            version = new iVersion();
            isExist = false;
            CppiV3Telegram c = Dispatcher.Execute(ProduceTelegram(496)) as CppiV3Telegram;
            // A null or empty reply falls through to false with isExist still false.
            if (c.IsOK() && c.ResponseData != null)
            {
                if (c.ResponseData.Length > 0)
                {
                    // A single-byte reply of 0x69 is treated as "not present". Any other non-empty
                    // reply is taken as ASCII version text and trimmed of NUL, CR and LF at both
                    // ends.
                    if (c.ResponseData.Length == 1 && c.ResponseData[0] == 0x69)
                    {
                        isExist = false;
                        return false;
                    }
                    else
                    {
                        isExist = true;
                        var v = Encoding.ASCII.GetString(c.ResponseData, 0, c.ResponseData.Length);
                        version.Text = v.Trim(new char[] { '\0', '\r', '\n' });
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion
    }
}
