namespace SelreFen.MqttR.Client
{
    /// <summary>
    /// Where and how <see cref="MqttR"/> connects to the MQTT broker. An empty user name or password is not sent.
    /// </summary>
    public class MqttBorkerOptions
    {
        public LWT Will { get; set; }

        public string HostName { get; set; }

        public int Port { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Seconds between two keep-alive pings.
        /// </summary>
        public ushort KeepAlivePeriod { get; set; }

        public bool CleanSession { get; set; }
    }
}
