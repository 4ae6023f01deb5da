/*
 * Builds the test table for one channel whose readings are keyed in by hand, and lets the operator
 * enter values through a modeless numeric pad. CreatTable lays out a fixed header over one block
 * of rows per repeat, binding each process running point to its row and adding extra rows when a
 * point takes several readings. The pad opens on a row when column 2 is clicked, or for the
 * current point when the reference channel becomes stable; _ClickedRow carries that row from the
 * click to the pad's enter handler. Entering on the current row sets the channel PV and may
 * advance the test; entering on another row rewrites that row's stored result. While visible, the
 * channel's PV text is echoed into column 2 of the current point's row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    /*******************************************************************************
	 *	单通道人工干预表格测试点显示版本类
	 *******************************************************************************/
    internal class ucSingleManualInputTableTestingView : ucSingleTableTestingView
    {
        /*******************************************************************************
		 *	定义
		 *******************************************************************************/
        protected ALVENEX.UI.Documenting.Test.Channels.ManualInputTestChannel InputTestChannel
        {
            // Set only in the constructor, by an "as" cast, so it is null when the UUT channel
            // passed in is not a ManualInputTestChannel.
            get; private set;
        }

        /// <summary>
        /// Acts only on a real change, so setting the same value twice does not repaint.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                if (base.Visible != value)
                {
                    base.Visible = value;
                    if (base.Visible)
                    {
                        // PV text changes that arrive while hidden are dropped by
                        // UUTChannel_OnPVTextChanged, so the latest text is pushed into the table
                        // again on becoming visible.
                        UUTChannel_OnPVTextChanged(InputTestChannel, InputTestChannel.PVText);
                    }
                }
            }
        }

        /// <summary>
        /// Each time a new row becomes current, its column 2 cell is wired to open the numeric pad.
        /// </summary>
        protected override ALVENEX.Windows.Forms.TableRow CurrentRow
        {
            get
            {
                return base.CurrentRow;
            }
            set
            {
                if (base.CurrentRow != value)
                {
                    base.CurrentRow = value;
                    if (base.CurrentRow != null)
                    {
                        // Removing before adding keeps exactly one subscription when a row becomes
                        // current again; the new delegate compares equal to the old one because it
                        // has the same target and method.
                        base.CurrentRow[2].OnTableCellClick -= new EventHandler(ucSingleUUTTableTestingView_OnTableCellClick);
                        base.CurrentRow[2].OnTableCellClick += new EventHandler(ucSingleUUTTableTestingView_OnTableCellClick);
                    }
                }
            }
        }

        /*******************************************************************************
		 *	方法
		 *******************************************************************************/
        public ucSingleManualInputTableTestingView(TestForm testForm, ALVENEX.UI.Documenting.Test.Channels.RefTestChannel refChannel, ALVENEX.UI.Documenting.Test.Channels.TestChannel uutChannel)
            : base(testForm, refChannel, uutChannel)
        {
            // The base class keeps the same channel as UUTChannel; this typed copy is used for
            // reading PVText.
            InputTestChannel = uutChannel as ALVENEX.UI.Documenting.Test.Channels.ManualInputTestChannel;
        }

        /// <summary>
        /// Writes the channel's PV text into column 2 of the row for the current running point. It
        /// runs only while the view is visible, and does nothing if no row matches that point.
        /// </summary>
        protected void UUTChannel_OnPVTextChanged(ALVENEX.UI.Documenting.Test.Channels.TestChannel testCh, string pvText)
        {
            SelreFen.OS.UIHelper.UIThreadSafe(Table, delegate
            {
                if (Visible)
                {
                    ALVENEX.Windows.Forms.TableRow itemOfRow = GetCorrespondingRow(Table, RunningInfo.RunningPoints.Current);
                    if (itemOfRow != null)
                    {
                        Color clr = ALVENEX.Windows.Forms.TableCell.ActiveForeColor;
                        Table.SetCellText(itemOfRow.Number, 2, pvText, clr);
                    }
                }
            });
        }

        /// <summary>
        /// Runs only when the reference channel becomes stable; it then opens the numeric pad on
        /// the row of the current reading, as if that cell had been clicked.
        /// </summary>
        private void RefChannel_OnStableChanged(ALVENEX.UI.Documenting.Test.Channels.TestChannel testCh, bool stabled)
        {
            if (stabled)
            {
                SelreFen.OS.UIHelper.UIThreadSafe(Table, delegate
                {
                    if (Visible)
                    {
                        ALVENEX.Windows.Forms.TableRow itemOfRow = null;
                        ALVENEX.Documenting.Runtime.TRunningPoint pt = RunningInfo.RunningPoints.Current;
                        if (pt != null)
                        {
                            itemOfRow = pt.BindingObject as ALVENEX.Windows.Forms.TableRow;

                            // The point is bound only to its first row, and the extra reading rows
                            // follow it directly, so the reading index is added as a row offset.
                            if ((itemOfRow != null) && (pt.ReadingCount > 1) && (pt.ReadingIndex > 0))
                            {
                                // Example: a point with ReadingCount 3 whose first row is number
                                // 10 and ReadingIndex 2 selects row 12.
                                itemOfRow = Table[itemOfRow.Number + pt.ReadingIndex];
                            }
                        }

                        if (itemOfRow != null)
                        {
                            // Reuses the click handler, so this path and a manual click open the
                            // same pad with the same target handler.
                            ucSingleUUTTableTestingView_OnTableCellClick(itemOfRow[2], EventArgs.Empty);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Creates two tables that share the same four column widths, so the header columns line up
        /// over the data columns.
        /// </summary>
        protected override void CreatTable(Control parent, Point location, Size sz)
        {
            TableHead = new ALVENEX.Windows.Forms.ucTable();
            TableHead.Location = location;
            // A height of 90 is exactly the two header rows added below, 35 plus 55.
            TableHead.Size = new Size(sz.Width, 90);
            TableHead.Visible = Visible;
            TableHead.Parent = parent;
            TableHead.PaddingTop = 0;
            TableHead.ColumnHeadAlwaysVisible = false; //是否总是显示列头

            TableHead.AddColumn(string.Empty, 140);
            TableHead.AddColumn(string.Empty, 140);
            TableHead.AddColumn(string.Empty, 140);
            TableHead.AddColumn(string.Empty, 115);

            TableHead.ColumnHeadHeight = 0;

            string uintStanderd = string.Empty;
            string uintOutput = string.Empty;
            string uintError = string.Empty;
            // Units come only from the first instrument of the task. When it is null, all unit
            // strings stay empty. The setpoint and standard columns both show the input unit.
            ALVENEX.Documenting.Instruments.TInstrument inst = RunningInfo.Task.Instruments[0];
            if (inst != null)
            {
                uintStanderd = inst.InputInfo.UnitText;
                uintOutput = inst.OutputInfo.UnitText;
                uintError = inst.ErrorInfo.ResultErrorUnitText;
            }

            TableHead.AddRow(35, string.Format("{0}\n{1}", ALVENEX.Resources.StringsManager.GetString("ATC_Task_Setpoint"), uintStanderd), string.Format("{0}\n{1}", ALVENEX.Resources.StringsManager.GetString("ATC_Task_Data_Standard"), uintStanderd), string.Empty, string.Empty);
            TableHead.AddRow(55, string.Empty, string.Empty, string.Format("{0}\n{1}", ALVENEX.Resources.StringsManager.GetString("ATC_Task_Output_Indication"), uintOutput), string.Format("{0}\n{1}", ALVENEX.Resources.StringsManager.GetString("ATC_Task_Error"), uintError));
            // Setpoint and standard titles span both header rows of columns 0 and 1.
            TableHead.MergeCells(0, 0, 1, 0);
            TableHead.MergeCells(0, 1, 1, 1);
            // The top of columns 2 and 3 becomes one cell showing the UUT channel image, above the
            // output indication and error titles in the second row.
            ALVENEX.Windows.Forms.MergedTableCell mcell = TableHead.MergeCells(0, 2, 0, 3);
            mcell.Image = UUTChannel.Image;

            /*****************************
             * Test Table
             *****************************/
            Table = new ALVENEX.Windows.Forms.ucTable();
            // The data table sits directly below the header.
            Table.Location = new Point(location.X, TableHead.Height);
            Table.Size = sz;
            Table.Visible = Visible;
            Table.Parent = parent;
            Table.PaddingTop = 0;
            Table.ColumnHeadHeight = 0;
            Table.ColumnHeadAlwaysVisible = false; //是否总是显示列头

            Table.AddColumn(string.Empty, 140);
            Table.AddColumn(string.Empty, 140);
            Table.AddColumn(string.Empty, 140);
            Table.AddColumn(string.Empty, 115);

            // Each repeat starts with a dark title row spanning all four columns, followed by its
            // points.
            for (int i = 0; i < RunningInfo.RunningPoints.Repeats; i++)
            {
                ALVENEX.Windows.Forms.TableRow row = Table.AddRow(30, string.Format("{0} {1}", ALVENEX.Resources.StringsManager.GetString("ATC_Test_Repeats"), i + 1));
                Table.MergeCells(row[0], 1, 4);
                Table.SetRowText(row.Number, null, null, Color.Empty, ALVENEX.Resources.ThemesManager.Theme.ListDarkBackClr);
                List<ALVENEX.Documenting.Runtime.TRunningPoint> ps = RunningInfo.RunningPoints[i];
                foreach (ALVENEX.Documenting.Runtime.TRunningPoint pt in ps)
                {
                    if (pt.RecordAble)
                    {
                        // Only recordable process points get rows; other points have no row, so
                        // row lookups for them find nothing.
                        if (pt is ALVENEX.Documenting.Runtime.TProcessRunningPoint)
                        {
                            ALVENEX.Documenting.Runtime.TProcessRunningPoint p = pt as ALVENEX.Documenting.Runtime.TProcessRunningPoint;
                            string ln = pt.SetValue.ToString();
                            ALVENEX.Windows.Forms.TableRow tRow = Table.AddRow(40, ln);
                            // Flag holds the reading index, 0 for the first row of a point.
                            tRow.Flag = 0;
                            tRow.BindingObject = pt;
                            // The binding goes both ways for the first row only: the point points
                            // back to this row, while the extra rows below point only to the
                            // point.
                            pt.BindingObject = tRow;

                            // With several readings, ReadingCount minus 1 extra rows are added,
                            // flagged 1, 2 and so on. Columns 0 and 3, setpoint and error, are
                            // merged across all of them, so only standard and output are per
                            // reading.
                            if (p.ReadingCount > 1)
                            {
                                for (int idx = 1; idx < p.ReadingCount; idx++)
                                {
                                    ALVENEX.Windows.Forms.TableRow tr_ex = Table.AddRow(40, null);
                                    tr_ex.Flag = idx;
                                    tr_ex.BindingObject = pt;
                                }

                                Table.MergeCells(tRow[0], p.ReadingCount, 1);
                                Table.MergeCells(tRow[3], p.ReadingCount, 1);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Remembers the row whose cell opened the pad, so the enter handler knows which row and
        /// reading to write.
        /// </summary>
        private ALVENEX.Windows.Forms.TableRow _ClickedRow = null;

        /// <summary>
        /// Ignored unless the UUT channel is a manual input channel.
        /// </summary>
        private void ucSingleUUTTableTestingView_OnTableCellClick(object sender, EventArgs e)
        {
            ALVENEX.UI.Documenting.Test.Channels.ManualInputTestChannel ch = UUTChannel as ALVENEX.UI.Documenting.Test.Channels.ManualInputTestChannel;
            if (ch != null)
            {
                ALVENEX.Windows.Forms.TableCell cell = sender as ALVENEX.Windows.Forms.TableCell;
                _ClickedRow = (cell != null)?cell.Row:null;
                ALVENEX.Documenting.Runtime.TRunningPoint pt = (_ClickedRow != null)?_ClickedRow.BindingObject as ALVENEX.Documenting.Runtime.TRunningPoint:null;
                // The result point is looked up by the running point bound to the clicked row.
                ALVENEX.Documenting.Runtime.TRunningProcessResultPoint rpt = RunningInfo.FirstRunningResultPointList[pt];

                // Only the low byte of Flag is used as the reading index, the value CreatTable
                // stored. The pad starts from GetRunningResultValue for that reading, given the
                // channel PV.
                double value = ALVENEX.Documenting.Runtime.TRunningProcessResultPoint.GetRunningResultValue(rpt, _ClickedRow.Flag & 0xFF, ch.PV);
                string title = GetModelessNumericBoxTitle(pt);

                // On the current row the pad feeds the live reading and may advance the test. On
                // any other row it only edits the stored result.
                if (_ClickedRow == CurrentRow)
                    ALVENEX.UI.Components.ModelessNumericBox.Show(276, 1, title, ch.Image, value, OnModelessNumericBoxPadEnterEventHandlerWithMoveNext);
                else
                    ALVENEX.UI.Components.ModelessNumericBox.Show(276, 1, title, ch.Image, value, OnModelessNumericBoxPadEnterEventHandler);
            }
        }

        /// <summary>
        /// Sets the channel PV. Then, when a test method exists and is not auto-running, it reads
        /// the current point and moves to the next one only if that read returns true.
        /// </summary>
        public void OnModelessNumericBoxPadEnterEventHandlerWithMoveNext(double value)
        {
            ALVENEX.UI.Documenting.Test.Channels.ManualInputTestChannel ch = UUTChannel as ALVENEX.UI.Documenting.Test.Channels.ManualInputTestChannel;
            if (ch != null)
            {
                ch.PV = value;
                if ((TestMethod != null) && !TestMethod.IsAutoRunning)
                {
                    if (TestMethod.ReadingCurrentTestPoint())
                        TestMethod.MoveToNextTestPoint();
                }
            }
        }

        /// <summary>
        /// Does nothing unless a clicked row is recorded and the channel is a manual input channel.
        /// </summary>
        public void OnModelessNumericBoxPadEnterEventHandler(double value)
        {
            ALVENEX.UI.Documenting.Test.Channels.ManualInputTestChannel ch = UUTChannel as ALVENEX.UI.Documenting.Test.Channels.ManualInputTestChannel;
            if ((ch != null) && (_ClickedRow != null))
            {
                // For the current row the live PV is updated too, so the channel reading matches
                // the edited result.
                if (_ClickedRow == CurrentRow)
                    ch.PV = value;

                ALVENEX.Documenting.Runtime.TRunningPoint pt = _ClickedRow.BindingObject as ALVENEX.Documenting.Runtime.TRunningPoint;
                ALVENEX.Documenting.Runtime.TRunningProcessResultPoint rpt = RunningInfo.FirstRunningResultPointList[pt];
                if (rpt != null)
                {
                    int idx = _ClickedRow.Flag & 0xFF;
                    // The value keeps the decimals of the channel's indicating value and is stored
                    // with the first instrument's error info, then the row text is redrawn for
                    // that reading.
                    SetRunningResultValue(rpt, idx, new SelreFen.Application.Core.TValue(value, ch.IndicatingValue.Decimals), RunningInfo.Task.Instruments[0].ErrorInfo);
                    UpdateRowText(_ClickedRow, pt, rpt, idx, true);
                    // Marks the row as synchronized while keeping the reading index in Flag.
                    _ClickedRow.Flag |= FLAG_SYNCHRONIZED;
                }
            }

            // Always cleared, so a later enter with no new click writes nothing.
            _ClickedRow = null;
        }

        /// <summary>
        /// Called with true to subscribe and false to unsubscribe. Both branches must list the same
        /// handlers so every subscription is removed.
        /// </summary>
        protected override void InitializeEvents(bool isRegister)
        {
            if (isRegister)
            {
                RunningInfo.RunningPoints.OnRunningPointChanged += new ALVENEX.Documenting.Runtime.RunningPointChangedHandler(RunningPoints_OnRunningPointChanged);
                RefChannel.OnPVTextChanged += new ALVENEX.UI.Documenting.Test.Channels.TestChannel.OnPVTextChangeHandler(RefChannel_OnPVTextChanged);
                // Stability of the reference channel opens the pad, and the UUT channel's PV text
                // feeds column 2.
                RefChannel.OnStableChanged += new ALVENEX.UI.Documenting.Test.Channels.TestChannel.OnStableChangeHandler(RefChannel_OnStableChanged);
                UUTChannel.OnPVTextChanged += new ALVENEX.UI.Documenting.Test.Channels.TestChannel.OnPVTextChangeHandler(UUTChannel_OnPVTextChanged);
            }
            else
            {
                RunningInfo.RunningPoints.OnRunningPointChanged -= new ALVENEX.Documenting.Runtime.RunningPointChangedHandler(RunningPoints_OnRunningPointChanged);
                RefChannel.OnPVTextChanged -= new ALVENEX.UI.Documenting.Test.Channels.TestChannel.OnPVTextChangeHandler(RefChannel_OnPVTextChanged);
                RefChannel.OnStableChanged -= new ALVENEX.UI.Documenting.Test.Channels.TestChannel.OnStableChangeHandler(RefChannel_OnStableChanged);
                UUTChannel.OnPVTextChanged -= new ALVENEX.UI.Documenting.Test.Channels.TestChannel.OnPVTextChangeHandler(UUTChannel_OnPVTextChanged);
            }
        }
    }
}
