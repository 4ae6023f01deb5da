// Stands in for the message types of the M2Mqtt library (uPLibrary.Networking.M2Mqtt.Messages): the QoS levels
// and the arguments of a PUBLISH received from the broker.
using System;

namespace uPLibrary.Networking.M2Mqtt.Messages
{
    public abstract class MqttMsgBase
    {
        public const byte QOS_LEVEL_AT_MOST_ONCE = 0x00;
        public const byte QOS_LEVEL_AT_LEAST_ONCE = 0x01;
        public const byte QOS_LEVEL_EXACTLY_ONCE = 0x02;
    }

    public class MqttMsgPublishEventArgs : EventArgs
    {
        public MqttMsgPublishEventArgs(string topic, byte[] message, bool dupFlag, byte qosLevel, bool retain)
        {
            this.Topic = topic;
            this.Message = message;
            this.DupFlag = dupFlag;
            this.QosLevel = qosLevel;
            this.Retain = retain;
        }

        public string Topic { get; private set; }

        public byte[] Message { get; private set; }

        public bool DupFlag { get; private set; }

        public byte QosLevel { get; private set; }

        public bool Retain { get; private set; }
    }
}
