/*
 * Shows one controller calibration record as a read-only table. The constructor first builds the
 * designer controls, then fills the table, then hides the bottom button, so the user can only
 * leave through the toolbar's Cancel. The table is built once, with every temperature converted
 * from Celsius into the unit that is current when the form opens.
 */
#region usings
using System.Text;

using ALVENEX.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Module;
using ALVENEX.Resources;
using ALVENEX.Communication;
using ALVENEX.Core;
using SelreFen.Conversion;
using SelreFen.Application.Core;
using ALVENEX.Diagnosis;
using ALVENEX.Module.Controller;
using ALVENEX.Core.ControllerCalibration;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

#endregion

namespace ALVENEX.UI.Setup.Service.ControllerCal
{
    public class FactoryCalibrationDataViewForm : ucForm
    {
        #region Variables
        /// <summary>
        /// The calibration table. InitializeCalTable places it on tpSelfCal and gives it three 150
        /// px columns, 450 px in all.
        /// </summary>
        ucTable selfTable = new ucTable();
        ucTable tempfieldTable = new ucTable();
        Font valueFont = new Font("Lucida Sans Unicode", 14, FontStyle.Regular);
        ucLabel lblTairTemp = null;
        ControllerCalibrationData currentSelfCalData = null;
        ControllerCalibrationData currentTempFieldCalData = null;

        CalibrationHeader userHeader = null;
        CalibrationRole _role = CalibrationRole.Info;
        #endregion
        ucToolBar toolBar;
        ucTabControl tpBase;
        ucTabPage tpSelfCal;
        ucTabPage tpTempField;

        public FactoryCalibrationDataViewForm( ControllerCalibrationData info )
        {
            // Must run before InitializeCalTable, because that method parents the table to
            // tpSelfCal, which is created here.
            InitializeComponent();

            this.SuspendLayout();

            InitializeCalTable( info );

            // Read-only view: the bottom button is hidden and set to no result.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Visible = false;

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Stored values are in Celsius and are converted to the current temperature unit for
        /// display, three decimals each. The column head is hidden, so the first row serves as the
        /// header and carries the unit name.
        /// </summary>
        private void InitializeCalTable( ControllerCalibrationData scData )
        {
            // The unit is read once. Both the header text and every converted value use it, and
            // the table does not follow a later change of unit.
            TemperatureUnit unit = Controller.Entity.TemperatureUnit;
            string unitName = unit.Name;

            this.selfTable.Visible = true;
            this.selfTable.Parent = this.tpSelfCal;
            this.selfTable.Name = "Name";
            this.selfTable.ColumnHeadHeight = 0;
            this.selfTable.ColumnHeadAlwaysVisible = false;
            this.selfTable.Font = this.valueFont;
            // The x of 45 centres the 450 px table on the 540 px page: (540 - 450) / 2 = 45.
            this.selfTable.Location = new Point(45, 5);
            this.selfTable.Size = new Size(450, 400);
            this.selfTable.AddColumn("ext", 150);
            this.selfTable.AddColumn("int", 150);
            this.selfTable.AddColumn("intcal", 150);
            // Each header cell puts the label and the unit name on two lines of a 50 px row. The
            // column order matches the data rows below: CalPoints, then Displays, then Actuals.
            this.selfTable.AddRow(
                50,
                string.Format("{0}\r\n{1}", StringsManager.GetString("ATC_Calibration_Corrected"), unitName),
                string.Format("{0}\r\n{1}", StringsManager.GetString("ATC_Calibration_DisplayValue"), unitName),
                string.Format("{0}\r\n{1}", StringsManager.GetString("ATC_Calibration_RawValue"), unitName)
            );

            if (scData != null)
            {
                // One row per calibration point. CalPoints, Displays and Actuals must each hold at
                // least CalPointCount entries. With null data only the header row appears.
                for (int i = 0; i < scData.CalPointCount; i++)
                {
                    this.selfTable.AddRow(
                        50,
                        TextConverter.Format(unit.ConvertFromCelsius(scData.CalPoints[i]), 3),
                        TextConverter.Format(unit.ConvertFromCelsius(scData.Displays[i]), 3),
                        TextConverter.Format(unit.ConvertFromCelsius(scData.Actuals[i]), 3)
                    );
                }
            }
        }

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.tpBase = new ALVENEX.Windows.Forms.ucTabControl();
            this.tpSelfCal = new ALVENEX.Windows.Forms.ucTabPage();
            this.tpTempField = new ALVENEX.Windows.Forms.ucTabPage();
            this.toolBar.SuspendLayout();
            this.tpBase.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.Cancel;
            // 
            // tpBase
            // 
            this.tpBase.AutoScroll = true;
            this.tpBase.Controls.Add(this.tpSelfCal);
            this.tpBase.HeadAlignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.tpBase.Location = new System.Drawing.Point(0, 0);
            this.tpBase.Name = "tpBase";
            this.tpBase.SelectedIndex = 0;
            this.tpBase.Size = new System.Drawing.Size(540, 480);
            // 
            // tpSelfCal
            // 
            this.tpSelfCal.AutoScroll = true;
            this.tpSelfCal.LocalizableTitleKeyword = "ATC_Calibration_TemperatureCalibration";
            this.tpSelfCal.Location = new System.Drawing.Point(0, 55);
            this.tpSelfCal.Name = "tpSelfCal";
            this.tpSelfCal.Size = new System.Drawing.Size(540, 425);
            this.tpSelfCal.TitleText = "Temperature calibration";
            // 
            // tpTempField
            // 
            this.tpTempField.AutoScroll = true;
            this.tpTempField.LocalizableTitleKeyword = "ATC_Calibration_TempField";
            this.tpTempField.Location = new System.Drawing.Point(0, 55);
            this.tpTempField.Name = "tpTempField";
            this.tpTempField.Size = new System.Drawing.Size(540, 425);
            this.tpTempField.TitleText = "Axial homogeneity calibration";
            // 
            // CalibrationDataViewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.tpBase);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CalibrationDataViewForm";
            this.Text = "CalibrationDataViewForm";
            this.toolBar.ResumeLayout(false);
            this.tpBase.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private System.ComponentModel.IContainer components = null;
    }
}
