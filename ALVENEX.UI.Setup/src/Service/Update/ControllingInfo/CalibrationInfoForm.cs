/*
 * Shows live calibration readings in a scrolling list, refreshed each time the controller raises
 * OnPVValueChanged. The constructor subscribes once, removing any earlier subscription first, and
 * each refresh reads the current values from LiveData.CalibrationData rather than from the event
 * arguments.
 */
using System.Windows.Forms;

using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;

using ALVENEX.Module.Controller;
using ALVENEX.Core.Module;

namespace ALVENEX.UI.Setup.Service.Update.ControllingInfo
{
    public partial class CalibrationInfoForm : ucForm
    {
        public CalibrationInfoForm()
        {
            InitializeComponent();
            SuspendLayout();

            Controller.Entity.OnPVValueChanged -= Entity_OnPVValueChanged;
            Controller.Entity.OnPVValueChanged += Entity_OnPVValueChanged;

            ResumeLayout(false);
        }

        int _temDecimals = 4, _elecDecimals = 6;
        /// <summary>
        /// The channel and value arguments are unused; all eight list items are rewritten on every
        /// event.
        /// </summary>
        void Entity_OnPVValueChanged(IChannel ch, params double[] value)
        {
            UIHelper.UIThread(this, delegate
            {
                // Every reading except ADId is formatted with _elecDecimals, six decimal places.
                liResistance.TailText = LiveData.CalibrationData.Resistance.Format(_elecDecimals);
                liMilliVoltage.TailText = LiveData.CalibrationData.MilliVoltage.Format(_elecDecimals);
                liResistanceRaw.TailText = LiveData.CalibrationData.ResistanceRaw.Format(_elecDecimals);
                liMilliVoltageRaw.TailText = LiveData.CalibrationData.MilliVoltageRaw.Format(_elecDecimals);
                liACVoltRaw.TailText = LiveData.CalibrationData.ACVoltRaw.Format(_elecDecimals);

                liADId.TailText = LiveData.CalibrationData.ADId.ToString();
                liCurrent.TailText = LiveData.CalibrationData.Current.Format(_elecDecimals);
                liRTDOffset.TailText = LiveData.CalibrationData.RTDOffset.Format(_elecDecimals);
            },
            delegate
            {
                // This second delegate removes the handler from the controller event.
                Controller.Entity.OnPVValueChanged -= Entity_OnPVValueChanged;
            });
        }
    }
}
