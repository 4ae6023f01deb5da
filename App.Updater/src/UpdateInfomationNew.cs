/*
 * Builds a borderless form whose three-row table lists the App, Controller and Electricity
 * versions. One constructor takes the service's offer and shows the installed version next to the
 * offered one, with N/A where no update is offered. The other constructor takes an update outcome
 * and shows the resulting version plus a per-row result mark from GetResult. Both build the same
 * layout after InitializeComponent has created the title and tool bars. Both also add a hidden
 * label whose text the Message property gets and sets.
 */
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

using ALVENEX.Core.Module;
using App.Updater.Ware;
using System;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.Comm.Dispatcher;

namespace App.Updater
{
	public class UpdateInfomationNew : ucForm
	{
        private ucToolBar toolBar;

        private ucTitleBar titleBar;

        private System.ComponentModel.IContainer components = null;

        private ucLabel label = new ucLabel();

        private ucTable table = null;

        /// <summary>
        /// 构造函数：｛构造｝
        /// </summary>
        /// <param name="serviceInfo"></param>
        public UpdateInfomationNew(ServiceVersionInfo serviceInfo)
        {
            // InitializeComponent must run before anything else here because it creates toolBar
            // and titleBar, which the constructor then uses.
            InitializeComponent();
            // Layout is suspended while the table and label are added. ResumeLayout(false) at the
            // end resumes it without forcing an immediate layout pass.
            this.SuspendLayout();

            titleBar.Title = StringsManager.GetString("AppUpdate_UpdateInformation");


            #region table

            table = new ucTable();
            table.BackColor = ThemesManager.Theme.BackColor;
            table.Location = new Point(5, 55);
            table.Size = new Size(530, 400);
            table.Parent = this;

            table.ColumnHeadHeight = 55;
            table.ColumnHeadAlwaysVisible = false;

            // The first, unlabeled 110-pixel column holds the row names. The two 210-pixel columns
            // fill the rest of the 530-pixel table width: 110+210+210=530.
            table.AddColumn("", 110);
            table.AddColumn(String.Format("{0}", StringsManager.GetString("UpateVersion_Instrument")), 210);
            table.AddColumn(String.Format("{0}", StringsManager.GetString("Upate_Pacakge")), 210);

            // Each row is 80 pixels high. The offered-version cell shows N/A when the service
            // reports no update for that component.
            table.AddRow(80, new string[] { StringsManager.GetString("AppUpdate_App"), ServiceVersionInfo.LocalAppVersion, serviceInfo.IsAppUpdate ? serviceInfo.AppVersion : "N/A" });

            // Firmware and hardware versions are joined with CRLF so they appear on two lines
            // within one cell.
            table.AddRow(80, new string[] { StringsManager.GetString("AppUpdate_Controller"), String.Format("{0}\r\n{1}", Controller.FWVersion, Controller.HWVersion), serviceInfo.IsControllerUpdate ? String.Format("{0}\r\n{1}", serviceInfo.ControllerFWVersion, serviceInfo.ControllerHWVersion) : "N/A" });

            table.AddRow(80, new string[] { StringsManager.GetString("AppUpdate_Electricity"), String.Format("{0}\r\n{1}", Electricity.FWVersion, Electricity.HWVersion), serviceInfo.IsElectricityUpdate ? String.Format("{0}\r\n{1}", serviceInfo.ElectricityFWVersion, serviceInfo.ElectricityHWVersion) : "N/A" });

            #endregion


            label.Location = new Point(5, 460);
            label.Size = new Size(530, 20);
            label.Parent = this;
            // The label starts hidden; setting Message changes its text but not its visibility.
            label.Visible = false;

            this.ResumeLayout(false);
        }

        /// <summary>
        /// 构造函数：｛构造｝
        /// </summary>
        /// <param name="updateInfo"></param>
        public UpdateInfomationNew(UpdateInfo updateInfo)
        {
            InitializeComponent();
            this.SuspendLayout();

            // The tool bar gets custom buttons on both sides, with a right-arrow image on its top
            // button.
            toolBar.TitleButtons = TitleButtons.LeftCustomRightCustom;
            toolBar.TopButton.Image = ALVENEX.Resources.ImagesManager.RightArrow;

            table = new ucTable();
            table.BackColor = ThemesManager.Theme.BackColor;
            
            table.Location = new Point(5, 55);
            // This table is 425 pixels high instead of 400, so its bottom edge at 55+425=480
            // reaches the bottom of the client area.
            table.Size = new Size(530, 425);
            table.Parent = this;

            table.ColumnHeadHeight = 55;
            table.ColumnHeadAlwaysVisible = false;

            table.AddColumn("", 110);
            table.AddColumn(String.Format("{0}", StringsManager.GetString("UpateVersion_Instrument")), 210);
            table.AddColumn(String.Format("{0}", StringsManager.GetString("Upate_Result")), 210);


            ServiceVersionInfo serviceInfo = updateInfo.VersionInfo;
            // The version cell shows the new version when an update was offered and the installed
            // one otherwise. The App row has no device message, so it passes
            // default(ErrorMessage).
            table.AddRow(80, new string[] { StringsManager.GetString("AppUpdate_App"), serviceInfo.IsAppUpdate ? serviceInfo.AppVersion : ServiceVersionInfo.LocalAppVersion, GetResult(updateInfo.AppUpdateResult, default(ErrorMessage)) });

            table.AddRow(80, new string[] { StringsManager.GetString("AppUpdate_Controller"), serviceInfo.IsControllerUpdate ? String.Format("{0}\r\n{1}", serviceInfo.ControllerFWVersion, serviceInfo.ControllerHWVersion) : String.Format("{0}\r\n{1}", Controller.FWVersion,Controller.HWVersion), GetResult(updateInfo.ControllerUpdateResult, Controller.Message) });

            table.AddRow(80, new string[] { StringsManager.GetString("AppUpdate_Electricity"), serviceInfo.IsElectricityUpdate ? String.Format("{0}\r\n{1}", serviceInfo.ElectricityFWVersion, serviceInfo.ElectricityHWVersion) : String.Format("{0}\r\n{1}", Electricity.FWVersion, Electricity.HWVersion), GetResult(updateInfo.ElectricityUpdateResult, Electricity.Message) });

            label.Location = new Point(5, 460);
            label.Size = new Size(530, 20);
            label.Parent = this;
            label.Visible = false;

            this.ResumeLayout(false);
        }

        /// <summary>
        /// 仪器提示信息
        /// </summary>
        public string Message
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        /// <summary>
        /// Maps a result to a mark. Success gives √. Fail gives ×, or ERROR followed by the code
        /// when the message's error code is nonzero, so code 5 gives ERROR5. Any other result gives
        /// N/A.
        /// </summary>
        string GetResult(UpdateResult result, ErrorMessage message)
        {
            string monitorResult = "N/A";
            if (result == UpdateResult.Success)
            {
                monitorResult = "√";
            }
            else if (result == UpdateResult.Fail)
            {
                monitorResult = "×";
                if (message.ErrorCode != 0)
                    monitorResult = String.Format("ERROR{0}", message.ErrorCode);
            }
            return monitorResult;
        }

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
            this.toolBar = new ucToolBar();
            this.titleBar = new ucTitleBar();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Dock = DockStyle.Right;
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            // 
            // UpdateInfomationNew
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "UpdateInfomationNew";
            this.Text = "UpdateInfomationNew";
            this.ResumeLayout(false);
        }
	}
}
