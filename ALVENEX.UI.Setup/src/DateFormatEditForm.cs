using System.ComponentModel;
using System.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using SelreFen.Application.Core;

namespace ALVENEX.UI.Setup
{
    /// <summary>
    /// Picks the order of year, month and day (DateTimeEx.DateFormat): the three orders ucDateTime
    /// lays its date columns out in. A tap on a row sets the format and closes the form with OK.
    /// </summary>
    public class DateFormatEditForm : RadioListForm
    {
        private static readonly string[] Formats = { "yyyy/MM/dd", "MM/dd/yyyy", "dd/MM/yyyy" };

        public DateFormatEditForm()
            : base(StringsManager.GetString("ATC_Setup_DateTime_DateFormat"), FormatTexts(), System.Array.IndexOf(Formats, DateTimeEx.DateFormat))
        {
        }

        private static string[] FormatTexts()
        {
            string[] texts = new string[Formats.Length];
            for (int i = 0; i < Formats.Length; i++)
                texts[i] = Formats[i].Replace('/', DateTimeEx.DateSeparator);
            return texts;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (DialogResult == DialogResult.OK && SelectedIndex >= 0 && SelectedIndex < Formats.Length)
                DateTimeEx.DateFormat = Formats[SelectedIndex];
            base.OnClosing(e);
        }
    }
}
