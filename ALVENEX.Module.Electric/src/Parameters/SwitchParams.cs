/*
 * Describes one switch-type electric measurement channel, stored in a profile with the switch
 * category as its only key. The channel code comes from the category paired with the channel
 * group, and the display name comes from localized resources. Clone and Copy both build new
 * objects through the three-argument constructor, so the category and wire always carry over.
 * Equals compares the channel code and the category before deferring to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelreFen.IO.Profile;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Resources;
using SelreFen.SensorLib;
using ALVENEX.Core;


namespace ALVENEX.Module.Electric.Parameters
{
    /// <summary>
    /// Profile-stored switch settings. SwitchType is the only profile key here.
    /// </summary>
    [iProfileContract]
    public class SwitchParams : ElectricChannelParams
    {

        #region 对外属性

        /// <summary>
        /// Each category maps to a pair of codes chosen by group. For example, NPN in CHA gives
        /// Switch_NPN_1, and NPN in any other group gives Switch_NPN_2.
        /// </summary>
        public override ElectricalChannelCode ChannelCode
        {
            get
            {
                // The default branch covers the plain switch and any category not listed. Its
                // place at the top does not affect matching.
                switch (SwitchType)
                {
                    default:
                        // IsCHAGroup holds a ChannelGroup value, not a bool, and only CHA selects
                        // the _1 code.
                        return IsCHAGroup == ALVENEX.Module.Electric.Enums.ChannelGroup.CHA ? ElectricalChannelCode.Switch_1 : ElectricalChannelCode.Switch_2;

                    case ALVENEX.Module.Electric.Enums.SwitchCategory.Switch_NPN:
                        return IsCHAGroup == ALVENEX.Module.Electric.Enums.ChannelGroup.CHA ? ElectricalChannelCode.Switch_NPN_1 : ElectricalChannelCode.Switch_NPN_2;

                    case ALVENEX.Module.Electric.Enums.SwitchCategory.Switch_PNP:
                        return IsCHAGroup == ALVENEX.Module.Electric.Enums.ChannelGroup.CHA ? ElectricalChannelCode.Switch_PNP_1 : ElectricalChannelCode.Switch_PNP_2;

                    case ALVENEX.Module.Electric.Enums.SwitchCategory.Switch_V:
                        return IsCHAGroup == ALVENEX.Module.Electric.Enums.ChannelGroup.CHA ? ElectricalChannelCode.Switch_V_1 : ElectricalChannelCode.Switch_V_2;

                }
            }
        }


        /// <summary>
        /// This is the value the profile keeps for the channel; the group and wire come from the
        /// constructor arguments instead.
        /// </summary>
        [iProfileKey]
        public ALVENEX.Module.Electric.Enums.SwitchCategory SwitchType
        {
            // The setter accepts any value; an unlisted category falls to the default branch of
            // ChannelCode and produces an empty name.
            get { return _switchType; }
            set { _switchType = value; }
        }

        public string SwitchTypeName
        {
            // The name is looked up on every read instead of being cached.
            get { return GetSwitchTypeName(SwitchType); }
        }


        #endregion

        #region 私有属性

        /// <summary>
        /// The default is the plain Switch category.
        /// </summary>
        private ALVENEX.Module.Electric.Enums.SwitchCategory _switchType = ALVENEX.Module.Electric.Enums.SwitchCategory.Switch;
        #endregion

        #region 构造方法


        /// <summary>
        /// Leaves SwitchType at its Switch default.
        /// </summary>
        public SwitchParams(ALVENEX.Module.Electric.Enums.ChannelGroup ischaGroup, Wires wire)
            : base(ischaGroup, wire)
        {
        }
       
        /// <summary>
        /// Runs the base and two-argument constructors first, then overwrites the default category.
        /// </summary>
        public SwitchParams(ALVENEX.Module.Electric.Enums.ChannelGroup isCHAGroup, Wires wire, ALVENEX.Module.Electric.Enums.SwitchCategory type)
            : this(isCHAGroup, wire)
        {
            SwitchType = type;
        }
        #endregion

        #region 重载
        public override ElectricChannelParams Clone()
        {
            // The wire count is carried over. Copy also changes the group.
            return new SwitchParams(IsCHAGroup, Wire, this.SwitchType);
        }

        public override ElectricChannelParams Copy(ALVENEX.Module.Electric.Enums.ChannelGroup isCHAGroup)
        {
            // The copy takes the new group, so its ChannelCode may differ from this object's; for
            // example, an NPN channel moved out of CHA becomes Switch_NPN_2.
            return new SwitchParams(isCHAGroup, Wire, this.SwitchType);
        }
        #endregion

        #region 名称
        /// <summary>
        /// 转换开关通道的字符描述
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns the same text as SwitchTypeName.
            return GetSwitchTypeName(SwitchType);
        }
        #endregion

        #region ast

        public override bool Equals(object obj)
        {
            // A null or a different type makes the cast yield null, so the method returns false.
            SwitchParams channelparams = obj as SwitchParams;
            // ChannelCode depends on both group and type, so this also requires the same group.
            if (channelparams != null
                && channelparams.ChannelCode == ChannelCode 
                && channelparams.SwitchType == SwitchType) 
                return base.Equals(obj);
            return false;
        }       

        #endregion


        public static string GetSwitchTypeName(ALVENEX.Module.Electric.Enums.SwitchCategory type)
        {
            // An unlisted category yields an empty string. The text comes from localized
            // resources.
            string str = string.Empty;
            // Each listed category maps to exactly one resource key.
            switch (type)
            {
                case ALVENEX.Module.Electric.Enums.SwitchCategory.Switch:
                    str = ALVENEX.Resources.StringsManager.GetString("ATC_SwitchChannel_DryContanct");
                    break;

                case ALVENEX.Module.Electric.Enums.SwitchCategory.Switch_NPN:
                    str = ALVENEX.Resources.StringsManager.GetString("ATC_SwitchChannel_NPN");
                    break;

                case ALVENEX.Module.Electric.Enums.SwitchCategory.Switch_PNP:
                    str = ALVENEX.Resources.StringsManager.GetString("ATC_SwitchChannel_PNP");
                    break;

                case ALVENEX.Module.Electric.Enums.SwitchCategory.Switch_V:
                    str = ALVENEX.Resources.StringsManager.GetString("ATC_SwitchChannel_WetContanct");
                    break;

            }
            return str;
        }
        /// <summary>
        /// The order here matches the case order in GetSwitchTypeName.
        /// </summary>
        public static ALVENEX.Module.Electric.Enums.SwitchCategory[] GetSwitchTypes()
        {
            // Builds a new array on each call, ordered Switch, NPN, PNP, V, so callers may change
            // it without affecting others.
            List<ALVENEX.Module.Electric.Enums.SwitchCategory> list = new List<ALVENEX.Module.Electric.Enums.SwitchCategory>();
            list.Add(ALVENEX.Module.Electric.Enums.SwitchCategory.Switch);
            list.Add(ALVENEX.Module.Electric.Enums.SwitchCategory.Switch_NPN);
            list.Add(ALVENEX.Module.Electric.Enums.SwitchCategory.Switch_PNP);
            list.Add(ALVENEX.Module.Electric.Enums.SwitchCategory.Switch_V);
            return list.ToArray();
        }
    }
}
