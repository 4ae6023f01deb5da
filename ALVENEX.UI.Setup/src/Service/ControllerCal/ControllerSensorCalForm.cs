/*
 * Reads the inner Pt sensor's serial number and coefficients from the controller while the form is
 * built, and shows them as read-only text with only a Back button. Each query falls back on its
 * own. A failed serial read shows dashes in place of the serial. A failed or null coefficient read
 * leaves just the serial line and a dashes line.
 */
using System.Drawing;
using System.Windows.Forms;
using SelreFen.Conversion;
using ALVENEX.Module.Controller;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// The controller's inner Pt sensor: serial number, R0, A, B, C and calibration date as the
    /// controller holds them.
    /// </summary>
    public class ControllerSensorCalForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucLabel lblInfo;

        public ControllerSensorCalForm()
        {
            InitializeComponent();
            InnerPtSensorInfo info;
            string sn;
            if (!Controller.Commands.GetPtSensorSN(out sn))
            {
                sn = "--------";
            }
            if (Controller.Commands.GetPtSensorInfo(out info) && info != null)
            {
                // R0 is formatted through TextConverter with four decimals, while A, B and C use
                // their default text. The date parts are zero-padded, so month 3 and day 7 show as
                // 03 and 07.
                lblInfo.Text = string.Format("SN: {0}\r\nR0: {1}\r\nA: {2}\r\nB: {3}\r\nC: {4}\r\n{5:D4}-{6:D2}-{7:D2}",
                    sn, TextConverter.Format(info.R0, 4), info.A, info.B, info.C, info.Year, info.Month, info.Day);
            }
            else
            {
                lblInfo.Text = string.Format("SN: {0}\r\n--------", sn);
            }
        }

        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }

        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.lblInfo = new ucLabel();
            this.SuspendLayout();
            this.titleBar.Location = new Point(0, 0);
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.TitleButtons = TitleButtons.Back;
            this.lblInfo.Alignment = Alignment.TopLeft;
            this.lblInfo.Location = new Point(5, 60);
            this.lblInfo.Size = new Size(530, 400);
            this.lblInfo.Font = new Font("Lucida Sans Unicode", 14F, FontStyle.Regular);
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ControllerSensorCalForm";
            this.ResumeLayout(false);
        }
    }
}
