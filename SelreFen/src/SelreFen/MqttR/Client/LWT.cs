namespace SelreFen.MqttR.Client
{
    /// <summary>
    /// The last will the broker publishes for the device when its connection drops without a DISCONNECT.
    /// </summary>
    public class LWT
    {
        public bool Flag { get; set; }

        public bool IsRetained { get; set; }

        public string Topic { get; set; }

        public string Message { get; set; }

        public byte QosLevel { get; set; }
    }
}
