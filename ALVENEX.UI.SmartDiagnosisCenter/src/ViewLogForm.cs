/*
 * Shows up to 1000 log lines, newest first, taken from log.txt and one rolled backup file in a
 * list box that pages its data. OnGetData supplies slices of showLogs and OnDrawItem paints each
 * row. A 10-second timer re-reads the files, and Closing stops it. Each line is split on '\xA0'
 * into fields: field 1 is the heading, field 0 is shown at the right and field 2 is the body.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using ALVENEX.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Core;

namespace ALVENEX.UI.SmartDiagnosisCenter
{
    public partial class ViewLogForm : ALVENEX.Windows.Forms.ucForm
    {
        /// <summary>
        /// showLogs is the capped list the box reads; allLogs joins the main-file lines (logTxts)
        /// with the backup lines (logIndexs).
        /// </summary>
        List<string> showLogs = new List<string>();
        List<string> allLogs = new List<string>();
        List<string> logTxts = new List<string>();
        List<string> logIndexs = new List<string>();
        ucListBox lstBox = new ucListBox();
        /// <summary>
        /// This is the System.Windows.Forms Timer, so Tick runs on the form's thread and can touch
        /// lstBox directly.
        /// </summary>
        Timer refreshTimer = new Timer();
        
        public ViewLogForm(string titleText)
        {
            InitializeComponent();
            titleBar.LocalizableTitleKeyword = titleText;
            lstBox.ItemHeight = 75;
            lstBox.DrawItem = OnDrawItem;
            lstBox.GetData = OnGetData;
            lstBox.Size = new Size(530, 420);
            lstBox.Location = new Point(5, 60);
            lstBox.ItemStyle = ListItemStyle.None;
            lstBox.Parent = this;
            lstBox.OnItemClicked += OnItemTapped;
            // Loads once before the timer starts, so the list isn't empty for the first 10
            // seconds.
            RefreshShowLogs();
            refreshTimer.Interval = 10000;
            refreshTimer.Tick += new EventHandler(refreshTimer_Tick);
            refreshTimer.Enabled = true;
        }

        void refreshTimer_Tick(object sender, EventArgs e)
        {
            RefreshShowLogs();
        }
        void OnItemTapped(LBItem lbItem)
        {
            try
            {
                string str = lbItem.BindingContext as string;
                // A line with fewer than three fields throws here, inside the try, and no dialog
                // opens.
                string[] strArray = str.Split('\xA0');
                using (ShowContentForm contentForm = new ShowContentForm(strArray[1], strArray[2]))
                    contentForm.ShowDialog();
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
                logTxts = GetLogs(string.Format("{0}\\log.txt", ALVENEX.Diagnosis.SelfTestManager.LogDirectoryPath));
                // Reversed so the file's last lines come first.
                logTxts.Reverse();
                // The backup file is read only for an index above 0, e.g. 2 gives log2.txt.
                // Otherwise logIndexs keeps its previous contents.
                if (ALVENEX.Core.Settings.SystemSettings.NotificationRollBackupIndex > 0)
                {
                    logIndexs.Clear();
                    logIndexs = GetLogs(string.Format("{0}\\log{1}.txt", ALVENEX.Diagnosis.SelfTestManager.LogDirectoryPath, ALVENEX.Core.Settings.SystemSettings.NotificationRollBackupIndex));
                    logIndexs.Reverse();
                }
                allLogs.Clear();
                allLogs.AddRange(logTxts);
                allLogs.AddRange(logIndexs);
                showLogs.Clear();
                // Main-file lines come before backup lines, so the cap at 1000 drops backup lines
                // first.
                if (allLogs.Count > 1000)
                {
                    showLogs.AddRange(allLogs.GetRange(0, 1000));
                }
                else
                    showLogs.AddRange(allLogs);

                if (lstBox != null)
                {
                    lstBox.TotalItemCount = showLogs.Count;
                    lstBox.Update();
                }
            }
            catch (Exception)
            { }
        }
        List<string> GetLogs(string path)
        {
            // A missing or zero-length file yields an empty list.
            List<string> stringList = new List<string>();
            if (File.Exists(path))
            {
                // FileShare.ReadWrite allows opening a file that another stream still holds open
                // for writing.
                using (FileStream stream_toRead = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                if (stream_toRead.Length > 0)
                {
                    byte[] buffer = new byte[(int)stream_toRead.Length];
                    stream_toRead.Read(buffer, 0, buffer.Length);
                    string fileText = System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length);
                    stream_toRead.Close();
                    // CRLF becomes LF, and trailing newlines are trimmed so there is no empty last
                    // entry. For example, "a\r\nb\r\n" gives ["a", "b"].
                    string text = fileText.Replace("\r\n", "\n");
                    foreach (string line in text.TrimEnd('\n').Split(new char[2]
					{
						'\r',
						'\n'
					}))
                    {
                        stringList.Add(line);
                    }
                }
                else
                    stream_toRead.Close();
            }
            return stringList;
        }

        void OnDrawItem(Graphics g, LBItem lbItem)
        {
            Rectangle Itemrect = lbItem.Rect;
            Brush b = lbItem.TextBrush;
            string content = lbItem.BindingContext as string;
            int height = Itemrect.Height / 4;
            string[] strArray = content.Split('\xA0');
            // Lines with fewer than three fields get two separators appended so indexes 1 and 2
            // exist. For example, "x" becomes ["x", "", ""].
            if (strArray.Length < 3)
                strArray = (content + "\xA0\xA0").Split('\xA0');
            // In the top quarter, field 1 goes left-aligned in the left half and field 0
            // right-aligned in the right half less 20 px. Field 2 fills the next two quarters
            // without wrapping.
            g.DrawString(strArray[1], lbItem.SecondTextFont, b, new Rectangle(Itemrect.Left + 4, Itemrect.Top, Itemrect.Width / 2, height), ucGenericPageList<ucListItem, ucListItem>.MiddleLeftFormat);
            g.DrawString(strArray[0], lbItem.SecondTextFont, b, new Rectangle(Itemrect.Left + Itemrect.Width / 2, Itemrect.Top, (Itemrect.Width - 40) / 2, height), ucGenericPageList<ucListItem, ucListItem>.MiddleRightFormat);
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Near;
            format.FormatFlags = StringFormatFlags.NoWrap;
            g.DrawString(strArray[2], lbItem.SecondTextFont, b, new Rectangle(Itemrect.Left + 4, Itemrect.Top + height, Itemrect.Width - 20, height * 2), format);
        }

        List<object> OnGetData(int index, int count)
        {
            // Returns count items from index, or only the remainder when that page passes the end.
            // With 230 logs and count 100, index 200 gives 30 items and index 100 gives 100.
            List<string> cl = showLogs.GetRange(index, showLogs.Count < ((index / count) + 1) * count ? showLogs.Count - index : count);
            return cl.ConvertAll<object>(log => log);
        }

        private void ViewLogForm_Closing(object sender, CancelEventArgs e)
        {
            // Stops the periodic re-reads once the form closes.
            refreshTimer.Enabled = false;
        }
    }
}
