using ALVENEX.Resources;
namespace ALVENEX.Apps.Annealing
{
    partial class ConfigForm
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
            this.liSensor = new ALVENEX.Windows.Forms.ucListItem();
            this.liHeat = new ALVENEX.Windows.Forms.ucListItem();
            this.liTime = new ALVENEX.Windows.Forms.ucListItem();
            this.liCooling = new ALVENEX.Windows.Forms.ucListItem();
            this.liCoolRate = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.liRate = new ALVENEX.Windows.Forms.ucListItem();
            this.btnEdit = new ALVENEX.Windows.Forms.ucToolButton();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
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
            this.toolBar.TabIndex = 1;
            // 
            // liSensor
            // 
            this.liSensor.LocalizableHeadTextKeyword = "Annealing_SensorName";
            this.liSensor.Location = new System.Drawing.Point(0, 60);
            this.liSensor.Name = "liSensor";
            this.liSensor.Size = new System.Drawing.Size(540, 60);
            this.liSensor.TabIndex = 2;
            // 
            // liHeat
            // 
            this.liHeat.LocalizableHeadTextKeyword = "Applications_Annealing_AnnealingTemperature";
            this.liHeat.Location = new System.Drawing.Point(0, 120);
            this.liHeat.Name = "liHeat";
            this.liHeat.Size = new System.Drawing.Size(540, 60);
            this.liHeat.TabIndex = 3;
            // 
            // liTime
            // 
            this.liTime.LocalizableHeadTextKeyword = "Applications_Annealing_AnnealingTime";
            this.liTime.Location = new System.Drawing.Point(0, 180);
            this.liTime.Name = "liTime";
            this.liTime.Size = new System.Drawing.Size(540, 60);
            this.liTime.TabIndex = 4;
            // 
            // liCooling
            // 
            this.liCooling.LocalizableHeadTextKeyword = "Applications_Annealing_CoolingTemperature";
            this.liCooling.Location = new System.Drawing.Point(0, 240);
            this.liCooling.Name = "liCooling";
            this.liCooling.Size = new System.Drawing.Size(540, 60);
            this.liCooling.TabIndex = 5;
            // 
            // liCoolRate
            // 
            this.liCoolRate.Border = true;
            this.liCoolRate.LocalizableHeadTextKeyword = "ATC_Controller_TRate";
            this.liCoolRate.LocalizeableOptionsTextKeywords = null;
            this.liCoolRate.Location = new System.Drawing.Point(0, 300);
            this.liCoolRate.Name = "liCoolRate";
            this.liCoolRate.OptionCount = 2;
            this.liCoolRate.OptionsTexts = new string[] {
        StringsManager.GetString("Annealing_Cooling_Fast"),
        StringsManager.GetString("Annealing_Cooling_Slow")};
            this.liCoolRate.Size = new System.Drawing.Size(540, 60);
            this.liCoolRate.TabIndex = 6;
            this.liCoolRate.Text = "ucListOptionsItem1";
            // 
            // liRate
            // 
            this.liRate.LocalizableHeadTextKeyword = "ATC_Controller_TRate";
            this.liRate.Location = new System.Drawing.Point(0, 300);
            this.liRate.Name = "liRate";
            this.liRate.Size = new System.Drawing.Size(540, 60);
            this.liRate.TabIndex = 7;
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(10, 90);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(80, 80);
            this.btnEdit.Tapped += new System.EventHandler(this.btnEdit_Tapped);
            this.toolBar.Controls.Add(this.btnEdit);
            // 
            // ConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.AddRange(new System.Windows.Forms.Control[]
            {
                    this.liRate,
                    this.liCoolRate,
                    this.liCooling,
                    this.liTime,
                    this.liHeat,
                    this.liSensor,
                    this.toolBar,
                    this.titleBar
            });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ConfigForm";
            this.Text = "ConfigForm";
            this.ResumeLayout(false);

        }

        #endregion
        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucListItem liSensor;
        private ALVENEX.Windows.Forms.ucListItem liHeat;
        private ALVENEX.Windows.Forms.ucListItem liTime;
        private ALVENEX.Windows.Forms.ucListItem liCooling;
        private ALVENEX.Windows.Forms.ucListOptionsItem liCoolRate;
        private ALVENEX.Windows.Forms.ucListItem liRate;
        private ALVENEX.Windows.Forms.ucToolButton btnEdit;

    }
}
