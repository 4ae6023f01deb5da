/*
 * Shows a step test result as one table per step repeat inside a scrollable panel and lets the
 * user either keep the record or discard it. The constructor wires the toolbar buttons, takes the
 * REF name from the config when the external reference is online, and then builds the tables. The
 * save button passes that name to ResultInfoEdit. On OK it copies back the operator, note and REF
 * name and closes with OK, and callers read those properties afterwards. The top button closes
 * with Cancel, asking first only when at least one table was built.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using System.Drawing;
using ALVENEX.Resources;

namespace ALVENEX.Apps.StepTest {
    public partial class ResultDataView : ucForm {
        private string _recordNote = String.Empty;
        public string RecordNote {
            get { return _recordNote; }
            set { _recordNote = value; }
        }

        private string _recordOperator = String.Empty;
        public string RecordOperator {
            get { return _recordOperator; }
            set { _recordOperator = value; }
        }

        private string _REFName = String.Empty;
        public string REFName {
            get { return _REFName; }
            set { _REFName = value; }
        }

        /// <summary>
        /// Set by ShowDataView when any repeat has points; it decides whether discarding asks for
        /// confirmation first.
        /// </summary>
        private bool hasData = false;

        public ResultDataView(StepTestResult testResult) {
            InitializeComponent();
            // None keeps a tap from ending the dialog on its own; the handlers set the result
            // themselves.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += BottomButton_Click;
            toolBar.BottomButton.Image = ImagesManager.File_Save;
            toolBar.TopButton.Tapped += TopButton_Click;
            toolBar.TopButton.DialogResult = DialogResult.None;
            // Empty when the external reference is offline, which also keeps the REF row hidden in
            // ResultInfoEdit.
            REFName = testResult.ConfigInfo.IsExternalOnline ? testResult.ConfigInfo.ExternalName : String.Empty;
            ShowDataView(testResult);
        }

        private void BottomButton_Click(object sender, EventArgs e) {
            using (ResultInfoEdit subForm = new ResultInfoEdit(REFName)) {
                if (DialogResult.OK == subForm.ShowDialog()) {
                    RecordOperator = subForm.RecordOperator;
                    RecordNote = subForm.RecordNote;
                    REFName = subForm.REFName;
                    // Setting the result closes this form when it is shown modally; if the info
                    // dialog is cancelled, the view stays open and the properties are unchanged.
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                }
            }
        }

        private void TopButton_Click(object sender, EventArgs e) {
            if (hasData) {
                // Yes closes with Cancel; No leaves the view open.
                if (IMessageBox.Show(StringsManager.GetString("ATC_Apps_StepTest_Msg_DiscordRecord"),
                    StringsManager.GetString("ATC_Apps_StepTest"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
            } else {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }

        private void ShowDataView(StepTestResult testResult) {
            Dictionary<int, List<double[]>> points = testResult.TestData.Points;
            // With no repeats, no tables are built and hasData stays false, so discarding needs no
            // confirmation.
            if (points.Count == 0) { return; }
            // Running top offset for the next table, which ends up in dataPanel coordinates.
            int topWith = 0;
            int rowHight = 35;
            int columnsCount = 2;
            List<string> columnHeads = new List<string>();
            columnHeads.Add(string.Format("{0}\n{1}", StringsManager.GetString("ATC_SetPoint"), testResult.ConfigInfo.CtrllerUnitName));
            columnHeads.Add(string.Format("{0}\n{1}", "INT", testResult.ConfigInfo.CtrllerUnitName));
            if (testResult.ConfigInfo.CHAVisible) {
                columnsCount += 1;
                columnHeads.Add(string.Format("{0}\n{1}", "CH1", testResult.ConfigInfo.CHAUnitName));
            }
            if (testResult.ConfigInfo.CHBVisible) {
                columnsCount += 1;
                columnHeads.Add(string.Format("{0}\n{1}", "CH2", testResult.ConfigInfo.CHBUnitName));
            }

            if (testResult.ConfigInfo.IsExternalOnline) {
                columnsCount += 1;
                columnHeads.Add(string.Format("{0}\n{1}", "REF", testResult.ConfigInfo.CtrllerUnitName));
            }
            // Tables are 530 wide and split evenly with integer division; setpoint and INT columns
            // are always present, so with CH1, CH2 and REF all on there are 5 columns of 106.
            int columnWidth = 530 / columnsCount;
            // Repeats are read by key i + 1, so keys are expected to run from 1 to points.Count;
            // the same number appears in the title row. Repeats with no points get no table and
            // leave no gap.
            for (int i = 0; i < points.Count; i++) {
                if (points[i + 1].Count > 0) {
                    hasData = true;
                    ucTable repeatTable = new ucTable();
                    repeatTable.IsForwardingClickToParent = true;
                    repeatTable.ColumnHeadHeight = 1;
                    repeatTable.BackColor = ThemesManager.Theme.BackColor;
                    repeatTable.Location = new Point(1, topWith);
                    repeatTable.Parent = this;
                    for (int j = columnsCount; j > 0; j--) {
                        repeatTable.AddColumn(null, columnWidth);
                    }
                    repeatTable.AddRow(30, null);
                    repeatTable.AddRow(55, columnHeads.ToArray());
                    // Row 0 becomes one merged title cell across all columns, and row 1 holds the
                    // unit headers.
                    repeatTable.MergeCells(0, 0, 0, columnsCount - 1);
                    repeatTable[0, 0].BackColor = Color.FromArgb(49, 49, 49);
                    repeatTable.SetCellText(0, 0, string.Format("{0} {1}", StringsManager.GetString("ATC_Step_Repeats"), i + 1));
                    // Height is the data rows at 35 each plus the 30 title row, the 55 header row
                    // and 5 spare; for 4 points that is 230, and the next table starts 15 lower,
                    // at 245.
                    repeatTable.Size = new Size(530, points[i + 1].Count * rowHight + 30 + 55 + 5);
                    topWith += points[i + 1].Count * rowHight + 30 + 55 + 5 + 15;
                    if (repeatTable.RowCount == 2) {
                        for (int j = 0; j < points[i + 1].Count; j++) {
                            List<string> strArr = new List<string>();
                            // Each value in a point becomes one cell in stored order, so a point
                            // array is expected to match the column order of the headers.
                            for (int k = 0; k < points[i + 1][j].Length; k++) {
                                strArr.Add(points[i + 1][j][k].ToString());
                            }
                            repeatTable.AddRow(rowHight, strArr.ToArray());
                        }
                    }
                    repeatTable.Visible = true;
                    // Moving the table into dataPanel keeps its Location, so the stacked offsets
                    // apply inside the scrolling panel.
                    repeatTable.Parent = dataPanel;
                }
            }
        }
    }
}
