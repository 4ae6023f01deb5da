/*
 * Edits a task's basic settings on the form's own properties, which the constructor seeds from its
 * arguments and the caller reads back after OK. Each row's tap opens a text or number editor
 * through TaskDetailDialog. It writes the property only when that editor reports a change, then
 * calls ShowValues to refresh every row's tail text. The stroke row is the exception: it writes
 * Stroke as soon as its option changes. ShowValues touches every row field, so the constructor
 * calls it only after all rows exist.
 */
using System.Windows.Forms;
using System.Drawing;
using ALVENEX.Documenting.Types;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
    /// <summary>
    /// The task editor's basic information: the task's name (not empty) and note, its stroke, repeats, dwell time
    /// (seconds), readings and reading interval (seconds). The values are read back after OK.
    /// </summary>
    public class ConfigBasicInfosForm : ucForm
    {
        private ucPanel pnl;
        private ucListOptionsItem liStroke;
        private ucListItem liName, liNote, liRepeat, liDwellTime, liReadingTimes, liReadingInterval;

        public string TaskName { get; private set; }
        public string TaskNote { get; private set; }
        public ProcessMode Stroke { get; private set; }
        public int Repeat { get; private set; }
        public int DwellTime { get; private set; }
        public int ReadingTimes { get; private set; }
        public int ReadingInterval { get; private set; }

        public ConfigBasicInfosForm(InstrumentCategory category, string name, string note, ProcessMode stroke, int repeat, int dwellTime,
            int readingTimes, int readingInterval)
        {
            TaskName = name;
            TaskNote = note;
            Stroke = stroke;
            Repeat = repeat;
            DwellTime = dwellTime;
            ReadingTimes = readingTimes;
            ReadingInterval = readingInterval;
            pnl = TaskDetailDialog.Build(this, StringsManager.GetString("ATC_Task_BasicInfo"));
            liName = TaskDetailDialog.Row(pnl, StringsManager.GetString("ATC_Task_Name"), delegate
            {
                string v;
                // The name row differs from the note row below only in passing false instead of
                // true as EditText's third argument.
                if (TaskDetailDialog.EditText(liName.HeadText, TaskName, false, out v)) TaskName = v;
                ShowValues();
            });
            liNote = TaskDetailDialog.Row(pnl, StringsManager.GetString("ATC_Task_Note"), delegate
            {
                string v;
                if (TaskDetailDialog.EditText(liNote.HeadText, TaskNote, true, out v)) TaskNote = v;
                ShowValues();
            });
            liStroke = new ucListOptionsItem()
            {
                Size = new Size(530, 55),
                Border = true,
                HeadText = StringsManager.GetString("ATC_Task_Stroke"),
                OptionCount = 4,
                OptionsTexts = new string[] { ProcessMode.Static.ToString(), ProcessMode.Up.ToString(), ProcessMode.UpDown.ToString(), ProcessMode.Down.ToString() },
                SelectedIndex = (int)stroke
            };
            liStroke.OnOptionsSelectedChanged += delegate { Stroke = (ProcessMode)liStroke.SelectedIndex; };
            TaskDetailDialog.AddRow(pnl, liStroke);
            // Accepted ranges, all whole numbers: repeats 1–10, dwell time 0–3600 s, readings
            // 1–100, reading interval 1–3600 s.
            liRepeat = NumberRow("ATC_Task_Repeats", 1, 10, () => Repeat, v => Repeat = v);
            liDwellTime = NumberRow("ATC_Task_DwellTime", 0, 3600, () => DwellTime, v => DwellTime = v);
            liReadingTimes = NumberRow("ATC_Task_Readings", 1, 100, () => ReadingTimes, v => ReadingTimes = v);
            liReadingInterval = NumberRow("ATC_Task_ReadingInterval", 1, 3600, () => ReadingInterval, v => ReadingInterval = v);
            ShowValues();
        }

        /// <summary>
        /// Takes the property as a getter and a setter pair so that one method can build all four
        /// numeric rows. Each tap edits the property's current value rather than the value it had
        /// at construction.
        /// </summary>
        private ucListItem NumberRow(string keyword, int low, int high, System.Func<int> get, System.Action<int> set)
        {
            // Declared before the assignment so the tap delegate can refer to its own row. The
            // variable is set before any tap can run.
            ucListItem item = null;
            item = TaskDetailDialog.Row(pnl, StringsManager.GetString(keyword), delegate
            {
                double v;
                // The editor is asked for 0 decimals and returns a double, which is cast to int;
                // e.g. 12 becomes 12.
                if (TaskDetailDialog.EditNumber(item.HeadText, get(), low, high, 0, out v)) set((int)v);
                ShowValues();
            });
            return item;
        }

        private void ShowValues()
        {
            liName.TailText = TaskName;
            liNote.TailText = TaskNote;
            liRepeat.TailText = Repeat.ToString();
            // Times are shown with a seconds suffix, e.g. 30 becomes "30 s".
            liDwellTime.TailText = DwellTime + " s";
            liReadingTimes.TailText = ReadingTimes.ToString();
            liReadingInterval.TailText = ReadingInterval + " s";
        }
    }
}
