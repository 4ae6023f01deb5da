using SelreFen.OS;
using SelreFen.Protocols.SCPI;

namespace ALVENEX.Communication.SCPI
{
    /// <summary>
    /// The common commands of every remote link, registered at start before the application
    /// commands: *CLS clears the status registers and the error queue, *RST restarts the device.
    /// </summary>
    public static class SCPICommand
    {
        public static void InitialSystemCommands()
        {
            ScpiListener.Entity.AddCommands(
                new SCommand("*CLS", ClearStatus),
                new SCommand("*RST", Reset));
        }

        private static bool ClearStatus(CommandInfo commandInfo)
        {
            ScpiListener.Entity.StatusByte = 0;
            ScpiListener.Entity.StandardEventStatus = 0;
            ScpiListener.Entity.QuestionableDataStatus = 0;
            ScpiListener.Entity.OperationStatus = 0;
            ScpiListener.Entity.ClearErrorQueue();
            return true;
        }

        private static bool Reset(CommandInfo commandInfo)
        {
            Native.Reboot();
            return true;
        }
    }
}
