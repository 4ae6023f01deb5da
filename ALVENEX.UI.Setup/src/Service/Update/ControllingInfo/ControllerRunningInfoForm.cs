/*
 * Shows live controller readings as a read-only list, one row per reading. The constructor
 * subscribes to the controller channel's OnPVValueChanged event; each time it fires, the handler
 * re-reads Controller.Entity.Livedata on the UI thread and writes each value into its row's tail
 * text. Tapping the Other Info row opens a modal sub-form.
 */
using ALVENEX.Module.Controller;
using ALVENEX.UI.Components;
using System;
using System.Windows.Forms;
using SelreFen.Conversion;

namespace ALVENEX.UI.Setup.Service.Update.ControllingInfo
{
    public partial class ControllerRunningInfoForm : Windows.Forms.ucForm
    {
        /// <summary>
        /// Decimal count passed to Format for the temperature rows; the other numeric rows use
        /// plain ToString.
        /// </summary>
        private int _temDecimals = 4;
        private int _elecDecimals = 6;

        public ControllerRunningInfoForm()
        {
            InitializeComponent();
            this.SuspendLayout();
            ((Core.Module.BaseChannel)Controller.Entity).OnPVValueChanged -= Controller_OnPVValueChanged;
            ((Core.Module.BaseChannel)Controller.Entity).OnPVValueChanged += Controller_OnPVValueChanged;
            this.ResumeLayout(false);
        }

        private void Controller_OnPVValueChanged(Core.Module.IChannel ch, params double[] value)
        {
            // The event may be raised off the UI thread, so the updates go through UIThread; the
            // second delegate detaches this handler, and when it runs is decided by UIThread.
            SelreFen.OS.UIHelper.UIThread(this, () => {
                LiveData livedata = Controller.Entity.Livedata;

                liControlStatus.TailText = livedata.Status.ToString();
                liConfiguration.TailText = livedata.MeasureConfig.ToString();
                liTargetTemperature.TailText = livedata.TargetTemperature.ToString();

                liKCoupleTemp.TailText = livedata.KcoupleTemperature.Format(_temDecimals);
                liIntTemp.TailText = livedata.IntRefTemperature.Format(_temDecimals);
                liExtRef.TailText = livedata.ExtRefTemperature.Format(_temDecimals);

                liNetPower.TailText = livedata.NetPower.ToString();
                liRoomTemp.TailText = livedata.EnvironmentTemperature.ToString();
                liBlenderCurrent.TailText = livedata.BlenderCurrent.ToString();
                liMixingSpeed.TailText = livedata.BlenderCurrentSpeed.ToString();
                liExtHeatPwm.TailText = livedata.ExtHeatingPwm.ToString();
                liIntHeatPwm.TailText = livedata.IntHeatingPwm.ToString();
                liCompressorFrequency.TailText = livedata.CompressorCurrentFrequency.ToString();
                // BitConverter.ToString renders the bytes as hyphen-separated hex pairs, e.g.
                // {0x01, 0xA0} becomes "01-A0".
                liAcHeatErrorFlag.TailText = BitConverter.ToString(LiveData.DiagnosisData.ACHeatingErrorStatus);
                liHeatBoardTemperature.TailText = livedata.BoardCurrentTemperatureRaw.Format(_temDecimals);
                liMainFanSpeed.TailText = livedata.MainFanSpeed.ToString();
            }, () => {
                ((Core.Module.BaseChannel)Controller.Entity).OnPVValueChanged -= Controller_OnPVValueChanged;
            });
        }

        private void liControlInfo_Tapped(object sender, EventArgs e)
        {
            // The using block disposes the dialog after ShowDialog returns, since a modal form is
            // not disposed when it closes.
            using (ControllingInfoForm f = new ControllingInfoForm()) {
                f.ShowDialog();
            }
        }

        private void liOtherInfo_Tapped(object sender, EventArgs e)
        {
            using (OtherInfoForm f = new OtherInfoForm()) {
                f.ShowDialog();
            }
        }
    }
}
