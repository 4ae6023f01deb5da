/*
 * Turns an electricity view mode into a new view bound to the given control, building a fresh
 * instance on every call; any mode outside the listed cases gets the same empty view as None.
 */
using SelreFen.Application.ExceptionV2;

namespace ALVENEX.UI.Base.Main.ElectricityViews
{
    internal static class ElectricityViewManager
    {
        public static ElectricityView GetView(ElectricityViewMode viewMode, ucElectricity uElectricity)
        {
            switch (viewMode)
            {
            // SingleA and SingleB share one view class; only that case passes the mode on, so the
            // instance can tell the two apart.
            case ElectricityViewMode.SingleA:
            case ElectricityViewMode.SingleB:
                return new SingleElectricityView(uElectricity, viewMode);
            case ElectricityViewMode.Dual:
                return new DualElectricityView(uElectricity);
            case ElectricityViewMode.HART:
                return new HARTElectricityView(uElectricity);
            case ElectricityViewMode.Graph:
                return new GraphElectricityView(uElectricity);
            case ElectricityViewMode.None:
                return new NoneElectricityView(uElectricity);
            default:
                // 기본값으로 None 반환
                return new NoneElectricityView(uElectricity);
            }
        }
    }
}
