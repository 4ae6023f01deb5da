/*
 * Provides the common base for test views that show points as table rows. The derived class builds
 * the table through CreatTable on the first show, hooks its events through InitializeEvents, and
 * refreshes it through SynchronizeData on every show. Each row's Flag keeps the reading index in
 * its low eight bits and state bits above them, and hiding the view marks the current row as
 * needing an update. Helpers store a new reading in a running result point, recompute its error,
 * and find the row bound to a running point and reading.
 */
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Resources;
using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.UI.Documenting.Test.Methods;
using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;

namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    internal abstract class ucTableTestingView : ucTestingView
    {
        /// <summary>
        /// State bits 8 and 9 sit just above the 0xff reading index mask, so they can be set and
        /// cleared without disturbing the index.
        /// </summary>
        protected const int FLAG_SYNCHRONIZED = 256;
        protected const int FLAG_UPDATEREQUIRED = 512;
        protected const int ROW_HEIGHT = 40;

        /// <summary>
        /// Backing field for CurrentRow, whose accessors derived classes can override.
        /// </summary>
        private TableRow _CurrentRow = null;

        public override System.Drawing.Image Image
        {
            get
            {
                return ImagesManager.TableView;
            }
        }

        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                if (this.Visible != value)
                {
                    base.Visible = value;
                    if (value)
                    {
                        // The table is built only once, and unregistering before registering keeps
                        // each handler attached only once.
                        if (this.Table == null)
                        {
                            this.CreatTable(this.TestForm, new System.Drawing.Point(0, 1), new System.Drawing.Size(538, 390));                            
                            this.InitializeEvents(false);
                            this.InitializeEvents(true);
                        }
                        // The data is refreshed on every show, not only the first.
                        this.SynchronizeData();
                    }
                    else
                    {
                        // On hide, the current row loses FLAG_SYNCHRONIZED and gains
                        // FLAG_UPDATEREQUIRED while keeping its index. For example, Flag 0x102
                        // (reading 2, synchronized) becomes 0x202.
                        if (this.CurrentRow != null)
                        {
                            this.CurrentRow.Flag &= ~FLAG_SYNCHRONIZED;
                            this.CurrentRow.Flag |= FLAG_UPDATEREQUIRED;
                            this.CurrentRow = null;
                        }
                    }
                    // Visibility is forwarded only after the table exists, so a first show both
                    // builds and shows it.
                    if (this.Table != null) this.Table.Visible = this.Visible;
                    if (this.TableHead != null) this.TableHead.Visible = this.Visible;

                }
            }
        }

        protected ucTable Table { get; set; }

        protected ucTable TableHead { get; set; }

        protected virtual TableRow CurrentRow
        {
            get
            {
                return _CurrentRow;
            }
            set
            {
                _CurrentRow = value;
            }
        }

        public ucTableTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel)
            : base(testForm, refChannel, uutChannel)
        {
        }

        protected abstract void CreatTable(System.Windows.Forms.Control parent,
            System.Drawing.Point location, System.Drawing.Size sz);

        protected abstract void InitializeEvents(bool isRegister);

        protected abstract void SynchronizeData();

        /// <summary>
        /// Reads the low eight bits of Flag, giving 0 to 255. For example, Flag 0x203 yields
        /// reading index 3.
        /// </summary>
        protected int GetReadingIndex(TableRow row)
        {
            return row.Flag & 0xff;
        }

        /// <summary>
        /// InitializeEvents(false) is called even if the table was never built, so derived
        /// implementations must handle a null Table.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.InitializeEvents(false);
                if (this.Table != null)
                {
                    this.Table.RemoveAllRows();
                    this.Table.Visible = false;
                }
                if (this.TableHead != null)
                {
                    this.TableHead.RemoveAllRows();
                    this.TableHead.Visible = false;
                }
                if (this.activedFont != null)
                {
                    activedFont.Dispose();
                    activedFont = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The font is owned by this view and disposed in Dispose, and the colors are read from the
        /// current theme when the view is constructed.
        /// </summary>
        protected System.Drawing.Font activedFont = new System.Drawing.Font("Arial", 16, System.Drawing.FontStyle.Bold);
        protected System.Drawing.Color StabledColor = ThemesManager.Theme.StabledTextClr;
        protected System.Drawing.Color AlarmColor = ThemesManager.Theme.AlarmTextClr;

        /// <summary>
        /// Does nothing for a null result point, one without a process result, or a reading index
        /// not below the point's ReadingCount. Otherwise it records the new value for that reading
        /// together with the input process value already stored there. It then recomputes
        /// ErrorResult from the set value and the updated input and output values.
        /// </summary>
        protected void SetRunningResultValue(TRunningProcessResultPoint runningReusltPoint, int readingIndex, TValue newValue, TErrorInfo errorInfo)
        {
            if (runningReusltPoint != null)
            {
                if (runningReusltPoint.ProcessResultPoint != null
                    && readingIndex < runningReusltPoint.RunningPoint.ReadingCount)
                {
                    runningReusltPoint.ProcessResultPoint.RecordProcessValuesForMultiReadings(readingIndex,
                        runningReusltPoint.ProcessResultPoint.InputProcessValues[readingIndex], new TValue[] { newValue });

                    runningReusltPoint.ErrorResult = errorInfo.CalculateError(runningReusltPoint.RunningPoint.SetValue,
                        runningReusltPoint.ProcessResultPoint.InputValue, runningReusltPoint.ProcessResultPoint.OutputValue);
                }
            }
        }

        /// <summary>
        /// Matches rows by reference to their bound running point. A point with one reading matches
        /// its first bound row, while with several readings the row's low eight Flag bits must also
        /// equal ReadingIndex. For example, ReadingIndex 1 matches Flag 0x101 but not 0x100.
        /// Returns null when nothing matches or either argument is null.
        /// </summary>
        protected TableRow GetCorrespondingRow(ucTable table, TRunningPoint runningPoint)
        {
            if (table != null && runningPoint != null)
            {
                foreach (var row in table.Rows)
                {
                    if (row.BindingObject == runningPoint)
                    {
                        if (runningPoint.ReadingCount == 1) return row;
                        if ((row.Flag & 0xff) == runningPoint.ReadingIndex) return row;
                    }
                }
            }
            return null;
        }
    }
}
