/*
 * Lists the sensor families a caller allows as tappable rows under the title bar, and opens the
 * tapped family's page of the sensor library in a modal form. The constructor builds the designer
 * controls first and then adds one row per allowed family, each row stacked below the one before.
 * The family travels on the row's Tag, and its heading from GetHead becomes the title of the page
 * that opens.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ALVENEX.Core.Module;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Base.Sensors
{
    /// <summary>
    /// 传感器类型选择: one row for each sensor family the caller offers; a tap opens the family's
    /// page of the sensor library (SensorMgrForm).
    /// </summary>
    public class SensorsTypeSelectForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            // Reads and writes the title bar directly, so it works only after InitializeComponent
            // has created titleBar.
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// Offers the families set in checkType; None offers them all.
        /// </summary>
        public SensorsTypeSelectForm(SensorsCheck checkType)
        {
            InitializeComponent();
            // Layout is suspended while the rows are added and resumed without forcing an
            // immediate layout pass.
            this.SuspendLayout();
            // Rows start at y 55, below the title bar, and each next row starts at the previous
            // row's Bottom; with RTDs and NTCs allowed, the rows sit at 55 and 110.
            int top = 55;
            // This array fixes the display order of the families, whatever order their flags were
            // combined in.
            foreach (SensorsCheck family in new SensorsCheck[] { SensorsCheck.RTDs, SensorsCheck.SPRTs, SensorsCheck.CVDs, SensorsCheck.NTCs, SensorsCheck.Smart, SensorsCheck.StandardTCs })
            {
                // None offers every family; any other value skips a family unless that family's
                // flag is set in checkType.
                if (checkType != SensorsCheck.None && (checkType & family) == 0)
                    continue;
                ucListItem item = new ucListItem();
                item.HeadText = GetHead(family);
                item.ItemStyle = ListItemStyle.Next;
                // The family rides on Tag so Item_Tapped can read it back.
                item.Tag = family;
                item.Location = new Point(5, top);
                item.Size = new Size(530, 55);
                item.Tapped += new EventHandler(Item_Tapped);
                item.Parent = this;
                top = item.Bottom;
            }
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Gives the heading text of a family: four headings come from SensorInfosMgr, and Smart
        /// comes from the localized string table.
        /// </summary>
        private static string GetHead(SensorsCheck family)
        {
            switch (family)
            {
                case SensorsCheck.RTDs:
                    return SensorInfosMgr.RTDHead;
                case SensorsCheck.SPRTs:
                    return SensorInfosMgr.SPRTHead;
                case SensorsCheck.CVDs:
                    return SensorInfosMgr.CVDHead;
                case SensorsCheck.NTCs:
                    return SensorInfosMgr.NTCHead;
                case SensorsCheck.Smart:
                    return StringsManager.GetString(StringsConstants.ATC_Sensor_Smart);
                // StandardTCs, and any value not listed above, fall to this default heading.
                default:
                    return SensorInfosMgr.STCHead;
            }
        }

        private void Item_Tapped(object sender, EventArgs e)
        {
            ucListItem item = (ucListItem)sender;
            // The library page is shown modally for the tapped family and disposed when it closes;
            // this form stays open beneath it.
            using (SensorMgrForm form = new SensorMgrForm((SensorsCheck)item.Tag))
            {
                form.Title = item.HeadText;
                form.ShowDialog();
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
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "ATC_Sensor_SensorLib";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.HomeButtonVisible = true;
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.Back;
            // 
            // SensorsTypeSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SensorsTypeSelectForm";
            this.Text = "ATC_Setup_SensorsTypeSelectForm";
            this.ResumeLayout(false);
        }
    }
}
