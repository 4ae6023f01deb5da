/*
 * Edits a task's control settings on public properties that the caller reads back after OK. The
 * reference row writes ControlRef as soon as its option changes. Each numeric row opens
 * TaskDetailDialog.EditNumber, stores the value only when the editor reports a change, and then
 * refreshes the tail texts through ShowValues. The unit is only used to label the two tolerances.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Core.Module;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;

namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
    /// <summary>
    /// The task editor's control settings: the controller's reference (TemperatureReference: internal, external,
    /// dual external), its stability (tolerance in the instrument's unit, time in seconds) and the target deviation.
    /// </summary>
    public class ConfigControlForm : ucForm
    {
        private ucPanel pnl;
        private ucListOptionsItem liReference;
        private ucListItem liStability, liStableTime, liTarget;
        private readonly Unit unit;

        public byte ControlRef { get; private set; }
        public double StableTolerance { get; private set; }
        public int StableDwellTime { get; private set; }
        public double TargetTolerance { get; private set; }

        public ConfigControlForm(byte controlRef, double stability, int stableTime, double targetTolerance, Unit unit)
        {
            ControlRef = controlRef;
            StableTolerance = stability;
            StableDwellTime = stableTime;
            TargetTolerance = targetTolerance;
            this.unit = unit;
            pnl = TaskDetailDialog.Build(this, StringsManager.GetString("ATC_Task_ControlSetting"));
            liReference = new ucListOptionsItem()
            {
                Size = new Size(530, 55),
                Border = true,
                HeadText = StringsManager.GetString("ATC_Task_ControlReference"),
                OptionCount = 3,
                OptionsTexts = new string[] { TemperatureReference.Int.ToString(), TemperatureReference.Ext.ToString(), TemperatureReference.DualExt.ToString() },
                SelectedIndex = Math.Min((int)controlRef, 2)
            };
            // The option index becomes the byte directly: Int is 0, Ext 1 and DualExt 2.
            liReference.OnOptionsSelectedChanged += delegate { ControlRef = (byte)liReference.SelectedIndex; };
            TaskDetailDialog.AddRow(pnl, liReference);
            liStability = TaskDetailDialog.Row(pnl, StringsManager.GetString("ATC_Task_Stability"), delegate
            {
                double v;
                // Tolerances accept 0–10 with 3 decimals; stable time accepts whole seconds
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
            liTarget = TaskDetailDialog.Row(pnl, StringsManager.GetString("ATC_Task_TargetDeviation"), delegate
            {
                double v;
                if (TaskDetailDialog.EditNumber(liTarget.HeadText, TargetTolerance, 0, 10, 3, out v)) TargetTolerance = v;
                ShowValues();
            });
            ShowValues();
        }

        private void ShowValues()
        {
            // Shown as, e.g., "±0.05" followed by the unit's name. With no unit, the text ends in
            // a space.
            liStability.TailText = string.Format("±{0} {1}", StableTolerance, unit == null ? string.Empty : unit.Name);
            liStableTime.TailText = StableDwellTime + " s";
            liTarget.TailText = string.Format("±{0} {1}", TargetTolerance, unit == null ? string.Empty : unit.Name);
        }
    }
}
