/*
 * Lists every stored block style in a paged list box and works in one of two modes chosen at
 * construction. In select mode a tap stores the tapped BlockStyle in CurrentBlock and closes the
 * dialog with OK. Otherwise a tap opens BlockCalibrationForm for that block, and toolbar buttons
 * add a new block or open a delete form behind an optional password check. After each of those
 * dialogs closes, GetBlocks reloads the list from BlockMgr and the list box item count is reset.
 * Rows are pulled on demand through PageList_GetPageData and painted by PageList_OnDrawItem.
 */
namespace ALVENEX.UI.Base.Block
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using ALVENEX.Core;
    using ALVENEX.Module.Controller.Blocks;
    using ALVENEX.Resources;
    using ALVENEX.UI.Components;
    using ALVENEX.Windows.Forms;

    #endregion

    public class BlockMgrForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucToolButton btnDelete;
        private ucToolButton btnAdd;
        private System.ComponentModel.IContainer components = null;
        #region Constructor

        private ucListBox lbBlocks = new ucListBox();
        /// <summary>
        /// Backing store the list box pages through; lbBlocks.TotalItemCount must be set to its
        /// Count after every reload.
        /// </summary>
        private List<BlockStyle> blocks = new List<BlockStyle>();
        /// <summary>
        /// Initializes a new instance of the <see cref="BlockMgrForm"/> class.
        /// </summary>
        public BlockMgrForm(bool isSelect)
        {
            // Must run first because it creates btnAdd and btnDelete, which are configured further
            // down.
            this.InitializeComponent();

            this.SuspendLayout();

            // The blocks are loaded before TotalItemCount is read from their count.
            this.GetBlocks();
            lbBlocks.Location = new Point(0, 60);
            lbBlocks.Size = new Size(540, 420);
            lbBlocks.Parent = this;
            lbBlocks.AutoScroll = true;
            this.lbBlocks.TotalItemCount = blocks.Count;
            this.lbBlocks.GetData = new ucListBox.GetDataHandler(this.PageList_GetPageData);
            this.lbBlocks.DrawItem = new ucListBox.DrawItemHandler(this.PageList_OnDrawItem);
            // isSelect picks the tap handler: listSelected returns a choice, and
            // PageList_OnItemClicked opens calibration.
            this.lbBlocks.OnItemClicked = isSelect ? new ucListBox.OnItemClickedHanlder(this.listSelected) : new ucListBox.OnItemClickedHanlder(this.PageList_OnItemClicked);
            this.lbBlocks.Visible = true;

            this.lbBlocks.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);
            this.lbBlocks.Name = "lbBlocks";
            // In select mode both edit buttons are hidden, so the list can only be picked from.
            this.btnDelete.Visible = !isSelect;
            this.btnDelete.Image = ImagesManager.File_Delete;
            this.btnAdd.Visible = !isSelect;
            this.btnAdd.Image = ImagesManager.File_Add;
            this.ResumeLayout(false);
        }
        private void GetBlocks()
        {
            // Clearing first keeps a reload from duplicating entries; one BlockStyle is added per
            // file name, in the order BlockMgr returns them.
            blocks.Clear();
            string[] fileNames = BlockMgr.GetFilesNames();
            foreach (string name in fileNames)
            {
                blocks.Add(BlockMgr.GetBlockStyle(name));
            }
        }
        private static Image GetTailImage(LBItem item)
        {
            return null;
        }

        #endregion

        #region Private Member

        private List<object> PageList_GetPageData(int index, int count)
        {
            int total = blocks.Count;

            // The count is clamped to the items left. For example, with total 25, index 20 and
            // count 10 it gives 25 - 20 = 5, so GetRange(20, 5) returns the last five instead of
            // throwing.
            int indexCount = index + count > total ? total - index : count;

            var list = blocks.GetRange(index, indexCount);

            // The list box expects List<object>; the elements are the same BlockStyle references.
            var result = list.ConvertAll<object>(x => x);

            return result;

        }

        private void PageList_OnDrawItem(Graphics g, LBItem lbItem)
        {
            // BindingContext carries the BlockStyle that PageList_GetPageData handed out for this
            // row.
            var obj = lbItem.BindingContext as BlockStyle;

            // The name fills the whole row on the left; the date goes in the top half and the note
            // in the bottom half, both right-aligned.
            g.DrawString(obj.Name, lbItem.TextFont, lbItem.TextBrush, lbItem.Rect, ucGenericPageList<string, string>.MiddleLeftFormat);
            g.DrawString(obj.Date.ToDateString(), lbItem.TextFont, lbItem.TextBrush, new RectangleF(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width, lbItem.Rect.Height / 2), ucGenericPageList<string, string>.MiddleRightFormat);
            g.DrawString(obj.Note, lbItem.TextFont, lbItem.TextBrush, new RectangleF(lbItem.Rect.X, lbItem.Rect.Y + (lbItem.Rect.Height / 2), lbItem.Rect.Width, lbItem.Rect.Height / 2), ucGenericPageList<string, string>.MiddleRightFormat);
        }

        private void PageList_OnItemClicked(LBItem item)
        {
            using (BlockCalibrationForm dlg = new BlockCalibrationForm(item.BindingContext as BlockStyle))
            {
                dlg.Title = StringsManager.GetString("ATC_Setup_BlockMgr_BlockCal");
                // The result is ignored; the list is reloaded however the dialog closed.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                }
                this.GetBlocks();
                this.lbBlocks.TotalItemCount = blocks.Count;
                this.lbBlocks.Update();
            }
        }
        #endregion

        #region Public Property

        public BlockStyle CurrentBlock { get; private set; }

        private void listSelected(LBItem item)
        {
            this.CurrentBlock = item.BindingContext as BlockStyle;
            // CurrentBlock is set before DialogResult, because assigning DialogResult closes a
            // modal form and the caller reads CurrentBlock afterward.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        #endregion

        #region Public Helper
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // With block data security on, the delete form opens only if the password check
            // against DataPassword and the manufacturer admin password passes.
            if (AuthorityManager.EnabledBlockDataSecurity)
            {
                var ps = AuthorityManager.DataPassword;
                if (!AuthorityManagerHelper.CheckPassword(ps, new string[] { AuthorityManager.FacturerAdminPassword }, null)) return;
            }

            using (var f = new BlockMgrDeleteForm())
            {
                f.ShowDialog();
                this.GetBlocks();
                this.lbBlocks.TotalItemCount = this.blocks.Count;
                this.lbBlocks.Update();
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // A blank BlockStyle is handed to calibration, and the list is then rebuilt from
            // BlockMgr, so it shows only what was stored.
            BlockStyle block = new BlockStyle();
            using (BlockCalibrationForm dlg = new BlockCalibrationForm(block))
            {
                dlg.Title = StringsManager.GetString("ATC_Setup_BlockMgr_BlockCal");
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                }
                this.GetBlocks();
                this.lbBlocks.TotalItemCount = blocks.Count;
                this.lbBlocks.Update();
            }
        }

        #endregion
        #region Windows 窗体设计器生成的代码
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.btnAdd = new ALVENEX.Windows.Forms.ucToolButton();
            this.btnDelete = new ALVENEX.Windows.Forms.ucToolButton();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = true;
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnAdd);
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            // 
            // btnAdd
            // 
            this.btnAdd.IsDownBorder = true;
            this.btnAdd.Location = new System.Drawing.Point(8, 80);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(80, 80);
            this.btnAdd.TabIndex = 3;
            this.btnAdd.TransParent = false;
            this.btnAdd.Tapped += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new System.Drawing.Point(8, 161);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(80, 80);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.TransParent = false;
            this.btnDelete.Tapped += new System.EventHandler(this.btnDelete_Click);
            // 
            // BlockMgrForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "BlockMgrForm";
            this.Text = "BlockMgrForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            // Title reads and writes straight through to the title bar.
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }


        #endregion
    }
}
