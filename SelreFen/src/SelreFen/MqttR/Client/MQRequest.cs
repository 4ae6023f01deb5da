using ProtoBuf;

namespace SelreFen.MqttR.Client
{
    /// <summary>
    /// A request: from the device (register, online, status, unbind) or from the server (an SCPI command in
    /// Content, a bind request in BindVerifyInfo). The answer carries the same RequestId.
    /// </summary>
    [ProtoContract]
    public class MQRequest
    {
        [ProtoMember(1)]
        public string RequestId { get; set; }

        [ProtoMember(2)]
        public string Content { get; set; }

        [ProtoMember(3)]
        public BindVerifyInfo BindVerifyInfo { get; set; }
    }
}
