/*
 * Loads the default setpoints for a temperature calibration, lists them on the label and lets an
 * edit dialog replace them before the form closes. The constructor picks the points by data type,
 * then ShowPoints fills the label. The Edit tap opens SetpointListEditForm bounded by the
 * controller's inner LRV and URV, with CheckPoints as its validator. On OK it swaps in the edited
 * list and redraws it. Setpoints hands out a copy of the current list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using ALVENEX.Core.ControllerCalibration;
using ALVENEX.Module.Controller;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// Shows the setpoints a temperature calibration will run through (the controller's defaults
    /// for the data type) and lets them be edited before OK starts the calibration.
    /// </summary>
    public class TempCalSetpointsCheckForm : ucForm
    {
        private float[] _setpoints;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucLabel lblPoints;
        private ucButton btnEdit;

        public TempCalSetpointsCheckForm(CalibrationRole role, DataType type)
        {
            InitializeComponent();
            // SelfCalibration takes the PV setpoints, and every other data type takes the
            // temperature field setpoints.
            _setpoints = type == DataType.SelfCalibration
                ? Controller.Entity.CtrlFeature.PVSetpoints()
                : Controller.Entity.CtrlFeature.TempFieldSetpoints();
            ShowPoints();
        }

        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }

        public float[] Setpoints
        {
            // A clone is returned so a caller changing the array cannot alter the list this form
            // shows.
            get { return (float[])_setpoints.Clone(); }
        }

        private void ShowPoints()
        {
            string unit = Controller.Entity.TemperatureUnit.Name;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < _setpoints.Length; i++)
            {
                // Numbering starts at 1, and each value is formatted with one digit after the
                // point and followed by the temperature unit's name.
                sb.AppendFormat("{0}:  {1} {2}\r\n", i + 1, TextConverter.Format(_setpoints[i], 1, false), unit);
            }
            lblPoints.Text = sb.ToString();
        }

        private bool CheckPoints(float[] points, float lrv, float urv)
        {
            foreach (float p in points)
            {
                // NaN and any point outside lrv..urv fail, bounds included. With lrv 0 and urv
                // 150, 150 passes and 150.1 fails.
                if (float.IsNaN(p) || p < lrv || p > urv)
                {
                    return false;
                }
            }
            // An empty list is also rejected, even though no point failed the loop.
            return points.Length > 0;
        }

        private void btnEdit_Tapped(object sender, EventArgs e)
        {
            using (SetpointListEditForm frm = new SetpointListEditForm(Controller.Entity.InnerLRV, Controller.Entity.InnerURV, 1,
                new List<float>(_setpoints), 3, 7, new CheckSetpointDataHandler(CheckPoints)))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // The list is replaced only on OK, so Cancel keeps the previous points.
                    _setpoints = frm.Points;
                    ShowPoints();
                }
            }
        }

        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.lblPoints = new ucLabel();
            this.btnEdit = new ucButton();
            this.SuspendLayout();
            this.titleBar.Location = new Point(0, 0);
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.TitleButtons = TitleButtons.CancelOk;
            this.lblPoints.Alignment = Alignment.TopLeft;
            this.lblPoints.Location = new Point(5, 60);
            this.lblPoints.Size = new Size(400, 400);
            this.lblPoints.Font = new Font("Lucida Sans Unicode", 14F, FontStyle.Regular);
            this.btnEdit.Location = new Point(410, 60);
            this.btnEdit.Size = new Size(120, 50);
            this.btnEdit.LocalizableTextKeyword = "ATC_Edit";
            this.btnEdit.Text = "Edit";
            this.btnEdit.Tapped += new EventHandler(this.btnEdit_Tapped);
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.lblPoints);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "TempCalSetpointsCheckForm";
            this.ResumeLayout(false);
        }
    }
}
