/*
 * Shows a screen that turns the cloud link on or off and paints a status icon for it. The
 * constructor reads the stored link setting, selects the matching option, paints the icon once,
 * and subscribes to ClientWrapper state events only when the link is on. Changing the option calls
 * ClientWrapper.Enable or Disable, stores the new value in LinkProfile, and adds or removes the
 * subscription to match. Every state change goes through one handler that picks the icon from the
 * state and the selected option. Closing the form removes the subscription.
 */
using System;
using System.Windows.Forms;

using ALVENEX.UI.Components;
using ALVENEX.Resources;
using ALVENEX.CloudClient.LinkToServer;
using ALVENEX.Windows.Forms;
using System.ComponentModel;
using SelreFen.IO.Log;
using SelreFen.OS;
using System.Threading;

namespace ALVENEX.UI.Setup
{
    /// <summary>
    /// Switches the cloud link on or off. The state icon is kept live while the link is enabled.
    /// </summary>
    public class CloudClientSettingsForm : ALVENEX.Windows.Forms.ucForm
    {
        private ALVENEX.UI.Components.ucTitleBar titleBar;

        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ucListOptionsItem liEnable;

        ucListItem liTelveriaLinkgStatus;
        /// <summary>
        /// The three rows stack 55 pixels high: the toggle at y 60, this state row at 60 + 55 =
        /// 115, and the link row at 115 + 55 = 170.
        /// </summary>
        ucListItem liCloudServiceState;


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            this.liEnable = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.liTelveriaLinkgStatus = new ALVENEX.Windows.Forms.ucListItem();
            this.liCloudServiceState = new ALVENEX.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.HomeButtonVisible = true;
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "ATC_CloudServices";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "ACloud Services";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            // 
            // liEnable
            // 
            this.liEnable.Border = true;
            this.liEnable.HeadText = "Enable";
            this.liEnable.LocalizableHeadTextKeyword = "ATC_Enable";
            this.liEnable.LocalizeableOptionsTextKeywords = new string[] {
                "ATC_On",
                "ATC_Off"};
            this.liEnable.Location = new System.Drawing.Point(4, 60);
            this.liEnable.Name = "liEnable";
            this.liEnable.OptionsTexts = new string[] {
                "",
                ""};
            this.liEnable.Size = new System.Drawing.Size(530, 55);
            this.liEnable.TabIndex = 1;
            this.liEnable.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.liEnable_OnOptionsSelectedChanged);
            // 
            // liTelveriaLinkgStatus
            // 
            this.liTelveriaLinkgStatus.HeadText = "Telveria Link";
            this.liTelveriaLinkgStatus.LocalizableHeadTextKeyword = "";
            this.liTelveriaLinkgStatus.Location = new System.Drawing.Point(4, 170);
            this.liTelveriaLinkgStatus.Name = "liTelveriaLinkgStatus";
            this.liTelveriaLinkgStatus.Size = new System.Drawing.Size(530, 55);
            this.liTelveriaLinkgStatus.TabIndex = 3;
            this.liTelveriaLinkgStatus.Text = "liTelveriaLinkgStatus";
         
            this.liTelveriaLinkgStatus.Tapped += new EventHandler(liTelveriaLinkgStatus_Tapped);
            // 
            // liCloudServiceState
            // 
            this.liCloudServiceState.LocalizableHeadTextKeyword = "ATC_CloudServices_CloudStates";
            this.liCloudServiceState.Location = new System.Drawing.Point(4, 115);
            this.liCloudServiceState.Name = "liUpdateInterval";
            this.liCloudServiceState.Size = new System.Drawing.Size(530, 55);
            this.liCloudServiceState.TabIndex = 7;
            this.liCloudServiceState.Text = "CloudStates";
            // 
            // CloudClientSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liTelveriaLinkgStatus);
            this.Controls.Add(this.liCloudServiceState);
            this.Controls.Add(this.liEnable);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CloudClientSettingsForm";
            this.Text = "LinkToServerSettingsForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.CloudClientSettingsForm_Closing);
            this.ResumeLayout(false);
        }

        #endregion



        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Mirrors LinkProfile.LinkedToServer for this screen.
        /// </summary>
        bool enable = false;
        public CloudClientSettingsForm()
        {
            this.InitializeComponent();
            // Layout is suspended again for the property changes below and resumed at the end of
            // the constructor.
            this.SuspendLayout();

            // With DialogResult None the top button does not close the form by itself;
            // TopButton_Tapped sets OK instead.
            this.toolBar.TopButton.DialogResult = DialogResult.None;

            this.liCloudServiceState.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.Check;
            this.toolBar.TopButton.Tapped += new EventHandler(TopButton_Tapped);
            this.liTelveriaLinkgStatus.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;

            // The stored setting decides both the selected option and whether state events are
            // followed.
            enable = LinkProfile.LinkedToServer;
            // Index 0 is On and 1 is Off, matching the order of the option keywords.
            liEnable.SelectedIndex = enable ? 0 : 1;

            // Paints the current state before any event arrives.
            this.ClientWrapper_OnClientStateChanged(ClientWrapper.Devstate);

            // The icon follows live events only while the link is on. While it is off, the icon
            // painted above stays until the option changes.
            if (enable)
            {
                ClientWrapper.OnClientStateChanged+=new OnClientStateChangedEventHandler(ClientWrapper_OnClientStateChanged);
            }
            else
            {
                // Removing a freshly created delegate still detaches the handler, because
                // delegates compare equal by target and method.
                ClientWrapper.OnClientStateChanged-=new OnClientStateChangedEventHandler(ClientWrapper_OnClientStateChanged);
            }



            this.ResumeLayout(false);
        }



        private void TopButton_Tapped(object sender, EventArgs e)
        {

            // Setting DialogResult on the modal form closes it and returns OK to the caller.
            base.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Runs both from ClientWrapper events and from direct calls in this form.
        /// UIHelper.UIThread receives the painting delegate and a second delegate that removes this
        /// handler from ClientWrapper.
        /// </summary>
        private void ClientWrapper_OnClientStateChanged(DevState state)
        {
            UIHelper.UIThread(this, delegate()
            {

                // Connected shows the cloud icon. Off shows no icon. Enabled but not connected
                // shows the error icon.
                if (state == DevState.ConnectedAndOnline)
                {
                    this.liCloudServiceState.TailImage = ALVENEX.Resources.ImagesManager.StatusBar_Cloud;
                }
                else if (this.liEnable.SelectedIndex == 1)
                {
                    this.liCloudServiceState.TailImage = null;
                }
                else
                {
                    this.liCloudServiceState.TailImage = ALVENEX.Resources.ImagesManager.StatusBar_CloudError;
                }
                // Asks the row to repaint so the new tail image appears.
                this.liCloudServiceState.Invalidate();
            }, delegate()
            {
                ClientWrapper.OnClientStateChanged-=new OnClientStateChangedEventHandler(ClientWrapper_OnClientStateChanged);
            });


        }


        /// <summary>
        /// The order matters. The toggle is locked, the link is switched, the choice is stored, the
        /// subscription follows it, and the icon is repainted from the current ClientWrapper state.
        /// </summary>
        private void liEnable_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            try
            {
                // Keeps the toggle from being changed again while Enable or Disable runs on the UI
                // thread.
                this.liEnable.Enabled = false;


                if (this.liEnable.SelectedIndex == 0)
                {
                    ClientWrapper.Enable();
                    // Blocks the UI thread for 200 ms before the choice is stored.
                    Thread.Sleep(200);
                    // The chained assignment writes the stored setting and the local copy in one
                    // step, so the two stay equal.
                    enable = LinkProfile.LinkedToServer = true;
                    // Subscribing after Enable returns means state events reach this form once the
                    // link is on.
                    ClientWrapper.OnClientStateChanged+=new OnClientStateChangedEventHandler(ClientWrapper_OnClientStateChanged);
                }
                else
                {
                    ClientWrapper.Disable();
                    Thread.Sleep(200);
                    enable = LinkProfile.LinkedToServer = false;
                    ClientWrapper.OnClientStateChanged-=new OnClientStateChangedEventHandler(ClientWrapper_OnClientStateChanged);
                }

                this.liEnable.Enabled = true;
                // Repaints once more, because after Disable no further state events reach this
                // form.
                ClientWrapper_OnClientStateChanged(ClientWrapper.Devstate);
            }
            catch (Exception exp)
            {
                // Exceptions are swallowed and are only logged when LinkProfile.LogEnable is set.
                if (LinkProfile.LogEnable)
                {
                    LogHelper.WriteInfo(typeof(CloudClientSettingsForm), string.Format("On OptionsSelectedChanged {0}", exp.Message));
                }
            }
        }

        private void CloudClientSettingsForm_Closing(object sender, CancelEventArgs e)
        {
            // Detaches the handler so ClientWrapper no longer calls into this form after it
            // closes.
            ClientWrapper.OnClientStateChanged-=new OnClientStateChangedEventHandler(ClientWrapper_OnClientStateChanged);
        }

        private void liTelveriaLinkgStatus_Tapped(object sender, EventArgs e)
        {
            // Shows the link details modally, and the using block disposes the dialog once it
            // closes.
            using (ALVENEX.UI.Setup.TelveriaLinkInfoForm f=new TelveriaLinkInfoForm())
            {
                if (f.ShowDialog()==DialogResult.OK)
                {
                    
                }
            }

        }

    }
}
