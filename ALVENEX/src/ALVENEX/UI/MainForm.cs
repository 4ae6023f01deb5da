using System;
using System.Drawing;
using System.Windows.Forms;

using SelreFen.OS;

using ALVENEX.Resources;
using ALVENEX.UI.Base;
using ALVENEX.UI.Base.Main;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI
{
    /// <summary>
    /// The main window, titled "ALVENEX" (the updater, the title bar's Home and DISPlay:HOME find
    /// it by that title). The controller pane sits above the electricity pane; the bar on top opens
    /// the main menu and the controller pane's menu. A pane tells this window how many sub-windows
    /// its layout uses, and the panes share the height by that.
    /// </summary>
    public class MainForm : ucWndProcForm
    {
        private const int BarHeight = 50;

        private ucToolButton btnMenu;
        private ucToolButton btnControllerMenu;
        private ucLabel lblTitle;
        private ucController controller;
        private ucElectricity electricity;
        private MainMenuForm mainMenu = null;

        public MainForm()
        {
            this.InitializeComponent();
            this.Shown += new EventHandler(this.MainForm_Shown);
        }

        protected override IntPtr DefWndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            if (msg == WM.RELAYOUT_MDICLIENT_NOTIFY)
            {
                this.RelayoutPanes();
                return IntPtr.Zero;
            }
            return base.DefWndProc(hWnd, msg, wParam, lParam);
        }

        /// <summary>
        /// A pane whose layout has no sub-window is hidden and the other takes the whole height.
        /// </summary>
        private void RelayoutPanes()
        {
            if (this.controller == null || this.electricity == null) return;
            int height = this.ClientSize.Height - BarHeight;
            bool showController = this.controller.SubWndCount > 0;
            bool showElectricity = this.electricity.SubWndCount > 0;
            this.SuspendLayout();
            if (showController && showElectricity)
            {
                this.controller.SetBounds(0, BarHeight, this.ClientSize.Width, 230);
                this.electricity.SetBounds(0, BarHeight + 230, this.ClientSize.Width, height - 230);
            }
            else if (showController)
            {
                this.controller.SetBounds(0, BarHeight, this.ClientSize.Width, height);
            }
            else if (showElectricity)
            {
                this.electricity.SetBounds(0, BarHeight, this.ClientSize.Width, height);
            }
            this.controller.ResumeLayout(true);
            this.electricity.ResumeLayout(true);
            this.ResumeLayout(true);
            this.Invalidate(true);
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            this.RelayoutPanes();
            StartingUpForm.Entity.CloseStartingUp();
            // The controller has finished its initialisation before the main window is created,
            // so the working-time statistics start with its type known.
            ALVENEX.UI.Base.Application.TimeStatisticsLog.Entity.Start();
        }

        private void btnMenu_Click(object sender, EventArgs e)
        {
            // The menu stays open under the screens it opens, so Home returns to it.
            if (this.mainMenu == null || this.mainMenu.IsDisposed)
            {
                this.mainMenu = new MainMenuForm();
            }
            this.mainMenu.ShowDialog();
        }

        private void btnControllerMenu_Click(object sender, EventArgs e)
        {
            this.controller.Menu.InitializeMenuItems();
            // The menu drops below its button, its right edge under the button's.
            this.controller.Menu.Location = this.btnControllerMenu.PointToScreen(new Point(this.btnControllerMenu.Width - this.controller.Menu.Width, this.btnControllerMenu.Height));
            this.controller.Menu.Show(this.btnControllerMenu);
        }

        private void InitializeComponent()
        {
            this.btnMenu = new ucToolButton();
            this.btnControllerMenu = new ucToolButton();
            this.lblTitle = new ucLabel();
            this.controller = new ucController();
            this.electricity = new ucElectricity();
            this.SuspendLayout();
            this.btnMenu.Location = new Point(0, 0);
            this.btnMenu.Name = "btnMenu";
            this.btnMenu.Size = new Size(100, BarHeight);
            this.btnMenu.Image = ImagesManager.Menu_Settings;
            this.btnMenu.Text = "Menu";
            this.btnMenu.TransParent = true;
            this.btnMenu.Tapped += new EventHandler(this.btnMenu_Click);
            this.lblTitle.Alignment = Alignment.MiddleCenter;
            this.lblTitle.Location = new Point(100, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(440, BarHeight);
            this.lblTitle.Text = "ALVENEX";
            this.lblTitle.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            this.btnControllerMenu.Location = new Point(540, 0);
            this.btnControllerMenu.Name = "btnControllerMenu";
            this.btnControllerMenu.Size = new Size(100, BarHeight);
            this.btnControllerMenu.Image = ImagesManager.Menu_Collapse;
            this.btnControllerMenu.TransParent = true;
            this.btnControllerMenu.Tapped += new EventHandler(this.btnControllerMenu_Click);
            this.controller.Location = new Point(0, BarHeight);
            this.controller.Name = "controller";
            this.controller.Size = new Size(640, 230);
            this.controller.Border = true;
            this.electricity.Location = new Point(0, BarHeight + 230);
            this.electricity.Name = "electricity";
            this.electricity.Size = new Size(640, 200);
            this.electricity.Border = true;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = false;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.electricity);
            this.Controls.Add(this.controller);
            this.Controls.Add(this.btnControllerMenu);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.btnMenu);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "MainForm";
            this.Text = "ALVENEX";
            this.ResumeLayout(false);
        }
    }
}
