namespace ALVENEX.UI.Setup
{
    partial class InformationForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.liElectricity = new ALVENEX.Windows.Forms.ucListItem();
            this.liPower = new ALVENEX.Windows.Forms.ucListItem();
            this.liController = new ALVENEX.Windows.Forms.ucListItem();
            this.liMain = new ALVENEX.Windows.Forms.ucListItem();
            this.liSystem = new ALVENEX.Windows.Forms.ucListItem();
            this.liWifi = new ALVENEX.Windows.Forms.ucListItem();
            this.liHost = new ALVENEX.Windows.Forms.ucListItem();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.liBT = new ALVENEX.Windows.Forms.ucListItem();
            this.pnlList = new ALVENEX.Windows.Forms.ucPanel();
            this.liRange = new ALVENEX.Windows.Forms.ucListItem();
            this.lblBasicInfo = new ALVENEX.Windows.Forms.ucLabel();
            this.lblVersionInfo = new ALVENEX.Windows.Forms.ucLabel();
            this.liModel = new ALVENEX.Windows.Forms.ucListItem();
            this.pnlList.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "ATC_Setup_ProductInfo";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "Product Information";
            this.titleBar.HomeButtonVisible = true;
            // 
            // liElectricity
            // 
            this.liElectricity.HeadText = "Electric Board";
            this.liElectricity.ItemStyle = default(ALVENEX.Windows.Forms.ListItemStyle);
            this.liElectricity.LocalizableHeadTextKeyword = "ATC_Information_Electricity";
            this.liElectricity.Location = new System.Drawing.Point(5, 400);
            this.liElectricity.Name = "liElectricity";
            this.liElectricity.Size = new System.Drawing.Size(530, 55);
            this.liElectricity.TabIndex = 6;
            // 
            // liPower
            // 
            this.liPower.HeadText = "Power Board";
            this.liPower.ItemStyle = default(ALVENEX.Windows.Forms.ListItemStyle);
            this.liPower.LocalizableHeadTextKeyword = "ATC_Information_Power";
            this.liPower.Location = new System.Drawing.Point(5, 455);
            this.liPower.Name = "liPower";
            this.liPower.Size = new System.Drawing.Size(530, 55);
            this.liPower.TabIndex = 6;
            // 
            // liController
            // 
            this.liController.HeadText = "Control Board";
            this.liController.ItemStyle = default(ALVENEX.Windows.Forms.ListItemStyle);
            this.liController.LocalizableHeadTextKeyword = "ATC_Information_Controller";
            this.liController.Location = new System.Drawing.Point(5, 345);
            this.liController.Name = "liController";
            this.liController.Size = new System.Drawing.Size(530, 55);
            this.liController.TabIndex = 7;
            // 
            // liMain
            // 
            this.liMain.HeadText = "Serial Number";
            this.liMain.ItemStyle = default(ALVENEX.Windows.Forms.ListItemStyle);
            this.liMain.LocalizableHeadTextKeyword = "ATC_SN";
            this.liMain.Location = new System.Drawing.Point(5, 90);
            this.liMain.Name = "liMain";
            this.liMain.Size = new System.Drawing.Size(530, 55);
            this.liMain.TabIndex = 8;
            // 
            // liSystem
            // 
            this.liSystem.HeadText = "System Version";
            this.liSystem.ItemStyle = default(ALVENEX.Windows.Forms.ListItemStyle);
            this.liSystem.LocalizableHeadTextKeyword = "ATC_Information_SystemVersion";
            this.liSystem.Location = new System.Drawing.Point(5, 290);
            this.liSystem.Name = "liSystem";
            this.liSystem.Size = new System.Drawing.Size(530, 55);
            this.liSystem.TabIndex = 9;
            // 
            // liWifi
            // 
            this.liWifi.HeadText = "WIFI";
            this.liWifi.ItemStyle = default(ALVENEX.Windows.Forms.ListItemStyle);
            this.liWifi.LocalizableHeadTextKeyword = "ATC_Information_WIFI";
            this.liWifi.Location = new System.Drawing.Point(5, 510);
            this.liWifi.Name = "liWifi";
            this.liWifi.Size = new System.Drawing.Size(530, 55);
            this.liWifi.TabIndex = 10;
            // 
            // liHost
            // 
            this.liHost.HeadText = "Host";
            this.liHost.ItemStyle = default(ALVENEX.Windows.Forms.ListItemStyle);
            this.liHost.LocalizableHeadTextKeyword = "ATC_Information_Host";
            this.liHost.Location = new System.Drawing.Point(5, 235);
            this.liHost.Name = "liHost";
            this.liHost.Size = new System.Drawing.Size(530, 55);
            this.liHost.TabIndex = 12;
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = default(ALVENEX.UI.Components.TitleButtons);
            // 
            // liBT
            // 
            this.liBT.HeadText = "Bluetooth";
            this.liBT.ItemStyle = default(ALVENEX.Windows.Forms.ListItemStyle);
            this.liBT.LocalizableHeadTextKeyword = "ATC_Bluetooth";
            this.liBT.Location = new System.Drawing.Point(5, 565);
            this.liBT.Name = "liBT";
            this.liBT.Size = new System.Drawing.Size(530, 55);
            this.liBT.TabIndex = 13;
            // 
            // pnlList
            // 
            this.pnlList.AutoScroll = true;
            this.pnlList.Controls.Add(this.liModel);
            this.pnlList.Controls.Add(this.liRange);
            this.pnlList.Controls.Add(this.lblBasicInfo);
            this.pnlList.Controls.Add(this.liBT);
            this.pnlList.Controls.Add(this.liMain);
            this.pnlList.Controls.Add(this.liHost);
            this.pnlList.Controls.Add(this.liWifi);
            this.pnlList.Controls.Add(this.liElectricity);
            this.pnlList.Controls.Add(this.liSystem);
            this.pnlList.Controls.Add(this.liController);
            this.pnlList.Controls.Add(this.liPower);
            this.pnlList.Controls.Add(this.lblVersionInfo);
            this.pnlList.Location = new System.Drawing.Point(0, 55);
            this.pnlList.Name = "pnlList";
            this.pnlList.Size = new System.Drawing.Size(540, 425);
            // 
            // liRange
            // 
            this.liRange.HeadText = "Range";
            this.liRange.ItemStyle = default(ALVENEX.Windows.Forms.ListItemStyle);
            this.liRange.LocalizableHeadTextKeyword = "ATC_Range";
            this.liRange.Location = new System.Drawing.Point(5, 145);
            this.liRange.Name = "liRange";
            this.liRange.Size = new System.Drawing.Size(530, 55);
            this.liRange.TabIndex = 16;
            // 
            // lblBasicInfo
            // 
            this.lblBasicInfo.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Bold);
            this.lblBasicInfo.LocalizableTextKeyword = "ATC_Information_BasicInfo";
            this.lblBasicInfo.Location = new System.Drawing.Point(5, 0);
            this.lblBasicInfo.Name = "lblBasicInfo";
            this.lblBasicInfo.Size = new System.Drawing.Size(530, 35);
            this.lblBasicInfo.TabIndex = 14;
            this.lblBasicInfo.Text = "Basic Information";
            this.lblBasicInfo.TextImageRelationStyle = default(ALVENEX.Windows.Forms.TextImageRelationStyle);
            // 
            // lblVersionInfo
            // 
            this.lblVersionInfo.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Bold);
            this.lblVersionInfo.LocalizableTextKeyword = "ATC_Information_VersionInfo";
            this.lblVersionInfo.Location = new System.Drawing.Point(5, 200);
            this.lblVersionInfo.Name = "lblVersionInfo";
            this.lblVersionInfo.Size = new System.Drawing.Size(530, 35);
            this.lblVersionInfo.TabIndex = 15;
            this.lblVersionInfo.Text = "Version Information";
            this.lblVersionInfo.TextImageRelationStyle = default(ALVENEX.Windows.Forms.TextImageRelationStyle);
            // 
            // liModel
            // 
            this.liModel.HeadText = "Model";
            this.liModel.ItemStyle = default(ALVENEX.Windows.Forms.ListItemStyle);
            this.liModel.LocalizableHeadTextKeyword = "ATC_Information_Model";
            this.liModel.Location = new System.Drawing.Point(5, 35);
            this.liModel.Name = "liModel";
            this.liModel.Size = new System.Drawing.Size(530, 55);
            this.liModel.TabIndex = 17;
            // 
            // InformationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnlList);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "InformationForm";
            this.Text = "ATC_Setup_MainInfoForm";
            this.pnlList.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.Windows.Forms.ucListItem liElectricity;
        private ALVENEX.Windows.Forms.ucListItem liPower;
        private ALVENEX.Windows.Forms.ucListItem liController;
        private ALVENEX.Windows.Forms.ucListItem liMain;
        private ALVENEX.Windows.Forms.ucListItem liSystem;
        private ALVENEX.Windows.Forms.ucListItem liWifi;
        private ALVENEX.Windows.Forms.ucListItem liHost;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucListItem liBT;
        private ALVENEX.Windows.Forms.ucPanel pnlList;
        private ALVENEX.Windows.Forms.ucLabel lblBasicInfo;
        private ALVENEX.Windows.Forms.ucLabel lblVersionInfo;
        private ALVENEX.Windows.Forms.ucListItem liRange;
        private ALVENEX.Windows.Forms.ucListItem liModel;
    }
}
