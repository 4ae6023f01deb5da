/*
 * Shows and edits the calibration due date and whether it is enabled, working directly on
 * ALVENEX.Core.Settings.ATCCalibration. The enable option writes the setting as soon as it
 * changes, while the date is edited in a separate dialog and re-read afterwards.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using SelreFen.Application.Core;
namespace ALVENEX.UI.Setup.Service
{
    public partial class CalDueDate : ALVENEX.Windows.Forms.ucForm
    {
        CalibrationRole Role = CalibrationRole.User;
        public CalDueDate(CalibrationRole role)
        {
            InitializeComponent();
            Role = role;
            this.toolBar.TitleButtons = TitleButtons.LeftCustomRightCustom;
            // The invariant culture keeps the text as yyyy-MM-dd digits, whatever the device
            // locale.
            this.liCalDueDate.TailText = ALVENEX.Core.Settings.ATCCalibration.CalDueDate.ToString("yyyy-MM-dd", DateTimeFormatInfo.InvariantInfo);
            this.liCalDueDate.HeadText = StringsManager.GetString("ATC_CalDueDate");
            liCalDueDateEnable.HeadText = StringsManager.GetString("ATC_CalDueDate_Enable");
            // Option 0 is Enable and 1 is Disable, matching the order of the designer's keywords.
            this.liCalDueDateEnable.SelectedIndex = ALVENEX.Core.Settings.ATCCalibration.CalDueDateEnable ? 0 : 1;
        }

        private void liCalDueDate_Tapped(object sender, EventArgs e)
        {

            using (var calDueDateEditDialog = new CalDueDateEditForm())
            {
                calDueDateEditDialog.Title = StringsManager.GetString("ATC_CalDueDate_Edit");
                if (System.Windows.Forms.DialogResult.OK == calDueDateEditDialog.ShowDialog())
                {
                    // The label is refreshed from the stored setting, not from the dialog's
                    // fields.
                    this.liCalDueDate.TailText = ALVENEX.Core.Settings.ATCCalibration.CalDueDate.ToString("yyyy-MM-dd", DateTimeFormatInfo.InvariantInfo);
                }
            }

        }

        private void liCalDueDateEnable_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            ALVENEX.Core.Settings.ATCCalibration.CalDueDateEnable = liCalDueDateEnable.SelectedIndex == 0 ? true : false;
        }

        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }
    }
}
