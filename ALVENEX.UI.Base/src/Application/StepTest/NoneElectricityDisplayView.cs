/*
 * Display view for the None mode: laying it out hides the electricity control instead of arranging
 * it.
 */
namespace ALVENEX.UI.Base.Application.StepTest
{
    internal class NoneElectricityDisplayView : ElectricityDisplayView
    {
        public NoneElectricityDisplayView(ucElectricityDisplay uElectricity)
            : base(uElectricity, ElectricityDisplayViewMode.None)
        {
        }

        public override void RelayOut()
        {
            ElectricControl.Visible = false;
        }
    }
}
