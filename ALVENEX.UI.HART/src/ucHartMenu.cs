/*
 * Builds a fixed popup menu of four items: Search, Device Setup, Service and Process. The items
 * are stacked 62 pixels apart with a thin separator line between each pair. NewItem creates each
 * item with no click handler, a localizable text keyword and fallback text. Each item is kept in a
 * public field, so the showing form can attach handlers and images. The background comes from the
 * current theme.
 */
using System;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.HART
{
    /// <summary>
    /// The HART popup menu of a task: search devices, device setup, service and process values, one
    /// below the other. The form that shows it sets each item's ClickedHandler and image.
    /// </summary>
    public class ucHartMenu : ucMenu
    {
        public ucMenuItem menuSearch;
        public ucMenuItem menuDeviceSetup;
        public ucMenuItem menuService;
        public ucMenuItem menuProcess;

        private System.ComponentModel.IContainer components = null;

        public ucHartMenu()
        {
            InitializeComponent();

            // The theme colour is set after InitializeComponent, in a layout pass of its own.
            this.SuspendLayout();
            this.BackColor = ALVENEX.Resources.ThemesManager.Theme.BackColor;
            this.ResumeLayout(false);
        }

        // Its items carry no state: the arrow strip is laid out on the first show only.
        protected override bool IsMenuItemsFixed
        {
            get
            {
                return true;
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

        /// <summary>
        /// Every item is 220 by 59 at x 10. The next item's top is this top plus 62: 59 for the
        /// item, 2 for the separator placed at top plus 59, and a 1-pixel gap.
        /// </summary>
        private ucMenuItem NewItem(string name, string keyword, string text, int top)
        {
            ucMenuItem item = new ucMenuItem();
            item.AutoAdjustmentFont = true;
            item.ClickedHandler = null;
            item.LocalizableTextKeyword = keyword;
            item.Location = new System.Drawing.Point(10, top);
            item.Name = name;
            item.Size = new System.Drawing.Size(220, 59);
            item.Text = text;
            this.Controls.Add(item);
            return item;
        }

        private void AddSeparateLine(int top)
        {
            ucMenuSeparateLine line = new ucMenuSeparateLine();
            line.Location = new System.Drawing.Point(10, top);
            line.Size = new System.Drawing.Size(217, 2);
            this.Controls.Add(line);
        }

        /// <summary>
        /// ClientSize height 247 is the last item's top (187) plus its height (59) plus one.
        /// PresetWidth is the item width 220 plus 20, i.e. 240, leaving a 10-pixel margin on each
        /// side.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.menuSearch = NewItem("menuSearch", "ATC_HART_Search", "Search", 1);
            AddSeparateLine(60);
            this.menuDeviceSetup = NewItem("menuDeviceSetup", "ATC_HART_DeviceSetup", "Device Setup", 63);
            AddSeparateLine(122);
            this.menuService = NewItem("menuService", "ATC_HART_Service", "Service", 125);
            AddSeparateLine(184);
            this.menuProcess = NewItem("menuProcess", "ATC_HART_Process", "Process", 187);
            // 
            // ucHartMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = false;
            this.ClientSize = new System.Drawing.Size(240, 247);
            this.Name = "ucHartMenu";
            this.PresetWidth = this.menuSearch.Width + 20;
            this.ResumeLayout(false);
        }
    }
}
