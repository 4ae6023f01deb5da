namespace ALVENEX.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// Checks the setpoints edited in SetpointListEditForm against the range lrv..urv; the form
    /// closes with OK only when it returns true.
    /// </summary>
    public delegate bool CheckSetpointDataHandler(float[] points, float lrv, float urv);
}
