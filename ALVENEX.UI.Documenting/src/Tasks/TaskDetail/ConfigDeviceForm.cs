/*
 * Edits the device stability settings that the caller reads from StableTolerance and
 * StableDwellTime after OK. Each row opens TaskDetailDialog.EditNumber on the current value. It
 * stores the result only when the editor reports a change, then rewrites both tail texts through
 * ShowValues. The unit is used only as a label.
 */
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;

namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
    /// <summary>
    /// The task editor's device setting: when the instruments' readings count as stable (tolerance in unit, time in
    /// seconds).
    /// </summary>
    public class ConfigDeviceForm : ucForm
    {
        private ucListItem liStability, liStableTime;
        private readonly Unit unit;

        public double StableTolerance { get; private set; }
        public int StableDwellTime { get; private set; }

        public ConfigDeviceForm(double stability, int stableTime, Unit unit)
        {
            StableTolerance = stability;
            StableDwellTime = stableTime;
            this.unit = unit;
            ucPanel pnl = TaskDetailDialog.Build(this, StringsManager.GetString("ATC_Task_DeviceSetting"));
            liStability = TaskDetailDialog.Row(pnl, StringsManager.GetString("ATC_Task_Stability"), delegate
            {
                double v;
                // Tolerance accepts 0–10 with 3 decimals; stable time accepts whole seconds
                // 0–3600, cast to int.
                if (TaskDetailDialog.EditNumber(liStability.HeadText, StableTolerance, 0, 10, 3, out v)) StableTolerance = v;
                ShowValues();
            });
            liStableTime = TaskDetailDialog.Row(pnl, StringsManager.GetString("ATC_Task_StableTime"), delegate
            {
                double v;
                if (TaskDetailDialog.EditNumber(liStableTime.HeadText, StableDwellTime, 0, 3600, 0, out v)) StableDwellTime = (int)v;
                ShowValues();
            });
            ShowValues();
        }

        private void ShowValues()
        {
            // With no unit, the tolerance text ends in a space after the number.
            liStability.TailText = string.Format("±{0} {1}", StableTolerance, unit == null ? string.Empty : unit.Name);
            liStableTime.TailText = StableDwellTime + " s";
        }
    }
}
