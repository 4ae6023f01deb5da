/*
 * Shows the empty electricity mode; its relayout only hides the shared electric control.
 */
using System.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Core;

namespace ALVENEX.UI.Base.Main.ElectricityViews
{
    class NoneElectricityView : ElectricityView
    {
        public NoneElectricityView(ucElectricity uElectricity)
            : base(uElectricity, ElectricityViewMode.None)
        {
        }

        public override void RelayOut()
        {
            ElectricControl.Visible = false;
        }
    }
}
