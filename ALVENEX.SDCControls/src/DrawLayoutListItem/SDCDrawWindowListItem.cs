/*
 * A list item for a draw window whose head text is the window's label. Tapping it fills the
 * window's data, shows an item list form as a modal dialog, and then calls Destroy again. The
 * constructor registers the rebuild event and calls Destroy with the window's SymbolID. Dispose
 * unregisters that event.
 */
using System;
using System.Windows.Forms;
using SDCModule;
using SDCModule.SDCDrawClass;
using ALVENEX.Windows.Forms;
using ALVENEX.SDCControls.BaseComponent;
using ALVENEX.SDCControls.Forms;

namespace ALVENEX.SDCControls.DrawLayoutListItem
{
    public class SDCDrawWindowListItem : SDCDrawLayoutListItem
    {
        #region fields
        /// <summary>
        /// Parameterless constructor for subclasses; unlike the public constructor it registers no
        /// rebuild event.
        /// </summary>
        protected SDCDrawWindowListItem() { }
        #endregion fields
        #region constructor
        public SDCDrawWindowListItem(SDCDrawWindow ddData)
            : base(ddData)
        {
            // keeps the SDCDrawWindow.DrawList name from disappearing on update
            if (ddDrawData != null && !ddDrawData.IsDisposed)
            {
                // Registration happens only when the data exists and is not disposed, so Dispose's
                // unregister may have nothing to remove.
                RegisterRebuildEvent();
                ddDrawData.Destroy(ddDrawData.SymbolID);
            }
        }
        #endregion
        #region methods
        protected override void Rebuild()
        {
            if (ddDrawData != null && !ddDrawData.IsDisposed)
            {
                // Copies the window's current label into the head text; it does nothing once the
                // data is null or disposed.
                HeadText = ddDrawData.GetLabel();
            }
        }
        protected override void SDCBaseListItem_Tapped(object sender, EventArgs e)
        {
            if (ddDrawData != null && !ddDrawData.IsDisposed)
            {
                if (ddDrawData.DrawList.Count > 0) // DrawList may not yet be destroyed
                {
                    ddDrawData.Destroy(ddDrawData.SymbolID);
                }
                // The history's parent style combines the WINDOW and PROGRESSONLY flags for this
                // fill, and IntPtr.Zero is passed as the third argument.
                menuHist hist = new menuHist();
                hist.parentStyle = menuItemDrawingStyles.WINDOW | menuItemDrawingStyles.PROGRESSONLY;
                ddDrawData.FillSelf(ddDrawData.SymbolID, hist, IntPtr.Zero);
                // The dialog opens only if InitialForm succeeds; the form's rebuild event is
                // registered only while it is shown, and the using block disposes the form
                // afterwards.
                using (SDCDrawItemListForm itemsForm = new SDCDrawItemListForm(ddDrawData, true))
                {
                    if (itemsForm.InitialForm())
                    {
                        itemsForm.RegisterRebuildEvent();
                        itemsForm.ShowDialog();
                        itemsForm.UnRegisterRebuildEvent();
                    }
                }
                // Disposal is checked again after the dialog closes, so after each tap the window
                // is left destroyed, as the constructor leaves it.
                if (ddDrawData != null && !ddDrawData.IsDisposed) ddDrawData.Destroy(ddDrawData.SymbolID);
            }
        }
        // Dispose override
        protected override void Dispose(bool disposing)
        {
            // Releases the rebuild registration made in the constructor before base disposal.
            UnRegisterRebuildEvent();
            base.Dispose(disposing);
        }
        #endregion methods
    } // class SDCDrawWindowListItem
} // namespace ALVENEX.SDCControls.DrawLayoutListItem
