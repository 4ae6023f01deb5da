/*
 * Collects the name, operator and note under which a finished test is saved, each edited through
 * an on-screen keypad. The form closes with OK only when a name is set, and the caller reads the
 * entries from DataName, Operator and DataNote.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.Apps.SwitchTest
{
    /// <summary>
    /// Asks for the name, operator and note under which a finished switch test is stored.
    /// </summary>
    public class SaveForm : ucForm
    {
        /// <summary>
        /// Length limit that EditText applies to all three fields, not only to the name.
        /// </summary>
        private const int MaxNameLength = 14;

        private ucTitleBar titleBar = new ucTitleBar();
        private ucToolBar toolBar = new ucToolBar();
        private ucListItem liName = new ucListItem();
        private ucListItem liOperator = new ucListItem();
        private ucListItem liNote = new ucListItem();

        public string DataName { get; private set; }
        public string Operator { get; private set; }
        public string DataNote { get; private set; }

        /// <summary>
        /// Passes straight through to the title bar, so the caller can set the heading after
        /// construction.
        /// </summary>
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        public SaveForm(string name, string operatePerson, string note)
        {
            this.SuspendLayout();
            this.ClientSize = new Size(640, 480);
            this.FormBorderStyle = FormBorderStyle.None;
            this.titleBar.Location = new Point(0, 0);
            this.toolBar.Location = new Point(540, 0);
            // Rows sit 60 pixels apart below the 60-pixel title bar and are 540 wide, which leaves
            // the right strip free for the tool bar placed at x 540.
            AddItem(liName, "ATC_Task_TestName", 60, name, liName_Tapped);
            AddItem(liOperator, "ATC_Task_Operator", 120, operatePerson, liOperator_Tapped);
            AddItem(liNote, "ATC_RecordCommonNotes", 180, note, liNote_Tapped);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            // The given values are also kept as the results, so accepting without editing returns
            // them unchanged.
            this.DataName = name;
            this.Operator = operatePerson;
            this.DataNote = note;
            // None keeps the save button from closing the form, so an empty name can be refused.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);
            this.ResumeLayout(false);
        }

        private void AddItem(ucListItem item, string keyword, int top, string text, EventHandler tapped)
        {
            item.LocalizableHeadTextKeyword = keyword;
            item.Location = new Point(0, top);
            item.Size = new Size(540, 60);
            item.TailText = text;
            item.Tapped += tapped;
            this.Controls.Add(item);
        }

        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            // Only the name is required; operator and note may stay empty.
            if (string.IsNullOrEmpty(this.DataName))
            {
                IMessageBox.Show(StringsManager.GetString("ATC_Apps_TemperatureControlDataLogging_NameCannotBeEmpty"),
                    StringsManager.GetString("ATC_Applications_SaveData"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            this.DialogResult = DialogResult.OK;
        }

        private string EditText(ucListItem item, string text)
        {
            using (KeypadBox keypad = new KeypadBox())
            {
                keypad.Title = item.HeadText;
                keypad.MaxLength = MaxNameLength;
                keypad.PadText = text;
                if (keypad.ShowDialog() == DialogResult.OK)
                {
                    // The row text and the returned value change only on OK. On cancel the old
                    // text is returned, so the property keeps its value.
                    text = item.TailText = keypad.PadText;
                }
            }
            return text;
        }

        private void liName_Tapped(object sender, EventArgs e)
        {
            this.DataName = EditText(liName, this.DataName);
        }

        private void liOperator_Tapped(object sender, EventArgs e)
        {
            this.Operator = EditText(liOperator, this.Operator);
        }

        private void liNote_Tapped(object sender, EventArgs e)
        {
            this.DataNote = EditText(liNote, this.DataNote);
        }
    }
}
