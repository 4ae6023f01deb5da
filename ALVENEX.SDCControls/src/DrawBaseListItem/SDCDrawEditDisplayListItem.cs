using System;
using System.Windows.Forms;
using ALVENEX.SDCControls.Forms;
using SDCModule;
using SDCModule.SDCDrawClass;

namespace ALVENEX.SDCControls.DrawBaseListItem
{
    /// <summary>
    /// SDC Variable Edit Display List Item
    /// </summary>
    public class SDCDrawEditDisplayListItem : SDCDrawBaseListItem
    {
        /// <summary>
        /// SDCDrawEditDisplayListItem Constructor
        /// </summary>
        /// <param name="baseData">SDCDrawEditDisplay</param>
        public SDCDrawEditDisplayListItem(SDCDrawEditDisplay baseData)
            : this()
        {
            this.ddDrawData = baseData;
            // A null or disposed display leaves the head text at its default; the label is read
            // only from live data.
            if (this.ddDrawData != null && !this.ddDrawData.IsDisposed)
            {
                this.HeadText = this.ddDrawData.GetLabel();
            }
        }

        /// <summary>
        /// protected constructor
        /// </summary>
        protected SDCDrawEditDisplayListItem()
        {
        }

        #region Tapped Event handler

        /// <summary>
        /// Listitem Tapped event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Args</param>
        protected override void SDCBaseListItem_Tapped(object sender, EventArgs e)
        {
            if (this.ddDrawData != null && !this.ddDrawData.IsDisposed)
            {
                SDCDrawEditDisplay editDisplay = this.ddDrawData as SDCDrawEditDisplay;
                if (editDisplay != null)
                {
                    // The edit form is disposed when this block ends, whether or not the dialog
                    // was shown.
                    using (ALVENEX.SDCControls.Forms.SDCDrawEditDisplayForm frm = new ALVENEX.SDCControls.Forms.SDCDrawEditDisplayForm(this.ddDrawData as SDCDrawEditDisplay))
                    {
                        // The dialog opens only when InitialForm succeeds; on failure the list is
                        // not refreshed.
                        if (frm.InitialForm())
                        {
                            frm.ShowDialog();
                            // Runs after the modal dialog returns, so the list shows any value
                            // changed in the form.
                            this.UpdateList();
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Dispose resource(s)
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources</param> 
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
            }

            //Dispose unmanaged resources
            this.ddDrawData = null;
            // The draw data reference is dropped before base disposal, so a disposed item no
            // longer holds the edit display.
            base.Dispose(disposing);
        }
    }
}
