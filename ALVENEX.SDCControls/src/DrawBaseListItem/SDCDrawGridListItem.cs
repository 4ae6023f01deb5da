/*
 * List item that wraps a grid draw object. The constructor stores the grid and shows its label,
 * and a tap builds a grid form that is shown modally only when its InitialForm succeeds.
 */
using System;
using ALVENEX.SDCControls.Forms;
using SDCModule.SDCDrawClass;

namespace ALVENEX.SDCControls.DrawBaseListItem
{
    /// <summary>List item of a grid: tapping it shows the grid.</summary>
    public class SDCDrawGridListItem : SDCDrawBaseListItem
    {
        public SDCDrawGridListItem(SDCDrawGrid baseData)
        {
            this.ddDrawData = baseData;
            // A null or disposed grid is still stored, but the item then has no head text.
            if (baseData != null && !baseData.IsDisposed)
            {
                this.HeadText = baseData.GetLabel();
            }
        }

        protected override void SDCBaseListItem_Tapped(object sender, EventArgs e)
        {
            SDCDrawGrid grid = this.ddDrawData as SDCDrawGrid;
            // The grid is checked again at tap time, so a grid disposed after construction opens
            // nothing.
            if (grid != null && !grid.IsDisposed)
            {
                // The using block disposes the form after ShowDialog returns, because closing a
                // modal WinForms dialog does not dispose it.
                using (SDCDrawGridForm form = new SDCDrawGridForm(grid))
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
