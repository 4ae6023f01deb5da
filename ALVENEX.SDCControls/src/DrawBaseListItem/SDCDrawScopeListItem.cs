using System;
using System.Windows.Forms;
using ALVENEX.Windows.Forms;
using ALVENEX.SDCControls.Forms;
using SDCModule.SDCDrawClass;
using ALVENEX.Resources;
using SDCModule;
#if PocketPC
using SelreFen.OS;
#endif
namespace ALVENEX.SDCControls.DrawBaseListItem
{
    public class SDCDrawScopeListItem : ALVENEX.SDCControls.DrawBaseListItem.SDCDrawBaseListItem
    {
        #region constructor
        public SDCDrawScopeListItem(SDCDrawScope baseData)
            : this()
        {
            ddDrawData = baseData;
            if (ddDrawData != null && !ddDrawData.IsDisposed)
            {
                base.HeadText = ddDrawData.GetLabel();
                if (baseData.GetType() == itemType.ITEM_VARIABLE_SCOPE)
                {
                    base.ItemStyle = ListItemStyle.None;
                }
                else
                {
                    base.ItemStyle = ListItemStyle.None;
                }
            }
        }
        protected SDCDrawScopeListItem()
            : base()
        {
        }
        #endregion

        #region internal event handler
        protected override void SDCBaseListItem_Tapped(object sender, EventArgs e)
        {
            // Display Variable in scope
            if (ddDrawData != null && !ddDrawData.IsDisposed)
            {
                SDCDrawScope scopeData = ddDrawData as SDCDrawScope;
                if (scopeData != null)
                {
                    using (SDCDrawScopeForm scopeForm = new SDCDrawScopeForm(scopeData))
                    {
                        if (scopeForm != null)
                        {
                            if (scopeForm.InitialForm())
                            {
                                scopeForm.ShowDialog();
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region destructor
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
            ddDrawData = null;

            base.Dispose(disposing);
        }
        #endregion
    }
}
