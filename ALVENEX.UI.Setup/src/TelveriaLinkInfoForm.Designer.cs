namespace ALVENEX.UI.Setup {
    partial class TelveriaLinkInfoForm {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.btn_UnbindOrg = new ALVENEX.Windows.Forms.ucToolButton();
            this.btn_Reflesh = new ALVENEX.Windows.Forms.ucToolButton();
            this.btn_QRcode = new ALVENEX.Windows.Forms.ucToolButton();
            this.lbUserRelation = new ALVENEX.Windows.Forms.ucListBox();
            this.liOrganization = new ALVENEX.Windows.Forms.ucListItem();
            this.liUpdateInterval = new ALVENEX.Windows.Forms.ucListItem();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(799 - 259, 55);
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Telveria  Link";
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btn_UnbindOrg);
            this.toolBar.Controls.Add(this.btn_Reflesh);
            this.toolBar.Controls.Add(this.btn_QRcode);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            // 
            // btn_UnbindOrg
            // 
            this.btn_UnbindOrg.IsDownBorder = true;
            this.btn_UnbindOrg.Location = new System.Drawing.Point(8, 8*10);
            this.btn_UnbindOrg.Name = "btn_UnbindOrg";
            this.btn_UnbindOrg.Size = new System.Drawing.Size(8 * 10, 8 * 10);
            this.btn_UnbindOrg.TabIndex = 10;
            this.btn_UnbindOrg.TransParent = false;
            this.btn_UnbindOrg.Tapped += new System.EventHandler(this.btn_DeleRelation_Tapped);
            // 
            // btn_Reflesh
            // 
            this.btn_Reflesh.IsDownBorder = true;
            this.btn_Reflesh.Location = new System.Drawing.Point(8, 8 * 20);
            this.btn_Reflesh.Name = "btn_Reflesh";
            this.btn_Reflesh.Size = new System.Drawing.Size(8 * 10, 8 * 10);
            this.btn_Reflesh.TabIndex = 11;
            this.btn_Reflesh.TransParent = false;
            this.btn_Reflesh.Tapped += new System.EventHandler(this.btn_Reflesh_Tapped);
            // 
            // btn_QRcode
            // 
            this.btn_QRcode.IsDownBorder = true;
            this.btn_QRcode.Location = new System.Drawing.Point(8, 8 * 30);
            this.btn_QRcode.Name = "btn_QRcode";
            this.btn_QRcode.Size = new System.Drawing.Size(8 * 10, 8 * 10);
            this.btn_QRcode.TabIndex = 12;
            this.btn_QRcode.TransParent = false;
            this.btn_QRcode.Tapped += new System.EventHandler(this.btn_QRcode_Tapped);
            // 
            // lbUserRelation
            // 
            this.lbUserRelation.AutoScroll = true;
            this.lbUserRelation.FirstBorder = false;
            this.lbUserRelation.ItemHeight = 55;
            this.lbUserRelation.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.lbUserRelation.Location = new System.Drawing.Point(20, 11 * 10);
            this.lbUserRelation.Name = "lbUserRelation";
            this.lbUserRelation.ScrollerPos = 0;
            this.lbUserRelation.Size = new System.Drawing.Size(511, 362);
            this.lbUserRelation.TabIndex = 4;
            this.lbUserRelation.TotalItemCount = 0;
            // 
            // liOrganization
            // 
            this.liOrganization.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liOrganization.LocalizableHeadTextKeyword = "ATC_CloudServices_CompanyAccount";
            this.liOrganization.Location = new System.Drawing.Point(4, 55);
            this.liOrganization.Name = "liOrganization";
            this.liOrganization.Size = new System.Drawing.Size(530 , 55);
            this.liOrganization.TabIndex = 7;
            // 
            // liUpdateInterval
            // 
            this.liUpdateInterval.BorderColor = System.Drawing.Color.DarkGray;
            this.liUpdateInterval.HeadText = "Upload Interval";
            this.liUpdateInterval.LocalizableHeadTextKeyword = "ATC_CloudServices_UpdateInterval";
            this.liUpdateInterval.Location = new System.Drawing.Point(4, 60);
            this.liUpdateInterval.Name = "liUpdateInterval";
            this.liUpdateInterval.Size = new System.Drawing.Size(530, 55);
            this.liUpdateInterval.TabIndex = 9;
            // 
            // TelveriaLinkInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liOrganization);
            this.Controls.Add(this.lbUserRelation);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TelveriaLinkInfoForm";
            this.Text = "CloudUserRelationInfoForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.CloudUserRelationInfoForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private ALVENEX.Windows.Forms.ucListBox lbUserRelation;
        private ALVENEX.Windows.Forms.ucListItem liOrganization;
        private ALVENEX.Windows.Forms.ucListItem liUpdateInterval;
        private ALVENEX.Windows.Forms.ucToolButton btn_UnbindOrg;
        private ALVENEX.Windows.Forms.ucToolButton btn_Reflesh;
        private ALVENEX.Windows.Forms.ucToolButton btn_QRcode;
    }
}
