namespace ALVENEX.UI.Setup.Service.Maintenance
{
    partial class RepairInfoForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.liBriefInfo = new ALVENEX.Windows.Forms.ucListItem();
            this.liOperator = new ALVENEX.Windows.Forms.ucListItem();
            this.liDate = new ALVENEX.Windows.Forms.ucListItem();
            this.liContent = new ALVENEX.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "Maintenance_RepairInfo";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(540, 55);
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            // 
            // liBriefInfo
            // 
            this.liBriefInfo.LocalizableHeadTextKeyword = "Maintenance_RepairBriefInfo";
            this.liBriefInfo.Location = new System.Drawing.Point(5, 55);
            this.liBriefInfo.Name = "liBriefInfo";
            this.liBriefInfo.Size = new System.Drawing.Size(530, 55);
            this.liBriefInfo.TabIndex = 6;
            this.liBriefInfo.Text = "ucListItem1";
            this.liBriefInfo.Tapped += new System.EventHandler(this.liBriefInfo_Tapped);
            // 
            // liOperator
            // 
            this.liOperator.LocalizableHeadTextKeyword = "Maintenance_RepairOperator";
            this.liOperator.Location = new System.Drawing.Point(5, 110);
            this.liOperator.Name = "liOperator";
            this.liOperator.Size = new System.Drawing.Size(530, 55);
            this.liOperator.TabIndex = 7;
            this.liOperator.Text = "ucListItem1";
            this.liOperator.Tapped += new System.EventHandler(this.liOperator_Tapped);
            // 
            // liDate
            // 
            this.liDate.LocalizableHeadTextKeyword = "Maintenance_RepairDate";
            this.liDate.Location = new System.Drawing.Point(5, 165);
            this.liDate.Name = "liDate";
            this.liDate.Size = new System.Drawing.Size(530, 55);
            this.liDate.TabIndex = 8;
            this.liDate.Text = "ucListItem1";
            this.liDate.Tapped += new System.EventHandler(this.liDate_Tapped);
            // 
            // liContent
            // 
            this.liContent.LocalizableHeadTextKeyword = "Maintenance_RepairContent";
            this.liContent.Location = new System.Drawing.Point(5, 220);
            this.liContent.Name = "liContent";
            this.liContent.Size = new System.Drawing.Size(530, 55);
            this.liContent.TabIndex = 9;
            this.liContent.Text = "ucListItem1";
            this.liContent.Tapped += new System.EventHandler(this.liContent_Tapped);
            // 
            // RepairInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liContent);
            this.Controls.Add(this.liDate);
            this.Controls.Add(this.liOperator);
            this.Controls.Add(this.liBriefInfo);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RepairInfoForm";
            this.Text = "RepairInfoForm";
            this.ResumeLayout(false);
        }

        #endregion

        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucListItem liBriefInfo;
        private ALVENEX.Windows.Forms.ucListItem liOperator;
        private ALVENEX.Windows.Forms.ucListItem liDate;
        private ALVENEX.Windows.Forms.ucListItem liContent;
    }
}
