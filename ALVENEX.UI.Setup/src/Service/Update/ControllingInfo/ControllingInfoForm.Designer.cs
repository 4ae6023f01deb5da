namespace ALVENEX.UI.Setup.Service.Update.ControllingInfo
{
    partial class ControllingInfoForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.UI.Components.ucTitleBar titleBar;
		private ALVENEX.Windows.Forms.ucPanel pnl;

		private ALVENEX.Windows.Forms.ucListItem liExpansionValveOpening;
		private ALVENEX.Windows.Forms.ucListItem liMainFanSpeed;
		private ALVENEX.Windows.Forms.ucListItem liSuctionPressure;
		private ALVENEX.Windows.Forms.ucListItem liExhaustPressure;
		private ALVENEX.Windows.Forms.ucListItem liSuctionTemp;
		private ALVENEX.Windows.Forms.ucListItem liExhaustTemp;
		private ALVENEX.Windows.Forms.ucListItem liPumpInletTemp;
		private ALVENEX.Windows.Forms.ucListItem liAirInletTemp;
        private ALVENEX.Windows.Forms.ucListItem liAPM;

		private int _temDecimals = 4;
		private int _elecDecimals = 6;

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

        #region Windows Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.toolBar = new ALVENEX.UI.Components.ucToolBar();
			this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
			this.pnl = new ALVENEX.Windows.Forms.ucPanel();
			this.liExpansionValveOpening = new ALVENEX.Windows.Forms.ucListItem();
			this.liExhaustPressure = new ALVENEX.Windows.Forms.ucListItem();
			this.liSuctionPressure = new ALVENEX.Windows.Forms.ucListItem();
			this.liMainFanSpeed = new ALVENEX.Windows.Forms.ucListItem();
			this.liSuctionTemp = new ALVENEX.Windows.Forms.ucListItem();
			this.liExhaustTemp = new ALVENEX.Windows.Forms.ucListItem();
			this.liPumpInletTemp = new ALVENEX.Windows.Forms.ucListItem();
			this.liAirInletTemp = new ALVENEX.Windows.Forms.ucListItem();
            this.liAPM = new ALVENEX.Windows.Forms.ucListItem();
			this.pnl.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolBar
			// 
			this.toolBar.AutoScroll = true;
			this.toolBar.Location = new System.Drawing.Point(540, 0);
			this.toolBar.Name = "toolBar";
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "Controlling Info";
			// 
			// pnl
			// 
			this.pnl.AutoScroll = true;
			this.pnl.Controls.Add(this.liMainFanSpeed);
			this.pnl.Controls.Add(this.liSuctionPressure);
			this.pnl.Controls.Add(this.liExhaustPressure);
			this.pnl.Controls.Add(this.liExpansionValveOpening);
			this.pnl.Controls.Add(this.liSuctionTemp);
			this.pnl.Controls.Add(this.liExhaustTemp);
			this.pnl.Controls.Add(this.liPumpInletTemp);
			this.pnl.Controls.Add(this.liAirInletTemp);
            this.pnl.Controls.Add(this.liAPM);
			this.pnl.Location = new System.Drawing.Point(0, 55);
			this.pnl.Name = "pnl";
			this.pnl.Size = new System.Drawing.Size(540, 425);
			// 
			// liExpansionValveOpening
			// 
			this.liExpansionValveOpening.HeadText = "ExpansionValveOpening(0~-1)";
			this.liExpansionValveOpening.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.Custom;
			this.liExpansionValveOpening.LocalizableHeadTextKeyword = "";
			this.liExpansionValveOpening.Location = new System.Drawing.Point(0, 0);
			this.liExpansionValveOpening.Name = "liExpansionValveOpening";
			this.liExpansionValveOpening.Size = new System.Drawing.Size(536, 40);
			this.liExpansionValveOpening.TabIndex = 1;
			// 
			// liExhaustPressure
			// 
			this.liExhaustPressure.HeadText = "ExhaustPressure(MPa)";
			this.liExhaustPressure.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.Custom;
			this.liExhaustPressure.LocalizableHeadTextKeyword = "";
			this.liExhaustPressure.Location = new System.Drawing.Point(0, 120);
			this.liExhaustPressure.Name = "liExhaustPressure";
			this.liExhaustPressure.Size = new System.Drawing.Size(536, 40);
			this.liExhaustPressure.TabIndex = 2;
			// 
			// liSuctionPressure
			// 
			this.liSuctionPressure.HeadText = "SuctionPressure(MPa)";
			this.liSuctionPressure.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.Custom;
			this.liSuctionPressure.LocalizableHeadTextKeyword = "";
			this.liSuctionPressure.Location = new System.Drawing.Point(0, 80);
			this.liSuctionPressure.Name = "liSuctionPressure";
			this.liSuctionPressure.Size = new System.Drawing.Size(536, 40);
			this.liSuctionPressure.TabIndex = 3;
			// 
			// liMainFanSpeed
			// 
			this.liMainFanSpeed.HeadText = "MainFanSpeed";
			this.liMainFanSpeed.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.Custom;
			this.liMainFanSpeed.LocalizableHeadTextKeyword = "";
			this.liMainFanSpeed.Location = new System.Drawing.Point(0, 40);
			this.liMainFanSpeed.Name = "liMainFanSpeed";
			this.liMainFanSpeed.Size = new System.Drawing.Size(536, 40);
			this.liMainFanSpeed.TabIndex = 4;
			// 
			// liSuctionTemp
			// 
			this.liSuctionTemp.HeadText = "SuctionTemp(℃)";
			this.liSuctionTemp.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.Custom;
			this.liSuctionTemp.LocalizableHeadTextKeyword = "";
			this.liSuctionTemp.Location = new System.Drawing.Point(0, 160);
			this.liSuctionTemp.Name = "liSuctionTemp";
			this.liSuctionTemp.Size = new System.Drawing.Size(536, 40);
			this.liSuctionTemp.TabIndex = 5;
			// 
			// liExhaustTemp
			// 
			this.liExhaustTemp.HeadText = "ExhaustTemp(℃)";
			this.liExhaustTemp.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.Custom;
			this.liExhaustTemp.LocalizableHeadTextKeyword = "";
			this.liExhaustTemp.Location = new System.Drawing.Point(0, 200);
			this.liExhaustTemp.Name = "liExhaustTemp";
			this.liExhaustTemp.Size = new System.Drawing.Size(536, 40);
			this.liExhaustTemp.TabIndex = 6;
			// 
			// liPumpInletTemp
			// 
			this.liPumpInletTemp.HeadText = "PumpInletTemp(℃)";
			this.liPumpInletTemp.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.Custom;
			this.liPumpInletTemp.LocalizableHeadTextKeyword = "";
			this.liPumpInletTemp.Location = new System.Drawing.Point(0, 240);
			this.liPumpInletTemp.Name = "liPumpInletTemp";
			this.liPumpInletTemp.Size = new System.Drawing.Size(536, 40);
			this.liPumpInletTemp.TabIndex = 7;
			// 
			// liAirInletTemp
			// 
			this.liAirInletTemp.HeadText = "AirInletTemp(℃)";
			this.liAirInletTemp.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.Custom;
            this.liAirInletTemp.LocalizableHeadTextKeyword = "";
			this.liAirInletTemp.Location = new System.Drawing.Point(0, 280);
			this.liAirInletTemp.Name = "liAirInletTemp";
			this.liAirInletTemp.Size = new System.Drawing.Size(536, 40);
			this.liAirInletTemp.TabIndex = 8;
            // 
            // liAPM
            // 
            this.liAPM.HeadText = "APM(kPa.a)";
            this.liAPM.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.Custom;
            this.liAPM.LocalizableHeadTextKeyword = "";
            this.liAPM.Location = new System.Drawing.Point(0, 320);
            this.liAPM.Name = "liMainFanSpeed";
            this.liAPM.Size = new System.Drawing.Size(536, 40);
            this.liAPM.TabIndex = 4;
            // 
            // ControllingInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.pnl);
            this.Controls.Add(this.titleBar);
			this.Controls.Add(this.toolBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ControllingInfoForm";
			this.Text = "ControllingInfoForm";
			this.pnl.ResumeLayout(false);
			this.ResumeLayout(false);

        }

        #endregion
    }
}
