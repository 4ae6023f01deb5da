using System;
using System.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.SDCControls.BaseComponent;

namespace ALVENEX.SDCControls.Forms
{
    /// <summary>
    /// Base of the forms a method step edits its value in: the method's name as title, Cancel and OK. Like
    /// the method dialog they are shown over, they are not on the stack of SDC forms.
    /// </summary>
    public class SDCMethodEditBaseForm : ucSDCBaseForm
    {
        protected SDCToolBar sdcToolBar;
        protected ucTitleBar methodTitleBar;
        protected string methodTitle;
        protected string methodHelp;

        public SDCMethodEditBaseForm(String methodTitle, String methodHelp)
        {
            this.methodTitle = methodTitle;
            this.methodHelp = methodHelp;
            this.sdcToolBar = new SDCToolBar();
            this.methodTitleBar = new ucTitleBar();
            this.SuspendLayout();
            this.sdcToolBar.Dock = DockStyle.Right;
            this.sdcToolBar.Location = new System.Drawing.Point(540, 0);
            this.sdcToolBar.Size = new System.Drawing.Size(100, 480);
            this.sdcToolBar.TitleButtons = TitleButtons.CancelOk;
            this.sdcToolBar.ButtonHelp.Tapped += new EventHandler(this.ButtonHelp_Tapped);
            this.methodTitleBar.Location = new System.Drawing.Point(0, 0);
            this.methodTitleBar.Size = new System.Drawing.Size(540, 55);
            this.methodTitleBar.LocalizableTitleKeyword = "";
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.methodTitleBar);
            this.Controls.Add(this.sdcToolBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.ResumeLayout(false);
        }

        /// <summary>Shows the title and, when the step has help, the help button.</summary>
        public virtual bool InitialForm()
        {
            methodTitleBar.Title = methodTitle;
            bool hasHelp = !string.IsNullOrEmpty(methodHelp);
            sdcToolBar.ButtonHelp.Enabled = hasHelp;
            sdcToolBar.ButtonHelp.Visible = hasHelp;
            return true;
        }

        protected void ButtonHelp_Tapped(object sender, EventArgs e)
        {
            using (SDCHelpForm helpForm = new SDCHelpForm(methodHelp, methodTitle))
            {
                helpForm.ShowDialog();
            }
        }
    }
}
