using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using SDCModule.SDCDrawClass;
using ALVENEX.SDCControls.Forms;
using SDCModule;
using ALVENEX.Windows.Forms;
using SelreFen.OS;
using SelreFen.IO.Log;
using ALVENEX.SDCControls.Resources;

namespace ALVENEX.SDCControls.DrawBaseListItem
{
    /// <summary>
    /// Base class to elements for those Draw-Struct/Union elements.
    /// </summary>
    public class SDCDrawBaseListItem : ALVENEX.SDCControls.Forms.SDCListItem
    {
        #region Constructors
        /// <summary>
        /// The protected constructor.
        /// </summary>
        protected SDCDrawBaseListItem()
        {
            // BackColor is read after this call, so UpdateHighlight can later restore the
            // unhighlighted color.
            InitializeComponent();
            //Save the original color so that we can use it when necessary.
            originalColor = BackColor;
            RegisterDeleteElementEvent();
        }

        /// <summary>
        /// regsiter the update event. 
        /// </summary>
        protected void RegisterUpdateEvent()
        {
            if (ddDrawData != null && !ddDrawData.IsDisposed)
            {
                //Make sure that only one control registered every time if any.
                ddDrawData.SDCControlUpdateEvent -= new SDCControlUpdateEventHandler(SDCUpdateHelper);
                // A new delegate for the same method and target compares equal, so the removal
                // above drops an earlier subscription from this control and only one remains.
                ddDrawData.SDCControlUpdateEvent += new SDCControlUpdateEventHandler(SDCUpdateHelper);
            }
        }

        /// <summary>
        /// Update the highlight backcolor of this control sets.
        /// </summary>
        protected virtual void UpdateHighlight()
        {
            UIHelper.UIThread(this, delegate
                {
                    // The highlight color marks a display value that differs from the stored one.
                    // Otherwise the color captured in the constructor comes back.
                    if (ddDrawData != null && !ddDrawData.IsDisposed)
                    {
                        if (ddDrawData.IsDataBaseDisplayValueChanged())
                        {
                            BackColor = SDCControlResourceManager.HighlightColor;
                        }
                        else
                        {
                            BackColor = originalColor;
                        }
                    }
                });
        }

        /// <summary>
        /// Unregister when unused.
        /// </summary>
        protected void UnRegisterUpdateEvent()
        {
            if (ddDrawData != null && !ddDrawData.IsDisposed)
            {
                ddDrawData.SDCControlUpdateEvent -= new SDCControlUpdateEventHandler(SDCUpdateHelper);
            }
        }

        /// <summary>
        /// Helper method for updating. Actually there're two kinds of update mechanisms:
        /// 1. By user force-update, that's by Right-Button
        /// 2. Built-in scan-rate update. That's by "Package_Scheduler". 
        /// Update the control by different SDC update type.
        /// </summary>
        protected bool SDCUpdateHelper(UpdateType updateType, int symbolID)
        {
            // A disposed control that still receives updates detaches itself, so the data item
            // stops calling it. The result is always false, whatever Update returns.
            if (!base.IsDisposed)
            {
                Update(updateType, symbolID);
            }
            else
            {
                UnRegisterUpdateEvent();
            }
            return false;
        }

        /// <summary>
        /// Update the control by different SDC update type.
        /// </summary>
        protected virtual bool Update(SDCModule.UpdateType updateType, int symbolID)
        {
            // Base items ignore updates; derived items override this.
            return false;
        }

        /// <summary>
        /// Update the List. Because some control are links to other it means they are linked and
        /// when ones event are fired others should be update. 
        /// If the current updated item is Variable and it has Write as one ID,
        /// update the other controls which has the same WAO-ID;
        /// If the current updated item has dynamic properties that reference "my control",
        /// update the control points. 
        /// </summary>
        protected void UpdateList()
        {
            // Refreshes every list item under the same parent, this one included, with symbol ID
            // -1. Without a parent nothing is refreshed.
            if (this.Parent != null)
            {
                foreach (Control control in this.Parent.Controls)
                {
                    if (control is SDCDrawBaseListItem)
                    {
                        (control as SDCDrawBaseListItem).Update(UpdateType.DISPLAY_AND_VALUE_AND_ACTIONS, -1);
                    }
                }
            }
        }

        #endregion

        #region Override Methods
        /// <summary>
        /// For highlight control.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        /// <summary>
        /// Init.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SDCDrawBaseListItem
            // 
            this.Size = new System.Drawing.Size(530, 55);
            this.Tapped += new System.EventHandler(this.SDCBaseListItem_Tapped);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Every control has to override this properties.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void SDCBaseListItem_Tapped(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the Tap Gesture
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTap(GestureEventArgs e)
        {
            //To resolve the "selecting previously focussed control" bug, an "Enabled" check is done.
            if (Enabled)
            {
                // Enabled is also false when a containing form is disabled, so taps on items of a
                // form that SDCBaseForm is closing are dropped.
                base.OnTap(e);
            }
        }

        #endregion

        #region Common methods for form switching
        /// <summary>
        /// Run the write as one form and once it's done, update the list.
        /// </summary>
        /// <param name="waoID"></param>
        protected DialogResult RunWriteAsOneForm(uint waoID)
        {
            // Cancel is returned when the form fails to initialise, and the list is refreshed only
            // on OK. The using block disposes the form, which is what carries a CloseAllForms
            // chain on to the next form.
            DialogResult result = DialogResult.Cancel;
            using (SDCWriteAsOneForm writeAsOneForm = new SDCWriteAsOneForm(waoID))
            {
                if (writeAsOneForm.InitialForm())
                {
                    result = writeAsOneForm.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        UpdateList();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Run the draw edit form and once it's done, update the list.
        /// </summary>
        protected DialogResult RunEditForm()
        {
            DialogResult result = DialogResult.Cancel;
            uint waoID = ddDrawData.GetWAORelationID();
            // A nonzero write-as-one relation opens the group form; zero edits this item alone.
            if (waoID != 0)
            {
                result = RunWriteAsOneForm(waoID);
            }
            else
            {
                result = SDCVariableBaseForm.RunVariableEditForm(ddDrawData.GetItem(), false, true);
            }
            return result;
        }

        #endregion

        #region For DeleteElement event
        public void RegisterDeleteElementEvent()
        {
            if (ddDrawData != null && !IsDisposed)
            {
                //Make sure that only one control registered every time if any.
                ddDrawData.SDCControlDeleteElementEvent -= new SDCControlDeleteElementEventHandler(this.SDCDeleteElementHelper);
                ddDrawData.SDCControlDeleteElementEvent += new SDCControlDeleteElementEventHandler(this.SDCDeleteElementHelper);
            }
        }

        public void UnRegisterDeleteElementEvent()
        {
            if (ddDrawData != null && !ddDrawData.IsDisposed)
            {
                ddDrawData.SDCControlDeleteElementEvent -= this.SDCDeleteElementHelper;
            }
        }

        /// <summary>
        /// Helper method for deleting an element. 
        /// </summary>
        /// <param name="symbolID"></param>
        public void SDCDeleteElementHelper(uint symbolID)
        {
            // A disposed control detaches itself instead of handling the deletion.
            if (!base.IsDisposed)
            {
                DeleteElement(symbolID);
            }
            else
            {
                UnRegisterDeleteElementEvent();
            }
        }

        /// <summary>
        /// Delete control
        /// </summary>
        /// <param name="symbolID"></param>
        protected virtual void DeleteElement(uint symbolID)
        {
            //Host the control.
            if (this.Parent != null)
            {
                // The control is detached from its parent before disposal so the list no longer
                // holds it.
                this.Parent.Controls.Remove(this);
            }
            //Clear the memory.
            this.Dispose();
        }

        #endregion

        #region Public fields
        /// <summary>
        /// DD-Item Data
        /// </summary>
        public SDCDrawBase ddDrawData { get; set; }

        #endregion

        #region Protected fields
        protected Color originalColor;
        #endregion

        #region IDispose

        protected override void Dispose(bool disposing)
        {
            // Both data-item subscriptions are dropped before base disposal, so the data item no
            // longer references this control.
            UnRegisterDeleteElementEvent();
            UnRegisterUpdateEvent();
            base.Dispose(disposing);
        }
        #endregion

        protected delegate void MethodInvoker();
    }

}
