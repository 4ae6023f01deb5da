using ProtoBuf;

namespace SelreFen.MqttR.Client
{
    /// <summary>
    /// The tenant and organization the server has bound the device to.
    /// </summary>
    [ProtoContract]
    public class DeviceBindingInfo
    {
        [ProtoMember(1)]
        public string TenantName { get; set; }

        [ProtoMember(2)]
        public string OrgName { get; set; }
    }
}
