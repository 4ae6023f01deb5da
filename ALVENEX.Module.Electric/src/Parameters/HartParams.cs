/*
 * Describes a HART electrical channel; its code follows the group it was built with, and Clone
 * rebuilds it from the same group and wire.
 */
using ALVENEX.Module.Electric.Enums;
using SelreFen.IO.Profile;

namespace ALVENEX.Module.Electric.Parameters
{
    [iProfileContract]
    public class HartParams : ElectricChannelParams
    {
        public HartParams(ChannelGroup ischaGroup, Wires wire)
                    : base(ischaGroup, wire)
        {

        }

        public override ElectricalChannelCode ChannelCode
        {
            // CHA maps to HART_1; every other group value maps to HART_2.
            get { return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.HART_1 : ElectricalChannelCode.HART_2; }
        }

        public override ElectricChannelParams Clone()
        {
            return new HartParams(this.IsCHAGroup, this.Wire);
        }
    }
}
