/*
 * A form that shows a draw item's label in its title bar and its display value in a text box. It
 * refreshes them when the item raises SDCControlUpdateEvent. The constructor subscribes and
 * Dispose unsubscribes.
 */
using System.Windows.Forms;
using SDCModule;
using SDCModule.SDCDrawClass;

namespace ALVENEX.SDCControls.Forms
{
    public class SDCDrawDisplayForm : SDCDrawBaseUpdateDisplayForm
    {
        #region methods
        public SDCDrawDisplayForm() { }
        public SDCDrawDisplayForm(SDCDrawBase ddData)
            : base(ddData)
        {
            if (mainDrawData != null)
            {
                // Removing before adding keeps exactly one handler attached even if this runs
                // twice for the same data.
                mainDrawData.SDCControlUpdateEvent -= SDCUpdateHelper;
                mainDrawData.SDCControlUpdateEvent += SDCUpdateHelper;
            }
        }
        /// <summary>
        /// The title changes on ALL or TITLE updates. The value changes on ALL or VALUE2 updates,
        /// and only when DoRefreshActions succeeds, so a failed refresh keeps the old text.
        /// </summary>
        protected override bool Update(UpdateType updateType, int symbolID)
        {
            if (mainDrawData != null)
            {
                if (updateType == UpdateType.SDCEVT_ALL || updateType == UpdateType.SDCEVT_TITLE)
                {
                    ddItemTitleBar.Title = mainDrawData.GetLabel();
                }

                if (updateType == UpdateType.SDCEVT_ALL || updateType == UpdateType.SDCEVT_VALUE2)
                {
                    if (mainDrawData.DoRefreshActions() == RETURNCODE.RETURN_SUCCESS) // Get data value from handle_array
                    {
                        sdcDisplayBox.Text = mainDrawData.GetDisplayValue();
                    }
                }
            }
            return false; // return whether to close the form or not
        }
        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (mainDrawData != null)
            {
                mainDrawData.SDCControlUpdateEvent -= SDCUpdateHelper;
            }
            base.Dispose(disposing);
        } // Dispose()
        #endregion Dispose
        #endregion methods
    } // class SDCDrawDisplayForm
} // namespace ALVENEX.SDCControls.Forms
