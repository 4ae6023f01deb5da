using SDCModule;
using SDCModule.SDCDrawClass;

namespace ALVENEX.SDCControls.DrawBaseListItem
{
    /// <summary>
    /// List item of a variable: label and value; a tap shows a read-only value or opens its editor. The
    /// engine's updates come from its own thread and are run on the UI thread.
    /// </summary>
    public class SDCDrawVariableListItem : SDCDrawEnumListItem
    {
        public SDCDrawVariableListItem(SDCDrawVariable baseData)
        {
            ddDrawData = baseData;
            if (ddDrawData != null && !ddDrawData.IsDisposed)
            {
                RegisterUpdateEvent();
                Update(UpdateType.ALL, -1);
            }
        }

        protected override bool Update(UpdateType updateType, int symbolID)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => base.Update(updateType, symbolID)));
                return false;
            }
            return base.Update(updateType, symbolID);
        }
    }
}
