namespace ALVENEX.FieldBus.HART.Device
{
    /// <summary>What a device tells of itself in its reply to command 0.</summary>
    public class UniqueIdentifier
    {
        public byte Polling_Address { get; private set; }
        public ushort ExpandedDeviceType { get; private set; }
        public byte UniversalRevision { get; private set; }
        public byte DeviceRevision { get; private set; }
        public uint DeviceId { get; private set; }

        /// <summary>The 5-byte unique address: expanded device type (top two bits clear) and device id.</summary>
        public byte[] LongAddress
        {
            get
            {
                return new byte[] { (byte)((ExpandedDeviceType >> 8) & 0x3F), (byte)ExpandedDeviceType,
                    (byte)(DeviceId >> 16), (byte)(DeviceId >> 8), (byte)DeviceId };
            }
        }

        /// <summary>Reads the command 0 payload: 254, device type (2 bytes), preambles, revisions, flags, device id.</summary>
        public static UniqueIdentifier Parse(byte[] payload, byte pollingAddress)
        {
            if (payload == null || payload.Length < 12 || payload[0] != 254) return null;
            UniqueIdentifier id = new UniqueIdentifier();
            id.Polling_Address = pollingAddress;
            id.ExpandedDeviceType = (ushort)(payload[1] << 8 | payload[2]);
            id.UniversalRevision = payload[4];
            id.DeviceRevision = payload[5];
            id.DeviceId = (uint)(payload[9] << 16 | payload[10] << 8 | payload[11]);
            return id;
        }
    }
}
