/*
 * Shows the controller's diagnostic readings (board temperature, supply voltages, AC frequency and
 * compressor heating values) as tail text on list items, refreshing all of them each time the
 * controller entity raises OnPVValueChanged. The constructor builds the layout and subscribes, and
 * each event hands the refresh to UIHelper.UIThread together with this form.
 */
using System.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using SelreFen.OS;
using SelreFen.IO.Profile;
using ALVENEX.Module.Controller;
using SelreFen.Conversion;
using ALVENEX.Core.Module;

namespace ALVENEX.UI.Setup.Service.Update.ControllingInfo
{
    public partial class OtherInfoForm : ucForm
    {
        /// <summary>
        /// Decimal places for the temperature reading; the voltage, frequency and heating values
        /// use the separate count below.
        /// </summary>
        private int _temDecimals = 4;
        private int _elecDecimals = 6;

        public OtherInfoForm()
        {
            InitializeComponent();
            this.SuspendLayout();

            // Removing before adding keeps this form's handler subscribed at most once.
            Controller.Entity.OnPVValueChanged -= Entity_OnPVValueChanged;
            Controller.Entity.OnPVValueChanged += Entity_OnPVValueChanged;

            this.ResumeLayout(false);
        }

        /// <summary>
        /// The channel and values passed in are ignored; every item is re-read from LiveData and
        /// Controller.Entity.Livedata on each event.
        /// </summary>
        private void Entity_OnPVValueChanged(IChannel ch, params double[] value)
        {
            UIHelper.UIThread(this,
                delegate
                {
                    liALVENEXTemperature.TailText = TextConverter.Format(LiveData.DiagnosisData.NTCBoardTemperature, _temDecimals, false);
                    liVoltageFor12V.TailText = TextConverter.Format(LiveData.DiagnosisData.VoltageFor12V, _elecDecimals, false);
                    liVoltageFor24V.TailText = TextConverter.Format(Controller.Entity.Livedata.DcVoltage, _elecDecimals, false);
                    liVoltageForD3_3V.TailText = TextConverter.Format(LiveData.DiagnosisData.VoltageForD3_3, _elecDecimals, false);
                    liVoltageFor5V.TailText = TextConverter.Format(LiveData.DiagnosisData.VoltageFor5V, _elecDecimals, false);
                    liACFrequency.TailText = TextConverter.Format(Controller.Entity.Livedata.AcFrequency, _elecDecimals, false);
                    // Written with ToString, so no decimal count applies here.
                    liCompressorHeatingNormal.TailText = Controller.Entity.Livedata.IsCompressorHeatingElementNormal.ToString();
                    liCompressorHeatingTarget.TailText = TextConverter.Format(Controller.Entity.Livedata.HeatingPieceTarget, _elecDecimals, false);
                    liCompressorHeatingPwm.TailText = TextConverter.Format(Controller.Entity.Livedata.HeatingPiecePwm, _elecDecimals, false);
                },
                delegate
                {
                    // The second delegate given to UIThread detaches this handler from the
                    // controller event.
                    Controller.Entity.OnPVValueChanged -= Entity_OnPVValueChanged;
                });
        }
    }
}
