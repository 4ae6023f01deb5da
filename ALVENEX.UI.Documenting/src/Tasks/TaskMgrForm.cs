/*
 * Lists tasks through a paged list box. Reload sets the total count and scrolls to the top, then
 * the list box calls GetData for each page it needs and DrawItem for each row.
 * searchCondition.SearchAll picks between the full and the filtered queries in both the count and
 * the paging, so the two always use the same query. Opening or creating a task shows
 * TaskDetailForm modally, and Reload runs afterwards so the list reflects what the editor did.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.Application.Core;
using ALVENEX.Documenting.DataAccess;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Serialization.DITasks;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.UI.Documenting.Common;
using ALVENEX.UI.Documenting.Instrument.Creation;
using ALVENEX.UI.Documenting.Tasks.TaskDetail;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Documenting.Tasks
{
    /// <summary>
    /// The tasks (TableTasks pages that match the search condition, newest first). New asks for the category and the
    /// instruments and opens the new task in the editor; a tap on a task opens it in the editor to edit (Copy and
    /// Delete are the editor's own buttons).
    /// </summary>
    public class TaskMgrForm : ucForm
    {
        private readonly TaskSearchCondition searchCondition;
        private readonly ucListBox listBox;

        public TaskMgrForm(TaskSearchCondition searchCondition)
        {
            this.searchCondition = searchCondition;
            ucToolBar toolBar = new ucToolBar() { Location = new Point(540, 0), TitleButtons = TitleButtons.BackOk };
            // The bottom button becomes the add button. With no dialog result it never closes the
            // list; it starts the creation chain instead.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Image = ImagesManager.File_Add;
            toolBar.BottomButton.Tapped += New_Tapped;
            listBox = new ucListBox(true)
            {
                ItemStyle = ListItemStyle.Custom,
                GetData = GetData,
                DrawItem = DrawItem,
                OnItemClicked = OnItemClicked,
                GetTailImage = delegate { return ImagesManager.DetailArrow; },
                Location = new Point(0, 60),
                Size = new Size(540, 420)
            };
            ClientSize = new Size(640, 480);
            FormBorderStyle = FormBorderStyle.None;
            Controls.Add(listBox);
            Controls.Add(toolBar);
            Controls.Add(new ucTitleBar() { Location = new Point(0, 0), Title = StringsManager.GetString("ATC_Task_Tasks") });
            Reload();
        }

        private void Reload()
        {
            // The count and the pages in GetData must come from the same query. A mismatch would
            // leave the list showing rows that are missing or past the end.
            listBox.TotalItemCount = searchCondition.SearchAll ? TableTasks.GetTotalCount() : TableTasks.GetTotalSearchCount(searchCondition);
            // The scroll position goes back to the top because the count may have shrunk since the
            // last load.
            listBox.ScrollerPos = 0;
            listBox.Update();
        }

        private List<object> GetData(int index, int count)
        {
            List<DITask> tasks = searchCondition.SearchAll ? TableTasks.LoadPage(index, count) : TableTasks.LoadSearchPage(index, count, searchCondition);
            // Each DITask becomes a row's binding context, which DrawItem and OnItemClicked read
            // back.
            return tasks.ConvertAll<object>(task => task);
        }

        private void DrawItem(Graphics g, LBItem lbItem)
        {
            // Keeps 10 px clear on the right. The rest is split into two columns of width (rect
            // width − tail image width) / 2 and two lines of half the height. For example, a 530
            // px wide, 60 px high row with a 30 px image gives columns of 245 and lines of 30. Top
            // line: name on the left, UUT names on the right. Bottom line: category on the left,
            // creation time on the right.
            Rectangle rt = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
            DITask task = lbItem.BindingContext as DITask;
            int width = (rt.Width - lbItem.TailImage.Width) / 2;
            int height = rt.Height / 2;
            g.DrawString(task.Name, lbItem.TextFont, lbItem.TextBrush, new Rectangle(rt.Left + 4, rt.Top, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
            g.DrawString(task.UutNames, lbItem.TextFont, lbItem.TextBrush, new Rectangle(rt.Left + width, rt.Top, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleRightFormat);
            g.DrawString(StringsManager.GetString(EnumDescription.GetEnumDescription(task.Category)), lbItem.SecondTextFont, lbItem.TextBrush,
                new Rectangle(rt.Left + 4, rt.Top + height, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
            g.DrawString(DateTimeEx.ToDateTimeString(task.CreateTime, " "), lbItem.SecondTextFont, lbItem.TextBrush,
                new Rectangle(rt.Left + width, rt.Top + height, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleRightFormat);
        }

        private void OnItemClicked(LBItem item)
        {
            // Loads the full TTask by the row's id. A task that is missing or has no instruments
            // is not opened, and the list is not reloaded.
            TTask task = TableTasks.Load((item.BindingContext as DITask).Id);
            if (task == null || task.Instruments.Count == 0)
                return;
            using (TaskDetailForm form = new TaskDetailForm(task, CreationMode.Edit))
                form.ShowDialog();
            Reload();
        }

        private void New_Tapped(object sender, EventArgs e)
        {
            // Runs category, then instruments, then editor, each as a modal dialog. Cancelling any
            // step returns early and skips Reload, while the using blocks still dispose the forms
            // already opened.
            using (CategoryForm category = new CategoryForm())
            {
                if (category.ShowDialog() != DialogResult.OK)
                    return;
                using (AddDUTForm instruments = new AddDUTForm(category.Category))
                {
                    if (instruments.ShowDialog() != DialogResult.OK)
                        return;
                    using (TaskDetailForm form = new TaskDetailForm(instruments.Task, CreationMode.New))
                        form.ShowDialog();
                }
            }
            Reload();
        }
    }
}
