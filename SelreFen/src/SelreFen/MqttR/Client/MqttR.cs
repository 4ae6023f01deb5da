using System;
using System.Collections.Generic;
using System.Threading;
using SelreFen.MqttR.Client.Serialization;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace SelreFen.MqttR.Client
{
    /// <summary>
    /// The device's MQTT link to the cloud server. Connect opens it with the broker options and subscribes to
    /// the device's "down" topics; TryInvoke publishes an <see cref="MQRequest"/> and waits for the
    /// <see cref="MQResult"/> with the same request id on a "_reply" topic. Every other message received is
    /// passed on through <see cref="MqttRReceviedEvent"/>.
    /// </summary>
    public class MqttR : IDisposable
    {
        public delegate void MqttRReceviedHandler(object sender, MqttMsgPublishEventArgs e);

        public delegate void MqttRConnectionClosedHandler(object sender, EventArgs e);

        private readonly MqttBorkerOptions options;
        private readonly string productKey;
        private readonly string deviceSn;
        private readonly ProtobufSerializer serializer = new ProtobufSerializer();

        /// <summary>
        /// Requests waiting for their answer, by request id; the value stays null until the answer comes.
        /// </summary>
        private readonly Dictionary<string, MQResult> pending = new Dictionary<string, MQResult>();
        private MqttClient client;
        private bool disconnecting;

        public event MqttRReceviedHandler MqttRReceviedEvent;

        public event MqttRConnectionClosedHandler MqttRConnectionClosedEvent;

        public MqttR(MqttBorkerOptions options, string productKey, string deviceSn)
        {
            this.options = options;
            this.productKey = productKey;
            this.deviceSn = deviceSn;
            this.TimeoutOnRequesting = 10000;
        }

        /// <summary>
        /// Milliseconds TryInvoke waits for the answer.
        /// </summary>
        public int TimeoutOnRequesting { get; set; }

        /// <summary>
        /// Connect again by itself after the connection is lost.
        /// </summary>
        public bool AutoReconnect { get; set; }

        public bool IsConnected
        {
            get
            {
                MqttClient c = this.client;
                return c != null && c.IsConnected;
            }
        }

        /// <summary>
        /// Connects to the broker; returns 0 when the broker accepted the connection, else its refusal code.
        /// Throws when the broker cannot be reached.
        /// </summary>
        public byte Connect()
        {
            MqttClient c = new MqttClient(this.options.HostName, this.options.Port, false, null, null, MqttSslProtocols.None);
            c.MqttMsgPublishReceived += this.Received;
            LWT will = this.options.Will ?? new LWT();
            byte code = c.Connect(string.Format("{0}.{1}", this.productKey, this.deviceSn),
                NullIfEmpty(this.options.Username), NullIfEmpty(this.options.Password),
                will.IsRetained, will.QosLevel, will.Flag, will.Topic, will.Message,
                this.options.CleanSession, this.options.KeepAlivePeriod);
            if (code == 0)
            {
                this.disconnecting = false;
                this.client = c;
                c.ConnectionClosed += this.Closed;
                c.Subscribe(new string[] { string.Format(DevTopics.Subscription, this.productKey, this.deviceSn) },
                    new byte[] { MqttMsgBase.QOS_LEVEL_AT_LEAST_ONCE });
            }
            return code;
        }

        public void Publish(string topic, byte[] message)
        {
            this.Publish(topic, message, MqttMsgBase.QOS_LEVEL_AT_LEAST_ONCE, false);
        }

        public void Publish(string topic, byte[] message, byte qosLevel, bool retain)
        {
            MqttClient c = this.client;
            if (c == null || !c.IsConnected)
                throw new InvalidOperationException("Not connected to the broker");
            c.Publish(topic, message, qosLevel, retain);
        }

        /// <summary>
        /// Sends content as an <see cref="MQRequest"/> on topic and waits TimeoutOnRequesting for its answer;
        /// false when not connected or when no answer came in time.
        /// </summary>
        public bool TryInvoke(string topic, string content, out MQResult result)
        {
            result = null;
            if (!this.IsConnected)
                return false;
            MQRequest request = new MQRequest() { RequestId = Guid.NewGuid().ToString("N"), Content = content };
            lock (this.pending)
            {
                this.pending[request.RequestId] = null;
            }
            try
            {
                this.Publish(topic, this.serializer.Serialize(request));
                DateTime end = DateTime.Now.AddMilliseconds(this.TimeoutOnRequesting);
                lock (this.pending)
                {
                    while (this.pending[request.RequestId] == null)
                    {
                        TimeSpan left = end - DateTime.Now;
                        if (left <= TimeSpan.Zero || !Monitor.Wait(this.pending, left))
                            break;
                    }
                    result = this.pending[request.RequestId];
                }
            }
            catch (Exception)
            {
                result = null;
            }
            finally
            {
                lock (this.pending)
                {
                    this.pending.Remove(request.RequestId);
                }
            }
            return result != null;
        }

        /// <summary>
        /// Publishes an answer to a request the server made; false when it could not be sent.
        /// </summary>
        public bool TryResponce(string topic, MQResult result)
        {
            try
            {
                this.Publish(topic, this.serializer.Serialize(result));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Disconnect()
        {
            MqttClient c = this.client;
            this.disconnecting = true;
            if (c != null && c.IsConnected)
                c.Disconnect();
        }

        public void Dispose()
        {
            this.AutoReconnect = false;
            this.Disconnect();
            this.client = null;
        }

        private static string NullIfEmpty(string text)
        {
            return string.IsNullOrEmpty(text) ? null : text;
        }

        private void Received(object sender, MqttMsgPublishEventArgs e)
        {
            if (e.Topic.EndsWith(DevTopics.ReplySuffix))
            {
                try
                {
                    MQResult result = this.serializer.Deserialize<MQResult>(e.Message);
                    lock (this.pending)
                    {
                        if (result.RequestId != null && this.pending.ContainsKey(result.RequestId))
                        {
                            this.pending[result.RequestId] = result;
                            Monitor.PulseAll(this.pending);
                            return;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            MqttRReceviedHandler handler = this.MqttRReceviedEvent;
            if (handler != null)
                handler(this, e);
        }

        private void Closed(object sender, EventArgs e)
        {
            if (sender != this.client)
                return;
            MqttRConnectionClosedHandler handler = this.MqttRConnectionClosedEvent;
            if (handler != null)
                handler(this, e);
            if (this.AutoReconnect && !this.disconnecting)
            {
                Thread reconnect = new Thread(this.Reconnect);
                reconnect.IsBackground = true;
                reconnect.Start();
            }
        }

        private void Reconnect()
        {
            while (this.AutoReconnect && !this.disconnecting && !this.IsConnected)
            {
                try
                {
                    if (this.Connect() == 0)
                        return;
                }
                catch (Exception)
                {
                }
                Thread.Sleep(this.TimeoutOnRequesting);
            }
        }
    }
}
