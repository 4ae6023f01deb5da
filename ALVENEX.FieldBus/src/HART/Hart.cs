using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using ALVENEX.FieldBus.HART.Device;
using ALVENEX.FieldBus.HARTDD;

namespace ALVENEX.FieldBus.HART
{
    /// <summary>
    /// The HART primary master on the HART modem's serial line (1200 baud, 8 data bits, odd
    /// parity, one stop bit): sends request frames, waits for the slave's reply and keeps the
    /// devices found by polling.
    /// </summary>
    public class Hart
    {
        const int Preambles = 5;
        const int ReplyTimeout = 1000;
        const int Retries = 2;

        private readonly SerialPort port;
        private readonly object syncObject = new object();
        private readonly List<HartUniversalDevice> devices = new List<HartUniversalDevice>();

        public Hart(string portName)
        {
            port = new SerialPort(portName, 1200, Parity.Odd, 8, StopBits.One);
            port.ReadTimeout = ReplyTimeout;
        }

        /// <summary>Devices found by polling since the last ClearAllConnectedDevices.</summary>
        public List<HartUniversalDevice> Devices
        {
            get { return devices; }
        }

        /// <summary>The device the master is connected to, spoken to through its description; null when none.</summary>
        public HartDDDevice OnlineHartDDDevice { get; set; }

        public void ClearAllConnectedDevices()
        {
            lock (devices) devices.Clear();
        }

        public void Close()
        {
            lock (syncObject)
            {
                if (port.IsOpen) port.Close();
            }
        }

        /// <summary>
        /// Sends the request and reads the reply to it. A missing or corrupted reply is tried again
        /// up to Retries times; a slave's response code other than 0 comes back as that error.
        /// </summary>
        public HartError Transact(HartFrame request, out HartFrame reply)
        {
            reply = null;
            lock (syncObject)
            {
                HartError error = HartError.NoResponse;
                for (int attempt = 0; attempt <= Retries; attempt++)
                {
                    error = TransactOnce(request, out reply);
                    if (error != HartError.NoResponse && error != HartError.FrameError)
                        break;
                }
                return error;
            }
        }

        private HartError TransactOnce(HartFrame request, out HartFrame reply)
        {
            reply = null;
            try
            {
                if (!port.IsOpen) port.Open();
                port.DiscardInBuffer();
                byte[] bytes = request.ToBytes(Preambles);
                port.Write(bytes, 0, bytes.Length);

                byte[] buffer = new byte[300];
                int count = 0;
                DateTime deadline = DateTime.Now.AddMilliseconds(ReplyTimeout);
                while (DateTime.Now < deadline && count < buffer.Length)
                {
                    if (port.BytesToRead == 0)
                    {
                        Thread.Sleep(10);
                        continue;
                    }
                    count += port.Read(buffer, count, Math.Min(port.BytesToRead, buffer.Length - count));
                    HartFrame frame;
                    int used = HartFrame.TryParse(buffer, count, out frame);
                    if (used < 0) return HartError.FrameError;
                    if (used == 0) continue;
                    if (!frame.IsResponse || frame.Command != request.Command) return HartError.FrameError;
                    reply = frame;
                    return HartError.FromResponseCode(frame.ResponseCode);
                }
            }
            catch (Exception)
            {
                if (port.IsOpen) port.Close();
            }
            return HartError.NoResponse;
        }

        /// <summary>
        /// Sends command 0 to the polling address. A device that answers is added to Devices as the
        /// device class for its device type and revision (BradaTia.FieldBus.HART.Device.DD.VDD_tttt
        /// or VDD_tttt_..._rr), or with the universal description alone when there is none.
        /// </summary>
        public HartUniversalDevice Poll(byte pollingAddress)
        {
            HartFrame reply;
            HartError error = Transact(HartFrame.Request(pollingAddress, 0, null), out reply);
            if (!error.IsNoError) return null;
            UniqueIdentifier identifier = UniqueIdentifier.Parse(reply.Payload, pollingAddress);
            if (identifier == null) return null;

            HartUniversalDevice device = CreateDevice(identifier);
            lock (devices)
            {
                devices.RemoveAll(d => d.IdentifierInfo.Polling_Address == pollingAddress);
                devices.Add(device);
            }
            return device;
        }

        private HartUniversalDevice CreateDevice(UniqueIdentifier identifier)
        {
            string prefix = string.Format("VDD_{0:X4}", identifier.ExpandedDeviceType);
            string revision = string.Format("_{0:D2}", identifier.DeviceRevision);
            Type match = null;
            foreach (Type type in Assembly.GetExecutingAssembly().GetTypes())
            {
                if (type.Namespace != "BradaTia.FieldBus.HART.Device.DD" || !typeof(HartUniversalDevice).IsAssignableFrom(type))
                    continue;
                if (type.Name == prefix || (type.Name.StartsWith(prefix + "_") && type.Name.EndsWith(revision)))
                {
                    match = type;
                    break;
                }
            }
            if (match != null)
                return (HartUniversalDevice)Activator.CreateInstance(match, this, identifier);
            return new HartDDDevice(this, identifier);
        }
    }
}
