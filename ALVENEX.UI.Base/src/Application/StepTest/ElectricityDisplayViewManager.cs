/*
 * Picks the display view object for an electricity display mode and binds it to the given control.
 * The three paired modes get a dual view, and the three single modes get a single view. The same
 * mode value is passed into the view's constructor. Three has its own view, while None and any
 * unlisted value get the empty view.
 */
using ALVENEX.Core;
using ALVENEX.Module.Electric;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using System.Windows.Forms;
using SelreFen.Formulae;

namespace ALVENEX.UI.Base.Application.StepTest
{
    static class ElectricityDisplayViewManager
    {
        #region Get View By Mode

        public static ElectricityDisplayView GetView(ElectricityDisplayViewMode viewMode, ucElectricityDisplay uElectricity)
        {
            switch (viewMode)
            {
                case ElectricityDisplayViewMode.AWithB:
                    return new DualElectricyDisplayView(uElectricity, ElectricityDisplayViewMode.AWithB);
                case ElectricityDisplayViewMode.AWithRef:
                    return new DualElectricyDisplayView(uElectricity, ElectricityDisplayViewMode.AWithRef);
                case ElectricityDisplayViewMode.BWithRef:
                    return new DualElectricyDisplayView(uElectricity, ElectricityDisplayViewMode.BWithRef);
                case ElectricityDisplayViewMode.SingleA:
                    return new SingleElectricityDisplayView(uElectricity, ElectricityDisplayViewMode.SingleA);
                case ElectricityDisplayViewMode.SingleB:
                    return new SingleElectricityDisplayView(uElectricity, ElectricityDisplayViewMode.SingleB);
                case ElectricityDisplayViewMode.SingleRef:
                    return new SingleElectricityDisplayView(uElectricity, ElectricityDisplayViewMode.SingleRef);
                case ElectricityDisplayViewMode.Three:
                    return new ThreeElectricityDisplayView(uElectricity);
                case ElectricityDisplayViewMode.None:
                    return new NoneElectricityDisplayView(uElectricity);
                // The fallback means the method never returns null, even for mode values added
                // later.
                default:
                    return new NoneElectricityDisplayView(uElectricity);
            }
        }

        #endregion
    }
}
