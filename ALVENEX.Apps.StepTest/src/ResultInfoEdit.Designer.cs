using System.Windows.Forms;

namespace ALVENEX.Apps.StepTest {
    public partial class ResultInfoEdit {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.liNote = new ALVENEX.Windows.Forms.ucListItem();
            this.liOperator = new ALVENEX.Windows.Forms.ucListItem();
            this.liREFName = new ALVENEX.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "ATC_Apps_StepTest_ResultInfo";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 2;
            this.titleBar.Title = "Information";
            // 
            // liNote
            // 
            this.liNote.HeadText = "Notes";
            this.liNote.LocalizableHeadTextKeyword = "ATC_RecordCommonNotes";
            this.liNote.Location = new System.Drawing.Point(1, 111);
            this.liNote.Name = "liNote";
            this.liNote.Size = new System.Drawing.Size(538, 55);
            this.liNote.TabIndex = 18;
            this.liNote.Tapped += new System.EventHandler(this.liNote_Click);
            // 
            // liOperator
            // 
            this.liOperator.HeadText = "Operator";
            this.liOperator.LocalizableHeadTextKeyword = "ATC_RecordCommonOperator";
            this.liOperator.Location = new System.Drawing.Point(1, 56);
            this.liOperator.Name = "liOperator";
            this.liOperator.Size = new System.Drawing.Size(538, 55);
            this.liOperator.TabIndex = 17;
            this.liOperator.Tapped += new System.EventHandler(this.liOperator_Click);
            // 
            // liREFName
            // 
            this.liREFName.HeadText = "REF Name";
            this.liREFName.LocalizableHeadTextKeyword = "ATC_Apps_StepTest_RefName";
            this.liREFName.Location = new System.Drawing.Point(1, 166);
            this.liREFName.Name = "liREFName";
            this.liREFName.Size = new System.Drawing.Size(538, 55);
            this.liREFName.TabIndex = 13;
            this.liREFName.Visible = false;
            this.liREFName.Tapped += new System.EventHandler(this.liREFName_Click);
            // 
            // ResultInfoEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liOperator);
            this.Controls.Add(this.liREFName);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.liNote);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ResultInfoEdit";
            this.Text = "ControllerSettingForm";
            this.ResumeLayout(false);
        }

        #endregion

        private UI.Components.ucToolBar toolBar;
        private UI.Components.ucTitleBar titleBar;
        private Windows.Forms.ucListItem liNote;
        private Windows.Forms.ucListItem liOperator;
        private Windows.Forms.ucListItem liREFName;
    }
}
