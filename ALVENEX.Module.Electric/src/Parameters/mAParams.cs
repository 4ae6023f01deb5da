/*
 * Describes a milliamp electrical channel whose code follows its group, and which can be rebuilt
 * for the same or another group.
 */
using SelreFen.IO.Profile;
using ALVENEX.Module.Electric.Enums;

namespace ALVENEX.Module.Electric.Parameters
{
    [iProfileContract]
    public class mAParams : ElectricChannelParams
    {
        public mAParams(ChannelGroup ischaGroup, Wires wire)
            : base(ischaGroup, wire)
        {

        }

        public override ElectricalChannelCode ChannelCode
        {
            // CHA gives mA_1; any other group gives mA_2.
            get { return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.mA_1 : ElectricalChannelCode.mA_2; }
        }

        public override ElectricChannelParams Clone()
        {
            return new mAParams(this.IsCHAGroup, this.Wire);
        }

        public override ElectricChannelParams Copy(ChannelGroup isCHAGroup)
        {
            // Keeps the wire and swaps only the group, so copying a CHA channel to another group
            // changes its code from mA_1 to mA_2.
            return new mAParams(isCHAGroup, this.Wire);
        }

        public override string ToString()
        {
            // Fixed text, the same for every group and wire.
            return "(-30 ~ 30)mA";
        }
    }
}
