/*
 * Shows a board temperature, several supply voltages and the AC frequency as tail text on list
 * items. The constructor builds the layout and subscribes to the controller's PV-value-changed
 * event. Each event pushes all six readings onto the UI thread through UIThread, whose second
 * delegate detaches the handler again.
 */
using ALVENEX.Core;
using ALVENEX.Core.Module;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using SelreFen.Conversion;
using SelreFen.OS;

namespace ALVENEX.UI.SmartDiagnosisCenter.DiagnosisFuncs
{
    public partial class OtherInfoForm : ALVENEX.Windows.Forms.ucForm
    {
        /// <summary>
        /// Decimal places passed to TextConverter.Format: the temperature uses _temDecimals, while
        /// every voltage and the frequency use _elecDecimals.
        /// </summary>
        int _temDecimals = 4;
        int _elecDecimals = 6;

        public OtherInfoForm() : base()
        {
            InitializeComponent();
            this.SuspendLayout();

            // Removing before adding leaves the handler attached only once, even if it was already
            // subscribed, so one event never triggers duplicate refreshes.
            ALVENEX.Module.Controller.Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(Entity_OnPVValueChanged);
            ALVENEX.Module.Controller.Controller.Entity.OnPVValueChanged += new OnPVValueChangedEventHandler(Entity_OnPVValueChanged);

            this.ResumeLayout(false);
        }

        void Entity_OnPVValueChanged(IChannel ch, params double[] value)
        {
            this.UIThread(delegate
            {
                //驱动信息
                liALVENEXTemperature.TailText = TextConverter.Format(LiveData.DiagnosisData.NTCBoardTemperature, _temDecimals);

                liVoltageFor12V.TailText = TextConverter.Format(LiveData.DiagnosisData.VoltageFor12V, _elecDecimals);
                // The 24V and AC-frequency rows read the controller entity's Livedata, while the
                // other voltages come from LiveData.DiagnosisData.
                liVoltageFor24V.TailText = TextConverter.Format(ALVENEX.Module.Controller.Controller.Entity.Livedata.DcVoltage, _elecDecimals);
                liVoltageForD3_3V.TailText = TextConverter.Format(LiveData.DiagnosisData.VoltageForD3_3, _elecDecimals);
                liVoltageFor5V.TailText = TextConverter.Format(LiveData.DiagnosisData.VoltageFor5V, _elecDecimals);
                liACFrequency.TailText = TextConverter.Format(ALVENEX.Module.Controller.Controller.Entity.Livedata.AcFrequency, _elecDecimals);
            },
            delegate
            {
                ALVENEX.Module.Controller.Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(Entity_OnPVValueChanged);
            });
        }
    }
}
