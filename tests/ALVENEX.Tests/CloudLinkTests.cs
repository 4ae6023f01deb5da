/*
 * Runs the device's cloud link against a local mosquitto broker started on a free port, with an
 * MQTT client playing the cloud server. That client answers the device's register, online and
 * status requests with success replies that carry binding information. It queues every other
 * upload for the test thread, which takes them with a timeout. The steps must come in order: the
 * broker listens first, then the cloud client connects and subscribes, then the link profile is
 * pointed at the broker, and only then does ClientWrapper.Enable start the device side. The
 * finally block stops the link, the cloud client and the broker, in that order.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using ALVENEX.CloudClient.LinkToServer;
using SelreFen.MqttR.Client;
using SelreFen.MqttR.Client.Serialization;
using SelreFen.Protocols.SCPI;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;
using Xunit;

namespace ALVENEX.Tests
{
    /// <summary>
    /// Tests in one xUnit collection do not run in parallel, so this keeps the broker from
    /// overlapping with other child processes in the same collection.
    /// </summary>
    [Collection("Child processes")]
    public class CloudLinkTests
    {
        /// <summary>
        /// The cloud link on a broker at 127.0.0.1 (mosquitto), the test standing for the cloud server: the
        /// device registers and goes online, uploads its live data, and answers an SCPI command from the cloud.
        /// </summary>
        [Fact]
        public void ClientWrapperGoesOnlineUploadsLiveDataAndAnswersScpi()
        {
            // A free port, so that runs side by side do not meet on one broker.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Process broker = Process.Start(new ProcessStartInfo("mosquitto", "-p " + port) { UseShellExecute = false, RedirectStandardError = true });
            ProtobufSerializer serializer = new ProtobufSerializer();
            BlockingCollection<MqttMsgPublishEventArgs> uploads = new BlockingCollection<MqttMsgPublishEventArgs>();
            MqttClient server = new MqttClient("127.0.0.1", port, false, null, null, MqttSslProtocols.None);
            // Runs on the MQTT client's receive thread. Each reply goes to the matching down topic
            // with a "_reply" suffix and carries the request's own RequestId, which pairs it with
            // the request.
            server.MqttMsgPublishReceived += (sender, e) =>
            {
                if (e.Topic.EndsWith("/up/register") || e.Topic.EndsWith("/up/online") || e.Topic.EndsWith("/up/status"))
                {
                    MQResult result = new MQResult() { RequestId = serializer.Deserialize<MQRequest>(e.Message).RequestId, Code = MQResultCode.SUCCESS };
                    result.DeviceBindingInfo = new DeviceBindingInfo() { TenantName = "Tenant", OrgName = "Lab 3" };
                    server.Publish(e.Topic.Replace("/up/", "/down/") + "_reply", serializer.Serialize(result), MqttMsgBase.QOS_LEVEL_AT_LEAST_ONCE, false);
                }
                else
                {
                    // Everything else, such as live data and command replies, is handed to the
                    // test thread through the blocking collection.
                    uploads.Add(e);
                }
            };
            try
            {
                // The broker starts asynchronously, so connecting before its port shows up among
                // the active TCP listeners would fail.
                Assert.True(ControllerTests.WaitFor(() => System.Array.Exists(IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners(), e => e.Port == port), 5000));
                // A connect return code of 0 means the broker accepted the session.
                Assert.Equal(0, server.Connect("cloud", null, null, false, 0, false, null, null, true, 60));
                // The leading slash makes the first topic level empty, so this filter matches any
                // two levels followed by "up" and anything below it.
                server.Subscribe(new string[] { "/+/+/up/#" }, new byte[] { MqttMsgBase.QOS_LEVEL_AT_LEAST_ONCE });
                ScpiListener.Entity.AddCommands(new SCommand("CLOUD:TEST?", info => { ScpiListener.Entity.WriteToOutBuffer("CLOUD,TEST"); return true; }));
                LinkProfile.ServerIP = "127.0.0.1";
                LinkProfile.ServerPort = port;
                // Cleared so that the wait below can pass only after the device has copied the
                // OrgName from the binding reply.
                LinkProfile.CompanyName = string.Empty;

                ClientWrapper.Enable();
                Assert.True(ControllerTests.WaitFor(() => ClientWrapper.Devstate == DevState.ConnectedAndOnline, 10000));
                Assert.True(ControllerTests.WaitFor(() => LinkProfile.CompanyName == "Lab 3", 5000));

                MqttMsgPublishEventArgs live;
                Assert.True(uploads.TryTake(out live, 5000));
                Assert.EndsWith("/up/livedata", live.Topic);
                // The first upload that is not a handshake must be live data in protobuf, stamped
                // with the current feature version.
                Assert.Equal(LiveData.FeatureVersion, serializer.Deserialize<LiveData>(live.Message).Version);

                MQRequest command = new MQRequest() { RequestId = "42", Content = "CLOUD:TEST?" };
                server.Publish(live.Topic.Replace("/up/livedata", "/down/cmds"), serializer.Serialize(command), MqttMsgBase.QOS_LEVEL_AT_LEAST_ONCE, false);
                MqttMsgPublishEventArgs reply;
                Assert.True(uploads.TryTake(out reply, 5000));
                Assert.EndsWith("/up/cmds_reply/42", reply.Topic);
                // A command reply is the raw SCPI output as UTF-8 text. The request ID travels as
                // the last topic level, not inside the body.
                Assert.Equal("CLOUD,TEST", Encoding.UTF8.GetString(reply.Message));

                // A second command arrives while the first is still running: each reply keeps its own request's ID.
                ScpiListener.Entity.AddCommands(new SCommand("CLOUD:SLOW?", info => { System.Threading.Thread.Sleep(1000); ScpiListener.Entity.WriteToOutBuffer("SLOW"); return true; }));
                server.Publish(live.Topic.Replace("/up/livedata", "/down/cmds"), serializer.Serialize(new MQRequest() { RequestId = "43", Content = "CLOUD:SLOW?" }), MqttMsgBase.QOS_LEVEL_AT_LEAST_ONCE, false);
                // The pause lets the slow command start first, so the second command arrives while
                // the first is still sleeping.
                System.Threading.Thread.Sleep(200);
                server.Publish(live.Topic.Replace("/up/livedata", "/down/cmds"), serializer.Serialize(new MQRequest() { RequestId = "44", Content = "CLOUD:TEST?" }), MqttMsgBase.QOS_LEVEL_AT_LEAST_ONCE, false);
                // The counter advances only on command replies, so live-data uploads that arrive
                // in between are skipped. Each reply's body shows which request it answers, so the
                // order in which the two replies arrive does not matter.
                for (int replies = 0; replies < 2; )
                {
                    Assert.True(uploads.TryTake(out reply, 5000));
                    if (!reply.Topic.Contains("/up/cmds_reply/"))
                        continue;
                    replies++;
                    Assert.EndsWith(Encoding.UTF8.GetString(reply.Message) == "SLOW" ? "/up/cmds_reply/43" : "/up/cmds_reply/44", reply.Topic);
                }
            }
            finally
            {
                ClientWrapper.Disable();
                if (server.IsConnected) server.Disconnect();
                if (!broker.HasExited) broker.Kill();
            }
        }
    }
}
