/*
 * Defines the electrical measurement channel and a fixed, static set of instances for channel
 * groups CHA, CHB and CHRef, one per measurement item. Each instance takes its units, digits and
 * parameters in its constructor, and the static constructor builds them all and then pairs CHB
 * channels with their CHA counterparts. Scaling, over-range checks and range text all read the
 * channel's Item and its ChannelParams. Loading passes the current parameters to
 * Electricity.Entity.LoadChannels. Channels finds the instances by reflection over the public
 * static fields and caches them; GetChannels and GetChannel search that cached array.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using System.Diagnostics;
using System.Drawing;

using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;

using ALVENEX.Core;
using ALVENEX.Core.Module;
using ST = ALVENEX.Resources.StringsManager;
using IMG = ALVENEX.Resources.ImagesManager;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Resources;

namespace ALVENEX.Module.Electric
{
    public class ElectricalChannel : BaseChannel
    {
        #region Base members

        #region Properties

        /// <summary>
        /// Kept in step with scaleConfig by SetScaleConfig, which sets the flag only when a profile
        /// is also supplied.
        /// </summary>
        protected bool isScale = false;
        public bool IsScale { 
            get { return isScale; }
            private set
            {
                // XOR is true only when the new value differs, so PVStabled is cleared only on a
                // real change. Setting true twice resets stability once, not twice.
                if (isScale ^ value)
                {
                    isScale = value;
                    PVStabled = false;
                }
            } 
        }

        #region Scale

        private ALVENEX.Core.Module.ScaleProfile scaleConfig = null;
        public double ScalePV
        {
            // With no profile the raw PV is returned unchanged. Otherwise PV goes through the
            // profile's transfer function.
            get { return (scaleConfig != null) ? scaleConfig.GetXferFunctionValue(PV) : PV; }
        }
        public int ScaleDecimal
        {
            get { return (scaleConfig != null) ? scaleConfig.ScaleDecimals : Decimals; }
        }
        public bool IsScaleTemperatureUnit
        {
            get { 
                if(IsScale)
                {
                    // Any exception from TemperatureUnit.Parse is swallowed, so a unit string that
                    // does not parse reports false rather than throwing.
                    TemperatureUnit tu = null;
                    try
                    {
                        tu = TemperatureUnit.Parse(scaleConfig.ScaleUnit);
                    }catch
                    {
                    }
                    return tu != null;
                }
                return false;
            }
        }
        public string ScaleUnit
        {
            // With no scale profile this falls back to the channel's own unit name, just as
            // ScaleDecimal falls back to Decimals.
            get { return (scaleConfig != null) ? scaleConfig.ScaleUnit : Unit.Name; }
        }
        public ScaleProfile ScaleConfig
        {
            get { return scaleConfig; }
            private set { scaleConfig = value; }
        }

        #endregion

        public void SetScaleConfig(bool isScale, ScaleProfile config)
        {
            // A true flag with a null profile turns scaling off, so IsScale never stays true
            // without a profile.
            if (isScale && config != null)
            {
                IsScale = true;
                ScaleConfig = config;
            }
            else
            {
                IsScale = false;
                ScaleConfig = null;
            }
        }

        public override string RangeText
        {
            get
            {
                // base.Name is used because Name is overridden below to return RangeText, and
                // calling it here would recurse without end.
                if (IsSwitchTesting || (this is ElectricalHartChannel))
                    return base.Name;
                else if (Item == ElectricalChannelItem.mA || Item == ElectricalChannelItem.mV || Item == ElectricalChannelItem.V)
                    return base.RangeText;
                else if (Item == ElectricalChannelItem.None)
                    return "None";
                else
                {
                    // For RTD, TC and other items, the parameter text is appended after a comma
                    // when it is non-empty.
                    string paramsText = ChannelParams != null ? ChannelParams.ToString() : string.Empty;
                    if (!string.IsNullOrEmpty(paramsText))
                        return string.Format("{0}, {1}", base.RangeText, paramsText);
                    else
                        return base.RangeText;
                }
            }
        }

        public override string RangeTextWithoutUnit
        {
            get { return RangeText; }
        }

        public override string Name
        {
            get { return string.Format("{0}", RangeText); }
        }
        public override bool IsCanMeasure
        {
            get { return true; }
        }
        public override bool IsCanSource
        {
            get { return false; }
        }

        public override bool IsCanAutoSource
        {
            get { return false; }
        }

        public override bool IsPVOverRange
        {
            get
            {
                // Switch and None channels never report over-range, nor does any channel that can
                // source.
                if (IsSwitchTesting || Item == ElectricalChannelItem.None || IsCanSource)
                {
                    return false;
                }
                else
                {
                    // Compares against LowerLimit/UpperLimit, not the range ends. For mA the range
                    // is -30..30 but the limits are -31..31, so 30.5 passes and 31.2 is over
                    // range. A NaN PV fails both comparisons and is not over range.
                    return IsPVOverLowerLimit || IsPVOverUpperLimit;
                }
            }
        }

        public bool IsPVOverUpperLimit
        {
            get { return PV > UpperLimit; }
        }

        public bool IsPVOverLowerLimit
        {
            get { return PV < LowerLimit; }
        }

        public override string PVText
        {
            get
            {
                // An out-of-range reading shows Digits dashes, for example "------" on the mA
                // channel, whose Digits is 6.
                if (IsPVOverRange && !IsSwitchTesting) return new string('-', Digits);
                else return base.PVText;
            }
        }

        public override bool ZeroEnabled
        {
            get
            {
                // Zeroing is always allowed for the current, voltage and resistance items.
                if (Item == ElectricalChannelItem.mA ||
                    Item == ElectricalChannelItem.mV ||
                    Item == ElectricalChannelItem.V)
                    return true;
                else if (Item == ElectricalChannelItem.R400 || Item == ElectricalChannelItem.R4k)
                {
                    return true;
                }
                else if (Item == ElectricalChannelItem.RTD || Item == ElectricalChannelItem.TC)
                {
                    // RTD and TC allow zeroing only on a TemperatureSensorChannel that has
                    // parameters and a sensor that cannot convert to temperature. Every other case
                    // falls through to false.
                    TemperatureSensorChannel tempCh = this as TemperatureSensorChannel;
                    if (tempCh != null && tempCh.TemperatureParams != null && tempCh.Sensor != null && !tempCh.Sensor.IsTemperatureConvertible)
                        return true;
                }
                return false;
            }
        }

        #endregion

        internal void TriggerPVValueOverranged(bool isOverrange)
        {
            // Forwards to the base overload with this channel as the sender.
            TriggerPVValueOverranged(this, isOverrange);
        }

        public override bool Load()
        {
            // Hands the channel and its current parameters to the shared electricity entity, which
            // does the actual load.
            return Electricity.Entity.LoadChannels(this, ChannelParams);
        }

        public virtual bool Load(ElectricChannelParams configuration)
        {
            // Public entry point that always saves the parameters and then reloads the channel.
            return Load(configuration, true, true);
        }

        internal virtual bool Load(ElectricChannelParams chParams, bool isWhetherConfigurationToSave, bool isChannelCodeToAutoTransform)
        {
            // The parameters are replaced, and listeners told, only when a non-null, different
            // instance is passed. Passing the same object or null keeps the current parameters.
            if (ChannelParams != chParams && chParams != null)
            {
                ChannelParams = chParams;
                if (OnChannelParamsChanged != null)
                    OnChannelParamsChanged(this, ChannelParams);
            }
            if (isWhetherConfigurationToSave)
            {
                // Saves whatever ChannelParams holds after the step above. When chParams was null
                // or unchanged, that is the existing parameters.
                ChannelParams.Save();
            }
            if (isChannelCodeToAutoTransform)
                return Load();
            else
                return true;
        }

        public override bool SetProcessValues(params double[] processValues)
        {
            // For electric units the first value is also kept as the raw reading before the base
            // class processes it, so at least one value is expected here.
            if (Unit is ElectricUnit)
            {
                PVRaw = processValues[0];
            }
            return base.SetProcessValues(processValues);
        }

        #endregion

        #region Extends members

        #region Property members

        #region Protected properties

        /// <summary>
        /// NaN until SetProcessValues stores a reading, so consumers can tell that no raw value has
        /// arrived yet.
        /// </summary>
        private double pvRaw = double.NaN;
        private Unit pvRawUnit = null;
        private ElectricalChannelItem item = ElectricalChannelItem.None;
        private Image _smallImage = null;

        #endregion

        #region Public properties

        public double PVRaw
        {
            get { return pvRaw; }
            protected set { pvRaw = value; }
        }
        public Unit PVRawUnit
        {
            get { return pvRawUnit; }
            protected set { pvRawUnit = value; }
        }
        public virtual ElectricalChannelItem Item
        {
            get { return item; }
            private set { item = value; }
        }
        public bool IsNeedSupply24VEnabled
        {
            get { return this.Item == ElectricalChannelItem.HART; }
        }
        public bool PVStabledEnabled
        {
            // Scaled channels always allow stability detection. Unscaled ones allow it only for
            // temperature-convertible sensor channels or HART channels whose unit is a temperature
            // unit.
            get { return isScale ? true : ((this is TemperatureSensorChannel) && (this as TemperatureSensorChannel).IsTemperatureConvertible) || (this is ElectricalHartChannel && Unit is TemperatureUnit); }
        }

        public void SetPVStabled(bool isStabled)
        {
            PVStabled = isStabled;
        }

        public ElectricityStabilityOptions StabilityOptions
        {
            get {
                // Three tiers: temperature-style stability settings when stability is enabled,
                // electrical settings for any non-switch item, and empty options for switch
                // channels.
                if (PVStabledEnabled)
                {
                    return ElectricitySettings.ChannelStabilityOptions;
                }
                else if (Item != ElectricalChannelItem.Switch)
                {
                    return ElectricitySettings.ChannelElecStabilityOptions;
                }
                return ElectricityStabilityOptions.EmtryOptions;
            }
        }

        public virtual ElectricalChannelCode ChannelCode
        {
            // Read through ChannelParams, so it changes whenever Load installs new parameters.
            get { return ChannelParams.ChannelCode; }
        }

        public virtual ElectricalChannelCode SecondChannelCode
        {
            // Single-code channels have no second code; subclasses override this when they use a
            // second one.
            get { return ElectricalChannelCode.None; }
        }

        public virtual Image SmallImage
        {
            get { return _smallImage; }
            set { _smallImage = value; }
        }

        public bool IsSwitchTesting
        {
            get { return item == ElectricalChannelItem.Switch; }
        }

        public bool IsCouldFunction
        {
            get { return Item != ElectricalChannelItem.None && Item != ElectricalChannelItem.Switch; }
        }

        #endregion

        public virtual bool SVVisible
        {
            get { return false; }
        }

        public virtual bool CJCVisible
        {
            get { return false; }
        }

        public virtual ElectricChannelParams ChannelParams
        {
            get { return configuration; }
            set { configuration = value; }
        }

        #region Enum property related

        /// <summary>
        /// Starts as Empty, but the constructor overwrites it with parameters parsed for the item
        /// and group.
        /// </summary>
        private ElectricChannelParams configuration = ElectricChannelParams.Empty;
        private ChannelGroup _inChannelGroup = ChannelGroup.CHA;

        public ChannelGroup InChannelGroup
        {
            get { return _inChannelGroup; }
            private set { _inChannelGroup = value; }
        }

        public bool IsInCHAGroup
        {
            get { return this.InChannelGroup == ChannelGroup.CHA; }
        }

        public bool IsInCHBGroup
        {
            get { return this.InChannelGroup == ChannelGroup.CHB; }
        }

        #endregion

        #region Attached channel related properties

        private ElectricalChannel _AttachedChannel = null;

        public ElectricalChannel AttachedChannel
        {
            get { return _AttachedChannel; }
            // Pairing goes both ways: the other channel is pointed back here if it has no partner
            // yet. For CHB_mA.AttachedChannel = CHA_mA, CHA_mA is set to CHB_mA, and the nested
            // setter stops because CHB_mA is already attached.
            private set
            {
                _AttachedChannel = value;
                if (value.AttachedChannel == null)
                    value.AttachedChannel = this;
            }
        }

        #endregion

        public delegate void OnChannelParamsChangedHandler(ElectricalChannel sender,ElectricChannelParams config);
        /// <summary>
        /// A public delegate field rather than an event, invoked by Load when the parameters object
        /// is replaced.
        /// </summary>
        public OnChannelParamsChangedHandler OnChannelParamsChanged = null;
        #endregion

        #region Constructor related

        internal ElectricalChannel(ElectricalChannelItem item, ChannelGroup isCHAGroup, string name, Int16 unitId, double lrv, double urv, double lowerLimit, double upperLimit, int digits, int minDigits, int maxDigits, int deciamls, string accuracy, Image img, Image smallImg)
            : base(new Guid(0x0, 0x1, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, (byte)item), name, ChannelType.Electricity, unitId, lrv, urv, lowerLimit, upperLimit, digits, minDigits, maxDigits, deciamls)
        {
            Item = item;
            InChannelGroup = isCHAGroup;
            // Parameters are parsed from the item and group so each channel starts with settings
            // for its own slot.
            configuration = ElectricChannelParams.Parse(item, isCHAGroup);
            Accuracy = accuracy;
            Image = img;
            SmallImage = smallImg;
            // For the direct electrical items, the raw, TV, SV and FV units are all copied from
            // the unit the base class set up from unitId.
            if (ElectricalChannelItem.mA == item || ElectricalChannelItem.mV == item || ElectricalChannelItem.V == item || ElectricalChannelItem.R400 == item || ElectricalChannelItem.R4k == item)
            {
                pvRawUnit = Unit;
                TVUnit = SVUnit = FVUnit = Unit;
                if (ElectricalChannelItem.R400 == item || ElectricalChannelItem.R4k == item)
                {
                    // Resistance items ignore the digit and decimal arguments: 7 digits, and 4
                    // decimals for 400Ω or 2 for 4kΩ. The R400 channels are built with decimals 3
                    // and end up with 4.
                    Digits = TVDigits = 7;
                    Decimals = TVDecimals = (this.item == ElectricalChannelItem.R400) ? 4 : 2;
                    // Parameters are parsed again and loaded at once, so resistance channels start
                    // with stored settings rather than defaults.
                    ChannelParams = ElectricChannelParams.Parse(item, isCHAGroup);
                    ChannelParams.Load();
                }
            }
            else if (item == ElectricalChannelItem.None)
            {
                // The None item gets no raw unit, but its TV, SV and FV units still match Unit.
                TVUnit = SVUnit = FVUnit = Unit;
            }
        }

        internal ElectricalChannel(ElectricalChannelItem item, ChannelGroup isCHAGroup, string name, Int16 unitId, double lrv, double urv, double lowerLimit, double upperLimit, int digits, int minDigits, int maxDigits, int deciamls)
            : this(item, isCHAGroup, name, unitId, lrv, urv, lowerLimit, upperLimit, digits, minDigits, maxDigits, deciamls, string.Empty, null, null)
        {
        }

        #endregion

        #region Event members

        public event OnSwitchStatusChangedEventHandler OnSwitchStatusChanged;

        internal void TriggerSwitchStatusChangedEvent(ref SwitchAction sw)
        {
            // The prompt sound plays before any handler runs, whether or not handlers are
            // attached.
            Sound.Prompt();
            if (OnSwitchStatusChanged != null)
                OnSwitchStatusChanged(this, ref sw);
        }

        #endregion

        #endregion

        #region BaseElectricalChannels

        /// <summary>
        /// Group CHA instances. Channels discovers these public static fields by reflection, so
        /// adding a field here adds a channel to that list.
        /// </summary>
        public static readonly ElectricalChannel CHA_mA;
        public static readonly ElectricalChannel CHA_mV;
        public static readonly ElectricalChannel CHA_R400;
        public static readonly ElectricalChannel CHA_R4k;
        public static readonly ElectricalChannel CHA_V;
        public static readonly ElectricalChannel CHA_Switch;
        public static readonly ElectricalChannel CHA_RTD;
        public static readonly ElectricalChannel CHA_TC;
        public static readonly ElectricalChannel CHA_None;
        public static readonly ElectricalHartChannel CHA_HART;

        /// <summary>
        /// Group CHB mirrors CHA item for item, and most of these are paired with their CHA
        /// counterpart at the end of the static constructor.
        /// </summary>
        public static readonly ElectricalChannel CHB_mA;
        public static readonly ElectricalChannel CHB_mV;
        public static readonly ElectricalChannel CHB_R400;
        public static readonly ElectricalChannel CHB_R4k;
        public static readonly ElectricalChannel CHB_V;
        public static readonly ElectricalChannel CHB_Switch;
        public static readonly ElectricalChannel CHB_RTD;
        public static readonly ElectricalChannel CHB_TC;
        public static readonly ElectricalChannel CHB_None;
        public static readonly ElectricalChannel CHB_HART;

        /// <summary>
        /// Reference group holding only an empty slot and an RTD slot.
        /// </summary>
        public static readonly ElectricalChannel CHRef_None;
        public static readonly ElectricalChannel CHRef_RTD;

        private static ElectricalChannel[] innerChannels;
        public static ElectricalCommands Commands;
        
        public static ElectricalChannel[] Channels
        {
            get
            {
                // Built on first read and cached. Reflection collects every public static field
                // whose value is an ElectricalChannel, including the subclass instances. The field
                // order comes from GetFields, and .NET does not guarantee it.
                if (innerChannels == null)
                {
                    List<ElectricalChannel> tempChannels = new List<ElectricalChannel>(8);
                    BindingFlags flag = BindingFlags.Public | BindingFlags.Static | BindingFlags.GetField;
                    FieldInfo[] fields = typeof(ElectricalChannel).GetFields(flag);
                    FieldInfo field;
                    object channelObj;
                    for (int i = 0; i < fields.Length; i++)
                    {
                        field = fields[i];
                        // Static fields are read with a null target. Fields that are still null,
                        // or of another type such as Commands, fail the type test and are left
                        // out.
                        channelObj = field.GetValue(null);
                        if (channelObj is ElectricalChannel)
                        {
                            tempChannels.Add((ElectricalChannel)channelObj);
                        }
                    }
                    innerChannels = tempChannels.ToArray();
                }
                return innerChannels;
            }
        }

        public static ElectricalChannel[] GetChannels(ChannelGroup chGroup)
        {
            List<ElectricalChannel> groups = new List<ElectricalChannel>();
            foreach (ElectricalChannel ch in Channels)
            {
                // Filters the cached array by group. For example, passing ChannelGroup.CHRef
                // yields CHRef_None and CHRef_RTD.
                if (ch.InChannelGroup == chGroup)
                {
                    groups.Add(ch);
                }
            }
            return groups.ToArray();
        }

        public static ElectricalChannel GetChannel(ElectricalChannelItem item, ChannelGroup isCHAGroup)
        {
            ElectricalChannel ch;
            for (int i = 0; i < Channels.Length; i++)
            {
                ch = Channels[i];
                // Returns the first match in reflection order. In CHB, both CHB_None and CHB_HART
                // carry the None item, so the one returned depends on field order.
                if (ch != null && ch.item == item && ch.InChannelGroup == isCHAGroup)
                {
                    return ch;
                }
            }
            return null;
        }

        static ElectricalChannel()
        {
            // The command set starts unset here.
            Commands = null;

            // Arguments run: item, group, display name, unit id, range low and high, limit low and
            // high, digits, min digits, max digits, decimals, accuracy text, then the large and
            // small image.
            CHA_mA = new ElectricalChannel(ElectricalChannelItem.mA, ChannelGroup.CHA, "(-30 ~ 30)mA", 1211, -30, 30, -31, 31, 6, 6, 6, 3, " ", IMG.Ch_mAIn, IMG.Ch_mAIn_Small);
            CHA_mV = new ElectricalChannel(ElectricalChannelItem.mV, ChannelGroup.CHA, "(-75 ~ 75)mV", 1243, -75, 75, -80, 80, 6, 6, 6, 3, " ", IMG.Ch_mVIn, IMG.Ch_mVIn_Small);
            CHA_R400 = new ElectricalChannel(ElectricalChannelItem.R400, ChannelGroup.CHA, "400Ω", 1281, 0, 400, -1, 410, 6, 6, 6, 3, " ", IMG.Ch_OhmIn, IMG.Ch_OhmIn_Small);
            CHA_R4k = new ElectricalChannel(ElectricalChannelItem.R4k, ChannelGroup.CHA, "4kΩ", 1281, 0, 4000, -1, 4100, 6, 6, 6, 2, " ", IMG.Ch_OhmIn, IMG.Ch_OhmIn_Small);
            // Voltage, switch, RTD and TC slots use subclass constructors that supply their own
            // item. RTD and TC take the full float range as both range and limits.
            CHA_V = new VoltageChannel(ChannelGroup.CHA, "(-30 ~ 30)V", 6, 6, 6, 3, " ");
            CHA_Switch = new SwitchChannel(ChannelGroup.CHA, ST.GetString("ATC_SwitchChannel_DryContanct"), 2000, 0, 1, 0, 1, 4, 4, 4, 1, string.Empty, IMG.Ch_Switch, IMG.Ch_Switch_Small);
            CHA_RTD = new RTDChannel(ChannelGroup.CHA, "RTD", float.MinValue, float.MaxValue, float.MinValue, float.MaxValue, 7, 6, 7, 4, string.Empty);
            CHA_TC = new TCChannel(ChannelGroup.CHA, "TC", float.MinValue, float.MaxValue, float.MinValue, float.MaxValue, 6, 6, 4, 2, string.Empty);
            // The empty slot has all-zero range, limits and digits, so its PVText dash string is
            // empty.
            CHA_None = new ElectricalChannel(ElectricalChannelItem.None, ChannelGroup.CHA, "", 32767, 0, 0, 0, 0, 0, 0, 0, 0, "", IMG.Ch_None, IMG.Ch_None_Small);
            CHA_HART = new ElectricalHartChannel(ElectricalChannelItem.HART, ChannelGroup.CHA, "HART", 1211, double.MinValue, double.MaxValue, -31, 31, 6, 6, 6, 3);

            CHB_mA = new ElectricalChannel(ElectricalChannelItem.mA, ChannelGroup.CHB, "(-30 ~ 30)mA", 1211, -30, 30, -31, 31, 6, 6, 6, 3, " ", IMG.Ch_mAIn, IMG.Ch_mAIn_Small);
            CHB_mV = new ElectricalChannel(ElectricalChannelItem.mV, ChannelGroup.CHB, "(-75 ~ 75)mV", 1243, -75, 75, -80, 80, 6, 6, 6, 3, " ", IMG.Ch_mVIn, IMG.Ch_mVIn_Small);
            CHB_R400 = new ElectricalChannel(ElectricalChannelItem.R400, ChannelGroup.CHB, "400Ω", 1281, 0, 400, -1, 410, 6, 6, 6, 3, " ", IMG.Ch_OhmIn, IMG.Ch_OhmIn_Small);
            CHB_R4k = new ElectricalChannel(ElectricalChannelItem.R4k, ChannelGroup.CHB, "4kΩ", 1281, 0, 4000, -1, 4100, 6, 6, 6, 2, " ", IMG.Ch_OhmIn, IMG.Ch_OhmIn_Small);
            CHB_V = new VoltageChannel(ChannelGroup.CHB, "(-30 ~ 30)V", 6, 6, 6, 3, " ");
            CHB_Switch = new SwitchChannel(ChannelGroup.CHB, ST.GetString("ATC_SwitchChannel_DryContanct"), 2000, 0, 1, 0, 1, 4, 4, 4, 1, string.Empty, IMG.Ch_Switch, IMG.Ch_Switch_Small);
            CHB_RTD = new RTDChannel(ChannelGroup.CHB, "RTD", float.MinValue, float.MaxValue, float.MinValue, float.MaxValue, 7, 6, 7, 4, string.Empty);
            CHB_TC = new TCChannel(ChannelGroup.CHB, "TC", float.MinValue, float.MaxValue, float.MinValue, float.MaxValue, 6, 6, 4, 2, string.Empty);
            CHB_None = new ElectricalChannel(ElectricalChannelItem.None, ChannelGroup.CHB, "", 32767, 0, 0, 0, 0, 0, 0, 0, 0, "", IMG.Ch_None, IMG.Ch_None_Small);
            // This slot is a plain ElectricalChannel with the None item, not an
            // ElectricalHartChannel like CHA_HART.
            CHB_HART = new ElectricalChannel(ElectricalChannelItem.None, ChannelGroup.CHB, "HART", 32767, double.MinValue, double.MaxValue, -31, 31, 6, 6, 6, 3, "", IMG.Ch_None, IMG.Ch_None_Small);

            CHRef_None = new ElectricalChannel(ElectricalChannelItem.None, ChannelGroup.CHRef, "", 32767, 0, 0, 0, 0, 0, 0, 0, 0, "", IMG.Ch_None, IMG.Ch_None_Small);
            CHRef_RTD = new RTDChannel(ChannelGroup.CHRef, "RTD", float.MinValue, float.MaxValue, float.MinValue, float.MaxValue, 7, 6, 7, 4, string.Empty);

            // Discards any channel list cached while the fields above were still being assigned,
            // so the next Channels read sees every instance.
            innerChannels = null;

            // Pairs each CHB channel with its CHA counterpart, and the setter links them both
            // ways. The R400 and R4k channels and both CHRef channels stay unpaired.
            CHB_mA.AttachedChannel = CHA_mA;
            CHB_mV.AttachedChannel = CHA_mV;
            CHB_RTD.AttachedChannel = CHA_RTD;
            CHB_TC.AttachedChannel = CHA_TC;
            CHB_V.AttachedChannel = CHA_V;
            CHB_Switch.AttachedChannel = CHA_Switch;
            CHB_None.AttachedChannel = CHA_None;
            // Here the pairing runs the other way: the CHA HART channel is attached to the CHB
            // HART slot.
            CHA_HART.AttachedChannel = CHB_HART;
            
        }
        #endregion
    }
}
