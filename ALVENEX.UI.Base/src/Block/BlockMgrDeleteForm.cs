/*
 * Shows a form that lists every stored block. Tapping a row toggles it in or out of a set marked
 * for deletion, and a confirmed delete removes the marked blocks. The list box pulls rows in pages
 * through PageList_GetPageData, draws each row's name and date, and asks GetTailImage for a
 * checked or unchecked mark. After a confirmed delete, the block list is reloaded from storage so
 * the rows match what remains.
 */
using System.Collections.Generic;
using ALVENEX.Module;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Components;
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Core;
using ALVENEX.Module.Controller.Blocks;

namespace ALVENEX.UI.Base.Block
{
    public partial class BlockMgrDeleteForm : ucForm
    {
        /// <summary>
        /// Holds every block loaded by GetBlocks, and is the list box's data source.
        /// </summary>
        private List<BlockStyle> blocks = new List<BlockStyle>();
        /// <summary>
        /// Holds the blocks marked for deletion. They are the same instances as in blocks, so the
        /// Contains checks match by reference.
        /// </summary>
        private List<BlockStyle> dblocks = new List<BlockStyle>();
        private ucListBox lbBlocks = new ucListBox();
        public BlockMgrDeleteForm()
        {
            InitializeComponent();

            SuspendLayout();

            titleBar.Title = StringsManager.GetString("ATC_DeleteMgr");
            // With DialogResult None, tapping the bottom button does not close the form. It only
            // runs GoToDelete_Click.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(GoToDelete_Click);

            lbBlocks.Location = new Point(0, 60);
            lbBlocks.Size = new Size(540, 420);
            lbBlocks.Parent = this;
            lbBlocks.AutoScroll = true;

            // Must run before TotalItemCount is set, because the count comes from the loaded list.
            GetBlocks();
            lbBlocks.TotalItemCount = blocks.Count;
            lbBlocks.GetData = PageList_GetPageData;
            lbBlocks.DrawItem = PageList_OnDrawItem;
            lbBlocks.OnItemClicked = PageList_OnItemClicked;
            lbBlocks.Visible = true;
            lbBlocks.GetTailImage = GetTailImage;

            lbBlocks.Name = "lbBlocks";

            ResumeLayout(false);
        }

        private void GetBlocks()
        {
            blocks.Clear();
            string[] fileNames = BlockMgr.GetFilesNames();
            foreach (string fileName in fileNames)
            {
                blocks.Add(BlockMgr.GetBlockStyle(fileName));
            }
        }

        private Image GetTailImage(LBItem item)
        {
            return dblocks.Contains(item.BindingContext as BlockStyle) ? ImagesManager.List_Checked : ImagesManager.List_UnChecked;
        }

        /// <summary>
        /// Clamps the page at the end of the list. For example, with 25 blocks, index 20 and count
        /// 10, size becomes 5 and blocks 20 to 24 are returned.
        /// </summary>
        private List<object> PageList_GetPageData(int index, int count)
        {
            int total = blocks.Count;
            int size = (index + count) > total ? total - index : count;

            return blocks.GetRange(index, size).ConvertAll<object>(x => x);
        }

        private void PageList_OnDrawItem(Graphics g, LBItem lbItem)
        {
            BlockStyle blockStyle = lbItem.BindingContext as BlockStyle;
            g.DrawString(blockStyle.Name, lbItem.TextFont, lbItem.TextBrush, lbItem.Rect, ucGenericPageList<string, string>.MiddleLeftFormat);
            g.DrawString(blockStyle.Date.ToDateString(), lbItem.TextFont, lbItem.TextBrush, lbItem.Rect, ucGenericPageList<string, string>.MiddleRightFormat);
        }

        /// <summary>
        /// Toggles membership in dblocks and updates the row's mark right away. The list box is
        /// then refreshed so the change is drawn.
        /// </summary>
        private void PageList_OnItemClicked(LBItem item)
        {
            BlockStyle blockStyle = item.BindingContext as BlockStyle;
            if (dblocks.Contains(blockStyle))
            {
                dblocks.Remove(blockStyle);
                item.TailImage = ImagesManager.List_UnChecked;
            }
            else
            {
                dblocks.Add(blockStyle);
                item.TailImage = ImagesManager.List_Checked;
            }
            lbBlocks.TotalItemCount = blocks.Count;
            lbBlocks.Update();
        }

        private void GoToDelete_Click(object sender, EventArgs e)
        {
            // Nothing is deleted unless the user confirms with OK.
            if (IMessageBox.Show(StringsManager.GetString("ATC_Task_Msg_AskToDeleteSelectedResults"), StringsManager.GetString("ATC_Setup_BlockMgr"),
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                foreach (BlockStyle blockStyle in dblocks)
                {
                    // Blocks are deleted by name, so the name must identify the stored block.
                    BlockMgr.DeleteBlock(blockStyle.Name);
                }
                // Reloads from storage and resets the count, so the list shows only the blocks
                // left after the deletes.
                GetBlocks();
                lbBlocks.TotalItemCount = blocks.Count;
                lbBlocks.Update();
            }
        }
    }
}
