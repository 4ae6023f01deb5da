/*
 * Builds and refreshes the transmitter test grid: a fixed two-row header table above a body table
 * holding one block of rows per repeat. CreatTable lays out both tables and binds each body row to
 * its running point, and binds the point back to its first row. UpdateRowText then fills the five
 * cells of one row for a given reading. It relies on that layout: the five columns, the Flag
 * reading index and the row-to-point binding set when the table was built. Cells of the point
 * under the current row are highlighted, and the error cells turn the alarm color when the error
 * is over its limit.
 */
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Resources;
using ALVENEX.Module.Controller;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Documenting.Test.Channels;

namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    class ucTransmitterTableTestingView:ucSingleTableTestingView
    {
        public ucTransmitterTableTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel)
            :base(testForm, refChannel, uutChannel)
        {

        }

        /// <summary>
        /// Header and body get the same five column widths (110, 110, 110, 105 and 100, for 535 in
        /// total) so that their columns line up. The header is fixed at 90 pixels, the sum of its
        /// two rows of 35 and 55.
        /// </summary>
        protected override void CreatTable(System.Windows.Forms.Control parent, System.Drawing.Point location, System.Drawing.Size sz)
        {
            this.TableHead = new ucTable();
            this.TableHead.Location = location;
            this.TableHead.Size = new System.Drawing.Size(sz.Width, 90);
            this.TableHead.Visible = Visible;
            this.TableHead.Parent = parent;
            this.TableHead.PaddingTop = 0;
            this.TableHead.ColumnHeadAlwaysVisible = false;

            this.TableHead.AddColumn(string.Empty, 110);
            this.TableHead.AddColumn(string.Empty, 110);
            this.TableHead.AddColumn(string.Empty, 110);
            this.TableHead.AddColumn(string.Empty, 105);
            this.TableHead.AddColumn(string.Empty, 100);
            this.TableHead.ColumnHeadHeight = 0;

            string inputUnit = string.Empty, outputUnit = string.Empty, resultUnit = string.Empty, absUnit = string.Empty;
            // Units come only from the task's first instrument. If that entry is null, the units
            // stay empty and each header cell shows just its label above an empty second line.
            var firstV10Instrument = this.RunningInfo.Task.Instruments[0];
            if (firstV10Instrument != null)
            {
                inputUnit = firstV10Instrument.InputInfo.UnitText;
                outputUnit = firstV10Instrument.OutputInfo.UnitText;
                absUnit = firstV10Instrument.ErrorInfo.AbsoluteErrorUnitText;
                resultUnit = firstV10Instrument.ErrorInfo.ResultErrorUnitText;
            }
            
            TableHead.AddRow(35, 
                string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Setpoint"), inputUnit),
                string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Data_Standard"), inputUnit),
                string.Empty,
                string.Empty);

            TableHead.AddRow(55, 
                string.Empty,
                string.Empty,
                string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Output_Indication"), outputUnit),
                string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Error"), absUnit),
                string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Error"), resultUnit));

            // Matching the row texts above, the first two header columns are merged down through
            // both rows. The top-row cells of columns three to five become one cell that shows the
            // unit-under-test channel's image above the output and error labels.
            TableHead.MergeCells(0, 0, 1, 0);
            TableHead.MergeCells(0, 1, 1, 1);
            MergedTableCell cell = TableHead.MergeCells(0, 2, 0, 4);
            cell.Image = this.UUTChannel.Image;

            this.Table = new ucTable();
            // Y is taken from the header's height rather than from location.Y, so the body starts
            // just below the header.
            this.Table.Location = new System.Drawing.Point(location.X, this.TableHead.Height);
            this.Table.Size = sz;
            this.Table.Visible = Visible;
            this.Table.Parent = parent;
            this.Table.PaddingTop = 0;
            this.Table.ColumnHeadHeight = 0;
            this.Table.ColumnHeadAlwaysVisible = false;

            this.Table.AddColumn(string.Empty, 110);
            this.Table.AddColumn(string.Empty, 110);
            this.Table.AddColumn(string.Empty, 110);
            this.Table.AddColumn(string.Empty, 105);
            this.Table.AddColumn(string.Empty, 100);

            // Each repeat opens with a title row spanning all five columns on the dark list
            // background, followed by the rows for that repeat's points.
            for (int repeatIndex = 0; repeatIndex < RunningInfo.RunningPoints.Repeats; repeatIndex++)
            {
                TableRow repeatRow = this.Table.AddRow(30, string.Format("{0} {1}", StringsManager.GetString("ATC_Test_Repeats"), repeatIndex + 1));
                this.Table.MergeCells(repeatRow[0], 1, 5);
                this.Table.SetRowText(repeatRow.Number, null, null, System.Drawing.Color.Empty,ThemesManager.Theme.ListDarkBackClr);
                var runningPoints = this.RunningInfo.RunningPoints[repeatIndex];
                foreach (var runningPoint in runningPoints)
                {
                    // Only recordable process points get rows; any other point is skipped and
                    // stays without a bound row.
                    if (runningPoint.RecordAble)
                        if (runningPoint is TProcessRunningPoint)
                        {
                            TProcessRunningPoint processRunningPoint = runningPoint as TProcessRunningPoint;
                            // A point's first row shows its set value. Flag 0 marks it as reading
                            // 0, and the binding goes both ways, so the point can find this row
                            // and the row can find its point.
                            TableRow pointRow = Table.AddRow(40, runningPoint.SetValue.ToString());
                            pointRow.Flag = 0;
                            pointRow.BindingObject = runningPoint;
                            runningPoint.BindingObject = pointRow;
                            if (processRunningPoint.ReadingCount > 1)
                            {
                                // Each extra reading gets a detail row flagged with its reading
                                // index and bound to the same point, while the point stays bound
                                // to its first row. For example, ReadingCount 3 gives rows flagged
                                // 0, 1 and 2.
                                for (int didx = 1; didx < processRunningPoint.ReadingCount; didx++)
                                {
                                    TableRow detailRow = this.Table.AddRow(40, null);
                                    detailRow.Flag = didx;
                                    detailRow.BindingObject = runningPoint;
                                }
                                // The setpoint and both error columns are merged over all of a
                                // point's reading rows. They therefore show once per point, while
                                // columns two and three change per reading.
                                this.Table.MergeCells(pointRow[0], processRunningPoint.ReadingCount, 1);
                                this.Table.MergeCells(pointRow[3], processRunningPoint.ReadingCount, 1);
                                this.Table.MergeCells(pointRow[4], processRunningPoint.ReadingCount, 1);
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Every style starts from the default cell colors and the table font. It switches to the
        /// active style only for cells of the point under the current row.
        /// </summary>
        protected override void UpdateRowText(TableRow row, TRunningPoint runningPoint, TRunningProcessResultPoint runningReusltPoint, int readingIndex, bool isInvalidate)
        {
            var resultPointColor = TableCell.DefaultForeColor;
            var resultPointBack = TableCell.DefaultBackColor;
            var resultPointFont = this.Table.RowFont;

            var resultDetailColor = TableCell.DefaultForeColor;
            var resultDetailBack = TableCell.DefaultBackColor;
            var resultDetailFont = this.Table.RowFont;

            var absErrorColor = TableCell.DefaultForeColor;
            var absErrorBack = TableCell.DefaultBackColor;
            var absErrorFont = this.Table.RowFont;

            string[] texts = null;
            string absError = string.Empty;
            string resultError = string.Empty;
            bool isOver = false;

            // With no result point, texts stay null and both error strings stay empty, so the row
            // shows blanks.
            if (runningReusltPoint != null)
            {
                texts = runningReusltPoint.ProcessResultPoint.ToValueTexts(readingIndex);
                ErrorResult error = runningReusltPoint.ErrorResult;
                resultError = error.ResultErrorValueText;
                isOver = error.IsOver;
                absError = error.AbsErrorValue.ToString();
            }

            // The fallback has four entries, so indexes 0 to 2 below stay in range; column 0 then
            // receives null.
            if (texts == null)
                texts = new string[] { null, string.Empty, string.Empty, string.Empty };


            // Highlighting applies only when the current row belongs to this row's point; rows of
            // other points keep the default style.
            if (this.CurrentRow != null && this.CurrentRow.BindingObject == runningPoint)
            {
                if (this.CurrentRow == row)
                {
                    resultPointColor = TableCell.ActiveForeColor;
                    resultPointBack = TableCell.ActiveBackColor;
                    resultPointFont = this.activedFont;
                }

                if (runningPoint != null)
                {
                    // With a single reading, the error cells copy the point style, so they turn
                    // active only when this row is the current row. With several readings, the
                    // merged setpoint column becomes active for every row of the point instead,
                    // and the error cells keep the default style.
                    if (runningPoint.ReadingCount == 1)
                    {
                        absErrorColor = resultPointColor;
                        absErrorBack = resultPointBack;
                        absErrorFont = resultPointFont;
                    }
                    else
                    {
                        resultDetailColor = TableCell.ActiveForeColor;
                        resultDetailBack = TableCell.ActiveBackColor;
                        resultDetailFont = this.activedFont;
                    }
                }
            }

            this.Table.SetCellText(row[0], texts[0], resultDetailFont, resultDetailColor, resultDetailBack, isInvalidate);
            this.Table.SetCellText(row[1], texts[1], resultPointFont, resultPointColor, resultPointBack, isInvalidate);
            this.Table.SetCellText(row[2], texts[2], resultPointFont, resultPointColor, resultPointBack, isInvalidate);
            // An over-limit error sets the foreground of both error cells to the alarm color
            // whatever the highlight, while background and font still follow the highlight.
            this.Table.SetCellText(row[3], absError, absErrorFont, isOver ? this.AlarmColor : absErrorColor, absErrorBack, isInvalidate);
            this.Table.SetCellText(row[4], resultError, absErrorFont, isOver ? this.AlarmColor : absErrorColor, absErrorBack, isInvalidate);
        }
    }
}
