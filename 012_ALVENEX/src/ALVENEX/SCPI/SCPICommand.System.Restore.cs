using System;
using System.Threading;
using ALVENEX.Core.Platform;
using ALVENEX.Module.Controller;
using ALVENEX.UI.Setup;
using SelreFen.Protocols.SCPI;

namespace ALVENEX.SCPI
{
    public partial class SCPICommand
    {
        /// <summary>
        /// Factory restore by the manufacturer's or the user's password (as CheckRole takes them);
        /// the instrument restarts afterwards unless the third parameter is 0.
        /// </summary>
        private static bool RestoreSystem(CommandInfo commandInfo)
        {
            CalibrationRole role;
            if (!CheckRole(commandInfo, out role))
                return false;
            FactoryRestore.Reset(commandInfo.ParamInfo[1].Value);
            if (!HasParam(commandInfo, 2) || commandInfo.ParamInfo[2].Value == "1")
            {
                Thread.Sleep(1000);
                PlatformHelper.ReBoot();
            }
            return true;
        }
    }
}
