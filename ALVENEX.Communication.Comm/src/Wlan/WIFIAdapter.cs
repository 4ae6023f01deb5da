namespace ALVENEX.Wlan.WIFI.Lrd
{
    /// <summary>
    /// The Wi-Fi radio's network adapter (named LRDWLAN1 here): its address
    /// settings as EthernetClass keeps them, and its MAC as text.
    /// </summary>
    public class WIFIAdapter : SelreFen.OS.Net.EthernetClass
    {
        public const string Name = "LRDWLAN1";

        private static WIFIAdapter entity = null;

        public static WIFIAdapter Entity
        {
            get
            {
                if (entity == null)
                    entity = new WIFIAdapter();
                return entity;
            }
        }

        private WIFIAdapter()
            : base(Name)
        {
        }

        public string AdapterName
        {
            get { return Name; }
        }

        /// <summary>
        /// The MAC address as hex text, e.g. 00155D012345.
        /// </summary>
        public new string PhysicalAddress
        {
            get { return base.PhysicalAddress.ToString(); }
        }
    }
}
