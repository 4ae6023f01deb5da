/*
 * Base layout for update forms: a 540x55 title bar at the top left and a 100-pixel tool bar with a
 * Back button docked right, on a borderless 640x480 area.
 */
using ALVENEX.UI.Components;

namespace ALVENEX.SDCControls.Forms
{
    /// <summary>An SDC form with a title bar and the SDC tool bar whose variables the engine refreshes while it is active.</summary>
    public class SDCBaseUpdateForm : SDCBaseForm
    {
        /// <summary>
        /// Subclasses change these two fields to set their own titles and buttons.
        /// </summary>
        protected SDCToolBar sdcToolBar;
        protected ucTitleBar ddItemTitleBar;

        public SDCBaseUpdateForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.sdcToolBar = new SDCToolBar();
            this.ddItemTitleBar = new ucTitleBar();
            this.SuspendLayout();
            this.sdcToolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.sdcToolBar.Location = new System.Drawing.Point(540, 0);
            this.sdcToolBar.Name = "sdcToolBar";
            this.sdcToolBar.Size = new System.Drawing.Size(100, 480);
            this.sdcToolBar.TitleButtons = TitleButtons.Back;
            this.ddItemTitleBar.Image = null;
            this.ddItemTitleBar.LocalizableTitleKeyword = "";
            this.ddItemTitleBar.Location = new System.Drawing.Point(0, 0);
            this.ddItemTitleBar.Name = "ddItemTitleBar";
            this.ddItemTitleBar.Size = new System.Drawing.Size(540, 55);
            this.ddItemTitleBar.Title = "";
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.ddItemTitleBar);
            this.Controls.Add(this.sdcToolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.ResumeLayout(false);
        }
    }
}
