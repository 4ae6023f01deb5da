/*
 * Shows and edits five expiration date slots and an on/off switch for expiration checking. Each
 * list item and reset button carries its slot number in TabIndex, which the designer sets to 0
 * through 4, and every handler passes that number to AuthorizationExpirationManager. After any
 * edit or reset, InitDisplay re-reads all slots so the labels match the stored state.
 */
#region Using Directives

using System;
using System.Windows.Forms;

using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;

using SelreFen.Application.Core;
using ALVENEX.Marketing.Authoriaztion;


#endregion

namespace ALVENEX.Marketing.Authoriaztion
{
    public partial class AuthorizationExpirationSettingForm : ucForm
    {

        private ucListItem[] items = null;

        public AuthorizationExpirationSettingForm()
        {
            InitializeComponent();
            this.SuspendLayout();
            // The array must be built after InitializeComponent, because the controls are still
            // null before it runs.
            items = new ucListItem[] { btnT0, btnT1, btnT2, btnT3, btnT4 };
      
            InitDisplay();
            this.ResumeLayout(false);
        }

        private void InitDisplay()
        {
            // Option index 0 is "Enable" and index 1 is "Disable", matching the designer's
            // OptionsTexts order.
            btnEnable.SelectedIndex = AuthorizationExpirationSettingConfig.Entity.Enable ? 0 : 1;
            for (int i = 0; i < items.Length; i++)
            {
                items[i].HeadText = this.GetText(items[i], AuthorizationExpirationManager.Entity.GetDateByNumber(((Control)items[i]).TabIndex));
                items[i].TailText = this.GetValueText(AuthorizationExpirationManager.Entity.GetOldDateByNumber(((Control)items[i]).TabIndex), AuthorizationExpirationManager.Entity.GetDateByNumber(((Control)items[i]).TabIndex));

                items[i].TailAdditionalText = this.GetTopValueText(items[i], AuthorizationExpirationManager.Entity.GetOldDateByNumber(((Control)items[i]).TabIndex));
            }

        }

        /// <summary>
        /// Builds the slot label from the slot number plus one, so TabIndex 0 shows as 1. The day
        /// count is left off when the date is invalid or the slot is already authorized. For
        /// example, a date 10 days after today shows 10 followed by the day suffix.
        /// </summary>
        private string GetText(object btn, DateTime date)
        {
            string text = string.Empty;
            int number = (btn as ucListItem).TabIndex;
            text = (number + 1).ToString() + StringsManager.GetString("Expire_DaysRemaining") + ((AuthorizationExpirationManager.Entity.IsInvalidDateTime(date) == true || AuthorizationExpirationManager.Entity.GetDateAuthorizedState(number) == true) ? string.Empty : (date - DateTime.Today).TotalDays.ToString() + StringsManager.GetString("Expire_Day"));
            return text;
        }

        private string GetValueText(DateTime date_Old, DateTime date)
        {
            string text = string.Empty;
            // Shows the old and current dates as "( old ; current )", with "------" in place of
            // any invalid date.
            text = string.Format("( {0} ; {1} )", AuthorizationExpirationManager.Entity.IsInvalidDateTime(date_Old) == true ? "------" : (new DateTimeEx(date_Old).ToDateString()), AuthorizationExpirationManager.Entity.IsInvalidDateTime(date)==true?"------":(new DateTimeEx(date).ToDateString()));
            return text;
        }

        private string GetTopValueText(object btn, DateTime date_Old)
        {
            string text = string.Empty;
            int number = (btn as ucListItem).TabIndex;
            // Stays empty while the old date is invalid; otherwise it shows the slot's authorized
            // or unauthorized text.
            text = AuthorizationExpirationManager.Entity.IsInvalidDateTime(date_Old) == true ? string.Empty : (AuthorizationExpirationManager.Entity.GetDateAuthorizedState(number) == true ? StringsManager.GetString("Expire_Authorized") : StringsManager.GetString("Expire_Unauthorized"));
            return text;
        }

        private void btnEnable_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            AuthorizationExpirationSettingConfig.Entity.Enable = btnEnable.SelectedIndex == 0 ? true : false;
        }

        private void btnT_Tapped(object sender, EventArgs e)
        {
            int number = (sender as ucListItem).TabIndex;
            DateTimeEx dt = new DateTimeEx(AuthorizationExpirationManager.Entity.GetDateByNumber(number));
            using (DateEditForm changingForm = new DateEditForm(false, dt))
            {
                changingForm.Title = StringsManager.GetString("Expire_ExpireDateSetting");
                if (changingForm.ShowDialog() == DialogResult.OK)
                {
                    // Only the year, month and day are kept, so the stored date is at midnight and
                    // the day count in GetText is whole.
                    AuthorizationExpirationManager.Entity.SetDateByNumber(number, new DateTime(changingForm.CurrentDate.Year, changingForm.CurrentDate.Month, changingForm.CurrentDate.Day));
                }
            }
            // Runs even when the dialog is cancelled.
            this.InitDisplay();
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            int number = (sender as ucButton).TabIndex;
            AuthorizationExpirationManager.Entity.ResetSingleDate(number);
            this.InitDisplay();
        }

    }
}
