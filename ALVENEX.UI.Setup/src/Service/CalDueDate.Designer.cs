namespace ALVENEX.UI.Setup.Service
{
    partial class CalDueDate
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.liCalDueDateEnable = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.liCalDueDate = new ALVENEX.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // liCalDueDateEnable
            // 
            this.liCalDueDateEnable.Border = true;
            this.liCalDueDateEnable.LocalizableHeadTextKeyword = "";
            this.liCalDueDateEnable.LocalizeableOptionsTextKeywords = new string[] {
        "ATC_Enable",
        "ATC_Disable"};
            this.liCalDueDateEnable.Location = new System.Drawing.Point(5, 115);
            this.liCalDueDateEnable.Name = "liCalDueDateEnable";
            this.liCalDueDateEnable.OptionsTexts = new string[] {
        "",
        ""};
            this.liCalDueDateEnable.Size = new System.Drawing.Size(530, 55);
            this.liCalDueDateEnable.TabIndex = 1;
            this.liCalDueDateEnable.Text = "ucListOptionsItem1";
            this.liCalDueDateEnable.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.liCalDueDateEnable_OnOptionsSelectedChanged);
            // 
            // liCalDueDate
            // 
            this.liCalDueDate.LocalizableHeadTextKeyword = "";
            this.liCalDueDate.Location = new System.Drawing.Point(5, 60);
            this.liCalDueDate.Name = "liCalDueDate";
            this.liCalDueDate.Size = new System.Drawing.Size(530, 55);
            this.liCalDueDate.TabIndex = 2;
            this.liCalDueDate.Text = "ucListItem1";
            this.liCalDueDate.Tapped += new System.EventHandler(this.liCalDueDate_Tapped);
            // 
            // CalDueDate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liCalDueDate);
            this.Controls.Add(this.liCalDueDateEnable);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CalDueDate";
            this.Text = "CalDueDate";
            this.ResumeLayout(false);

        }

        #endregion

        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucListItem liCalDueDate;
        private ALVENEX.Windows.Forms.ucListOptionsItem liCalDueDateEnable;

    }
}
