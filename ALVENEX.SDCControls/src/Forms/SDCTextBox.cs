using ALVENEX.Windows.Forms;

namespace ALVENEX.SDCControls.Forms
{
    /// <summary>The text box of the SDC edit pads.</summary>
    public class SDCTextBox : ucTextBox
    {
        /// <summary>Shows the text as a password.</summary>
        public bool IsPassword
        {
            get { return this.Style == TextStyle.Password; }
            set
            {
                if (value)
                {
                    this.Style = TextStyle.Password;
                }
                else if (this.Style == TextStyle.Password)
                {
                    this.Style = TextStyle.Double;
                }
            }
        }

        /// <summary>The number of decimals the value may have (0: no limit).</summary>
        public int DecimalLength { get; set; }
    }
}
