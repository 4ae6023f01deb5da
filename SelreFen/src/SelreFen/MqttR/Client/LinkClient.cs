using System.Text;
using SelreFen.Comm.Core;

namespace SelreFen.MqttR.Client
{
    /// <summary>
    /// The cloud server as the sender of an SCPI command: the reply is published on <see cref="topic"/>,
    /// which the caller sets to the reply topic of the request being answered.
    /// </summary>
    public class LinkClient : IClient
    {
        private readonly MqttR mqttR;

        public string topic;

        public LinkClient(MqttR mqttR)
        {
            this.mqttR = mqttR;
        }

        public void Send(string message)
        {
            this.Send(Encoding.UTF8.GetBytes(message));
        }

        public void Send(byte[] bytes)
        {
            this.mqttR.Publish(this.topic, bytes);
        }
    }
}
