/*
 * Millivolt channel settings whose channel code depends on the group and on the global
 * Electricity.Entity.Category: Normal gives mV_1 or mV_2, and any other category gives the
 * Meterage variants.
 */
using System.Xml.Serialization;
using ALVENEX.Core;
using ALVENEX.Module.Electric.Enums;
using SelreFen.IO.Profile;
using SelreFen.OS;

namespace ALVENEX.Module.Electric.Parameters
{
    [iProfileContract]
    public class mVParams : ElectricChannelParams
    {
        public override ElectricalChannelCode ChannelCode
        {
            get
            {
                // Read on each access, so the code follows category changes without rebuilding the
                // object.
                if (Electricity.Entity.Category == ElectricCategory.Normal)
                {
                    return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.mV_1 : ElectricalChannelCode.mV_2;
                }
                else
                {
                    return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.mV_1_Meterage : ElectricalChannelCode.mV_2_Meterage;
                }
            }
        }

        public mVParams(ChannelGroup ischaGroup,Wires wire)
            : base(ischaGroup,wire)
        {
        }

        /// <summary>
        /// Returns a new mVParams carrying group and wire only, so the result keeps this type under
        /// ==.
        /// </summary>
        public override ElectricChannelParams Clone()
        {
            return new mVParams(IsCHAGroup,Wire);
        }

        public override ElectricChannelParams Copy(ChannelGroup isCHAGroup)
        {
            return new mVParams(isCHAGroup,Wire);
        }

    }
}
