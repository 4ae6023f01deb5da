using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
    /// <summary>
    /// The layout the task editor's setting dialogs share: a title bar, Back and OK on the tool bar and a list of
    /// rows, each showing its value at its tail and asking for a new one when tapped.
    /// </summary>
    internal static class TaskDetailDialog
    {
        internal static ucPanel Build(ucForm form, string title)
        {
            ucPanel pnl = new ucPanel() { Location = new Point(0, 55), Size = new Size(540, 425), AutoScroll = true };
            form.ClientSize = new Size(640, 480);
            form.FormBorderStyle = FormBorderStyle.None;
            form.Controls.Add(pnl);
            form.Controls.Add(new ucToolBar() { Location = new Point(540, 0), TitleButtons = TitleButtons.BackOk });
            form.Controls.Add(new ucTitleBar() { Location = new Point(0, 0), Title = title });
            return pnl;
        }

        internal static ucListItem Row(ucPanel pnl, string text, EventHandler tapped)
        {
            ucListItem item = new ucListItem() { Size = new Size(530, 55), HeadText = text, Border = true, ItemStyle = ListItemStyle.Next };
            item.Tapped += tapped;
            AddRow(pnl, item);
            return item;
        }

        internal static void AddRow(ucPanel pnl, ucListItem item)
        {
            item.Location = new Point(5, pnl.Controls.Count * 55);
            pnl.Controls.Add(item);
        }

        /// <summary>
        /// Asks for a number from low to high with decimals; NumericBox refuses one outside.
        /// </summary>
        internal static bool EditNumber(string title, double value, double low, double high, int decimals, out double result)
        {
            result = value;
            using (NumericBox box = new NumericBox())
            {
                box.Title = title;
                box.Decimals = decimals;
                box.LowLimit = low;
                box.HighLimit = high;
                box.Message = string.Format("({0}~{1})", low, high);
                box.Value = value;
                box.TextSelected = true;
                if (box.ShowDialog() != DialogResult.OK)
                    return false;
                result = box.Value;
                return true;
            }
        }

        /// <summary>
        /// Asks for a text; KeypadBox refuses an empty one unless emptyable.
        /// </summary>
        internal static bool EditText(string title, string value, bool emptyable, out string result)
        {
            result = value;
            using (KeypadBox key = new KeypadBox())
            {
                key.Title = title;
                key.PadText = value ?? string.Empty;
                key.MaxLength = 16;
                key.IsEmptyable = emptyable;
                if (key.ShowDialog() != DialogResult.OK)
                    return false;
                result = key.PadText;
                return true;
            }
        }
    }
}
