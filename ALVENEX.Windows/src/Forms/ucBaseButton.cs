using System;
using System.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// Base for buttons: Tapped follows every click that ucBaseControl lets through, and the text
    /// can be taken from the language file.
    /// </summary>
    public class ucBaseButton : ucBaseControl
    {
        public event EventHandler Tapped;

        private string localizableTextKeyword;

        public ucBaseButton()
        {
            Click += new EventHandler(OnClicked);
        }

        /// <summary>
        /// The key of the text in the language file; setting it sets Text.
        /// </summary>
        public string LocalizableTextKeyword
        {
            get { return localizableTextKeyword; }
            set
            {
                localizableTextKeyword = value;
                if (!string.IsNullOrEmpty(value))
                {
                    Text = StringsManager.GetString(value);
                }
            }
        }

        private void OnClicked(object sender, EventArgs e)
        {
            if (Tapped != null)
            {
                Tapped(this, e);
            }
        }
    }
}
