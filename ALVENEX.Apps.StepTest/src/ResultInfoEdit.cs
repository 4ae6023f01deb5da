/*
 * Collects the operator, notes and, when a REF name was passed in, a REF name for a saved step
 * test record, each edited through a keypad dialog. Tapping a row opens a KeypadBox preloaded with
 * the current value. OK stores the text in the property and shows it as the row's tail text. The
 * bottom button closes with OK, after which the caller reads the three properties.
 */
using System.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.Apps.StepTest {
    public partial class ResultInfoEdit : ucForm {
        /// <summary>
        /// Length limit passed to the keypad for all three fields, notes included.
        /// </summary>
        private const int MaxNameLength = 14;

        private string _recordNote = string.Empty;
        public string RecordNote {
            get { return _recordNote; }
            set { _recordNote = value; }
        }

        private string _recordOperator = string.Empty;
        public string RecordOperator {
            get { return _recordOperator; }
            set { _recordOperator = value; }
        }

        private string _REFName = string.Empty;
        public string REFName {
            get { return _REFName; }
            set { _REFName = value; }
        }

        public ResultInfoEdit(string refName) {
            InitializeComponent();
            toolBar.BottomButton.Tapped += BottomButton_Click;
            toolBar.BottomButton.DialogResult = DialogResult.None;
            // A null or empty name leaves the REF row hidden and REFName empty, so the caller gets
            // an empty name back.
            if (!string.IsNullOrEmpty(refName)) {
                REFName = refName;
                liREFName.Visible = true;
                liREFName.TailText = REFName;
            }
        }

        /// <summary>
        /// Closes the dialog with OK; the properties already hold the latest confirmed keypad
        /// input.
        /// </summary>
        private void BottomButton_Click(object sender, System.EventArgs e) {
            DialogResult = DialogResult.OK;
        }

        private void liREFName_Click(object sender, System.EventArgs e) {
            using (KeypadBox subFrom = new KeypadBox()) {
                subFrom.Title = liREFName.HeadText;
                subFrom.MaxLength = MaxNameLength;
                subFrom.PadText = REFName;
                // Cancelling the keypad keeps the previous value and tail text.
                if (DialogResult.OK == subFrom.ShowDialog()) {
                    REFName = subFrom.PadText;
                    liREFName.TailText = REFName;
                }
            }
        }

        private void liNote_Click(object sender, System.EventArgs e) {
            using (KeypadBox subFrom = new KeypadBox()) {
                subFrom.Title = liNote.HeadText;
                subFrom.MaxLength = MaxNameLength;
                subFrom.PadText = RecordNote;
                // As with the REF name, only OK replaces the note.
                if (DialogResult.OK == subFrom.ShowDialog()) {
                    RecordNote = subFrom.PadText;
                    liNote.TailText = RecordNote;
                }
            }
        }

        private void liOperator_Click(object sender, System.EventArgs e) {
            using (KeypadBox subFrom = new KeypadBox()) {
                subFrom.Title = liOperator.HeadText;
                subFrom.MaxLength = MaxNameLength;
                subFrom.PadText = RecordOperator;
                // As with the REF name, only OK replaces the operator.
                if (DialogResult.OK == subFrom.ShowDialog()) {
                    RecordOperator = subFrom.PadText;
                    liOperator.TailText = RecordOperator;
                }
            }
        }

    }
}
