/*
 * Edits the setpoint lists of a task's two instruments. The constructor copies the passed lists
 * into First and Second, so the caller's lists are left alone. Each row's tap runs Edit on its
 * instrument and list. Edit replaces that list's contents in place, so First and Second keep
 * pointing to the same list objects the caller reads after OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Tools;
using ALVENEX.Documenting.Types;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;

namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
    /// <summary>
    /// The setpoints of a task with two instruments: a row for each instrument, whose setpoints are set at equal
    /// intervals within that instrument's range (SetpointsAvgConfigForm refuses one outside it).
    /// </summary>
    public class ConfigSetpointsForm : ucForm
    {
        private ucListItem liFirst, liSecond;

        public List<TPoint> First { get; private set; }
        public List<TPoint> Second { get; private set; }

        public ConfigSetpointsForm(TInstrument first, List<TPoint> firstSetpoints, TInstrument second, List<TPoint> secondSetpoints)
        {
            // Copies the lists, so neither argument may be null. first and second are read for
            // their names below and must not be null either.
            First = new List<TPoint>(firstSetpoints);
            Second = new List<TPoint>(secondSetpoints);
            ucPanel pnl = TaskDetailDialog.Build(this, ALVENEX.Resources.StringsManager.GetString("ATC_Task_Setpoints"));
            liFirst = TaskDetailDialog.Row(pnl, first.Name, delegate { Edit(first, First); });
            liSecond = TaskDetailDialog.Row(pnl, second.Name, delegate { Edit(second, Second); });
            ShowValues();
        }

        private void Edit(TInstrument instrument, List<TPoint> points)
        {
            // The instrument's input range supplies the limits, the number of decimals and the
            // unit for the editor, and the decimals for the new points.
            TRange range = instrument.InputInfo;
            using (SetpointsAvgConfigForm form = new SetpointsAvgConfigForm(range.Lrv, range.Urv, range.Decimals, range.Unit,
                points.ConvertAll(x => (double)x.SetValue)))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // On OK every point is replaced, and each new point gets a fresh Guid, so no
                    // earlier point id survives an edit, even when a value is kept. Cancel leaves
                    // the list as it was.
                    points.Clear();
                    foreach (double v in form.Points)
                        points.Add(new TPoint(Guid.NewGuid(), new TValue(v, range.Decimals)));
                }
            }
            ShowValues();
        }

        private void ShowValues()
        {
            liFirst.TailText = TaskHelper.ConvertToText(First, ", ");
            liSecond.TailText = TaskHelper.ConvertToText(Second, ", ");
        }
    }
}
