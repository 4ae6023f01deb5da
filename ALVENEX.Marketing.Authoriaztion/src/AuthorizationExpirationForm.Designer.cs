namespace ALVENEX.Marketing.Authoriaztion
{
    partial class AuthorizationExpirationForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.lblMessage = new ALVENEX.Windows.Forms.ucLabel();
            this.lblCode = new ALVENEX.Windows.Forms.ucLabel();
            this.lblCodeValue = new ALVENEX.Windows.Forms.ucLabel();
            this.lblPassword = new ALVENEX.Windows.Forms.ucLabel();
            this.btnPasswordValue = new ALVENEX.Windows.Forms.ucButton();
            this.btnIgnore = new ALVENEX.Windows.Forms.ucButton();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "Expire_ExpireReminding";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Size = new System.Drawing.Size(640, 55);
            this.titleBar.HomeButtonVisible = false;
            // 
            // lblMessage
            // 
            this.lblMessage.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.lblMessage.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblMessage.Location = new System.Drawing.Point(50, 70);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(540, 150);
            this.lblMessage.TabIndex = 15;
            this.lblMessage.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblCode
            // 
            this.lblCode.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.lblCode.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleRight;
            this.lblCode.Location = new System.Drawing.Point(10, 230);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new System.Drawing.Size(250, 60);
            this.lblCode.TabIndex = 15;
            this.lblCode.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblCodeValue
            // 
            this.lblCodeValue.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.lblCodeValue.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblCodeValue.Location = new System.Drawing.Point(280, 230);
            this.lblCodeValue.Name = "lblCodeValue";
            this.lblCodeValue.Size = new System.Drawing.Size(190, 60);
            this.lblCodeValue.TabIndex = 15;
            this.lblCodeValue.ForeColor = ALVENEX.Resources.ThemesManager.Theme.TextBoxForeClr;
            this.lblCodeValue.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblPassword
            // 
            this.lblPassword.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.lblPassword.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleRight;
            this.lblPassword.Location = new System.Drawing.Point(10, 300);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(250, 60);
            this.lblPassword.TabIndex = 15;
            this.lblPassword.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // btnPasswordValue
            // 
            this.btnPasswordValue.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
            this.btnPasswordValue.Location = new System.Drawing.Point(280, 300);
            this.btnPasswordValue.Name = "btnIPMHFilter";
            this.btnPasswordValue.Size = new System.Drawing.Size(190, 60);
            this.btnPasswordValue.TabIndex = 11;
            this.btnPasswordValue.BackColor = ALVENEX.Resources.ThemesManager.Theme.ButtonActivedBackColor;
            this.btnPasswordValue.Tapped += new System.EventHandler(this.btnPasswordValue_Tapped);
            // 
            // btnIgnore
            // 
            this.btnIgnore.Font = new System.Drawing.Font("Lucida Sans Unicode", 18F, System.Drawing.FontStyle.Bold);
            this.btnIgnore.Location = new System.Drawing.Point(170, 380);
            this.btnIgnore.Name = "btnIgnore";
            this.btnIgnore.Size = new System.Drawing.Size(300, 80);
            this.btnIgnore.TabIndex = 5;
            this.btnIgnore.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageAboveText;
            this.btnIgnore.BackColor = ALVENEX.Resources.ThemesManager.Theme.ButtonActivedBackColor;
            this.btnIgnore.Tapped += new System.EventHandler(this.btnIgnore_Tapped);
            // 
            // AuthorizationExpirationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lblCode);
            this.Controls.Add(this.lblCodeValue);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.btnPasswordValue);
            this.Controls.Add(this.btnIgnore);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MaturePasswordForm";
            this.ResumeLayout(false);
        }

        #endregion

        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.Windows.Forms.ucLabel lblMessage;
        private ALVENEX.Windows.Forms.ucLabel lblCode;
        private ALVENEX.Windows.Forms.ucLabel lblCodeValue;
        private ALVENEX.Windows.Forms.ucLabel lblPassword;
        private ALVENEX.Windows.Forms.ucButton btnPasswordValue;
        private ALVENEX.Windows.Forms.ucButton btnIgnore;
    }
}
