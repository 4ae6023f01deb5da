/*
 * Offers three update actions as tappable rows: an update through UpdateForm, installing the
 * package held by RemoteUpdate, and editing the update server address. NewItem builds the rows
 * from localisation keywords and places them 55 pixels apart. The server address and whether the
 * remote row is enabled are read from UpdateProfile and RemoteUpdate once, when the form is built.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Core.Settings;
using ALVENEX.RemoteUpdater;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Setup.Service.Update
{
    /// <summary>
    /// The update screen of the service menu: update from a service pack on the USB disk
    /// (UpdateForm), install the pack RemoteUpdate downloaded (while there is one), and the OTA
    /// server it asks (UpdateProfile.ServerUrl).
    /// </summary>
    public class UpdateSettingForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liUsbUpdate;
        private ucListItem liRemoteUpdate;
        private ucListItem liServerUrl;

        public UpdateSettingForm()
        {
            this.InitializeComponent();
            this.liServerUrl.TailText = UpdateProfile.ServerUrl;
            // This is read only at construction, so a download that finishes while the form is
            // open does not enable the row.
            this.liRemoteUpdate.Enabled = RemoteUpdate.downloadState == DownloadState.NeedUpdate;
        }

        private void liUsbUpdate_Tapped(object sender, EventArgs e)
        {
            using (UpdateForm form = new UpdateForm())
                form.ShowDialog();
        }

        private void liRemoteUpdate_Tapped(object sender, EventArgs e)
        {
            // The state is checked again at tap time, so nothing is installed unless it is still
            // NeedUpdate.
            if (RemoteUpdate.downloadState == DownloadState.NeedUpdate)
                UpdateHelper.Update(RemoteUpdate.PackagePath, true, true);
        }

        private void liServerUrl_Tapped(object sender, EventArgs e)
        {
            using (KeypadBox keypad = new KeypadBox(false, false))
            {
                keypad.Title = this.liServerUrl.HeadText;
                keypad.PadText = UpdateProfile.ServerUrl;
                if (keypad.ShowDialog() == DialogResult.OK)
                {
                    // Surrounding spaces are trimmed before saving. A cancelled keypad leaves both
                    // the saved address and the row text unchanged.
                    UpdateProfile.ServerUrl = keypad.PadText.Trim();
                    this.liServerUrl.TailText = UpdateProfile.ServerUrl;
                }
            }
        }

        private ucListItem NewItem(string keyword, int top, EventHandler tapped)
        {
            ucListItem item = new ucListItem();
            item.LocalizableHeadTextKeyword = keyword;
            // Rows are 55 pixels high and get tops of 60, 115 and 170, so they stack without gaps
            // below the title bar.
            item.Location = new Point(5, top);
            item.Size = new Size(530, 55);
            item.Tapped += tapped;
            this.Controls.Add(item);
            return item;
        }

        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.SuspendLayout();
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.LocalizableTitleKeyword = "ATC_Update_Service_Update";
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.TitleButtons = TitleButtons.Back;
            this.liUsbUpdate = this.NewItem("ATC_Update_Service_Update", 60, this.liUsbUpdate_Tapped);
            this.liRemoteUpdate = this.NewItem("ATC_Update_RemoteUpdate", 115, this.liRemoteUpdate_Tapped);
            this.liServerUrl = this.NewItem("ATC_Update_ServerUrl", 170, this.liServerUrl_Tapped);
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "UpdateSettingForm";
            this.ResumeLayout(false);
        }
    }
}
