/*
 * Wraps the electric module's CPPi commands as typed methods. Most methods build an iCppiTelegram
 * for the base class's Address, giving a command number and an optional byte payload, and send it
 * through the base class's Dispatcher. They then check the reply with iCppiTelegram.IsStatusOk and
 * unpack the reply's Block into out parameters. Out parameters are set to fallback values such as
 * NaN, zero or empty objects before the exchange, so a failed call hands back those values.
 * Multi-byte integers in payloads are packed high byte first by hand, and floats go through
 * IBitConverter. GetCurrentValue picks one of four readers of command 555 by run mode; the class
 * declares no fields of its own.
 */
using System;
using System.Collections.Generic;
using ALVENEX.Core.Module;
using ALVENEX.Module.Electric.Enums;
using SelreFen.Application.Core;
using SelreFen.Comm.Core;
using SelreFen.Comm.Dispatcher;
using SelreFen.Conversion;
using SelreFen.IO.Log;
using SelreFen.Protocols.Cppi;

namespace ALVENEX.Module.Electric
{
    /// <summary>
    /// 电器模块CPPi命令集
    /// </summary>
    public class ElectricalCommands : CppiCommands
    {
        /// <summary>
        /// 初始化<see cref="ElectricalCommands"/>，CPPi通信类
        /// </summary>
        /// <param name="serialCommClient">CPPi通信类</param>
        /// <param name="address">地址</param>
        public ElectricalCommands(iSerialCommClient serialCommClient, byte address)
            : base(serialCommClient, address)
        {

        }

        /// <summary>
        /// 读取当前需要进行模块测量值量程操作的通道号
        /// </summary>
        /// <param name="chIndex">当前量程操作通道，0xFFFF为未进行操作</param>
        /// <returns>true, 布尔值</returns>
        public bool GetCurrentItem(out int chIndex)
        {
            // Preset to 0xFFFF, the documented "no range operation" value, so a caller whose read
            // fails sees that marker rather than a real channel index.
            chIndex = 0xFFFF;
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 551)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                // The channel index comes from the first two reply bytes, high byte first. For
                // example, a Block starting 0x01, 0x02 gives 0x0102 = 258. There is no length
                // check, so the reply is expected to carry at least two bytes.
                chIndex = (telegram.Block[0] << 8 | telegram.Block[1]);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 读取当前模块测量值
        /// </summary>
        /// <param name="chPV">过程值</param>
        /// <returns>布尔值</returns>
        public bool GetMeasuringValue(out float chPV)
        {
            // NaN lets a caller tell a failed read from a real zero reading.
            chPV = float.NaN;
            // Command 552 is sent with the two-byte payload 0x00, 0x00. GetMeasuringValueEx uses
            // the same command with 0x00, 0x01 to get the longer reply.
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 552, new byte[2])) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                // Only the first four bytes of the reply are used, read as a float.
                chPV = IBitConverter.ToSingle(telegram.Block, 0, false);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 读取当前模块测量值EX
        /// </summary>
        /// <param name="chPV">过程值</param>
        /// <param name="chPVRaw">过程值 Raw</param>
        /// <param name="exception">当前异常信息</param>
        /// <param name="supply24V">当前24V电压</param>
        /// <returns>布尔值</returns>
        public bool GetMeasuringValueEx(out float chPV, out float chPVRaw, out ElectricException exception, out float supply24V)
        {
            // Every out value gets its fallback first, so a short or failed reply returns false
            // with NaN values and an empty ElectricException.
            chPV = chPVRaw = float.NaN;
            exception = new ElectricException();
            supply24V = float.NaN;

            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 552, new byte[2] {0x00, 0x01})) as iCppiTelegram;
            // The reply holds four 4-byte fields at offsets 0, 4, 8 and 12, so at least 16 bytes
            // are required before any of them is read.
            if (iCppiTelegram.IsStatusOk(telegram) && telegram.Block.Length >= 16)
            {
                chPV = IBitConverter.ToSingle(telegram.Block, 0, false);
                chPVRaw = IBitConverter.ToSingle(telegram.Block, 4, false);
                // The exception word is parsed directly from the reply at offset 8. The run-mode
                // readers below instead copy four bytes into a separate array first.
                exception = new ElectricException(telegram.Block, 8);
                supply24V = IBitConverter.ToSingle(telegram.Block, 12, false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 执行电器模块量程调零
        /// </summary>
        /// <param name="item">通道序号</param>
        /// <returns>布尔值</returns>
        public bool Zero(int item)
        {
            // The payload is three bytes: the channel item high byte, its low byte, then 0x01 to
            // start zeroing. For example, item 5 sends 0x00, 0x05, 0x01. Only the low 16 bits of
            // item reach the device.
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 553, new byte[3] { (byte)(item >> 8), (byte)item, 0x01 })) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 取消电器模块量程调零
        /// </summary>
        /// <param name="item">电器模块的通道序号</param>
        /// <returns>布尔值</returns>
        public bool CancelZero(int item)
        {
            // Same layout and command as Zero, but the last byte 0x00 cancels the zeroing instead
            // of starting it.
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 553, new byte[3] { (byte)(item >> 8), (byte)item, 0x00 })) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置当前量程操作的通道
        /// </summary>
        /// <param name="chAItem1">量程1A的通道序号</param>
        /// <param name="chAItem2">量程2A的通道序号</param>
        /// <param name="chBItem1">量程1B的通道序号</param>
        /// <param name="chBItem2">量程2B的通道序号</param>
        /// <returns>布尔值</returns>
        public bool SetCurrentItems(int chAItem1, int chAItem2, int chBItem1, int chBItem2)
        {
            // The eight payload bytes hold the four channel items in the order A1, A2, B1, B2,
            // each high byte first. For example, chAItem1 = 3 gives 0x00, 0x03 at the front. This
            // exchange passes an iCppiPolicy built with 500, where most commands here use the
            // dispatcher's default.
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 554,
                new byte[8]
                {
                   (byte)(chAItem1 >> 8),(byte)chAItem1,(byte)(chAItem2 >> 8),
                   (byte)chAItem2,(byte)(chBItem1 >> 8),(byte)chBItem1,
                   (byte)(chBItem2 >> 8), (byte)chBItem2
                }), new iCppiPolicy(500)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 读取仪表当前数据
        /// </summary>
        /// <param name="runMode">运行模式</param>
        /// <param name="chAValue">A通道</param>
        /// <param name="chBValue">B通道</param>
        /// <param name="refValue">Ref通道</param>
        /// <param name="exception">异常信息</param>
        /// <param name="V24Value">24V电压值</param>
        /// <param name="tempOfAD">A/D转换器温度</param>
        /// <param name="voltValue">工作电压值</param>
        /// <returns>true, 布尔值；false,   布尔值</returns>
        public bool GetCurrentValue(int runMode, out CHMeasureValue chAValue, out CHMeasureValue chBValue, out CHRefMeasureValue refValue, out ElectricException exception, out float V24Value, out float tempOfAD, out CHSupplyVoltValue voltValue)
        {
            // The run mode picks both the mode byte sent with command 555 and the reply layout
            // that is parsed. Each branch fills the out values its reader does not produce,
            // because C# requires all of them to be assigned. Any other mode returns false without
            // sending a telegram.
            switch (runMode)
            {
                case 0:
                    // Mode 0 reports neither A/D temperature nor supply voltages, so they are set
                    // here.
                    tempOfAD = float.NaN;
                    voltValue = new CHSupplyVoltValue();
                    return GetCurrentValueMode0(out chAValue, out chBValue, out refValue, out exception, out V24Value);
                case 1:
                    // Mode 1 reports A/D temperature but no supply voltage block.
                    voltValue = new CHSupplyVoltValue();
                    return GetCurrentValueMode1Raw(out chAValue, out chBValue, out refValue, out exception, out V24Value, out tempOfAD);
                case 2:
                    return GetCurrentValueMode2RawWithVolt(out chAValue, out chBValue, out refValue, out exception, out V24Value, out tempOfAD, out voltValue);
                case 3:
                    return GetCurrentValueMode3RefTC(out chAValue, out chBValue, out refValue, out exception, out V24Value, out tempOfAD, out voltValue);
                default:
                    chAValue = new CHMeasureValue();
                    chBValue = new CHMeasureValue();
                    refValue = new CHRefMeasureValue();
                    exception = new ElectricException();
                    V24Value = float.NaN;
                    tempOfAD = float.NaN;
                    voltValue = new CHSupplyVoltValue();
                    return false;
            }
        }
        /// <summary>
        /// 读取仪表当前数据--mode0
        /// </summary>
        public bool GetCurrentValueMode0(out CHMeasureValue chAValue, out CHMeasureValue chBValue, out CHRefMeasureValue refValue, out ElectricException exception, out float V24Value)
        {
            // All outputs are created empty up front, so a failed status returns objects with
            // default fields and V24Value left as NaN.
            chAValue = new CHMeasureValue();
            chBValue = new CHMeasureValue();
            refValue = new CHRefMeasureValue();
            exception = new ElectricException();
            V24Value = float.NaN;

            // Mode 0 reply layout: byte 0 is a flag byte. From offset 1 come five floats: A value,
            // B value, A cold value, B cold value and reference value. A uint tick counter sits at
            // 21, then an optional four-byte exception word at 25 and the 24V float at 29.
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 555, new byte[2] { 0x00, 0x00 })) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                chAValue.Value = IBitConverter.ToSingle(telegram.Block, 1, false);
                chBValue.Value = IBitConverter.ToSingle(telegram.Block, 5, false);
                chAValue.ColdValue = IBitConverter.ToSingle(telegram.Block, 9, false);
                chBValue.ColdValue = IBitConverter.ToSingle(telegram.Block, 13, false);
                // The mode 0 reply carries no raw values, so IsWithRaw is cleared to mark the Raw
                // fields as unset.
                chAValue.IsWithRaw = false;
                chBValue.IsWithRaw = false;

                refValue.Value = IBitConverter.ToSingle(telegram.Block, 17, false);
                refValue.TickCounter = IBitConverter.ToUInt32(telegram.Block, 21, false);
                // Bit 0 of the flag byte selects a smart reference sensor over an ordinary one.
                // Bit 1 reports whether the reference sensor is online.
                refValue.RefSensorCategory = ((telegram.Block[0] & 0x01) == 0x01) ? ReferenceSensorCategory.Smart : ReferenceSensorCategory.Ordinary;
                refValue.IsRefOnline = ((telegram.Block[0] & 0x02) == 0x02);
                // The tail is read only when the Block is longer than 21 bytes. Any exception
                // while reading it is swallowed, so the method still returns true, and whatever
                // was assigned before the failure stays.
                if (telegram.Block.Length > 21)
                {
                    try
                    {
                        // Four bytes are copied into their own array because this
                        // ElectricException constructor takes a whole array rather than an offset.
                        byte[] bytes = new byte[4];
                        Array.Copy(telegram.Block, 25, bytes, 0, 4);
                        exception = new ElectricException(bytes);
                        V24Value = IBitConverter.ToSingle(telegram.Block, 29, false);
                    }
                    catch
                    {

                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// 读取仪表当前数据--mode1
        /// </summary>
        public bool GetCurrentValueMode1Raw(out CHMeasureValue chAValue, out CHMeasureValue chBValue, out CHRefMeasureValue refValue, out ElectricException exception, out float V24Value, out float tempOfAD)
        {
            // Every out value starts at its fallback, so mode 1 returns NaN temperature and
            // voltage when the reply lacks the optional tail.
            chAValue = new CHMeasureValue();
            chBValue = new CHMeasureValue();
            refValue = new CHRefMeasureValue();
            exception = new ElectricException();
            V24Value = float.NaN;
            tempOfAD = float.NaN;

            // Mode 1 reply layout: flag byte at 0, then value/raw pairs for A and B at 1 to 13,
            // and cold value/raw pairs for A and B at 17 to 29. The reference value and raw follow
            // at 33 and 37, with the tick counter at 41.
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 555, new byte[2] { 0x00, 0x01 })) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                chAValue.Value = IBitConverter.ToSingle(telegram.Block, 1, false);
                chAValue.ValueRaw = IBitConverter.ToSingle(telegram.Block, 5, false);
                chBValue.Value = IBitConverter.ToSingle(telegram.Block, 9, false);
                chBValue.ValueRaw = IBitConverter.ToSingle(telegram.Block, 13, false);
                chAValue.ColdValue = IBitConverter.ToSingle(telegram.Block, 17, false);
                chAValue.ColdValueRaw = IBitConverter.ToSingle(telegram.Block, 21, false);
                chBValue.ColdValue = IBitConverter.ToSingle(telegram.Block, 25, false);
                chBValue.ColdValueRaw = IBitConverter.ToSingle(telegram.Block, 29, false);
                // Raw fields are filled in this mode, so IsWithRaw tells consumers they are
                // meaningful.
                chAValue.IsWithRaw = true;
                chBValue.IsWithRaw = true;

                refValue.Value = IBitConverter.ToSingle(telegram.Block, 33, false);
                refValue.ValueRaw = IBitConverter.ToSingle(telegram.Block, 37, false);
                refValue.TickCounter = IBitConverter.ToUInt32(telegram.Block, 41, false);
                // The optional tail starts at 45: a four-byte exception word, the 24V float at 49
                // and the A/D temperature at 53. A full mode 1 reply is therefore 57 bytes.
                if (telegram.Block.Length > 45)
                {
                    // A failure in the tail is swallowed so the measured values parsed above are
                    // still returned with true.
                    try
                    {
                        byte[] bytes = new byte[4];
                        Array.Copy(telegram.Block, 45, bytes, 0, 4);
                        exception = new ElectricException(bytes);
                        V24Value = IBitConverter.ToSingle(telegram.Block, 49, false);
                        tempOfAD = IBitConverter.ToSingle(telegram.Block, 53, false);
                    }
                    catch
                    {
                    }
                }

                // The flag byte is decoded after the tail. Tail errors are caught, so this line
                // runs either way.
                refValue.RefSensorCategory = ((telegram.Block[0] & 0x01) == 0x01) ? ReferenceSensorCategory.Smart : ReferenceSensorCategory.Ordinary;
                refValue.IsRefOnline = ((telegram.Block[0] & 0x02) == 0x02);

                return true;
            }
            return false;
        }
        /// <summary>
        /// 读取仪表当前数据--mode2
        /// </summary>
        public bool GetCurrentValueMode2RawWithVolt(out CHMeasureValue chAValue, out CHMeasureValue chBValue, out CHRefMeasureValue refValue, out ElectricException exception, out float V24Value, out float tempOfAD, out CHSupplyVoltValue voltValue)
        {
            // As in mode 1, all outputs start at fallbacks so a short reply leaves the supply
            // voltage block empty.
            chAValue = new CHMeasureValue();
            chBValue = new CHMeasureValue();
            refValue = new CHRefMeasureValue();
            exception = new ElectricException();
            V24Value = float.NaN;
            tempOfAD = float.NaN;
            voltValue = new CHSupplyVoltValue();

            // Mode 2 sends mode byte 0x02. Its reply starts exactly like mode 1's and then appends
            // seven supply voltage floats after the A/D temperature.
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 555, new byte[2] { 0x00, 0x02 })) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                chAValue.Value = IBitConverter.ToSingle(telegram.Block, 1, false);
                chAValue.ValueRaw = IBitConverter.ToSingle(telegram.Block, 5, false);
                chBValue.Value = IBitConverter.ToSingle(telegram.Block, 9, false);
                chBValue.ValueRaw = IBitConverter.ToSingle(telegram.Block, 13, false);
                chAValue.ColdValue = IBitConverter.ToSingle(telegram.Block, 17, false);
                chAValue.ColdValueRaw = IBitConverter.ToSingle(telegram.Block, 21, false);
                chBValue.ColdValue = IBitConverter.ToSingle(telegram.Block, 25, false);
                chBValue.ColdValueRaw = IBitConverter.ToSingle(telegram.Block, 29, false);
                chAValue.IsWithRaw = true;
                chBValue.IsWithRaw = true;

                refValue.Value = IBitConverter.ToSingle(telegram.Block, 33, false);
                refValue.ValueRaw = IBitConverter.ToSingle(telegram.Block, 37, false);
                refValue.TickCounter = IBitConverter.ToUInt32(telegram.Block, 41, false);
                // The tail check uses the same 45-byte boundary as mode 1, since the fixed part of
                // the layout is identical.
                if (telegram.Block.Length > 45)
                {
                    try
                    {
                        byte[] bytes = new byte[4];
                        Array.Copy(telegram.Block, 45, bytes, 0, 4);
                        exception = new ElectricException(bytes);
                        V24Value = IBitConverter.ToSingle(telegram.Block, 49, false);
                        tempOfAD = IBitConverter.ToSingle(telegram.Block, 53, false);
                        // The supply voltages follow in 4-byte steps from offset 57. The seventh,
                        // V5_8, lands at 57 + 6 × 4 = 81, so a full mode 2 reply is 85 bytes.
                        voltValue.ChaV24Value = IBitConverter.ToSingle(telegram.Block, 57, false);
                        voltValue.ChbV24Value = IBitConverter.ToSingle(telegram.Block, 61, false);
                        voltValue.PositiveV2_5 = IBitConverter.ToSingle(telegram.Block, 65, false);
                        voltValue.NegativeV2_5 = IBitConverter.ToSingle(telegram.Block, 69, false);
                        voltValue.PositiveV5 = IBitConverter.ToSingle(telegram.Block, 73, false);
                        voltValue.NegativeV5 = IBitConverter.ToSingle(telegram.Block, 77, false);
                        voltValue.V5_8 = IBitConverter.ToSingle(telegram.Block, 81, false);
                    }
                    catch
                    {
                    }
                }

                refValue.RefSensorCategory = ((telegram.Block[0] & 0x01) == 0x01) ? ReferenceSensorCategory.Smart : ReferenceSensorCategory.Ordinary;
                refValue.IsRefOnline = ((telegram.Block[0] & 0x02) == 0x02);

                return true;
            }
            return false;
        }
        /// <summary>
        /// 读取仪表当前数据-mode3
        /// </summary>
        public bool GetCurrentValueMode3RefTC(out CHMeasureValue chAValue, out CHMeasureValue chBValue, out CHRefMeasureValue refValue,
            out ElectricException exception, out float V24Value, out float tempOfAD, out CHSupplyVoltValue voltValue)
        {
            // Outputs start at fallbacks as in the other modes, so a failed status returns NaN and
            // empty objects.
            chAValue = new CHMeasureValue();
            chBValue = new CHMeasureValue();
            refValue = new CHRefMeasureValue();
            exception = new ElectricException();
            V24Value = float.NaN;
            tempOfAD = float.NaN;
            voltValue = new CHSupplyVoltValue();

            // Mode 3 sends mode byte 0x03. Its layout matches mode 2 except that the reference
            // channel also carries a cold value/raw pair.
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 555, new byte[2] { 0x00, 0x03 })) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                chAValue.Value = IBitConverter.ToSingle(telegram.Block, 1, false);
                chAValue.ValueRaw = IBitConverter.ToSingle(telegram.Block, 5, false);
                chBValue.Value = IBitConverter.ToSingle(telegram.Block, 9, false);
                chBValue.ValueRaw = IBitConverter.ToSingle(telegram.Block, 13, false);
                chAValue.ColdValue = IBitConverter.ToSingle(telegram.Block, 17, false);
                chAValue.ColdValueRaw = IBitConverter.ToSingle(telegram.Block, 21, false);
                chBValue.ColdValue = IBitConverter.ToSingle(telegram.Block, 25, false);
                chBValue.ColdValueRaw = IBitConverter.ToSingle(telegram.Block, 29, false);
                chAValue.IsWithRaw = true;
                chBValue.IsWithRaw = true;
                refValue.Value = IBitConverter.ToSingle(telegram.Block, 33, false);
                refValue.ValueRaw = IBitConverter.ToSingle(telegram.Block, 37, false);
                // The reference cold pair at 41 and 45 pushes the tick counter to 49. Everything
                // after it sits 8 bytes later than in mode 2.
                refValue.ColdValue = IBitConverter.ToSingle(telegram.Block, 41, false);
                refValue.ColdValueRaw = IBitConverter.ToSingle(telegram.Block, 45, false);
                refValue.TickCounter = IBitConverter.ToUInt32(telegram.Block, 49, false);

                // The optional tail starts at 53 here. V5_8 ends up at 89, so a full mode 3 reply
                // is 93 bytes.
                if (telegram.Block.Length > 53)
                {
                    try
                    {
                        byte[] bytes = new byte[4];
                        Array.Copy(telegram.Block, 53, bytes, 0, 4);
                        exception = new ElectricException(bytes);
                        V24Value = IBitConverter.ToSingle(telegram.Block, 57, false);
                        tempOfAD = IBitConverter.ToSingle(telegram.Block, 61, false);
                        voltValue.ChaV24Value = IBitConverter.ToSingle(telegram.Block, 65, false);
                        voltValue.ChbV24Value = IBitConverter.ToSingle(telegram.Block, 69, false);
                        voltValue.PositiveV2_5 = IBitConverter.ToSingle(telegram.Block, 73, false);
                        voltValue.NegativeV2_5 = IBitConverter.ToSingle(telegram.Block, 77, false);
                        voltValue.PositiveV5 = IBitConverter.ToSingle(telegram.Block, 81, false);
                        voltValue.NegativeV5 = IBitConverter.ToSingle(telegram.Block, 85, false);
                        voltValue.V5_8 = IBitConverter.ToSingle(telegram.Block, 89, false);
                    }
                    catch
                    {
                    }
                }
                // In this mode the reference sensor category is fixed to Smart rather than taken
                // from bit 0. The online state still comes from bit 1 of the flag byte.
                refValue.RefSensorCategory = ReferenceSensorCategory.Smart;
                refValue.IsRefOnline = ((telegram.Block[0] & 0x02) == 0x02);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 设置冷端补偿RTD的R0
        /// </summary>
        /// <param name="ch">通道</param>
        /// <param name="r0">R0</param>
        /// <returns>布尔值</returns>
        public bool SetCJCRTDR0(byte ch, float r0)
        {
            // The payload is the channel byte followed by the four bytes IBitConverter produces
            // for r0, five bytes in all.
            List<byte> bytes = new List<byte>();
            bytes.Add((byte)ch);
            bytes.AddRange(IBitConverter.GetBytes(r0, false));
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 556, bytes.ToArray())) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 读取冷端补偿RTD的R0
        /// </summary>
        /// <param name="chAR0">A通道R0</param>
        /// <param name="chBR0">B通道R0</param>
        /// <param name="chAR0User">A通道R0 User</param>
        /// <param name="chBR0User">B通道R0 User</param>
        /// <param name="refR0">TR-384 R0 ,sensor有此数据则有393、395以上版本有此数据</param>
        /// <param name="refR0User">TR-384 R0 User,sensor有此数据则有393、395以上版本有此数据</param>
        /// <returns>布尔值</returns>
        public bool GetCJCRTDR0(out float chAR0, out float chBR0, out float chAR0User, out float chBR0User, out float refR0, out float refR0User)
        {
            // All six resistances start as NaN. The two reference values stay NaN when the reply
            // does not carry them.
            chAR0 = float.NaN;
            chBR0 = float.NaN;
            chAR0User = float.NaN;
            chBR0User = float.NaN;
            refR0 = float.NaN;
            refR0User = float.NaN;

            // The reply holds four floats at 0, 4, 8 and 12 for the A and B channels, factory then
            // user. An optional reference pair follows at 16 and 20.
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 557)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                try
                {
                    chAR0 = IBitConverter.ToSingle(telegram.Block, 0, false);
                    chBR0 = IBitConverter.ToSingle(telegram.Block, 4, false);
                    chAR0User = IBitConverter.ToSingle(telegram.Block, 8, false);
                    chBR0User = IBitConverter.ToSingle(telegram.Block, 12, false);
                    // The reference pair is read only when the telegram's Length exceeds 16.
                    if (telegram.Length > 16)
                    {
                        refR0 = IBitConverter.ToSingle(telegram.Block, 16, false);
                        refR0User = IBitConverter.ToSingle(telegram.Block, 20, false);
                    }
                    return true;
                }
                catch
                {
                    // A failure while reading any float returns false. Values assigned before the
                    // failure keep what was read.
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// 设置电器模块需要不断测量值和诊断信息的通道号
        /// </summary>
        /// <param name="channelCode">通道号</param>
        /// <returns>布尔值</returns>
        public bool SetItemDiagnosis(int channelCode)
        {
            // Only the low byte of channelCode is sent. For example, 300 would go out as 44.
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 570, new byte[] { (byte)channelCode })) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 设置电器模块的24V输出状态
        /// </summary>
        /// <param name="opened">是否打开</param>
        /// <returns>布尔值</returns>
        public bool Set24VState(bool opened)
        {
            // The state is sent as one byte: 1 for open, 0 for closed.
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 914, new byte[] { (byte)(opened ? 1 : 0) })) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 读取电器模块的24V输出状态，默认打开
        /// </summary>
        /// <param name="opened">是否打开</param>
        /// <returns>布尔值</returns>
        public bool Get24VState(out bool opened)
        {
            // The out value defaults to open, matching the documented default, and stays open when
            // the read fails.
            opened = true;
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 915)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram) && telegram.Block.Length >= 1)
            {
                // Any nonzero first byte counts as open.
                opened = (telegram.Block[0] == 0 ? false : true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 读取三线制线阻的RaRb
        /// </summary>
        /// <param name="ch1Ra">RTD1 R</param>
        /// <param name="ch1Rb">RTD1 b</param>
        /// <param name="ch2Ra">RTD2 R</param>
        /// <param name="ch2Rb">RTD2 b</param>
        /// <returns>布尔值</returns>
        public bool GetThreeWireMeasureRaRb(out float ch1Ra, out float ch1Rb, out float ch2Ra, out float ch2Rb)
        {
            // These resistances fall back to 0 rather than NaN, so a caller must check the return
            // value to tell a failure from a zero reading.
            ch1Ra = 0;
            ch1Rb = 0;
            ch2Ra = 0;
            ch2Rb = 0;
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 813)) as iCppiTelegram;
            // An empty Block is rejected up front. Reading the four floats at 0, 4, 8 and 12
            // inside the try means a short reply returns false instead of throwing.
            if (iCppiTelegram.IsStatusOk(telegram) && telegram.Block.Length > 0)
            {
                try
                {
                    ch1Ra = IBitConverter.ToSingle(telegram.Block, 0, false);
                    ch1Rb = IBitConverter.ToSingle(telegram.Block, 4, false);
                    ch2Ra = IBitConverter.ToSingle(telegram.Block, 8, false);
                    ch2Rb = IBitConverter.ToSingle(telegram.Block, 12, false);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// 读取产品类型
        /// </summary>
        public bool GetProductType(out ElectricCategory moduleType)
        {
            // Normal is the fallback category when the reply is bad or empty.
            moduleType = ElectricCategory.Normal;
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 560)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram) && telegram.Block.Length >= 1)
            {
                // The byte is cast straight to the enum. A value the enum does not define is
                // passed through as that number, not rejected.
                moduleType = (ElectricCategory)telegram.Block[0];
                return true;
            }
            return false;
        }
        /// <summary>
        /// 设置产品类型
        /// </summary>
        public bool SetProductType(ElectricCategory moduleType)
        {
            // The category is sent as its underlying value in a single byte.
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 559, new byte[] { (byte)moduleType })) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 读取TR-384智能传感器数据
        /// </summary>
        /// <param name="cstSensorInfo">传感器信息类</param>
        /// <returns>布尔值</returns>
        public bool GetPRTInfo(out SmartReferenceSensorInfo cstSensorInfo)
        {
            // The object overload reads through the byte overload and parses from offset 0 into
            // cstSensorInfo. On a failed read the out value ends up null rather than the empty
            // instance created here.
            cstSensorInfo = new SmartReferenceSensorInfo();
            byte[] bytes = null;
            if (GetPRTInfo(out bytes))
            {
                SmartReferenceSensorInfo.TryParse(bytes, 0, out cstSensorInfo);
                return true;
            }
            cstSensorInfo = null;
            return false;
        }
        /// <summary>
        /// 读取TR-384智能传感器数据
        /// </summary>
        /// <param name="bytes">原始数据</param> 
        /// <returns>布尔值</returns>
        public bool GetPRTInfo(out byte[] bytes)
        {
            // bytes stays null on failure, so callers must check the return value before using it.
            bytes = null;
            // The request is an address word 0x0000 followed by a length word. It uses the same
            // command 714 as GetExtStorageInfo, reading from address 0.
            var data = new byte[4];
            data[0] = 0x00;
            data[1] = 0x00;

            // The length requested is the TotalLength registered for
            // SmartReferenceSensorInfo.CurrentVersion, written high byte first. For example, 300
            // becomes 0x01, 0x2C.
            var length = SmartReferenceSensorInfo.VersionsInfo[SmartReferenceSensorInfo.CurrentVersion].TotalLength;
            data[2] = (byte)(length >> 8);
            data[3] = (byte)length;
            // This read passes an iCppiPolicy built with 2000, the same value used by the other
            // sensor storage commands in this class.
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 714, data), new iCppiPolicy(2000)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                bytes = telegram.Block;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 设置TR-384智能传感器数据
        /// </summary>
        /// <param name="data">原始数据,未加0x00,0x00</param> 
        /// <returns>布尔值</returns>
        public bool SetPRTInfo(byte[] data)
        {
            // The two zero bytes form address 0x0000 ahead of the data. This makes the call equal
            // to SetExtStorageInfo(0, data) on command 713.
            List<byte> bytes = new List<byte>();
            bytes.Add(0X00);
            bytes.Add(0X00);
            bytes.AddRange(data);
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 713, bytes.ToArray()), new iCppiPolicy(2000)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram)) return true;
            return false;
        }
        /// <summary>
        /// 设置TR-384智能传感器数据
        /// </summary>
        /// <param name="cstSensorInfo">传感器信息类</param>
        /// <returns>布尔值对象</returns>
        public bool SetPRTInfo(SmartReferenceSensorInfo cstSensorInfo)
        {
            // The frame is address 0x0000, then a head of HeadLength bytes for this version, then
            // the sensor's Datagram.
            List<byte> bytes = new List<byte>();
            bytes.Add(0X00);
            bytes.Add(0X00);
            // The version must be a key in VersionsInfo, and its HeadLength must be at least 2,
            // because the version is written into the first two head bytes. The remaining head
            // bytes stay zero.
            var head = new byte[SmartReferenceSensorInfo.VersionsInfo[cstSensorInfo.Version].HeadLength];
            head[0] = (byte)(cstSensorInfo.Version >> 8);
            head[1] = (byte)cstSensorInfo.Version;
            bytes.AddRange(head);
            bytes.AddRange(cstSensorInfo.Datagram);

            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 713, bytes.ToArray()), new iCppiPolicy(2000)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 设置传感器扩展存储区数据
        /// </summary>
        public bool SetExtStorageInfo(ushort address, byte[] data)
        {
            // The storage address goes first, high byte then low, followed by the data unchanged.
            List<byte> bytes = new List<byte>();
            bytes.Add((byte)(address >> 8));
            bytes.Add((byte)(address));
            bytes.AddRange(data);

            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 713, bytes.ToArray()), new iCppiPolicy(2000)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 读取传感器扩展存储区数据
        /// </summary>
        /// <returns>布尔值</returns>
        public bool GetExtStorageInfo(ushort address, ushort length, out byte[] data)
        {
            // data starts as length zero bytes. On success it is replaced by the reply Block,
            // whose size is whatever the device returns.
            data = new byte[length];

            // The request is four bytes: the address word and the length word, each high byte
            // first. For example, address 0x0010 and length 8 send 0x00, 0x10, 0x00, 0x08.
            var bytes = new byte[4];
            bytes[0] = (byte)(address >> 8);
            bytes[1] = (byte)(address);
            bytes[2] = (byte)(length >> 8);
            bytes[3] = (byte)(length);

            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 714, bytes), new iCppiPolicy(2000)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                data = telegram.Block;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 设置电器模块的开路阈值
        /// </summary>
        /// <param name="R_KOhm">电阻</param>
        /// <param name="V_Volt">电压</param>
        /// <returns>布尔值</returns>
        public bool SetSwitchResistanceThreshold(float R_KOhm, float V_Volt)
        {
            List<byte> bytes = new List<byte>();
            // The payload is eight bytes: the resistance threshold in kilohms, then the voltage
            // threshold in volts, each converted by IBitConverter.
            bytes.AddRange(IBitConverter.GetBytes(R_KOhm, false));
            bytes.AddRange(IBitConverter.GetBytes(V_Volt, false));
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 710, bytes.ToArray())) as iCppiTelegram;

            if (iCppiTelegram.IsStatusOk(telegram))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 写入校准数据
        /// </summary>
        public bool SetCalibrationData(CalibrationRole role, ElectricCalibrationData calData)
        {
            // Command 711 is the default; the Factory role switches to 712. calData's Type byte is
            // changed in place for the Factory and User roles and left as passed for any other
            // role.
            var commandID = 711;
            if (role == CalibrationRole.Factory)
            {
                commandID = 712;
                calData.Type = (byte)'U';
            }
            else if (role == CalibrationRole.User)
            {
                calData.Type = (byte)'F';
            }
            // The datagram is read after Type is set, so the Type chosen above goes out with it.
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, (ushort)commandID, calData.Datagram), new iCppiPolicy(350)) as iCppiTelegram;

            if (iCppiTelegram.IsStatusOk(telegram))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 读取校准数据
        /// </summary>
        public bool GetCalibrationData(CalibrationRole role, ushort calItemID, out bool isCalibrated, out ElectricCalibrationData calData)
        {
            // isCalibrated starts false and calData starts as an empty instance, which is what a
            // failed status returns.
            isCalibrated = false;
            calData = new ElectricCalibrationData();
            // The User role reads with one statement number and every other role with the other.
            // Either way the payload is calItemID, high byte first.
            var statement = role == CalibrationRole.User ? 0x32b : 0x32c;
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, (ushort)statement, new byte[] { (byte)(calItemID >> 8), (byte)(calItemID) }), new iCppiPolicy(350)) as iCppiTelegram;

            if (iCppiTelegram.IsStatusOk(telegram))
            {
                // Once the status is OK the method always returns true. A Type of 'N' means not
                // calibrated and any other Type means calibrated. A reply that Parse cannot turn
                // into an object is treated as 'N'.
                calData = ElectricCalibrationData.Parse(telegram.Block);
                if (calData != null)
                {
                    if (calData.Type != 'N')
                    {
                        isCalibrated = true;
                        return true;
                    }
                    else
                    {
                        isCalibrated = false;
                        return true;
                    }
                }
                else
                {
                    // The placeholder gets Type 'N' so callers that inspect calData see the same
                    // "not calibrated" marker as a parsed reply.
                    calData = new ElectricCalibrationData();
                    calData.Type = (byte)'N';
                    isCalibrated = false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 恢复出厂校准
        /// </summary>
        public bool RestoreCalibration(ushort calItemID)
        {
            // The item id is logged at fatal level before the command is sent, so the request is
            // recorded even if the exchange fails.
            LogHelper.WriteFatal(typeof(Electricity), "RestoreCalibration:" + calItemID);
            // The payload is calItemID, high byte first, sent with an iCppiPolicy built with 500.
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, (ushort)0x31F, new byte[] { (byte)(calItemID >> 8), (byte)(calItemID) }), new iCppiPolicy(500)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 设置比较电阻
        /// </summary>
        public bool SetComparativeResistance(uint r400CR, uint r4kCR, uint rRefCR)
        {
            List<byte> bytes = new List<byte>();
            // The payload is twelve bytes: the three uint values in the order 400, 4k and
            // reference, each converted by IBitConverter.
            bytes.AddRange(IBitConverter.GetBytes(r400CR, false));
            bytes.AddRange(IBitConverter.GetBytes(r4kCR, false));
            bytes.AddRange(IBitConverter.GetBytes(rRefCR, false));

            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 573, bytes.ToArray())) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 读取电器模块的功耗
        /// </summary>
        ///<param name="powerValues">模块8个通道功耗值</param>
        ///<returns>布尔值</returns>
        public bool GetPowerStatus(out float[] powerValues)
        {
            // All eight channels start as NaN, so channels the reply does not cover stay NaN.
            powerValues = new float[] { float.NaN, float.NaN, float.NaN, float.NaN, float.NaN, float.NaN, float.NaN, float.NaN };
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 600)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                // Channel i is read from offset i × 4 while that offset is inside the Block. For
                // example, a 12-byte reply fills channels 0 to 2, and channels 3 to 7 stay NaN.
                for (int i = 0; i < powerValues.Length; i++)
                {
                    if (i * 4 >= telegram.Block.Length)
                        break;
                    powerValues[i] = IBitConverter.ToSingle(telegram.Block, i * 4, false);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置延时_循环读取报警外部通道触发延时
        /// </summary>
        /// <param name="delayTimeMillionSecond">延时设置时间（以毫秒为单位）</param> 
        /// <returns>布尔值.</returns>
        public bool SetExternalDelay(int delayTimeMillionSecond)
        {
            // The delay is sent as two bytes, high first, so only its low 16 bits count. For
            // example, 1500 ms sends 0x05, 0xDC.
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 991, new byte[] { (byte)(delayTimeMillionSecond >> 8), (byte)(delayTimeMillionSecond) })) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 设置欧姆值真实触发延时
        /// </summary>
        /// <param name="delayTimeMillionSecond">延时设置时间（以毫秒为单位）</param> 
        /// <returns>布尔值</returns>
        public bool SetOhmTrueDelay(int delayTimeMillionSecond)
        {
            // Same two-byte, high-byte-first encoding as SetExternalDelay, on command 994.
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 994, new byte[] { (byte)(delayTimeMillionSecond >> 8), (byte)(delayTimeMillionSecond) })) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                return true;
            }
            return false;
        }
        /// <param name="value">0:Normal  1:HALF WAVE </param>
        /// <returns>布尔值</returns>
        public bool SetTestMode(byte value)
        {
            // The mode byte is sent unchanged. Per the parameter note, 0 is Normal and 1 is half
            // wave.
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 995, new byte[] { value })) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// reboot协议 
        /// </summary>
        public bool Reboot()
        {
            // The reboot command carries no payload, and success is taken from the reply status
            // alone.
            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, (ushort)0x3E7)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取引导程序版本号
        /// </summary>
        public bool GetBoardLoaderVersion(out iVersion version, out bool isNeedCheck, out bool isExist)
        {
            // All three outputs start false/empty. The method returns true on every path, so
            // callers must read isExist and isNeedCheck rather than the return value.
            isNeedCheck = false;
            version = new iVersion();
            isExist = false;

            var telegram = Dispatcher.Execute(new iCppiTelegram(Address, 0x3EB)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(telegram))
            {
                // An OK reply with data means a loader version exists and should be checked. An OK
                // reply with an empty Block leaves everything false.
                if (telegram.Block != null && telegram.Block.Length > 0)
                {
                    isNeedCheck = true;
                    isExist = true;

                    // The version is the whole Block decoded as ASCII, with NUL, CR and LF trimmed
                    // from both ends.
                    var text = System.Text.Encoding.ASCII.GetString(telegram.Block, 0, telegram.Block.Length);
                    version.Text = text.Trim('\0', '\r', '\n');
                }
            }
            else
            {
                // On a non-OK status the loader is reported as absent. isNeedCheck is set only
                // when the first reply byte is the character 'i'.
                if (telegram.Block != null && telegram.Block.Length > 0)
                {
                    isNeedCheck = telegram.Block[0] == (byte)'i' ? true : false;
                    isExist = false;
                }
                else
                {
                    isNeedCheck = false;
                    isExist = false;
                }
            }
            return true;
        }
    }
}
