namespace ALVENEX.UI.Base.Main.ChannelChange
{
    partial class RTDSetupForm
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

        private void InitializeComponent()
        {
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.liRTDSensor = new ALVENEX.Windows.Forms.ucListItem();
            this.liWires = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.SuspendLayout();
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
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            // 
            // liRTDSensor
            // 
            this.liRTDSensor.HeadText = "Sensor";
            this.liRTDSensor.LocalizableHeadTextKeyword = "";
            this.liRTDSensor.Location = new System.Drawing.Point(5, 55);
            this.liRTDSensor.Name = "liRTDSensor";
            this.liRTDSensor.Size = new System.Drawing.Size(530, 55);
            this.liRTDSensor.TabIndex = 2;
            this.liRTDSensor.Tapped += new System.EventHandler(this.liRTDSensor_Click);
            // 
            // liWires
            // 
            this.liWires.Border = true;
            this.liWires.HeadText = "Wires";
            this.liWires.LocalizableHeadTextKeyword = "";
            this.liWires.LocalizeableOptionsTextKeywords = null;
            this.liWires.Location = new System.Drawing.Point(5, 110);
            this.liWires.Name = "liWires";
            this.liWires.OptionCount = 3;
            this.liWires.OptionsTexts = new string[] {
        "2",
        "3",
        "4"};
            this.liWires.Size = new System.Drawing.Size(530, 55);
            this.liWires.TabIndex = 3;
            this.liWires.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.lstWires_OnOptionsSelectedChanged);
            // 
            // RTDSetupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liWires);
            this.Controls.Add(this.liRTDSensor);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RTDSetupForm";
            this.Text = "RTDSetupForm";
            this.ResumeLayout(false);
        }

        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.Windows.Forms.ucListItem liRTDSensor;
        private ALVENEX.Windows.Forms.ucListOptionsItem liWires;
    }
}
