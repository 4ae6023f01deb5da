using System.Windows.Forms;
using ALVENEX.SDCControls.DrawBaseListItem;
using ALVENEX.SDCControls.Resources;
using ALVENEX.Windows.Forms;
using SDCModule;
using SDCModule.SDCDrawClass;
using SelreFen.OS;

namespace ALVENEX.SDCControls.Forms
{
    /// <summary>
    /// SDC Draw Bit enumeration display form
    /// </summary>
    public class SDCDrawBitEnumDisplayForm : SDCDrawItemListForm
    {
        #region Constructors
        /// <summary>
        /// protected constructor
        /// </summary>
        protected SDCDrawBitEnumDisplayForm()
        {
        }

        /// <summary>
        /// SDC Bit constructor
        /// </summary>
        /// <param name="ddData">SDCDrawBitEnum</param>
        public SDCDrawBitEnumDisplayForm(SDCDrawBitEnum ddData)
            : base(ddData, false)
        {
            // Disposed draw data is never subscribed to.
            if (this.mainDrawData != null && !this.mainDrawData.IsDisposed)
            {
                // Remove-then-add keeps at most one subscription of this handler.
                this.mainDrawData.SDCControlUpdateEvent -= this.SDCUpdateHelper;
                this.mainDrawData.SDCControlUpdateEvent += this.SDCUpdateHelper;
            }
        }
        #endregion

        /// <summary>
        /// Initial form
        /// </summary>
        public override bool InitialForm()
        {
            bool isSuccess = false;

            // Success simply mirrors the base initialization.
            if (base.InitialForm())
            {
                isSuccess = true;
            }
            return isSuccess;
        }

        /// <summary>
        /// override update method
        /// </summary>
        /// <param name="updateType">SDCModule.UpdateType</param>
        /// <param name="symbolID">Value changed variable symbol id</param>
        /// <returns>returns true if update succeeds</returns>
        protected override bool Update(SDCModule.UpdateType updateType, int symbolID)
        {
            // Only Visibility and Label updates refresh the title; all other update types are
            // ignored.
            if (this.mainDrawData != null && !this.mainDrawData.IsDisposed && (updateType == UpdateType.Visibility || updateType == UpdateType.Label))
            {
                this.ddItemTitleBar.Title = this.mainDrawData.GetLabel();
            }
            return false;
        }

        /// <summary>
        /// Realease unnecessary resources;
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources</param>        
        protected override void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (disposing)
            {
            }

            // This must run before base.Dispose, because the base clears mainDrawData when
            // disposing and the handler could then no longer be detached.
            if (this.mainDrawData != null)
            {
                this.mainDrawData.SDCControlUpdateEvent -= this.SDCUpdateHelper;
            }
            base.Dispose(disposing);
        }
    }
}
