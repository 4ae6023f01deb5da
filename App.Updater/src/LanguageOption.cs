namespace App.Updater
{
    /// <summary>
    /// Language option of Update.ini: the language to select, languages to append and their order.
    /// </summary>
    public class LanguageOption
    {
        private string _Language;
        /// <summary>
        /// Language made current (e.g. en-US)
        /// </summary>
        public string Language
        {
            get
            {
                return _Language;
            }
            set
            {
                _Language = value;
            }
        }

        private string _LanguageAppend;
        /// <summary>
        /// Languages added to the list, comma separated
        /// </summary>
        public string LanguageAppend
        {
            get
            {
                return _LanguageAppend;
            }
            set
            {
                _LanguageAppend = value;
            }
        }

        private string _LanguageOrder;
        /// <summary>
        /// Order of the language list, comma separated
        /// </summary>
        public string LanguageOrder
        {
            get
            {
                return _LanguageOrder;
            }
            set
            {
                _LanguageOrder = value;
            }
        }
    }
}
