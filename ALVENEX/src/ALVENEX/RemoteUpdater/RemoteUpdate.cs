namespace ALVENEX.RemoteUpdater
{
    using System;
    using System.IO;
    using System.Net;
    using System.Security.Cryptography;
    using System.Text;
    using Newtonsoft.Json.Linq;
    using SelreFen.IO.Log;
    using SelreFen.OS;
    using ALVENEX.Core.Settings;
    using ALVENEX.CloudClient.LinkToServer;

    public delegate void OnDownloadStateChangedEventHandler();

    /// <summary>
    /// Update over the air. At start, when the device is linked to the cloud, AutoUpdate asks the OTA server
    /// (UpdateProfile.ServerUrl) for the newest service pack of this product: GET BASE/ota/latest with the
    /// product key, serial number and program version answers a JSON object {"Version", "Url", "Md5"}. A newer
    /// pack is downloaded into UpdatePackages beside the program (PackagePath), checked against its MD5, and
    /// the state becomes NeedUpdate; the service screen shows it and UpdateHelper installs the pack. Without
    /// a server, or with nothing newer, the state stays None and the failure is only logged.
    /// </summary>
    public static class RemoteUpdate
    {
        public static DownloadState downloadState = DownloadState.None;

        /// <summary>
        /// The downloaded service pack, once the state is NeedUpdate.
        /// </summary>
        public static string PackagePath = string.Empty;

        public static event OnDownloadStateChangedEventHandler OnDownloadStateChanged;

        public static void AutoUpdate()
        {
            if (!LinkProfile.LinkedToServer || string.IsNullOrEmpty(UpdateProfile.ServerUrl))
            {
                return;
            }
            try
            {
                string serverUrl = UpdateProfile.ServerUrl.TrimEnd('/');
                if (!serverUrl.Contains("://"))
                {
                    serverUrl = "http://" + serverUrl;
                }
                Uri query = new Uri(string.Format("{0}/ota/latest?productKey={1}&sn={2}&version={3}", serverUrl,
                    Uri.EscapeDataString(ClientWrapper.GetProductKey()), Uri.EscapeDataString(ALVENEXHost.SerialNumber), ALVENEXHost.AppVersion));
                JObject latest = JObject.Parse(Encoding.UTF8.GetString(Download(query)));
                Version version = new Version((string)latest["Version"]);
                if (version <= ALVENEXHost.AppVersion)
                {
                    return;
                }
                SetState(DownloadState.Downloading);
                byte[] package = Download(new Uri(query, (string)latest["Url"]));
                string md5 = (string)latest["Md5"];
                if (!string.IsNullOrEmpty(md5) && !md5.Equals(ToHex(MD5.Create().ComputeHash(package)), StringComparison.OrdinalIgnoreCase))
                {
                    throw new InvalidDataException("The downloaded service pack does not match its MD5");
                }
                string folder = string.Format(@"{0}\UpdatePackages", Utility.StartupPath);
                Directory.CreateDirectory(folder);
                string path = string.Format(@"{0}\ALVENEX_{1}.ALVENEXUpdate", folder, version);
                File.WriteAllBytes(path, package);
                PackagePath = path;
                SetState(DownloadState.NeedUpdate);
            }
            catch (Exception ex)
            {
                LogHelper.WriteInfo(typeof(RemoteUpdate), "OTA update: " + ex.Message);
                if (downloadState == DownloadState.Downloading)
                {
                    SetState(DownloadState.None);
                }
            }
        }

        private static byte[] Download(Uri uri)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Timeout = LinkProfile.TimeoutOnRequesting * 1000;
            using (WebResponse response = request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            using (MemoryStream content = new MemoryStream())
            {
                stream.CopyTo(content);
                return content.ToArray();
            }
        }

        private static string ToHex(byte[] bytes)
        {
            StringBuilder text = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                text.Append(b.ToString("x2"));
            }
            return text.ToString();
        }

        private static void SetState(DownloadState state)
        {
            downloadState = state;
            OnDownloadStateChangedEventHandler handler = OnDownloadStateChanged;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
