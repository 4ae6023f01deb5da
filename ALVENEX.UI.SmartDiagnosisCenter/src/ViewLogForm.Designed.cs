/*
 * Designer half of ViewLogForm: a borderless 640×480 form with a title bar and an empty toolbar at
 * x = 540, with Closing wired to ViewLogForm_Closing.
 */
namespace ALVENEX.UI.SmartDiagnosisCenter
{
    partial class ViewLogForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Runs first in the ViewLogForm constructor, which then sets the title keyword and adds
        /// lstBox.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ((ALVENEX.UI.Components.TitleButtons)(0));
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 5;
            this.titleBar.Title = "";
            //			
            // ViewLogForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ViewLogForm";
            this.Text = "ViewLogForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ViewLogForm_Closing);
            this.ResumeLayout(false);
        }

        #endregion

        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.UI.Components.ucTitleBar titleBar;
    }
}
