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

        /// <summary>A slave's warning (response codes 8 to 15 and 24 to 31): the command was carried out.</summary>
        public bool IsWarning
        {
            get { return (Code >= 8 && Code <= 15) || (Code >= 24 && Code <= 31); }
        }

        public static bool IsNullOrNoError(HartError error)
        {
            return error == null || error.IsNoError;
        }

        /// <summary>A response code of a slave; codes 8 to 15 and 24 to 31 are warnings, the others errors.</summary>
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
