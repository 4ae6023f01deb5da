namespace ALVENEX.FieldBus.HARTDD.Parser.Common
{
    /// <summary>One response code a command can answer with: its number, a short description and its class.</summary>
    public class ResponseCode
    {
        public ResponseCode(int code, string description, ResponseCodeClass codeType)
        {
            Code = code;
            Description = description;
            CodeType = codeType;
        }

        public int Code { get; private set; }
        public string Description { get; private set; }
        public ResponseCodeClass CodeType { get; private set; }

        /// <summary>
        /// The response codes every HART command shares (HART universal command specification): 1 to 7, 16
        /// and 32 up are errors, 8 to 15 and 24 to 31 warnings, unless the command defines the code itself.
        /// </summary>
        public static ResponseCode Common(int code)
        {
            switch (code)
            {
                case 0: return new ResponseCode(0, "Success", ResponseCodeClass.Success);
                case 2: return new ResponseCode(2, "Invalid_Selection", ResponseCodeClass.Error);
                case 3: return new ResponseCode(3, "Passed_Parameter_Too_Large", ResponseCodeClass.Error);
                case 4: return new ResponseCode(4, "Passed_Parameter_Too_Small", ResponseCodeClass.Error);
                case 5: return new ResponseCode(5, "Too_Few_Data_Bytes_Received", ResponseCodeClass.Error);
                case 6: return new ResponseCode(6, "Device_Specific_Command_Error", ResponseCodeClass.Error);
                case 7: return new ResponseCode(7, "In_Write_Protect_Mode", ResponseCodeClass.Error);
                case 16: return new ResponseCode(16, "Access_Restricted", ResponseCodeClass.Error);
                case 32: return new ResponseCode(32, "Busy", ResponseCodeClass.Error);
                case 64: return new ResponseCode(64, "Command_Not_Implemented", ResponseCodeClass.Error);
            }
            bool warning = (code >= 8 && code <= 15) || (code >= 24 && code <= 31);
            return new ResponseCode(code, warning ? "Warning" : "Error", warning ? ResponseCodeClass.Warning : ResponseCodeClass.Error);
        }
    }
}
