/*
 * Defines the auto step progress states, the view and edit modes, and the delegate that reports an
 * auto step state change.
 */
using SelreFen.OS;
using ALVENEX.Resources;

namespace ALVENEX.Apps.StepTest
{
    public enum AutoStepProgress
    {
        None = 0,
        Ready,
        Start,
        Pause,
        Continue,
        Stop
    }

    public enum Mode
    {
        View = 0,
        Edit,
        PartEdit
    }

    public delegate void AutoStepStateChangedHandler(AutoStepProgress state);
}
