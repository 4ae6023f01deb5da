/*
 * Lists the controller calibration entries and shows live calibration readings. Each PV change
 * triggers a refresh of the mV and resistance rows from LiveData. The comparison RTD value is read
 * once in the constructor and again each time its row is tapped. The role given to the constructor
 * is passed on to the resistance and mV process dialogs. The Closing handler removes the PV
 * subscription.
 */
using System;
using System.Windows.Forms;
using ALVENEX.Core.Module;
using ALVENEX.Module.Controller;
using SelreFen.OS;
using SelreFen.Application.Core;
using Microsoft.Win32;
using ALVENEX.Documenting;
using ALVENEX.Module.Electric;
using SelreFen.Conversion;

namespace ALVENEX.UI.Setup.Service {
    public partial class ControllerCalibrationSelectForm : ALVENEX.Windows.Forms.ucForm {
        /// <summary>
        /// Lets the caller set the text shown in the title bar, which the designer leaves empty.
        /// </summary>
        public string Title {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }
        /// <summary>
        /// Forwarded to each ControllerProcessForm, and defaults to User until the constructor
        /// assigns it.
        /// </summary>
        private CalibrationRole Role= CalibrationRole.User;
        public ControllerCalibrationSelectForm(CalibrationRole role){
            InitializeComponent();
            this.Role = role;
            
            ALVENEX.Module.Controller.Controller.Entity.OnPVValueChanged += new OnPVValueChangedEventHandler(Entity_OnPVValueChanged);

            base.SuspendLayout();
            // The out argument is always assigned by the call, so NaN is only an initial value.
            float value = float.NaN;
            ALVENEX.Module.Controller.Controller.Commands.GetComparisonRTDData(out value);
            this.licorrRes.TailText= TextConverter.Format((double)value,4);
            base.ResumeLayout(false);
        }
        /// <summary>
        /// The values passed with the event are not used. Both rows read LiveData.CalibrationData
        /// instead, formatted with the current voltage resolution.
        /// </summary>
        void Entity_OnPVValueChanged(IChannel ch, params double[] value) {
            UIHelper.UIThreadSafe(this, () => 
            {
                    this.liControlmV.TailText = TextConverter.Format((double)LiveData.CalibrationData.MilliVoltage, ElectricitySettings.CurrentVoltageResolution);
                    this.liControlResistance.TailText = TextConverter.Format((double)LiveData.CalibrationData.Resistance, ElectricitySettings.CurrentVoltageResolution);
            });
        }
        
        /// <summary>
        /// Each calibration dialog is modal and is disposed when it returns. Its title is taken
        /// from the row that was tapped.
        /// </summary>
        private void liR_Click(object sender, EventArgs e) {
            using(ControllerProcessForm form = new ControllerProcessForm(CalItem.Resistance, this.Role)) {
                form.Title = this.liR.HeadText;
                form.ShowDialog();
            }
        }
        private void limV_Click(object sender, EventArgs e) {
            using(ControllerProcessForm form = new ControllerProcessForm(CalItem.mV, this.Role)) {
                form.Title = this.limV.HeadText;
                form.ShowDialog();
            }
        }
        private void liSensorCal_Click(object sender, EventArgs e) {
            using (ControllerCal.ControllerSensorCalForm form = new ControllerCal.ControllerSensorCalForm()){
                form.Title = this.liSensorCal.HeadText;
                form.ShowDialog();
            }
        }
        private void ControllerCalibrationSelectForm_Closing(object sender, System.ComponentModel.CancelEventArgs e){
            ALVENEX.Module.Controller.Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(Entity_OnPVValueChanged);
        }

        /// <summary>
        /// Queries the controller again on each tap, so the row shows a fresh value rather than the
        /// one read at construction.
        /// </summary>
        private void licorrRes_Tapped(object sender, EventArgs e) {
            float value = float.NaN;
            ALVENEX.Module.Controller.Controller.Commands.GetComparisonRTDData(out value);
            this.licorrRes.TailText = TextConverter.Format((double)value,4);
        }
    }
}
