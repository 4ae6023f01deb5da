/*
 * Shows one calibration record as five lines: name, data type, date to the minute, operator and
 * note. The record comes either from a header or from a full data info, and its name also becomes
 * the title. Only the header constructor keeps a reference to the record. OK therefore changes the
 * calibration in use only when the form was opened from a header; opened from a data info, OK
 * changes nothing here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.Application.Core;
using ALVENEX.Core.ControllerCalibration;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// One set of controller calibration data: name, type, date, operator and note. OK on a record
    /// from the list makes it the data in use.
    /// </summary>
    public class CalibrationDataViewForm : ucForm
    {
        private readonly CalibrationHeader _header;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucLabel lblInfo;

        public CalibrationDataViewForm(CalibrationRole role, CalibrationHeader header)
        {
            InitializeComponent();
            // _header is set only in this constructor; it stays null with the other one, and that
            // null is what toolBar_OkTapped checks.
            _header = header;
            ShowInfo(header.Name, header.DataType, header.CalibrateDate, header.Operator, header.Note);
        }

        public CalibrationDataViewForm(CalibrationRole role, CalibrationDataInfo info)
        {
            InitializeComponent();
            ShowInfo(info.Name, info.DataType, info.CalibrateDate, info.Operator, info.Note);
        }

        private void ShowInfo(string name, DataType type, DateTime date, string operatorName, string note)
        {
            titleBar.Title = name;
            // Each field takes its own line, so an empty operator or note leaves a blank line.
            lblInfo.Text = string.Format("{0}\r\n{1}\r\n{2:yyyy-MM-dd HH:mm}\r\n{3}\r\n{4}", name, type, date, operatorName, note);
        }

        private void toolBar_OkTapped(object sender, EventArgs e)
        {
            if (_header != null)
            {
                // Only the row id is stored; the record itself is not loaded here.
                ControllerCalibrationSetting.UsedCalibrationRowid = _header.Rowid;
            }
        }

        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.lblInfo = new ucLabel();
            this.SuspendLayout();
            this.titleBar.Location = new Point(0, 0);
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.TitleButtons = TitleButtons.BackOk;
            this.toolBar.BottomButton.Tapped += new EventHandler(this.toolBar_OkTapped);
            this.lblInfo.Alignment = Alignment.TopLeft;
            this.lblInfo.Location = new Point(5, 60);
            this.lblInfo.Size = new Size(530, 400);
            this.lblInfo.Font = new Font("Lucida Sans Unicode", 14F, FontStyle.Regular);
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "CalibrationDataViewForm";
            this.ResumeLayout(false);
        }
    }
}
