namespace ALVENEX.UI.Base.Main.ControllerViews
{
    /// <summary>
    /// The layouts of the controller pane.
    /// </summary>
    public enum ControllerViewMode
    {
        None,
        Single,
        Dual,
        Graph
    }
}
