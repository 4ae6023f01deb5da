/*
 * Shows a list of arbitrary objects in a borderless 640 by 480 form with a title bar and a
 * Cancel/Ok toolbar, and lets the user toggle a check mark on each entry. The constructor wraps
 * each object in a CheckItem that carries its position, then gives the list box callbacks for
 * paging, drawing text, the trailing check image and clicks. Selection state is the index list the
 * caller passed in: clicks add or remove indices in that same list, and SelectedItems maps the
 * indices back to objects.
 */
namespace ALVENEX.UI.Components
{
    using ALVENEX.Resources;
    using ALVENEX.Windows.Forms;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class CheckListForm : ucForm
    {
        private ucToolBar toolBar;
        private ucTitleBar titleBar;

        /// <summary>
        /// Returns the caller's own list instance, so its contents change as the user clicks.
        /// </summary>
        public List<int> SelectedIndexs
        {
            get
            {
                return _selectedIndexs;
            }
        }

        public List<Object> SelectedItems
        {
            get
            {
                List<Object> selectedItems = new List<object>();
                foreach (int index in _selectedIndexs)
                {
                    // Indices at or past the end of the item array are skipped; with 3 items and
                    // indices {0, 5}, only the first item is returned.
                    if (_allItems.Length > index)
                    {
                        selectedItems.Add(_allItems[index]);
                    }
                }
                return selectedItems;
            }
        }
        private readonly Object[] _allItems = new Object[0];

        private List<Int32> _selectedIndexs = new List<int>();

        public CheckListForm(String title, List<Object> items, List<int> selectedIndexs)
        {
            // InitializeComponent has to run first because it creates titleBar, which the next
            // line uses.
            this.InitializeComponent();
            this.titleBar.Title = title;
            _allItems = new object[items.Count];
            Array.Copy(items.ToArray(), _allItems, _allItems.Length);
            _selectedIndexs = selectedIndexs;

            int len = _allItems.Length;
            for (int i = 0; i < len; i++)
            {
                // checkItems and lbx are field initializers, so they already exist here; the
                // stored index ties each row back to SelectedIndexs.
                CheckItem litem = new CheckItem(_allItems[i], i);
                checkItems.Add(litem);
            }

            this.SuspendLayout();
            this.lbx.Location = new Point(5, 60);
            this.lbx.Size = new Size(530, 420);
            this.lbx.AutoScroll = true;
            this.lbx.Parent = this;
            this.lbx.TotalItemCount = this.checkItems.Count;
            this.lbx.GetData = lbx_GetPageData;
            this.lbx.DrawItem = lbx_OnDrawItem;
            this.lbx.OnItemClicked = lbx_OnItemClicked;
            this.lbx.Visible = true;
            this.lbx.GetTailImage = GetTailImage;
            this.lbx.Name = "lbx";
            this.ResumeLayout(false);
        }

        List<CheckItem> checkItems = new List<CheckItem>();

        ucListBox lbx = new ucListBox();

        private IContainer components = null;

        private List<Object> lbx_GetPageData(int index, int count)
        {
            int totalCount = this.checkItems.Count;
            // Clamps the page to the items that are left: with 10 items, index 8 and count 5,
            // rCount is 2.
            int rCount = (index + count) > totalCount ? (totalCount - index) : count;
            List<CheckItem> items = this.checkItems.GetRange(index, rCount);
            List<Object> rslt = items.ConvertAll<Object>(x => x);
            return rslt;
        }

        private void lbx_OnDrawItem(Graphics g, LBItem lbItem)
        {
            // BindingContext carries the CheckItem objects handed out by lbx_GetPageData; any
            // other object draws nothing.
            CheckItem item = lbItem.BindingContext as CheckItem;
            if (item != null)
            {
               g.DrawString(String.Format("{0}",item.Item.ToString()), lbItem.TextFont, lbItem.TextBrush, lbItem.Rect, ucGenericPageList<String, String>.MiddleLeftFormat);
            }
        }

        private Image GetTailImage(LBItem lbItem)
        {
            CheckItem item = lbItem.BindingContext as CheckItem;
            if (item != null)
            {
                if (this.SelectedIndexs.Contains(item.Index))
                {
                    return ImagesManager.List_Checked;
                }

                return ImagesManager.List_UnChecked;
            }
            return null;
        }

        void lbx_OnItemClicked(LBItem lbItem)
        {
            CheckItem item = lbItem.BindingContext as CheckItem;
            if (item != null)
            {
                // Toggles membership; List.Remove drops only the first match, so an index listed
                // twice stays checked after one click.
                if (this.SelectedIndexs.Contains(item.Index))
                {
                    this.SelectedIndexs.Remove(item.Index);
                }
                else
                {
                    this.SelectedIndexs.Add(item.Index);
                }
                this.lbx.Update();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolBar = new ucToolBar();
            this.titleBar = new ucTitleBar();
            this.SuspendLayout();
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.CancelOk;
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "RadioListForm";
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Pairs a list entry with its position in the original item list, which is what the selection
    /// indices refer to.
    /// </summary>
    public class CheckItem
    {
        public Object Item { get; private set; }
        public Int32 Index { get; private set; }
        public CheckItem(Object item, Int32 index)
        {
            Item = item;
            Index = index;
        }
    }
}
