/*
 * Shows four supply-voltage readings on a borderless diagnostics form and keeps them current with
 * a timer. The constructor builds the rows, loads localized strings and starts the 2-second timer.
 * Each tick copies the ADC channel texts from PlatformHelper into the tail text of the matching
 * rows, and closing the form stops the timer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using System.Threading;
using ALVENEX.Resources;
using SelreFen.Application.Core;
using SelreFen.OS;
using ALVENEX.Core.Platform;
using System.Security.Cryptography;


namespace ALVENEX.UI.SmartDiagnosisCenter.DiagnosisFuncs
{
    /// <summary>
    /// Shows ADC channels 0 to 3 as supply voltages, refreshed every 2 seconds. The LED and system
    /// power rows start hidden.
    /// </summary>
    public class MainBoardRunningInfoForm : ucForm
    {
        private const string ErrorString = "------";
        private ucTitleBar ucTitleBar1;
        private ucListItem li3_3V;
        private ucListItem li24V;
        private ucListItem li12V;
        private ucListItem liSystemPowerVolt;
        private ucListItem li5V;
        private ucListItem liLEDPowerAdapterVolt;
        private System.Windows.Forms.Timer timer1;
        private ucToolBar ucToolBar1;
        private IContainer components = null;
        private string normalString = string.Empty;
        private string abnormalString = string.Empty;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each row is 55 pixels tall and starts where the row above it ends, from y 55 under the
        /// title bar. The 530-wide rows leave room for the toolbar docked on the right at x 540.
        /// </summary>
        private void InitializeComponent()
        {
            this.timer1 = new System.Windows.Forms.Timer();
            this.li5V = new ucListItem();
            this.liLEDPowerAdapterVolt = new ucListItem();
            this.liSystemPowerVolt = new ucListItem();
            this.li12V = new ucListItem();
            this.li24V = new ucListItem();
            this.li3_3V = new ucListItem();
            this.ucTitleBar1 = new ucTitleBar();
            this.ucToolBar1 = new ucToolBar();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 2000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // li5V
            // 
            this.li5V.ItemStyle = ListItemStyle.None;
            this.li5V.HeadText = "5V";
            this.li5V.Location = new Point(5, 220);
            this.li5V.Name = "li5V";
            this.li5V.Size = new Size(530, 55);
            this.li5V.TailAdditionalText = "V";
            // 
            // liLEDPowerAdapterVolt
            // 
            this.liLEDPowerAdapterVolt.ItemStyle = ListItemStyle.None;
            this.liLEDPowerAdapterVolt.HeadText = "LED Power";
            this.liLEDPowerAdapterVolt.LocalizableHeadTextKeyword = "ATC_Diagnosis_Info_LEDPowerVolt";
            this.liLEDPowerAdapterVolt.Location = new Point(5, 330);
            this.liLEDPowerAdapterVolt.Name = "liLEDPowerAdapterVolt";
            this.liLEDPowerAdapterVolt.Size = new Size(530, 55);
            this.liLEDPowerAdapterVolt.TailAdditionalText = "V";
            this.liLEDPowerAdapterVolt.Visible = false;
            // 
            // liSystemPowerVolt
            // 
            this.liSystemPowerVolt.ItemStyle = ListItemStyle.None;
            this.liSystemPowerVolt.HeadText = "System Power";
            this.liSystemPowerVolt.LocalizableHeadTextKeyword = "ATC_Diagnosis_Info_SystemPowerVolt";
            this.liSystemPowerVolt.Location = new Point(5, 275);
            this.liSystemPowerVolt.Name = "liSystemPowerVolt";
            this.liSystemPowerVolt.Size = new Size(530, 55);
            this.liSystemPowerVolt.TailAdditionalText = "V";
            this.liSystemPowerVolt.Visible = false;
            // 
            // li12V
            // 
            this.li12V.ItemStyle = ListItemStyle.None;
            this.li12V.HeadText = "12V";
            this.li12V.Location = new Point(5, 165);
            this.li12V.Name = "li12V";
            this.li12V.Size = new Size(530, 55);
            this.li12V.TailAdditionalText = "V";
            // 
            // li24V
            // 
            this.li24V.ItemStyle = ListItemStyle.None;
            this.li24V.HeadText = "24V";
            this.li24V.Location = new Point(5, 110);
            this.li24V.Name = "li24V";
            this.li24V.Size = new Size(530, 55);
            this.li24V.TailAdditionalText = "V";
            // 
            // li3_3V
            // 
            this.li3_3V.ItemStyle = ListItemStyle.None;
            this.li3_3V.HeadText = "3.3V";
            this.li3_3V.Location = new Point(5, 55);
            this.li3_3V.Name = "li3_3V";
            this.li3_3V.Size = new Size(530, 55);
            this.li3_3V.TailAdditionalText = "V";
            // 
            // ucTitleBar1
            // 
            this.ucTitleBar1.Image = null;
            this.ucTitleBar1.LocalizableTitleKeyword = "ATC_Diagnosis_MainBoardRunningInfo";
            this.ucTitleBar1.Location = new Point(0, 0);
            this.ucTitleBar1.Name = "ucTitleBar1";
            this.ucTitleBar1.TabIndex = 0;
            this.ucTitleBar1.Title = "Main Board Running Information";
            // 
            // ucToolBar1
            // 
            this.ucToolBar1.Dock = DockStyle.Right;
            this.ucToolBar1.Location = new Point(540, 0);
            this.ucToolBar1.Name = "ucToolBar1";
            this.ucToolBar1.TitleButtons = TitleButtons.LeftCustomRightCustom;
            // 
            // MainBoardRunningInfoForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.ucToolBar1);
            this.Controls.Add(this.li5V);
            this.Controls.Add(this.liLEDPowerAdapterVolt);
            this.Controls.Add(this.liSystemPowerVolt);
            this.Controls.Add(this.li12V);
            this.Controls.Add(this.li24V);
            this.Controls.Add(this.li3_3V);
            this.Controls.Add(this.ucTitleBar1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "MainBoardRunningInfoForm";
            this.Text = "ATC_Setup_MainBoardRunningInfoForm";
            this.Closing += new CancelEventHandler(this.MainBoardRunningInfoForm_Closing);
            this.ResumeLayout(false);
        }

        public MainBoardRunningInfoForm()
        {
            InitializeComponent();
            normalString = StringsManager.GetString("ATC_Normal");
            abnormalString = StringsManager.GetString("ATC_Abnormal");
            // No voltage text is set until the first tick, 2 seconds after opening.
            timer1.Enabled = true;
        }

        private void MainBoardRunningInfoForm_Closing(object sender, CancelEventArgs e)
        {
            // Stops sampling so no tick writes to the controls after close.
            timer1.Enabled = false;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Suspending layout lets the four text updates share one layout pass.
            this.SuspendLayout();
            // Channels map to the visible rows from top to bottom: 0 is 3.3V (y 55), 1 is 24V, 2
            // is 12V and 3 is 5V (y 220). The hidden LED and system power rows get no value here.
            this.li3_3V.TailText = PlatformHelper.ADCChannel0VoltageText;
            this.li24V.TailText = PlatformHelper.ADCChannel1VoltageText;
            this.li12V.TailText = PlatformHelper.ADCChannel2VoltageText;
            this.li5V.TailText = PlatformHelper.ADCChannel3VoltageText;
            // ResumeLayout() with no argument runs the layout that was held back since
            // SuspendLayout, once for all four updates.
            this.ResumeLayout();
        }
    }
}
