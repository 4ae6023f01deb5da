/*
 * Waits for a USB disk, finds update packages on it and runs the chosen one on a background
 * thread. OnLoad creates a 500 ms polling timer, hooks USB attach and detach notifications and
 * replays the current state. An attach starts timer_Tick, which calls liUsbUpdate_Click once the
 * disk folder exists, and that method picks a package and hands it to UpdateHelper by extension.
 * Progress text comes back through ShowUpdateMessage, and OnClosing relies on the timer that
 * OnLoad created.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using ALVENEX.UI.Components;
using ALVENEX.Resources;
using ALVENEX.Core;
using ALVENEX.Module.Controller;
using SelreFen.Application.Core;

namespace ALVENEX.UI.Setup.Service.Update
{
    public partial class UpdateForm : ALVENEX.Windows.Forms.ucForm
    {
        private const string USBDiskName = @"Hard Disk";
        private bool IsUSBDiskExisted { get { return System.IO.Directory.Exists("\\" + USBDiskName); } }
        private System.Windows.Forms.Timer timer = null;

        private bool entryFlag = false;
        /// <summary>
        /// Counts consecutive ticks without the disk, and is reset by each USB notification and
        /// when the disk is found.
        /// </summary>
        private int tickCount = 0;

        #region 构造

        public UpdateForm()
        {
            InitializeComponent();
        }

        public UpdateForm(SelreFen.Application.Core.CalibrationRole role)
        {
            InitializeComponent();
        }

        #endregion

        protected override void OnLoad(EventArgs e)
        {
            timer = new System.Windows.Forms.Timer();
            timer.Interval = 500;
            timer.Tick += new EventHandler(timer_Tick);
            // Plain assignment, so this form replaces any earlier receiver of UpdateHelper
            // messages.
            UpdateHelper.ShowUpdateMessage = new UpdateHelper.UpdateMessageEventHandler(ShowUpdateMessage);
            DeviceMonitor.OnUSBDetectNotificaton += new SelreFen.Application.Core.OnUSBDetectNotificatonHandler(DeviceMonitor_OnUSBDetectNotificaton);
            // Replays the current attachment state so a disk inserted before the form opened still
            // starts polling. The disk name argument is not read by the handler.
            DeviceMonitor_OnUSBDetectNotificaton(this, string.Empty, DeviceMonitor.IsUsbDiskAttached);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            timer.Enabled = false;
            DeviceMonitor.OnUSBDetectNotificaton -= new SelreFen.Application.Core.OnUSBDetectNotificatonHandler(this.DeviceMonitor_OnUSBDetectNotificaton);
        }

        void DeviceMonitor_OnUSBDetectNotificaton(object sender, string diskName, bool bAttached)
        {
            // On the UI thread via UIHelper, an attach starts polling, and a removal stops it and
            // returns to the label with the list item hidden.
            SelreFen.OS.UIHelper.UIThreadSafe(this, new SelreFen.OS.UIThreadDelegate(() => {
                tickCount = 0;
                if (bAttached)
                {
                    ucLabel1.LocalizableTextKeyword = "ATC_Update_SearchService";
                    timer.Enabled = true;
                }
                else
                {
                    ucLabel1.LocalizableTextKeyword = "ATC_Update_USBRemoved";
                    timer.Enabled = false;
                    liUsbUpdate.Visible = false;
                    ucLabel1.Visible = true;
                }
            }));
        }

        #region 事件

        private void liUsbUpdate_Click(object sender, EventArgs e)
        {
            entryFlag = true;
            string BIN = @"\Hard Disk\ALVENEX.ALVENEXUpdate";

            if (IsUSBDiskExisted)
            {
                DirectoryInfo diskInfo = new DirectoryInfo(@"\" + USBDiskName);
                // Packages are gathered in a fixed order: .ALVENEXUpdate files, then .PCBDDLib and
                // .ATCDDLib, then .ALVENEXLangPack, and the selection dialog receives them in that
                // order.
                FileSystemInfo[] fileInfos = diskInfo.GetFileSystemInfos("*.ALVENEXUpdate");
                FileSystemInfo[] fileInfos2 = diskInfo.GetFileSystemInfos("*.PCBDDLib");
                FileSystemInfo[] fileInfos3 = diskInfo.GetFileSystemInfos("*.ATCDDLib");
                List<FileSystemInfo> tempFileInfos = new List<FileSystemInfo>();
                tempFileInfos.AddRange(fileInfos2);
                tempFileInfos.AddRange(fileInfos3);
                FileSystemInfo[] fileInfos4 = tempFileInfos.ToArray();
                FileSystemInfo[] fileInfos5 = diskInfo.GetFileSystemInfos("*.ALVENEXLangPack");

                FileSystemInfo[] fileInfos6 = new FileSystemInfo[fileInfos.Length + fileInfos4.Length+fileInfos5.Length];
                fileInfos.CopyTo(fileInfos6, 0);
                fileInfos4.CopyTo(fileInfos6, fileInfos.Length);
                fileInfos5.CopyTo(fileInfos6, fileInfos.Length + fileInfos4.Length);

                // With two or more packages, for example one .ATCDDLib and one .ALVENEXLangPack,
                // the user picks one, and cancelling returns before SetMeasure so no update
                // starts. A single package is used without asking.
                if (fileInfos6.Length > 1)
                {
                    PackageSelect form = new PackageSelect(fileInfos6);
                    if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        BIN = form.SelectedItem;
                        form.Dispose();
                    }
                    else
                    {
                        form.Dispose();
                        return;
                    }
                }
                else
                {
                    BIN = fileInfos6.Length == 1 ? fileInfos6[0].FullName : string.Empty;
                }
            }
            else
            {
                ALVENEX.UI.Components.IMessageBox.Show(
                   StringsManager.GetString("ATC_Update_USBNotFound"),
                   StringsManager.GetString("ATC_Update_Service_Update"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }

            Controller.Entity.SetMeasure();

            // Extensions are compared ignoring case, so FW.pcbddlib counts as .PCBDDLib. Any
            // extension outside the library and language ones, including .ALVENEXUpdate, falls
            // through to UpdateHelper.Update.
            if (string.Compare(Path.GetExtension(BIN), ".PCBDDLib", true) == 0 || string.Compare(Path.GetExtension(BIN), ".ATCDDLib", true) == 0)
            {
                // Each update runs on a background thread so the UI thread is not blocked and the
                // thread does not keep the process alive on exit.
                Thread thread = new Thread(delegate(){UpdateHelper.UpdateDDLibrary(BIN);});
                thread.IsBackground = true;
                thread.Start();
                entryFlag = false;
                return;
            }
            else if (string.Compare(Path.GetExtension(BIN), ".ALVENEXLangPack", true) == 0)
            {
                Thread thread = new Thread(delegate() { UpdateHelper.UpdateLanguage(BIN); });
                thread.IsBackground = true;
                thread.Start();
                entryFlag = false;
                return;
            }
            else
            {
                Thread thread = new Thread(delegate()
                {
                    UpdateHelper.Update(BIN);
                });
                thread.IsBackground = true;
                thread.Start();
                entryFlag = false;
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Once the disk folder exists, polling stops, the list item replaces the label, and
            // the update flow starts at once as if the item were tapped.
            if (IsUSBDiskExisted)
            {
                tickCount = 0;
                timer.Enabled = false;
                liUsbUpdate.Visible = true;
                ucLabel1.Visible = false;
                liUsbUpdate_Click(null, new EventArgs());
            }
            else
            {
                tickCount++;
                // The check is greater than 20, so polling gives up on the 21st empty tick, about
                // 10.5 seconds at 500 ms, and shows the not-found text.
                if (tickCount > 20)
                {
                    timer.Enabled = false;
                    ucLabel1.LocalizableTextKeyword = "ATC_Update_USBNotFound";
                    tickCount = 0;
                    return;
                }
            }
        }

        private void ShowUpdateMessage(string message)
        {
            SelreFen.OS.UIHelper.UIThreadSafe(this, new SelreFen.OS.UIThreadDelegate(() => {
                // A null message closes the splash box, and any other message turns animation on
                // if needed and shows the text, all passed through UIHelper.UIThreadSafe with this
                // form.
                if (message == null) Splash.CloseBox();
                else
                {
                    if (!Splash.Entity.Animated) Splash.Entity.Animated = true;
                    Splash.Entity.ShowMessage(message);
                }
            }));
        }

        #endregion
    }
}
