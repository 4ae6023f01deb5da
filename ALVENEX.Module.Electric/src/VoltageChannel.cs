/*
 * Represents a voltage input channel whose range, limits, name and channel code follow its
 * VoltageParams type rather than the values given to the base constructor. Only VoltageParams are
 * accepted as configuration, and when none is held, the 30V preset for the channel's group stands
 * in. Load applies new parameters and raises OnChannelParamsChanged. It then saves them if asked,
 * and finally runs the parameterless Load if asked.
 */
using System;
using SelreFen.Application.Core;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Module.Electric.Enums;

namespace ALVENEX.Module.Electric
{
    public class VoltageChannel : ElectricalChannel
    {
        #region 配置参数
        /// <summary>
        /// 该通道的配置实例.
        /// </summary>
        public override ElectricChannelParams ChannelParams
        {
            get
            {
                return base.ChannelParams;
            }
            set
            {
                // Other types, including null, are dropped and the old parameters remain.
                if (value is VoltageParams)
                {
                    base.ChannelParams = value;
                }
            }
        }
        public VoltageParams VoltageParams
        {
            get
            {
                // The fallback keeps every range getter below from hitting a null, for instance at
                // design time when no parameters were created.
                return (ChannelParams is VoltageParams) ? ChannelParams as VoltageParams : (IsInCHAGroup ? VoltageParams.CHA_30VoltageParams : VoltageParams.CHB_30VoltageParams);
            }
        }
        public override ElectricalChannelCode ChannelCode
        {
            get
            {
                switch (VoltageParams.Type)
                {
                    case VoltageType.Voltage12:
                        return IsInCHAGroup ? ElectricalChannelCode.V12_1 : ElectricalChannelCode.V12_2;
                    case VoltageType.Voltage30:
                        return IsInCHAGroup ? ElectricalChannelCode.V30_1 : ElectricalChannelCode.V30_2;
                    default:
                        // Reached only for a type outside 12V and 30V, where this class returns
                        // the base code whereas VoltageParams returns None.
                        return base.ChannelCode;
                }
            }
        }
        #endregion
                
        #region 量程与电量限制
        public override double LRV//PVLRV
        {
            // The base values passed in the constructor are overridden on read; e.g. with the 12V
            // type LRV reads -12 rather than -30.
            get { return VoltageParams.LRV; }
            protected set { base.LRV = value; }
        }
        public override double URV//PVURV
        {
            get { return VoltageParams.URV; }
            protected set { base.URV = value; }
        }
        public override double LowerLimit//PVLowerLimit
        {
            get { return VoltageParams.LowerLimit; }
            protected set { base.LowerLimit = value; }
        }
        public override double UpperLimit//PVUpperLimit
        {
            get { return VoltageParams.UpperLimit; }
            protected set { base.UpperLimit = value; }
        }
        public override string Name
        {
            get { return VoltageParams.Name; }
        }
        #endregion

        #region 初始化
        /// <summary>
        /// 加载配置
        /// </summary>
        /// <returns></returns>
        internal override bool Load(ElectricChannelParams chParams, bool isWhetherConfigurationToSave, bool isChannelCodeToAutoTransform)
        {
            // Null passes this check but the ChannelParams setter then ignores it, so the event
            // fires and any save runs with the previous parameters.
            if (chParams != null && !(chParams is VoltageParams))
            {
                throw new ArgumentException("argument 1 must be VoltageParams type");
            }

            ChannelParams = chParams;
            // Raised before the save, so handlers are notified even if the save or the later load
            // fails.
            if (OnChannelParamsChanged != null) OnChannelParamsChanged(this, ChannelParams);

            if (isWhetherConfigurationToSave)
            {
                ChannelParams.Save();
            }

            // When requested, the result of the parameterless Load becomes this method's result.
            if (isChannelCodeToAutoTransform) return Load();
            return true;
        }
        public bool Load(VoltageParams Vparams, bool isWhetherConfigurationToSave)
        {
            // Always asks for the parameterless Load to run afterwards.
            return Load(Vparams, isWhetherConfigurationToSave, true);
        }
        #endregion

        #region 构造方法
        public VoltageChannel(Enums.ChannelGroup isCHAGroup, string name, int digits, int minDigits, int maxDigits, int deciamls, string accuracy)
            : base(ElectricalChannelItem.V, isCHAGroup
                , name, (short) ElectricUnit.V.Id
                , -30.0, 30.0, -31.0, 31.0
                , digits, minDigits, maxDigits, deciamls, accuracy
                , ALVENEX.Resources.ImagesManager.Ch_VIn
                , ALVENEX.Resources.ImagesManager.Ch_VIn_Small)
        {
            // Test, set and raw process values are in volts, while FV is left without a unit
            // below.
            TVUnit = SVUnit = ElectricUnit.V;
            PVRawUnit = ElectricUnit.V;

            if (!SelreFen.OS.Utility.IsDesignTime)
            {
                // Starts at the 30V range, matching the -30 to 30 values given to the base
                // constructor, then loads the saved settings.
                ChannelParams = new VoltageParams(isCHAGroup, VoltageType.Voltage30);
                VoltageParams.Load();
            }
            FVUnit = SelreFen.Application.Core.Unit.Empty;//FV
        }
        #endregion
    }   
}
