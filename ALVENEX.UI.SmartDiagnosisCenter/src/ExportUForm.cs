/*
 * Exports a list of files to a USB disk mounted at \Hard Disk, waiting for the disk to appear.
 * OnLoad starts a 500 ms poll, subscribes to DeviceMonitor USB notifications and checks once
 * immediately. A tick that finds the directory stops the poll and runs the copy, which shows a
 * result box and sets DialogResult to OK. Attach notifications restart the poll and detach
 * notifications stop it. After more than 20 ticks with no disk, the label reports that no disk was
 * found. OnClosing stops the timer and unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using System.Windows.Forms;
using System.IO;
using ALVENEX.Diagnosis;
using ALVENEX.Resources;
using SelreFen.Application.Core;
using SelreFen.OS;

namespace ALVENEX.UI.SmartDiagnosisCenter
{
    /// <summary>
    /// Polls for a USB disk at \Hard Disk every 500 ms and copies the given files onto it as soon
    /// as it appears.
    /// </summary>
    public class ExportUForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucLabel lblMsg;
        private IContainer components = null;

        /// <summary>
        /// Source paths to export, filled by one of the two constructors. Null or empty entries are
        /// skipped at copy time.
        /// </summary>
        List<string> files = new List<string>();
        Timer timer = null;
        /// <summary>
        /// Counts consecutive ticks without a disk. It is reset when a disk is found, on every
        /// attach or detach notification, and after giving up.
        /// </summary>
        int tickCount = 0;
        public ExportUForm(List<string> fileNames)
        {
            InitializeComponent();
            files.AddRange(fileNames);
        }
        public ExportUForm(string fileName)
        {
            InitializeComponent();
            files.Add(fileName);
        }
        protected override void OnLoad(EventArgs e)
        {
            // The timer is created here, not in the constructor, so it exists only after the form
            // has loaded. OnClosing and the notification handler reach it through this field.
            timer = new Timer();
            timer.Interval = 500;
            timer.Tick += new System.EventHandler(timer_Tick);
            timer.Enabled = true;
            DeviceMonitor.OnUSBDetectNotificaton += new OnUSBDetectNotificatonHandler(DeviceMonitor_OnUSBDetectNotificaton);
            // An immediate first check means a disk that is already inserted exports without the
            // 500 ms wait.
            timer_Tick(new object(), new EventArgs());
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            timer.Enabled = false;
            // A new delegate with the same target and method still matches the one added in
            // OnLoad, so this removes that handler.
            DeviceMonitor.OnUSBDetectNotificaton -= new OnUSBDetectNotificatonHandler(DeviceMonitor_OnUSBDetectNotificaton);
        }

        void DeviceMonitor_OnUSBDetectNotificaton(object sender, string diskName, bool bAttached)
        {
            // The body sets the label and the timer, so it goes through UIHelper.UIThreadSafe with
            // this form rather than running directly in the notification callback.
            UIHelper.UIThreadSafe(this, delegate
            {
                // Resetting gives every attach a fresh 20-tick window.
                tickCount = 0;
                if (bAttached)
                {
                    lblMsg.LocalizableTextKeyword = "ATC_Apps_Exporting";
                    // Re-enabling the timer lets the next tick find \Hard Disk and start the
                    // export. Until then the label keeps the exporting text.
                    this.timer.Enabled = true;
                }
                else
                {
                    this.lblMsg.LocalizableTextKeyword = "ATC_Apps_USBRemoved";
                    this.timer.Enabled = false;
                    // The label is shown again because a successful tick hides it before
                    // exporting.
                    this.lblMsg.Visible = true;
                }
            });
        }

        private void liExportFile_Click(object sender, EventArgs e)
        {
            if (Directory.Exists("\\Hard Disk"))
            {
                try
                {

                    for (int i = 0; i < files.Count; i++)
                    {
                        if (!string.IsNullOrEmpty(files[i]))
                        {
                            // By default the file keeps its own name in the disk root; for
                            // example, \Temp\a.csv becomes \Hard Disk\a.csv.
                            string destFileName = string.Format("{0}{1}", "\\Hard Disk\\", Path.GetFileName(files[i]));
                            // The User or Factory prefix keeps same-named files from the two log
                            // folders apart. For example, ...FactoryLog\log.txt becomes \Hard
                            // Disk\Factorylog.txt.
                            if (files[i].Contains("UserLog"))
                            {
                                destFileName = string.Format("{0}{1}", "\\Hard Disk\\", "User" + Path.GetFileName(files[i]));
                            }
                            else if (files[i].Contains("FactoryLog"))
                            {
                                destFileName = string.Format("{0}{1}", "\\Hard Disk\\", "Factory" + Path.GetFileName(files[i]));
                            }

                            // An existing destination is deleted even when the source turns out to
                            // be missing just below.
                            if (File.Exists(destFileName))
                            {
                                File.Delete(destFileName);
                            }
                            // Missing source files are skipped without any message.
                            if (File.Exists(files[i]))
                            {
                                File.Copy(files[i], destFileName, true);
                            }
                        }
                    }

                    // The success box appears only if every delete and copy in the loop completes.
                    // The first exception jumps to the failure box and leaves the later files
                    // uncopied.
                    IMessageBox.Show(StringsManager.GetString("ATC_Apps_ExportSuccess"), StringsManager.GetString("ATC_SmartDiagnosisCenter"), MessageBoxButtons.OK, MessageBoxIcon.Hand, 5000);
                }
                catch
                {
                    IMessageBox.Show(StringsManager.GetString("ATC_Apps_ExportFailed"), StringsManager.GetString("ATC_SmartDiagnosisCenter"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                IMessageBox.Show(StringsManager.GetString("ATC_Apps_USBNotFound"), StringsManager.GetString("ATC_SmartDiagnosisCenter"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Reached after a copy attempt whether it succeeded or failed. The no-disk path
            // returns without setting a result.
            DialogResult = DialogResult.OK;
        }

        void timer_Tick(object sender, EventArgs e)
        {
            if (Directory.Exists("\\Hard Disk"))
            {
                tickCount = 0;
                // The timer stops before the export, so a tick during the modal message box cannot
                // start a second export.
                timer.Enabled = false;
                this.lblMsg.Visible = false;
                // The copy is called directly with a null sender. The timer is already off, so
                // only a later attach notification can start polling again.
                liExportFile_Click(null, new EventArgs());
            }
            else
            {
                tickCount++;
                // 20 ticks of 500 ms is about 10 seconds before giving up.
                if (tickCount > 20)
                {
                    timer.Enabled = false;
                    // After the 21st failed tick the timer stays off. Polling resumes only when an
                    // attach notification arrives.
                    lblMsg.LocalizableTextKeyword = "ATC_Apps_USBNotFound";
                    tickCount = 0;
                }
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
            this.lblMsg = new ucLabel();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "ATC_Apps_ExportData";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Export Data";
            // 
            // toolBar
            // 
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.LeftCustomRightCustom;
            // 
            // lblMsg
            // 
            this.lblMsg.LocalizableTextKeyword = "ATC_Apps_USBQuery";
            this.lblMsg.Location = new Point(70, 160);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new Size(400, 200);
            this.lblMsg.TabIndex = 1;
            this.lblMsg.Text = "Please insert USB disk.";
            this.lblMsg.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // ExportUForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.lblMsg);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ExportUForm";
            this.Text = "Form1";
            this.ResumeLayout(false);
        }
    }
}
