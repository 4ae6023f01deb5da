namespace App.Updater
{
    /// <summary>
    /// File operation of Update.ini: what to do with which path, for which serial numbers and controller versions.
    /// </summary>
    public class FileOption
    {
        private FileOptionMode _Mode;
        /// <summary>
        /// Operation on the path
        /// </summary>
        public FileOptionMode Mode
        {
            get
            {
                return _Mode;
            }
            set
            {
                _Mode = value;
            }
        }

        private string _Path;
        /// <summary>
        /// Path, or source;target for the copy modes
        /// </summary>
        public string Path
        {
            get
            {
                return _Path;
            }
            set
            {
                _Path = value;
            }
        }

        private string _SNListName;
        /// <summary>
        /// Name of the serial number list in SNLists the device must match
        /// </summary>
        public string SNListName
        {
            get
            {
                return _SNListName;
            }
            set
            {
                _SNListName = value;
            }
        }

        private string _Category;
        /// <summary>
        /// Controller firmware version pattern the device must match
        /// </summary>
        public string Category
        {
            get
            {
                return _Category;
            }
            set
            {
                _Category = value;
            }
        }
    }
}
