// Stands in for the M2Mqtt library's client (uPLibrary.Networking.M2Mqtt.MqttClient): MQTT 3.1.1 over plain TCP
// with the calls SelreFen.MqttR makes: connect (will, user, keep-alive), publish at QoS 0/1/2, subscribe, the
// PUBLISH messages the broker delivers, and the event raised once when the connection ends. TLS is not offered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace uPLibrary.Networking.M2Mqtt
{
    /// <summary>
    /// This stub's enum has only None, whereas M2Mqtt's also lists SSL and TLS versions.
    /// </summary>
    public enum MqttSslProtocols
    {
        None
    }

    public class MqttClient
    {
        public delegate void MqttMsgPublishEventHandler(object sender, MqttMsgPublishEventArgs e);

        public delegate void ConnectionClosedEventHandler(object sender, EventArgs e);

        private const byte CONNECT = 0x10;
        private const byte CONNACK = 0x20;
        private const byte PUBLISH = 0x30;
        private const byte PUBACK = 0x40;
        private const byte PUBREC = 0x50;
        private const byte PUBREL = 0x62;
        private const byte PUBCOMP = 0x70;
        private const byte SUBSCRIBE = 0x82;
        private const byte PINGREQ = 0xC0;
        private const byte DISCONNECT = 0xE0;
        private const int ConnectTimeout = 30000;

        private readonly string brokerHostName;
        private readonly int brokerPort;
        private readonly object sendLock = new object();
        private TcpClient tcp;
        private NetworkStream stream;
        private Timer keepAliveTimer;
        private bool pingOutstanding;
        private int closed;
        private ushort messageId;

        public event MqttMsgPublishEventHandler MqttMsgPublishReceived;

        public event ConnectionClosedEventHandler ConnectionClosed;

        public MqttClient(string brokerHostName, int brokerPort, bool secure, X509Certificate caCert, X509Certificate clientCert, MqttSslProtocols sslProtocol)
        {
            // Here secure = true throws NotSupportedException, whereas M2Mqtt connects over
            // SSL/TLS with the given certificates.
            if (secure)
                throw new NotSupportedException("TLS is not offered by this MQTT client");
            this.brokerHostName = brokerHostName;
            this.brokerPort = brokerPort;
        }

        public bool IsConnected { get; private set; }

        /// <summary>
        /// Opens the TCP connection and sends CONNECT; returns the broker's CONNACK return code (0 accepted).
        /// </summary>
        public byte Connect(string clientId, string username, string password, bool willRetain, byte willQosLevel, bool willFlag, string willTopic, string willMessage, bool cleanSession, ushort keepAlivePeriod)
        {
            // A failed TCP connect surfaces here as the raw SocketException, whereas M2Mqtt wraps
            // it in MqttConnectionException.
            this.tcp = new TcpClient(this.brokerHostName, this.brokerPort);
            this.tcp.NoDelay = true;
            this.stream = this.tcp.GetStream();

            MemoryStream body = new MemoryStream();
            WriteString(body, "MQTT");
            body.WriteByte(4);
            byte flags = (byte)(cleanSession ? 0x02 : 0x00);
            if (willFlag)
                flags |= (byte)(0x04 | ((willQosLevel & 0x03) << 3) | (willRetain ? 0x20 : 0x00));
            if (username != null)
                flags |= 0x80;
            if (password != null)
                flags |= 0x40;
            body.WriteByte(flags);
            body.WriteByte((byte)(keepAlivePeriod >> 8));
            body.WriteByte((byte)keepAlivePeriod);
            WriteString(body, clientId);
            if (willFlag)
            {
                WriteString(body, willTopic);
                WriteString(body, willMessage);
            }
            if (username != null)
                WriteString(body, username);
            if (password != null)
                WriteString(body, password);
            this.Send(CONNECT, body.ToArray());

            this.tcp.ReceiveTimeout = ConnectTimeout;
            byte[] ack;
            byte type;
            try
            {
                type = this.ReadPacket(out ack);
            }
            catch (Exception)
            {
                this.tcp.Close();
                throw;
            }
            this.tcp.ReceiveTimeout = 0;
            if (type != CONNACK || ack.Length < 2 || ack[1] != 0)
            {
                this.tcp.Close();
                return type == CONNACK && ack.Length >= 2 ? ack[1] : (byte)0xFF;
            }
            this.IsConnected = true;
            Thread reader = new Thread(this.ReceiveLoop);
            reader.IsBackground = true;
            reader.Start();
            if (keepAlivePeriod > 0)
                this.keepAliveTimer = new Timer(this.KeepAlive, null, keepAlivePeriod * 1000, keepAlivePeriod * 1000);
            return 0;
        }

        /// <summary>
        /// Sends a PUBLISH; returns its message id (0 at QoS 0). The broker's acknowledgements are answered as they come.
        /// </summary>
        public ushort Publish(string topic, byte[] message, byte qosLevel, bool retain)
        {
            MemoryStream body = new MemoryStream();
            WriteString(body, topic);
            ushort id = 0;
            if (qosLevel > MqttMsgBase.QOS_LEVEL_AT_MOST_ONCE)
            {
                id = this.NextMessageId();
                body.WriteByte((byte)(id >> 8));
                body.WriteByte((byte)id);
            }
            body.Write(message, 0, message.Length);
            this.Send((byte)(PUBLISH | ((qosLevel & 0x03) << 1) | (retain ? 0x01 : 0x00)), body.ToArray());
            return id;
        }

        public ushort Subscribe(string[] topics, byte[] qosLevels)
        {
            MemoryStream body = new MemoryStream();
            // The broker's SUBACK is read and dropped. M2Mqtt raises MqttMsgSubscribed for it, an
            // event this stub lacks.
            ushort id = this.NextMessageId();
            body.WriteByte((byte)(id >> 8));
            body.WriteByte((byte)id);
            for (int i = 0; i < topics.Length; i++)
            {
                WriteString(body, topics[i]);
                body.WriteByte(qosLevels[i]);
            }
            this.Send(SUBSCRIBE, body.ToArray());
            return id;
        }

        public void Disconnect()
        {
            try
            {
                this.Send(DISCONNECT, new byte[0]);
            }
            finally
            {
                this.Close();
            }
        }

        private ushort NextMessageId()
        {
            lock (this.sendLock)
            {
                this.messageId = (ushort)(this.messageId == ushort.MaxValue ? 1 : this.messageId + 1);
                return this.messageId;
            }
        }

        private static void WriteString(Stream s, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
            s.WriteByte((byte)(bytes.Length >> 8));
            s.WriteByte((byte)bytes.Length);
            s.Write(bytes, 0, bytes.Length);
        }

        private void Send(byte header, byte[] body)
        {
            List<byte> packet = new List<byte>(body.Length + 5);
            packet.Add(header);
            int length = body.Length;
            do
            {
                byte digit = (byte)(length % 128);
                length /= 128;
                packet.Add(length > 0 ? (byte)(digit | 0x80) : digit);
            }
            while (length > 0);
            packet.AddRange(body);
            lock (this.sendLock)
            {
                this.stream.Write(packet.ToArray(), 0, packet.Count);
            }
        }

        private byte ReadPacket(out byte[] body)
        {
            int header = this.stream.ReadByte();
            if (header < 0)
                throw new IOException("Connection closed by the broker");
            int length = 0;
            int multiplier = 1;
            int digit;
            do
            {
                digit = this.stream.ReadByte();
                if (digit < 0)
                    throw new IOException("Connection closed by the broker");
                length += (digit & 0x7F) * multiplier;
                multiplier *= 128;
            }
            while ((digit & 0x80) != 0);
            body = new byte[length];
            int read = 0;
            while (read < length)
            {
                int n = this.stream.Read(body, read, length - read);
                if (n <= 0)
                    throw new IOException("Connection closed by the broker");
                read += n;
            }
            return (byte)header;
        }

        private void ReceiveLoop()
        {
            try
            {
                while (this.IsConnected)
                {
                    byte[] body;
                    byte header = this.ReadPacket(out body);
                    this.pingOutstanding = false;
                    switch (header & 0xF0)
                    {
                        case PUBLISH:
                            this.OnPublish(header, body);
                            break;
                        case PUBREC:
                            this.Send(PUBREL, new byte[] { body[0], body[1] });
                            break;
                        case PUBREL & 0xF0:
                            this.Send(PUBCOMP, new byte[] { body[0], body[1] });
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }
            this.Close();
        }

        private void OnPublish(byte header, byte[] body)
        {
            byte qos = (byte)((header >> 1) & 0x03);
            int topicLength = (body[0] << 8) | body[1];
            string topic = Encoding.UTF8.GetString(body, 2, topicLength);
            int offset = 2 + topicLength;
            if (qos > MqttMsgBase.QOS_LEVEL_AT_MOST_ONCE)
            {
                byte[] id = new byte[] { body[offset], body[offset + 1] };
                offset += 2;
                this.Send(qos == MqttMsgBase.QOS_LEVEL_AT_LEAST_ONCE ? PUBACK : PUBREC, id);
            }
            byte[] message = new byte[body.Length - offset];
            Array.Copy(body, offset, message, 0, message.Length);
            MqttMsgPublishEventHandler handler = this.MqttMsgPublishReceived;
            if (handler != null)
                handler(this, new MqttMsgPublishEventArgs(topic, message, (header & 0x08) != 0, qos, (header & 0x01) != 0));
        }

        /// <summary>
        /// Sends PINGREQ every keep-alive period; a period that passes with nothing received from the broker ends the connection.
        /// </summary>
        private void KeepAlive(object state)
        {
            if (this.pingOutstanding)
            {
                this.Close();
                return;
            }
            this.pingOutstanding = true;
            try
            {
                this.Send(PINGREQ, new byte[0]);
            }
            catch (Exception)
            {
                this.Close();
            }
        }

        private void Close()
        {
            if (Interlocked.Exchange(ref this.closed, 1) != 0)
                return;
            this.IsConnected = false;
            if (this.keepAliveTimer != null)
                this.keepAliveTimer.Dispose();
            try
            {
                this.tcp.Close();
            }
            catch (Exception)
            {
            }
            ConnectionClosedEventHandler handler = this.ConnectionClosed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
