/*
 * Holds the settings of one electrical measurement channel, its group (CHA or CHB) and its wire
 * count, and turns them into a channel code. Parse picks a subclass by measurement item and
 * records that item, which the base ChannelCode and ToString then read. Save and Load write or
 * read the object through iProfile to one of two per-group profile files, and skip this at design
 * time. Equals looks at group and wire. The == operator also demands the same runtime type, and
 * IsNullOrEmpty relies on this to match the shared Empty instance.
 */
using System.Xml.Serialization;
using SelreFen.IO.Profile;
using SelreFen.OS;
using ALVENEX.Core;
using ALVENEX.Module.Electric.Enums;

namespace ALVENEX.Module.Electric.Parameters
{
    [iProfileContract]
    public class ElectricChannelParams
    {
        /// <summary>
        /// Profile file paths under the profiles config folder; Save and Load choose between them
        /// by group.
        /// </summary>
        static public readonly string CHAProfileName = string.Format(@"{0}\Electricity_A.config", FilePath.Profiles_Config);
        static public readonly string CHBProfileName = string.Format(@"{0}\Electricity_B.config", FilePath.Profiles_Config);

        /// <summary>
        /// Assigned by Parse and kept by Clone and Copy. While it stays None, the base ChannelCode
        /// returns None and ToString returns an empty string.
        /// </summary>
        ElectricalChannelItem Item = ElectricalChannelItem.None;

        /// <summary>
        /// Marked as a profile key, so the wire count is what iProfile persists for this object.
        /// </summary>
        [iProfileKey()]
        public Wires Wire
        {
            get { return wire; }
            set { wire = value; }
        }

        //通道的电气代码
        public virtual ElectricalChannelCode ChannelCode
        {
            get
            {
                // Only the R400 and R4k items map to a code here, each split by wire count and
                // group; for example Item R4k, Wire Three and group CHB gives R4k_3W_2. Any other
                // item, or a wire value other than Two, Three or Four, reaches the final None.
                switch (Item)
                {
                    case ElectricalChannelItem.R400:
                        switch (Wire)
                        {
                            case Wires.Two://CHA_R4000_2W 6  CHB_R4000_2W 7
                                return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.R400_2W_1 : ElectricalChannelCode.R400_2W_2;
                            case Wires.Three://CHA_R4000_3W 8	CHB_R4000_3W 9
                                return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.R400_3W_1 : ElectricalChannelCode.R400_3W_2;
                            case Wires.Four://CHA_R4000_4W 10	CHB_R4000_4W 11
                                return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.R400_4W_1 : ElectricalChannelCode.R400_4W_2;
                        }
                        break;

                    case ElectricalChannelItem.R4k:
                        switch (Wire)
                        {
                            case Wires.Two: //CHA_R4K_2W 12	CHB_R4K_2W 13
                                return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.R4k_2W_1 : ElectricalChannelCode.R4k_2W_2;
                            case Wires.Three://CHA_R4K_3W 14	CHB_R4K_3W 15
                                return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.R4k_3W_1 : ElectricalChannelCode.R4k_3W_2;
                            case Wires.Four://CHA_R4K_4W 16	CHB_R4K_4W 17
                                return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.R4k_4W_1 : ElectricalChannelCode.R4k_4W_2;
                        }
                        break;
                }
                return ElectricalChannelCode.None;
            }
        }

        /// <summary>
        /// Base channels report no second code; subclasses may override this.
        /// </summary>
        public virtual ElectricalChannelCode SecondChannelCode
        {
            get { return ElectricalChannelCode.None; }
        }

        /// <summary>
        /// Settable only within the assembly, so outside code fixes the group through a
        /// constructor, Parse or Copy.
        /// </summary>
        public ChannelGroup IsCHAGroup
        {
            get { return _isCHAGroup; }
            internal set { _isCHAGroup = value; }
        }

        ChannelGroup _isCHAGroup = ChannelGroup.CHA;

        Wires wire = Wires.Two;

        /// <summary>
        /// Leaves group CHA and wire Two from the field initialisers; used to build Empty.
        /// </summary>
        protected ElectricChannelParams()
        {
        }

        public ElectricChannelParams(ChannelGroup isChaGroup)
        {
            this.IsCHAGroup = isChaGroup;
        }

        public ElectricChannelParams(ChannelGroup isChaGroup, Wires wire)
            : this(isChaGroup)
        {
            this.Wire = wire;
        }

        public virtual bool Save()
        {
            // The CHA file is chosen when the group is CHA or when
            // ElectricitySettings.ElectricChannelsAttached is set, so attached channels share one
            // file; only a CHB group with that setting off uses the CHB file. The result is true
            // whether or not anything was written.
            if (!Utility.IsDesignTime)
                iProfile.Save
                    (IsCHAGroup == ChannelGroup.CHA | ElectricitySettings.ElectricChannelsAttached ? CHAProfileName : CHBProfileName, this);
            return true;
        }

        public virtual bool Load()
        {
            // Reads from the same file Save would pick and fills this instance in place.
            if (!Utility.IsDesignTime)
                iProfile.Load
                    (IsCHAGroup == ChannelGroup.CHA | ElectricitySettings.ElectricChannelsAttached ? CHAProfileName : CHBProfileName, this);
            return true;
        }

        public virtual ElectricChannelParams Clone()
        {
            // Keeps group, wire and Item, but builds only the base type, so subclasses override
            // this to keep their own type.
            ElectricChannelParams clone = new ElectricChannelParams(IsCHAGroup, Wire);
            clone.Item = Item;
            return clone;
        }

        public virtual ElectricChannelParams Copy(ChannelGroup isCHAGroup)
        {
            // Same as Clone but with the group replaced, for example to move a CHA setup to CHB.
            ElectricChannelParams copy = new ElectricChannelParams(isCHAGroup,Wire);
            copy.Item = Item;
            return copy;
        }

        /// <summary>
        /// Built with the defaults CHA and Two. IsNullOrEmpty compares with == rather than by
        /// reference, so any plain ElectricChannelParams with group CHA and wire Two also counts as
        /// empty, while a subclass instance never does because the types differ.
        /// </summary>
        static public ElectricChannelParams Empty = new ElectricChannelParams();
        static public bool IsNullOrEmpty(ElectricChannelParams config)
        {
            if (config == null || config == Empty)
                return true;
            return false;
        }

        public override string ToString()
        {
            // Gives the numeric value of Wire followed by W once an item has been assigned.
            return Item == ElectricalChannelItem.None ? string.Empty : string.Format("{0}W", (int)Wire);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            ElectricChannelParams config = obj as ElectricChannelParams;
            // Item is not compared, so two channels with different items but the same group and
            // wire are equal here.
            if (config != null && IsCHAGroup == config.IsCHAGroup && Wire == config.Wire)
                return true;
            return false;
        }

        public static bool operator ==(ElectricChannelParams config1, ElectricChannelParams config2)
        {
            // When either side is null, the result is true only if both are null.
            if (object.Equals(config1, null) || object.Equals(config2, null))
                return object.Equals(config1, config2);
            // Different runtime types are never ==, even when Equals is true, such as an mVParams
            // and a plain instance with the same group and wire.
            if (config1.GetType() == config2.GetType())
                return config1.Equals(config2);
            return false;
        }

        public static bool operator !=(ElectricChannelParams config1, ElectricChannelParams config2)
        {
            if (object.Equals(config1, null) || object.Equals(config2, null))
                return !object.Equals(config1, config2);
            if (config1.GetType() == config2.GetType())
                return !config1.Equals(config2);
            return true;
        }

        public static ElectricChannelParams Parse(ElectricalChannelItem item, ChannelGroup isCHAGroup)
        {
            return Parse(item, isCHAGroup, Wires.Two);
        }

        public static ElectricChannelParams Parse(ElectricalChannelItem item, ChannelGroup isCHAGroup, Wires wire)
        {
            // The plain type stays for items without a case, such as R400 and R4k, whose codes the
            // base ChannelCode computes.
            ElectricChannelParams config = new ElectricChannelParams(isCHAGroup,wire);
            switch (item)
            {
                case ElectricalChannelItem.HART: config = new HartParams(isCHAGroup,wire); break;
                case ElectricalChannelItem.mA: config = new mAParams(isCHAGroup,wire); break;
                case ElectricalChannelItem.mV: config = new mVParams(isCHAGroup, wire); break;
                case ElectricalChannelItem.RTD: config = new RTDParams(isCHAGroup, wire); break;
                case ElectricalChannelItem.Switch: config = new SwitchParams(isCHAGroup,wire); break;
                // The TC and V constructors take no wire, so the wire argument does not reach
                // them.
                case ElectricalChannelItem.TC: config = new TCParams(isCHAGroup); break;
                case ElectricalChannelItem.V: config = new VoltageParams(isCHAGroup); break;
            }
            // Set after the switch so every branch, subclasses included, records the item.
            config.Item = item;
            return config;
        }
    }
}
