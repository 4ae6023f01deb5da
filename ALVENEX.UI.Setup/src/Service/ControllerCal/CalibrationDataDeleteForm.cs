/*
 * Lists calibration headers as rows that toggle a delete mark on tap, then deletes all marked
 * records in one call on OK. Each row's Tag holds its mark as a boolean, and its TailText shows
 * "X" while marked. The rows in _items follow the same order as _headers, and that shared index
 * turns a marked row back into its header's Id. Nothing is deleted when no row is marked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Core.ControllerCalibration;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// Lists the calibration records that may be deleted; tapping one marks it, OK deletes the
    /// marked ones.
    /// </summary>
    public class CalibrationDataDeleteForm : ucForm
    {
        private readonly List<CalibrationHeader> _headers;
        private readonly List<ucListItem> _items = new List<ucListItem>();
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private Panel pnlItems;

        public CalibrationDataDeleteForm(List<CalibrationHeader> headers)
        {
            _headers = headers;
            InitializeComponent();
            this.SuspendLayout();
            // Rows are stacked 55 pixels apart, e.g. the third row (i = 2) sits at y 110. Because
            // the panel is 425 pixels high with AutoScroll, it starts scrolling at the eighth row.
            for (int i = 0; i < headers.Count; i++)
            {
                ucListItem item = new ucListItem();
                item.Location = new Point(0, i * 55);
                item.Size = new Size(520, 55);
                item.HeadText = headers[i].Name;
                item.TailText = string.Empty;
                // Tag starts as a boxed false; both tap handlers unbox it as bool, so it must hold
                // nothing else.
                item.Tag = false;
                item.Tapped += new EventHandler(this.item_Tapped);
                _items.Add(item);
                this.pnlItems.Controls.Add(item);
            }
            this.ResumeLayout(false);
        }

        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }

        private void item_Tapped(object sender, EventArgs e)
        {
            ucListItem item = (ucListItem)sender;
            // A second tap restores the unmarked state and clears the tail.
            bool marked = !(bool)item.Tag;
            item.Tag = marked;
            item.TailText = marked ? "X" : string.Empty;
        }

        private void toolBar_OkTapped(object sender, EventArgs e)
        {
            List<string> ids = new List<string>();
            for (int i = 0; i < _items.Count; i++)
            {
                if ((bool)_items[i].Tag)
                {
                    // The index into _headers depends on _items having been filled in header order
                    // by the constructor and never being reordered.
                    ids.Add(_headers[i].Id.ToString());
                }
            }
            if (ids.Count > 0)
            {
                // Each id is the string form of a header's Id, and all of them go in one array.
                TempCalibrationDataMgr.DeleteCalDataInfos(ids.ToArray());
            }
        }

        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.pnlItems = new Panel();
            this.SuspendLayout();
            this.titleBar.Location = new Point(0, 0);
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.TitleButtons = TitleButtons.CancelOk;
            this.toolBar.BottomButton.Tapped += new EventHandler(this.toolBar_OkTapped);
            this.pnlItems.Location = new Point(0, 55);
            this.pnlItems.Size = new Size(540, 425);
            this.pnlItems.AutoScroll = true;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.pnlItems);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "CalibrationDataDeleteForm";
            this.ResumeLayout(false);
        }
    }
}
