/*
 * Shows an SDCDrawGrid as a table of cells and keeps the cells in step with the grid's live
 * values. After construction, InitialForm must be called: it sets the title, subscribes UpdateGrid
 * to the grid's update event, prepares the toolbar and fills the table through InitialGridBox.
 * UpdateGrid refreshes either every cell (symbol ID -1) or only the cells bound to one symbol, and
 * it sets each cell's READ mask bit. The click handler checks that bit before opening an edit
 * dialog, then refreshes the symbol it edited. Dispose removes the event subscription.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SDCModule;
using SDCModule.SDCDrawClass;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Components;

namespace ALVENEX.SDCControls.Forms
{
    /// <summary>
    /// Base form that supplies the title bar, toolbar and activeVariableList used here.
    /// </summary>
    public class SDCDrawGridForm : SDCBaseUpdateForm
        {

        #region SDCDrawGridForm

        /// <summary>
        /// Table under the 60-pixel header area; its rows and columns mirror drawGrid.GridCellList.
        /// </summary>
        protected ucTable gridBox;

        /// <summary>
        /// Creates the table and wires its cell-click event to SDCDrawGridForm_TableCellClicked.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridBox = new ucTable();
            this.SuspendLayout();

            this.gridBox.ColumnHeadAlwaysVisible = true;
            this.gridBox.ColumnHeadHeight = 55;
            this.gridBox.Location = new System.Drawing.Point(0, 60);
            this.gridBox.Name = "gridBox";
            this.gridBox.Size = new System.Drawing.Size(540, 350);
            this.gridBox.OnTableCellClicked += new ucTable.OnTableCellClickedEventHandler(SDCDrawGridForm_TableCellClicked);


            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.gridBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SDCDrawGridForm";
            this.ResumeLayout(false);

        }
        /// <summary>
        /// SDC A Grid form 
        /// </summary>
        protected SDCDrawGridForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The help button stays hidden until InitialHelpButton finds help text on the grid.
        /// </summary>
        public SDCDrawGridForm(SDCDrawGrid mainDDItem) : this()
        {
            this.drawGrid = mainDDItem;
            this.sdcToolBar.ButtonHelp.Enabled = false;
            this.sdcToolBar.ButtonHelp.Visible = false;
        }

        protected SDCDrawGrid drawGrid;
        /// <summary>
        /// Default cell background taken from the first cell, used to clear the changed-value
        /// highlight.
        /// </summary>
        protected Color originalColor;

        /// <summary>
        /// Returns false when no grid was given or the grid data could not be loaded; layout is
        /// suspended while the form is built.
        /// </summary>
        public virtual bool InitialForm()
        {
            this.SuspendLayout();
            bool result = false;
            if (this.drawGrid != null)
            {
                this.ddItemTitleBar.Title = this.drawGrid.GetLabel();
                // From here on the grid can push updates to this form until Dispose detaches the
                // handler.
                this.drawGrid.SDCControlUpdateEvent += new SDCControlUpdateEventHandler(UpdateGrid);
                InitialToolBar();
                result = InitialGridBox();
            }
            this.ResumeLayout();
            return result;
        }


        /// <summary>
        /// Loads the grid data, adds 135-pixel columns when there is a header, and adds one
        /// 55-pixel row per GridCellList row.
        /// </summary>
        protected bool InitialGridBox()
        {
            bool result = false;
            int i = 0;
            if (this.drawGrid.InitialGridData() == RETURNCODE.BSSC_NOERROR)
            {
                if (this.drawGrid.IsHasHeader)
                {
                    this.gridBox.ColumnHeadAlwaysVisible = true;
                    foreach (string header in this.drawGrid.GridHeaderList)
                    {
                        this.gridBox.AddColumn(header, 135);
                    }
                }
                else
                {
                    this.gridBox.ColumnHeadAlwaysVisible = false;
                }
                foreach (List<GridCellInfo> list in this.drawGrid.GridCellList)
                {
                    string[] texts = new string[list.Count];
                    i = 0;
                    foreach (GridCellInfo info in list)
                    {
                        if (info.CellBaseData != null && info.CellBaseData is SDCDrawBase)
                        {
                            // Each bound item is registered with the base form's
                            // activeVariableList.
                            activeVariableList.Add((info.CellBaseData as SDCDrawBase).GetItem());
                        }
                        // Cells with the TEXT mask bit are masked, so a text "1234" is shown as
                        // "****".
                        if (!Convert.ToBoolean(info.Mask & (uint)RowMask.TEXT))
                        {
                            texts[i] = info.CellText;
                        }
                        else
                        {
                            texts[i] = new string('*', info.CellText.Length);
                        }
                        i++;
                    }
                    this.gridBox.AddRow(55, texts);
                }
                // Assumes the table has at least one row and one column.
                this.originalColor = this.gridBox.Rows[0][0].BackColor; 
                // A first full refresh replaces the build-time texts with live values and sets the
                // READ bits.
                UpdateGrid(UpdateType.ALL, -1);
                result = true;
            }
            return result;
        }
        /// <summary>
        /// A symbolID of -1 refreshes the title, the edit permission and every cell; any other
        /// value refreshes only the cells whose nonzero SymbolID equals it.
        /// </summary>
        protected bool UpdateGrid(UpdateType updateType, int symbolID)
        {
            bool result = false;
            int rowIndex = 0;
            int colIndex = 0;
            SDCDrawBase data = null;
            GridCellInfo cellData;
            List<GridCellInfo> gridCellList = null;
            if (symbolID == -1)
            {
                this.ddItemTitleBar.Title = this.drawGrid.GetLabel();
                ulong permission;
                if (this.drawGrid.GetGridHandling(out permission) == RETURNCODE.BSSC_NOERROR)
                {
                    // The table accepts input only when the grid's handling flags include EDIT,
                    // and it stays disabled when the flags cannot be read.
                    if (Convert.ToBoolean(permission & (ulong)HandlingType.EDIT))
                    {
                        this.gridBox.Enabled = true;
                    }
                    else
                    {
                        this.gridBox.Enabled = false;
                    }
                }
                else
                {//[Setting Error #2] set grid permission to READ ONLY.
                    this.gridBox.Enabled = false;
                }
            }
            for (rowIndex = 0; rowIndex < this.drawGrid.GridCellList.Count; rowIndex++)
            {
                gridCellList = this.drawGrid.GridCellList[rowIndex];
                for (colIndex = 0; colIndex < gridCellList.Count; colIndex++)
                {
                    cellData = gridCellList[colIndex];
                    if (cellData.CellBaseData is SDCDrawBase)
                    {
                        data = cellData.CellBaseData as SDCDrawBase;
                        // e.g. symbolID 12 refreshes only cells bound to symbol 12; cells with
                        // SymbolID 0 are reached only by a full refresh.
                        if ((data.SymbolID != 0 && symbolID == (long)data.SymbolID) ||
                            symbolID == -1)
                        {
                            if (data.DisplayType == menuItemDrawingStyles.ENUM_READ ||
                                data.DisplayType == menuItemDrawingStyles.LIGHT_BOOLEAN_READ ||
                                data.DisplayType == menuItemDrawingStyles.READ ||
                                data.DisplayType == menuItemDrawingStyles.TOGGLE_BOOLEAN_READ ||
                                data.DisplayType == menuItemDrawingStyles.USER_RUN_BOOLEAN)
                            {
                                // A cell becomes non-editable when its item is read-only in real
                                // time or the whole table is disabled; otherwise the READ bit is
                                // cleared.
                                if (data.IsReadOnlyRealTime() || !this.gridBox.Enabled)
                                {
                                    cellData.Mask = cellData.Mask | (uint)RowMask.READ;
                                }
                                else
                                {
                                    cellData.Mask = cellData.Mask & ~(uint)RowMask.READ;
                                }
                                //check if the value has changed!
                                if (data.IsDataBaseDisplayValueChanged())
                                {
                                    // Cells whose database value differs from the displayed value
                                    // are painted yellow.
                                    gridBox.SetTableCellColor(rowIndex, colIndex, Color.FromArgb(255,255,0));
                                }
                                else
                                {
                                    gridBox.SetTableCellColor(rowIndex, colIndex, this.originalColor);
                                }
                                // Get Variable Value
                                cellData.CellText = (data as SDCDrawVariable).ReadValue();
                            }
                            else
                            {
                                // Cells of other display types show their label and are always
                                // marked READ, so clicks never edit them.
                                cellData.CellText = data.GetLabel();
                                cellData.Mask = cellData.Mask | (uint)RowMask.READ;
                            }
                            this.gridBox.SetCellText(rowIndex, colIndex, cellData.CellText );
                            // The updated cell is written back into the row list so later clicks
                            // see the new Mask.
                            gridCellList[colIndex] = cellData;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Clicks outside the grid's RowSize and ColumnSize, or on cells marked READ or without a
        /// bound item, do nothing.
        /// </summary>
        protected void SDCDrawGridForm_TableCellClicked(ucTable table, TableCell cell)
        {
            SDCDrawBase data = null;
            if (this.drawGrid != null &&
                cell.RowNumber < this.drawGrid.RowSize &&
                cell.ColumnNumber < this.drawGrid.ColumnSize)
            {
                GridCellInfo cellData = this.drawGrid.GridCellList[cell.RowNumber][cell.ColumnNumber];
                if (!Convert.ToBoolean(cellData.Mask & (uint)RowMask.READ) &&
                    cellData.CellBaseData != null &&
                    cellData.CellBaseData is SDCDrawBase)
                {

                    data = cellData.CellBaseData as SDCDrawBase;
                    RunEditForm(data);
                    // Only the edited symbol is refreshed, whatever the dialog returned.
                    UpdateGrid(UpdateType.SYMBOL, (int)data.SymbolID);
                }
            }

        }
        /// <summary>
        /// Items linked to a write-as-one group (nonzero relation ID) are edited through that
        /// group's form, and others through the single-variable edit form.
        /// </summary>
        protected DialogResult RunEditForm(SDCDrawBase cellBaseData)
        {
            DialogResult result = DialogResult.Cancel ;
            uint waoid = cellBaseData.GetWAORelationID();
            if (waoid != 0)
            {
                result = RunWriteAsOneForm(waoid);
            }
            else
            {
                result = SDCVariableBaseForm.RunVariableEditForm(cellBaseData.GetItem(), false, true);
            }
            return result;
        }

        protected DialogResult RunWriteAsOneForm(uint waoID)
        {
            DialogResult result = DialogResult.Cancel;
            using (SDCWriteAsOneForm waoForm = new SDCWriteAsOneForm(waoID))
            {
                // Returns Cancel without showing the form when InitialForm fails.
                if (waoForm.InitialForm())
                {
                    result = waoForm.ShowDialog();
                }
            }
            return result;
        }

        #region Tool Bar
        /// <summary>
        /// The back button is enabled only in the LeftCustomRightCustom toolbar layout.
        /// </summary>
        protected virtual void InitialToolBar()
        {
            InitialHelpButton();
            if (this.sdcToolBar.TitleButtons == TitleButtons.LeftCustomRightCustom)
            {
                InitialBackButton();
            }
        }
        protected virtual void InitialHelpButton()
        {
            // The help button is shown and wired only when the grid has help text.
            if (!string.IsNullOrEmpty(this.drawGrid.GetHelp()))
            {
                this.sdcToolBar.ButtonHelp.Enabled = true;
                this.sdcToolBar.ButtonHelp.Visible = true;
                this.sdcToolBar.ButtonHelp.Tapped += new EventHandler(ButtonHelp_Tapped);
            }
        }
        protected virtual void ButtonHelp_Tapped(object sender, EventArgs e)
        {
            if (this.drawGrid != null)
            {
                using (SDCHelpForm helpForm = new SDCHelpForm(this.drawGrid.GetHelp(), this.drawGrid.GetLabel()))
                {
                    helpForm.ShowDialog();
                }
            }
        }
        protected virtual void InitialBackButton()
        {
            this.sdcToolBar.TopButton.Enabled = true;
            this.sdcToolBar.TopButton.Visible = true;
        }


        #endregion
        #endregion
        #region Inherited
        /// <summary>
        /// Detaches UpdateGrid from the grid's event and drops the grid reference whether or not
        /// disposing is true, so the grid stops calling into a disposed form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
            if (this.drawGrid != null)
            {
                this.drawGrid.SDCControlUpdateEvent -= new SDCControlUpdateEventHandler(UpdateGrid);
                this.drawGrid = null;
            }
            
            base.Dispose(disposing);
        }
        #endregion
    }
}
