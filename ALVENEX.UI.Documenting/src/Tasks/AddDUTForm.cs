/*
 * Lets the user fill a task's two instrument places and, on OK, turns them into a new TTask. Each
 * row's tap runs Choose, which asks whether to pick an existing instrument or create one, writes
 * the result into the instruments array and then redraws both rows through ShowInstruments. The
 * instruments array is the only state, shared by Choose, ShowInstruments and the OK handler; the
 * items array is its on-screen mirror. The form stays open until the first place is filled and OK
 * is tapped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.Application.Core;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Types;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.UI.Documenting.Common;
using ALVENEX.UI.Documenting.Instrument.Creation;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Documenting.Tasks
{
    /// <summary>
    /// A task's instruments: the first and an optional second one, of one category. A tap on a place asks whether to
    /// take an existing instrument (DUTSelectForm) or to make a new one (InstrumentInfoForm). OK needs the first one
    /// and gives Task, which holds them.
    /// </summary>
    public class AddDUTForm : ucForm
    {
        private readonly InstrumentCategory category;
        /// <summary>
        /// Index 0 is the first place and index 1 the second. An entry stays null while its place
        /// is empty.
        /// </summary>
        private readonly TInstrument[] instruments = new TInstrument[2];
        private readonly ucListItem[] items = new ucListItem[2];

        public TTask Task { get; private set; }

        public AddDUTForm(InstrumentCategory category)
            : this(category, null, null)
        {
        }

        /// <summary>
        /// The category is read from first, so first must not be null; second may be null.
        /// </summary>
        public AddDUTForm(TInstrument first, TInstrument second, CreationMode mode)
            : this(first.Category, first, second)
        {
        }

        /// <summary>
        /// Both public constructors end here; first and second may be null, and the rows show
        /// whatever they hold.
        /// </summary>
        private AddDUTForm(InstrumentCategory category, TInstrument first, TInstrument second)
        {
            this.category = category;
            instruments[0] = first;
            instruments[1] = second;
            ucToolBar toolBar = new ucToolBar() { Location = new Point(540, 0), TitleButtons = TitleButtons.BackOk };
            // With no dialog result on the button, tapping OK never closes the form by itself;
            // BottomButton_Tapped sets DialogResult only once a task has been built.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += BottomButton_Tapped;
            ucPanel pnl = new ucPanel() { Location = new Point(0, 55), Size = new Size(540, 425) };
            ClientSize = new Size(640, 480);
            FormBorderStyle = FormBorderStyle.None;
            Controls.Add(pnl);
            Controls.Add(toolBar);
            Controls.Add(new ucTitleBar() { Location = new Point(0, 0), Title = StringsManager.GetString(EnumDescription.GetEnumDescription(category)) });
            for (int i = 0; i < 2; i++)
            {
                // Copies the loop variable so each row's delegate keeps its own place. Capturing i
                // itself would hand every delegate the loop's final value of 2.
                int index = i;
                items[i] = new ucListItem()
                {
                    Size = new Size(530, 60),
                    Location = new Point(5, i * 60),
                    HeadText = StringsManager.GetString(i == 0 ? "ATC_Task_FirstInstrument" : "ATC_Task_SecondInstrument"),
                    Border = true,
                    ItemStyle = ListItemStyle.Next
                };
                items[i].Tapped += delegate { Choose(index); };
                pnl.Controls.Add(items[i]);
            }
            ShowInstruments();
        }

        private void Choose(int index)
        {
            DialogResult answer = IMessageBox.Show(StringsManager.GetString("ATC_Task_Msg_UseExistingInstrument"), StringsManager.GetString("ATC_Task_Title"),
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            // The instrument in the other place is looked up only so its id (or Guid.Empty when
            // that place is empty) can be handed to DUTSelectForm.
            TInstrument other = instruments[1 - index];
            // Cancel leaves the place unchanged, and so does a picker or creation form closed
            // without OK; the rows are redrawn in every case.
            if (answer == DialogResult.Yes)
            {
                using (DUTSelectForm form = new DUTSelectForm(category, other == null ? Guid.Empty : other.Id))
                    if (form.ShowDialog() == DialogResult.OK && form.SelectInstrument != null)
                        instruments[index] = form.SelectInstrument;
            }
            else if (answer == DialogResult.No)
            {
                using (InstrumentInfoForm form = CategoryForm.CreateCreationForm(category, CreationMode.New))
                    if (form.ShowDialog() == DialogResult.OK)
                        instruments[index] = form.Instrument;
            }
            ShowInstruments();
        }

        private void ShowInstruments()
        {
            // An empty place shows no tail text; a filled one shows name and serial number, e.g.
            // "P1 (42)" for an instrument named P1 with SN 42.
            for (int i = 0; i < 2; i++)
                items[i].TailText = instruments[i] == null ? string.Empty : string.Format("{0} ({1})", instruments[i].Name, instruments[i].SN);
        }

        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            // The second instrument is optional but the first is not: with an empty first place,
            // OK only sounds an error and the form stays open.
            if (instruments[0] == null)
            {
                ALVENEX.Core.Sound.Error();
                return;
            }
            // The first place is always added first, so the task's instrument order follows the
            // places.
            List<TInstrument> list = new List<TInstrument>() { instruments[0] };
            if (instruments[1] != null)
                list.Add(instruments[1]);
            // Only the instrument list comes from this form; the other constructor arguments are
            // passed as empty strings and null.
            Task = new TTask(string.Empty, string.Empty, null, list);
            DialogResult = DialogResult.OK;
        }
    }
}
