using System;
using SelreFen.IO.Log;
using SelreFen.Protocols.SCPI;

namespace ALVENEX.SCPI
{
    /// <summary>
    /// The command handlers' way into the listener's error queue. An entry reads
    /// code,"name with spaces;header parameters", e.g. -221,"Settings conflict;SYST:WLAN:ADDR 1.2.3.4".
    /// </summary>
    public partial class SCPICommand
    {
        private static bool QueryErrorMessage(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(ScpiListener.Entity.GetNextErrorItem());
            return true;
        }

        private static void BeepError()
        {
            ALVENEX.Core.Sound.Error();
        }

        /// <summary>
        /// detail, when given (the device's own error text), follows the parameters in the entry.
        /// </summary>
        private static void AddMessageToErrorQueue(CustomError error, CommandInfo commandInfo, string detail = null)
        {
            int code = Math.Abs((int)error);
            // SCPI classes by code: 1xx command, 2xx execution, the rest device specific.
            ErrorType type = code < 200 ? ErrorType.Command : (code < 300 ? ErrorType.Execution : ErrorType.Device_Specific);
            QueueMessage(error, type, commandInfo, detail);
        }

        private static void AddMessageToErrorQueue(ExecutionError error, CommandInfo commandInfo)
        {
            QueueMessage(error, ErrorType.Execution, commandInfo, null);
        }

        private static void AddMessageToErrorQueue(CommandError error, CommandInfo commandInfo)
        {
            QueueMessage(error, ErrorType.Command, commandInfo, null);
        }

        private static void QueueMessage(Enum error, ErrorType type, CommandInfo commandInfo, string detail)
        {
            BeepError();
            string param = string.Format("{0} {1}", commandInfo.HeaderPart, commandInfo.ParamPart);
            if (!string.IsNullOrEmpty(detail))
                param = string.Format("{0};{1}", param.Trim(), detail);
            string data = string.Format("{0},\"{1};{2}\"", Convert.ToInt32(error), error.ToString().Replace("_", " "), param.Trim());
            LogHelper.WriteError(typeof(SCPICommand), data);
            ScpiListener.Entity.AddItemToErrorQueue(data, type);
        }
    }
}
