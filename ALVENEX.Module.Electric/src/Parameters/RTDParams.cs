/*
 * Holds the setup of a resistance-thermometer channel: its group, wire count, sensor and the
 * sensor's serial number, which is the profile key. Assigning Sensor keeps SensorSN in step with
 * it. Load reads the base profile and then rebuilds the sensor from the stored name and serial
 * through GetSensorBySensorName. That method searches the sensor table, then tries a built-in RTD
 * by name, and finally uses Pt100_385. RangeType chooses between the 400 ohm and 4 kohm ranges,
 * and ChannelCode and ElecChannel derive the hardware codes from that range, the wire count and
 * the group.
 */
using System;
using System.Collections.Generic;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature;
using SelreFen.Application.Core;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Resources;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib;
using SelreFen.IO.Profile;

namespace ALVENEX.Module.Electric.Parameters
{
    /// <summary>
    /// RTD参数
    /// </summary>
    [iProfileContract]
    public class RTDParams : TemperatureParams
    {
        static RTDParams()
        {
        }

        /// <summary>
        /// Holds the serial of the current sensor, or empty when no sensor is set. It is read and
        /// written only through SensorSN.
        /// </summary>
        private string _sn = string.Empty;

        /// <summary>
        /// 构造函数
        /// </summary>
        public RTDParams(ChannelGroup isChaGroup, Wires wire, TemperatureSensor rtd)
            : base(isChaGroup, wire, rtd)
        { 
            
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public RTDParams(ChannelGroup isChaGroup, Wires wire, TemperatureSensor sensor, string sn)
            : base(isChaGroup, wire, sensor)
        {
            // The caller's serial is kept so that a clone or copy resolves the same sensor record.
            SensorSN = sn;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public RTDParams(ChannelGroup isChaGroup, Wires wire)
            : base(isChaGroup, wire)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public RTDParams(ChannelGroup isChaGroup)
            : base(isChaGroup)
        {
        }

        public override TemperatureSensor Sensor
        {
            get
            {
                return base.Sensor;
            }
            set
            {
                // A null sensor clears the serial, so a later lookup matches by name alone.
                if (null != value)
                {
                    this.SensorSN = value.Sn;
                }
                else
                    this.SensorSN = string.Empty;

                base.Sensor = value;
            }
        }

        public SensorRanges RangeType
        {
            get
            {
                // Sensors that only give a resistance are matched by identity: RTD_R4k selects the
                // 4 kohm range and any other such sensor selects 400 ohm.
                if (null != Sensor && !Sensor.IsTemperatureConvertible)
                {
                    if (Sensor == RTD.RTD_R4k)
                    {
                        return SensorRanges.R4kRange;
                    }
                    else
                        return SensorRanges.R400Range;
                }
                else
                {
                    if (null != Sensor)
                    {
                        // Convertible sensors are classed by EMax. For example, EMax 390 is below
                        // 405 and gives R400Range, while EMax 4000 gives R4kRange. With no sensor
                        // the range defaults to R400Range.
                        if (Sensor.EMax < 405)
                            return SensorRanges.R400Range;
                        else
                            return SensorRanges.R4kRange;
                    }
                    else
                        return SensorRanges.R400Range;
                }
            }
        }
        
        public override ElectricalChannelCode ChannelCode
        {
            get 
            {
                // The reference group maps to REF_R400_4W whatever the range or wire count.
                if (IsCHAGroup == ChannelGroup.CHRef)
                {
                    return ElectricalChannelCode.REF_R400_4W;
                }
                else
                {
                    // Example: group CHA with a 4 kohm sensor and Wires.Three gives R4k_3W_1 (14),
                    // and any other group gives R4k_3W_2 (15). Two wires and any unlisted wire
                    // value share the two-wire code.
                    if (RangeType == SensorRanges.R4kRange)
                    {
                        switch (Wire)
                        {
                            case Wires.Four:
                                return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.R4k_4W_1 : ElectricalChannelCode.R4k_4W_2;
                            case Wires.Three:
                                return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.R4k_3W_1 : ElectricalChannelCode.R4k_3W_2;
                            case Wires.Two:
                            default:
                                return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.R4k_2W_1 : ElectricalChannelCode.R4k_2W_2;
                        }
                    }
                    else
                    {
                        switch (Wire)
                        {
                            case Wires.Four:
                                return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.R400_4W_1 : ElectricalChannelCode.R400_4W_2;
                            case Wires.Three:
                                return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.R400_3W_1 : ElectricalChannelCode.R400_3W_2;
                            case Wires.Two:
                            default:
                                return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.R400_2W_1 : ElectricalChannelCode.R400_2W_2;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Load uses this together with SensorNameInProfile to tell apart sensor records that share
        /// a name.
        /// </summary>
        [iProfileKey]
        public string SensorSN
        {
            get { return _sn; }
            set { _sn = value; }
        }

        public override string SensorName
        {
            get
            {
                // The display text comes from SensorInfosMgr, and the result is empty when no
                // sensor is set.
                if (null != Sensor)
                {
                    return ALVENEX.Core.Module.SensorInfosMgr.GetSensorShowStr(Sensor);
                }
                else
                    return string.Empty;
            }
        }
               
        /// <summary>
        /// 加载函数
        /// </summary>
        public override bool Load()
        {
            // The lookup uses SensorNameInProfile and SensorSN after base.Load. Assigning through
            // the Sensor setter then overwrites SensorSN with the Sn of the sensor that was found,
            // which may be a fallback.
            base.Load();

            TemperatureSensor sensor = null;
            GetSensorBySensorName(this.SensorNameInProfile, SensorSN, out sensor);

            this.Sensor = sensor;

            return true;
        }

        /// <summary>
        /// 拷贝
        /// </summary>
        public override ElectricChannelParams Clone()
        {
            // Clone keeps the group, while Copy builds the same wire, sensor and serial under the
            // group it is given.
            return new RTDParams(this.IsCHAGroup, this.Wire, this.Sensor,SensorSN);
        }

        /// <summary>
        /// 拷贝
        /// </summary>
        public override ElectricChannelParams Copy(ChannelGroup isCHAGroup)
        {
            return new RTDParams(isCHAGroup, this.Wire, this.Sensor,SensorSN);
        }

        /// <summary>
        /// The out value is never null, because every path ends in a table sensor, a built-in RTD
        /// or Pt100_385.
        /// </summary>
        public static void GetSensorBySensorName(string name, string sn , out TemperatureSensor sensor)
        {
            // A null or empty name skips the table search and yields Pt100_385.
            if(string.IsNullOrEmpty(name))
            {
                sensor = RTD.Pt100_385;
                return;
            }

            sensor = null;

            // The search is narrowed to the given sensor string, with the read-only filter enabled
            // and set to false.
            SearchCondition c = new SearchCondition();
            c.SearchAll = false;
            c.IsReadOnlyEnable = true;
            c.IsReadOnly = false;
            c.SensorString = name;

            List<TemperatureSensorInfo> queryResult = TableUUTSensor.GetSensorInfo(c);

            TemperatureSensorInfo info = null;
            foreach (TemperatureSensorInfo item in queryResult)
            {
                // Without a serial, the first case-insensitive name match wins. With a serial,
                // both name and serial must match, so a record with the right name but another
                // serial is skipped.
                if (string.IsNullOrEmpty(sn))
                {
                    if (item.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                    {
                        info = TableUUTSensor.GetSensor(item.Id);
                        break;
                    }
                }
                else
                {
                    if (item.Name.Equals(name, StringComparison.OrdinalIgnoreCase) && item.SN.Equals(sn, StringComparison.OrdinalIgnoreCase))
                    {
                        info = TableUUTSensor.GetSensor(item.Id);
                        break;
                    }
                }
            }
      
            // The full record is fetched by Id only for the matched entry, and SensorInfosMgr
            // turns it into a sensor.
            if (null != info)
            {
                sensor = ALVENEX.Core.Module.SensorInfosMgr.GetSensor(info);
            }

            // When the table gives nothing, a built-in RTD of that name is tried, and Pt100_385 is
            // the last fallback.
            if (sensor == null)
            {
                sensor = RTD.GetRTDByName(name, true);
            }

            if (null == sensor)
            {
                sensor = RTD.Pt100_385;
            }
        }

        public override string ToString()
        {
            // The text is the numeric value of Wire, then "W", then the sensor's display name.
            return string.Format("{0}W {1}", (int)Wire, SensorName);
        }

        public override ElectricalChannel ElecChannel
        {
            get
            {
                // CHA chooses CHA_R400 or CHA_R4k by RangeType. Every other group, CHRef included,
                // gets the matching CHB channel.
                if (IsCHAGroup == ChannelGroup.CHA)
                {
                    return RangeType == SensorRanges.R400Range ? ElectricalChannel.CHA_R400 : ElectricalChannel.CHA_R4k;
                }
                else
                {
                    return RangeType == SensorRanges.R400Range ? ElectricalChannel.CHB_R400 : ElectricalChannel.CHB_R4k;
                }
            }
        }
    }
}
