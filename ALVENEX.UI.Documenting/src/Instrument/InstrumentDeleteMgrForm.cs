/*
 * Lists instrument headers in a paged list with a check mark on each row, and deletes either the
 * checked instruments or all of them after the user confirms. The list box fetches pages through
 * GetData, draws rows with DrawItem and toggles rows through OnItemClicked, which keeps
 * selectedItems in step with each row's tail image. The item count and the page loading both
 * branch on InstrumentManager.IsSearchState and use the constructor's search condition, so the
 * count and the loaded pages come from the same source. Deleting the selection re-counts and
 * scrolls to the top. Deleting everything zeroes the count and sets the form's DialogResult to OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Resources.Themes;
using ALVENEX.Windows.Forms;

using SelreFen.Application.Core;
using ALVENEX.Documenting;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Serialization.DIInstruments;
using ALVENEX.UI.Components;
using SelreFen.OS;

namespace ALVENEX.UI.Documenting.Instrument
{
    public class InstrumentDeleteMgrForm : ucForm
    {
        #region constructor
        /// <summary>
        /// InitializeComponent must run first, because toolBar and btnDeleteAll are created there
        /// and are used on the next lines.
        /// </summary>
        public InstrumentDeleteMgrForm(InstrumentSearchCondition _searchCondition)
        {
            InitializeComponent();
            SuspendLayout();
            // The tool bar's bottom button is the "delete selected" trigger; "delete all" has its
            // own button.
            toolBar.BottomButton.Image = ALVENEX.Resources.ImagesManager.File_Delete;
            toolBar.BottomButton.Tapped += new System.EventHandler(this.btnDelete_Click);
            this.btnDeleteAll.Image = ALVENEX.Resources.ImagesManager.File_SelectAll;
            searchCondition = _searchCondition;

            _listBox = new ucListBox(true);
            _listBox.ItemStyle = ListItemStyle.Custom;
            _listBox.GetData = new ucListBox.GetDataHandler(this.GetData);
            _listBox.DrawItem = new ucListBox.DrawItemHandler(this.DrawItem);
            _listBox.OnItemClicked = new ucListBox.OnItemClickedHanlder(this.OnItemClicked);
            _listBox.GetTailImage = new ucListBox.GetTailImageHandler(this.GetTailImage);

            // The list fills the area left of the tool bar: the form is 640 by 480 and the tool
            // bar starts at x = 540, so the list is 540 wide, and 60 + 420 reaches the bottom edge
            // at 480.
            _listBox.Location = new System.Drawing.Point(0,60);
            _listBox.Size = new System.Drawing.Size(540, 420);
            _listBox.Visible = true;

            // This must use the same search-or-all choice as GetData, or the count would not match
            // the rows that can be loaded.
            if (InstrumentManager.IsSearchState)
                _listBox.TotalItemCount = InstrumentManager.GetSearchInstrumentCount(searchCondition);
            else
                _listBox.TotalItemCount = InstrumentManager.GetInstrumentCount();

            _listBox.Parent = this;

            _listBox.Update();
            ResumeLayout(false);
        }
        #endregion

        #region event
        /// <summary>
        /// Builds the ID list from the checked headers in the order they were checked.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            List<Guid> ids = new List<Guid>();
            for (int i = 0; i < selectedItems.Count; i++)
            {
                ids.Add(selectedItems[i].Id);
            }

            // With nothing checked, the list is empty and no prompt appears.
            if (ids != null && ids.Count > 0)
            {
                if (IMessageBox.Show(StringsManager.GetString("ATC_Task_Msg_AskToDeleteSelectedInstruments"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) ==
                    DialogResult.OK)
                {
                    // DeleteInstruments takes string IDs, so each Guid is converted to text.
                    InstrumentManager.DeleteInstruments(ids.ConvertAll<string>(x => x.ToString()).ToArray());
                    // The count is re-queried after the deletion, and the view scrolls back to 0
                    // so it shows the start of the shorter list.
                    if (InstrumentManager.IsSearchState)
                        _listBox.TotalItemCount = InstrumentManager.GetSearchInstrumentCount(searchCondition);
                    else
                        _listBox.TotalItemCount = InstrumentManager.GetInstrumentCount();
                    _listBox.ScrollerPos = 0;
                    _listBox.Update();
                    // The cleared headers have been deleted; rows loaded after this start
                    // unchecked through GetTailImage.
                    selectedItems.Clear();
                }
            }
        }

        /// <summary>
        /// Splits the row, minus 10 pixels on the right, into two columns of width (rt.Width − tail
        /// image width) / 2 and two half-height lines. For example, a 540-wide row with a 40-wide
        /// tail image gives rt 530 wide and columns 245 wide. The left column shows the name over
        /// the category, and the right column shows the serial number over the creation time,
        /// right-aligned.
        /// </summary>
        private void DrawItem(Graphics g, LBItem lbItem)
        {
            Rectangle rt = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
            // This expects the DIInstrumentHeader objects that GetData returns as each row's
            // BindingContext.
            DIInstrumentHeader task = lbItem.BindingContext as DIInstrumentHeader;
            Font titleFont = lbItem.TextFont;
            Font subTitleFont = lbItem.SecondTextFont;
            Brush brush = lbItem.TextBrush;
            int width = (rt.Width - lbItem.TailImage.Width) / 2;
            int height = rt.Height / 2;
            g.DrawString(task.Name, titleFont, brush, new Rectangle(rt.Left + 4, rt.Top, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
            // The category's enum description is used as a resource key and then localized.
            g.DrawString(StringsManager.GetString(EnumDescription.GetEnumDescription(task.Category)), subTitleFont, brush,
                new Rectangle(rt.Left + 4, rt.Top + height, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
            g.DrawString(task.SN, titleFont, brush, new Rectangle(rt.Left + width, rt.Top, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleRightFormat);
            g.DrawString(DateTimeEx.ToDateTimeString(task.CreateTime, " "), subTitleFont, brush, new Rectangle(rt.Left + width, rt.Top + height, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleRightFormat);
        }

        /// <summary>
        /// Returns up to count headers starting at index, cast to object to fit the list box's
        /// handler signature.
        /// </summary>
        private List<object> GetData(int index, int count)
        {
            List<object> data = null;
            if (InstrumentManager.IsSearchState)
                data = InstrumentManager.LoadSearchInstrumentHeaders(index, count, searchCondition).ConvertAll<object>(task => task);
            else
                data = InstrumentManager.LoadInstrumentHeaders(index, count).ConvertAll<object>(task => task);
            return data;
        }

        /// <summary>
        /// The row's state is read from its tail image: the List_UnChecked image means unchecked,
        /// and any other image means checked.
        /// </summary>
        private void OnItemClicked(LBItem item)
        {
            if (item.TailImage == ALVENEX.Resources.ImagesManager.List_UnChecked)
            {
                item.TailImage = ALVENEX.Resources.ImagesManager.List_Checked;
                // The same header object is added here and later removed on the next click.
                selectedItems.Add(item.BindingContext as DIInstrumentHeader);
            }
            else
            {
                item.TailImage = ALVENEX.Resources.ImagesManager.List_UnChecked;
                selectedItems.Remove(item.BindingContext as DIInstrumentHeader);
            }
        }

        /// <summary>
        /// Every row starts unchecked when it is drawn.
        /// </summary>
        private Image GetTailImage(LBItem item)
        {
            return ALVENEX.Resources.ImagesManager.List_UnChecked;
        }

        /// <summary>
        /// After confirmation, this deletes every instrument regardless of the search state, resets
        /// the list and ends the form with OK.
        /// </summary>
        private void btnDeleteAll_Click(object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("ATC_Task_Msg_AskToDeleteAllInstruments"), StringsManager.GetString("ATC_Task_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) ==
                DialogResult.OK)
            {
                InstrumentManager.DeleteAll();
                _listBox.TotalItemCount = 0;
                _listBox.ScrollerPos = 0;
                this.DialogResult = DialogResult.OK;
            }
        }
        #endregion

        #region members
        private ucListBox _listBox = null;
        /// <summary>
        /// Replaced by the constructor's argument; it is used only when the manager is in search
        /// state.
        /// </summary>
        private InstrumentSearchCondition searchCondition = new InstrumentSearchCondition();
        /// <summary>
        /// Holds the checked headers; btnDelete_Click reads it and clears it after a confirmed
        /// deletion.
        /// </summary>
        private List<DIInstrumentHeader> selectedItems = new List<DIInstrumentHeader>();

        private System.ComponentModel.IContainer components = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucToolButton btnDeleteAll;
        #endregion

        #region Protected Override Methods
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.btnDeleteAll = new ALVENEX.Windows.Forms.ucToolButton();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "ATC_Task_DeleteTitle";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Delete Tasks";
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnDeleteAll);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftBackRightCustom;
            // 
            // btnDeleteAll
            // 
            this.btnDeleteAll.IsDownBorder = true;
            this.btnDeleteAll.Location = new System.Drawing.Point(10, 80);
            this.btnDeleteAll.Name = "btnDeleteAll";
            this.btnDeleteAll.Size = new System.Drawing.Size(80, 80);
            this.btnDeleteAll.TabIndex = 3;
            this.btnDeleteAll.TransParent = true;
            this.btnDeleteAll.Tapped += new System.EventHandler(this.btnDeleteAll_Click);
            // 
            // InstrumentDeleteMgrForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "InstrumentDeleteMgrForm";
            this.Text = "InstrumentDeleteMgrForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
