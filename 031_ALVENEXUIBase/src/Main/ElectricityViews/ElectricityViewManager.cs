using SelreFen.Application.ExceptionV2;

namespace ALVENEX.UI.Base.Main.ElectricityViews
{
    /// <summary>
    /// Maps a display mode to a freshly built layout object; every call returns a new instance, so
    /// the caller owns it and nothing is cached or shared between calls.
    /// </summary>
    internal static class ElectricityViewManager
    {
        public static ElectricityView GetView(SelreFen.Application.Enums.ElectricityViewMode viewMode, ucElectricity uElectricity)
        {
            switch (viewMode)
            {
            // SingleA and SingleB share one layout class and pass the mode on so it can tell the
            // two channels apart.
            case SelreFen.Application.Enums.ElectricityViewMode.SingleA:
            case SelreFen.Application.Enums.ElectricityViewMode.SingleB:
                return new SingleElectricityView(uElectricity, viewMode);
            case SelreFen.Application.Enums.ElectricityViewMode.Dual:
                return new DualElectricityView(uElectricity);
            case SelreFen.Application.Enums.ElectricityViewMode.HART:
                return new HARTElectricityView(uElectricity);
            case SelreFen.Application.Enums.ElectricityViewMode.Graph:
                return new GraphElectricityView(uElectricity);
            case SelreFen.Application.Enums.ElectricityViewMode.None:
                return new NoneElectricityView(uElectricity);
            // Unrecognised modes get the same empty layout as None instead of throwing.
            default:
                // 기본값으로 None 반환
                return new NoneElectricityView(uElectricity);
            }
        }
    }
}
