namespace SelreFen.Conversion
{
    /// <summary>
    /// A version known by its text, e.g. "V1.2.3.4"; the text is empty until set.
    /// </summary>
    public abstract class IVersion
    {
        private string text = string.Empty;

        public string Text
        {
            get { return text; }
            set { text = value ?? string.Empty; }
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
