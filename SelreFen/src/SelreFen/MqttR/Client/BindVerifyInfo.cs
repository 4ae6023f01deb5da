using ProtoBuf;

namespace SelreFen.MqttR.Client
{
    /// <summary>
    /// A user's request, sent by the server after scanning the device's QR code, to bind the device to a tenant.
    /// </summary>
    [ProtoContract]
    public class BindVerifyInfo
    {
        [ProtoMember(1)]
        public string UserId { get; set; }

        [ProtoMember(2)]
        public string UserAccount { get; set; }

        [ProtoMember(3)]
        public string TenantName { get; set; }
    }
}
