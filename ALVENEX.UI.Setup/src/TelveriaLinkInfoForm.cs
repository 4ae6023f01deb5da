/*
 * Shows the device's cloud link status: the organization and tenant it is bound to, buttons to
 * unbind, refresh and show a pairing QR code, and a prompt to accept or refuse a QR binding
 * request. The constructor builds the QR image once into the shared QRCodeBox.qrcodeBox and
 * subscribes to three ClientWrapper events. Each of those events redraws the form through the UI
 * thread. The closing handler detaches the same three handlers. IsAcceptQRRequest is set true only
 * while the QR dialog is open; OnQRInfoChanged closes that dialog and asks the user about the
 * incoming request.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using ALVENEX.CloudClient.LinkToServer;
using SelreFen.OS;
using ALVENEX.Core.Settings;
using ALVENEX.Resources;

namespace ALVENEX.UI.Setup {
    public partial class TelveriaLinkInfoForm : ucForm {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;

        private Image codePicture = null;


        public TelveriaLinkInfoForm() {
            InitializeComponent();

            this.SuspendLayout();
            // The cloud logo is passed to GenerateQRcode together with a gray foreground and black
            // background; the resulting image is held in codePicture for the static QRCodeBox
            // instance.
            Bitmap cloudImage = new Bitmap(ImagesManager.CloudService_Logo);
            codePicture = ClientWrapper.GenerateQRcode("/p?Id=" +ALVENEXHost.SerialNumber, Color.FromArgb(0xC0, 0xC0, 0xC0), Color.Black, true, cloudImage);
            QRCodeBox.qrcodeBox = new QRCodeBox(codePicture,StringsManager.GetString("ATC_CloudServices_Message_QRCode_Tips"));
            // QR requests stay refused until the user opens the QR dialog in btn_QRcode_Tapped.
            ClientWrapper.IsAcceptQRRequest = false;
            liOrganization.BackColor = ThemesManager.Theme.LineClr;
            


            // With DialogResult set to None, the top button does not close the form on its own;
            // TopButton_Tapped sets the result instead.
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            toolBar.TopButton.Tapped += new EventHandler(TopButton_Tapped);

            btn_Reflesh.Image = ImagesManager.Refresh;
            btn_UnbindOrg.Image = ImagesManager.File_DeleteMgr;
            btn_QRcode.Image = ImagesManager.CloudService_QrCode;

            ClientWrapper.DevRelationReflesh += new OnDevRelationRefleshhandle(DrawRelation);
            ClientWrapper.OnClientStateChanged += new OnClientStateChangedEventHandler(StateChanged);
            ClientWrapper.OnQRcodeRequestInfoChanged += new OnQRcodeRequestInfoChangedEventHandler(OnQRInfoChanged);
            // These two direct calls fill the form from the current binding info and connection
            // state, without waiting for the first event.
            this.DrawRelation();
            this.StateChanged(ClientWrapper.Devstate);

            this.ResumeLayout(false);

        }
        /// <summary>
        /// Truncation is triggered by the byte count in the default encoding but cut by characters:
        /// a name of 45 bytes with count 40 keeps its first 30 characters plus "...". A name of 35
        /// bytes is returned unchanged. Null or empty input gives an empty string.
        /// </summary>
        string stringformat(string str, int count) {
            if (string.IsNullOrEmpty(str)) return string.Empty;
            string temp = string.Empty;

            if (System.Text.Encoding.Default.GetByteCount(str) > count) {

                char[] ch = str.ToCharArray();
                for (int index = 0; index < ch.Length && index < 30; index++) {
                    temp += ch[index];
                }
                return temp + "...";
            }
            return str;

        }

        private Image TailImage(LBItem item) {
            return null;
        }

        private void StateChanged(DevState state) {
            UIHelper.UIThread(this, new UIThreadDelegate(() => {
                // Only the connected-and-online state shows the relation list and the refresh and
                // QR buttons, and it redraws the relation; every other state hides them.
                if (state == DevState.ConnectedAndOnline) {
                    liUpdateInterval.ItemStyle = ListItemStyle.None;
                    // The chained assignment gives all four properties the same value.
                    lbUserRelation.Visible = btn_Reflesh.Enabled = btn_Reflesh.Visible = btn_QRcode.Visible = true;
                    this.DrawRelation();
                } else {
                    liUpdateInterval.ItemStyle = ListItemStyle.None;
                    lbUserRelation.Visible = btn_Reflesh.Enabled = btn_Reflesh.Visible = btn_QRcode.Visible = false;
                }
            }), new UIThreadDelegate(() => {
                // This second delegate passed to UIThread removes this handler from
                // OnClientStateChanged.
                ClientWrapper.OnClientStateChanged -= new OnClientStateChangedEventHandler(StateChanged);
            }));
        
            
        }
        #region 用户操作
        private void TopButton_Tapped(object sender, EventArgs e) {
            this.DialogResult = DialogResult.OK;
        }

        private void btn_DeleRelation_Tapped(object sender, EventArgs e) {
            DialogResult result = IMessageBox.Show(StringsManager.GetString("ATC_CloudServices_AskUnRegisterCompany"),
                                                   StringsManager.GetString("ATC_CloudServices_MessageTitle"),
                                                   MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // ClientWrapper.DeleRelation runs only after the user confirms with Yes; a false
            // return shows the unbinding error message.
            if (result == DialogResult.Yes) {
                bool bResult = ClientWrapper.DeleRelation();
                if (!bResult) {
                    IMessageBox.Show(StringsManager.GetString("ATC_CloudServices_Message_UnbindingFailed"),
                                          StringsManager.GetString("ATC_CloudServices_MessageTitle"),
                                          MessageBoxButtons.OK, MessageBoxIcon.Error, 5000);
                }
            }
        }

        private void btn_Reflesh_Tapped(object sender, EventArgs e) {
            bool result = ClientWrapper.Refresh();
            if (!result) {
                IMessageBox.Show(StringsManager.GetString("ATC_CloudServices_Message_RefreshRelationFailed"),
                                      StringsManager.GetString("ATC_CloudServices_MessageTitle"),
                                      MessageBoxButtons.OK, MessageBoxIcon.Error, 5000);
            }
        }
        #endregion
        private void DrawRelation() {
            UIHelper.UIThread(this, new UIThreadDelegate(() => {
                lbUserRelation.Visible = false;

                // The company name from LinkProfile is the fallback text; when binding info
                // exists, the tenant name replaces it and the organization name is shown as extra
                // text.
                liOrganization.TailText = stringformat(LinkProfile.CompanyName, 40);
                if (ClientWrapper.devBindingInfo!=null) {
                    liOrganization.TailText = stringformat(ClientWrapper.devBindingInfo.TenantName,40);
                    liOrganization.TailAdditionalText = stringformat(ClientWrapper.devBindingInfo.OrgName, 40);

                } 
                
            }), new UIThreadDelegate(() => {
                ClientWrapper.DevRelationReflesh -= new OnDevRelationRefleshhandle(DrawRelation);
            }));
            

        }
        private void CloudUserRelationInfoForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Each handler added in the constructor is removed here, so the ClientWrapper events
            // no longer call into the closed form.
            ClientWrapper.DevRelationReflesh -= new OnDevRelationRefleshhandle(DrawRelation);
            ClientWrapper.OnClientStateChanged -= new OnClientStateChangedEventHandler(StateChanged);
            ClientWrapper.OnQRcodeRequestInfoChanged -= new OnQRcodeRequestInfoChangedEventHandler(OnQRInfoChanged);
        }

        private void btn_QRcode_Tapped(object sender, EventArgs e)
        {

            // The flag is raised just for the time the modal QR dialog is shown.
            ClientWrapper.IsAcceptQRRequest = true;
            try {
                // If the dialog throws, IsAcceptQRRequest stays
                // true.
                DialogResult result = QRCodeBox.qrcodeBox.ShowDialog();
                if (result == DialogResult.OK) {
                    ClientWrapper.IsAcceptQRRequest = false;
                }
                // This line resets the flag whatever result the dialog returns, so the OK branch
                // above changes nothing extra.
                ClientWrapper.IsAcceptQRRequest = false;
            }
            catch (Exception) { 
                
            }
            
        }

        private void OnQRInfoChanged() {
            // Closing the QR dialog first lets the confirmation box below be shown in its place.
            UIHelper.UIThreadSafe(this, new UIThreadDelegate(() => {
                QRCodeBox.qrcodeBox.CloseDialog();
            }));
            System.Threading.Thread.Sleep(20);
            // When no request info is present, the dialog is closed and the user is not asked
            // anything.
            if (ClientWrapper.QRcodeRequestInfo != null) {
                string message = StringsManager.GetString("ATC_CloudServices_Message_QRCode_Binding") + "\r\n" + StringsManager.GetString("ATC_CloudServices_Message_QRCode_User") + ":" + ClientWrapper.QRcodeRequestInfo.UserAccount + "\r\n" + StringsManager.GetString("ATC_CloudServices_CompanyAccount") + ":" + ClientWrapper.QRcodeRequestInfo.TenantName;
                UIHelper.UIThreadSafe(this, new UIThreadDelegate(() => {
                    // The box offers Yes, No and Cancel, with 60000 as its last argument.
                    DialogResult result = IMessageBox.Show(message,StringsManager.GetString("ATC_CloudServices_MessageTitle"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, 60000);
                    // The answer is sent on a new thread so that ResponseQRRequest does not run on
                    // the UI thread. Cancel, or any result other than Yes or No, sends no
                    // response.
                    new System.Threading.Thread(() =>
                    {
                        if (result == DialogResult.Yes)
                        {
                            ClientWrapper.ResponseQRRequest(true);
                        }
                        else if (result == DialogResult.No)
                        {
                            ClientWrapper.ResponseQRRequest(false);
                        }

                    }).Start();
                   
                }));
            }
        }
    }
}
