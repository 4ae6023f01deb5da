/*
 * Service menu that puts calibration, maintenance and factory reset behind a NumericBox password
 * prompt and opens the update and diagnosis dialogs directly. Each gated handler passes
 * AuthorityManager.ComparePassword, the user password hash and a list of further passwords to
 * NumericBox. After an OK result, the handler picks a role by which password the entered text
 * matches. The form also shows a new-package badge on the update item: the constructor subscribes
 * to RemoteUpdate.OnDownloadStateChanged and sets the badge from the current state, ShowDownloaded
 * refreshes it on each change, and the Closing handler unsubscribes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SelreFen.Application.Core;
using SelreFen.OS;

using ALVENEX.Core;
using ALVENEX.UI.Components;
using ALVENEX.UI.Setup.Service.Maintenance;
using ALVENEX.UI.Setup.Service.Update;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Controller;
using ALVENEX.Core.Platform;
using ALVENEX.UI.SmartDiagnosisCenter;
using ALVENEX.RemoteUpdater;

using StringsManager = ALVENEX.Resources.StringsManager;

namespace ALVENEX.UI.Setup.Service
{
    public partial class ServiceForm : ucForm
    {
        /// <summary>
        /// Password values are read once per form instance. The user value is compared as an MD5
        /// hash string; the others are compared with the entered text as typed.
        /// </summary>
        private readonly string userPasswordInMd5 = AuthorityManager.DataPassword;
        private readonly string manufacturerPassword = AuthorityManager.FacturerAdminPassword;
        private readonly string engineerPassword = AuthorityManager.EngineerPassword;
        private readonly string expirePassword = AuthorityManager.BootUpPassword;

        public ServiceForm()
        {
            this.InitializeComponent();
            this.SuspendLayout();
            this.toolBar.TitleButtons = TitleButtons.LeftCustomRightCustom;
            this.liCalibration.HeadImage = ImagesManager.Setup_Calibrate; ;
            this.liFactoryReset.HeadImage = ImagesManager.Setup_FactoryReset;
            this.liMaintenance.HeadImage = ImagesManager.Setup_Maintenance;
            this.liUpdateService.HeadImage = ImagesManager.Setup_Update;
            this.liDiagnosisCenter.HeadImage = ImagesManager.StatusBar_NotificationCenter;
            this.pictureNewZip.Image = ImagesManager.Setup_NewZip;
            this.pictureNewZip.SizeMode = PictureBoxSizeMode.CenterImage;
            // Without electricity enabled, the reset item is placed directly under calibration and
            // maintenance directly under reset, using each item's Bottom.
            if (!Electricity.Enabled)
            {
                this.liFactoryReset.Top = this.liCalibration.Bottom;
                this.liMaintenance.Top = this.liFactoryReset.Bottom;
            }
            RemoteUpdate.OnDownloadStateChanged += new OnDownloadStateChangedEventHandler(ShowDownloaded);
            // The badge is set from the current state here because the event reports only later
            // changes.
            if (RemoteUpdate.downloadState == DownloadState.NeedUpdate)
            {
                this.pictureNewZip.Visible = true;
            }
            else
            {
                this.pictureNewZip.Visible = false;
            }
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Passes through to the title bar, whose title the designer leaves empty, so callers
        /// supply the heading.
        /// </summary>
        public string Title
        {
            set
            {
                this.titileBar.Title = value;
            }
            get
            {
                return this.titileBar.Title;
            }
        }

        private void liCalibration_Click(object sender, EventArgs e)
        {
            // Only the manufacturer password is passed as an extra, so calibration can end in just
            // two roles.
            string[] mds = { manufacturerPassword };

            using (NumericBox numeric = new NumericBox(new PasswordCompareHandle(AuthorityManager.ComparePassword), userPasswordInMd5, mds)
            {
                Title = StringsManager.GetString("ATC_Calibration_Password"),
            })
            {
                if (numeric.ShowDialog() == DialogResult.OK)
                {
                    CalibrationRole role;
                    // Text whose MD5 matches the user hash (hex compared case-insensitively) gives
                    // the User role. Any other text the dialog accepted is treated as Factory.
                    if (AuthorityManager.GetPasswordMD5(numeric.ValueText).Equals(userPasswordInMd5, StringComparison.OrdinalIgnoreCase))
                    {
                        role = CalibrationRole.User;
                    }
                    else
                    {
                        role = CalibrationRole.Factory;
                    }
                    CalibrationSelectForm dlg = new CalibrationSelectForm(role);
                    using (dlg)
                    {
                        dlg.Title = this.liCalibration.HeadText;
                        dlg.ShowDialog();
                    }
                }
            }
        }

        private void liMaintenance_Click(object sender, EventArgs e)
        {
            // Three extra passwords are passed here, one more than calibration or reset use, and
            // each one leads to a different dialog or role below.
            string[] mds = { manufacturerPassword, engineerPassword, expirePassword, };
            using (NumericBox numeric = new NumericBox(new PasswordCompareHandle(AuthorityManager.ComparePassword), userPasswordInMd5, mds)
            {
                Title = StringsManager.GetString("ATC_Setup_Maintenance"),
            })
            {
                if (numeric.ShowDialog() == DialogResult.OK)
                {
                    // Checks run in order: the user hash first, then the expire password, and any
                    // other accepted text opens RunInfoForm instead of MaintenanceForm. That is
                    // Factory for the manufacturer password and Engineer otherwise. These plain
                    // comparisons are ordinal and case-sensitive.
                    if (AuthorityManager.GetPasswordMD5(numeric.ValueText).Equals(userPasswordInMd5, StringComparison.OrdinalIgnoreCase))
                    {
                        using (MaintenanceForm dlg = new MaintenanceForm(CalibrationRole.User))
                        {
                            dlg.ShowDialog();
                        }
                    }
                    else if (numeric.ValueText.Equals(expirePassword))
                    {
                        using (MaintenanceForm dlg = new MaintenanceForm(CalibrationRole.Expire))
                        {
                            dlg.ShowDialog();
                        }
                    }
                    else
                    {
                        using (RunInfoForm dlg = new RunInfoForm(numeric.ValueText.Equals(manufacturerPassword) ? CalibrationRole.Factory : CalibrationRole.Engineer))
                        {
                            dlg.ShowDialog();
                        }
                    }
                }
            }
        }

        //Reset the parameters
        private void liFactoryReset_Click(object sender, EventArgs e)
        {
            string[] mds = { manufacturerPassword };

            using (NumericBox numeric = new NumericBox(new PasswordCompareHandle(AuthorityManager.ComparePassword), userPasswordInMd5, mds)
            {
                Title = StringsManager.GetString("ATC_FactoryReset_Password"),
            })
            {
                if (numeric.ShowDialog() == DialogResult.OK)
                {
                    // Reset needs both the password and this confirmation. Cancelling the
                    // confirmation leaves everything unchanged.
                    if (DialogResult.OK == IMessageBox.Show
                        (StringsManager.GetString("ATC_Msg_AskToFactoryReset"),
                        StringsManager.GetString("ATC_Msg_FactoryReset_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                    {
                        //FactoryReset
                        FactoryRestore.Reset(numeric.ValueText);
                        // Reset is given the entered password text, and SetMeasure and the reboot
                        // follow in that order.
                        Controller.Entity.SetMeasure();
                        PlatformHelper.ReBoot();
                    }
                }
            }
        }

        private void liUpdateService_Tapped(object sender, EventArgs e)
        {
            // The dialog's result is not acted on; the dialog is disposed once it closes.
            using (UpdateSettingForm dlg = new UpdateSettingForm())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {

                }
            }
        }
        void ShowDownloaded()
        {
            // The badge control is updated through UIHelper.UIThreadSafe. The state is read inside
            // the delegate rather than captured, so the badge shows the state at the time the
            // delegate runs.
            UIHelper.UIThreadSafe(this, delegate()
            {
                if (RemoteUpdate.downloadState == DownloadState.NeedUpdate)
                {
                    this.pictureNewZip.Visible = true;
                }
                else
                {
                    this.pictureNewZip.Visible = false;
                }
            });
        }
        private void ServiceForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Removing the handler stops the RemoteUpdate event from keeping a reference to this
            // form after it closes.
            RemoteUpdate.OnDownloadStateChanged -= new OnDownloadStateChangedEventHandler(ShowDownloaded);
        }

        private void liDiagnosisCenter_Tapped(object sender, EventArgs e)
        {
            // Opens the diagnosis center without a password prompt and disposes the form after it
            // closes.
            using (DiagnosisCenterForm form = new DiagnosisCenterForm())
            {
                form.ShowDialog();
            }
        }
    }
}
