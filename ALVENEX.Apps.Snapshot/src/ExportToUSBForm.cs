/*
 * Copies a list of files to a USB disk once one is mounted at "\Hard Disk", then ends the dialog
 * with an OK result. OnLoad starts a 500 ms timer and subscribes to device notifications, and each
 * tick checks for the mount folder, running the export when it appears or, after more than 20
 * misses, stopping polling and showing a not-found message. Attach notifications restart polling
 * and removal stops it, while OnClosing stops the timer and unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.IO;
using SelreFen.Application.Core;

using ALVENEX.Windows.Forms;
using ALVENEX.UI.Components;
using SelreFen.OS;
using ALVENEX.Resources;

namespace ALVENEX.Apps.Snapshot
{
    public partial class ExportToUSBForm : ucForm
    {
        private List<string> files = new List<string>();
        private Timer timer = null;
        private int tickCount = 0;
        public ExportToUSBForm(List<string> fileNames)
        {
            InitializeComponent();
            // The names are copied into the form's own list, and null or empty entries are skipped
            // later at export.
            files.AddRange(fileNames);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            timer = new Timer();
            timer.Interval = 500;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Enabled = true;
            DeviceMonitor.OnUSBDetectNotificaton += new OnUSBDetectNotificatonHandler(DeviceMonitor_OnUSBDetectNotificaton);

            // An immediate first check lets an already-mounted disk export without waiting for the
            // first 500 ms tick.
            timer_Tick(new Object(), new EventArgs());
        }

        void timer_Tick(object sender, EventArgs e)
        {
            // check every 500ms if the usb disk is present.
            if (Directory.Exists("\\Hard Disk"))
            {
                tickCount = 0;
                // The timer is disabled before exporting so a tick during the export's message box
                // cannot start a second export.
                timer.Enabled = false;
                lblMsg.Visible = false;

                liExportFile_Click(); // then do it.
            }
            else
            {
                tickCount++;
                // This stops after 21 consecutive misses, about 10.5 seconds at 500 ms per tick.
                if (tickCount > 20)
                {
                    timer.Enabled = false;
                    lblMsg.LocalizableTextKeyword = "ATC_Apps_USBNotFound";
                    tickCount = 0;
                }
            }

        }

        void DeviceMonitor_OnUSBDetectNotificaton(Object sender, String diskName, Boolean bAttached)
        {
            UIHelper.UIThreadSafe(this, delegate
            {
                // Resetting the counter gives each attach or removal a fresh timeout window.
                tickCount = 0;
                if (bAttached)
                {
                    lblMsg.LocalizableTextKeyword = "ATC_Apps_Exporting";
                    timer.Enabled = true;
                }
                else
                {
                    lblMsg.LocalizableTextKeyword = "ATC_Apps_USBRemoved";
                    timer.Enabled = false;
                    lblMsg.Visible = true;
                }
            });
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            timer.Enabled = false;
            // The handler is unsubscribed so the device event stops calling into a closed form; a
            // new delegate with the same target and method removes the original.
            DeviceMonitor.OnUSBDetectNotificaton -= new OnUSBDetectNotificatonHandler(DeviceMonitor_OnUSBDetectNotificaton);
        }

        private void liExportFile_Click()
        {
            if (Directory.Exists("\\Hard Disk"))
            {
                try
                {
                    for (int i = 0; i < files.Count; i++)
                    {
                        if (string.IsNullOrEmpty(files[i])) continue;
                        // Only the file name is kept, so "\Temp\a.bmp" becomes "\Hard Disk\a.bmp",
                        // and same-named sources overwrite each other.
                        string fullPath = string.Format("{0}{1}", "\\Hard Disk\\", Path.GetFileName(files[i]));
                        // create the file.
                        if (!File.Exists(fullPath))
                        {
                            using (File.Create(fullPath)) { };
                        }
                        // A missing source leaves the empty file created above on the disk.
                        if (File.Exists(files[i])) File.Copy(files[i], fullPath, true);
                    }
                    // An exception on any file aborts the remaining copies and shows the failure
                    // message instead.
                    IMessageBox.Show(StringsManager.GetString("ATC_Apps_ExportSuccess"), StringsManager.GetString("ATC_Apps_Snapshot"), MessageBoxButtons.OK, MessageBoxIcon.Hand, 5000);
                }
                catch
                {
                    IMessageBox.Show(StringsManager.GetString("ATC_Apps_ExportFailed"), StringsManager.GetString("ATC_Apps_Snapshot"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

            }
            else
            {
                IMessageBox.Show(StringsManager.GetString("ATC_Apps_USBNotFound"), StringsManager.GetString("ATC_Apps_Snapshot"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // This is reached after either the success or the failure message, but not when no
            // disk was found.
            this.DialogResult = DialogResult.OK;
        }
    }
}
