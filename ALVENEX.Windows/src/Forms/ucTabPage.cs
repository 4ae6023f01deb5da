using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// A page of a ucTabControl; TitleText is shown on its tab.
    /// </summary>
    public class ucTabPage : ucPanel
    {
        private string titleText;
        private string localizableTitleKeyword;

        public string TitleText
        {
            get { return titleText; }
            set
            {
                titleText = value;
                if (Parent != null)
                {
                    Parent.Invalidate();
                }
            }
        }

        /// <summary>
        /// The key of the title in the language file; setting it sets TitleText.
        /// </summary>
        public string LocalizableTitleKeyword
        {
            get { return localizableTitleKeyword; }
            set
            {
                localizableTitleKeyword = value;
                if (!string.IsNullOrEmpty(value))
                {
                    TitleText = StringsManager.GetString(value);
                }
            }
        }
    }
}
