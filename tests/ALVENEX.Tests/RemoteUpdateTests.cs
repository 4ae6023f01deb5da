/*
 * Runs RemoteUpdate.AutoUpdate against a local server the test controls, through static settings.
 * Without a listener it must end with DownloadState.None. With an HttpListener that answers
 * /ota/latest with version JSON and any other path with the pack bytes, it must store the pack at
 * PackagePath, raise two state changes and end on NeedUpdate. The finally block restores the
 * static state it changed.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using ALVENEX.CloudClient.LinkToServer;
using ALVENEX.RemoteUpdater;
using ALVENEX.Core.Settings;
using Xunit;

namespace ALVENEX.Tests
{
    public class RemoteUpdateTests
    {
        /// <summary>
        /// AutoUpdate against an OTA server on 127.0.0.1 that the test runs: with no server listening it ends
        /// quietly and nothing is pending; with one offering a newer service pack the pack is downloaded,
        /// checked and reported as NeedUpdate.
        /// </summary>
        [Fact]
        public void AutoUpdateDownloadsANewerPackAndFailsQuietlyWithoutServer()
        {
            // Binding port 0 and stopping at once gives a free port with nothing listening on it
            // for the first AutoUpdate.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            LinkProfile.LinkedToServer = true;
            // The server address is host:port with no scheme.
            UpdateProfile.ServerUrl = "127.0.0.1:" + port;
            RemoteUpdate.AutoUpdate();
            Assert.Equal(DownloadState.None, RemoteUpdate.downloadState);

            byte[] pack = Encoding.ASCII.GetBytes("service pack 9.8.7.6");
            // BitConverter gives pairs such as "AB-CD"; removing the dashes leaves the uppercase
            // hex text that is served as Md5.
            string md5 = BitConverter.ToString(MD5.Create().ComputeHash(pack)).Replace("-", string.Empty);
            HttpListener server = new HttpListener();
            server.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            server.Start();
            // Serves exactly two requests, the version query and then the pack download named by
            // its Url.
            Thread serve = new Thread(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    HttpListenerContext context = server.GetContext();
                    byte[] body = context.Request.Url.AbsolutePath == "/ota/latest"
                        ? Encoding.UTF8.GetBytes("{\"Version\":\"9.8.7.6\",\"Url\":\"/packs/9876\",\"Md5\":\"" + md5 + "\"}")
                        : pack;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            serve.Start();
            int changes = 0;
            // Counts state changes; the download and the check are expected to raise two.
            RemoteUpdate.OnDownloadStateChanged += () => changes++;
            try
            {
                RemoteUpdate.AutoUpdate();
                Assert.Equal(DownloadState.NeedUpdate, RemoteUpdate.downloadState);
                Assert.Equal(2, changes);
                // The saved file must match the served pack byte for byte.
                Assert.Equal(pack, File.ReadAllBytes(RemoteUpdate.PackagePath));
            }
            finally
            {
                server.Stop();
                if (File.Exists(RemoteUpdate.PackagePath)) File.Delete(RemoteUpdate.PackagePath);
                LinkProfile.LinkedToServer = false;
                RemoteUpdate.downloadState = DownloadState.None;
            }
        }
    }
}
