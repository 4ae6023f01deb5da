namespace ALVENEX.FieldBus.HART
{
    /// <summary>
    /// The outcome of one HART transaction: the slave's response code, or a communication failure
    /// (no reply, a corrupted reply) seen by the master.
    /// </summary>
    public class HartError
    {
        public static readonly HartError NoError = new HartError(0, "No error");
        public static readonly HartError NoResponse = new HartError(-1, "No response");
        public static readonly HartError FrameError = new HartError(-2, "Corrupted frame");

        public int Code { get; private set; }
        public string Message { get; private set; }

        public HartError(int code, string message)
        {
            Code = code;
            Message = message;
        }

        public bool IsNoError
        {
            get { return Code == 0; }
        }

        public static bool IsNullOrNoError(HartError error)
        {
            return error == null || error.IsNoError;
        }

        /// <summary>A response code of a slave; codes 1 to 7 and 16 on are errors, 8 to 15 warnings.</summary>
        public static HartError FromResponseCode(byte responseCode)
        {
            if (responseCode == 0) return NoError;
            return new HartError(responseCode, "Response code " + responseCode);
        }

        public override string ToString()
        {
            return Message;
        }
    }
}
