/*
 * Shows a dialog that lists sensor entries in two columns, a heading and a name, and returns the
 * name the user clicks. The constructor copies the display strings and the matching object list,
 * keeps the heading map, and wires a virtual list box. The list box's paging, drawing and click
 * callbacks all read those fields. Names and sensorsList are matched by position, so the object
 * behind a drawn name is found through that name's index, and duplicate names resolve to the first
 * match. A click stores the name and sets DialogResult to OK, after which callers read
 * SelectedName or SelectedIndex.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ALVENEX.Core;
using ALVENEX.Core.Module;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Base.Sensors
{
    /// <summary>
    /// 用于映射屏幕厂温度传感器复制到系统厂温度传感器
    /// </summary>
    public class SensorsRTDCopySelectForm : ucForm
    {
        private ucToolBar toolBar;
        private ucTitleBar titleBar;
        private ucPanel pnl;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Display strings whose order defines row positions and the value SelectedIndex reports.
        /// </summary>
        private List<string> names = new List<string>();
        private List<string> vNames = new List<string>();
        /// <summary>
        /// Objects at the same positions as names, used as keys into HeadText when a row is drawn.
        /// </summary>
        private List<object> sensorsList = new List<object>();

        private ucListBox list = new ucListBox();
        /// <summary>
        /// Heading text per object; a null or empty value falls back to the standard RTD heading in
        /// the industry color.
        /// </summary>
        private Dictionary<object,string> HeadText = new Dictionary<object, string>();
        private string selectedName;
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
            this.toolBar = new ucToolBar();
            this.titleBar = new ucTitleBar();
            this.pnl = new ucPanel();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            // 
            // pnl
            // 
            this.pnl.AutoScroll = true;
            this.pnl.Location = new System.Drawing.Point(0, 60);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(540, 420);
            // 
            // SensorsRTDCopySelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SensorsRTDCopySelectForm";
            this.Text = "ATC_Setup_SensorsRTDCopySelectForm";
            this.ResumeLayout(false);
        }

        public string SelectedName
        {
            get => selectedName;
            private set => selectedName = value;
        }
        /// <summary>
        /// 当前选择项在标准温度传感器的索引。
        /// </summary>
        public int SelectedIndex
        {
            // IndexOf gives -1 before any click, when SelectedName is null, or if the name is
            // absent. Example: with names [A, B, C], clicking B gives 1.
            get
            {
                //返回与当前选择的温度传感器名字一致的索引值
                return names.IndexOf(SelectedName);
            }
        }

        /// <summary>
        /// 构造显示标准温度传感器的对话框
        /// </summary>
        /// <param name="title">标题栏的标题</param>
        /// <param name="sensorsList">可显示的标准温度传感器列表</param>
        public SensorsRTDCopySelectForm(string title, string[] showStringList,  object[] sensorsList, Dictionary<object,string> headText,string[] namesAll)
        {
            InitializeComponent();

            this.SuspendLayout();
            titleBar.Title = title;
            // The arrays are copied with ToList, while headText is kept as the caller's
            // dictionary.
            this.names = showStringList.ToList();
            this.sensorsList = sensorsList.ToList();
            this.HeadText = headText;
            this.vNames = namesAll.ToList();
            list.Location = new System.Drawing.Point(5, 5);
            list.Size = new Size(530, 420);
            list.AutoScroll = true;
            // Parented to the panel, so (5,5) is relative to the panel, which sits at y 60 below
            // the title bar.
            list.Parent = pnl;
            // Only the row count is set here; row contents are fetched on demand through GetData.
            list.TotalItemCount = names.Count;
            list.GetData = this.PageList_GetPageData;
            list.DrawItem = this.PageList_OnDrawItem;
            list.OnItemClicked = this.PageList_OnItemClicked;
            list.Visible = true;
            list.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);
            list.Name = "list";
            this.ResumeLayout(false);
        }

        private List<object> PageList_GetPageData(int index, int count)
        {
            int sensorCounts = names.Count;
            // Clamps the last page: with 25 names, index 20 and count 10 gives 25 - 20 = 5 rows.
            int readCounts = index + count > sensorCounts ? sensorCounts - index : count;
            List<string> slicedSensors = default(List<string>);
            slicedSensors = names.GetRange(index, readCounts);
            var infos = slicedSensors.ConvertAll(i => (object)i);
            return infos;
        }
        private void PageList_OnDrawItem(Graphics g, LBItem lbItem)
        {
            int x = lbItem.Rect.Left;
            int y = lbItem.Rect.Top;
            // The heading is drawn across the whole row rectangle from its left edge, while the
            // name always starts at x 200, so both columns line up on every row.
            x = 200;
            string name = lbItem.BindingContext.ToString();
            // The bound object is the name string itself, so its partner object is recovered
            // through the name's position in names.
            object item = sensorsList[names.IndexOf(name)];
            Brush brs=null;
            // Every shown object must be a key in HeadText, or this lookup throws
            // KeyNotFoundException.
            if (string.IsNullOrEmpty(HeadText[item]))
            {
                brs = new SolidBrush(SensorInfosMgr.HeadTextIndustyColor);
                g.DrawString(SensorInfosMgr.StandardRTDHead, lbItem.TextFont, brs, lbItem.Rect, ucGenericPageList<string, string>.MiddleLeftFormat);
            }
            else
            {
                brs = new SolidBrush(SensorInfosMgr.HeadTextCustomColor);
                g.DrawString(HeadText[item], lbItem.TextFont, brs, lbItem.Rect, ucGenericPageList<string, string>.MiddleLeftFormat);
            }
            g.DrawString(name, lbItem.TextFont, lbItem.TextBrush, new Rectangle(x, y, lbItem.Rect.Width, lbItem.Rect.Height), ucGenericPageList<string, string>.MiddleLeftFormat);
        }

        private void PageList_OnItemClicked(LBItem item)
        {
            // Setting DialogResult closes the modal dialog with OK, and the caller reads the
            // stored name afterwards.
            SelectedName = item.BindingContext.ToString();
            DialogResult = DialogResult.OK;
        }
        private static Image GetTailImage(LBItem item)
        {
            // No row shows a trailing image.
            return null;
        }
    }
}
