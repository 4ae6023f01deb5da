/*
 * Shows factory self-test log lines, newest first, in a paged list box that reloads every ten
 * seconds, and lets the user delete the other files in the log folder. RefreshShowLogs reads
 * log.txt and possibly one numbered backup through GetLogs, reverses each file's lines, joins them
 * with the current file first and caps the result at 1000 entries in showLogs. The list box then
 * pulls pages through OnGetData and paints each entry through OnDrawItem. Both split an entry into
 * fields at a non-breaking space. Tapping an entry opens its second and third fields in a dialog,
 * and closing the form stops the timer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using System.Windows.Forms;
using System.IO;
using ALVENEX.Diagnosis;
using ALVENEX.Resources;
using ALVENEX.Core.Platform;
using SelreFen.Conversion;
using System.ComponentModel;
using System.Drawing;
using SelreFen.Application.Core;
using SelreFen.OS;

namespace ALVENEX.UI.SmartDiagnosisCenter
{
    public class ManufactorViewLogForm : ucForm
    {
        private ucToolBar toolBar;
        private ucTitleBar titleBar;
        private ucToolButton btnDelete;
        private IContainer components = null;

        /// <summary>
        /// showLogs is the capped list the list box reads. allLogs holds the joined lines of both
        /// files, and logTxts and logIndexs hold the reversed lines of each file.
        /// </summary>
        List<string> showLogs = new List<string>();
        List<string> allLogs = new List<string>();
        List<string> logTxts = new List<string>();
        List<string> logIndexs = new List<string>();
        ucListBox lstBox = new ucListBox();
        Timer refreshTimer = new Timer();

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
            this.toolBar = new ucToolBar();
            this.titleBar = new ucTitleBar();
            this.btnDelete = new ucToolButton();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.LeftCustomRightCustom;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 5;
            this.titleBar.Title = "";
            // 
            // btnDelete
            // 
            this.btnDelete.IsUpBorder = true;
            this.btnDelete.Location = new Point(10, 390);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(80, 80);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.TransParent = false;
            this.btnDelete.Tapped += new System.EventHandler(this.btnDelete_Tapped);
            // 
            // ManufactorViewLogForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FactoryViewLogForm";
            this.Text = "FactoryViewLogForm";
            this.Closing += new CancelEventHandler(this.ViewLogForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public ManufactorViewLogForm(string titleText)
        {
            InitializeComponent();
            this.titleBar.LocalizableTitleKeyword = titleText;
            this.btnDelete.Image = ImagesManager.File_Delete;

            lstBox.ItemHeight = 75;
            // The list box asks for entries through these callbacks, so it only holds the item
            // count set in RefreshShowLogs.
            lstBox.DrawItem = OnDrawItem;
            lstBox.GetData = OnGetData;
            lstBox.Size = new Size(530, 420);
            lstBox.Location = new Point(5, 60);
            lstBox.ItemStyle = ListItemStyle.None;
            lstBox.Parent = this;
            lstBox.OnItemClicked += OnItemTapped;
            RefreshShowLogs();

            // The interval is in milliseconds, so the form reloads every ten seconds.
            refreshTimer.Interval = 10000;
            refreshTimer.Tick += new System.EventHandler(refreshTimer_Tick);
            refreshTimer.Enabled = true;
        }
        void refreshTimer_Tick(object sender, System.EventArgs e)
        {
            RefreshShowLogs();
        }
        void OnItemTapped(LBItem lbItem)
        {
            try
            {
                String str = lbItem.BindingContext as String;
                // An entry with fewer than three fields makes the indexing throw, and the empty
                // catch then ignores the tap.
                string[] strs = str.Split(new char[] { '\u00A0' });

                using (ShowContentForm form = new ShowContentForm(strs[1], strs[2]))
                {
                    form.ShowDialog();
                }
            }
            catch (Exception)
            {

            }
        }
        void RefreshShowLogs()
        {
            try
            {
                logTxts.Clear();

                logTxts = GetLogs(string.Format("{0}\\log.txt", SelfTestManager.FactoryLogDirectoryPath));
                logTxts.Reverse();

                // A positive index also reads the backup with that number, for example 3 reads
                // log3.txt. Otherwise logIndexs keeps its earlier contents, which start out empty.
                if (ALVENEX.Core.Settings.SystemSettings.NotificationRollBackupIndex > 0)
                {
                    logIndexs.Clear();
                    logIndexs = GetLogs(string.Format("{0}\\log{1}.txt", SelfTestManager.FactoryLogDirectoryPath, ALVENEX.Core.Settings.SystemSettings.NotificationRollBackupIndex));
                    logIndexs.Reverse();
                }

                allLogs.Clear();
                allLogs.AddRange(logTxts);
                allLogs.AddRange(logIndexs);

                showLogs.Clear();
                // The current file comes first, so a 1400-line total made of 800 current lines and
                // 600 backup lines keeps all 800 current lines plus the newest 200 backup lines.
                if (allLogs.Count > 1000)
                    showLogs.AddRange(allLogs.GetRange(0, 1000));
                else showLogs.AddRange(allLogs);

                if (lstBox != null)
                {
                    lstBox.TotalItemCount = showLogs.Count;
                    lstBox.Update();
                }
            }
            catch { }
        }
        List<string> GetLogs(string path)
        {
            List<string> logs = new List<string>();
            if (File.Exists(path))
            {
                // FileShare.ReadWrite lets the file be read while another handle has it open for
                // writing.
                using (FileStream fsUser = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                if (fsUser.Length > 0)
                {
                    byte[] usrbuf = new byte[fsUser.Length];
                    fsUser.Read(usrbuf, 0, usrbuf.Length);
                    string fileText = Encoding.UTF8.GetString(usrbuf, 0, usrbuf.Length);
                    fsUser.Close();
                    StringBuilder text = new StringBuilder(fileText.Replace("\r\n", "\n"));
                    // CRLF becomes LF and trailing newlines are trimmed before splitting on CR or
                    // LF. So "a\r\nb\r\n" yields "a" and "b" with no empty last entry, though
                    // blank lines in the middle stay.
                    string[] lines = text.ToString().TrimEnd('\n').Split(new char[] { '\r', '\n' });
                    for (int i = 0; i < lines.Length; ++i)
                    {
                        logs.Add(lines[i]);
                    }
                }
            }
            return logs;
        }
        void OnDrawItem(Graphics g, LBItem lbItem)
        {
            Rectangle r = lbItem.Rect;
            Brush b = lbItem.TextBrush;
            String str = lbItem.BindingContext as String;
            StringFormat format = new StringFormat();
            int W = (r.Width - 6) / 2;
            // With the 75-pixel item height, H is 18. The first row is 18 pixels high, and the
            // third field gets the 36 pixels below it.
            int H = r.Height / 4;
            string[] strs = str.Split(new char[] { '\u00A0' });
            // Entries with fewer than three fields are left blank.
            if (strs.Length < 3)
                return;
            g.DrawString(strs[1], lbItem.SecondTextFont, b, new Rectangle(r.Left + 4, r.Top, r.Width / 2, H), ucGenericPageList<ucListItem, ucListItem>.MiddleLeftFormat);
            g.DrawString(strs[0], lbItem.SecondTextFont, b, new Rectangle(r.Left + r.Width / 2, r.Top, (r.Width - 40) / 2, H), ucGenericPageList<ucListItem, ucListItem>.MiddleRightFormat);
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Near;
            format.FormatFlags = StringFormatFlags.NoClip;
            g.DrawString(strs[2], lbItem.SecondTextFont, b, new Rectangle(r.Left + 4, r.Top + H, r.Width - 20, H * 2), format);
        }
        List<Object> OnGetData(int index, int count)
        {
            // The last page is shortened to the lines that remain. With 995 lines, a count of 10
            // and an index of 990, the end (990/10+1)*10 = 1000 exceeds 995, so 5 lines are
            // returned.
            return showLogs.GetRange(index, showLogs.Count < (index / count + 1) * count ? showLogs.Count - index : count).ConvertAll(log => (object)log);

        }

        void ViewLogForm_Closing(object sender, CancelEventArgs e)
        {
            // Disabling the timer stops any further reload after the form closes.
            refreshTimer.Enabled = false;
        }

        private void btnDelete_Tapped(object sender, EventArgs e)
        {
            if (DialogResult.OK == ALVENEX.UI.Components.IMessageBox.Show(StringsManager.GetString("ATC_Settings_ViewLog_DeletePrompt"), StringsManager.GetString("ATC_Settings_ViewLog"), MessageBoxButtons.OKCancel, MessageBoxIcon.Hand))
            {
                try
                {
                    // The loop deletes every plain file in the folder except log.txt and leaves
                    // subfolders alone. Then Clear is called on the factory logger.
                    DirectoryInfo root = new DirectoryInfo(SelfTestManager.FactoryLogDirectoryPath);

                    FileSystemInfo[] fil = root.GetFileSystemInfos();

                    foreach (FileSystemInfo i in fil)
                    {
                        if (i is FileInfo && i.Name != "log.txt")
                            File.Delete(i.FullName);
                    }

                    SelfTestManager._factoryLogger.Clear();
                }
                catch (Exception)
                {

                }
                finally
                {
                    // The finally block reloads the list even when a delete throws, so the list
                    // reflects whatever files remain.
                    RefreshShowLogs();
                }

            }
        }

    }
}
