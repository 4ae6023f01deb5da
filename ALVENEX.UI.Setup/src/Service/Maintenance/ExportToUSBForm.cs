/*
 * Copies a list of log files to a USB disk and closes itself once a copy attempt has run. OnLoad
 * subscribes to DeviceMonitor's USB notification. It also queues a pool task that, after a short
 * wait, starts the export at once if a disk is already attached; a later attach notification
 * starts it as well. StartExport runs on the form's thread through UIHelper.UIThreadSafe, writes
 * into \Hard Disk\LiveDataLog and then sets DialogResult to OK. OnClosing removes the subscription
 * again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Threading;

using SelreFen.Application.Core;
using SelreFen.OS;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Components;

using StringsManager = ALVENEX.Resources.StringsManager;

namespace ALVENEX.UI.Setup.Service.Maintenance
{
    public partial class ExportToUSBForm : ucForm
    {
        /// <summary>
        /// Source paths copied from the constructor argument. Null or empty entries are kept here
        /// and skipped during export.
        /// </summary>
        List<string> files = new List<string>();
        int tickCount = 0;

        public ExportToUSBForm(List<string> fileNames)
        {
            this.InitializeComponent();
            files.AddRange(fileNames);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            DeviceMonitor.OnUSBDetectNotificaton += new OnUSBDetectNotificatonHandler(DeviceMonitor_OnUSBDetectNotificaton);
            // Only the 500 ms wait and the attach check run on the pool thread; the export itself
            // is marshalled back, so controls are touched only on the form's thread.
            System.Threading.ThreadPool.QueueUserWorkItem(delegate
            {
                Thread.Sleep(500);
                if (DeviceMonitor.IsUsbDiskAttached)
                {
                    UIHelper.UIThreadSafe(this, delegate()
                        {
                            StartExport();
                        });
                }
            }
            );
        }

        void DeviceMonitor_OnUSBDetectNotificaton(object sender, string diskName, bool bAttached)
        {
            UIHelper.UIThreadSafe(this, delegate()
                {
                    this.tickCount = 0;
                    // On attach, waits one second on the form's thread and then exports. On
                    // removal, only the prompt text changes and the form stays open.
                    if (bAttached)
                    {
                        Thread.Sleep(1000);
                        this.StartExport();
                    }
                    else
                    {
                        this.lblMsg.LocalizableTextKeyword = "ATC_Apps_USBRemoved";
                    }
                });
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            DeviceMonitor.OnUSBDetectNotificaton -= new OnUSBDetectNotificatonHandler(DeviceMonitor_OnUSBDetectNotificaton);
        }

        private void StartExport()
        {
            if (DeviceMonitor.IsUsbDiskAttached)
            {
                // If the \Hard Disk root is missing, the not-found message is shown and the method
                // returns without setting DialogResult, so the form stays open for another attach
                // notification.
                if (!Directory.Exists("\\Hard Disk"))
                {
                    IMessageBox.Show(StringsManager.GetString("ATC_Apps_USBNotFound"), StringsManager.GetString("ATC_Apps_ExportData"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                try
                {
                    if (!Directory.Exists(@"\Hard Disk\LiveDataLog"))
                    {
                        Directory.CreateDirectory(@"\Hard Disk\LiveDataLog");
                    }
                    this.lblMsg.LocalizableTextKeyword = "ATC_Apps_Exporting";
                    for (int i = 0; i < files.Count; i++)
                    {
                        if (!string.IsNullOrEmpty(files[i]))
                        {
                            // The target is the source's file name under LiveDataLog, prefixed by
                            // the kind of log folder. A source such as \x\UserLog\a.txt becomes
                            // \Hard Disk\LiveDataLog\Usera.txt, and a FactoryLog path gets
                            // "Factory" instead; the UserLog check wins if a path contains both.
                            // Existing targets are overwritten, and sources that do not exist are
                            // skipped without a message.
                            string fileToSave = string.Format("{0}{1}", @"\Hard Disk\LiveDataLog\", Path.GetFileName(files[i]));
                            if (files[i].Contains("UserLog"))
                            {
                                fileToSave = string.Format("{0}{1}", @"\Hard Disk\LiveDataLog\", "User" + Path.GetFileName(files[i]));
                            }
                            else if (files[i].Contains("FactoryLog"))
                            {
                                fileToSave = string.Format("{0}{1}", @"\Hard Disk\LiveDataLog\", "Factory" + Path.GetFileName(files[i]));
                            }
                            if (File.Exists(files[i]))
                            {
                                File.Copy(files[i], fileToSave, true);
                            }
                        }
                    }
                    IMessageBox.Show(StringsManager.GetString("ATC_Apps_ExportSuccess"), StringsManager.GetString("ATC_Apps_ExportData"), MessageBoxButtons.OK, MessageBoxIcon.Hand, 5000);
                }
                catch
                {
                    // Any exception during directory creation or copying stops the loop at that
                    // file and shows the failure message. Control then falls through and still
                    // sets DialogResult to OK.
                    IMessageBox.Show(StringsManager.GetString("ATC_Apps_ExportFailed"), StringsManager.GetString("ATC_Apps_ExportData"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                IMessageBox.Show(StringsManager.GetString("ATC_Apps_USBNotFound"), StringsManager.GetString("ATC_Apps_ExportData"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
