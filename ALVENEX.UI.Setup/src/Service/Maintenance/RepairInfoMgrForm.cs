/*
 * Lists the maintenance records kept in the repair-history folder, lets the user add one through a
 * RepairInfoForm dialog, and in a delete mode lets them tick records and delete them. GetAllInfos
 * reloads every record into _allRepairInfos; the paged list box pulls rows through GetData, paints
 * them with DrawItem and reports taps to OnItemClicked. After each add or delete the folder is
 * read again and the list box count is reset from the fresh list. The DeleteMode setter keeps the
 * toolbar, the selection list and the list item style in step, and the delete button is shown only
 * for the Engineer role.
 */
using ALVENEX.Core;
using ALVENEX.Core.Module;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SelreFen.Application.Core;

namespace ALVENEX.UI.Setup.Service.Maintenance
{
    public class RepairInfoMgrForm : ucForm
    {
        IContainer components = null;
        /// <summary>
        /// FOLDER and FILENAME are handed with PeriodType.Year and the record date to
        /// TimeSpanJsonProfile Add and Delete, while loading reads every file found in FOLDER.
        /// </summary>
        string FOLDER = FilePath.RepairHistory;
        string FILENAME = "Maintenance";
        ucListBox _listBox = null;
        /// <summary>
        /// Records ticked while in delete mode; the DeleteMode setter empties it on each change.
        /// </summary>
        List<RepairInfo> _selectedInfos = new List<RepairInfo>();
        List<RepairInfo> _allRepairInfos = new List<RepairInfo>();
        bool _deleteMode = false;

        ucTitleBar titleBar;
        ucToolBar toolBar;
        ucToolButton btnAdd;
        ucToolButton btnDelete;

        public RepairInfoMgrForm(CalibrationRole role)
        {
            // lets check the privilege 
            InitializeComponent();
            this.SuspendLayout();
            btnAdd.Image = ImagesManager.File_Add;
            btnDelete.Image = ImagesManager.File_DeleteMgr;

            // DialogResult.None keeps the toolbar buttons from closing the form on their own, so
            // their handlers decide whether to close, leave delete mode or delete.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += new EventHandler(TopButton_Tapped);

            // The records must be loaded before InitialListBox, because the list box takes its
            // TotalItemCount from _allRepairInfos.
            GetAllInfos();
            InitialListBox();

            // Setting DeleteMode shows both tool buttons, so the delete button's role check has to
            // come after it or it would be overridden.
            DeleteMode = false;
            this.btnAdd.Visible = true;
            this.btnDelete.Visible = (role == CalibrationRole.Engineer);
            this.ResumeLayout(false);
        }
        private void GetAllInfos()
        {
            _allRepairInfos.Clear();
            string[] files = new string[] { };
            // A missing folder is created and the list stays empty; otherwise the file paths are
            // sorted, so records appear in file-name order.
            if (!Directory.Exists(FOLDER))
                Directory.CreateDirectory(FOLDER);
            else
                files = Directory.GetFiles(FOLDER);

            List<string> FileList = files.ToList();

            FileList.Sort();
            // read data from the files
            for (int i = 0; i < FileList.Count; i++)
            {
                TimeSpanJsonProfile<RepairInfo> repairInfoList = new TimeSpanJsonProfile<RepairInfo>();
                // A file that fails to load is skipped and its records are left out without a
                // message.
                if (TimeSpanJsonProfile<RepairInfo>.LoadProfile(FileList[i], out repairInfoList))
                    _allRepairInfos.AddRange(repairInfoList.Data);
            }
        }
        private void InitialListBox()
        {
            _listBox = new ucListBox(true);
            _listBox.GetData = GetData;
            _listBox.DrawItem = DrawItem;
            _listBox.OnItemClicked = OnItemClicked;
            _listBox.GetTailImage = GetTailImage;
            _listBox.ItemHeight = 55;
            _listBox.Location = new Point(5, 55);
            _listBox.Size = new Size(530, 420);
            _listBox.Visible = true;
            _listBox.TotalItemCount = _allRepairInfos.Count;
            _listBox.Parent = this;
        }
        private void DrawItem(Graphics g, LBItem lbItem)
        {
            Rectangle rect = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);

            Font drawFont = lbItem.TextFont;
            Font drawFontSecond = lbItem.SecondTextFont;
            Brush textBrush = lbItem.TextBrush;
            StringFormat sf = ucGenericPageList<RepairInfo, RepairInfo>.MiddleLeftFormat;
            StringFormat sfS = ucGenericPageList<RepairInfo, RepairInfo>.MiddleRightFormat;

            // The left half holds the brief text over the full row height; the right half is split
            // into the date on top and the operator below. For a 530-wide row and a 40-wide tail
            // image: rect width 520, width (520 - 40 - 10) / 2 = 235.
            int width = (rect.Width - lbItem.TailImage.Width - 10) / 2;
            int height = rect.Height / 2;

            RepairInfo info = lbItem.BindingContext as RepairInfo;
            g.DrawString(info.BriefInfo, drawFont, textBrush, new Rectangle(rect.Left + 14, rect.Top, width, rect.Height), sf);
            g.DrawString(info.RepairDate.ToString("yyyy-MM-dd"), drawFont, textBrush, new Rectangle(rect.Left + 14 + width, rect.Top, width, height), sfS);
            g.DrawString(info.Operator, drawFont, textBrush, new Rectangle(rect.Left + 14 + width, rect.Top + height, width, height), sfS);
        }
        private List<object> GetData(int index, int count)
        {
            int total = _allRepairInfos.Count;
            // Clamps the last page to the records that remain: with 23 records, index 20 and count
            // 5, realCount is 3.
            int realCount = index + count > total ? total - index : count;
            List<RepairInfo> nList = _allRepairInfos.GetRange(index, realCount);
            List<object> data = nList.ConvertAll<object>(x => x);
            return data;
        }
        private void OnItemClicked(LBItem item)
        {
            if (DeleteMode)
            {
                // The tail image is compared by reference with the unchecked image to decide
                // whether this tap ticks or unticks the record.
                if (item.TailImage == ImagesManager.List_UnChecked)
                {
                    item.TailImage = ImagesManager.List_Checked;
                    _selectedInfos.Add(item.BindingContext as RepairInfo);
                }
                else
                {
                    item.TailImage = ImagesManager.List_UnChecked;
                    _selectedInfos.Remove(item.BindingContext as RepairInfo);
                }
            }
            else
            {
                RepairInfo info = item.BindingContext as RepairInfo;
                // Outside delete mode a tap only shows the record's repair content in a message
                // box.
                IMessageBox.Show(info.RepairContent, StringsManager.GetString("Maintenance_RepairContent"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        private Image GetTailImage(LBItem item)
        {
            if (DeleteMode)
                return ImagesManager.List_UnChecked;
            else
                return ImagesManager.DetailArrow;
        }
        private void TopButton_Tapped(object sender, EventArgs e)
        {
            // While deleting, the top button only leaves delete mode and drops the selection;
            // otherwise it closes the form as cancelled.
            if (DeleteMode)
            {
                this.SuspendLayout();
                DeleteMode = false;
                _listBox.Update();
                this.ResumeLayout();
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }
        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            // With nothing ticked the bottom button does nothing.
            if (_selectedInfos.Count > 0)
            {
                if (IMessageBox.Show(StringsManager.GetString("Documenting_Msg_DeleteSelected"), StringsManager.GetString("ATC_Setup_Maintenance"),
                       MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    foreach (RepairInfo info in _selectedInfos)
                    {
                        // Each record is deleted from the profile for its own repair year, then
                        // the whole folder is read again.
                        TimeSpanJsonProfile<RepairInfo>.Delete(info, FOLDER, FILENAME, PeriodType.Year, info.RepairDate);
                    }
                    GetAllInfos();
                    _listBox.TotalItemCount = _allRepairInfos.Count;
                    _listBox.Update();
                    DeleteMode = false;
                }
            }
        }
        private void btnAdd_Tapped(object sender, EventArgs e)
        {
            RepairInfoForm f = new RepairInfoForm();
            if (f.ShowDialog() == DialogResult.OK)
            {
                // The new record is saved into the yearly profile chosen by its repair date, then
                // all files are reloaded so the list shows it in place.
                TimeSpanJsonProfile<RepairInfo>.Add(f.Info, FOLDER, FILENAME, PeriodType.Year, f.Info.RepairDate);
                GetAllInfos();
                _listBox.TotalItemCount = _allRepairInfos.Count;
                _listBox.Update();
            }
            f.Dispose();
        }
        private void btnDelete_Tapped(object sender, EventArgs e)
        {
            DeleteMode = true;
        }
        /// <summary>
        /// Setting this swaps the toolbar between add/delete buttons and the confirm-delete bottom
        /// button, clears any selection, and switches list items between check and plain style; the
        /// _listBox check lets it run before the list exists.
        /// </summary>
        private bool DeleteMode
        {
            get { return _deleteMode; }
            set
            {
                _deleteMode = value;
                if (_deleteMode)
                {
                    this.toolBar.BottomButton.Visible = true;
                    this.toolBar.BottomButton.Image = ImagesManager.File_Delete;
                    this.btnAdd.Visible = this.btnDelete.Visible = false;
                    _selectedInfos.Clear();
                    if (_listBox != null)
                    {
                        _listBox.ItemStyle = ListItemStyle.Check;
                        _listBox.Update();
                    }
                }
                else
                {
                    this.toolBar.BottomButton.Visible = false;
                    this.btnAdd.Visible = this.btnDelete.Visible = true;
                    _selectedInfos.Clear();
                    if (_listBox != null)
                    {
                        _listBox.ItemStyle = ListItemStyle.None;
                        _listBox.Update();
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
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
            this.titleBar.LocalizableTitleKeyword = "Maintenance_Record";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(540, 55);
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Maintenance Record";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Controls.Add(this.btnAdd);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.CancelOk;
            // 
            // btnAdd
            // 
            this.btnAdd.IsDownBorder = true;
            this.btnAdd.Location = new System.Drawing.Point(10, 90);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(80, 80);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.TransParent = true;
            this.btnAdd.Tapped += new System.EventHandler(this.btnAdd_Tapped);
            // 
            // btnDelete
            // 
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new System.Drawing.Point(10, 180);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(80, 80);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.TransParent = true;
            this.btnDelete.Tapped += new System.EventHandler(this.btnDelete_Tapped);
            // 
            // RepairInfoMgrForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RepairInfoMgrForm";
            this.Text = "RepairInfoForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
