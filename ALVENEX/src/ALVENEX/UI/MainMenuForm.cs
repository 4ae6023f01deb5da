/*
 * Builds the main menu screen out of a fixed list of tappable rows. Each row opens its screen as a
 * modal dialog and disposes of it when the dialog closes. InitializeComponent must run first,
 * because it creates the panel into which AddItem places the rows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ALVENEX.Documenting.Instruments;
using ALVENEX.Resources;
using ALVENEX.UI.Base.Block;
using ALVENEX.UI.Base.Main;
using ALVENEX.UI.Base.Sensors;
using ALVENEX.UI.Components;
using ALVENEX.UI.Documenting.Instrument;
using ALVENEX.UI.Setup;
using ALVENEX.UI.Setup.Communication;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI
{
    /// <summary>
    /// The program's main menu. Its caption "ATC_Menu" is the one that Home and DISPlay:HOME leave
    /// open. Each item opens a top-level screen that nothing else opens.
    /// </summary>
    public class MainMenuForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucPanel pnl;
        /// <summary>
        /// Counts the rows added so far. AddItem derives each row's column and row from it, so rows
        /// appear in the order of the AddItem calls.
        /// </summary>
        private int itemCount = 0;

        public MainMenuForm()
        {
            this.InitializeComponent();
            // Layout is suspended across all fifteen AddItem calls and resumed only once at the
            // end.
            this.SuspendLayout();
            this.AddItem("MainMenu_Application", "Applications", delegate { using (ApplicationsForm form = new ApplicationsForm()) form.ShowDialog(); });
            this.AddItem(null, "Sensor library", delegate { using (SensorsTypeSelectForm form = new SensorsTypeSelectForm(SensorsCheck.None)) form.ShowDialog(); });
            this.AddItem("ATC_Setup_BlockMgr", "Block library", delegate { using (BlockMgrForm form = new BlockMgrForm(false)) form.ShowDialog(); });
            this.AddItem("ATC_Electricity_Settings_Title", "Electrical settings", delegate { using (ElectricitySettingsForm form = new ElectricitySettingsForm()) form.ShowDialog(); });
            this.AddItem(null, "Tasks", delegate { using (ALVENEX.UI.Documenting.Tasks.TaskMgrForm form = new ALVENEX.UI.Documenting.Tasks.TaskMgrForm(new ALVENEX.Documenting.Tasks.TaskSearchCondition())) form.ShowDialog(); });
            this.AddItem(null, "Results", delegate { using (ALVENEX.UI.Documenting.Results.ResultMgrForm form = new ALVENEX.UI.Documenting.Results.ResultMgrForm(ALVENEX.UI.Documenting.Results.ResultMgrFormType.Normal)) form.ShowDialog(); });
            this.AddItem(null, "Instruments", delegate { using (InstrumentDeleteMgrForm form = new InstrumentDeleteMgrForm(new InstrumentSearchCondition())) form.ShowDialog(); });
            this.AddItem("ATC_Setup_DateTime", "Date & Time", delegate { using (DateTimeForm form = new DateTimeForm()) form.ShowDialog(); });
            this.AddItem("ATC_Personalization_Brightness", "Brightness", delegate { using (BrightnessForm form = new BrightnessForm()) form.ShowDialog(); });
            this.AddItem("ATC_Setup_ProductInfo", "Product information", delegate { using (InformationForm form = new InformationForm()) form.ShowDialog(); });
            this.AddItem(null, "WLAN", delegate { using (WlanInfoForm form = new WlanInfoForm()) form.ShowDialog(); });
            this.AddItem("ATC_USBToSerial", "USB to serial", delegate { using (USBToSerialSettingForm form = new USBToSerialSettingForm()) form.ShowDialog(); });
            this.AddItem(null, "Cloud", delegate { using (CloudClientSettingsForm form = new CloudClientSettingsForm()) form.ShowDialog(); });
            this.AddItem(null, "Bluetooth devices", delegate { using (AvailableDevicesForm form = new AvailableDevicesForm()) form.ShowDialog(); });
            this.AddItem(null, "Service", delegate { using (ALVENEX.UI.Setup.Service.ServiceForm form = new ALVENEX.UI.Setup.Service.ServiceForm()) form.ShowDialog(); });
            this.ResumeLayout(false);
        }

        private void AddItem(string keyword, string text, EventHandler open)
        {
            ucListItem item = new ucListItem();
            item.HeadText = text;
            // Without a keyword the row keeps only the fixed English text. With a keyword,
            // LocalizableHeadTextKeyword is also set.
            if (keyword != null) item.LocalizableHeadTextKeyword = keyword;
            // Two columns of eight rows, so that every item shows without scrolling (a drag on a row
            // also taps it).
            item.Location = new Point((this.itemCount % 2) * 268, (this.itemCount / 2) * 53);
            // Two columns 268 pixels wide take 536 of the panel's 540 pixels.
            item.Size = new Size(268, 53);
            // The handler runs on every tap, and its ShowDialog call blocks this form until the
            // opened screen closes.
            item.Tapped += open;
            this.pnl.Controls.Add(item);
            this.itemCount++;
        }

        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.pnl = new ucPanel();
            this.SuspendLayout();
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Title = "Menu";
            this.titleBar.HomeButtonVisible = false;
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.LeftCustomRightCustom;
            this.pnl.AutoScroll = true;
            this.pnl.Location = new Point(0, 55);
            this.pnl.Name = "pnl";
            this.pnl.Size = new Size(540, 425);
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "MainMenuForm";
            this.Text = "ATC_Menu";
            this.ResumeLayout(false);
        }
    }
}
