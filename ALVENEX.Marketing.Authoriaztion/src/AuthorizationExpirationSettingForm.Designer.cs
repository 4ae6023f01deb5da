namespace ALVENEX.Marketing.Authoriaztion
{
    partial class AuthorizationExpirationSettingForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucListOptionsItem btnEnable;
        private ALVENEX.Windows.Forms.ucListItem btnT0;
        private ALVENEX.Windows.Forms.ucListItem btnT1;
        private ALVENEX.Windows.Forms.ucListItem btnT2;
        private ALVENEX.Windows.Forms.ucListItem btnT3;
        private ALVENEX.Windows.Forms.ucListItem btnT4;
        private ALVENEX.Windows.Forms.ucButton btnResetT0;
        private ALVENEX.Windows.Forms.ucButton btnResetT1;
        private ALVENEX.Windows.Forms.ucButton btnResetT2;
        private ALVENEX.Windows.Forms.ucButton btnResetT3;
        private ALVENEX.Windows.Forms.ucButton btnResetT4;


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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.btnEnable = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.btnT0 = new ALVENEX.Windows.Forms.ucListItem();
            this.btnT1 = new ALVENEX.Windows.Forms.ucListItem();
            this.btnT2 = new ALVENEX.Windows.Forms.ucListItem();
            this.btnT3 = new ALVENEX.Windows.Forms.ucListItem();
            this.btnT4 = new ALVENEX.Windows.Forms.ucListItem();
            this.btnResetT0 = new ALVENEX.Windows.Forms.ucButton();
            this.btnResetT1 = new ALVENEX.Windows.Forms.ucButton();
            this.btnResetT2 = new ALVENEX.Windows.Forms.ucButton();
            this.btnResetT3 = new ALVENEX.Windows.Forms.ucButton();
            this.btnResetT4 = new ALVENEX.Windows.Forms.ucButton();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "Expire_ExpireSetting";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.BackOk;
            // 
            // btnEnable
            // 
            this.btnEnable.Border = true;
            this.btnEnable.HeadText = "Expire_Enable";
            this.btnEnable.LocalizableHeadTextKeyword = "Expire_Enable";
            this.btnEnable.LocalizeableOptionsTextKeywords = new string[] { "ATC_Enable", "ATC_Disable" };
            this.btnEnable.Location = new System.Drawing.Point(5, 55);
            this.btnEnable.Name = "btnEnable";
            this.btnEnable.OptionsTexts = new string[] { "Enable", "Disable" };
            this.btnEnable.Size = new System.Drawing.Size(530, 60);
            this.btnEnable.TabIndex = 5;
            this.btnEnable.Text = "ucListOptionsItem1";
            this.btnEnable.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.btnEnable_OnOptionsSelectedChanged);
            // 
            // btnT0
            // 
            this.btnT0.IsSpecial = true;
            this.btnT0.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Bold);
            this.btnT0.TextFont = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Bold);
            this.btnT0.Location = new System.Drawing.Point(5, 115);
            this.btnT0.Name = "btnT0";
            this.btnT0.Size = new System.Drawing.Size(440, 60);
            this.btnT0.TabIndex = 0;
            this.btnT0.TailTextColor = ALVENEX.Resources.ThemesManager.Theme.TextBoxForeClr;
            this.btnT0.Tapped += new System.EventHandler(this.btnT_Tapped);
            // 
            // btnT1
            // 
            this.btnT1.IsSpecial = true;
            this.btnT1.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Bold);
            this.btnT1.TextFont = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Bold);
            this.btnT1.Location = new System.Drawing.Point(5, 175);
            this.btnT1.Name = "btnT1";
            this.btnT1.Size = new System.Drawing.Size(440, 60);
            this.btnT1.TabIndex = 1;
            this.btnT1.TailTextColor = ALVENEX.Resources.ThemesManager.Theme.TextBoxForeClr;
            this.btnT1.Tapped += new System.EventHandler(this.btnT_Tapped);
            // 
            // btnT2
            // 
            this.btnT2.IsSpecial = true;
            this.btnT2.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Bold);
            this.btnT2.TextFont = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Bold);
            this.btnT2.Location = new System.Drawing.Point(5, 235);
            this.btnT2.Name = "btnT2";
            this.btnT2.Size = new System.Drawing.Size(440, 60);
            this.btnT2.TabIndex = 2;
            this.btnT2.TailTextColor = ALVENEX.Resources.ThemesManager.Theme.TextBoxForeClr;
            this.btnT2.Tapped += new System.EventHandler(this.btnT_Tapped);
            // 
            // btnT3
            // 
            this.btnT3.IsSpecial = true;
            this.btnT3.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Bold);
            this.btnT3.TextFont = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Bold);
            this.btnT3.Location = new System.Drawing.Point(5, 295);
            this.btnT3.Name = "btnT3";
            this.btnT3.Size = new System.Drawing.Size(440, 60);
            this.btnT3.TabIndex = 3;
            this.btnT3.TailTextColor = ALVENEX.Resources.ThemesManager.Theme.TextBoxForeClr;
            this.btnT3.Tapped += new System.EventHandler(this.btnT_Tapped);
            // 
            // btnT4
            // 
            this.btnT4.IsSpecial = true;
            this.btnT4.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Bold);
            this.btnT4.TextFont = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Bold);
            this.btnT4.Location = new System.Drawing.Point(5, 355);
            this.btnT4.Name = "btnT4";
            this.btnT4.Size = new System.Drawing.Size(440, 60);
            this.btnT4.TabIndex = 4;
            this.btnT4.TailTextColor = ALVENEX.Resources.ThemesManager.Theme.TextBoxForeClr;
            this.btnT4.Tapped += new System.EventHandler(this.btnT_Tapped);
            // 
            // btnResetT0
            // 
            this.btnResetT0.Location = new System.Drawing.Point(450, 120);
            this.btnResetT0.Name = "btnResetT0";
            this.btnResetT0.Size = new System.Drawing.Size(80, 50);
            this.btnResetT0.TabIndex = 0;
            this.btnResetT0.Text = ALVENEX.Resources.StringsManager.GetString("Expire_ExpireDateSetting_Reset");
            this.btnResetT0.Image = ALVENEX.Resources.ImagesManager.ListOptionsItem_SingleButton;
            this.btnResetT0.ActiveImage = ALVENEX.Resources.ImagesManager.ListOptionsItem_SingleButtonAvtive;
            this.btnResetT0.Tapped += new System.EventHandler(this.btnReset_Click);
            // 
            // btnResetT1
            // 
            this.btnResetT1.Location = new System.Drawing.Point(450, 180);
            this.btnResetT1.Name = "btnResetT1";
            this.btnResetT1.Size = new System.Drawing.Size(80, 50);
            this.btnResetT1.TabIndex = 1;
            this.btnResetT1.Text = ALVENEX.Resources.StringsManager.GetString("Expire_ExpireDateSetting_Reset");
            this.btnResetT1.Image = ALVENEX.Resources.ImagesManager.ListOptionsItem_SingleButton;
            this.btnResetT1.ActiveImage = ALVENEX.Resources.ImagesManager.ListOptionsItem_SingleButtonAvtive;
            this.btnResetT1.Tapped += new System.EventHandler(this.btnReset_Click);
            // 
            // btnResetT2
            // 
            this.btnResetT2.Location = new System.Drawing.Point(450, 240);
            this.btnResetT2.Name = "btnResetT2";
            this.btnResetT2.Size = new System.Drawing.Size(80, 50);
            this.btnResetT2.TabIndex = 2;
            this.btnResetT2.Text = ALVENEX.Resources.StringsManager.GetString("Expire_ExpireDateSetting_Reset");
            this.btnResetT2.Image = ALVENEX.Resources.ImagesManager.ListOptionsItem_SingleButton;
            this.btnResetT2.ActiveImage = ALVENEX.Resources.ImagesManager.ListOptionsItem_SingleButtonAvtive;
            this.btnResetT2.Tapped += new System.EventHandler(this.btnReset_Click);
            // 
            // btnResetT3
            // 
            this.btnResetT3.Location = new System.Drawing.Point(450, 300);
            this.btnResetT3.Name = "btnResetT3";
            this.btnResetT3.Size = new System.Drawing.Size(80, 50);
            this.btnResetT3.TabIndex = 3;
            this.btnResetT3.Text = ALVENEX.Resources.StringsManager.GetString("Expire_ExpireDateSetting_Reset");
            this.btnResetT3.Image = ALVENEX.Resources.ImagesManager.ListOptionsItem_SingleButton;
            this.btnResetT3.ActiveImage = ALVENEX.Resources.ImagesManager.ListOptionsItem_SingleButtonAvtive;
            this.btnResetT3.Tapped += new System.EventHandler(this.btnReset_Click);
            // 
            // btnResetT4
            // 
            this.btnResetT4.Location = new System.Drawing.Point(450, 360);
            this.btnResetT4.Name = "btnResetT4";
            this.btnResetT4.Size = new System.Drawing.Size(80, 50);
            this.btnResetT4.TabIndex = 4;
            this.btnResetT4.Text = ALVENEX.Resources.StringsManager.GetString("Expire_ExpireDateSetting_Reset");
            this.btnResetT4.Image = ALVENEX.Resources.ImagesManager.ListOptionsItem_SingleButton;
            this.btnResetT4.ActiveImage = ALVENEX.Resources.ImagesManager.ListOptionsItem_SingleButtonAvtive;
            this.btnResetT4.Tapped += new System.EventHandler(this.btnReset_Click);
            // 
            // AdvanceSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.btnEnable);
            this.Controls.Add(this.btnT0);
            this.Controls.Add(this.btnT1);
            this.Controls.Add(this.btnT2);
            this.Controls.Add(this.btnT3);
            this.Controls.Add(this.btnT4);
            this.Controls.Add(this.btnResetT0);
            this.Controls.Add(this.btnResetT1);
            this.Controls.Add(this.btnResetT2);
            this.Controls.Add(this.btnResetT3);
            this.Controls.Add(this.btnResetT4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AdvanceSettingsForm";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
