/*
 * Shows the saved PV-correction file as text, with each comma widened to four spaces, or dashes
 * when the file is absent. The bottom toolbar button copies the file, under its own name, to the
 * root of "\Hard Disk", overwriting an earlier copy. After a copy the button disables itself, so
 * the form makes at most one copy each time it is opened.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// The as-left points of the last PV correction (setpoint, internal and external reference);
    /// the bottom button copies them to the USB disk.
    /// </summary>
    public class AsLeftDataViewExportForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucLabel lblData;

        public AsLeftDataViewExportForm()
        {
            InitializeComponent();
            // For example, a line "1,2,3" is shown as "1    2    3".
            lblData.Text = File.Exists(ControllerPVCorrectDataSave.FileName)
                ? File.ReadAllText(ControllerPVCorrectDataSave.FileName).Replace(",", "    ")
                : "--------";
        }

        private void btnExport_Tapped(object sender, EventArgs e)
        {
            // With no file the tap does nothing and the button stays enabled.
            if (!File.Exists(ControllerPVCorrectDataSave.FileName))
            {
                return;
            }
            // CreateDirectory does nothing when the folder already exists. IO errors from it or
            // from the copy are not caught here, and in that case the button is not disabled.
            Directory.CreateDirectory(@"\Hard Disk");
            File.Copy(ControllerPVCorrectDataSave.FileName, @"\Hard Disk\" + Path.GetFileName(ControllerPVCorrectDataSave.FileName), true);
            this.toolBar.BottomButton.Enabled = false;
        }

        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.lblData = new ucLabel();
            this.SuspendLayout();
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.LocalizableTitleKeyword = "ATC_Apps_ExportData";
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.TitleButtons = TitleButtons.LeftBackRightCustom;
            this.toolBar.BottomButton.Image = ALVENEX.Resources.ImagesManager.File_Save;
            this.toolBar.BottomButton.Tapped += new EventHandler(this.btnExport_Tapped);
            this.lblData.Alignment = Alignment.TopLeft;
            this.lblData.Location = new Point(5, 60);
            this.lblData.Size = new Size(530, 400);
            this.lblData.Font = new Font("Lucida Sans Unicode", 14F, FontStyle.Regular);
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.lblData);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "AsLeftDataViewExportForm";
            this.ResumeLayout(false);
        }
    }
}
