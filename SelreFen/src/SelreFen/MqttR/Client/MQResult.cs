using ProtoBuf;

namespace SelreFen.MqttR.Client
{
    /// <summary>
    /// The answer to an <see cref="MQRequest"/> with the same RequestId.
    /// </summary>
    [ProtoContract]
    public class MQResult
    {
        [ProtoMember(1)]
        public string RequestId { get; set; }

        [ProtoMember(2)]
        public MQResultCode Code { get; set; }

        [ProtoMember(3)]
        public DeviceBindingInfo DeviceBindingInfo { get; set; }

        [ProtoMember(4)]
        public VerifyReplyInfo verifyReplyInfo { get; set; }
    }
}
