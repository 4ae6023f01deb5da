namespace ALVENEX.UI.Base.Main.ElectricChannels
{
    partial class ElectricChannelSettingForm
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.liItem = new ALVENEX.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // titleBar
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // toolBar
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // liItem
            this.liItem.HeadText = "Quantity";
            this.liItem.LocalizableHeadTextKeyword = "ATC_Electricity_Settings_Quantity";
            this.liItem.Location = new System.Drawing.Point(5, 55);
            this.liItem.Name = "liItem";
            this.liItem.Size = new System.Drawing.Size(530, 55);
            this.liItem.TabIndex = 2;
            this.liItem.Tapped += new System.EventHandler(this.liItem_Click);
            // ElectricChannelSettingForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liItem);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ElectricChannelSettingForm";
            this.Text = "ElectricChannelSettingForm";
            this.ResumeLayout(false);
        }

        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucListItem liItem;

        internal bool IsAttached
        {
            get { return _IsAttached; }
            set { _IsAttached = value; }
        }
        private bool _IsAttached;

        public ALVENEX.Module.Electric.Parameters.ElectricChannelParams CHParams
        {
            get { return _CHParams; }
            private set { _CHParams = value; }
        }
        private ALVENEX.Module.Electric.Parameters.ElectricChannelParams _CHParams;

        public ALVENEX.Module.Electric.ElectricalChannel CH
        {
            get;
            private set;
        }
    }
}
