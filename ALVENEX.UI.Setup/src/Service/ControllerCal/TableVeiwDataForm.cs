/*
 * Shows four parallel temperature arrays as a read-only table on a borderless form, converting
 * each value from Celsius into the controller's configured temperature unit. The constructor
 * builds the designer controls, places the table, reads the unit and then fills the table through
 * InitializeTable. The unit must be read before the table is filled, because both the header texts
 * and every value conversion use it. One row is added for each index present in all four arrays.
 */
using System;
using System.Windows.Forms;
using ALVENEX.Core.Module;
using ALVENEX.Module.Controller;
using ALVENEX.Resources;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace ALVENEX.UI.Setup.Service.ControllerCal
{
    public class TableVeiwDataForm : ALVENEX.Windows.Forms.ucForm
    {
        #region 变量定义

        ALVENEX.Windows.Forms.ucTable table = new ALVENEX.Windows.Forms.ucTable();
        ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        /// <summary>
        /// Stays Celsius only until the constructor overwrites it with the controller's unit.
        /// </summary>
        TemperatureUnit sysUnit = TemperatureUnit.C;

        public string Title {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }
        #endregion


        public TableVeiwDataForm(float[] _spoints, float[] _extpoints, float[] _movepoints, float[] _dtpoints)
        {
            InitializeComponent();
            this.SuspendLayout();
            table.Location = new System.Drawing.Point(10, 60);
            table.Parent = this;
            table.Size = new System.Drawing.Size(520, 410);
            table.ColumnHeadAlwaysVisible = false;
            // No built-in column header is shown; the first row added in InitializeTable acts as
            // the header instead.
            table.ColumnHeadHeight = 0;
            // Must come before InitializeTable; otherwise headers and values would use the Celsius
            // default.
            sysUnit = Controller.Entity.TemperatureUnit;
            InitializeTable(_spoints, _extpoints, _movepoints, _dtpoints);
            this.ResumeLayout(false);
        }

        private void InitializeTable(float[] _spoints, float[] _extpoints, float[] _movepoints, float[] _dtpoints)
        {


            table.Clear();
            table.AddColumn("setpoints", 120);
            table.AddColumn("extpoints", 120);
            table.AddColumn("movepoints", 120);
            table.AddColumn("dtpoints", 120);

            int rowHeight = 45;
            // The header row is 15 pixels taller (60 against 45) so the two-line label, with the
            // name over the unit, fits. The move-point label uses its localized text as the format
            // string, with 17.5 as argument {0} and the unit name as {1}.
            table.AddRow(rowHeight + 15, string.Format("{0} \r\n{1}", StringsManager.GetString("ATC_SetPoint"), sysUnit.Name),
                                    string.Format("{0} \r\n{1}", StringsManager.GetString("ATC_Calibration_TempField_ExTemp"), sysUnit.Name),
                                    string.Format(StringsManager.GetString("ATC_Calibration_TempField_MoveLowTemp") + "\r\n{1}", 17.5f, sysUnit.Name),
                                    string.Format("{0} \r\n{1}", StringsManager.GetString("ATC_Calibration_TempField_DiffTemp"), sysUnit.Name));

            // Uses the shortest array's length so indexing never runs past any of them; for
            // lengths 5, 5, 4 and 5, four data rows are added and the extra entries are ignored.
            int n = Math.Min(Math.Min(_spoints.Length, _extpoints.Length), Math.Min(_movepoints.Length, _dtpoints.Length));
            for (int i = 0; i < n; i++) {
                // The first three columns use the absolute conversion, while the difference column
                // goes through ConvertDiffFromCelsius with the same unit.
                table.AddRow(rowHeight, TextConverter.Format(sysUnit.ConvertFromCelsius(_spoints[i]), 3),
                                        TextConverter.Format(sysUnit.ConvertFromCelsius(_extpoints[i]), 3),
                                        TextConverter.Format(sysUnit.ConvertFromCelsius(_movepoints[i]), 3),
                                        TextConverter.Format(TemperatureUnit.ConvertDiffFromCelsius(_dtpoints[i], sysUnit), 3));
            }
        }

        #region InitializeComponent
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        System.ComponentModel.IContainer components = null;


        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ((ALVENEX.UI.Components.TitleButtons)(0));
            // 
            // TableVeiwDataForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TableVeiwDataForm";
            this.Text = "TableVeiwDataForm";
            this.ResumeLayout(false);

        }



        #endregion

    }
}
