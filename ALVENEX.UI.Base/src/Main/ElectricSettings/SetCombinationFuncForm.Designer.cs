namespace ALVENEX.UI.Base.Main.ElectricSettings
{
    partial class SetCombinationFuncForm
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.liFuncInfo = new ALVENEX.Windows.Forms.ucListItem();
            this.liCHAInfo = new ALVENEX.Windows.Forms.ucListItem();
            this.liCHBInfo = new ALVENEX.Windows.Forms.ucListItem();
            this.liCombineUnit = new ALVENEX.Windows.Forms.ucListItem();
            this.liCombineDecimals = new ALVENEX.Windows.Forms.ucListItem();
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
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TabIndex = 1;
            // 
            // liFuncInfo
            // 
            this.liFuncInfo.HeadText = "Calculation";
            this.liFuncInfo.LocalizableHeadTextKeyword = "ATC_ElectricSettings_Calculation";
            this.liFuncInfo.Location = new System.Drawing.Point(5, 55);
            this.liFuncInfo.Name = "liFuncInfo";
            this.liFuncInfo.Size = new System.Drawing.Size(530, 75);
            this.liFuncInfo.TabIndex = 2;
            this.liFuncInfo.Text = "ucListItem1";
            this.liFuncInfo.Tapped += new System.EventHandler(this.liFuncInfo_Click);
            // 
            // liCHAInfo
            // 
            this.liCHAInfo.HeadText = "CH-A";
            this.liCHAInfo.LocalizableHeadTextKeyword = "";
            this.liCHAInfo.Location = new System.Drawing.Point(5, 240);
            this.liCHAInfo.Name = "liCHAInfo";
            this.liCHAInfo.Size = new System.Drawing.Size(530, 55);
            this.liCHAInfo.TabIndex = 3;
            this.liCHAInfo.Text = "ucListItem1";
            this.liCHAInfo.Tapped += new System.EventHandler(this.liCHAInfo_Click);
            // 
            // liCHBInfo
            // 
            this.liCHBInfo.HeadText = "CH-B";
            this.liCHBInfo.LocalizableHeadTextKeyword = "";
            this.liCHBInfo.Location = new System.Drawing.Point(5, 295);
            this.liCHBInfo.Name = "liCHBInfo";
            this.liCHBInfo.Size = new System.Drawing.Size(530, 55);
            this.liCHBInfo.TabIndex = 4;
            this.liCHBInfo.Text = "ucListItem1";
            this.liCHBInfo.Tapped += new System.EventHandler(this.liCHBInfo_Click);
            // 
            // liCombineUnit
            // 
            this.liCombineUnit.HeadText = "Unit";
            this.liCombineUnit.LocalizableHeadTextKeyword = "ATC_Unit";
            this.liCombineUnit.Location = new System.Drawing.Point(5, 130);
            this.liCombineUnit.Name = "liCombineUnit";
            this.liCombineUnit.Size = new System.Drawing.Size(530, 55);
            this.liCombineUnit.TabIndex = 5;
            this.liCombineUnit.Text = "ucListItem1";
            this.liCombineUnit.Tapped += new System.EventHandler(this.liCombineUnit_Click);
            // 
            // liCombineDecimals
            // 
            this.liCombineDecimals.HeadText = "Resolution";
            this.liCombineDecimals.LocalizableHeadTextKeyword = "ATC_Resolution";
            this.liCombineDecimals.Location = new System.Drawing.Point(5, 185);
            this.liCombineDecimals.Name = "liCombineDecimals";
            this.liCombineDecimals.Size = new System.Drawing.Size(530, 55);
            this.liCombineDecimals.TabIndex = 6;
            this.liCombineDecimals.Text = "ucListItem1";
            this.liCombineDecimals.Tapped += new System.EventHandler(this.liCombineDecimals_Click);
            // 
            // SetCombinationFuncForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liCombineDecimals);
            this.Controls.Add(this.liCombineUnit);
            this.Controls.Add(this.liCHBInfo);
            this.Controls.Add(this.liCHAInfo);
            this.Controls.Add(this.liFuncInfo);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SetCombinationFuncForm";
            this.Text = "SetCombinationFuncForm";
            this.ResumeLayout(false);

        }

        #endregion

        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucListItem liFuncInfo;
        private ALVENEX.Windows.Forms.ucListItem liCHAInfo;
        private ALVENEX.Windows.Forms.ucListItem liCHBInfo;
        private ALVENEX.Windows.Forms.ucListItem liCombineUnit;
        private ALVENEX.Windows.Forms.ucListItem liCombineDecimals;

    }
}
