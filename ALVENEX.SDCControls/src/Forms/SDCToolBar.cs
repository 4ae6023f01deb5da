/*
 * A right-docked tool bar with four 90×80 buttons stacked at y 80, 160, 240 and 320: communication
 * status, device status, standard source and help. The two status buttons each open a modal form.
 * The standard source button raises the static SwitchToControlEvent. The help button gets no
 * handler here; host forms reach it through ButtonHelp to show it and attach one.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

using ALVENEX.Resources;
using SDCModule;
using ALVENEX.SDCControls.DrawBaseListItem;
using ALVENEX.SDCControls.Resources;

namespace ALVENEX.SDCControls.Forms
{
    public delegate void SwitchToControlEventHandler();

    public class SDCToolBar : ucToolBar
    {
        /// <summary>
        /// Static, so one subscriber list serves every tool bar, and a tap on any instance reaches
        /// all subscribers.
        /// </summary>
        public static event SwitchToControlEventHandler SwitchToControlEvent;
        private System.ComponentModel.IContainer components = null;
        private ucToolButton buttonHelp;
        private ucToolButton buttonDeviceStatus;
        private ucToolButton buttonCommStatus;
        private ucToolButton buttonStandardSource;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The help button is created here without a Tapped handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonHelp = new ALVENEX.Windows.Forms.ucToolButton();
            this.buttonCommStatus = new ALVENEX.Windows.Forms.ucToolButton();
            this.buttonDeviceStatus = new ALVENEX.Windows.Forms.ucToolButton();
            this.buttonStandardSource = new ALVENEX.Windows.Forms.ucToolButton();
            this.SuspendLayout();
            //
            // buttonHelp
            //
            this.buttonHelp.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.buttonHelp.Location = new System.Drawing.Point(4, 320);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(90, 80);
            this.buttonHelp.TabIndex = 0;
            this.buttonHelp.TransParent = false;
            this.buttonHelp.Image = ImagesManager.SDC.Help;
            //
            // buttonCommStatus
            //
            this.buttonCommStatus.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.buttonCommStatus.Location = new System.Drawing.Point(4, 80);
            this.buttonCommStatus.Name = "buttonCommStatus";
            this.buttonCommStatus.Size = new System.Drawing.Size(90, 80);
            this.buttonCommStatus.TabIndex = 0;
            this.buttonCommStatus.TransParent = false;
            this.buttonCommStatus.Enabled = true;
            this.buttonCommStatus.Visible = true;
            this.buttonCommStatus.Image = ImagesManager.SDC.CommStatus;
            this.buttonCommStatus.Tapped += new System.EventHandler(this.buttonCommStatus_Tapped);
            //
            // buttonDeviceStatus
            //
            this.buttonDeviceStatus.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.buttonDeviceStatus.Location = new System.Drawing.Point(4, 160);
            this.buttonDeviceStatus.Name = "buttonCommStatus";
            this.buttonDeviceStatus.Size = new System.Drawing.Size(90, 80);
            this.buttonDeviceStatus.TabIndex = 0;
            this.buttonDeviceStatus.TransParent = false;
            this.buttonDeviceStatus.Enabled = true;
            this.buttonDeviceStatus.Visible = true;
            this.buttonDeviceStatus.Image = ImagesManager.SDC.DeviceStatus;
            this.buttonDeviceStatus.Tapped += new System.EventHandler(this.buttonDeviceStatus_Tapped);
            //
            // buttonStandSource
            //
            this.buttonStandardSource.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.buttonStandardSource.Location = new System.Drawing.Point(4, 240);
            this.buttonStandardSource.Name = "buttonStandardSource";
            this.buttonStandardSource.Size = new System.Drawing.Size(90, 80);
            this.buttonStandardSource.TabIndex = 0;
            this.buttonStandardSource.TransParent = false;
            this.buttonStandardSource.Enabled = true;
            this.buttonStandardSource.Visible = true;
            this.buttonStandardSource.Image = ImagesManager.SDC.TemperatureRef;
            this.buttonStandardSource.Tapped += new System.EventHandler(this.buttonStandardSource_Tapped);
            //
            // ucToolBar
            //
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonDeviceStatus);
            this.Controls.Add(this.buttonCommStatus);
            this.Controls.Add(this.buttonStandardSource);
            this.Dock = System.Windows.Forms.DockStyle.Right;
            this.ResumeLayout(false);
        }

        public SDCToolBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Exposed so host forms can enable, show and attach handlers to the help button.
        /// </summary>
        public ucButton ButtonHelp
        {
            get { return this.buttonHelp; }
        }

        public ucButton ButtonCommStatus
        {
            get { return this.buttonCommStatus; }
        }

        public ucButton ButtonDeviceStatus
        {
            get { return this.buttonDeviceStatus; }
        }

        public ucButton ButtonStandardSource
        {
            get { return this.buttonStandardSource; }
        }

        /*****************************
         * Button event handler
         *****************************/
        protected void buttonDeviceStatus_Tapped(object sender, System.EventArgs e)
        {
            // Modal; the form is disposed when the dialog closes.
            using (SDCDeviceStatusForm deviceForm = new SDCDeviceStatusForm())
            {
                deviceForm.ShowDialog();
            }
        }

        protected void buttonCommStatus_Tapped(object sender, System.EventArgs e)
        {
            using (SDCCommStatusForm commForm = new SDCCommStatusForm())
            {
                commForm.ShowDialog();
            }
        }

        protected void buttonStandardSource_Tapped(object sender, System.EventArgs e)
        {
            // The null check lets a tap do nothing when no one has subscribed.
            if (SwitchToControlEvent != null)
            {
                SwitchToControlEvent();
            }
        }
    }
}
