/*
 * Displays one live calibration reading from the controller, either resistance in ohms or
 * millivolts, chosen by the CalItem passed in. The constructor subscribes to the controller's
 * PV-changed event and draws once. Each event marshals ShowValue onto the form's thread, and
 * ShowValue rereads LiveData.CalibrationData rather than using the event arguments. The Closing
 * handler removes the subscription.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;
using ALVENEX.Core.Module;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Setup.Service
{
    /// <summary>
    /// Calibration of one controller input: shows the live resistance or millivolt reading that
    /// the controller reports while the reference is applied.
    /// </summary>
    public class ControllerProcessForm : ucForm
    {
        private readonly CalItem _item;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucLabel lblValue;

        public ControllerProcessForm(CalItem item, CalibrationRole role)
        {
            _item = item;
            InitializeComponent();
            // Subscribed after InitializeComponent, so lblValue already exists when the first
            // event arrives.
            Controller.Entity.OnPVValueChanged += new OnPVValueChangedEventHandler(Entity_OnPVValueChanged);
            ShowValue();
        }

        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }

        private void ShowValue()
        {
            // Both readings are formatted with the current voltage resolution; any other CalItem
            // shows a dashed placeholder.
            switch (_item)
            {
                case CalItem.Resistance:
                    lblValue.Text = TextConverter.Format((double)LiveData.CalibrationData.Resistance, ElectricitySettings.CurrentVoltageResolution) + " Ω";
                    break;
                case CalItem.mV:
                    lblValue.Text = TextConverter.Format((double)LiveData.CalibrationData.MilliVoltage, ElectricitySettings.CurrentVoltageResolution) + " mV";
                    break;
                default:
                    lblValue.Text = "--------";
                    break;
            }
        }

        private void Entity_OnPVValueChanged(IChannel ch, params double[] value)
        {
            // Goes through UIHelper.UIThreadSafe so the label is updated on the form's thread. The
            // channel and values carried by the event are not used.
            UIHelper.UIThreadSafe(this, () => ShowValue());
        }

        private void ControllerProcessForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A new delegate with the same target and method equals the one added in the
            // constructor, so this removes that subscription.
            Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(Entity_OnPVValueChanged);
        }

        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.lblValue = new ucLabel();
            this.SuspendLayout();
            this.titleBar.Location = new Point(0, 0);
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.TitleButtons = TitleButtons.Back;
            this.lblValue.Location = new Point(5, 150);
            this.lblValue.Size = new Size(530, 100);
            this.lblValue.Font = new Font("Lucida Sans Unicode", 28F, FontStyle.Regular);
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ControllerProcessForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ControllerProcessForm_Closing);
            this.ResumeLayout(false);
        }
    }
}
