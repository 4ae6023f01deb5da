/*
 * Specializes CstV3Loader for the controller. Fixed serial-port settings go to the base
 * constructor, and power switching is delegated to Controller.PowerOn and Controller.PowerOff,
 * whose results are returned unchanged.
 */
using System.Net.NetworkInformation;
using System.Windows.Forms;
using SelreFen.Comm;
using ALVENEX.Resources;
using SelreFen.OS;
using ALVENEX.UI.Components;
using ALVENEX.Core;
using SelreFen.IO.Zip;
using ALVENEX.Communication;
using SelreFen.IO.Profile;
using SelreFen.Conversion;
using System.IO.Ports;
using SelreFen.IO;
using App.Updater.Ware;
using App.Updater;
using SelreFen.CRC;
using SelreFen.JSON;

namespace App.Updater.Ware
{
    public class CstV3Loader_Controller : CstV3Loader
    {
        public CstV3Loader_Controller()
            : base("COM3", 115200, Parity.None, 8, StopBits.One)
        {
            // Both loader rates are set to the same 115200 passed to the base constructor for the
            // port.
            LoaderInitialBaudRate = 115200;
            LoaderRunningBaudRate = 115200;
        }

        public override bool PowerOn()
        {
            return Controller.PowerOn();
        }

        public override bool PowerOff()
        {
            return Controller.PowerOff();
        }
    }
}
