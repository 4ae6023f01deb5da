/*
 * Shows and edits the device's date, time, date format, date separator, 24-hour mode and time
 * zone, each as a list row whose tail text mirrors the current setting. Rows that need more input
 * open their own edit dialogs, while the separator and 24-hour rows write straight into DateTimeEx
 * as their option changes. A SystemClock subscription keeps the time and date rows current until
 * the top button cancels the form. The two-argument constructor runs the plain one first, then
 * restyles the top button and title for the start-up flow.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using ALVENEX.Core;
using System.Collections.Generic;
using System.Text;
using SelreFen.Application.Core;
using SelreFen.OS;
using SelreFen.IO;
using SelreFen.IO.Profile;


namespace ALVENEX.UI.Setup
{
    public partial class DateTimeForm : ucForm
    {
        static iProfile profile = new iProfile(ALVENEX.Core.FilePath.Profiles_Config + @"\app.config");
        private bool _isStartup = false, _isControllerOk = false;
        private ucListOptionsItem liSupplyVoltage = null;
        //Constructor
        public DateTimeForm()
        {
            InitializeComponent();

            SuspendLayout();

            titleBar.Title = StringsManager.GetString("ATC_Setup_DateTime");

            // None keeps a tap from closing the form by itself; Cancel_Click removes the clock
            // handler first and then sets Cancel.
            toolBar.TopButton.DialogResult = DialogResult.None;
            toolBar.TopButton.Tapped += new EventHandler(Cancel_Click);

            liDateFormat.TailText = DateTimeEx.FinalDateFormat;

            li24HourTime.SelectedIndex = DateTimeEx.Is24HourFormat ? 0 : 1;
            liTimeZone.TailText = TimeZoneEx.SystemTimeZone.DisplayName;
            // Date Separator
            int count = DateTimeEx.DateSeparators.Length;
            // At most three separators are offered; the change handler indexes DateSeparators by
            // SelectedIndex, which matches because the options are its first entries in the same
            // order.
            liDateSeparator.OptionCount = count > 3 ? 3 : count;
            liDateSeparator.OptionsTexts = new string[liDateSeparator.OptionCount];
            int i = 0, j = 0;
            bool found = false;
            foreach (char c in DateTimeEx.DateSeparators)
            {
                if (i >= liDateSeparator.OptionCount) break;
                // j keeps the first option equal to the current separator; if none of the offered
                // ones matches, the first option stays selected. For example, separators "-", "/",
                // "." with "/" current give j = 1.
                if (!found && c == DateTimeEx.DateSeparator) { j = i; found = true; }
                liDateSeparator.OptionsTexts[i++] = c.ToString();
            }
            liDateSeparator.SelectedIndex = j;

            SystemClock.OnDateTimeChanged += new OnDateTimeChangedHandler(SystemClock_OnDateTimeChanged);
            // Fills the time, date and format rows at once instead of waiting for the first clock
            // event.
            SystemClock_OnDateTimeChanged(this, DateTimeEx.Now);

            ResumeLayout(false);
        }

        //Constructor
        public DateTimeForm(bool isStartUp, bool isControllerOk)
            : this()
        {
            SuspendLayout();

            this._isStartup = isStartUp;
            this._isControllerOk = isControllerOk;

            // Only the image changes here; the Cancel_Click handler attached in the plain
            // constructor still serves this button.
            toolBar.TopButton.Image = ImagesManager.SkipPoint;

            li24HourTime.SelectedIndex = DateTimeEx.Is24HourFormat ? 0 : 1;
            liTimeZone.TailText = TimeZoneEx.SystemTimeZone.DisplayName;
            titleBar.Title = StringsManager.GetString("ATC_Main_Initialization");

            ResumeLayout(false);
        }

        // Events

        private void Cancel_Click(object sender, EventArgs e)
        {
            SystemClock.OnDateTimeChanged -= new OnDateTimeChangedHandler(SystemClock_OnDateTimeChanged);
            this.DialogResult = DialogResult.Cancel;
        }
        void SystemClock_OnDateTimeChanged(object sender, DateTimeEx dt)
        {
            // Hands the row updates to UIHelper.UIThreadSafe with this form as owner instead of
            // setting the controls directly in the event.
            UIHelper.UIThreadSafe(this, () =>
            {
                liTime.TailText = dt.ToTimeString();
                liDate.TailText = dt.ToDateString();
                liDateFormat.TailText = DateTimeEx.FinalDateFormat;
            });
        }

        private void liDate_Click(object sender, EventArgs e)
        {
            DateEditForm form = new DateEditForm(true);
            form.Title = liDate.HeadText;
            // The dialog result is not checked; the date and time rows change through
            // SystemClock_OnDateTimeChanged, not here.
            form.ShowDialog();
            form.Dispose();
        }

        private void liTime_Click(object sender, EventArgs e)
        {
            TimeEditForm form = new TimeEditForm();
            form.Title = liTime.HeadText;
            form.ShowDialog();
            form.Dispose();
        }

        private void liDateFormat_Click(object sender, EventArgs e)
        {
            DateFormatEditForm form = new DateFormatEditForm();
            // Only an OK result re-reads DateTimeEx.FinalDateFormat into the row.
            if (form.ShowDialog() == DialogResult.OK) liDateFormat.TailText = DateTimeEx.FinalDateFormat;
            form.Dispose();
        }

        private void liDateSeparator_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            DateTimeEx.DateSeparator = DateTimeEx.DateSeparators[liDateSeparator.SelectedIndex];
        }

        private void li24HourTime_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            DateTimeEx.Is24HourFormat = li24HourTime.SelectedIndex == 0;
        }

        private void liTimeZone_Tapped(object sender, EventArgs e)
        {
            List<string> options = new List<string>();
            int selIndex = -1, index = 0;

            // Builds the option texts in list order and notes the index of the current zone;
            // selIndex stays -1 when it is not in the list.
            iTimeZoneInfo.TimeZoneInfoList.ForEach(x =>
            {
                options.Add(x.ToString());
                if (x == TimeZoneEx.SystemTimeZone) selIndex = index;
                index++;
            });

            using (RadioListForm form = new RadioListForm(liTimeZone.HeadText, options.ToArray(), selIndex))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Guards the list lookup; an out-of-range index on OK plays the error sound
                    // and changes nothing.
                    if (form.SelectedIndex >= 0 && form.SelectedIndex < iTimeZoneInfo.TimeZoneInfoList.Count)
                    {
                        TimeZoneEx.SystemTimeZone = iTimeZoneInfo.TimeZoneInfoList[form.SelectedIndex];
                        liTimeZone.TailText = TimeZoneEx.SystemTimeZone.DisplayName;
                        // Saves the zone only after it has been applied and shown.
                        TimeZoneEx.SaveProfile();
                    }
                    else Sound.Error();
                }
            }
        }

    }


}
