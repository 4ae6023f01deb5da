/*
 * Builds printable report pages for one test result. It turns the result into a flat list of table
 * rows, splits that list into page-sized chunks and draws each chunk onto its own white bitmap.
 * InitializePages chooses the row builders by instrument kind. Switch instruments get the switch
 * summary and the switch contact detail. Every other instrument gets the general summary, up to
 * two process-result detail tables and a contact detail table. Each row is a LineInfo made of
 * TxtInfo cells, and the builders size the cells so that a row's widths add up to 660 times
 * scaleX, the width of the frame drawn between leftX and rightX.
 */
using ALVENEX.Core.Module;
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Results;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.IO.Log;
using SelreFen.OS;
using SelreFen.SensorLib;

namespace ALVENEX.UI.Documenting.Print
{
  /// <summary>
  /// Holds static helpers only; the nested LineInfo and TxtInfo classes are the row model that the
  /// builders fill and InitializePages draws.
  /// </summary>
  public class PrintManager
  {
    /// <summary>
    /// Returns one bitmap per page, each pageSize pixels in size. scaleX and scaleY multiply every
    /// layout constant, so the same layout can be drawn at other resolutions. The bitmaps are
    /// returned undisposed.
    /// </summary>
    public static List<System.Drawing.Bitmap> InitializePages(TResult result, int scaleX, int scaleY, Size pageSize)
    {
      List<System.Drawing.Bitmap> bmps = new List<System.Drawing.Bitmap>();
      // This is the bottom limit of the drawing area, 50 units above the page's lower edge; with
      // scaleY 1 and a page 1123 pixels high it is 1073.
      int drawYHeight = pageSize.Height - 50 * scaleY;
      // This is the top margin where every page's frame starts, so the usable height is
      // drawYHeight minus ty (1023 in the example above).
      int ty = 50 * scaleY;
      int basicColumnWidth = 165 * scaleX;
      int leftX = 55 * scaleX;
      // Four base columns of 165 make a table 660 units wide, so with scaleX 1 the frame runs from
      // x 55 to x 715. Every row builder sizes its cells to the same total, which makes the last
      // cell end exactly at rightX.
      int rightX = 55 * scaleX + basicColumnWidth * 4;
      // All rows have the same fixed height, whatever their text, and pagination depends on this.
      int rowHeight = 40 * scaleY;
      Color lineClr = Color.FromArgb(0, 0, 0);
      // The pen width scales with scaleY so lines keep the same thickness relative to the page.
      System.Drawing.Pen linePen = new System.Drawing.Pen(lineClr, 2f * scaleY);
      System.Drawing.Font font = new System.Drawing.Font("Arial", 12 * scaleY, FontStyle.Regular);

      List<LineInfo> lines = new List<LineInfo>();
      List<LineInfo> contactLines;
      List<LineInfo> resultPointLines1, resultPointLines2, contactResultLines;

      // Switch instruments take a separate path: their summary and contact table come from the
      // switch-specific builders, and no process-result tables are added.
      if(result.DUTInstrument is SwitchInstrument)
      {
        lines = GetSwtichLinesInfo(result, scaleX);
        // The contact table is added only when at least one contact list exists, because the
        // contact builder reads the first list's setpoint.
        if(result.ResultData.ContactResultPointLists.Count > 0)
        {
          contactLines = GetSwtichContactLinesInfo(result, scaleX);
          if(contactLines.Count > 0)
            lines.AddRange(contactLines);
        }
      }
      else
      {
        // Summary rows come first; the detail tables below are appended in the order process list
        // 0, process list 1, contacts.
        lines = GetGeneralLinesInfo(result, scaleX);
        // The first process list must exist and be non-null. Its table uses the instrument's main
        // error settings and its input and output units.
        if(result.ResultData.ProcessResultPointLists.Count > 0 && result.ResultData.ProcessResultPointLists[0] != null)
        {
          resultPointLines1 = GetGeneralResultDataLineInfo(result, scaleX,
                                                           result.DUTInstrument.ErrorInfo,
                                                           result.ResultData.ProcessResultPointLists[0],
                                                           result.DUTInstrument.InputInfo.UnitText,
                                                           result.DUTInstrument.OutputInfo.UnitText);
          if(resultPointLines1.Count > 0)
            lines.AddRange(resultPointLines1);
          // The second process list is printed with the analog error settings and analog output
          // unit read through DigitGaugeInstrument, so the instrument must be of that type
          // whenever this list exists.
          if(result.ResultData.ProcessResultPointLists.Count > 1 && result.ResultData.ProcessResultPointLists[1] != null)
          {
            resultPointLines2 = GetGeneralResultDataLineInfo(result, scaleX,
                                                             (result.DUTInstrument as DigitGaugeInstrument).AnalogErrorInfo,
                                                             result.ResultData.ProcessResultPointLists[1],
                                                             result.DUTInstrument.InputInfo.UnitText,
                                                             (result.DUTInstrument as DigitGaugeInstrument).AnalogOutputInfo.UnitText);
            if(resultPointLines2.Count > 0)
              lines.AddRange(resultPointLines2);
          }
        }
        // Contact details come after the process tables in the same row list, so they may start
        // partway down a page.
        if(result.ResultData.ContactResultPointLists.Count > 0)
        {
          contactResultLines = GetContactResultDataLineInfo(result, scaleX);
          if(contactResultLines.Count > 0)
            lines.AddRange(contactResultLines);
        }
      }

      // The rows are split by the usable height between the margins; each resulting list becomes
      // one bitmap.
      List<List<LineInfo>> lineLists = SplitLineInfos(lines, drawYHeight - ty, rowHeight);
      foreach(List<LineInfo> linesItem in lineLists)
      {
        // Every page restarts at the top margin.
        int y1 = 50 * scaleY;
        System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(pageSize.Width, pageSize.Height);
        Graphics g = Graphics.FromImage(bmp);
        // A new Bitmap starts fully transparent, so it is cleared to white before anything is
        // drawn.
        g.Clear(Color.White);
        // This is the top border of the frame; each row draws only its own bottom border.
        g.DrawLine(linePen, leftX, y1, rightX, y1);
        // The frame height is one rowHeight per row on this page; for example, 25 rows of 40 give
        // a frame 1000 units tall. An empty page gets side lines of zero length.
        int lineY = y1 + rowHeight * linesItem.Count;
        g.DrawLine(linePen, leftX, y1, leftX, lineY);
        g.DrawLine(linePen, rightX, y1, rightX, lineY);
        // Each row draws its cell text, its inner separators and its bottom border, so the frame
        // is complete once all rows are drawn.
        foreach(LineInfo lineItem in linesItem)
        {
          lineItem.DrawLines(g, leftX, y1, rightX, rowHeight, linePen, font);

          y1 += rowHeight;
        }
        // The Graphics object is released before the bitmap is handed out; the bitmap itself stays
        // open for the caller.
        g.Dispose();
        bmps.Add(bmp);
      }
      return bmps;
    }

    /// <summary>
    /// Cuts the rows, in order, into pages of at most canShowCount rows each. The result always
    /// holds at least one list, so an empty input still yields one empty page.
    /// </summary>
    private static List<List<LineInfo>> SplitLineInfos(List<LineInfo> lines, int drawYHeight, int rowHeight)
    {
      List<List<LineInfo>> lineLists = new List<List<LineInfo>>();
      // Integer division already floors the value; for example, 1023 / 40 gives 25 rows per page.
      // rowHeight must not be zero, or this throws DivideByZeroException.
      int canShowCount = (int)Math.Floor((double)(drawYHeight / rowHeight));
      int pageCount = 1;
      lineLists.Add(new List<LineInfo>());
      for(int i = 0; i < lines.Count; i++)
      {
        // Row i stays on the current page while i is below pageCount * canShowCount. With 25 per
        // page, rows 0 to 24 fill page 1, and row 25 opens page 2, which then takes rows 25 to 49.
        if(i < pageCount * canShowCount)
          lineLists[pageCount - 1].Add(lines[i]);
        else
        {
          // One overflowing row opens one new page. If canShowCount is zero, the first list stays
          // empty and every row gets a page of its own.
          pageCount++;
          lineLists.Add(new List<LineInfo>());
          lineLists[pageCount - 1].Add(lines[i]);
        }
      }
      return lineLists;
    }

    /// <summary>
    /// Builds the summary section for non-switch instruments: the basic info block, one result
    /// block per process list (at most two), one block per contact list, then the standards used.
    /// Every cell is a multiple of basicColumnWidth, and each row adds up to four of them.
    /// </summary>
    private static List<LineInfo> GetGeneralLinesInfo(TResult result, int scaleX)
    {
      Color txtClr = Color.FromArgb(0, 0, 0);
      int basicColumnWidth = 165 * scaleX;
      List<LineInfo> lines = new List<LineInfo>();

      // A section title is a single cell spanning all four columns.
      lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_BasicInfo"), txtClr, basicColumnWidth * 4)));
      // Label and value cells alternate, two pairs per row.
      lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_SN"), txtClr, basicColumnWidth),
                             new TxtInfo(result.DUTInstrument.SN, txtClr, basicColumnWidth),
                             new TxtInfo(StringsManager.GetString("ATC_Task_Range"), txtClr, basicColumnWidth),
                             new TxtInfo(result.DUTInstrument.InputInfo.ToString(), txtClr, basicColumnWidth)));
      // The owner value spans three columns so the row still totals four.
      lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Owner"), txtClr, basicColumnWidth),
                             new TxtInfo(result.DUTInstrument.Owner, txtClr, basicColumnWidth * 3)));
      // The temperature unit name is appended directly after the value, and humidity is suffixed
      // with %RH.
      lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Temperature"), txtClr, basicColumnWidth),
                             new TxtInfo(string.Format("{0}{1}", result.Task.TestInfo.Temperature, result.Task.TestInfo.TemperatureUnit.Name), txtClr, basicColumnWidth),
                             new TxtInfo(StringsManager.GetString("ATC_Task_Humidity"), txtClr, basicColumnWidth),
                             new TxtInfo(string.Format("{0}%RH", result.Task.TestInfo.Humidity), txtClr, basicColumnWidth)));
      lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_RecordCommonOperator"), txtClr, basicColumnWidth),
                             new TxtInfo(result.Operator, txtClr, basicColumnWidth),
                             new TxtInfo(StringsManager.GetString("ATC_Task_ExecDateTime"), txtClr, basicColumnWidth),
                             new TxtInfo(result.ExecuteDateTime.ToDateTimeString(" "), txtClr, basicColumnWidth)));
      // The enum's description is used as a resource key and then translated through
      // StringsManager.
      lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_ResultType"), txtClr, basicColumnWidth),
                             new TxtInfo(StringsManager.GetString(EnumDescription.GetEnumDescription(result.ResultType)), txtClr, basicColumnWidth * 3)));

      if(result.ResultData.ProcessResultPointLists.Count > 0)
      {
        TProcessResultPointList resultPointList = result.ResultData.ProcessResultPointLists[0];
        IError ierror = result.DUTInstrument.ErrorInfo;
        // A null or empty first list adds no result block but does not stop the later sections.
        if(resultPointList != null && resultPointList.Count > 0)
        {
          // CalculateErrors condenses the whole list into maximum error, maximum hysteresis and
          // repeatability figures, which feed the rows below.
          MultiErrorResults results = ierror.CalculateErrors(resultPointList);
          lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Result_IndicationTestResults"), txtClr, basicColumnWidth * 4)));
          // When there is no maximum-error tolerance, both the tolerance and the maximum error
          // show dashes.
          if(results.MaxError.Error != null)
          {
            // A reading-based tolerance gets the full three value columns and no maximum-error
            // cell. Other tolerance types show the tolerance beside the maximum error, which turns
            // red when it is over.
            if(results.MaxError.Error is TReadingError)
              lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Tolerance"), txtClr, basicColumnWidth),
                                     new TxtInfo(results.MaxError.Error.ToString(), txtClr, basicColumnWidth * 3)));
            else
              lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Tolerance"), txtClr, basicColumnWidth),
                                   new TxtInfo(results.MaxError.Error.ToString(), txtClr, basicColumnWidth),
                                   new TxtInfo(StringsManager.GetString("ATC_Task_MaxError"), txtClr, basicColumnWidth),
                                   new TxtInfo(results.MaxError.ResultErrorText, results.MaxError.IsOver ? Color.Red : txtClr, basicColumnWidth)));
          }
          else
            lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Tolerance"), txtClr, basicColumnWidth),
                                   new TxtInfo("-----", txtClr, basicColumnWidth),
                                   new TxtInfo(StringsManager.GetString("ATC_Task_MaxError"), txtClr, basicColumnWidth),
                                   new TxtInfo("-----", txtClr, basicColumnWidth)));
          // Hysteresis and repeatability are each coloured red on their own IsOver flag.
          lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Result_MaxHysteresis"), txtClr, basicColumnWidth),
                                 new TxtInfo(results.MaxHysteresis.ResultErrorText, results.MaxHysteresis.IsOver ? Color.Red : txtClr, basicColumnWidth),
                                 new TxtInfo(StringsManager.GetString("ATC_Task_Result_Repeatbility"), txtClr, basicColumnWidth),
                                 new TxtInfo(results.RepeatabilityError.ResultErrorText, results.RepeatabilityError.IsOver ? Color.Red : txtClr, basicColumnWidth)));
        }
        // The second list repeats the same block, but computed with the DigitGaugeInstrument's
        // analog error settings.
        if(result.ResultData.ProcessResultPointLists.Count > 1 && result.ResultData.ProcessResultPointLists[1] != null)
        {
          resultPointList = result.ResultData.ProcessResultPointLists[1];
          ierror = (result.DUTInstrument as DigitGaugeInstrument).AnalogErrorInfo;
          // The null check above covers this list, so only emptiness is tested here.
          if(resultPointList.Count > 0)
          {
            MultiErrorResults results = ierror.CalculateErrors(resultPointList);
            lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Result_IndicationTestResults"), txtClr, basicColumnWidth * 4)));
            if(results.MaxError.Error != null)
            {
              if(results.MaxError.Error is TReadingError)
                lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Tolerance"), txtClr, basicColumnWidth),
                                     new TxtInfo(results.MaxError.Error.ToString(), txtClr, basicColumnWidth * 3)));
              else
                lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Tolerance"), txtClr, basicColumnWidth),
                                     new TxtInfo(results.MaxError.Error.ToString(), txtClr, basicColumnWidth),
                                     new TxtInfo(StringsManager.GetString("ATC_Task_MaxError"), txtClr, basicColumnWidth),
                                     new TxtInfo(results.MaxError.ResultErrorText, results.MaxError.IsOver ? Color.Red : txtClr, basicColumnWidth)));

            }
            else
              lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Tolerance"), txtClr, basicColumnWidth),
                                     new TxtInfo("-----", txtClr, basicColumnWidth),
                                     new TxtInfo(StringsManager.GetString("ATC_Task_MaxError"), txtClr, basicColumnWidth),
                                     new TxtInfo("-----", txtClr, basicColumnWidth)));

            lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Result_MaxHysteresis"), txtClr, basicColumnWidth),
                                   new TxtInfo(results.MaxHysteresis.ResultErrorText, results.MaxHysteresis.IsOver ? Color.Red : txtClr, basicColumnWidth),
                                   new TxtInfo(StringsManager.GetString("ATC_Task_Result_Repeatbility"), txtClr, basicColumnWidth),
                                   new TxtInfo(results.RepeatabilityError.ResultErrorText, results.RepeatabilityError.IsOver ? Color.Red : txtClr, basicColumnWidth)));
          }
        }
      }
      // Each contact list gets a setpoint title row and two rows of contact errors computed by
      // CalculateContactErrors with the instrument's main error settings.
      if(result.ResultData.ContactResultPointLists.Count > 0)
      {
        foreach(TContactResultPointList list in result.ResultData.ContactResultPointLists)
        {
          IError ierror = result.DUTInstrument.ErrorInfo;
          TValue setpoint = TContactResultPointList.GetSetpointValue(list.List);
          SwitchErrorResults results = ierror.CalculateContactErrors(list.List);
          // The title puts the setpoint, formatted with its own Decimals, and the input unit in
          // parentheses in front of the translated label.
          lines.Add(new LineInfo(new TxtInfo(string.Format("({0}{1}){2}",
                                                           TextConverter.Format((float)setpoint, setpoint.Decimals, false),
                                                           result.DUTInstrument.InputInfo.UnitText,
                                                           StringsManager.GetString("ATC_Task_Result_SetpointTestResults")),
                                             txtClr, basicColumnWidth * 4)));
          // The tolerance text is printed as given; only the measured setpoint error is coloured
          // by IsOver.
          lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Tolerance"), txtClr, basicColumnWidth),
                                 new TxtInfo(results.SetpointError.ToleranceText, txtClr, basicColumnWidth),
                                 new TxtInfo(StringsManager.GetString("ATC_Task_SwitchTest_SetpointError"), txtClr, basicColumnWidth),
                                 new TxtInfo(results.SetpointError.ResultErrorText, results.SetpointError.IsOver ? Color.Red : txtClr, basicColumnWidth)));
          lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_SwitchTest_DeadBand"), txtClr, basicColumnWidth),
                                 new TxtInfo(results.Deadband.ResultErrorText, results.Deadband.IsOver ? Color.Red : txtClr, basicColumnWidth),
                                 new TxtInfo(StringsManager.GetString("ATC_Task_Result_Repeatbility"), txtClr, basicColumnWidth),
                                 new TxtInfo(results.RepeatabilityError.ResultErrorText, results.RepeatabilityError.IsOver ? Color.Red : txtClr, basicColumnWidth)));
        }
      }
      // The standards section has a title, a header row, then one row per standard with its SN in
      // one column and its range across three.
      if(result.Standards.Count > 0)
      {
        lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Result_Standards"), txtClr, basicColumnWidth * 4)));
        lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_StandardSN"), txtClr, basicColumnWidth),
                               new TxtInfo(StringsManager.GetString("ATC_Task_StandardInfo"), txtClr, basicColumnWidth * 3)));
        for(int i = 0; i < result.Standards.Count; i++)
          lines.Add(new LineInfo(new TxtInfo(result.Standards[i].Sn, txtClr, basicColumnWidth),
                                 new TxtInfo(result.Standards[i].Range, txtClr, basicColumnWidth * 3)));
      }
      return lines;
    }

    /// <summary>
    /// Builds the detail table for one process list: a title row, a column header row, then for
    /// each repeat a repeat title and one row per point or per raw reading. ierror and the two unit
    /// strings are passed in, so the same code serves both the main list and the analog list.
    /// </summary>
    private static List<LineInfo> GetGeneralResultDataLineInfo(TResult result, int scaleX, IError ierror, TProcessResultPointList processResultPointList, string inputUnit, string outputUnit)
    {
      Color txtClr = Color.FromArgb(0, 0, 0);
      List<LineInfo> lines = new List<LineInfo>();

      int column1Width, column2Width, column3Width, column4Width, column5Width;
      bool isReadingError = false;
      // Errors over the whole list are computed here only to learn whether the maximum-error
      // tolerance is a TReadingError, which picks the column layout.
      MultiErrorResults results = ierror.CalculateErrors(processResultPointList);
      if(results.MaxError.Error != null && results.MaxError.Error is TReadingError)
        isReadingError = true;
      string resultErrorUnitStr;
      // There are three layouts, each 660 wide at scaleX 1. Transmitters get five columns (4 x 135
      // + 120) with absolute and result error. Other instruments with a reading tolerance get five
      // columns with error and tolerance. All others get four columns of 165, with column5Width
      // set to 0.
      if(result.DUTInstrument is TransmitterInstrument)
      {//比较式仪表误差
        // The chained assignment sets all five widths to 135, and the next line narrows the fifth
        // to 120.
        column5Width = column4Width = column3Width = column2Width = column1Width = 135 * scaleX;
        column5Width = 120 * scaleX;
        // The title carries the result error unit, and it spans all five columns.
        lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Result_DetailData") + string.Format(" {0}", (ierror as TErrorInfo).ResultErrorUnitText), txtClr, column1Width + column2Width + column3Width + column4Width + column5Width)));
        lines.Add(new LineInfo(new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Setpoint"), inputUnit), txtClr, column1Width),
                               new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Input"), inputUnit), txtClr, column2Width),
                               new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Output_Indication"), outputUnit), txtClr, column3Width),
                               new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Error"), (ierror as TErrorInfo).AbsoluteErrorUnitText), txtClr, column4Width),
                               new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Error"), (ierror as TErrorInfo).ResultErrorUnitText), txtClr, column5Width)));
      }
      else
      {//非比较式仪表误差
        if(isReadingError)
        {
          column5Width = column4Width = column3Width = column2Width = column1Width = 135 * scaleX;
          column5Width = 120 * scaleX;
          lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Result_DetailData") + string.Format(" {0}", (ierror as TErrorInfo).ResultErrorUnitText), txtClr, column1Width + column2Width + column3Width + column4Width + column5Width)));
          lines.Add(new LineInfo(new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Setpoint"), inputUnit), txtClr, column1Width),
                                 new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Input_Ref"), inputUnit), txtClr, column2Width),
                                 new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Output_Indication"), outputUnit), txtClr, column3Width),
                                 new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Error"), (ierror as TErrorInfo).ResultErrorUnitText), txtClr, column4Width),
                                 new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Tolerance"), (ierror as TErrorInfo).ResultErrorUnitText), txtClr, column5Width)));

        }
        else
        {
          // A column5Width of 0 marks the four-column layout for the row loop below and keeps the
          // repeat title width at 660.
          column5Width = column4Width = column3Width = column2Width = column1Width = 165 * scaleX;
          column5Width = 0;
          resultErrorUnitStr = (ierror as TErrorInfo).ResultErrorUnitText;
          lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Result_DetailData") + string.Format(" {0}", (ierror as TErrorInfo).ResultErrorUnitText), txtClr, column1Width + column2Width + column3Width + column4Width)));
          lines.Add(new LineInfo(new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Setpoint"), inputUnit), txtClr, column1Width),
                                 new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Input_Ref"), inputUnit), txtClr, column2Width),
                                 new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Output_Indication"), outputUnit), txtClr, column3Width),
                                 new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Error"), resultErrorUnitStr), txtClr, column4Width)));
        }
      }
      // Only the first three repeats are printed; for example, a list with five repeats shows
      // repeats 1 to 3.
      for(int repeatIndex = 0; repeatIndex < processResultPointList.Count && repeatIndex < 3; repeatIndex++)
      {
        List<TProcessResultPoint> resultXs = processResultPointList[repeatIndex];
        // The repeat title spans the whole table; adding column5Width is harmless when it is 0.
        lines.Add(new LineInfo(new TxtInfo(string.Format("{0} {1}", StringsManager.GetString("ATC_Task_Repeats"), repeatIndex + 1), txtClr, column1Width + column2Width + column3Width + column4Width + column5Width)));
        foreach(TProcessResultPoint resultItem in resultXs)
        {
          // The error is computed once per point from its set, input and output values. Every
          // raw-reading row of that point shows this same error.
          ErrorResult errorResult = ierror.CalculateError(resultItem.SetValue, resultItem.InputValue, resultItem.OutputValue);
          // Raw readings are listed only when ReadingCount is positive and both process-value
          // arrays exist; each array must then hold at least ReadingCount entries. Otherwise a
          // single row shows the point's own input and output.
          if(resultItem.ReadingCount > 0 && resultItem.InputProcessValues != null && resultItem.OutputProcessValues != null)
          {
            // These tests pick the same layout as the header. The first matches transmitters
            // (column5Width 120), the second matches non-transmitters with a reading tolerance,
            // and the last matches the four-column case where column5Width is 0.
            if((!isReadingError || result.DUTInstrument is TransmitterInstrument) && column5Width != 0)
            {
              for(int dataIndex = 0; dataIndex < resultItem.ReadingCount; dataIndex++)
                lines.Add(new LineInfo(new TxtInfo(resultItem.SetValue.ToString(), txtClr, column1Width),
                                       new TxtInfo(resultItem.InputProcessValues[dataIndex].ToString(), txtClr, column2Width),
                                       new TxtInfo(resultItem.OutputProcessValues[dataIndex].ToString(), txtClr, column3Width),
                                       new TxtInfo(errorResult.AbsErrorValue.ToString(), errorResult.IsOver ? ThemesManager.Theme.AlarmTextClr : txtClr, column4Width),
                                       new TxtInfo(errorResult.ResultErrorValueText, errorResult.IsOver ? ThemesManager.Theme.AlarmTextClr : txtClr, column5Width)));
            }
            else if(isReadingError && column5Width != 0)
            {
              for(int dataIndex = 0; dataIndex < resultItem.ReadingCount; dataIndex++)
                lines.Add(new LineInfo(new TxtInfo(resultItem.SetValue.ToString(), txtClr, column1Width),
                                       new TxtInfo(resultItem.InputProcessValues[dataIndex].ToString(), txtClr, column2Width),
                                       new TxtInfo(resultItem.OutputProcessValues[dataIndex].ToString(), txtClr, column3Width),
                                       new TxtInfo(errorResult.ResultErrorValueText, errorResult.IsOver ? ThemesManager.Theme.AlarmTextClr : txtClr, column4Width),
                                       new TxtInfo(errorResult.Tolerance.ToString(), txtClr, column5Width)));
            }
            else
            {
              for(int dataIndex = 0; dataIndex < resultItem.ReadingCount; dataIndex++)
                lines.Add(new LineInfo(new TxtInfo(resultItem.SetValue.ToString(), txtClr, column1Width),
                                       new TxtInfo(resultItem.InputProcessValues[dataIndex].ToString(), txtClr, column2Width),
                                       new TxtInfo(resultItem.OutputProcessValues[dataIndex].ToString(), txtClr, column3Width),
                                       new TxtInfo(errorResult.ResultErrorValueText, errorResult.IsOver ? ThemesManager.Theme.AlarmTextClr : txtClr, column4Width)));
            }
          }
          else
          {
            // These are the same three layouts as above, but filled from the point's single input
            // and output values.
            if((!isReadingError || result.DUTInstrument is TransmitterInstrument) && column5Width != 0)
            {
              lines.Add(new LineInfo(new TxtInfo(resultItem.SetValue.ToString(), txtClr, column1Width),
                                     new TxtInfo(resultItem.InputValue.ToString(), txtClr, column2Width),
                                     new TxtInfo(resultItem.OutputValue.ToString(), txtClr, column3Width),
                                     new TxtInfo(errorResult.AbsErrorValue.ToString(), errorResult.IsOver ? ThemesManager.Theme.AlarmTextClr : txtClr, column4Width),
                                     new TxtInfo(errorResult.ResultErrorValueText, errorResult.IsOver ? ThemesManager.Theme.AlarmTextClr : txtClr, column5Width)));

            }
            else if(isReadingError && column5Width != 0)
            {
              lines.Add(new LineInfo(new TxtInfo(resultItem.SetValue.ToString(), txtClr, column1Width),
                                     new TxtInfo(resultItem.InputValue.ToString(), txtClr, column2Width),
                                     new TxtInfo(resultItem.OutputValue.ToString(), txtClr, column3Width),
                                     new TxtInfo(errorResult.ResultErrorValueText, errorResult.IsOver ? ThemesManager.Theme.AlarmTextClr : txtClr, column4Width),
                                     new TxtInfo(errorResult.Tolerance.ToString(), txtClr, column5Width)));
            }
            else
            {
              lines.Add(new LineInfo(new TxtInfo(resultItem.SetValue.ToString(), txtClr, column1Width),
                                     new TxtInfo(resultItem.InputValue.ToString(), txtClr, column2Width),
                                     new TxtInfo(resultItem.OutputValue.ToString(), txtClr, column3Width),
                                     new TxtInfo(errorResult.ResultErrorValueText, errorResult.IsOver ? ThemesManager.Theme.AlarmTextClr : txtClr, column4Width)));
            }
          }

        }
      }
      return lines;
    }

    /// <summary>
    /// Builds the contact detail table for non-switch instruments. A single contact list gets a
    /// setpoint label column plus Open and Close. Two or more lists get five columns, with lists 0
    /// and 1 side by side. Cells are looked up by repeat and switch state through the list's
    /// indexer.
    /// </summary>
    private static List<LineInfo> GetContactResultDataLineInfo(TResult result, int scaleX)
    {
      Color txtClr = Color.FromArgb(0, 0, 0);
      List<LineInfo> lines = new List<LineInfo>();
      int resultPointsCount = result.ResultData.ContactResultPointLists.Count;
      if(resultPointsCount > 0)
      {
        int column1Width, column2Width, column3Width, column4Width, column5Width;
        // The output unit labels every contact value column.
        string unitStr = result.DUTInstrument.OutputInfo.UnitText;
        if(resultPointsCount == 1)
        {
          // For one list the widths are 250 + 205 + 205 = 660 at scaleX 1. Columns 3 and 4 are set
          // to 0 so the five-cell rows below keep the same total width.
          column1Width = 250 * scaleX;
          column2Width = column5Width = 205 * scaleX;
          column3Width = column4Width = 0;
          lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Result_DetailData"), txtClr, column1Width + column2Width + column5Width)));
          lines.Add(new LineInfo(new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Setpoint"), unitStr), txtClr, column1Width),
                                 new TxtInfo(TContactResultPointList.GetSetpointValue(result.ResultData.ContactResultPointLists[0].List).ToString(), txtClr, column2Width + column5Width)));
          lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Repeats"), txtClr, column1Width),
                                 new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_SwitchTest_Open"), unitStr), txtClr, column2Width),
                                 new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_SwitchTest_Close"), unitStr), txtClr, column5Width)));
        }
        else
        {
          // For two or more lists the widths are 160 + 4 x 125 = 660. Only lists 0 and 1 are
          // shown, each spanning two columns under its setpoint.
          column1Width = 160 * scaleX;
          column5Width = column4Width = column3Width = column2Width = 125 * scaleX;
          lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Result_DetailData"), txtClr, column1Width + column2Width + column3Width + column4Width + column5Width)));
          if(resultPointsCount > 0)
            lines.Add(new LineInfo(new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Setpoint"), unitStr), txtClr, column1Width),
                                   new TxtInfo(TContactResultPointList.GetSetpointValue(result.ResultData.ContactResultPointLists[0].List).ToString(), txtClr, column2Width + column3Width),
                                   new TxtInfo(TContactResultPointList.GetSetpointValue(result.ResultData.ContactResultPointLists[1].List).ToString(), txtClr, column4Width + column5Width)));
          else
            lines.Add(new LineInfo(new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Setpoint"), unitStr), txtClr, column1Width),
                                   new TxtInfo(string.Empty, txtClr, column2Width + column3Width),
                                   new TxtInfo(string.Empty, txtClr, column4Width + column5Width)));
          lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Repeats"), txtClr, column1Width),
                                 new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_SwitchTest_Open"), unitStr), txtClr, column2Width),
                                 new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_SwitchTest_Close"), unitStr), txtClr, column3Width),
                                 new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_SwitchTest_Open"), unitStr), txtClr, column4Width),
                                 new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_SwitchTest_Close"), unitStr), txtClr, column5Width)));
        }
        // The row count is the largest Count over all lists, and at least 1; for example, lists of
        // 3 and 2 entries give 3 rows. Points that come back null print as empty cells.
        int repeatCount = 1;
        foreach(TContactResultPointList item in result.ResultData.ContactResultPointLists)
        {
          if(repeatCount< item.Count)
            repeatCount = item.Count;
        }
        for(int repeatIndex = 0; repeatIndex < repeatCount; repeatIndex++)
        {
          TContactResultPoint resultPoint1Index1 = null;
          TContactResultPoint resultPoint2Index0 = null;
          TContactResultPoint resultPoint2Index1 = null;
          TContactResultPoint resultPoint1Index0 = null;
          // Each row has five cells, in the order list 0 Open, list 0 Closed, list 1 Open, list 1
          // Closed. The points of a list that does not exist stay null.
          if(result.ResultData.ContactResultPointLists.Count > 0)
          {
            resultPoint1Index1 = result.ResultData.ContactResultPointLists[0][repeatIndex, SwitchStatus.Open];
            resultPoint1Index0 = result.ResultData.ContactResultPointLists[0][repeatIndex, SwitchStatus.Closed];
          }
          if(result.ResultData.ContactResultPointLists.Count > 1)
          {
            resultPoint2Index0 = result.ResultData.ContactResultPointLists[1][repeatIndex, SwitchStatus.Open];
            resultPoint2Index1 = result.ResultData.ContactResultPointLists[1][repeatIndex, SwitchStatus.Closed];
          }
          lines.Add(new LineInfo(new TxtInfo((repeatIndex + 1).ToString(), txtClr, column1Width),
                                 new TxtInfo(resultPoint1Index1 != null ? resultPoint1Index1.ActionValue.ToString() : string.Empty, txtClr, column2Width),
                                 new TxtInfo(resultPoint1Index0 != null ? resultPoint1Index0.ActionValue.ToString() : string.Empty, txtClr, column3Width),
                                 new TxtInfo(resultPoint2Index0 != null ? resultPoint2Index0.ActionValue.ToString() : string.Empty, txtClr, column4Width),
                                 new TxtInfo(resultPoint2Index1 != null ? resultPoint2Index1.ActionValue.ToString() : string.Empty, txtClr, column5Width)));
        }
        // Error summaries are computed per list with CalculateContactErrors; with no second list,
        // results2 stays null and its cells are empty.
        SwitchErrorResults results1 = null;
        SwitchErrorResults results2 = null;

        if(result.ResultData.ContactResultPointLists.Count > 0)
        {
          IError ierror = result.DUTInstrument.ErrorInfo;
          results1 = ierror.CalculateContactErrors(result.ResultData.ContactResultPointLists[0].List);
        }
        if(result.ResultData.ContactResultPointLists.Count > 1)
        {
          IError ierror = result.DUTInstrument.ErrorInfo;
          results2 = ierror.CalculateContactErrors(result.ResultData.ContactResultPointLists[1].List);
        }
        // Each summary value spans the two columns under its list's setpoint and turns red when
        // over tolerance.
        lines.Add(new LineInfo(new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_SwitchTest_SetpointError"), unitStr), txtClr, column1Width),
                               new TxtInfo(results1 != null ? results1.SetpointError.ToString() : string.Empty, results1 != null && results1.SetpointError.IsOver ? Color.Red : txtClr, column2Width + column3Width),
                               new TxtInfo(results2 != null ? results2.SetpointError.ToString() : string.Empty, results2 != null && results2.SetpointError.IsOver ? Color.Red : txtClr, column4Width + column5Width)));
        lines.Add(new LineInfo(new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_SwitchTest_DeadBand"), unitStr), txtClr, column1Width),
                               new TxtInfo(results1 != null ? results1.Deadband.ToString() : string.Empty, results1 != null && results1.Deadband.IsOver ? Color.Red : txtClr, column2Width + column3Width),
                               new TxtInfo(results2 != null ? results2.Deadband.ToString() : string.Empty, results2 != null && results2.Deadband.IsOver ? Color.Red : txtClr, column4Width + column5Width)));
        // Repeatability is printed only when some list has more than one repeat.
        if(repeatCount > 1)
          lines.Add(new LineInfo(new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Result_Repeatbility"), unitStr), txtClr, column1Width),
                               new TxtInfo(results1 != null ? results1.RepeatabilityError.ToString() : string.Empty, results1 != null && results1.RepeatabilityError.IsOver ? Color.Red : txtClr, column2Width + column3Width),
                               new TxtInfo(results2 != null ? results2.RepeatabilityError.ToString() : string.Empty, results2 != null && results2.RepeatabilityError.IsOver ? Color.Red : txtClr, column4Width + column5Width)));
      }
      return lines;
    }

    /// <summary>
    /// Builds the summary for switch instruments: the same basic info rows as the general summary,
    /// then one setpoint block per contact list, then the standards.
    /// </summary>
    private static List<LineInfo> GetSwtichLinesInfo(TResult result, int scaleX)
    {
      Color txtClr = Color.FromArgb(0, 0, 0);
      List<LineInfo> lines = new List<LineInfo>();
      int basicColumnWidth = 165 * scaleX;

      lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_BasicInfo"), txtClr, basicColumnWidth * 4)));
      lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_SN"), txtClr, basicColumnWidth),
                             new TxtInfo(result.DUTInstrument.SN, txtClr, basicColumnWidth),
                             new TxtInfo(StringsManager.GetString("ATC_Task_Range"), txtClr, basicColumnWidth),
                             new TxtInfo(result.DUTInstrument.InputInfo.ToString(), txtClr, basicColumnWidth)));
      lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Owner"), txtClr, basicColumnWidth),
                             new TxtInfo(result.DUTInstrument.Owner, txtClr, basicColumnWidth * 3)));
      lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Temperature"), txtClr, basicColumnWidth),
                             new TxtInfo(string.Format("{0}{1}", result.Task.TestInfo.Temperature, result.Task.TestInfo.TemperatureUnit.Name), txtClr, basicColumnWidth),
                             new TxtInfo(StringsManager.GetString("ATC_Task_Humidity"), txtClr, basicColumnWidth),
                             new TxtInfo(string.Format("{0}%RH", result.Task.TestInfo.Humidity), txtClr, basicColumnWidth)));
      lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_RecordCommonOperator"), txtClr, basicColumnWidth),
                             new TxtInfo(result.Operator, txtClr, basicColumnWidth),
                             new TxtInfo(StringsManager.GetString("ATC_Task_ExecDateTime"), txtClr, basicColumnWidth),
                             new TxtInfo(result.ExecuteDateTime.ToDateTimeString(" "), txtClr, basicColumnWidth)));
      lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_ResultType"), txtClr, basicColumnWidth),
                             new TxtInfo(StringsManager.GetString(EnumDescription.GetEnumDescription(result.ResultType)), txtClr, basicColumnWidth * 3)));

      // The cast is checked here, so an instrument of another type simply skips the contact
      // blocks.
      SwitchInstrument instrument = result.DUTInstrument as SwitchInstrument;
      if(result.ResultData.ContactResultPointLists.Count > 0 && instrument != null)
      {
        foreach(TContactResultPointList list in result.ResultData.ContactResultPointLists)
        {
          IError ierror = result.DUTInstrument.ErrorInfo;
          TValue setpoint = TContactResultPointList.GetSetpointValue(list.List);
          // Unlike the general summary, errors here come from CalculateSwitchErrors, which is also
          // given the instrument's switch type.
          SwitchErrorResults results = ierror.CalculateSwitchErrors(list.List, instrument.SwitchType);
          // The title layout matches the general summary: the formatted setpoint and input unit in
          // parentheses, then the label.
          lines.Add(new LineInfo(new TxtInfo(string.Format("({0}{1}){2}",
                                                           TextConverter.Format((float)setpoint, setpoint.Decimals, false),
                                                           result.DUTInstrument.InputInfo.UnitText,
                                                           StringsManager.GetString("ATC_Task_Result_SetpointTestResults")), txtClr, basicColumnWidth * 4)));
          lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Tolerance"), txtClr, basicColumnWidth),
                                 new TxtInfo(results.SetpointError.ToleranceText, txtClr, basicColumnWidth),
                                 new TxtInfo(StringsManager.GetString("ATC_Task_SwitchTest_SetpointError"), txtClr, basicColumnWidth),
                                 new TxtInfo(results.SetpointError.ResultErrorText, results.SetpointError.IsOver ? Color.Red : txtClr, basicColumnWidth)));
          lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_SwitchTest_DeadBand"), txtClr, basicColumnWidth),
                                 new TxtInfo(results.Deadband.ResultErrorText, results.Deadband.IsOver ? Color.Red : txtClr, basicColumnWidth),
                                 new TxtInfo(StringsManager.GetString("ATC_Task_Result_Repeatbility"), txtClr, basicColumnWidth),
                                 new TxtInfo(results.RepeatabilityError.ResultErrorText, results.RepeatabilityError.IsOver ? Color.Red : txtClr, basicColumnWidth)));
        }
      }
      // The standards block is built exactly as in the general summary.
      if(result.Standards.Count > 0)
      {
        lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Result_Standards"), txtClr, basicColumnWidth * 4)));
        lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_StandardSN"), txtClr, basicColumnWidth),
                               new TxtInfo(StringsManager.GetString("ATC_Task_StandardInfo"), txtClr, basicColumnWidth * 3)));
        for(int i = 0; i < result.Standards.Count; i++)
          lines.Add(new LineInfo(new TxtInfo(result.Standards[i].Sn, txtClr, basicColumnWidth),
                                 new TxtInfo(result.Standards[i].Range, txtClr, basicColumnWidth * 3)));
      }
      return lines;
    }

    /// <summary>
    /// 获取开关量仪表的触点数据行
    /// </summary>
    private static List<LineInfo> GetSwtichContactLinesInfo(TResult result, int scaleX)
    {
      Color txtClr = Color.FromArgb(0, 0, 0);
      List<LineInfo> lines = new List<LineInfo>();
      // Unlike GetContactResultDataLineInfo, this method finds each cell by scanning a repeat's
      // dictionary for the wanted process index and switch state, not through the list indexer.
      int resultPointsCount = result.ResultData.ContactResultPointLists.Count;
      int column1Width, column2Width, column3Width, column4Width, column5Width;
      string unitStr = result.DUTInstrument.OutputInfo.UnitText;
      // One list uses the same 250 + 205 + 205 layout as the contact builder above.
      if(resultPointsCount == 1)
      {
        column1Width = 250 * scaleX;
        column2Width = column5Width = 205 * scaleX;
        column3Width = column4Width = 0;
        lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Result_DetailData"), txtClr, column1Width + column2Width + column5Width)));
        lines.Add(new LineInfo(new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Setpoint"), unitStr), txtClr, column1Width),
                               new TxtInfo(TContactResultPointList.GetSetpointValue(result.ResultData.ContactResultPointLists[0].List).ToString(), txtClr, column2Width + column5Width)));
        lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Repeats"), txtClr, column1Width),
                               new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_SwitchTest_Open"), unitStr), txtClr, column2Width),
                               new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_SwitchTest_Close"), unitStr), txtClr, column5Width)));
        // Each dictionary in a list's List is one repeat, and rows are numbered from 1 within each
        // list.
        foreach(TContactResultPointList list in result.ResultData.ContactResultPointLists)
        {
          int repeatIndex = 0;
          foreach(Dictionary<int, TContactResultPoint> item in list.List)
          {
            // The Open point fills the cell under the Open header, and the Closed point fills the
            // Close cell, as in GetContactResultDataLineInfo.
            TContactResultPoint indicationClose1 = item.Values.ToList().Find(x => x.ProcessIndex == 0 && x.SWState == SwitchStatus.Closed);
            // List.Find returns the first match or null, so a missing state prints as an empty
            // cell.
            TContactResultPoint indicationOpen1 = item.Values.ToList().Find(x => x.ProcessIndex == 0 && x.SWState == SwitchStatus.Open);
            lines.Add(new LineInfo(new TxtInfo((repeatIndex + 1).ToString(), txtClr, column1Width),
                                 new TxtInfo(indicationOpen1 != null ? indicationOpen1.ActionValue.ToString() : string.Empty, txtClr, column2Width),
                                 new TxtInfo(indicationClose1 != null ? indicationClose1.ActionValue.ToString() : string.Empty, txtClr, column5Width)));
            repeatIndex++;
          }
        }
      }
      else
      {
        // Several lists use the 160 + 4 x 125 layout.
        column1Width = 160 * scaleX;
        column5Width = column4Width = column3Width = column2Width = 125 * scaleX;
        lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Result_DetailData"), txtClr, column1Width + column2Width + column3Width + column4Width + column5Width)));

        // A positive count reaching this branch means at least two lists, since exactly one list
        // takes the layout above; both setpoint cells then read lists 0 and 1.
        if(resultPointsCount > 0)
          lines.Add(new LineInfo(new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Setpoint"), unitStr), txtClr, column1Width),
                                 new TxtInfo(TContactResultPointList.GetSetpointValue(result.ResultData.ContactResultPointLists[0].List).ToString(), txtClr, column2Width + column3Width),
                                 new TxtInfo(TContactResultPointList.GetSetpointValue(result.ResultData.ContactResultPointLists[1].List).ToString(), txtClr, column4Width + column5Width)));
        else
          lines.Add(new LineInfo(new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_Setpoint"), unitStr), txtClr, column1Width),
                                 new TxtInfo(string.Empty, txtClr, column2Width + column3Width),
                                 new TxtInfo(string.Empty, txtClr, column4Width + column5Width)));
        lines.Add(new LineInfo(new TxtInfo(StringsManager.GetString("ATC_Task_Repeats"), txtClr, column1Width),
                               new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_SwitchTest_Open"), unitStr), txtClr, column2Width),
                               new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_SwitchTest_Close"), unitStr), txtClr, column3Width),
                               new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_SwitchTest_Open"), unitStr), txtClr, column4Width),
                               new TxtInfo(string.Format("{0}\n{1}", StringsManager.GetString("ATC_Task_SwitchTest_Close"), unitStr), txtClr, column5Width)));

        // Every list adds its own block of rows, each numbered from 1. Within a row, process index
        // 0 fills the first Open and Close pair and process index 1 fills the second.
        foreach(TContactResultPointList list in result.ResultData.ContactResultPointLists)
        {
          int repeatIndex = 0;
          foreach(Dictionary<int, TContactResultPoint> item in list.List)
          {
            // Each Find copies the dictionary's values and returns the first point matching both
            // the process index and the state.
            TContactResultPoint indicationClose1 = item.Values.ToList().Find(x => x.ProcessIndex == 0 && x.SWState == SwitchStatus.Closed);
            TContactResultPoint indicationOpen1 = item.Values.ToList().Find(x => x.ProcessIndex == 0 && x.SWState == SwitchStatus.Open);
            TContactResultPoint indicationClose2 = item.Values.ToList().Find(x => x.ProcessIndex == 1 && x.SWState == SwitchStatus.Closed);
            TContactResultPoint indicationOpen2 = item.Values.ToList().Find(x => x.ProcessIndex == 1 && x.SWState == SwitchStatus.Open);
            lines.Add(new LineInfo(new TxtInfo((repeatIndex + 1).ToString(), txtClr, column1Width),
                                 new TxtInfo(indicationOpen1 != null ? indicationOpen1.ActionValue.ToString() : string.Empty, txtClr, column2Width),
                                 new TxtInfo(indicationClose1 != null ? indicationClose1.ActionValue.ToString() : string.Empty, txtClr, column3Width),
                                 new TxtInfo(indicationOpen2 != null ? indicationOpen2.ActionValue.ToString() : string.Empty, txtClr, column4Width),
                                 new TxtInfo(indicationClose2 != null ? indicationClose2.ActionValue.ToString() : string.Empty, txtClr, column5Width)));
            repeatIndex++;
          }
        }
      }
      return lines;
    }

    /// <summary>
    /// One table row: an ordered set of cells drawn left to right, each as wide as its ColumnWidth.
    /// </summary>
    public class LineInfo
    {
      /// <summary>
      /// Set at construction to the number of cells passed in; DrawLines iterates exactly this
      /// many.
      /// </summary>
      public int ColumnCount { get; private set; }

      public TxtInfo[] LineStrings { get; private set; }

      /// <summary>
      /// With params, builders can pass any number of cells, and they pass between one and five.
      /// </summary>
      public LineInfo(params TxtInfo[] lines)
      {
        this.ColumnCount = lines.Length;
        this.LineStrings = lines;
      }

      /// <summary>
      /// Draws one row whose top is at y. Each non-empty cell's text goes in its own rectangle, a
      /// vertical separator goes at each cell edge that falls left of x5, and finally the bottom
      /// border runs from x1 to x5. The outer left and right borders come from InitializePages.
      /// </summary>
      public void DrawLines(Graphics g, int x1, int y, int x5, int rowHeight, System.Drawing.Pen linePen, System.Drawing.Font font)
      {
        StringFormat sf = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };

        int y2 = y + rowHeight;
        int xNext = x1;
        for(int i = 0; i < this.ColumnCount; i++)
        {
          // Empty or null text draws nothing, but the cell still takes up its width.
          if(!string.IsNullOrEmpty(this.LineStrings[i].Txt))
          {
            // The text rectangle is the cell's full width and the row's full height.
            Rectangle rectScale = new Rectangle(xNext, y, this.LineStrings[i].ColumnWidth, rowHeight);
            Size size = Native.MeasureString(g, this.LineStrings[i].Txt, rectScale, font);
            GraphicsHelper.DrawString(g, this.LineStrings[i].Txt, font, this.LineStrings[i].TxtClr, rectScale, Alignment.MiddleCenter, true);
          }
          xNext += this.LineStrings[i].ColumnWidth;
          // Separators are drawn only inside the frame. When the widths sum to x5 minus x1, the
          // last cell's edge equals x5 and the right border is left to InitializePages. For
          // example, widths of 165 from x1 55 give separators at 220, 385 and 550.
          if(xNext < x5)
          {
            g.DrawLine(linePen, xNext, y, xNext, y2);
          }
        }
        // This bottom border also serves as the top line of the next row.
        g.DrawLine(linePen, x1, y2, x5, y2);
      }
    }

    /// <summary>
    /// One cell: its text, its colour and its width in pixels, already scaled by scaleX.
    /// </summary>
    public class TxtInfo
    {
      public string Txt { get; private set; }

      public Color TxtClr { get; private set; }

      public int ColumnWidth { get; private set; }

      public TxtInfo(string txt, Color clr, int columnWidth)
      {
        // All three values are fixed once constructed; the builders create a new cell for each row
        // instead of changing one.
        this.Txt = txt;
        this.TxtClr = clr;
        this.ColumnWidth = columnWidth;
      }
    }
  }
}
