using System;
using System.Drawing;
using System.Windows.Forms;

using ALVENEX.Core;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI
{
    /// <summary>
    /// Start-up stops here while the boot-up password protection is enabled. The form offers no way
    /// out other than the password: it closes only once the keypad accepts it.
    /// </summary>
    public class BootUpPasswordInputForm : ucForm
    {
        private readonly string password;
        private ucLabel lblMessage;
        private ucButton btnPassword;

        public BootUpPasswordInputForm(string password)
        {
            this.password = password;
            this.lblMessage = new ucLabel();
            this.btnPassword = new ucButton();
            this.SuspendLayout();
            this.lblMessage.Alignment = Alignment.MiddleCenter;
            this.lblMessage.Location = new Point(0, 120);
            this.lblMessage.Size = new Size(640, 60);
            this.lblMessage.Text = "Boot-up password";
            this.lblMessage.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            this.btnPassword.Location = new Point(220, 240);
            this.btnPassword.Size = new Size(200, 60);
            this.btnPassword.Text = "****";
            this.btnPassword.Tapped += new EventHandler(this.btnPassword_Tapped);
            this.Controls.Add(this.btnPassword);
            this.Controls.Add(this.lblMessage);
            this.ClientSize = new Size(640, 480);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "BootUpPasswordInputForm";
            this.Text = "BootUpPasswordInputForm";
            this.ResumeLayout(false);
        }

        private void btnPassword_Tapped(object sender, EventArgs e)
        {
            // The stored password is compared as typed and as its MD5 hash.
            using (NumericBox pwdBox = new NumericBox(AuthorityManager.ComparePassword, this.password, new string[] { this.password }))
            {
                pwdBox.Title = this.lblMessage.Text;
                if (pwdBox.ShowDialog() == DialogResult.OK)
                {
                    this.DialogResult = DialogResult.OK;
                }
            }
        }
    }
}
