/*
 * Lists the chart's plotting modes and the delegate that reports a mode change.
 */
namespace ALVENEX.UI.Base.DLoggerChart
{
    public delegate void LogPaintStatusChangedEventHandler(LogStatus status);

    public enum LogStatus
    {
        Measure,
        Control,
        Stable
    }
}
