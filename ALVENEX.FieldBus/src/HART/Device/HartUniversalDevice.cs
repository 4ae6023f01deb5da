namespace ALVENEX.FieldBus.HART.Device
{
    /// <summary>
    /// A device found by polling, spoken to at its unique (long) address with the universal
    /// commands: 1 and 3 (process values), 13 (tag), 15 (range).
    /// </summary>
    public class HartUniversalDevice
    {
        private string tag = null;

        public HartUniversalDevice(Hart hart, UniqueIdentifier uniqIdentifier)
        {
            Hart = hart;
            IdentifierInfo = uniqIdentifier;
        }

        public Hart Hart { get; private set; }
        public UniqueIdentifier IdentifierInfo { get; private set; }

        /// <summary>The reply to the last command sent, null when none came.</summary>
        public HartFrame LastReply { get; private set; }

        public byte PollingAddress
        {
            get { return IdentifierInfo.Polling_Address; }
        }

        public string DeviceType
        {
            get { return string.Format("{0:X4}", IdentifierInfo.ExpandedDeviceType); }
        }

        /// <summary>The tag read with command 13; read again after a failed read.</summary>
        public string Tag
        {
            get
            {
                if (tag == null)
                {
                    HartError error = SendCommand(13, null);
                    if (!HartError.IsNullOrNoError(error)) throw new HartException(error);
                    byte[] payload = LastReply.Payload;
                    if (payload.Length < 6) throw new HartException(HartError.FrameError);
                    tag = HartFrame.UnpackAscii(payload, 0, 6);
                }
                return tag;
            }
        }

        /// <summary>The parser registered for a command's reply, or null for the plain response code.</summary>
        protected virtual CommandParserHandler FindCommandParser(byte command)
        {
            return null;
        }

        public HartError SendCommand(byte command, byte[] data)
        {
            HartFrame reply;
            HartError error = Hart.Transact(HartFrame.Request(IdentifierInfo.LongAddress, command, data), out reply);
            LastReply = reply;
            CommandParserHandler parser = FindCommandParser(command);
            if (reply != null && parser != null)
                return parser(reply);
            return error;
        }

        /// <summary>Command 3: loop current (mA), then the primary variable's unit code and value.</summary>
        public HartError ReadDynamicVariables(out float loopCurrent, out byte pvUnit, out float pv)
        {
            loopCurrent = pv = float.NaN;
            pvUnit = 250;
            HartError error = SendCommand(3, null);
            if (!error.IsNoError) return error;
            byte[] payload = LastReply.Payload;
            if (payload.Length < 9) return HartError.FrameError;
            loopCurrent = HartFrame.ToSingle(payload, 0);
            pvUnit = payload[4];
            pv = HartFrame.ToSingle(payload, 5);
            return error;
        }

        /// <summary>Command 15: the range's unit code, lower and upper range values.</summary>
        public HartError ReadRange(out byte unit, out float lrv, out float urv)
        {
            lrv = urv = float.NaN;
            unit = 250;
            HartError error = SendCommand(15, null);
            if (!error.IsNoError) return error;
            byte[] payload = LastReply.Payload;
            if (payload.Length < 11) return HartError.FrameError;
            unit = payload[2];
            urv = HartFrame.ToSingle(payload, 3);
            lrv = HartFrame.ToSingle(payload, 7);
            return error;
        }
    }
}
