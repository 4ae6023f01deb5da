/*
 * Builds a scrolling list of maintenance entries at run time, and each entry opens its own modal
 * dialog. The entries are repair records, export of the repair history files to USB, and, only for
 * the Expire role, the authorization expiration settings. AddItem stacks the items down the panel
 * by tracking the next free top in itemTop.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SelreFen.Application.Core;
using ALVENEX.Core;
using ALVENEX.Marketing.Authoriaztion;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Setup.Service.Maintenance
{
    /// <summary>
    /// The maintenance screen the user and expire passwords open (ServiceForm): the repair
    /// records and their export to the USB disk; with the expire password also the authorization
    /// expiration settings.
    /// </summary>
    public class MaintenanceForm : ucForm
    {
        private readonly CalibrationRole role;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucPanel pnl;
        /// <summary>
        /// Y position inside pnl for the next item. It grows by each added item's height, giving
        /// tops of 0, 55 and 110 for three items.
        /// </summary>
        private int itemTop = 0;

        public MaintenanceForm(CalibrationRole role)
        {
            this.role = role;
            this.InitializeComponent();
            this.SuspendLayout();
            this.AddItem("Maintenance_Record", delegate { using (RepairInfoMgrForm f = new RepairInfoMgrForm(this.role)) f.ShowDialog(); });
            this.AddItem("ATC_Apps_ExportData", delegate
            {
                List<string> files = new List<string>();
                // If the repair history folder does not exist, the export dialog still opens, with
                // an empty file list.
                if (Directory.Exists(FilePath.RepairHistory))
                    files.AddRange(Directory.GetFiles(FilePath.RepairHistory));
                using (ExportToUSBForm f = new ExportToUSBForm(files)) f.ShowDialog();
            });
            if (role == CalibrationRole.Expire)
                this.AddItem("Expire_ExpireSetting", delegate { using (AuthorizationExpirationSettingForm f = new AuthorizationExpirationSettingForm()) f.ShowDialog(); });
            this.ResumeLayout(false);
        }

        private void AddItem(string keyword, EventHandler open)
        {
            ucListItem item = new ucListItem();
            item.LocalizableHeadTextKeyword = keyword;
            item.Location = new Point(0, this.itemTop);
            item.Size = new Size(536, 55);
            // The given handler is attached straight to Tapped, so each tap runs it and opens a
            // fresh dialog.
            item.Tapped += open;
            this.pnl.Controls.Add(item);
            this.itemTop += item.Height;
        }

        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.pnl = new ucPanel();
            this.SuspendLayout();
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.LocalizableTitleKeyword = "ATC_Setup_Maintenance";
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.TitleButtons = TitleButtons.Back;
            this.pnl.AutoScroll = true;
            this.pnl.Location = new Point(0, 55);
            this.pnl.Size = new Size(540, 425);
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "MaintenanceForm";
            this.ResumeLayout(false);
        }
    }
}
