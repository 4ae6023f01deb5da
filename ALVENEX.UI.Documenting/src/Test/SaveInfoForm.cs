/*
 * Shows the run to be saved (task name, an operator row and one pass/fail row per instrument) and
 * saves it on OK. The operator's name is typed in through KeypadBox into the operator row's tail
 * text. OK passes that text to Save and only then closes the form. Save is static and also works
 * without the form: it writes one result per instrument, updates each instrument's and then the
 * task's execution info, and returns the results.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ALVENEX.Documenting.DataAccess;
using ALVENEX.Documenting.Results;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Tools;
using ALVENEX.Documenting.Types;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;

namespace ALVENEX.UI.Documenting.Test
{
    /// <summary>
    /// Saves a finished run: shows the task and the pass/fail of each instrument, takes the operator's name and on OK
    /// keeps one result an instrument (sharing one execution id) and marks the task and its instruments executed.
    /// </summary>
    public class SaveInfoForm : ucForm
    {
        private readonly TRunningInfo _runningInfo;
        private readonly bool[] _isPasseds;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liTask;
        private ucListItem liOperator;
        private readonly List<ucListItem> liResults = new List<ucListItem>();

        /// <summary>
        /// isPasseds is indexed by instrument position: entry i belongs to Task.Instruments[i].
        /// </summary>
        public SaveInfoForm(TRunningInfo runningInfo, params bool[] isPasseds)
        {
            _runningInfo = runningInfo;
            _isPasseds = isPasseds;

            SuspendLayout();
            titleBar = new ucTitleBar { Location = new System.Drawing.Point(0, 0), Title = StringsManager.GetString("ATC_Applications_SaveData") };
            toolBar = new ucToolBar { Location = new System.Drawing.Point(540, 0), TitleButtons = TitleButtons.CancelOk };
            // With no dialog result on OK, the form does not close before saving; OnOk_Click sets
            // OK after Save returns.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += OnOk_Click;
            liTask = new ucListItem { HeadText = StringsManager.GetString("ATC_Task_TestName"), TailText = runningInfo.Task.Name,
                Location = new System.Drawing.Point(5, 55), Size = new System.Drawing.Size(530, 55) };
            liOperator = new ucListItem { HeadText = StringsManager.GetString("ATC_Task_Operator"), TailText = string.Empty,
                Location = new System.Drawing.Point(5, 110), Size = new System.Drawing.Size(530, 55) };
            liOperator.Tapped += liOperator_Click;
            Controls.Add(toolBar);
            Controls.Add(titleBar);
            Controls.Add(liTask);
            Controls.Add(liOperator);
            // Stops at the shorter of the instrument count and the flags, so extra flags are
            // ignored and instruments without a flag get no row. The rows start at y = 165 and
            // step by 55: 165, 220, and so on.
            for (int i = 0; i < runningInfo.Task.InstrumentsCount && i < isPasseds.Length; i++)
            {
                ucListItem li = new ucListItem { HeadText = runningInfo.Task.Instruments[i].Name,
                    TailText = StringsManager.GetString(isPasseds[i] ? "ATC_Task_Passed" : "ATC_Task_Failed"),
                    Location = new System.Drawing.Point(5, 165 + 55 * i), Size = new System.Drawing.Size(530, 55) };
                liResults.Add(li);
                Controls.Add(li);
            }
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(640, 480);
            FormBorderStyle = FormBorderStyle.None;
            ResumeLayout(false);
        }

        private void liOperator_Click(object sender, EventArgs e)
        {
            using (KeypadBox f = new KeypadBox())
            {
                f.Title = liOperator.HeadText;
                // Entry is limited to 16 characters and starts from the current text. Cancel keeps
                // the old name.
                f.MaxLength = 16;
                f.PadText = liOperator.TailText;
                if (f.ShowDialog() == DialogResult.OK)
                    liOperator.TailText = f.PadText;
            }
        }

        private void OnOk_Click(object sender, EventArgs e)
        {
            // The operator name is whatever the row shows, and it is empty if nothing was entered.
            Save(_runningInfo, liOperator.TailText, _isPasseds);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Keeps the run's results: one for each instrument with what it recorded (the switch actions with the first).
        /// </summary>
        public static List<TResult> Save(TRunningInfo runningInfo, string operatorName, params bool[] isPasseds)
        {
            var results = new List<TResult>();
            // One id and one timestamp are shared by every instrument's result, so the results of
            // this run share an execution id and a time.
            var executionId = Guid.NewGuid();
            DateTimeEx now = DateTimeEx.Now;
            // The standards come only from the run's reference controller, and the same list goes
            // into every result.
            List<TStandard> standards = TaskHelper.GetTaskStandardInfo(new ALVENEX.Core.Module.BaseChannel[] { runningInfo.RefController });
            for (int i = 0; i < runningInfo.Task.InstrumentsCount; i++)
            {
                // Switch (contact) results go only with the first instrument; every other
                // instrument gets an empty list.
                List<TContactResultPointList> contacts = i == 0 ? runningInfo.ConvertToContactResultPointLists() : new List<TContactResultPointList>();
                var data = new TResultData(runningInfo.ConvertToProcessResultPointLists(i), contacts);
                // An instrument with no matching flag counts as failed. For example, isPasseds {
                // true } with two instruments saves the second one as failed.
                var result = new TResult(TResultType.test, i < isPasseds.Length && isPasseds[i], operatorName, now, executionId, data,
                    runningInfo.Task, runningInfo.Task.Instruments[i], standards);
                // For each instrument, the result is stored first and then that instrument's
                // execution info is updated. The task's execution info is updated once, after all
                // instruments.
                TableResults.Add(result);
                TableInstruments.UpdateExecuteInfo(result.DUTId, true, now);
                results.Add(result);
            }
            TableTasks.UpdateExecuteInfo(runningInfo.Task.Id, true, now);
            return results;
        }
    }
}
