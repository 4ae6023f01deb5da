/*
 * Shows an authorization-expiry dialog. The constructor fills the labels and derives an ID code
 * from the host serial number and model, along with the password that matches that code. Entering
 * a matching password in a numeric box closes the form with OK. The ignore button closes it with
 * Cancel, but it is offered only while expiry is still upcoming.
 */
using System;
using System.Text;
using System.Data;
using System.Windows.Forms;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Core.Settings;
using ALVENEX.Core;
using ALVENEX.UI.Components;


namespace ALVENEX.Marketing.Authoriaztion
{
    public partial class AuthorizationExpirationForm : ucForm
    {
        /// <summary>
        /// Set once by the constructor and chooses between the expired message and the reminder
        /// message.
        /// </summary>
        bool IsExpire = false;
        private string codeString = string.Empty;
        /// <summary>
        /// Derived from codeString in InitCodeAndPassword and never displayed.
        /// </summary>
        private string correctPassword = string.Empty;
        #region Contructor

        public AuthorizationExpirationForm(bool isExpire)
        {
            InitializeComponent();
            this.IsExpire = isExpire;
            // Must follow InitializeComponent, because InitCodeAndPassword writes to the controls
            // it creates.
            this.InitCodeAndPassword(this.IsExpire);
        }
        #endregion

        #region Methods

        private bool InitCodeAndPassword(bool isExpire)
        {
            // Once authorization has expired, the Cancel path is removed.
            this.btnIgnore.Visible = !isExpire;
            this.btnIgnore.Text = StringsManager.GetString("Expire_Ignore");
            this.lblCode.Text = StringsManager.GetString("Expire_code");
            this.lblPassword.Text = StringsManager.GetString("Expire_AuthorizationWithColon");
            this.codeString = AuthorizationExpirationManager.Entity.GetIDCode(isExpire, ALVENEXHost.SerialNumber, ALVENEXHost.Model);
            // Must run after codeString is set, since the password is computed from it.
            this.correctPassword = AuthorizationExpirationManager.Entity.GetAuthorizationCode(this.codeString);
            this.lblCodeValue.Text = this.codeString;
            if (isExpire)
            {
                this.lblMessage.Text = StringsManager.GetString("Expire_MessageExpire");
            }
            else
            {
                string rawString = StringsManager.GetString("Expire_MessageReminding");
                // MinUnauthorizedToPrompt is substituted into the reminder text's format
                // placeholder.
                this.lblMessage.Text = string.Format(rawString, AuthorizationExpirationManager.Entity.MinUnauthorizedToPrompt);
            }
            // Always returns true, and the constructor ignores the result.
            return true;
        }

        private void btnIgnore_Tapped(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;            
        }

        private void btnPasswordValue_Tapped(object sender, EventArgs e)
        {
            // Two inputs are accepted: the computed password, or the boot-up password followed by
            // the code, e.g. "1234" + "ABCD" gives "1234ABCD".
            string[] passwords = { this.correctPassword, AuthorityManager.BootUpPassword + this.codeString };
            NumericBox pwdBox = new NumericBox(AuthorityManager.ComparePassword, null, passwords);
            try
            {
                pwdBox.IsPasswordVisible = true;
                pwdBox.Title = StringsManager.GetString("Expire_Authorization");
                if (pwdBox.ShowDialog() == DialogResult.OK)
                {
                    // Any other result from the box leaves this form open.
                    this.DialogResult = DialogResult.OK;
                }
            }
            finally
            {
                // Runs in finally, so the box is released even if ShowDialog throws.
                if ( pwdBox != null ) pwdBox.Dispose();
            }
        }

        /// <summary>
        /// Checks whether the input matches one of the given passwords
        /// </summary>
        /// <param name="inputText"></param>
        /// <param name="dataPasswordInMD5"></param>
        /// <param name="passwords"></param>
        /// <returns></returns>
        private bool ComparePassword(string inputText, string dataPasswordInMD5, string[] passwords)
        {
            // A null or empty list yields false, and matching uses exact, case-sensitive string
            // equality.
            if (passwords != null && passwords.Length > 0)
            {
                foreach (string term in passwords)
                {
                    if (inputText.Equals(term))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion
    }
}
