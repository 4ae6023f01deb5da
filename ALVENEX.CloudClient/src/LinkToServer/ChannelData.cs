namespace ALVENEX.CloudClient.LinkToServer
{
    using ProtoBuf;

    /// <summary>
    /// The reading of one electrical channel in <see cref="LiveData"/>.
    /// </summary>
    [ProtoContract]
    public class ChannelData
    {
        [ProtoMember(1)]
        public string Name { get; set; }

        [ProtoMember(2)]
        public ChannelType Type { get; set; }

        [ProtoMember(3)]
        public double Value { get; set; }

        [ProtoMember(4)]
        public string Unit { get; set; }

        [ProtoMember(5)]
        public ValueStatus Status { get; set; }
    }
}
