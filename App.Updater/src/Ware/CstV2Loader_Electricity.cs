using System.IO.Ports;

namespace App.Updater.Ware
{
    /// <summary>
    /// Loader for the electrical measurement board on COM0; its power line switches it into the loader.
    /// </summary>
    public class CstV2Loader_Electricity : CstV2Loader
    {
        public CstV2Loader_Electricity()
            : base("COM0", 115200, Parity.None, 8, StopBits.One)
        {
            LoaderInitialBaudRate = 115200;
            LoaderRunningBaudRate = 115200;
        }

        public override bool PowerOn()
        {
            return Electricity.PowerOn();
        }

        public override bool PowerOff()
        {
            return Electricity.PowerOff();
        }
    }
}
