namespace ALVENEX.UI.Base.Main.ElectricSettings
{
    partial class SetMinMaxAvgForm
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
            this.liCountItem = new ALVENEX.Windows.Forms.ucListItem();
            this.liAvgHead = new ALVENEX.Windows.Forms.ucLabel();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.SuspendLayout();
            // 
            // liCountItem
            // 
            this.liCountItem.HeadText = "Samples";
            this.liCountItem.LocalizableHeadTextKeyword = "ATC_ElectricSettings_SampleCount";
            this.liCountItem.Location = new System.Drawing.Point(5, 90);
            this.liCountItem.Name = "liCountItem";
            this.liCountItem.Size = new System.Drawing.Size(530, 65);
            this.liCountItem.TabIndex = 3;
            this.liCountItem.Text = "ucListItem1";
            this.liCountItem.Tapped += new System.EventHandler(this.liCountItem_Click);
            // 
            // liAvgHead
            // 
            this.liAvgHead.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.liAvgHead.LocalizableTextKeyword = "ATC_ElectricSettings_Average";
            this.liAvgHead.Location = new System.Drawing.Point(5, 55);
            this.liAvgHead.Name = "liAvgHead";
            this.liAvgHead.Size = new System.Drawing.Size(530, 35);
            this.liAvgHead.TabIndex = 4;
            this.liAvgHead.Text = "Average";
            this.liAvgHead.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.TextBeforeImage;
            this.liAvgHead.Transparent = false;
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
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
            // SetMinMaxAvgForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liAvgHead);
            this.Controls.Add(this.liCountItem);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SetMinMaxAvgForm";
            this.Text = "SetMinMaxAvgForm";
            this.ResumeLayout(false);

        }

        #endregion

        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucListItem liCountItem;
        private ALVENEX.Windows.Forms.ucLabel liAvgHead;
    }
}
