namespace ALVENEX.UI.Base.Application.StepTest
{
    /// <summary>
    /// The layouts of the step-test controller pane.
    /// </summary>
    public enum ucControllerOperateViewMode
    {
        None,
        Standard,
        Simple
    }
}
