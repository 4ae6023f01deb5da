/*
 * Displays a caller-supplied title and body text in a borderless form.
 */
namespace ALVENEX.UI.SmartDiagnosisCenter
{
    public partial class ShowContentForm : ALVENEX.Windows.Forms.ucForm
    {
        private string content = string.Empty;

        /// <param name="title">标题</param>
        /// <param name="content">内容</param>
        public ShowContentForm(string title, string content)
        {
            // This must run first because it creates titleBar and lblContent, which the next two
            // lines write to.
            InitializeComponent();
            this.titleBar.Title = title;
            this.lblContent.Text = content;
        }
    }
}
