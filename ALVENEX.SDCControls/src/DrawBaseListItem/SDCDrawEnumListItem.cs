using System;
using SDCModule.SDCDrawClass;
using ALVENEX.SDCControls.Forms;
using SDCModule;

namespace ALVENEX.SDCControls.DrawBaseListItem
{
    /// <summary>
    /// Derived class of our Customized SDCListItem, this item specify for Struct def with enumeration. 
    /// </summary>
    public class SDCDrawEnumListItem : SDCDrawBaseListItem
    {
        /// <summary>
        /// Constructor for Struct def with enumeration.
        /// </summary>
        public SDCDrawEnumListItem(SDCDrawEnum baseData):this()
        {
            // Null or disposed data leaves the item blank, with no update subscription.
            ddDrawData = baseData;
            if (ddDrawData != null && !ddDrawData.IsDisposed)
            {
                RegisterUpdateEvent();
                // ALL fills the label, display value and highlight once at construction.
                Update(UpdateType.ALL,-1);
            }
        }

        protected SDCDrawEnumListItem()
        {

        }

        #region Override Method
        /// <summary>
        /// Update the control by different SDC update type.
        /// </summary>
        protected override bool Update(SDCModule.UpdateType updateType, int symbolID)
        {
            bool ret = false;
            if (ddDrawData != null && !ddDrawData.IsDisposed)
            {
                //Here it determine what kind of update we 
                //should take. For those update API such as "update all, " we should update all 
                //elements and invalidate it. Some other API might only update a 
                //slide element related to the action we have taken.
                if (updateType == UpdateType.ALL ||
                    updateType == UpdateType.DISPLAY)
                {
                    // ALL and DISPLAY rebuild the label and tail text, while ALL and
                    // DISPLAY_AND_VALUE_AND_ACTIONS rerun the item's refresh actions. UpdateList
                    // uses the latter, so linked siblings refresh their values without
                    // relabelling.
                    UpdateStructure();
                }

                if (updateType == UpdateType.ALL ||
                    updateType == UpdateType.DISPLAY_AND_VALUE_AND_ACTIONS)
                {
                    UpdateOneValue();
                }
                Invalidate();
            }
            return ret;
        }
        /// <summary>
        /// For DD with enum structure. We need to update the UI, its label and display as the headtext and tailtext
        /// accordingly.
        /// </summary>
        protected void UpdateStructure()
        {
            this.HeadText = ddDrawData.GetLabel();
            this.TailText = ddDrawData.GetDisplayValue();
            Invalidate();
        }
        
        /// <summary>
        /// Helper Method that allow the current element to update its value from FW-Agent. 
        /// This will be activated by "Action" event from Linked element.
        /// </summary>
        protected void UpdateOneValue()
        {
            //For "Variable" of any "Action" to TailText.
            if (ddDrawData.DoRefreshActions() == RETURNCODE.EXECUTION_SUCCESS)
            {
                // The tail text changes only when the refresh actions succeed; the highlight is
                // re-evaluated either way.
                this.TailText = ddDrawData.GetDisplayValue();
            }
            UpdateHighlight();
        }
        /// <summary>
        /// This is the control events for ddDrawVariable. We need to invoke the corresponding draw forms.
        /// </summary>
        protected override void SDCBaseListItem_Tapped(object sender, EventArgs e)
        {
            if (ddDrawData != null && !ddDrawData.IsDisposed)
            {
                //Real-time variable value can not be writent.
                if (ddDrawData.IsReadOnlyRealTime())
                {
                    // Real-time read-only items open a display form. The using block disposes it
                    // after ShowDialog, or at once if InitialForm fails.
                    using (SDCDrawDisplayForm variableDisplayForm = new SDCDrawDisplayForm(ddDrawData))
                    {
                        if (variableDisplayForm.InitialForm())
                        {
                            variableDisplayForm.ShowDialog();
                        }
                    }
                }
                else
                {
                    //Configurable variable>  where write is done in Form2
                    if (RunEditForm() == System.Windows.Forms.DialogResult.OK)
                    {
                        // Siblings are refreshed only when the edit ended with OK.
                        UpdateList();
                    }
                }
            }
        }
        #endregion

        #region IDispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
            //Unregister the event.
            UnRegisterUpdateEvent();
            ddDrawData = null;
            //Base dispose
            base.Dispose(disposing);
        }
        #endregion

    }

}
