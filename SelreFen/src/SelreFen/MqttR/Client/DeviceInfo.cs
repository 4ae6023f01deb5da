using System;
using System.Reflection;
using ProtoBuf;
using SelreFen.OS.Net;

namespace SelreFen.MqttR.Client
{
    /// <summary>
    /// Information about the device for the cloud server: the running program's version, the system and
    /// the Ethernet adapter (CPSW3G1). InitialData reads them afresh.
    /// </summary>
    [ProtoContract]
    public class DeviceInfo
    {
        [ProtoMember(1)]
        public string AppVersion { get; set; }

        [ProtoMember(2)]
        public string OSVersion { get; set; }

        [ProtoMember(3)]
        public string DeviceName { get; set; }

        [ProtoMember(4)]
        public string MacAddress { get; set; }

        [ProtoMember(5)]
        public string IpAddress { get; set; }

        public void InitialData()
        {
            Assembly app = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            this.AppVersion = app.GetName().Version.ToString();
            this.OSVersion = Environment.OSVersion.ToString();
            this.DeviceName = Environment.MachineName;
            EthernetClass ethernet = new EthernetClass("CPSW3G1");
            this.MacAddress = ethernet.PhysicalAddress.ToString();
            this.IpAddress = ethernet.IpAddress;
        }
    }
}
