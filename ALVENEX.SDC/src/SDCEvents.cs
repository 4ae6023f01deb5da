/*
 * Declares delegate types for XML HART parameter synchronization and z-order change notifications.
 */
namespace ALVENEX.SDC
{
	public delegate void OnSynchronizeXmlHartParamsEventHandler(bool isSynchronizing);
	public delegate void OnZOrderChangedEventHandler();
}
