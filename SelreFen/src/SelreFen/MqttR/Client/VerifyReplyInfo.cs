using ProtoBuf;

namespace SelreFen.MqttR.Client
{
    /// <summary>
    /// The answer given on the device to a <see cref="BindVerifyInfo"/> request.
    /// </summary>
    [ProtoContract]
    public class VerifyReplyInfo
    {
        [ProtoMember(1)]
        public bool IsAllowed { get; set; }

        [ProtoMember(2)]
        public string UserId { get; set; }
    }
}
