namespace ALVENEX.SDCControls.Forms
{
    /// <summary>Shows the help text of an item under its label.</summary>
    public class SDCHelpForm : SDCMessageForm
    {
        public SDCHelpForm(string help, string label)
        {
            this.MessageTitle.Title = label;
            this.MessageBox.Text = SDCStringFormatHelper.ConvertEscapeCharacter(help ?? string.Empty);
            this.DisableStatusButton = true;
        }
    }
}
