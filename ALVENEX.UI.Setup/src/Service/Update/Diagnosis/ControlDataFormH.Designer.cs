namespace ALVENEX.UI.Setup.Service.Update.Diagnosis
{
    partial class ControlDataFormH
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ALVENEX.UI.Setup.Service.Update.Diagnosis.ControlDataFormH));
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.btnStartStop = new ALVENEX.Windows.Forms.ucToolButton();
            this.pnlPicture = new ALVENEX.Windows.Forms.ucPictureBox();
            this.lblHeatBoardTemp = new ALVENEX.Windows.Forms.ucFlexibleLable();
            this.lblHeatBoardPower = new ALVENEX.Windows.Forms.ucFlexibleLable();
            this.lblHeatBoardSet = new ALVENEX.Windows.Forms.ucFlexibleLable();
            this.lblMotorRateSet = new ALVENEX.Windows.Forms.ucFlexibleLable();
            this.lblHeatStickSet = new ALVENEX.Windows.Forms.ucFlexibleLable();
            this.lblFanRate = new ALVENEX.Windows.Forms.ucFlexibleLable();
            this.lblMotorRate = new ALVENEX.Windows.Forms.ucFlexibleLable();
            this.lblHeatStickPower = new ALVENEX.Windows.Forms.ucFlexibleLable();
            this.lblTankTemp = new ALVENEX.Windows.Forms.ucFlexibleLable();
            this.lblKcoupleTemp = new ALVENEX.Windows.Forms.ucFlexibleLable();
            this.lblACDC = new ALVENEX.Windows.Forms.ucFlexibleLable();
            this.ucFlexibleLable4 = new ALVENEX.Windows.Forms.ucFlexibleLable();
            this.lblSVSet = new ALVENEX.Windows.Forms.ucFlexibleLable();
            this.lblMainFanRate = new ALVENEX.Windows.Forms.ucFlexibleLable();
            this.lblBlowerSet = new ALVENEX.Windows.Forms.ucFlexibleLable();
            this.lblMainFanSet = new ALVENEX.Windows.Forms.ucFlexibleLable();
            this.lblManualSet = new ALVENEX.Windows.Forms.ucFlexibleLable();
            this.lblBlowerRate = new ALVENEX.Windows.Forms.ucFlexibleLable();
            this.ucTitleLabel1 = new ALVENEX.Windows.Forms.ucTitleLabel();
            this.ucTitleLabel2 = new ALVENEX.Windows.Forms.ucTitleLabel();
            this.ucTitleLabel3 = new ALVENEX.Windows.Forms.ucTitleLabel();
            this.ucTitleLabel4 = new ALVENEX.Windows.Forms.ucTitleLabel();
            this.ucTitleLabel5 = new ALVENEX.Windows.Forms.ucTitleLabel();
            this.lblPV = new ALVENEX.Windows.Forms.ucFlexibleLable();
            this.lblTa = new ALVENEX.Windows.Forms.ucTitleLabel();
            this.lblSlewRate = new ALVENEX.Windows.Forms.ucFlexibleLable();
            this.lblSlewRateC = new ALVENEX.Windows.Forms.ucFlexibleLable();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnStartStop);
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            // 
            // btnStartStop
            // 
            this.btnStartStop.Image = ((System.Drawing.Image)(resources.GetObject("btnStartStop.Image")));
            this.btnStartStop.IsUpBorder = true;
            this.btnStartStop.Location = new System.Drawing.Point(8, 396);
            this.btnStartStop.Name = "btnStartStop";
            this.btnStartStop.Size = new System.Drawing.Size(80, 80);
            this.btnStartStop.TabIndex = 11;
            this.btnStartStop.TransParent = false;
            this.btnStartStop.Tapped += new System.EventHandler(this.btnStartStop_Tapped);
            // 
            // pnlPicture
            // 
            this.pnlPicture.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pnlPicture.Image = ((System.Drawing.Image)(resources.GetObject("pnlPicture.Image")));
            this.pnlPicture.Location = new System.Drawing.Point(9, 14);
            this.pnlPicture.Name = "pnlPicture";
            this.pnlPicture.Size = new System.Drawing.Size(531, 409);
            this.pnlPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pnlPicture.TabIndex = 1;
            // 
            // lblHeatBoardTemp
            // 
            this.lblHeatBoardTemp.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblHeatBoardTemp.Border = false;
            this.lblHeatBoardTemp.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblHeatBoardTemp.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblHeatBoardTemp.HeadSecondRowText = "20℃";
            this.lblHeatBoardTemp.HeadText = "均温板原始温度";
            this.lblHeatBoardTemp.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.lblHeatBoardTemp.LocalizableHeadTextKeyword = "";
            this.lblHeatBoardTemp.Location = new System.Drawing.Point(22, 59);
            this.lblHeatBoardTemp.Name = "lblHeatBoardTemp";
            this.lblHeatBoardTemp.Size = new System.Drawing.Size(102, 36);
            this.lblHeatBoardTemp.TabIndex = 2;
            // 
            // lblHeatBoardPower
            // 
            this.lblHeatBoardPower.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblHeatBoardPower.Border = false;
            this.lblHeatBoardPower.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblHeatBoardPower.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblHeatBoardPower.HeadSecondRowText = "500W";
            this.lblHeatBoardPower.HeadText = "加热功率: ";
            this.lblHeatBoardPower.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.lblHeatBoardPower.LocalizableHeadTextKeyword = "";
            this.lblHeatBoardPower.Location = new System.Drawing.Point(19, 118);
            this.lblHeatBoardPower.Name = "lblHeatBoardPower";
            this.lblHeatBoardPower.Size = new System.Drawing.Size(94, 36);
            this.lblHeatBoardPower.TabIndex = 4;
            // 
            // lblHeatBoardSet
            // 
            this.lblHeatBoardSet.BackColor = System.Drawing.Color.Blue;
            this.lblHeatBoardSet.Border = false;
            this.lblHeatBoardSet.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold);
            this.lblHeatBoardSet.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblHeatBoardSet.HeadText = "1.00";
            this.lblHeatBoardSet.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.lblHeatBoardSet.LocalizableHeadTextKeyword = "";
            this.lblHeatBoardSet.Location = new System.Drawing.Point(72, 207);
            this.lblHeatBoardSet.Name = "lblHeatBoardSet";
            this.lblHeatBoardSet.Size = new System.Drawing.Size(121, 35);
            this.lblHeatBoardSet.TabIndex = 5;
            this.lblHeatBoardSet.TextFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblHeatBoardSet.Tapped += new System.EventHandler(this.ManualControlParams_Tapped);
            // 
            // lblMotorRateSet
            // 
            this.lblMotorRateSet.BackColor = System.Drawing.Color.Blue;
            this.lblMotorRateSet.Border = false;
            this.lblMotorRateSet.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Italic);
            this.lblMotorRateSet.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblMotorRateSet.HeadText = "1.00";
            this.lblMotorRateSet.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.lblMotorRateSet.LocalizableHeadTextKeyword = "";
            this.lblMotorRateSet.Location = new System.Drawing.Point(283, 207);
            this.lblMotorRateSet.Name = "lblMotorRateSet";
            this.lblMotorRateSet.Size = new System.Drawing.Size(114, 35);
            this.lblMotorRateSet.TabIndex = 6;
            this.lblMotorRateSet.TextFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblMotorRateSet.Tapped += new System.EventHandler(this.ManualControlParams_Tapped);
            // 
            // lblHeatStickSet
            // 
            this.lblHeatStickSet.BackColor = System.Drawing.Color.Blue;
            this.lblHeatStickSet.Border = false;
            this.lblHeatStickSet.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.lblHeatStickSet.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblHeatStickSet.HeadText = "1.00";
            this.lblHeatStickSet.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.lblHeatStickSet.LocalizableHeadTextKeyword = "";
            this.lblHeatStickSet.Location = new System.Drawing.Point(426, 207);
            this.lblHeatStickSet.Name = "lblHeatStickSet";
            this.lblHeatStickSet.Size = new System.Drawing.Size(107, 35);
            this.lblHeatStickSet.TabIndex = 7;
            this.lblHeatStickSet.TextFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblHeatStickSet.Tapped += new System.EventHandler(this.ManualControlParams_Tapped);
            // 
            // lblFanRate
            // 
            this.lblFanRate.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblFanRate.Border = false;
            this.lblFanRate.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblFanRate.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblFanRate.HeadSecondRowText = "2000rps";
            this.lblFanRate.HeadText = "散热风扇转速：";
            this.lblFanRate.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.lblFanRate.LocalizableHeadTextKeyword = "";
            this.lblFanRate.Location = new System.Drawing.Point(210, 178);
            this.lblFanRate.Name = "lblFanRate";
            this.lblFanRate.Size = new System.Drawing.Size(107, 39);
            this.lblFanRate.TabIndex = 8;
            // 
            // lblMotorRate
            // 
            this.lblMotorRate.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblMotorRate.Border = false;
            this.lblMotorRate.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblMotorRate.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblMotorRate.HeadSecondRowText = "2000rps";
            this.lblMotorRate.HeadText = "电机转速：";
            this.lblMotorRate.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.lblMotorRate.LocalizableHeadTextKeyword = "";
            this.lblMotorRate.Location = new System.Drawing.Point(338, 172);
            this.lblMotorRate.Name = "lblMotorRate";
            this.lblMotorRate.Size = new System.Drawing.Size(80, 32);
            this.lblMotorRate.TabIndex = 9;
            // 
            // lblHeatStickPower
            // 
            this.lblHeatStickPower.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblHeatStickPower.Border = false;
            this.lblHeatStickPower.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblHeatStickPower.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblHeatStickPower.HeadSecondRowText = "100W";
            this.lblHeatStickPower.HeadText = "加热功率";
            this.lblHeatStickPower.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.lblHeatStickPower.LocalizableHeadTextKeyword = "";
            this.lblHeatStickPower.Location = new System.Drawing.Point(453, 158);
            this.lblHeatStickPower.Name = "lblHeatStickPower";
            this.lblHeatStickPower.Size = new System.Drawing.Size(80, 39);
            this.lblHeatStickPower.TabIndex = 10;
            // 
            // lblTankTemp
            // 
            this.lblTankTemp.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblTankTemp.Border = false;
            this.lblTankTemp.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblTankTemp.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblTankTemp.HeadSecondRowText = "20℃";
            this.lblTankTemp.HeadText = "槽内温度";
            this.lblTankTemp.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.lblTankTemp.LocalizableHeadTextKeyword = "";
            this.lblTankTemp.Location = new System.Drawing.Point(452, 107);
            this.lblTankTemp.Name = "lblTankTemp";
            this.lblTankTemp.Size = new System.Drawing.Size(83, 39);
            this.lblTankTemp.TabIndex = 11;
            // 
            // lblKcoupleTemp
            // 
            this.lblKcoupleTemp.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblKcoupleTemp.Border = false;
            this.lblKcoupleTemp.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblKcoupleTemp.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblKcoupleTemp.HeadSecondRowText = "20℃";
            this.lblKcoupleTemp.HeadText = "超温K偶";
            this.lblKcoupleTemp.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.lblKcoupleTemp.LocalizableHeadTextKeyword = "";
            this.lblKcoupleTemp.Location = new System.Drawing.Point(453, 48);
            this.lblKcoupleTemp.Name = "lblKcoupleTemp";
            this.lblKcoupleTemp.Size = new System.Drawing.Size(84, 38);
            this.lblKcoupleTemp.TabIndex = 12;
            // 
            // lblACDC
            // 
            this.lblACDC.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblACDC.Border = false;
            this.lblACDC.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblACDC.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblACDC.HeadSecondRowText = "dc54464646464444444";
            this.lblACDC.HeadText = "ac220V/50hz/1.02A";
            this.lblACDC.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.lblACDC.LocalizableHeadTextKeyword = "";
            this.lblACDC.Location = new System.Drawing.Point(14, 278);
            this.lblACDC.Name = "lblACDC";
            this.lblACDC.Size = new System.Drawing.Size(173, 43);
            this.lblACDC.TabIndex = 13;
            // 
            // ucFlexibleLable4
            // 
            this.ucFlexibleLable4.Border = false;
            this.ucFlexibleLable4.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.ucFlexibleLable4.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.ucFlexibleLable4.HeadText = "ac220 50  1.02";
            this.ucFlexibleLable4.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.ucFlexibleLable4.LocalizableHeadTextKeyword = "";
            this.ucFlexibleLable4.Location = new System.Drawing.Point(255, 236);
            this.ucFlexibleLable4.Name = "ucFlexibleLable4";
            this.ucFlexibleLable4.Size = new System.Drawing.Size(159, 25);
            this.ucFlexibleLable4.TabIndex = 16;
            // 
            // lblSVSet
            // 
            this.lblSVSet.BackColor = System.Drawing.Color.Blue;
            this.lblSVSet.Border = false;
            this.lblSVSet.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblSVSet.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblSVSet.HeadText = "SV:";
            this.lblSVSet.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.lblSVSet.LocalizableHeadTextKeyword = "";
            this.lblSVSet.Location = new System.Drawing.Point(14, 383);
            this.lblSVSet.Name = "lblSVSet";
            this.lblSVSet.Size = new System.Drawing.Size(180, 35);
            this.lblSVSet.TabIndex = 17;
            this.lblSVSet.TailText = "130℃";
            this.lblSVSet.TextFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblSVSet.Tapped += new System.EventHandler(this.lblSVSet_Tapped);
            // 
            // lblMainFanRate
            // 
            this.lblMainFanRate.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblMainFanRate.Border = false;
            this.lblMainFanRate.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblMainFanRate.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblMainFanRate.HeadText = "4000 rpm";
            this.lblMainFanRate.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.lblMainFanRate.LocalizableHeadTextKeyword = "";
            this.lblMainFanRate.Location = new System.Drawing.Point(441, 356);
            this.lblMainFanRate.Name = "lblMainFanRate";
            this.lblMainFanRate.Size = new System.Drawing.Size(87, 25);
            this.lblMainFanRate.TabIndex = 24;
            // 
            // lblBlowerSet
            // 
            this.lblBlowerSet.BackColor = System.Drawing.Color.Blue;
            this.lblBlowerSet.Border = false;
            this.lblBlowerSet.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.lblBlowerSet.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblBlowerSet.HeadText = "1.00";
            this.lblBlowerSet.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.lblBlowerSet.LocalizableHeadTextKeyword = "";
            this.lblBlowerSet.Location = new System.Drawing.Point(267, 383);
            this.lblBlowerSet.Name = "lblBlowerSet";
            this.lblBlowerSet.Size = new System.Drawing.Size(100, 35);
            this.lblBlowerSet.TabIndex = 25;
            this.lblBlowerSet.TextFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblBlowerSet.Tapped += new System.EventHandler(this.ManualControlParams_Tapped);
            // 
            // lblMainFanSet
            // 
            this.lblMainFanSet.BackColor = System.Drawing.Color.Blue;
            this.lblMainFanSet.Border = false;
            this.lblMainFanSet.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.lblMainFanSet.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblMainFanSet.HeadText = "0.80";
            this.lblMainFanSet.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.lblMainFanSet.LocalizableHeadTextKeyword = "";
            this.lblMainFanSet.Location = new System.Drawing.Point(437, 384);
            this.lblMainFanSet.Name = "lblMainFanSet";
            this.lblMainFanSet.Size = new System.Drawing.Size(100, 35);
            this.lblMainFanSet.TabIndex = 26;
            this.lblMainFanSet.TextFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblMainFanSet.Tapped += new System.EventHandler(this.ManualControlParams_Tapped);
            // 
            // lblManualSet
            // 
            this.lblManualSet.BackColor = System.Drawing.Color.Blue;
            this.lblManualSet.Border = false;
            this.lblManualSet.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblManualSet.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblManualSet.HeadText = "Manual";
            this.lblManualSet.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.lblManualSet.LocalizableHeadTextKeyword = "";
            this.lblManualSet.Location = new System.Drawing.Point(351, 430);
            this.lblManualSet.Name = "lblManualSet";
            this.lblManualSet.Size = new System.Drawing.Size(181, 35);
            this.lblManualSet.TabIndex = 27;
            this.lblManualSet.TextFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblManualSet.Tapped += new System.EventHandler(this.btn_ManualControl_Tapped);
            // 
            // lblBlowerRate
            // 
            this.lblBlowerRate.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblBlowerRate.Border = false;
            this.lblBlowerRate.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblBlowerRate.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblBlowerRate.HeadText = "4000 rpm";
            this.lblBlowerRate.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.lblBlowerRate.LocalizableHeadTextKeyword = "";
            this.lblBlowerRate.Location = new System.Drawing.Point(272, 355);
            this.lblBlowerRate.Name = "lblBlowerRate";
            this.lblBlowerRate.Size = new System.Drawing.Size(87, 25);
            this.lblBlowerRate.TabIndex = 28;
            // 
            // ucTitleLabel1
            // 
            this.ucTitleLabel1.BackColor = System.Drawing.SystemColors.ControlText;
            this.ucTitleLabel1.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.ucTitleLabel1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ucTitleLabel1.HeadText = "均温板";
            this.ucTitleLabel1.LocalizableHeadTextKeyword = "";
            this.ucTitleLabel1.Location = new System.Drawing.Point(15, 19);
            this.ucTitleLabel1.Name = "ucTitleLabel1";
            this.ucTitleLabel1.Size = new System.Drawing.Size(90, 20);
            this.ucTitleLabel1.TabIndex = 30;
            this.ucTitleLabel1.Text = "ucTitleLabel1";
            // 
            // ucTitleLabel2
            // 
            this.ucTitleLabel2.BackColor = System.Drawing.SystemColors.ControlText;
            this.ucTitleLabel2.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.ucTitleLabel2.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ucTitleLabel2.HeadText = "搅拌区";
            this.ucTitleLabel2.LocalizableHeadTextKeyword = "";
            this.ucTitleLabel2.Location = new System.Drawing.Point(209, 18);
            this.ucTitleLabel2.Name = "ucTitleLabel2";
            this.ucTitleLabel2.Size = new System.Drawing.Size(90, 20);
            this.ucTitleLabel2.TabIndex = 31;
            this.ucTitleLabel2.Text = "ucTitleLabel2";
            // 
            // ucTitleLabel3
            // 
            this.ucTitleLabel3.BackColor = System.Drawing.SystemColors.ControlText;
            this.ucTitleLabel3.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.ucTitleLabel3.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ucTitleLabel3.HeadText = "系统";
            this.ucTitleLabel3.LocalizableHeadTextKeyword = "";
            this.ucTitleLabel3.Location = new System.Drawing.Point(12, 256);
            this.ucTitleLabel3.Name = "ucTitleLabel3";
            this.ucTitleLabel3.Size = new System.Drawing.Size(90, 20);
            this.ucTitleLabel3.TabIndex = 32;
            this.ucTitleLabel3.Text = "ucTitleLabel3";
            // 
            // ucTitleLabel4
            // 
            this.ucTitleLabel4.BackColor = System.Drawing.SystemColors.ControlText;
            this.ucTitleLabel4.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.ucTitleLabel4.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ucTitleLabel4.HeadText = "鼓风机";
            this.ucTitleLabel4.LocalizableHeadTextKeyword = "";
            this.ucTitleLabel4.Location = new System.Drawing.Point(269, 257);
            this.ucTitleLabel4.Name = "ucTitleLabel4";
            this.ucTitleLabel4.Size = new System.Drawing.Size(90, 20);
            this.ucTitleLabel4.TabIndex = 33;
            this.ucTitleLabel4.Text = "ucTitleLabel4";
            // 
            // ucTitleLabel5
            // 
            this.ucTitleLabel5.BackColor = System.Drawing.SystemColors.ControlText;
            this.ucTitleLabel5.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.ucTitleLabel5.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ucTitleLabel5.HeadText = "主风扇";
            this.ucTitleLabel5.LocalizableHeadTextKeyword = "";
            this.ucTitleLabel5.Location = new System.Drawing.Point(440, 257);
            this.ucTitleLabel5.Name = "ucTitleLabel5";
            this.ucTitleLabel5.Size = new System.Drawing.Size(90, 20);
            this.ucTitleLabel5.TabIndex = 34;
            this.ucTitleLabel5.Text = "ucTitleLabel5";
            // 
            // lblPV
            // 
            this.lblPV.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.lblPV.Border = false;
            this.lblPV.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblPV.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblPV.HeadText = "PV:";
            this.lblPV.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.lblPV.LocalizableHeadTextKeyword = "";
            this.lblPV.Location = new System.Drawing.Point(14, 346);
            this.lblPV.Name = "lblPV";
            this.lblPV.Size = new System.Drawing.Size(180, 35);
            this.lblPV.TabIndex = 15;
            this.lblPV.TailText = "130";
            this.lblPV.TailTextColor = System.Drawing.Color.White;
            this.lblPV.TextFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            // 
            // lblTa
            // 
            this.lblTa.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblTa.DrawTitleBack = false;
            this.lblTa.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblTa.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblTa.HeadText = "123456";
            this.lblTa.LocalizableHeadTextKeyword = "";
            this.lblTa.Location = new System.Drawing.Point(18, 316);
            this.lblTa.Name = "lblTa";
            this.lblTa.Size = new System.Drawing.Size(175, 23);
            this.lblTa.TabIndex = 36;
            this.lblTa.Text = "ucTitleLabel6";
            // 
            // lblSlewRate
            // 
            this.lblSlewRate.BackColor = System.Drawing.Color.Blue;
            this.lblSlewRate.Border = false;
            this.lblSlewRate.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblSlewRate.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblSlewRate.HeadText = "SlewRate";
            this.lblSlewRate.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.lblSlewRate.LocalizableHeadTextKeyword = "";
            this.lblSlewRate.Location = new System.Drawing.Point(15, 430);
            this.lblSlewRate.Name = "lblSlewRate";
            this.lblSlewRate.Size = new System.Drawing.Size(180, 35);
            this.lblSlewRate.TabIndex = 38;
            this.lblSlewRate.TailText = "130℃";
            this.lblSlewRate.TextFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblSlewRate.Tapped += new System.EventHandler(this.lblSlewRate_Tapped);
            // 
            // lblSlewRateC
            // 
            this.lblSlewRateC.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblSlewRateC.Border = false;
            this.lblSlewRateC.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblSlewRateC.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblSlewRateC.HeadText = "控温速率：1℃/S";
            this.lblSlewRateC.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.lblSlewRateC.LocalizableHeadTextKeyword = "";
            this.lblSlewRateC.Location = new System.Drawing.Point(355, 20);
            this.lblSlewRateC.Name = "lblSlewRateC";
            this.lblSlewRateC.Size = new System.Drawing.Size(146, 19);
            this.lblSlewRateC.TabIndex = 40;
            // 
            // ControlDataFormH
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.lblTa);
            this.Controls.Add(this.ucTitleLabel1);
            this.Controls.Add(this.lblHeatBoardTemp);
            this.Controls.Add(this.lblHeatStickSet);
            this.Controls.Add(this.lblMotorRateSet);
            this.Controls.Add(this.lblFanRate);
            this.Controls.Add(this.lblHeatBoardPower);
            this.Controls.Add(this.lblHeatStickPower);
            this.Controls.Add(this.lblSlewRateC);
            this.Controls.Add(this.lblKcoupleTemp);
            this.Controls.Add(this.lblPV);
            this.Controls.Add(this.ucTitleLabel3);
            this.Controls.Add(this.lblMotorRate);
            this.Controls.Add(this.ucTitleLabel5);
            this.Controls.Add(this.lblManualSet);
            this.Controls.Add(this.lblBlowerRate);
            this.Controls.Add(this.lblMainFanSet);
            this.Controls.Add(this.ucTitleLabel2);
            this.Controls.Add(this.lblMainFanRate);
            this.Controls.Add(this.ucTitleLabel4);
            this.Controls.Add(this.lblBlowerSet);
            this.Controls.Add(this.lblSlewRate);
            this.Controls.Add(this.lblTankTemp);
            this.Controls.Add(this.lblSVSet);
            this.Controls.Add(this.lblHeatBoardSet);
            this.Controls.Add(this.lblACDC);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.pnlPicture);
            this.Controls.Add(this.ucFlexibleLable4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ControlDataFormH";
            this.Text = "Setup_ControllerDataForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ControllerDataHighForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucPictureBox pnlPicture;
        private ALVENEX.Windows.Forms.ucFlexibleLable lblHeatBoardTemp;
        private ALVENEX.Windows.Forms.ucFlexibleLable lblHeatBoardPower;
        private ALVENEX.Windows.Forms.ucFlexibleLable lblHeatBoardSet;
        private ALVENEX.Windows.Forms.ucFlexibleLable lblMotorRateSet;
        private ALVENEX.Windows.Forms.ucFlexibleLable lblHeatStickSet;
        private ALVENEX.Windows.Forms.ucFlexibleLable lblFanRate;
        private ALVENEX.Windows.Forms.ucFlexibleLable lblMotorRate;
        private ALVENEX.Windows.Forms.ucFlexibleLable lblHeatStickPower;
        private ALVENEX.Windows.Forms.ucFlexibleLable lblTankTemp;
        private ALVENEX.Windows.Forms.ucFlexibleLable lblKcoupleTemp;
        private ALVENEX.Windows.Forms.ucFlexibleLable lblACDC;
        private ALVENEX.Module.Controller.Controller controller = ALVENEX.Module.Controller.Controller.Entity;
        private ALVENEX.Windows.Forms.ucFlexibleLable ucFlexibleLable4;
        private ALVENEX.Windows.Forms.ucFlexibleLable lblSVSet;
        private ALVENEX.Windows.Forms.ucFlexibleLable lblMainFanRate;
        private ALVENEX.Windows.Forms.ucFlexibleLable lblBlowerSet;
        private ALVENEX.Windows.Forms.ucFlexibleLable lblMainFanSet;
        private ALVENEX.Windows.Forms.ucFlexibleLable lblManualSet;
        private ALVENEX.Windows.Forms.ucFlexibleLable lblBlowerRate;
        private ALVENEX.Windows.Forms.ucToolButton btnStartStop;
        private ALVENEX.Windows.Forms.ucTitleLabel ucTitleLabel1;
        private ALVENEX.Windows.Forms.ucTitleLabel ucTitleLabel2;
        private ALVENEX.Windows.Forms.ucTitleLabel ucTitleLabel3;
        private ALVENEX.Windows.Forms.ucTitleLabel ucTitleLabel4;
        private ALVENEX.Windows.Forms.ucTitleLabel ucTitleLabel5;
        private ALVENEX.Windows.Forms.ucFlexibleLable lblPV;
        private ALVENEX.Windows.Forms.ucTitleLabel lblTa;
        private ALVENEX.Windows.Forms.ucFlexibleLable lblSlewRate;
        private ALVENEX.Windows.Forms.ucFlexibleLable lblSlewRateC;
    }
}
