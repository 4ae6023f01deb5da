namespace ALVENEX.UI.Base.Main.ChannelChange
{
    partial class RTDAttachSetupForm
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
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.liWires = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.liRTDSensor1 = new ALVENEX.Windows.Forms.ucListItem();
            this.liRTDSensor2 = new ALVENEX.Windows.Forms.ucListItem();
            this.btnAttach = new ALVENEX.Windows.Forms.ucButton();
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
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // liWires
            // 
            this.liWires.Border = true;
            this.liWires.HeadText = "Wires";
            this.liWires.LocalizableHeadTextKeyword = "ATC_Sensor_Wires";
            this.liWires.LocalizeableOptionsTextKeywords = null;
            this.liWires.Location = new System.Drawing.Point(5, 170);
            this.liWires.Name = "liWires";
            this.liWires.OptionCount = 3;
            this.liWires.OptionsTexts = new string[] {
        "2",
        "3",
        "4"};
            this.liWires.Size = new System.Drawing.Size(530, 55);
            this.liWires.TabIndex = 8;
            this.liWires.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.lstWires_OnOptionsSelectedChanged);
            // 
            // liRTDSensor1
            // 
            this.liRTDSensor1.HeadImageVisible = true;
            this.liRTDSensor1.HeadText = "Sensor type";
            this.liRTDSensor1.LocalizableHeadTextKeyword = "ATC_Sensor_SensorType";
            this.liRTDSensor1.Location = new System.Drawing.Point(5, 60);
            this.liRTDSensor1.Name = "liRTDSensor1";
            this.liRTDSensor1.Size = new System.Drawing.Size(466, 55);
            this.liRTDSensor1.TabIndex = 7;
            this.liRTDSensor1.Tapped += new System.EventHandler(this.liRTDSensor1_Click);
            // 
            // liRTDSensor2
            // 
            this.liRTDSensor2.HeadImageVisible = true;
            this.liRTDSensor2.HeadText = "Sensor type";
            this.liRTDSensor2.LocalizableHeadTextKeyword = "ATC_Sensor_SensorType";
            this.liRTDSensor2.Location = new System.Drawing.Point(5, 115);
            this.liRTDSensor2.Name = "liRTDSensor2";
            this.liRTDSensor2.Size = new System.Drawing.Size(466, 55);
            this.liRTDSensor2.TabIndex = 7;
            this.liRTDSensor2.Tapped += new System.EventHandler(this.liRTDSensor2_Click);
            // 
            // btnAttach
            // 
            this.btnAttach.Location = new System.Drawing.Point(472, 60);
            this.btnAttach.Name = "btnAttach";
            this.btnAttach.Size = new System.Drawing.Size(63, 110);
            this.btnAttach.TabIndex = 10;
            this.btnAttach.TransParent = true;
            this.btnAttach.Tapped += new System.EventHandler(this.btnAttach_Click);
            // 
            // RTDAttachSetupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.btnAttach);
            this.Controls.Add(this.liRTDSensor2);
            this.Controls.Add(this.liRTDSensor1);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.liWires);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RTDAttachSetupForm";
            this.Text = "RTDAttachSetupForm";
            this.ResumeLayout(false);
        }

        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucListOptionsItem liWires;
        private ALVENEX.Windows.Forms.ucListItem liRTDSensor1;
        private ALVENEX.Windows.Forms.ucListItem liRTDSensor2;
        private ALVENEX.Windows.Forms.ucButton btnAttach;
    }
}
