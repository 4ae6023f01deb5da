/*
 * Reads and writes one adapter's TCP/IP settings from two sources. The stored values (DHCP flag,
 * address, mask and gateway) are registry values under HKLM. The live address, mask, gateway and
 * MAC come from whichever NetworkInterface FindInterface returns. Nothing is cached: every
 * property access reopens the key or looks the adapter up again. Setters only store values, so the
 * stored and live values can differ.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Microsoft.Win32;

namespace SelreFen.OS.Net
{
    /// <summary>
    /// A network adapter of this machine by its Windows CE name (CPSW3G1, BTPAN1); when this machine
    /// has no adapter of that name, its first working adapter stands for it. The static settings are
    /// kept where Windows CE keeps them (HKLM\Comm\name\Parms\TcpIp); the live address, mask and
    /// gateway come from the adapter.
    /// </summary>
    public class EthernetClass
    {
        /// <summary>
        /// Raised on any adapter's address change, not only on this instance's adapter.
        /// </summary>
        public static event OnIPAddressChangedEventHandler OnIPAddressChanged;

        static EthernetClass()
        {
            // If subscribing throws, the exception is swallowed so the type initializer does not
            // fail, which would make every use of EthernetClass throw. The event then never fires.
            try
            {
                NetworkChange.NetworkAddressChanged += delegate
                {
                    // Copied to a local so that a subscriber removed on another thread, between
                    // the check and the call, cannot cause a NullReferenceException.
                    OnIPAddressChangedEventHandler handler = OnIPAddressChanged;
                    if (handler != null) handler();
                };
            }
            catch (Exception)
            {
            }
        }

        private readonly string adapterName;

        public EthernetClass(string adapterName)
        {
            this.adapterName = adapterName;
        }

        internal static NetworkInterface FindInterface(string name)
        {
            NetworkInterface[] all = NetworkInterface.GetAllNetworkInterfaces();
            // An exact name match wins; otherwise the first adapter that is up and not loopback is
            // taken. For example, asking for BTPAN1 on a host whose only running card has another
            // name returns that card. The result is null when neither exists.
            return all.FirstOrDefault(n => n.Name == name)
                ?? all.FirstOrDefault(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
        }

        internal static string Address(NetworkInterface adapter, bool mask)
        {
            // Only the first IPv4 entry counts and IPv6 entries are skipped. An adapter without an
            // IPv4 address gives an empty string, not null.
            UnicastIPAddressInformation address = adapter.GetIPProperties().UnicastAddresses
                .FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
            if (address == null) return string.Empty;
            return mask ? address.IPv4Mask.ToString() : address.Address.ToString();
        }

        private NetworkInterface Adapter
        {
            get { return FindInterface(adapterName); }
        }

        private string ParmsKey
        {
            get { return string.Format(@"Comm\{0}\Parms\TcpIp", adapterName); }
        }

        private object GetParm(string name, object defaultValue)
        {
            // A missing key gives defaultValue, just as a missing value does.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ParmsKey))
            {
                return key == null ? defaultValue : key.GetValue(name, defaultValue);
            }
        }

        private bool SetParm(string name, object value, RegistryValueKind kind)
        {
            // CreateSubKey creates the key path when it is absent. The result is always true; a
            // failure surfaces as an exception, not as false.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ParmsKey))
            {
                key.SetValue(name, value, kind);
                return true;
            }
        }

        private string GetAddressParm(string name)
        {
            // Addresses are stored as one-element multi-strings (see SetIpAddress), so the first
            // element is returned. An empty array, a missing key or a missing value all give an
            // empty string.
            object value = GetParm(name, null);
            string[] values = value as string[];
            if (values != null) return values.Length > 0 ? values[0] : string.Empty;
            return value == null ? string.Empty : value.ToString();
        }

        public System.Net.NetworkInformation.PhysicalAddress PhysicalAddress
        {
            get
            {
                NetworkInterface adapter = Adapter;
                return adapter == null ? System.Net.NetworkInformation.PhysicalAddress.None : adapter.GetPhysicalAddress();
            }
        }

        public bool DhcpEnabled
        {
            // Defaults to 1, so an adapter with nothing stored counts as DHCP-enabled. Any
            // non-zero stored value means enabled.
            get { return Convert.ToInt32(GetParm("EnableDHCP", 1)) != 0; }
        }

        public bool SetDHCPEnabled(bool enabled)
        {
            return SetParm("EnableDHCP", enabled ? 1 : 0, RegistryValueKind.DWord);
        }

        public string IpAddress
        {
            get { return GetAddressParm("IpAddress"); }
        }

        public string SubnetMask
        {
            get { return GetAddressParm("SubnetMask"); }
        }

        public string Gateway
        {
            get { return GetAddressParm("DefaultGateway"); }
        }

        public bool SetIpAddress(string address)
        {
            return SetParm("IpAddress", new string[] { address }, RegistryValueKind.MultiString);
        }

        public bool SetSubnetMask(string mask)
        {
            return SetParm("SubnetMask", new string[] { mask }, RegistryValueKind.MultiString);
        }

        public bool SetDefaultGateway(string gateway)
        {
            return SetParm("DefaultGateway", new string[] { gateway }, RegistryValueKind.MultiString);
        }

        /// <summary>
        /// The live IPv4 address, whatever DhcpEnabled says, so it can differ from the stored
        /// IpAddress.
        /// </summary>
        public string DhcpIpAddress
        {
            get
            {
                NetworkInterface adapter = Adapter;
                return adapter == null ? string.Empty : Address(adapter, false);
            }
        }

        public string DhcpSubnetMask
        {
            get
            {
                NetworkInterface adapter = Adapter;
                return adapter == null ? string.Empty : Address(adapter, true);
            }
        }

        public string DhcpGateway
        {
            get
            {
                NetworkInterface adapter = Adapter;
                GatewayIPAddressInformation gateway = adapter == null ? null : adapter.GetIPProperties().GatewayAddresses
                    .FirstOrDefault(g => g.Address.AddressFamily == AddressFamily.InterNetwork);
                return gateway == null ? string.Empty : gateway.Address.ToString();
            }
        }

        /// <summary>
        /// Windows CE rebinds the adapter to the stored settings here; this host's adapter is not
        /// reconfigured by the program, so the settings stay stored for the next start.
        /// </summary>
        public bool Apply()
        {
            // True only when some adapter is found, either by name or by the fallback.
            return Adapter != null;
        }
    }
}
