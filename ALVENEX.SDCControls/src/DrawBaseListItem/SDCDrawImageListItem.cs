/*
 * List item that stores an image draw object and shows its label. ListItemStyle.None is set only
 * when the image is present and not disposed.
 */
using SDCModule.SDCDrawClass;

namespace ALVENEX.SDCControls.DrawBaseListItem
{
    /// <summary>List item of an image: its label.</summary>
    public class SDCDrawImageListItem : SDCDrawBaseListItem
    {
        public SDCDrawImageListItem(SDCDrawImage baseData)
        {
            this.ddDrawData = baseData;
            if (baseData != null && !baseData.IsDisposed)
            {
                this.HeadText = baseData.GetLabel();
                this.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            }
        }
    }
}
