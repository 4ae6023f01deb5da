/*
 * Builds a fixed menu of seven service screens and opens each one as a modal dialog when its row
 * is tapped. The constructor first lays out the title bar, the back-button strip and the scrolling
 * panel. It then stacks the rows into that panel through AddItem, which keeps a running top
 * offset. The CalibrationRole given at construction is kept only to be passed on to UpdateForm.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SelreFen.Application.Core;

using ALVENEX.Module.Controller;
using ALVENEX.UI.Components;
using ALVENEX.UI.Setup.Service.Update.ControllingInfo;
using ALVENEX.UI.Setup.Service.Update.Diagnosis;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Setup.Service.Update
{
    /// <summary>
    /// The service screen of running information, opened from Maintenance by the manufacturer and
    /// engineer passwords and by holding the service button. Its items lead to the running-info,
    /// diagnosis and update screens; the role it was opened with goes on to the update screen.
    /// </summary>
    public class RunInfoForm : ucForm
    {
        private readonly CalibrationRole role;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucPanel pnl;
        /// <summary>
        /// Y position for the next row. AddItem advances it by each row's height, so the rows sit
        /// edge to edge.
        /// </summary>
        private int itemTop = 0;

        public RunInfoForm(CalibrationRole role)
        {
            this.role = role;
            // This must come before the AddItem calls, because they add rows to pnl, which is
            // created here.
            this.InitializeComponent();
            this.SuspendLayout();
            this.AddItem("Controller running info", delegate { using (ControllerRunningInfoForm f = new ControllerRunningInfoForm()) f.ShowDialog(); });
            this.AddItem("Controlling info", delegate { using (ControllingInfoForm f = new ControllingInfoForm()) f.ShowDialog(); });
            this.AddItem("Calibration info", delegate { using (CalibrationInfoForm f = new CalibrationInfoForm()) f.ShowDialog(); });
            this.AddItem("Control data", delegate
            {
                // The controller type is read when the row is tapped, not when the menu is built.
                // A low-temperature dry block gets ControlDataFormL and every other type gets
                // ControlDataFormH.
                using (Form f = Controller.Entity.ControllerType == ControllerType.LowTemperatureDryBlock ? (Form)new ControlDataFormL() : new ControlDataFormH()) f.ShowDialog();
            });
            this.AddItem("Manual control", delegate { using (ManualControlForm f = new ManualControlForm()) f.ShowDialog(); });
            this.AddItem("Update logo", delegate { using (UpdateLogoForm f = new UpdateLogoForm()) f.ShowDialog(); });
            // Each dialog is disposed by its using block as soon as ShowDialog returns.
            this.AddItem("Update", delegate { using (UpdateForm f = new UpdateForm(this.role)) f.ShowDialog(); });
            this.ResumeLayout(false);
        }

        private void AddItem(string text, EventHandler open)
        {
            ucListItem item = new ucListItem();
            item.HeadText = text;
            item.Location = new Point(0, this.itemTop);
            item.Size = new Size(536, 60);
            item.Tapped += open;
            this.pnl.Controls.Add(item);
            // Seven rows of 60 pixels take 420 pixels, which fits inside the 425-pixel panel.
            // Further rows would scroll, since the panel has AutoScroll.
            this.itemTop += item.Height;
        }

        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.pnl = new ucPanel();
            this.SuspendLayout();
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Title = "Running info";
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.Back;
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
            this.Name = "RunInfoForm";
            this.Text = "RunInfoForm";
            this.ResumeLayout(false);
        }
    }
}
