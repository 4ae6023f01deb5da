/*
 * List item for a bit-enumerated draw object. The base class handles construction, and a tap
 * refills the object before a modal bit display form is built, initialized and shown.
 */
using System;
using ALVENEX.SDCControls.Forms;
using SDCModule;
using SDCModule.SDCDrawClass;

namespace ALVENEX.SDCControls.DrawLayoutListItem
{
    /// <summary>List item of a bit-enumerated variable: tapping it shows its bits.</summary>
    public class SDCDrawBitEnumListItem : SDCDrawLayoutListItem
    {
        public SDCDrawBitEnumListItem(SDCDrawBitEnum ddData)
            : base(ddData)
        {
        }

        protected override void SDCBaseListItem_Tapped(object sender, EventArgs e)
        {
            SDCDrawBitEnum bitEnum = this.ddDrawData as SDCDrawBitEnum;
            if (bitEnum != null && !bitEnum.IsDisposed)
            {
                // FillSelf runs with the object's own SymbolID, a new menuHist and a zero pointer
                // before the form is constructed, so the form is built from the object as it is
                // after this call.
                bitEnum.FillSelf(bitEnum.SymbolID, new menuHist(), IntPtr.Zero);
                using (SDCDrawBitEnumDisplayForm form = new SDCDrawBitEnumDisplayForm(bitEnum))
                {
                    if (form.InitialForm())
                    {
                        form.ShowDialog();
                    }
                }
            }
        }
    }
}
