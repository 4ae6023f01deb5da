/*
 * Shows one running test as a two-part table and keeps it current as the test proceeds. CreatTable
 * builds a fixed two-row header and, for each repeat, a banner row plus one row per reading of
 * every recordable process point. Each point's first row is linked both ways with the point, and
 * the low byte of each row's Flag holds its reading index. Channel, running-point and
 * reading-index events are marshalled through UIHelper.UIThread to set CurrentRow, highlight cells
 * and seed TestMethod.dialValue. Clicking column 4 of the current row opens a numeric pad whose
 * entry is written back into that cell, and then either into the second result point or into the
 * test method. SynchronizeData refills any row not yet marked synchronized from the result lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.UI.Documenting.Test.Methods;
using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;
using SelreFen.IO;
using SelreFen.SensorLib;

namespace ALVENEX.UI.Documenting.Test.TestingViews
{
  /// <summary>
  /// Table view for a test with two result points per running point. Columns 2–3 belong to the
  /// first item and columns 4–5 to the second.
  /// </summary>
  internal class ucRTDDialGaugeTableTestView : ucTableTestingView
  {
    /// <summary>
    /// Second device channel handed in by the creator; Dispose clears it.
    /// </summary>
    protected TestChannel SecondUUTChannel { get; private set; }

    /// <summary>
    /// Row whose column 4 was last clicked. It is set by the click handler and read by both pad
    /// callbacks. Only OnModelessNumericBoxPadEnterEventHandler resets it to null.
    /// </summary>
    private TableRow _ClickedRow = null;

    public ucRTDDialGaugeTableTestView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel, TestChannel secondUUTChannel)
      : base(testForm, refChannel, uutChannel)
    {
      this.SecondUUTChannel = secondUUTChannel;
    }

    /// <summary>
    /// Builds the header table and the data table with the same six column widths, so their columns
    /// line up.
    /// </summary>
    protected override void CreatTable(Control parent, Point location, Size sz)
    {
      #region 表头

      // The header is 90 pixels high, which equals its two rows of 35 and 55.
      base.TableHead = new ucTable();
      base.TableHead.Location = location;
      base.TableHead.Size = new Size(sz.Width, 90);
      base.TableHead.Visible = this.Visible;
      base.TableHead.Parent = parent;

      base.TableHead.ColumnHeadAlwaysVisible = false;

      base.TableHead.AddColumn(String.Empty, 90);
      base.TableHead.AddColumn(String.Empty, 90);
      base.TableHead.AddColumn(String.Empty, 90);
      base.TableHead.AddColumn(String.Empty, 88);
      base.TableHead.AddColumn(String.Empty, 90);
      base.TableHead.AddColumn(String.Empty, 88);

      // Built-in column headings are hidden; the captions are ordinary rows added below.
      base.TableHead.ColumnHeadHeight = 0;

      String firstPointOutputUnitText = String.Empty;
      String firstPointErrorUnitText = String.Empty;
      String secondPointOuputUnitText = String.Empty;
      String secondPointErrorText = String.Empty;
      String secondPointSourceUnitText = String.Empty;
      // All unit captions come from the task's first instrument. Setpoint and standard use its
      // input unit, output indication its output unit, and errors its error unit.
      TInstrument instrument0 = base.RunningInfo.Task.Instruments[0];
      if (instrument0 != null)
      {
        firstPointOutputUnitText = instrument0.InputInfo.UnitText;
        firstPointErrorUnitText = instrument0.OutputInfo.UnitText;
        secondPointOuputUnitText = instrument0.ErrorInfo.ResultErrorUnitText;
      }
      secondPointSourceUnitText = instrument0.InputInfo.UnitText;
      secondPointErrorText = instrument0.ErrorInfo.ResultErrorUnitText;

      ucTable headTable = base.TableHead;

      // Columns 0 and 1 carry their captions in the upper row. Columns 2–5 stay empty there
      // because merged image cells cover them.
      headTable.AddRow(35,
        String.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Setpoint"), firstPointOutputUnitText),
        String.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Data_Standard"), firstPointOutputUnitText),
        String.Empty,
        String.Empty,
        String.Empty,
        String.Empty);

      // The lower row holds the four per-item captions: indication and error for the first item,
      // then for the second.
      headTable.AddRow(55,
        String.Empty,
        String.Empty,
        String.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Output_Indication"), firstPointErrorUnitText),
        String.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Error"), secondPointOuputUnitText),
        String.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Output_Indication"), secondPointSourceUnitText),
        String.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Error"), secondPointErrorText));

      base.TableHead.MergeCells(0, 0, 1, 0);
      base.TableHead.MergeCells(0, 1, 1, 1);

      // Merges columns 2–3 and 4–5 of the upper row. The two merged cells get the images that mark
      // the first and second item.
      MergedTableCell firstMergedCell = base.TableHead.MergeCells(0, 2, 0, 3);
      MergedTableCell secondMergedCell = base.TableHead.MergeCells(0, 4, 0, 5);

      firstMergedCell.Image = ImagesManager.Ch_First_Item;
      secondMergedCell.Image = ImagesManager.Ch_Second_Item;

      #endregion

      #region 数据行

      base.Table = new ucTable();
      // The data table starts at a Y equal to the header height and keeps the header's X.
      base.Table.Location = new Point(location.X, TableHead.Height);
      base.Table.Size = sz;
      base.Table.Visible = this.Visible;
      base.Table.Parent = parent;


      base.Table.ColumnHeadHeight = 0;
      base.Table.ColumnHeadAlwaysVisible = false;

      base.Table.AddColumn(String.Empty, 90);
      base.Table.AddColumn(String.Empty, 90);
      base.Table.AddColumn(String.Empty, 90);
      base.Table.AddColumn(String.Empty, 88);
      base.Table.AddColumn(String.Empty, 90);
      base.Table.AddColumn(String.Empty, 88);

      // Each repeat adds one banner row followed by the rows of its running points.
      for (int repeatIndex = 0; repeatIndex < base.RunningInfo.RunningPoints.Repeats; repeatIndex++)
      {
        // The banner text is numbered from 1, so repeatIndex 0 shows "… 1".
        TableRow repeatMergedRow = base.Table.AddRow(30,
          String.Format("{0} {1}", StringsManager.GetString("ATC_Test_Repeats"), repeatIndex + 1));

        // The banner cell spans one row and all six columns. It has no BindingObject, so
        // SynchronizeData and the event handlers skip it.
        base.Table.MergeCells(repeatMergedRow[0], 1, 6);
        base.Table.SetRowText(repeatMergedRow.Number, null, null, Color.Empty, ThemesManager.Theme.ListDarkBackClr);
        List<TRunningPoint> runningPoints = base.RunningInfo.RunningPoints[repeatIndex];
        foreach (TRunningPoint runningPoint in runningPoints)
        {
          // Only recordable process points get rows. Other points get no row and their
          // BindingObject is left untouched.
          if (runningPoint.RecordAble)
          {
            if (runningPoint is TProcessRunningPoint)
            {
              TProcessRunningPoint processPoint = runningPoint as TProcessRunningPoint;
              // The first row of a point shows its set value in column 0 and has reading index 0
              // in Flag.
              TableRow valueRow = base.Table.AddRow(40, runningPoint.SetValue.ToString());
              valueRow.Flag = 0;
              valueRow.BindingObject = runningPoint;
              // Two-way link. Only the first row is stored on the point, so handlers that go from
              // a point to its row (RefChannel_OnStableChanged, curPoint_OnReadingIndexChanged)
              // always land on reading 0.
              runningPoint.BindingObject = valueRow;

              if (processPoint.ReadingCount > 1)
              {
                // One extra row is added per further reading, with Flag equal to its reading
                // index. With ReadingCount 3 the rows carry flags 0, 1 and 2 and sit
                // consecutively. curPoint_OnReadingIndexChanged relies on that order when it
                // computes row.Number + readingIndex.
                for (int readingIndex = 1; readingIndex < processPoint.ReadingCount; readingIndex++)
                {
                  TableRow valueMergedRow = base.Table.AddRow(40, null);
                  valueMergedRow.Flag = readingIndex;
                  valueMergedRow.BindingObject = runningPoint;
                }

                // Set value (column 0), first error (column 3) and second error (column 5) span
                // all reading rows of the point. Columns 1, 2 and 4 stay separate for each
                // reading.
                base.Table.MergeCells(valueRow[0], processPoint.ReadingCount, 1);
                base.Table.MergeCells(valueRow[3], processPoint.ReadingCount, 1);
                base.Table.MergeCells(valueRow[5], processPoint.ReadingCount, 1);
              }
            }
          }
        }
      }

      #endregion
    }

    /// <summary>
    /// Handles a click on column 4 and opens the numeric pad preset with the cell's current number.
    /// </summary>
    private void ucRTDDialGaugeTableTestingView_OnTableCellClick(object sender, EventArgs e)
    {

      ElectricTestChannel testChannel = base.UUTChannel as ElectricTestChannel;
      double dialValue = 0;
      try
      {
        // If the text is not a number, or the sender is not a cell, the exception is swallowed and
        // the pad starts at 0.
        dialValue = double.Parse((sender as TableCell).Text);
      }
      catch { }
      // Only an electric UUT channel opens the pad.
      if (testChannel != null)
      {
        TableCell clickeCell = sender as TableCell;
        _ClickedRow = clickeCell != null ? clickeCell.Row : null;

        // Clicks on any row other than CurrentRow are ignored. _ClickedRow still keeps that row,
        // because it was assigned above before this check.
        if (_ClickedRow != CurrentRow)
        {
          return;
        }

        TRunningPoint runningPoint = _ClickedRow != null ? _ClickedRow.BindingObject as TRunningPoint : null;

        // Looks up the point's first result in FirstRunningResultPointList.
        TRunningProcessResultPoint firstPointResult = base.RunningInfo.FirstRunningResultPointList[runningPoint];

        // The reading index is the low byte of the row's Flag; the bits above it are status flags.
        double curValue = TRunningProcessResultPoint.GetRunningResultValue(firstPointResult, _ClickedRow.Flag & 0xFF, dialValue);

        String title = GetModelessNumericBoxTitle(runningPoint);

        // On the current row the pad's Enter callback also advances the test method.
        if (_ClickedRow == CurrentRow)
          ModelessNumericBox.Show(276, 1, title, testChannel.Image, dialValue, OnModelessNumericBoxPadEnterEventHandlerWithMoveNext);
        else
          ModelessNumericBox.Show(276, 1, title, testChannel.Image, dialValue, OnModelessNumericBoxPadEnterEventHandler);
      }
    }

    /// <summary>
    /// Pad callback for the current row. It writes the value rounded to two places into column 4
    /// (12.3456 shows as "12.35"). Unless the method is auto-running, it then passes the value on
    /// to the test method. _ClickedRow must have been set by a click first, and it is not cleared
    /// here.
    /// </summary>
    public void OnModelessNumericBoxPadEnterEventHandlerWithMoveNext(double value)
    {
      ElectricTestChannel testChannel = UUTChannel as ElectricTestChannel;

      base.Table.SetCellText(_ClickedRow[4], Math.Round(value, 2).ToString(), base.Table.RowFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, true);

      if (testChannel != null)
      {
        // While auto-running, only the cell text changes and the test method is left alone.
        if (TestMethod != null && !TestMethod.IsAutoRunning)
        {
          TestMethod.dialValue = new SelreFen.Application.Core.TValue[] { new SelreFen.Application.Core.TValue(value, 2) };
          // The point advances to the next test point only when SetReadingIndexAdd returns true.
          if (TestMethod.SetReadingIndexAdd())
            TestMethod.MoveToNextTestPoint();
        }
      }
    }

    /// <summary>
    /// Pad callback that stores the entered value as the second result point's reading. It then
    /// redraws the row and marks it so that SynchronizeData will not overwrite it.
    /// </summary>
    public void OnModelessNumericBoxPadEnterEventHandler(double value)
    {
      ElectricTestChannel testChannel = UUTChannel as ElectricTestChannel;

      if (testChannel != null && _ClickedRow != null)
      {
        base.Table.SetCellText(_ClickedRow[4], Math.Round(value, 2).ToString(), base.Table.RowFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, true);
        TRunningPoint runningPoint = _ClickedRow.BindingObject as TRunningPoint;

        // The second result is reached through the first result of the clicked row's point.
        TRunningProcessResultPoint secondPointResult = base.RunningInfo.FirstRunningResultPointList[runningPoint].SecondlyRunningProcessResultPoint;
        if (secondPointResult != null)
        {
          int readingIndex = _ClickedRow.Flag & 0xFF;
          // The value is stored with the decimals of the UUT channel's indicating value, using the
          // first instrument's error info.
          SetRunningResultValue(secondPointResult, readingIndex, new TValue(value, testChannel.IndicatingValue.Decimals),
            base.RunningInfo.Task.Instruments[0].ErrorInfo);

          UpdateRowText(_ClickedRow, runningPoint, secondPointResult, null, readingIndex, true);
          _ClickedRow.Flag |= FLAG_SYNCHRONIZED;//指定行数据已更新
        }
      }

      // Cleared in every case, so a second Enter without a new click does nothing.
      _ClickedRow = null;
    }

    /// <summary>
    /// Adds or removes the same four handlers. Removing with a new delegate works because delegates
    /// compare equal when they share target and method.
    /// </summary>
    protected override void InitializeEvents(bool isRegister)
    {
      if (isRegister)
      {
        base.RunningInfo.RunningPoints.OnRunningPointChanged += new RunningPointChangedHandler(RunningPoints_OnRunningPointChanged);
        base.RefChannel.OnPVTextChanged += new TestChannel.OnPVTextChangeHandler(RefChannel_OnPVTextChanged);
        base.UUTChannel.OnPVTextChanged += new TestChannel.OnPVTextChangeHandler(UUTChannel_OnPVTextChanged);
        base.RefChannel.OnStableChanged += new TestChannel.OnStableChangeHandler(RefChannel_OnStableChanged);
      }
      else
      {
        base.RunningInfo.RunningPoints.OnRunningPointChanged -= new RunningPointChangedHandler(RunningPoints_OnRunningPointChanged);
        base.RefChannel.OnPVTextChanged -= new TestChannel.OnPVTextChangeHandler(RefChannel_OnPVTextChanged);
        base.UUTChannel.OnPVTextChanged -= new TestChannel.OnPVTextChangeHandler(UUTChannel_OnPVTextChanged);
        base.RefChannel.OnStableChanged -= new TestChannel.OnStableChangeHandler(RefChannel_OnStableChanged);
      }
    }

    /// <summary>
    /// When the reference channel becomes stable, simulates a click on column 4 of the current
    /// point's first row. That opens the pad, but only if the row is CurrentRow. The second
    /// delegate given to UIHelper.UIThread unsubscribes this handler, and the PV text handlers
    /// follow the same pattern.
    /// </summary>
    private void RefChannel_OnStableChanged(TestChannel testCh, bool stabled)
    {
      if (stabled)
      {
        UIHelper.UIThread(base.Table, () =>
        {
          if (this.Visible)
          {
            TableRow row = null;
            TRunningPoint runningPoint = base.RunningInfo.RunningPoints.Current;
            if (runningPoint != null)
              row = runningPoint.BindingObject as TableRow;
            if (row != null)
            {
              ucRTDDialGaugeTableTestingView_OnTableCellClick(row[4], new EventArgs());
            }
          }
        }, () =>
        {
          if (base.RefChannel != null)
            base.RefChannel.OnStableChanged -= new TestChannel.OnStableChangeHandler(RefChannel_OnStableChanged);
        });
      }
    }

    /// <summary>
    /// Whenever the current row changes, attaches the click handler to its column 4. Removing it
    /// first keeps only one subscription if a row becomes current again. Earlier rows keep theirs,
    /// but the handler ignores rows that are not current.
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
            base.CurrentRow[4].OnTableCellClick -= new EventHandler(ucRTDDialGaugeTableTestingView_OnTableCellClick);
            base.CurrentRow[4].OnTableCellClick += new EventHandler(ucRTDDialGaugeTableTestingView_OnTableCellClick);
          }
        }
      }
    }

    /// <summary>
    /// Shows the UUT reading in column 2 of the current row. A composition point without a first
    /// device is skipped.
    /// </summary>
    private void UUTChannel_OnPVTextChanged(TestChannel testCh, String pvText)
    {
      UIHelper.UIThread(base.Table, () =>
      {
        if (base.CurrentRow != null)
        {
          TRunningPoint runningPoint = base.CurrentRow.BindingObject as TRunningPoint;
          if (runningPoint != null && runningPoint is TCompositionRunningPoint)
          {
            TCompositionRunningPoint companyPoint = runningPoint as TCompositionRunningPoint;
            if (companyPoint.FirstDevicePoint == null)
              return;
          }

          // The colour is chosen by priority: alarm when over range, then the stable colour, else
          // the active foreground.
          Color cellColor = TableCell.ActiveForeColor;
          if (testCh.IsOverRange)
            cellColor = AlarmColor;
          else if (testCh.Stabled)
            cellColor = StabledColor;
          base.Table.SetCellText(base.CurrentRow.Number, 2, pvText, cellColor);
        }

      }, () =>
      {
        base.UUTChannel.OnPVTextChanged -= new TestChannel.OnPVTextChangeHandler(UUTChannel_OnPVTextChanged);
      });
    }
    /// <summary>
    /// Like the UUT handler, but writes to column 4 and checks for a second device.
    /// </summary>
    private void SecondUUTChannel_OnPVTextChanged(TestChannel testCh, String pvText)
    {
      UIHelper.UIThread(base.Table, () =>
      {
        if (base.CurrentRow != null)
        {
          TRunningPoint runningPoint = base.CurrentRow.BindingObject as TRunningPoint;
          if (runningPoint != null && runningPoint is TCompositionRunningPoint)
          {
            TCompositionRunningPoint companyPoint = runningPoint as TCompositionRunningPoint;
            if (companyPoint.SecondDevicePoint == null)
              return;
          }

          Color cellColor = TableCell.ActiveForeColor;
          if (testCh.IsOverRange)
            cellColor = AlarmColor;
          else if (testCh.Stabled)
            cellColor = StabledColor;
          // The cell shows the running point's set value; the incoming pvText is replaced.
          pvText = runningPoint.SetValue.ToString();

          base.Table.SetCellText(base.CurrentRow.Number, 4, pvText, cellColor);
        }

      }, () =>
      {
        SecondUUTChannel.OnPVTextChanged -= new TestChannel.OnPVTextChangeHandler(SecondUUTChannel_OnPVTextChanged);
      });
    }

    /// <summary>
    /// Shows the reference reading in column 1 of the current row, with the same colour rule.
    /// </summary>
    private void RefChannel_OnPVTextChanged(TestChannel testCh, String pvText)
    {
      UIHelper.UIThread(base.Table, () =>
      {
        if (base.CurrentRow != null)
        {
          Color cellColor = TableCell.ActiveForeColor;
          if (testCh.IsOverRange)
            cellColor = AlarmColor;
          else if (testCh.Stabled)
            cellColor = StabledColor;
          base.Table.SetCellText(base.CurrentRow.Number, 1, pvText, cellColor);
        }

      }, () =>
      {
        RefChannel.OnPVTextChanged -= new TestChannel.OnPVTextChangeHandler(RefChannel_OnPVTextChanged);
      });
    }

    /// <summary>
    /// Fills every bound row that is not yet synchronized from the result lists. It then re-applies
    /// the current-row highlighting and repaints once if anything changed.
    /// </summary>
    protected override void SynchronizeData()
    {
      bool processDataChanged = false;
      TRunningPoint currentRunningPoint = base.RunningInfo.RunningPoints.Current;
      foreach (TableRow row in base.Table.Rows)
      {
        // Banner rows have no BindingObject and synchronized rows are skipped. Rows that still
        // have no result stay unsynchronized and are tried again next time.
        if (row.BindingObject != null && ((row.Flag & FLAG_SYNCHRONIZED) != FLAG_SYNCHRONIZED))
        {
          TRunningPoint runningPoint = row.BindingObject as TRunningPoint;

          TRunningPoint devicePoint = runningPoint;
          TRunningPoint displayPoint = runningPoint;
          // For a composition point the first device supplies the result. The second device's
          // display point is resolved but not read in this method.
          if (runningPoint is TCompositionRunningPoint)
          {
            TCompositionRunningPoint companyPoint = runningPoint as TCompositionRunningPoint;
            devicePoint = companyPoint.FirstDevicePoint;
            displayPoint = companyPoint.SecondDevicePoint;
          }

          TRunningProcessResultPoint firstPointResult = base.RunningInfo.FirstRunningResultPointList[devicePoint];
          TRunningProcessResultPoint secondPointResult = null;
          if (firstPointResult != null)
            secondPointResult = firstPointResult.SecondlyRunningProcessResultPoint;

          int readingIndex = row.Flag & 0xFF;

          // A row with the update-required bit is redrawn and has bit 0x200 cleared. It is not
          // marked synchronized, so a later call refreshes it again.
          if ((row.Flag & FLAG_UPDATEREQUIRED) == FLAG_UPDATEREQUIRED)
          {
            UpdateRowText(row, runningPoint, firstPointResult, secondPointResult, readingIndex, false);
            row.Flag &= ~0x200;
            processDataChanged = true;
          }
          else if (firstPointResult != null || secondPointResult != null)
          {
            UpdateRowText(row, runningPoint, firstPointResult, secondPointResult, readingIndex, false);
            row.Flag |= FLAG_SYNCHRONIZED;//指定行数据已更新
            processDataChanged = true;
          }
        }
      }

      // Replays a Detatch change with no previous point, which re-selects and highlights the row
      // matching the current point's reading index.
      RunningPoints_OnRunningPointChanged(base.RunningInfo.RunningPoints, base.RunningInfo.RunningPoints.Current, null, RunningPointChangedType.Detatch);

      if (processDataChanged)
      {
        base.Table.Invalidate();
      }
    }

    /// <summary>
    /// Reacts to a change of running point. First it seeds TestMethod.dialValue, then it redraws
    /// the previous point's row and highlights the current point's row.
    /// </summary>
    protected void RunningPoints_OnRunningPointChanged(TRunningPointList sender, TRunningPoint curPoint, TRunningPoint prePoint, RunningPointChangedType changedType)
    {
      UIHelper.UIThread(Table, () =>
      {
        // The pad's preset is the second result's first output value when one exists, otherwise
        // the set value. Both are kept to two decimals.
        if (curPoint != null && base.RunningInfo.FirstRunningResultPointList[curPoint] != null && base.RunningInfo.FirstRunningResultPointList[curPoint].SecondlyRunningProcessResultPoint != null)
        {
          TestMethod.dialValue = new SelreFen.Application.Core.TValue[] { new SelreFen.Application.Core.TValue(base.RunningInfo.FirstRunningResultPointList[curPoint].SecondlyRunningProcessResultPoint.ProcessResultPoint.OutputProcessValues[0].Value, 2) };
        }
        else if (curPoint != null)
        {
          TestMethod.dialValue = new SelreFen.Application.Core.TValue[] { new SelreFen.Application.Core.TValue(curPoint.SetValue, 2) };
        }
        // && binds tighter than ||. Rows are updated when the view is visible and the current
        // point is a process point, or, even while hidden, when there is no current point and the
        // previous one was a process point.
        if (Visible && curPoint is TProcessRunningPoint || (curPoint == null && prePoint is TProcessRunningPoint))
        {
          Table.SuspendLayout();
          // Attatch selects the point's reading-0 row. Detatch, below, selects the row whose
          // reading index equals the point's current ReadingIndex.
          if (changedType == RunningPointChangedType.Attatch)
          {

            foreach (TableRow row in Table.Rows)
            {
              if (prePoint != null && row.BindingObject == prePoint)
              {
                // The previous point no longer drives reading-row highlighting.
                prePoint.OnReadingIndexChanged -= new RunningPointReadingIndexChangedHandler(curPoint_OnReadingIndexChanged);

                TRunningPoint displayPoint = prePoint;
                TRunningPoint devicePoint = prePoint;
                if (prePoint is TCompositionRunningPoint)
                {
                  TCompositionRunningPoint companyPoint = prePoint as TCompositionRunningPoint;
                  devicePoint = companyPoint.FirstDevicePoint;
                  displayPoint = companyPoint.SecondDevicePoint;
                }


                TRunningProcessResultPoint firstPointResult = base.RunningInfo.FirstRunningResultPointList[devicePoint];
                // On Attatch the previous row's second result comes from
                // SecondRunningResultPointList, not from the first result's
                // SecondlyRunningProcessResultPoint.
                TRunningProcessResultPoint secondPointResult = base.RunningInfo.SecondRunningResultPointList[displayPoint];

                int readingIndex = row.Flag & 0xFF;
                // Passing null as the running point makes UpdateRowText draw the row in default
                // colours unless CurrentRow is itself unbound.
                UpdateRowText(row, null, firstPointResult, secondPointResult, readingIndex, false);
              }

              else if (curPoint != null && row.BindingObject == curPoint)
              {
                // For a composition point, the highlighting of columns 2–5 depends on which
                // devices are present.
                bool hasInputOne = true;
                bool hasInputSecond = true;
                if (curPoint is TCompositionRunningPoint)
                {
                  TCompositionRunningPoint companyPoint = curPoint as TCompositionRunningPoint;
                  hasInputOne = companyPoint.FirstDevicePoint != null ? true : false;
                  hasInputSecond = companyPoint.SecondDevicePoint != null ? true : false;
                }
                // With one reading the single row is used; otherwise the row with reading index 0.
                if (curPoint.ReadingCount == 1 || (row.Flag & 0xFF) == 0)
                {
                  CurrentRow = row;

                  Table.SetCellText(row[0], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                  Table.SetCellText(row[1], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                  if (hasInputOne)
                  {
                    Table.SetCellText(row[2], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                    Table.SetCellText(row[4], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                  }

                  // With several readings the view follows reading-index changes instead of
                  // highlighting the merged error cells. Removing before adding prevents a double
                  // subscription.
                  if (curPoint.ReadingCount > 1)
                  {
                    curPoint.OnReadingIndexChanged -= new RunningPointReadingIndexChangedHandler(curPoint_OnReadingIndexChanged);
                    curPoint.OnReadingIndexChanged += new RunningPointReadingIndexChangedHandler(curPoint_OnReadingIndexChanged);
                  }

                  else
                  {
                    if (hasInputOne)
                    {
                      Table.SetCellText(row[3], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                      Table.SetCellText(row[5], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                    }
                  }


                  if (curPoint.ReadingCount > 1)
                  {
                    curPoint.OnReadingIndexChanged -= new RunningPointReadingIndexChangedHandler(curPoint_OnReadingIndexChanged);
                    curPoint.OnReadingIndexChanged += new RunningPointReadingIndexChangedHandler(curPoint_OnReadingIndexChanged);
                  }

                  else
                  {
                    if (hasInputOne)
                      Table.SetCellText(row[3], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                    if (hasInputSecond)
                      Table.SetCellText(row[5], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                  }
                }
              }
            }
          }

          else if (changedType == RunningPointChangedType.Detatch)
          {
            foreach (TableRow row in Table.Rows)
            {
              if (prePoint != null && row.BindingObject == prePoint)
              {
                prePoint.OnReadingIndexChanged -= new RunningPointReadingIndexChangedHandler(curPoint_OnReadingIndexChanged);

                TRunningPoint displayPoint = prePoint;
                TRunningPoint devicePoint = prePoint;
                if (prePoint is TCompositionRunningPoint)
                {
                  TCompositionRunningPoint companyPoint = prePoint as TCompositionRunningPoint;
                  devicePoint = companyPoint.FirstDevicePoint;
                  displayPoint = companyPoint.SecondDevicePoint;
                }

                TRunningProcessResultPoint firstPointResult = base.RunningInfo.FirstRunningResultPointList[devicePoint];
                TRunningProcessResultPoint secondPointResult = base.RunningInfo.FirstRunningResultPointList[displayPoint] != null ? base.RunningInfo.FirstRunningResultPointList[displayPoint].SecondlyRunningProcessResultPoint : null;

                int readingIndex = row.Flag & 0xFF;
                if (firstPointResult != null)
                {
                  // Bit 0x100 is set on the previous point's row whenever it has a first result.
                  row.Flag |= 0x100;
                }
                UpdateRowText(row, curPoint, firstPointResult, secondPointResult, readingIndex, false);
              }

              else if (curPoint != null && row.BindingObject == curPoint)
              {
                bool hasInputOne = true;
                if (curPoint is TCompositionRunningPoint)
                {
                  TCompositionRunningPoint companyPoint = curPoint as TCompositionRunningPoint;
                  hasInputOne = companyPoint.FirstDevicePoint != null ? true : false;
                }

                // With ReadingCount 3 and ReadingIndex 1, only the row whose Flag low byte is 1
                // becomes current.
                if (curPoint.ReadingCount == 1 || (row.Flag & 0xFF) == curPoint.ReadingIndex)
                {
                  CurrentRow = row;

                  Table.SetCellText(row[0], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                  Table.SetCellText(row[1], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                  if (hasInputOne)
                  {
                    Table.SetCellText(row[2], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                    Table.SetCellText(row[4], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                  }

                  if (curPoint.ReadingCount > 1)
                  {
                    curPoint.OnReadingIndexChanged -= new RunningPointReadingIndexChangedHandler(curPoint_OnReadingIndexChanged);
                    curPoint.OnReadingIndexChanged += new RunningPointReadingIndexChangedHandler(curPoint_OnReadingIndexChanged);

                  }
                  else
                  {
                    if (hasInputOne)
                    {
                      Table.SetCellText(row[3], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                      Table.SetCellText(row[5], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
                    }
                  }
                }
              }
            }
          }

          // An empty column 4 on the current row is prefilled with the preset, so a preset of 25
          // shows "25.00".
          if (CurrentRow != null && CurrentRow[4].Text == string.Empty)
            Table.SetCellText(CurrentRow.Number, 4, TestMethod.dialValue[0].Value.ToString("f2"));
          Table.Invalidate();
          Table.EnableRowVisible(CurrentRow);
          Table.ResumeLayout();
        }
      });
    }

    /// <summary>
    /// Follows a multi-reading point as its reading index advances. It updates the preset, moves
    /// CurrentRow to that reading's row and redraws the row of the reading just finished.
    /// </summary>
    private void curPoint_OnReadingIndexChanged(TRunningPoint processRunningPoint, int readingIndex)
    {
      UIHelper.UIThread(base.Table, () =>
      {
        if (processRunningPoint != null && RunningInfo.FirstRunningResultPointList[processRunningPoint] != null && base.RunningInfo.FirstRunningResultPointList[processRunningPoint].SecondlyRunningProcessResultPoint != null && readingIndex < base.RunningInfo.FirstRunningResultPointList[processRunningPoint].SecondlyRunningProcessResultPoint.ProcessResultPoint.OutputProcessValues.Count)
        {
          // When this reading has no usable output yet (undefined, NaN or infinite), the preset
          // falls back to the previous reading's output.
          if (RunningInfo.FirstRunningResultPointList[processRunningPoint].SecondlyRunningProcessResultPoint.ProcessResultPoint.OutputProcessValues[readingIndex] == TValue.Undefined ||
              double.IsNaN(RunningInfo.FirstRunningResultPointList[processRunningPoint].SecondlyRunningProcessResultPoint.ProcessResultPoint.OutputProcessValues[readingIndex].Value) ||
              double.IsInfinity(RunningInfo.FirstRunningResultPointList[processRunningPoint].SecondlyRunningProcessResultPoint.ProcessResultPoint.OutputProcessValues[readingIndex].Value))
          {
            TestMethod.dialValue = new SelreFen.Application.Core.TValue[] { new SelreFen.Application.Core.TValue(RunningInfo.FirstRunningResultPointList[processRunningPoint].SecondlyRunningProcessResultPoint.ProcessResultPoint.OutputProcessValues[readingIndex - 1].Value, 2) };
          }
          else
          {
            TestMethod.dialValue = new SelreFen.Application.Core.TValue[] { new SelreFen.Application.Core.TValue(base.RunningInfo.FirstRunningResultPointList[processRunningPoint].SecondlyRunningProcessResultPoint.ProcessResultPoint.OutputProcessValues[readingIndex].Value, 2) };
          }
        }
        else if (processRunningPoint != null)
        {
          TestMethod.dialValue = new SelreFen.Application.Core.TValue[] { new SelreFen.Application.Core.TValue(processRunningPoint.SetValue, 2) };
        }
        if (Visible)
        {
          TableRow row = processRunningPoint.BindingObject as TableRow;
          // Reading 0 is handled by RunningPoints_OnRunningPointChanged, so only indexes from 1 up
          // to ReadingCount-1 are processed here.
          if (row != null && readingIndex > 0 && readingIndex < processRunningPoint.ReadingCount)
          {
            // Reading rows follow the first row directly. With first row 10 and readingIndex 2,
            // the current row is row 12 and the finished row is row 11.
            TableRow cur = base.Table[row.Number + readingIndex];
            if (cur != null)
            {
              CurrentRow = cur;
              Table.SetCellText(cur[0], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
              Table.SetCellText(cur[1], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
              Table.SetCellText(cur[2], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
              Table.SetCellText(cur[4], null, activedFont, TableCell.ActiveForeColor, TableCell.ActiveBackColor, false);
            }
            TableRow pre = base.Table[row.Number + readingIndex - 1];
            if (pre != null)
            {
              TRunningPoint devicePoint = processRunningPoint;
              TRunningPoint displayPoint = processRunningPoint;
              if (processRunningPoint is TCompositionRunningPoint)
              {
                TCompositionRunningPoint companyPoint = processRunningPoint as TCompositionRunningPoint;
                devicePoint = companyPoint.FirstDevicePoint;
                displayPoint = companyPoint.SecondDevicePoint;
              }

              TRunningProcessResultPoint firstPointResult = base.RunningInfo.FirstRunningResultPointList[devicePoint];
              TRunningProcessResultPoint secondPointResult = base.RunningInfo.FirstRunningResultPointList[displayPoint] != null ? base.RunningInfo.FirstRunningResultPointList[displayPoint].SecondlyRunningProcessResultPoint : null;
              if (firstPointResult != null || secondPointResult != null)
              {
                UpdateRowText(pre, processRunningPoint, firstPointResult, secondPointResult, readingIndex - 1, false);
                // The finished reading's row gets bit 0x100 once any result exists.
                pre.Flag |= 0x100;
              }
            }
            // After the last reading (ReadingCount 3, index 2) the handler unsubscribes itself.
            if ((processRunningPoint.ReadingCount - 1) == readingIndex)
            {
              processRunningPoint.OnReadingIndexChanged -= new RunningPointReadingIndexChangedHandler(curPoint_OnReadingIndexChanged);
            }
            if (base.CurrentRow[4].Text == string.Empty)
              base.Table.SetCellText(base.CurrentRow.Number, 4, TestMethod.dialValue[0].Value.ToString("f2"));
            base.Table.Invalidate();
            base.Table.EnableRowVisible(base.CurrentRow);
          }
        }
      });
    }

    /// <summary>
    /// Writes one row's six cells from the first and second results at the given reading index,
    /// choosing active or default styling by CurrentRow.
    /// </summary>
    protected void UpdateRowText(
      TableRow row, TRunningPoint runningPoint, TRunningProcessResultPoint firstRunningReusltPoint,
      TRunningProcessResultPoint secondRunningReusltPoint, int readingIndex, bool isInvalidate)
    {
      Color valueCellForeColor = TableCell.DefaultForeColor;
      Color valueCellBackColor = TableCell.DefaultBackColor;
      Font valueCellFont = base.Table.RowFont;

      Color pvCellForeColor = TableCell.DefaultForeColor;
      Color pvCellBackColor = TableCell.DefaultBackColor;
      Font pvCellFont = base.Table.RowFont;

      Color outputCellForeColor = TableCell.DefaultForeColor;
      Color outputCellBackColor = TableCell.DefaultBackColor;
      Font outputCellRowFont = base.Table.RowFont;

      String[] firstPointStandValues = null;
      String firstErrorString = String.Empty;
      bool firstCellIsError = false;
      String[] secondPointValues = null;
      String secondErrorString = String.Empty;
      bool secondCellIsError = false;
      if (firstRunningReusltPoint != null)
      {

        // ToValueTexts supplies the texts for columns 0–2. At most five entries fit the copy
        // below, and the second set needs at least three.
        firstPointStandValues = firstRunningReusltPoint.ProcessResultPoint.ToValueTexts(readingIndex);
        ErrorResult firstErrorResult = firstRunningReusltPoint.ErrorResult;
        firstErrorString = firstErrorResult.ResultErrorValueText;
        firstCellIsError = firstErrorResult.IsOver;
        if (firstRunningReusltPoint.SecondlyRunningProcessResultPoint != null)
        {
          secondPointValues = firstRunningReusltPoint.SecondlyRunningProcessResultPoint.ProcessResultPoint.ToValueTexts(readingIndex);
          ErrorResult secondErrorResult = firstRunningReusltPoint.SecondlyRunningProcessResultPoint.ErrorResult;
          secondErrorString = secondErrorResult.ResultErrorValueText;
          secondCellIsError = secondErrorResult.IsOver;
        }
      }
      // Without a result, the current row gets nulls, the same text the highlighting calls pass.
      // Other rows get empty texts in columns 1 and 2.
      if (firstPointStandValues == null)
      {
        if (CurrentRow != null && CurrentRow == row)
          firstPointStandValues = new string[] { null, null, null };
        else
          firstPointStandValues = new string[] { null, string.Empty, string.Empty };
      }
      if (secondPointValues == null)
      {
        if (CurrentRow != null && CurrentRow == row)
          secondPointValues = new string[] { null, null, null };
        else
          secondPointValues = new string[] { null, string.Empty, string.Empty };
      }
      int index = secondPointValues.Length - 1;
      // Column mapping: 0–2 come from the first texts, column 1 falls back to the second set's
      // entry 1 when empty, and column 4 takes the second set's entry 2. Columns 3 and 5 are error
      // texts.
      string[] valueTexts = new string[5];
      Array.Copy(firstPointStandValues, valueTexts, firstPointStandValues.Length);
      valueTexts[3] = null;
      valueTexts[4] = secondPointValues[2];
      if (String.IsNullOrEmpty(valueTexts[1]))
        valueTexts[1] = secondPointValues[1];

      // Active styling applies only to rows of the point bound to CurrentRow, and value cells are
      // active only on CurrentRow itself.
      if (CurrentRow != null && CurrentRow.BindingObject == runningPoint)
      {
        if (CurrentRow == row)
        {
          valueCellForeColor = TableCell.ActiveForeColor;
          valueCellBackColor = TableCell.ActiveBackColor;
          valueCellFont = activedFont;
        }
        if (runningPoint != null)
        {
          // With one reading, set-value and error cells follow the value-cell style. With several,
          // the merged set-value cell stays active on every reading row and the error cells keep
          // default colours.
          if (runningPoint.ReadingCount == 1)
          {
            pvCellForeColor = valueCellForeColor;
            pvCellBackColor = valueCellBackColor;
            pvCellFont = activedFont;
            outputCellForeColor = valueCellForeColor;
            outputCellBackColor = valueCellBackColor;
            outputCellRowFont = valueCellFont;
          }
          else
          {
            pvCellForeColor = TableCell.ActiveForeColor;
            pvCellBackColor = TableCell.ActiveBackColor;
            pvCellFont = activedFont;
          }
        }
      }
      Table.SetCellText(row[0], valueTexts[0], pvCellFont, pvCellForeColor, pvCellBackColor, isInvalidate);
      Table.SetCellText(row[1], valueTexts[1], valueCellFont, valueCellForeColor, valueCellBackColor, isInvalidate);
      Table.SetCellText(row[2], valueTexts[2], valueCellFont, valueCellForeColor, valueCellBackColor, isInvalidate);
      // Error cells turn to the alarm colour when their ErrorResult reports IsOver.
      Table.SetCellText(row[3], firstErrorString, outputCellRowFont, firstCellIsError ? AlarmColor : outputCellForeColor, outputCellBackColor, isInvalidate);
      Table.SetCellText(row[4], valueTexts[4], valueCellFont, valueCellForeColor, valueCellBackColor, isInvalidate);
      Table.SetCellText(row[5], secondErrorString, outputCellRowFont, secondCellIsError ? AlarmColor : outputCellForeColor, outputCellBackColor, isInvalidate);
    }

    /// <summary>
    /// Drops the reference to the second channel before the base class disposes the rest.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        SecondUUTChannel = null;
      }
      base.Dispose(disposing);
    }
  }
}
