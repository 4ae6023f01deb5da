/*
 * Lets the user type an SSID, pick a security type and enter a password, then stores a WLAN access
 * point config through Entity and connects to it. Each row opens a keypad or chooser dialog. On
 * OK, the dialog's result is copied into the ssid, password or type field and the row text.
 * Tapping OK replaces any config for that SSID with a new one, which includes a password only when
 * a non-default type is set, and then runs Entity.Connect under a waiting box. On failure the
 * attempt is aborted, a config that did not exist before is removed, and an error message is
 * shown.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Resources;
using static ALVENEX.Wlan.WIFI.Lrd.WLAN;
using Laird.WIFI.SDK;
using ALVENEX.UI.Setup.Communication;

namespace ALVENEX.UI.Setup.Communication
{
    /// <summary>
    /// Collects an SSID, security type and password, stores an access point config and tries to
    /// connect. The form closes with OK only after a successful connect.
    /// </summary>
    public class InputSsidForm : ALVENEX.Windows.Forms.ucForm
    {

        private UI.Components.ucTitleBar titleBar;

        private Windows.Forms.ucListItem liWepType;
        private Windows.Forms.ucListItem liPassWord;

        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucListItem liSSID;

        #region Init

        /// <summary>
        /// Both stay empty until the matching keypad closes with OK, and OnOk_Click reads them as
        /// they are at that point.
        /// </summary>
        private string ssid = String.Empty;
        private string password = String.Empty;

        /// <summary>
        /// default(WEPTYPE) is the no-password case here: the password row stays hidden and the
        /// config is created from the SSID alone.
        /// </summary>
        private WEPTYPE type = default(WEPTYPE);

        public InputSsidForm()
        {
            this.InitializeComponent();
            this.SuspendLayout();

            // None keeps the form open when OK is tapped. OnOk_Click sets DialogResult only when
            // the connect succeeds.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(this.OnOk_Click);

            // The password row shows only after a non-default security type is chosen.
            this.liPassWord.Visible = false;

            this.ResumeLayout(false);
        }

        #endregion


        #region Events

        /// <summary>
        /// Opens a keypad for the SSID and copies the confirmed text into both the row and the
        /// field.
        /// </summary>
        private void liSSID_Click(object sender, EventArgs e)
        {
            using (KeypadBox f = new KeypadBox())
            {
                f.Title = liSSID.HeadText;
                f.MaxLength = 24;
                // Seeds the keypad with the current text so the user edits the previous entry.
                f.PadText = liSSID.TailText;

                // On cancel, both the field and the row text stay as they were.
                if (f.ShowDialog() == DialogResult.OK)
                {
                    liSSID.TailTextColor = ALVENEX.Resources.ThemesManager.Theme.InfoTextClr;
                    // One chained assignment keeps the row text and the field equal, and the row
                    // text switches to the theme's info colour.
                    this.ssid = liSSID.TailText = f.PadText;
                }
            }
        }

        private void liPassword_Click(object sender, EventArgs e)
        {
            using (KeypadBox f = new KeypadBox(false, false))
            {
                f.Title = liPassWord.HeadText;
                f.MaxLength = 63;

                f.PadText = liPassWord.TailText;

                if (f.ShowDialog() == DialogResult.OK)
                {
                    liPassWord.TailTextColor = ALVENEX.Resources.ThemesManager.Theme.InfoTextClr;
                    this.password = liPassWord.TailText = f.PadText;
                }
            }
        }

        /// <summary>
        /// Opens the security type chooser. On OK, the row shows the chosen type's text and the
        /// field takes its value.
        /// </summary>
        private void liWepType_Click(object sender, EventArgs e)
        {
            using (ChooseWepTypeForm f = new ChooseWepTypeForm())
            {

                if (f.ShowDialog() == DialogResult.OK)
                {
                    liWepType.TailText = f.typeStr;
                    this.type = f.ChosenType;
                }
            }

            // Runs after cancel too, so visibility follows the last confirmed type. A password
            // typed earlier is kept but goes unused once the type is back to default.
            if (type != default(WEPTYPE))
            {
                this.liPassWord.Visible = true;
            }
            else
            {
                this.liPassWord.Visible = false;
            }
        }

        /// <summary>
        /// Handles the OK button: it replaces the config and connects, then closes on success or
        /// cleans up and stays open on failure.
        /// </summary>
        private void OnOk_Click(object sender, EventArgs e)
        {

            // Whether a config existed is read before it is deleted, so the failure path below
            // knows whether the SSID was new.
            var existence = Entity.IsExistConfig(this.ssid);
            if (existence)
            {
                // Deleting first means CreateConfig below starts with no config for this SSID, so
                // the old settings are replaced.
                Entity.DeleteAccessPoint(this.ssid);

            }

            {
                if (type != default(WEPTYPE))
                {
                    string tmpPassword = string.Empty;
                    using (KeypadBox kb = new KeypadBox(false, false))
                    {
                        kb.MaxLength = 63;
                        kb.Title = string.Format("{0} ({1})", ALVENEX.Resources.StringsManager.GetString("ATC_WLAN_AccessPoint_Password"), this.ssid);
                    }

                    // The password comes from the field as last confirmed in the password keypad.
                    Entity.CreateConfig(this.ssid, type, password);

                }
                else
                {
                    Entity.CreateConfig(this.ssid);
                }
            }

            // The waiting text is the localized connecting string followed by the SSID.
            string msg = StringsManager.GetString("ATC_WLAN_Msg_ConnectingAccessPoint");
            // Connect blocks, so it runs in the waiting box's background callback. A false result
            // maps to Cancel.
            DialogResult result = IWaitingMessageBox.Show(string.Format("{0} {1} ......", msg, this.ssid), "WLAN",
                                       new IWaitingMessageBox.BackgroundCallback(
                                           (IWaitingMessageBox msgBox) =>
                                           {
                                               // Runs inside the waiting box, and its return value
                                               // becomes the result of Show.
                                               if (!Entity.Connect(this.ssid, 3))
                                               {
                                                   return DialogResult.Cancel;
                                               }
                                               else
                                               {
                                                   return DialogResult.OK;
                                               }
                                           }));
            if (result == DialogResult.OK)
            {
                // Closes the form with OK. This point is reached only after a successful connect.
                base.DialogResult = DialogResult.OK;
            }
            else
            {
                // Stops any connect attempt still pending before the failure message. The form
                // stays open so the user can retry.
                Entity.AbortConnect();

                // Example: a new SSID that fails to connect has its new config deleted, so nothing
                // is left behind. An SSID that had a config before keeps the new config, because
                // the old one was already deleted above.
                if (!existence)
                {
                    Entity.DeleteAccessPoint(this.ssid);
                }

                IMessageBox.Show(string.Format(StringsManager.GetString("ATC_WLAN_Msg_ConnectionFailed")), StringsManager.GetString("ATC_WLAN_SSID"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            }

        }

        #endregion

        #region Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rows are 55 high and stacked: SSID at y 55, security type at 55 + 55 = 110, and password
        /// at 110 + 55 = 165. The password row therefore sits directly under the type row when it
        /// is shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.liWepType = new ALVENEX.Windows.Forms.ucListItem();
            this.liPassWord = new ALVENEX.Windows.Forms.ucListItem();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.liSSID = new ALVENEX.Windows.Forms.ucListItem();
            this.SuspendLayout();

            // 
            //titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "ATC_Input_Ssid";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Input Ssid";

            // 
            // liWepType
            // 
            this.liWepType.HeadText = "WepType";
            this.liWepType.LocalizableHeadTextKeyword = "ATC_Wep_Type";
            this.liWepType.Location = new System.Drawing.Point(5, 110);
            this.liWepType.Name = "liWepType";
            this.liWepType.Size = new System.Drawing.Size(530, 55);
            this.liWepType.TabIndex = 8;
            this.liWepType.Tapped += new EventHandler(this.liWepType_Click);
            // 
            // liPassWord
            // 
            this.liPassWord.HeadText = "Password";
            this.liPassWord.LocalizableHeadTextKeyword = "ATC_Password";
            this.liPassWord.Location = new System.Drawing.Point(5, 165);
            this.liPassWord.Name = "liPassWord";
            this.liPassWord.Size = new System.Drawing.Size(530, 55);
            this.liPassWord.TabIndex = 9;
            this.liPassWord.Tapped += new EventHandler(this.liPassword_Click);
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftBackRightCustom;


            // 
            // liSSID
            // 
            this.liSSID.HeadText = "Ssid";
            this.liSSID.LocalizableHeadTextKeyword = "ATC_Ssid_Name";
            this.liSSID.Location = new System.Drawing.Point(5, 55);
            this.liSSID.Name = "liSSID";
            this.liSSID.Size = new System.Drawing.Size(530, 55);
            this.liSSID.TabIndex = 8;
            this.liSSID.Tapped += new EventHandler(this.liSSID_Click);


            // 
            // InputSsidForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar); this.Controls.Add(this.liSSID);
            this.Controls.Add(this.liWepType);
            this.Controls.Add(this.liPassWord);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "InputSsidForm";
            this.Text = "ATC_Input_Ssid";


            this.ResumeLayout(false);
        }

        #endregion
    }
}
