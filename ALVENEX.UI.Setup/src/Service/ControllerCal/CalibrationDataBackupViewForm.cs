/*
 * Describes one backup file by its name and last write time and, on OK, asks
 * TempCalibrationDataMgr to put it in place of the current data. When ReplaceCopy reports failure
 * the dialog result is forced to Cancel, so the caller cannot tell a failed restore from a cancel.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ALVENEX.Core.ControllerCalibration;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// A backup of the calibration data file: its name and date; OK restores it in place of the
    /// current calibration data.
    /// </summary>
    public class CalibrationDataBackupViewForm : ucForm
    {
        private readonly string _file;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucLabel lblInfo;

        public CalibrationDataBackupViewForm(string file)
        {
            _file = file;
            InitializeComponent();
            // The file name goes on the first line and its last write time, to the minute, on the
            // second.
            lblInfo.Text = string.Format("{0}\r\n{1:yyyy-MM-dd HH:mm}", Path.GetFileName(file), File.GetLastWriteTime(file));
        }

        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }

        private void toolBar_OkTapped(object sender, EventArgs e)
        {
            // Cancel is set only on failure; on success the result the toolbar gives for OK is
            // left unchanged.
            if (!TempCalibrationDataMgr.ReplaceCopy(_file))
            {
                this.DialogResult = DialogResult.Cancel;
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
            this.toolBar.TitleButtons = TitleButtons.CancelOk;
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
            this.Name = "CalibrationDataBackupViewForm";
            this.ResumeLayout(false);
        }
    }
}
