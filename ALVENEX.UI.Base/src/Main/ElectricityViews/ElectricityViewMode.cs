namespace ALVENEX.UI.Base.Main.ElectricityViews
{
    /// <summary>
    /// The layouts of the electricity pane.
    /// </summary>
    public enum ElectricityViewMode
    {
        None,
        SingleA,
        SingleB,
        Dual,
        HART,
        Graph
    }
}
