/*
 * Declares a parameterless delegate with no return value for change notifications.
 */
namespace ALVENEX.Core.Snapshot
{
    public delegate void SnapshotEnabledChangedHandler();
}
