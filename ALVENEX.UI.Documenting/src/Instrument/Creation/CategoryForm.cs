/*
 * Shows every instrument category except None as a two-column grid of tiles; a tap records the
 * category and closes the dialog with OK. The two static factories build the details form, either
 * for a fresh instrument of a given category or for an existing instrument, which supplies its own
 * category.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.Application.Core;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Types;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.UI.Documenting.Common;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// The choice of an instrument's category (every InstrumentCategory but None); a tap closes it with OK and
    /// Category. CreateCreationForm gives the details form of a category or of an instrument.
    /// </summary>
    public class CategoryForm : ucForm
    {
        /// <summary>
        /// Meaningful only when the dialog ended with OK; otherwise it keeps its default value.
        /// </summary>
        public InstrumentCategory Category { get; private set; }

        public CategoryForm()
        {
            ucPanel pnl = new ucPanel() { Location = new Point(0, 55), Size = new Size(540, 425), AutoScroll = true };
            ClientSize = new Size(640, 480);
            FormBorderStyle = FormBorderStyle.None;
            Controls.Add(pnl);
            Controls.Add(new ucToolBar() { Location = new Point(540, 0), TitleButtons = TitleButtons.Back });
            Controls.Add(new ucTitleBar() { Location = new Point(0, 0), Title = StringsManager.GetString("ATC_Task_New1") });
            int index = 0;
            foreach (InstrumentCategory category in Enum.GetValues(typeof(InstrumentCategory)))
            {
                if (category == InstrumentCategory.None) continue;
                // Copied on each pass so that each tile's handler sets its own category.
                InstrumentCategory chosen = category;
                // Tiles form two columns of 268 px: index 3 lands at x 268, y 55, and the panel
                // scrolls once the rows pass its height.
                ucListItem item = new ucListItem()
                {
                    Size = new Size(268, 55),
                    Location = new Point((index % 2) * 268, (index / 2) * 55),
                    HeadText = StringsManager.GetString(EnumDescription.GetEnumDescription(category)),
                    Border = true
                };
                // The handler stores the category before DialogResult is set, so it is already in
                // place when the dialog returns OK.
                item.Tapped += delegate { Category = chosen; DialogResult = DialogResult.OK; };
                pnl.Controls.Add(item);
                index++;
            }
        }

        public static InstrumentInfoForm CreateCreationForm(InstrumentCategory category, CreationMode mode)
        {
            // A null instrument makes the details form start from the category's saved defaults
            // and store a new instrument.
            return new InstrumentInfoForm(category, null, mode);
        }

        public static InstrumentInfoForm CreateCreationForm(TInstrument instrument, CreationMode mode)
        {
            // The instrument's own category picks which fields are shown and which defaults file
            // is loaded.
            return new InstrumentInfoForm(instrument.Category, instrument, mode);
        }
    }
}
