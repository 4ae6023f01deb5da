/*
 * Shows the device's standard communication status byte as eight labelled rows, one per bit.
 * OnLoad calls GenerateCommStatusList, which reads StandardCommStatus from the module instance
 * once and adds a row for each bit into the scrolling commStatusList panel. The toolbar hides its
 * help, comm status and device status buttons.
 */
using System;
using SDCModule;
using ALVENEX.Windows.Forms;
namespace ALVENEX.SDCControls.Forms
{
    public class SDCCommStatusForm : SDCBaseForm
    {
        #region Local Variables
        /// <summary>
        /// Labels are ordered from the most significant bit down: index 0 pairs with mask 0x80 and
        /// index 7 with 0x01. The order must match the right shift in GenerateCommStatusList.
        /// </summary>
        protected static string[] standardCommStatusLabels = { "Undefined", "Vertical Parity error", "Overrun error", "Framing error", "Longitudinal Parity error", "(reserved)", "Buffer overflow", "(undefined)" };
        #endregion
        #region SDCCommStatusForm
        protected SDCToolBar sdcToolBar;
        protected ALVENEX.UI.Components.ucTitleBar ddItemTitleBar;
        protected ucPanel commStatusList;

        public SDCCommStatusForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The list panel starts at y = 60, just below the 55-pixel title bar. The toolbar docks
        /// right at x = 540 in the 640-pixel-wide client area.
        /// </summary>
        private void InitializeComponent()
        {
            this.sdcToolBar = new SDCToolBar();
            this.ddItemTitleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.commStatusList = new ucPanel();
            this.SuspendLayout();
            // 
            // sdcToolBar
            // 
            this.sdcToolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.sdcToolBar.Location = new System.Drawing.Point(540, 0);
            this.sdcToolBar.Name = "sdcToolBar";
            this.sdcToolBar.Size = new System.Drawing.Size(100, 480);
            this.sdcToolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.Back;
            this.sdcToolBar.ButtonHelp.Enabled = false;
            this.sdcToolBar.ButtonHelp.Visible = false;
            this.sdcToolBar.ButtonCommStatus.Enabled = false;
            this.sdcToolBar.ButtonCommStatus.Visible = false;
            this.sdcToolBar.ButtonDeviceStatus.Enabled = false;
            this.sdcToolBar.ButtonDeviceStatus.Visible = false;
            // 
            // ddItemTitleBar
            // 
            this.ddItemTitleBar.Image = null;
            this.ddItemTitleBar.LocalizableTitleKeyword = "";
            this.ddItemTitleBar.Location = new System.Drawing.Point(0, 0);
            this.ddItemTitleBar.Name = "ddItemTitleBar";
            this.ddItemTitleBar.Size = new System.Drawing.Size(540, 55);
            this.ddItemTitleBar.TabIndex = 1;
            this.ddItemTitleBar.Title = "Communication Status";
            // 
            // commStatusList
            // 
            this.commStatusList.AutoScroll = true;
            this.commStatusList.Location = new System.Drawing.Point(0, 60);
            this.commStatusList.Size = new System.Drawing.Size(540, 350);
            this.commStatusList.Enabled = true;
            this.commStatusList.Name = "commStatusList";
            // 
            // SDCDeviceStatusForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.ddItemTitleBar);
            this.Controls.Add(this.sdcToolBar);
            this.Controls.Add(this.commStatusList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SDCDeviceStatusForm";
            this.ResumeLayout(false);

        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The rows are built once the base load handling has run.
            GenerateCommStatusList();
        }
        protected void GenerateCommStatusList()
        {
            SDCModule.SDCModule module = SDCModule.SDCModule.SDCInstance;
            // With no module instance the list stays empty.
            if (module != null)
            {
                byte test = module.StandardCommStatus;
                // Starts at the top bit and shifts right once per row, so row i tests bit 7-i. For
                // example, a status of 0x22 ticks "Overrun error" (row 2) and "Buffer overflow"
                // (row 6).
                int mask = 0x80;
                SDCListItem standardStatusItem;
                // Eight passes match the eight bits of the status byte and the eight labels.
                for (int i = 0; i < 8; i++)
                {
                    standardStatusItem = new SDCListItem();
                    standardStatusItem.ItemStyle = ListItemStyle.None;
                    standardStatusItem.Size = new System.Drawing.Size(540,  55);
                    // Rows are stacked 55 pixels apart, so row i sits at y = i * 55.
                    standardStatusItem.Location = new System.Drawing.Point(0, i * standardStatusItem.Size.Height);
                    standardStatusItem.HeadText = standardCommStatusLabels[i];
                    // Convert.ToBoolean is true for any nonzero int. For example, mask 0x20 & 0x22
                    // = 0x20, so the row is ticked.
                    standardStatusItem.Checked = Convert.ToBoolean(mask & test);
                    
                    this.commStatusList.Controls.Add(standardStatusItem);
                    mask = mask >> 1;
                }
                this.commStatusList.Refresh();
            }
        }


        /// <summary>
        /// No extra resources are released here, so cleanup is left to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
