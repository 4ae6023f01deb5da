using SDCModule.SDCDrawClass;

namespace ALVENEX.SDCControls.DrawLayoutListItem
{
    /// <summary>List item of a menu drawn as a table or group: tapping it opens the list of its items.</summary>
    public class SDCDrawTableListItem : SDCDrawMenuListItem
    {
        public SDCDrawTableListItem(SDCDrawLayout ddData)
        {
            this.ddDrawData = ddData;
            this.InitialListItem();
        }
    }
}
