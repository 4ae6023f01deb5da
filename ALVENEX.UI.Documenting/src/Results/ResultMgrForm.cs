/*
 * Shows stored results in a hand-drawn virtual list, which asks for one page of rows at a time,
 * and opens the tapped result in the task editor. The form type decides which count and page
 * queries run: one task's results, one instrument's results, or a search over all of them. Reload
 * sets the total from the matching count query and rewinds the list. After that, the list pulls
 * pages through GetData and paints them with DrawItem, and closing the editor triggers another
 * Reload.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Documenting.DataAccess;
using ALVENEX.Documenting.Results;
using ALVENEX.Documenting.Serialization.DIResults;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.UI.Documenting.Tasks.TaskDetail;
using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;

namespace ALVENEX.UI.Documenting.Results
{
    /// <summary>
    /// The kept results, newest first: all of them (Normal), those of one instrument (Instrument) or of one task (Task).
    /// A tap opens the result in the task editor (TaskDetailForm), with the other instrument's result of the same run
    /// when there is one.
    /// </summary>
    public class ResultMgrForm : ucForm
    {
        /// <summary>
        /// Fixed at construction; it decides which TableResults queries Reload and GetData use, and
        /// those two queries must stay matched.
        /// </summary>
        private readonly ResultMgrFormType _type;
        /// <summary>
        /// The task or instrument id; Guid.Empty when the form is built without one.
        /// </summary>
        private readonly Guid _id;
        /// <summary>
        /// Used only by the Normal listing, for both its count and its pages.
        /// </summary>
        private readonly ResultSearchCondition _searchCondition = new ResultSearchCondition() { SearchAll = true };
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListBox _listBox;

        public ResultMgrForm(ResultMgrFormType type)
            : this(type, Guid.Empty)
        {
        }

        public ResultMgrForm(ResultMgrFormType type, Guid id)
        {
            _type = type;
            _id = id;
            SuspendLayout();
            titleBar = new ucTitleBar { Location = new Point(0, 0), Title = "Results" };
            toolBar = new ucToolBar { Location = new Point(540, 0), TitleButtons = TitleButtons.Back };
            _listBox = new ucListBox(true);
            // The custom style hands painting to DrawItem; GetData is the list's page source and
            // OnItemClicked its tap handler.
            _listBox.ItemStyle = ListItemStyle.Custom;
            _listBox.GetData = GetData;
            _listBox.DrawItem = DrawItem;
            _listBox.OnItemClicked = OnItemClicked;
            _listBox.Location = new Point(0, 60);
            _listBox.Size = new Size(540, 420);
            Controls.Add(toolBar);
            Controls.Add(titleBar);
            _listBox.Parent = this;
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(640, 480);
            FormBorderStyle = FormBorderStyle.None;
            ResumeLayout(false);
            // Runs last, once the list exists, to set the total count before any page is
            // requested.
            Reload();
        }

        private void Reload()
        {
            switch (_type)
            {
                case ResultMgrFormType.Task: _listBox.TotalItemCount = TableResults.GetTaskResultCount(_id); break;
                case ResultMgrFormType.Instrument: _listBox.TotalItemCount = TableResults.GetInstrumentResultCount(_id); break;
                default: _listBox.TotalItemCount = TableResults.GetTotalSearchCount(_searchCondition); break;
            }
            // Goes back to the top so the list requests its first page again.
            _listBox.ScrollerPos = 0;
            _listBox.Update();
        }

        /// <summary>
        /// index and count are the list's page request; the DIResult rows are passed up as plain
        /// objects.
        /// </summary>
        private List<object> GetData(int index, int count)
        {
            List<DIResult> results;
            switch (_type)
            {
                case ResultMgrFormType.Task: results = TableResults.loadTaskResult(_id, index, count); break;
                case ResultMgrFormType.Instrument: results = TableResults.LoadInstrumentResult(_id, index, count); break;
                default: results = TableResults.LoadSearchPage(index, count, _searchCondition); break;
            }
            return results.ConvertAll<object>(result => result);
        }

        /// <summary>
        /// Task and instrument on the left, the time of the run and its pass or fail on the right.
        /// </summary>
        private void DrawItem(Graphics g, LBItem lbItem)
        {
            DIResult result = lbItem.BindingContext as DIResult;
            // Takes 10 px off the right edge and splits the rest into four cells; a 530 by 60 row
            // gives cells of 260 by 30.
            Rectangle rt = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
            int width = rt.Width / 2;
            int height = rt.Height / 2;
            g.DrawString(result.TaskName, lbItem.TextFont, lbItem.TextBrush, new Rectangle(rt.Left + 4, rt.Top, width, height), ucGenericPageList<DIResult, DIResult>.MiddleLeftFormat);
            g.DrawString(string.Format("{0} {1}", result.DUTName, result.DUTSN), lbItem.SecondTextFont, lbItem.TextBrush,
                new Rectangle(rt.Left + 4, rt.Top + height, width, height), ucGenericPageList<DIResult, DIResult>.MiddleLeftFormat);
            // The date and the time are joined by a single space.
            g.DrawString(DateTimeEx.ToDateTimeString(result.ExecuteDateTime, " "), lbItem.TextFont, lbItem.TextBrush,
                new Rectangle(rt.Left + width, rt.Top, width, height), ucGenericPageList<DIResult, DIResult>.MiddleRightFormat);
            g.DrawString(StringsManager.GetString(result.IsPassed ? "ATC_Task_Passed" : "ATC_Task_Failed"), lbItem.SecondTextFont,
                lbItem.TextBrush, new Rectangle(rt.Left + width, rt.Top + height, width, height), ucGenericPageList<DIResult, DIResult>.MiddleRightFormat);
        }

        private void OnItemClicked(LBItem item)
        {
            DIResult header = item.BindingContext as DIResult;
            // The row holds only header fields, so the full result is loaded by id; if it can't be
            // found, the tap does nothing.
            TResult result = TableResults.LoadResultInfo(header.Id);
            if (result == null)
                return;
            // Looked up by result type and execution id; when a match is found the editor gets
            // both results, otherwise only this one.
            TResult other = TableResults.LoadSameTaskResultInfo(header.Id, header.ResultType, header.ExecutionId);
            using (TaskDetailForm form = other != null ? new TaskDetailForm(result, other) : new TaskDetailForm(result))
                form.ShowDialog();
            // The list is reloaded after the editor closes and goes back to the top.
            Reload();
        }
    }
}
