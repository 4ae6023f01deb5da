/*
 * Shows a finished step test as a result screen and exports its data to a USB disk. ResultForm
 * fills the information list from the StepTestResult and builds one ucTable per repeat on the data
 * page. Each table has a setpoint column and an INT column, plus CH1, CH2 and REF columns when the
 * configuration enables them. Its export button opens ExportUForm as a modal dialog with the same
 * result. ExportUForm polls for the \Hard Disk directory with a timer and listens for USB attach
 * and detach events. Once the directory appears, it writes the repeats as tab-separated rows to a
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using ALVENEX.Module.Controller;
using ALVENEX.Resources;

namespace ALVENEX.Apps.StepTest
{
    public partial class ResultForm : ALVENEX.Windows.Forms.ucForm
    {
        /// <summary>
        /// Kept so the export button can pass the same result to ExportUForm.
        /// </summary>
        private StepTestResult mTestResult = null;

        public ResultForm(StepTestResult testResult)
        {
            InitializeComponent();
            this.SuspendLayout();

            mTestResult = testResult;

            liOperator.TailText = mTestResult.RecordOperator;
            liNote.TailText = mTestResult.RecordNote;
            // The REF name row appears only when an external reference is online, which matches
            // the REF column that ShowDataView adds under the same condition.
            if (mTestResult.ConfigInfo.IsExternalOnline)
            {
                liREFName.TailText = mTestResult.ConfigInfo.ExternalName;
                this.liREFName.Visible = true;
            }
            else
            {
                this.liREFName.Visible = false;
            }
            ShowDataView(mTestResult);
            this.btnExport.Image = ImagesManager.Export;

            this.ResumeLayout(false);
        }

        private void ShowDataView(StepTestResult testResult)
        {
            // Points maps a repeat number to its rows, each row a double array; the loop below
            // reads keys 1 through Count, so the keys must run contiguously from 1 or the lookup
            // throws KeyNotFoundException.
            Dictionary<int, List<double[]>> points = testResult.TestData.Points;
            if (points.Count > 0)
            {
                int top = 0;
                int rowHeight = 35;
                // The setpoint and INT columns are always present and each enabled option adds
                // one, so colCnt ranges from 2 to 5 and recHead gains one head per added column.
                int colCnt = 2;
                List<string> recHead = new List<string>();
                recHead.Add(string.Format("{0}\n{1}", StringsManager.GetString("ATC_SetPoint"), mTestResult.ConfigInfo.CtrllerUnitName));
                recHead.Add(string.Format("{0}\n{1}", "INT", mTestResult.ConfigInfo.CtrllerUnitName));

                if (testResult.ConfigInfo.CHAVisible)
                {
                    colCnt++;
                    recHead.Add(string.Format("{0}\n{1}", "CH1", mTestResult.ConfigInfo.CHAUnitName));
                }
                if (testResult.ConfigInfo.CHBVisible)
                {
                    colCnt++;
                    recHead.Add(string.Format("{0}\n{1}", "CH2", mTestResult.ConfigInfo.CHBUnitName));
                }
                if (testResult.ConfigInfo.IsExternalOnline)
                {
                    colCnt++;
                    recHead.Add(string.Format("{0}\n{1}", "REF", mTestResult.ConfigInfo.CtrllerUnitName));
                }

                // Integer division splits the 530-pixel table width: five columns are 106 pixels
                // each, two columns are 265 pixels each.
                int width = 530 / colCnt;
                for (int i = 0; i < points.Count; i++)
                {
                    // A repeat with no rows gets no table and takes no vertical space.
                    if (points[i + 1].Count > 0)
                    {
                        ucTable table = new ucTable();
                        table.IsForwardingClickToParent = true;
                        table.ColumnHeadHeight = 1;
                        table.BackColor = ThemesManager.Theme.BackColor;
                        table.Location = new Point(1, top);
                        table.Parent = this;
                        for (int col = 0; col < colCnt; col++)
                            table.AddColumn(null, width);

                        // Row 0 is a title row that MergeCells spans across every column; row 1
                        // holds the two-line column heads.
                        table.AddRow(30, null);
                        table.AddRow(55, recHead.ToArray());

                        table.MergeCells(0, 0, 0, colCnt - 1);

                        table[0, 0].BackColor = Color.FromArgb(49, 49, 49);
                        table.SetCellText(0, 0, string.Format("{0} {1}", StringsManager.GetString("ATC_Step_Repeats"), i + 1));

                        // 85 is the 30-pixel title row plus the 55-pixel head row, and 5 is extra
                        // margin; four data rows give 4 * 35 + 90 = 230 pixels, and the next table
                        // starts 15 pixels lower, so top advances by 245.
                        table.Size = new System.Drawing.Size(530, points[i + 1].Count * rowHeight + 85 + 5);

                        top = top + points[i + 1].Count * rowHeight + 85 + 5 + 15;

                        // Data rows are added only to a table that holds just its title and head
                        // rows.
                        if (table.RowCount == 2)
                        {
                            for (int j = 0; j < points[i + 1].Count; j++)
                            {
                                List<string> recData = new List<string>();
                                for (int k = 0; k < points[i + 1][j].Length; k++)
                                {
                                    // Values use the default double formatting of the current
                                    // culture.
                                    recData.Add(points[i + 1][j][k].ToString());
                                }
                                table.AddRow(rowHeight, recData.ToArray());
                            }
                        }
                        table.Visible = true;
                        table.Parent = this.pageData;
                    }
                }
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // The using block disposes the export dialog once ShowDialog returns.
            using (ExportUForm exportUForm = new ExportUForm(mTestResult))
            {
                exportUForm.ShowDialog();
            }
        }
    }

    public partial class ExportUForm : ucForm
    {
        private StepTestResult dataInfo = null;

        /// <summary>
        /// Polls for the disk every 500 ms until it is found or tickCount passes 20.
        /// </summary>
        private Timer timer = null;
        private int tickCount = 0;

        public ExportUForm(StepTestResult dataInfo)
        {
            InitializeComponent();
            this.dataInfo = dataInfo;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            timer = new Timer();
            timer.Interval = 500;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Enabled = true;
            SelreFen.Application.Core.DeviceMonitor.OnUSBDetectNotificaton += new SelreFen.Application.Core.OnUSBDetectNotificatonHandler(DeviceMonitor_OnUSBDetectNotificaton);
            // Runs the first check at once, so a disk that is already present exports without a
            // half-second wait; this call also counts toward tickCount.
            timer_Tick(new object(), new EventArgs());
        }

        void timer_Tick(object sender, EventArgs e)
        {
            // The code treats the existence of the \Hard Disk directory as the USB disk being
            // attached.
            if (System.IO.Directory.Exists("\\Hard Disk"))
            {
                tickCount = 0;
                timer.Enabled = false;
                this.lblMsg.Visible = false;
                this.liExportFile_Click();
            }
            else
            {
                tickCount++;
                // Polling gives up on the 21st miss, counting the direct call from OnLoad, about
                // ten seconds after load; the label then shows the not-found text, and polling
                // stays off until an attach event restarts it.
                if (tickCount > 20)
                {
                    timer.Enabled = false;
                    this.lblMsg.LocalizableTextKeyword = "ATC_Apps_USBNotFound";
                    tickCount = 0;
                }
            }
        }

        void DeviceMonitor_OnUSBDetectNotificaton(object sender, string diskName, bool bAttached)
        {
            // Label and timer changes run through UIThreadSafe with this form as the target. An
            // attach restarts polling with a fresh count so the next tick can find the directory
            // and export; a detach stops polling and shows the removed text.
            SelreFen.OS.UIHelper.UIThreadSafe(this, delegate()
            {
                tickCount = 0;
                if (bAttached)
                {
                    this.lblMsg.LocalizableTextKeyword = "ATC_Apps_Exporting";
                    timer.Enabled = true;
                }
                else
                {
                    this.lblMsg.LocalizableTextKeyword = "ATC_Apps_USBRemoved";
                    timer.Enabled = false;
                    this.lblMsg.Visible = true;
                }
            });
        }

        /// <summary>
        /// The handler is removed so the device monitor no longer references or calls this form
        /// after it closes; removing a freshly built delegate works because delegate equality
        /// compares target and method.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            timer.Enabled = false;
            SelreFen.Application.Core.DeviceMonitor.OnUSBDetectNotificaton -= new SelreFen.Application.Core.OnUSBDetectNotificatonHandler(DeviceMonitor_OnUSBDetectNotificaton);
        }

        /// <summary>
        /// Writes a header line and one line per data row to \Hard
        /// Disk\&lt;operator&gt;_&lt;note&gt;.csv in UTF-16 with a byte-order mark, each field
        /// ending in a tab. Any exception inside the try, such as an operator or note with
        /// characters that are invalid in a file name, shows the failure message instead.
        /// </summary>
        private void liExportFile_Click()
        {
            if (Directory.Exists("\\Hard Disk"))
            {
                try
                {
                    string path = string.Format("{0}{1}_{2}.csv", "\\Hard Disk\\", dataInfo.RecordOperator, dataInfo.RecordNote);
                    // FileMode.OpenOrCreate does not truncate, so an older and longer file would
                    // leave trailing bytes after the new text; deleting it first makes the write
                    // start from an empty file.
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                    using (StreamWriter writer = new StreamWriter(File.Open(path, FileMode.OpenOrCreate, FileAccess.Write), new UnicodeEncoding()))
                    {
                        List<string> outputList = new List<string>();
                        string head = string.Empty;
                        head += StringsManager.GetString("ATC_Step_Repeats") + "\t";
                        head += StringsManager.GetString("ATC_Step_Setpoints") + "\t";
                        head += "Int.Ref" + "\t";
                        if (dataInfo.ConfigInfo.CHAVisible) head += "CH1" + "\t";
                        if (dataInfo.ConfigInfo.CHBVisible) head += "CH2" + "\t";
                        if (dataInfo.ConfigInfo.IsExternalOnline) head += "Ext.Ref" + "\t";
                        head += "\n";
                        outputList.Add(head);

                        // Repeat numbers run from 1 through Count, and each row starts with its
                        // repeat number, so repeat 2 with values 25 and 25.01 gives
                        // "2\t25\t25.01\t" followed by a newline.
                        for (int i = 1; i < dataInfo.TestData.Points.Count + 1; i++)
                        {
                            if (dataInfo.TestData.Points[i].Count > 0)
                            {
                                for (int j = 0; j < dataInfo.TestData.Points[i].Count; j++)
                                {
                                    string row = string.Empty;
                                    row += string.Format("{0}\t", i);
                                    for (int k = 0; k < dataInfo.TestData.Points[i][j].Length; k++)
                                    {
                                        row += string.Format("{0}\t", dataInfo.TestData.Points[i][j][k]);
                                    }
                                    row += "\n";
                                    outputList.Add(row);
                                }
                            }
                        }

                        for (int i = 0; i < outputList.Count; i++)
                        {
                            writer.Write(outputList[i]);
                        }

                        writer.Flush();
                        writer.Close();
                    }
                    IMessageBox.Show(StringsManager.GetString("ATC_Apps_ExportSuccess"), StringsManager.GetString("ATC_Applications_TemperatureControlDataLogging"), MessageBoxButtons.OK, MessageBoxIcon.Hand, 5000);
                }
                catch
                {
                    IMessageBox.Show(StringsManager.GetString("ATC_Apps_ExportFailed"), StringsManager.GetString("ATC_Applications_TemperatureControlDataLogging"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                IMessageBox.Show(StringsManager.GetString("ATC_Apps_USBNotFound"), StringsManager.GetString("ATC_Applications_TemperatureControlDataLogging"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Setting DialogResult ends the modal ShowDialog after either the success or the
            // failure message; the early return for a missing disk skips it and leaves the dialog
            // open.
            this.DialogResult = DialogResult.OK;
        }
    }
}
