/*
 * Brings up the board's hardware at startup. If GPIO setup fails, only a log line is written and
 * nothing else is initialized. Otherwise sound is set up, the electricity and controller modules
 * are powered on, and their comm clients connect. Then SCPI command handling and the shared comm
 * clients are initialized. A failed power-on or connect is only logged, and the later steps still
 * run.
 */
namespace Tool.MainBoardCheck
{
    using System.Runtime.CompilerServices;
    using Tool.MainBoardCheck.SCommandsCollection;
    using ALVENEX.Communication;
    using ALVENEX.Core;
    using ALVENEX.Core.Platform;
    using ALVENEX.Module.Controller;
    using ALVENEX.Module.Electric;
    using SelreFen.IO.Log;
    using SelreFen.OS;
    using SelreFen.OS.Platform;

    public class ITool
    {
        public static void InitializeSystem()
        {
            if (!GPIO.Initialize(new AM335xGPIO()))
            {
                LogHelper.WriteInfo(typeof(ITool), "ATC_Msg_GPIOInitializeFailed");
            }
            else
            {
                Sound.Initialize();
                // Results are checked only for logging, so a module that fails to power on still
                // gets a connect attempt below.
                if (!Electricity.PowerOn())
                {
                    LogHelper.WriteInfo(typeof(ITool), "Electricity PowerON failed");
                }
                if (!Controller.PowerOn())
                {
                    LogHelper.WriteInfo(typeof(ITool), "Controller PowerON failed");
                }
                if (!Electricity.CommClient.Connect())
                {
                    LogHelper.WriteInfo(typeof(ITool), "Electricity CommClient Connect failed.");
                }
                if (!Controller.CommClient.Connect())
                {
                    LogHelper.WriteInfo(typeof(ITool), "Controller CommClient Connect failed.");
                }
                SCPICommand.Initialize();
                ALVENEX.Communication.Comm.CommClients.CommClientsInitialize();
            }
        }
    }
}
