using System;
using System.Windows.Forms;
using ALVENEX.SDCControls.Forms;
using SDCModule;
using SDCModule.SDCDrawClass;

namespace ALVENEX.SDCControls.DrawBaseListItem
{
    /// <summary>
    /// SDC Method List Item
    /// </summary>
    public class SDCDrawMethodListItem : SDCDrawBaseListItem
    {
        /// <summary>
        /// SDCDrawMethodListItem Constructor
        /// </summary>
        /// <param name="baseData">SDCDrawMethod</param>
        public SDCDrawMethodListItem(SDCDrawMethod baseData)
            : this()
        {
            this.ddDrawData = baseData;
            // A null or disposed method leaves the head text at its default.
            if (this.ddDrawData != null && !this.ddDrawData.IsDisposed)
            {
                this.HeadText = this.ddDrawData.GetLabel();
            }
        }

        /// <summary>
        /// protected constructor
        /// </summary>
        protected SDCDrawMethodListItem()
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
                SDCDrawMethod method = this.ddDrawData as SDCDrawMethod;
                if (method != null)
                {
                    SDCMethodSupport methodSupport = SDCModule.SDCModule.SDCInstance.MethodSupport as SDCMethodSupport;
                    // Once ExecuteMethod returns, the main form's most recent form is activated
                    // and raised, so it is back on top afterwards.
                    method.ExecuteMethod();
                    SDCBaseForm lastForm = SDCMainForm.SDCMainFormInstance.GetLastForm();
                    // When the main form reports no last form, nothing is activated.
                    if (lastForm != null)
                    {
                        lastForm.Activate();
                        lastForm.BringToFront();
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
            // The method reference is dropped before base disposal.
            base.Dispose(disposing);
        }
    }
}
