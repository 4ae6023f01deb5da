using System.Windows.Forms;
using System.Drawing;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.Apps.StepTest
{
    partial class ResultForm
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

        ucToolBar toolBar;
        ucTabControl tabControl;
        ucTabPage pageInfo;
        ucTabPage pageData;
        ucListItem liNote;
        ucListItem liOperator;
        ucListItem liREFName;
        ucToolButton btnExport;

        private void InitializeComponent()
        {
            this.toolBar = new ucToolBar();
            this.tabControl = new ucTabControl();
            this.pageInfo = new ucTabPage();
            this.liNote = new ucListItem();
            this.liOperator = new ucListItem();
            this.liREFName = new ucListItem();
            this.pageData = new ucTabPage();
            this.btnExport = new ucToolButton();
            this.toolBar.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.pageInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnExport);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            // 
            // tabControl
            // 
            this.tabControl.AutoScroll = true;
            this.tabControl.Controls.Add(this.pageInfo);
            this.tabControl.Controls.Add(this.pageData);
            this.tabControl.HeadAlignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.tabControl.Location = new System.Drawing.Point(4, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(534, 480);
            // 
            // pageInfo
            // 
            this.pageInfo.AutoScroll = true;
            this.pageInfo.Controls.Add(this.liNote);
            this.pageInfo.Controls.Add(this.liOperator);
            this.pageInfo.Controls.Add(this.liREFName);
            this.pageInfo.LocalizableTitleKeyword = "ATC_Apps_StepTest_ResultInfo";
            this.pageInfo.Location = new System.Drawing.Point(1, 55);
            this.pageInfo.Name = "pageInfo";
            this.pageInfo.Size = new System.Drawing.Size(532, 425);
            this.pageInfo.TitleText = "Information";
            // 
            // liNote
            // 
            this.liNote.HeadText = "Notes";
            this.liNote.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liNote.LocalizableHeadTextKeyword = "ATC_RecordCommonNotes";
            this.liNote.Location = new System.Drawing.Point(1, 59);
            this.liNote.Name = "liNote";
            this.liNote.Size = new System.Drawing.Size(530, 55);
            this.liNote.TabIndex = 22;
            // 
            // liOperator
            // 
            this.liOperator.HeadText = "Operator";
            this.liOperator.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liOperator.LocalizableHeadTextKeyword = "ATC_RecordCommonOperator";
            this.liOperator.Location = new System.Drawing.Point(1, 4);
            this.liOperator.Name = "liOperator";
            this.liOperator.Size = new System.Drawing.Size(530, 55);
            this.liOperator.TabIndex = 21;
            // 
            // liREFName
            // 
            this.liREFName.HeadText = "REF Name";
            this.liREFName.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liREFName.LocalizableHeadTextKeyword = "ATC_Apps_StepTest_RefName";
            this.liREFName.Location = new System.Drawing.Point(1, 114);
            this.liREFName.Name = "liREFName";
            this.liREFName.Size = new System.Drawing.Size(530, 55);
            this.liREFName.TabIndex = 19;
            this.liREFName.Visible = false;
            // 
            // pageData
            // 
            this.pageData.AutoScroll = true;
            this.pageData.LocalizableTitleKeyword = "ATC_Apps_StepTest_ResultData";
            this.pageData.Location = new System.Drawing.Point(1, 55);
            this.pageData.Name = "pageData";
            this.pageData.Size = new System.Drawing.Size(532, 425);
            this.pageData.TitleText = "Data";
            // 
            // btnExport
            // 
            this.btnExport.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnExport.IsDownBorder = true;
            this.btnExport.Location = new System.Drawing.Point(8, 80);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(80, 80);
            this.btnExport.TabIndex = 2;
            this.btnExport.TransParent = false;
            this.btnExport.Tapped += new System.EventHandler(this.btnExport_Click);
            // 
            // ResultForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ResultForm";
            this.Text = "ControllerSettingForm";
            this.toolBar.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.pageInfo.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
