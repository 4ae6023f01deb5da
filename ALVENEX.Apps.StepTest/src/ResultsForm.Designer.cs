using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.Apps.StepTest
{
    partial class ResultsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucPanel pnlList;

        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.pnlList = new ALVENEX.Windows.Forms.ucPanel();
            this.SuspendLayout();
            //
            // titleBar
            //
            this.titleBar.LocalizableTitleKeyword = "ATC_Apps_StepTest";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Step Test";
            //
            // toolBar
            //
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            //
            // pnlList
            //
            this.pnlList.AutoScroll = true;
            this.pnlList.Location = new System.Drawing.Point(4, 60);
            this.pnlList.Name = "pnlList";
            this.pnlList.Size = new System.Drawing.Size(534, 420);
            //
            // ResultsForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnlList);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ResultsForm";
            this.Text = "ResultsForm";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
