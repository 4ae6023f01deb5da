using System;
using System.Windows.Forms;
using ALVENEX.SDCControls.DrawBaseListItem;
using ALVENEX.SDCControls.Forms;
using SDCModule;
using SDCModule.SDCDrawClass;
namespace ALVENEX.SDCControls.DrawLayoutListItem
{
    /// <summary>
    /// SDC Draw Layout Listitem. Base on Menu.
    /// </summary>
    public class SDCDrawLayoutListItem : SDCDrawBaseListItem
    {
        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public SDCDrawLayoutListItem()
        {
        }

        /// <summary>
        /// constructor to set Draw Layout Data
        /// </summary>
        /// <param name="ddData">SDCDrawLayout</param>
        public SDCDrawLayoutListItem(SDCDrawLayout ddData)
            : this()
        {
            this.ddDrawData = ddData;
            // InitialListItem is virtual. A derived override runs here, before the derived
            // constructor body, so it must not depend on fields that body sets.
            this.InitialListItem();
        }

        #endregion

        /// <summary>
        /// Initial list item
        /// </summary>
        protected virtual void InitialListItem()
        {
            // Null or disposed layout data keeps the default head text.
            if (this.ddDrawData != null && !this.ddDrawData.IsDisposed)
            {
                this.HeadText = this.ddDrawData.GetLabel();
            }
        }

        /// <summary>
        /// Register Layout's Rebuild Event
        /// </summary>
        protected void RegisterRebuildEvent()
        {
            if (this.ddDrawData != null && !this.ddDrawData.IsDisposed)
            {
                SDCDrawLayout layout = this.ddDrawData as SDCDrawLayout;
                if (layout != null)
                {
                    // Remove-then-add keeps at most one subscription, however often this is
                    // called.
                    layout.SDCContainerRebuildEvent -= this.SDCRebuildHelper;
                    layout.SDCContainerRebuildEvent += this.SDCRebuildHelper;
                }
            }
        }

        /// <summary>
        /// Unregister Layout's Rebuild Event
        /// </summary>
        protected void UnRegisterRebuildEvent()
        {
            if (this.ddDrawData != null && !this.ddDrawData.IsDisposed)
            {
                SDCDrawLayout layout = this.ddDrawData as SDCDrawLayout;
                if (layout != null)
                {
                    layout.SDCContainerRebuildEvent -= this.SDCRebuildHelper;
                }
            }
        }

        /// <summary>
        /// Helper method for SDC layout's rebuild event
        /// </summary>
        public void SDCRebuildHelper()
        {
            // Invoke is synchronous: the thread raising the rebuild event blocks until Rebuild has
            // finished on the UI thread.
            this.Invoke(new MethodInvoker(() =>
            {
                this.Rebuild();
            }));
        }

        /// <summary>
        /// Does nothing by default; subclasses override it to rebuild their content.
        /// </summary>
        protected virtual void Rebuild()
        {
        }

        /// <summary>
        /// Release resources
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources</param>         
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
            }

            //Release unmanaged resources
            this.UnRegisterRebuildEvent();
            this.ddDrawData = null;
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Menu List Item
    /// </summary>
    public class SDCDrawMenuListItem : SDCDrawLayoutListItem
    {
        #region Constructors
        /// <summary>
        /// protected constructor
        /// </summary>
        protected SDCDrawMenuListItem()
        {
        }

        /// <summary>
        /// SDCDrawMenu construcor
        /// </summary>
        /// <param name="ddData">SDCDrawMenu</param>
        public SDCDrawMenuListItem(SDCDrawMenu ddData)
            : base(ddData)
        {
        }

        #endregion

        /// <summary>
        /// Override OnTapped event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        protected override void SDCBaseListItem_Tapped(object sender, EventArgs e)
        {
            if (this.ddDrawData != null && !this.ddDrawData.IsDisposed)
            {
                // Menu buttons are filled lazily on the first tap, only when the draw list is
                // empty. The sub-list opens even if the list is still empty afterwards.
                if (this.ddDrawData.DrawList.Count == 0)
                {
                    SDCDrawMenu menu = this.ddDrawData as SDCDrawMenu;
                    if (menu != null)
                    {
                        menu.FillButton();
                    }
                }

                // The sub-list form is shown only if its initialization succeeds, and is disposed
                // after the dialog closes.
                using (SDCDrawItemListForm subListForm = new SDCDrawItemListForm(this.ddDrawData, true))
                {
                    if (subListForm.InitialForm())
                    {
                        subListForm.ShowDialog();
                    }
                }
            }
        }
    }
}
