/*
 * Configures a thermocouple channel: the cold-junction compensation mode, the fixed compensation
 * temperature, and the measurement codes the channel maps to. The fixed temperature is stored in
 * Celsius and exposed through FixedValue in the system temperature unit. Load restores the base
 * settings and then resolves the sensor from its saved name. Clone and Copy carry the compensation
 * mode, fixed temperature and sensor across. Equals adds the mode and temperature checks on top of
 * the base comparison.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using SelreFen.IO.Profile;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.TCS;
using ALVENEX.Resources;
using SelreFen.Conversion;
using ALVENEX.Module.Electric.Enums;

namespace ALVENEX.Module.Electric.Parameters
{
    /// <summary>
    /// 表示热电偶通道的配置.
    /// </summary>
    [iProfileContract]
    public class TCParams : TemperatureParams
    {
        #region 对外属性

        /// <summary>
        /// 冷端温补方式
        /// </summary>
        [iProfileKey]
        public CJCType CJCType
        {
            get { return _cjcType; }
            set { this._cjcType = value; }
        }

        /// <summary>
        /// 固定温度摄氏度
        /// </summary>
        [iProfileKey]
        public float FixedCelsius
        {
            get { return _fixedCelsius; }
            set { this._fixedCelsius = value; }
        }


        /// <summary>
        /// 固定温补值温度单位
        /// </summary>
        public TemperatureUnit Unit
        {
            // Read on every access, so FixedValue and FixedValueText follow the system unit if it
            // changes at runtime.
            get { return ALVENEX.Core.Settings.SystemSettings.SystemTemperatureUnit; }
        }

        /// <summary>
        /// 固定温补值
        /// </summary>
        public float FixedValue
        {
            // Converting on both get and set keeps the stored Celsius value independent of later
            // unit changes.
            get { return TemperatureUnit.ConvertFromCelsius(FixedCelsius, Unit); }
            set { FixedCelsius = TemperatureUnit.ConvertToCelsius(value, Unit); }
        }
        
       
        public string FixedValueText
        {
            get
            {
                // Formats FixedValue, already converted to the system unit, with a precision
                // argument of 2.
                return TextConverter.Format((double)FixedValue, 2);
            }
        }

        public override ElectricalChannelCode ChannelCode
        {
            get
            {
                // When Electricity.Entity.Category is anything other than Normal, the _Meterage
                // codes are used; within each branch CHA gives channel 1 and any other group gives
                // channel 2.
                if (Electricity.Entity.Category == Enums.ElectricCategory.Normal)
                {
                    return IsCHAGroup == Enums.ChannelGroup.CHA ? ElectricalChannelCode.mV_1 : ElectricalChannelCode.mV_2;
                }
                else
                {
                    return IsCHAGroup == Enums.ChannelGroup.CHA ? ElectricalChannelCode.mV_1_Meterage : ElectricalChannelCode.mV_2_Meterage;
                }
            }
        }

        public override ElectricalChannelCode SecondChannelCode
        {
            get
            {
                // The cold-junction resistance code is reported only once a sensor is set; with no
                // sensor there is no second channel.
                if (Sensor != null) return IsCHAGroup == Enums.ChannelGroup.CHA ? ElectricalChannelCode.RCold_1 : ElectricalChannelCode.RCold_2;
                return ElectricalChannelCode.None;
            }
        }
        #endregion

        #region 私有属性

        /// <summary>
        /// New instances default to automatic compensation with a 0 Celsius fixed temperature.
        /// </summary>
        private CJCType _cjcType = ALVENEX.Module.Electric.CJCType.Auto;
        private float _fixedCelsius = 0;
        #endregion

        #region 构造方法
        /// <summary>
        /// Every thermocouple channel is two-wire; Sensor is left as the base constructor sets it.
        /// </summary>
        public TCParams(Enums.ChannelGroup isChaGroup)
            : base(isChaGroup, Wires.Two)
        {
        }
       
        public TCParams(Enums.ChannelGroup isChaGroup ,CJCType cjcType, float fxdCelsius)
            : this(isChaGroup)
        {
            CJCType = cjcType;
            FixedCelsius = fxdCelsius;
        }

        /// <summary>
        /// Chains through the sensor constructor, so FixedCelsius keeps its 0 default.
        /// </summary>
        public TCParams(Enums.ChannelGroup isChaGroup, CJCType cjcType, TemperatureSensor tcSensor)
            : this(isChaGroup, tcSensor)
        {
            CJCType = cjcType;
        }

        /// <summary>
        /// Full constructor, used by Clone and Copy so that mode, temperature and sensor all
        /// transfer in one step.
        /// </summary>
        public TCParams(Enums.ChannelGroup isChaGroup, CJCType cjcType, float fxdCelsiusr, TemperatureSensor tcSensor)
            : base(isChaGroup, Wires.Two, tcSensor)
        {
            CJCType = cjcType;
            FixedCelsius = fxdCelsiusr;
        }

        public TCParams(Enums.ChannelGroup isChaGroup,  TemperatureSensor tcSensor)
            : base(isChaGroup, Wires.Two, tcSensor)
        {
        }
        #endregion


        #region 重载方法
        /// <summary>
        /// Order matters. Base load runs first, then the built-in thermocouple is looked up by
        /// profile name, then a custom sensor of that name overrides it, and type K is the last
        /// fallback. Returns false when an exception is caught; Sensor then keeps whatever it
        /// had reached.
        /// </summary>
        public override bool Load()
        {
            try
            {

                base.Load();
                Sensor = TC.GetTCByName(SensorNameInProfile);

                // With SearchAll off, the lookup covers only the two listed custom types, so a
                // custom RTD entry with the profile name can also replace the thermocouple.
                var beginAge = new SelreFen.SensorLib.SearchCondition()
                {
                    SearchAll = false,
                    Types = new System.Collections.Generic.List<SelreFen.SensorLib.Enums.SensorType>()
                                {
                                  SelreFen.SensorLib.Enums.SensorType.CustomTCSensor,
                                  SelreFen.SensorLib.Enums.SensorType.Custom_RTD
                                },
                    SensorString = SensorNameInProfile
                };
                var infos = SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensorInfo(beginAge);
                if (infos != null && infos.Count > 0)
                {
                    // When several custom entries share the name, only the first one returned is
                    // used.
                    Sensor = ALVENEX.Core.Module.SensorInfosMgr.GetSensor(SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensor(infos[0].Id));
                }
                if (Sensor == null) Sensor = TC.K;
                    
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public override ElectricChannelParams Clone()
        {
            // Keeps this channel's group, whereas Copy moves the same settings to the group it is
            // given.
            return new TCParams(IsCHAGroup, this.CJCType, this.FixedCelsius, this.Sensor);
        }

        public override ElectricChannelParams Copy(Enums.ChannelGroup isCHAGroup)
        {
            return new TCParams(isCHAGroup, this.CJCType, this.FixedCelsius, this.Sensor);
        }

        
        /// <summary>
        /// Equal TCParams are also base-equal, so they share a hash code as long as the base hash
        /// agrees with base equality.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override ElectricalChannel ElecChannel
        {
            get
            {
                // Any group other than CHA maps to the CHB millivolt channel.
                if (IsCHAGroup == Enums.ChannelGroup.CHA) { return ElectricalChannel.CHA_mV; }
                else { return ElectricalChannel.CHB_mV; }
            }
        }
        #endregion


        #region ast

        public override bool Equals(object obj)
        {
            TCParams channelparams = obj as TCParams;
            
             // FixedCelsius must match within 0.000001, so 0 and 0.0000005 compare equal; the
             // remaining fields are left to base.Equals.
             if (channelparams != null  
                && (this.CJCType == channelparams.CJCType)
                && (Math.Abs(FixedCelsius - channelparams.FixedCelsius) <= 0.000001f))
                return base.Equals(obj);
            return false;
        }       

        #endregion

    }
}
