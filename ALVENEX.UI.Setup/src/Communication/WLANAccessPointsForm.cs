/*
 * Fills a paged list box with the access points that an asynchronous WLAN scan reports. Each row
 * shows the SSID, the security type, a signal icon and a mark for networks that already have a
 * stored configuration. On load and on refresh the form collects the SSIDs of stored
 * configurations and starts a scan; each access point found is added on the UI thread, and the
 * list box then pulls its rows through GetListPageData. Tapping a row opens the operation dialog
 * for a known network, or asks for a password and creates a configuration, and then tries to
 * connect behind a waiting box. DialogResult reports the outcome: OK after a connection or a
 * confirmed SSID entry, Abort when backing out after any connection attempt, Cancel otherwise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Laird.WIFI.SDK;
using ALVENEX.Resources;
using ALVENEX.UI.Base;
using ALVENEX.UI.Components;
using ALVENEX.Wlan.WIFI.Lrd;
using ALVENEX.Windows.Forms;
using SelreFen.OS;

namespace ALVENEX.UI.Setup.Communication
{
    /// <summary>
    /// Lists the WLAN access points in range and connects to the selected one
    /// </summary>
    public class WLANAccessPointsForm : ucForm
    {
        private delegate void ScanThreadExitCallback();

        private ucToolBar toolBar;
        private ucToolButton btnRefresh;
        private ucAnimation iAnimation;
        private ucTitleBar titleBar;
        private ucToolButton btnAdd;
        
        /// <summary>
        /// SSIDs of the stored configurations, rebuilt on load and on refresh; found access points
        /// whose SSID is in this list get the saved mark.
        /// </summary>
        private List<string> savedSSIDList = new List<string>();
        /// <summary>
        /// Scan results in the order they were found, with no entry that List.Contains already
        /// matches; this is the backing store the list box reads its pages from.
        /// </summary>
        private List<WIFIAccessPoint> accessPointList = new List<WIFIAccessPoint>();
        /// <summary>
        /// Mark drawn to the left of the signal icon on rows whose network has a stored
        /// configuration.
        /// </summary>
        private Image savedImage = ImagesManager.Star;

        private readonly ucListBox lstBoxWlans = new ucListBox();

        /// <summary>
        /// Set as soon as a connection is attempted from this form, whether or not it succeeds; the
        /// back button then returns Abort instead of Cancel.
        /// </summary>
        private bool isAnotherSSIDToConnected = false;

        public WLANAccessPointsForm()
        {            
            // Runs first because toolBar, btnRefresh, btnAdd and iAnimation are created there and
            // configured below.
            InitializeComponent();

            SuspendLayout();

            toolBar.TopButton.Visible = true;
            toolBar.BottomButton.Visible = false;
            toolBar.TopButton.Image = ImagesManager.Back;
            toolBar.TopButton.Tapped += TopButton_Click;
            BackColor = ThemesManager.Theme.BackColor;
            toolBar.BackColor = BackColor;

            btnRefresh.Image = ImagesManager.Refresh;
            btnAdd.Image = ImagesManager.File_Add;

            lstBoxWlans.FirstBorder = false;
            lstBoxWlans.ItemStyle = ListItemStyle.None;
            // Sits below the title bar, and its width of 540 ends where the tool bar docked at x
            // 540 begins.
            lstBoxWlans.Location = new Point(0, 55);
            lstBoxWlans.Size = new Size(540, 420);
            lstBoxWlans.DrawItem = new ucListBox.DrawItemHandler(listBox_OnDrawItem);
            // The list box holds no items itself; it asks GetListPageData for each page, and
            // TotalItemCount tells it how many rows exist.
            lstBoxWlans.GetData = GetListPageData;
            lstBoxWlans.OnItemClicked = OnListItemClicked;
            // Returns no tail image, because listBox_OnDrawItem draws the signal icon and the
            // saved mark on the right side itself.
            lstBoxWlans.GetTailImage = delegate (LBItem lbItem)
            {
                return null;
            };
            lstBoxWlans.Parent = this;

            ResumeLayout(false);
        }

        private void btnAdd_Tapped(Object sender, EventArgs e)
        {
            using (InputSsidForm frmInputSsid = new InputSsidForm())
            {
                // OK from the SSID entry dialog also closes this form with OK.
                if (DialogResult.OK == frmInputSsid.ShowDialog())
                {
                    DialogResult = DialogResult.OK;
                }
            }
        }

        private void TopButton_Click(Object sender, EventArgs e)
        {
            if (isAnotherSSIDToConnected)
            {
                DialogResult = System.Windows.Forms.DialogResult.Abort;
            }
            else
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }

        #region For drawing

        /// <summary>
        /// Rows whose binding context is not a WIFIAccessPoint are left undrawn. The text uses the
        /// left three fifths of the row: the SSID in the upper half and the security type in the
        /// lower half.
        /// </summary>
        private void listBox_OnDrawItem(Graphics g, LBItem lbItem)
        {
            WIFIAccessPoint apAccesspoint = lbItem.BindingContext as WIFIAccessPoint;
            if (apAccesspoint != null)
            {
                // For example, a row 540 wide and 70 high gives a text area 324 wide and halves 35
                // high.
                Int32 width = (lbItem.Rect.Width * 3 / 5);
                Int32 height = lbItem.Rect.Height / 2;

                Font font = lbItem.TextFont;
                Font newFont = new Font("Lucida Sans Unicode", 11, FontStyle.Bold);

                bool bChanged = false;

                SizeF sizeF = g.MeasureString(apAccesspoint.SSID, font);
                // Shrinks the font one point at a time until the SSID fits in 95% of the text
                // width (307.8 px for a 324 width). The size check runs before each shrink, so the
                // font can reach one point below 9 before the loop stops, and any text still too
                // long is clipped by the rectangle.
                while (sizeF.Width > width * 0.95f)
                {
                    if (font.Size < 9)
                    {
                        break;
                    }
                    Font oldFont = font;
                    font = new Font(font.Name, font.Size - 1, font.Style);
                    // The first font is the item's own TextFont and must not be disposed; bChanged
                    // records that the current font was created here, so each font the loop
                    // replaces is freed.
                    if (bChanged)
                    {
                        oldFont.Dispose();
                        oldFont = null;
                    }
                    else
                        bChanged = true;

                    sizeF = g.MeasureString(apAccesspoint.SSID, font);
                }

                g.DrawString(apAccesspoint.SSID,
                    font, lbItem.TextBrush,
                    new Rectangle(lbItem.Rect.Left + 4, lbItem.Rect.Top,
                    width, height),
                    ucGenericPageList<WIFIAccessPoint, WIFIAccessPoint>.MiddleLeftFormat);

                g.DrawString(apAccesspoint.WepType.ToString(),
                    lbItem.SecondTextFont, lbItem.TextBrush,
                    new Rectangle(lbItem.Rect.Left + 4, lbItem.Rect.Top + height,
                    width, height),
                    ucGenericPageList<WIFIAccessPoint, WIFIAccessPoint>.MiddleLeftFormat);

                // The RSSI is converted to a strength band, and GetSignalIndicatorImage maps each
                // band to an icon.
                SignalStrengths signalStrength = SignalConverter.DBToStrength(apAccesspoint.Rssi);
                Image img = GetSignalIndicatorImage(signalStrength);
                // nOffsetX moves leftward from the row's right edge as icons are placed. For
                // example, with the edge at 540 and a 40-wide signal icon, the icon is drawn at
                // 495 and nOffsetX becomes 500, which is the right edge of the saved mark.
                Int32 nOffsetX = lbItem.Rect.Left + lbItem.Rect.Width;
                if (img != null)
                {
                    GraphicsHelper.DrawImageWithDefaultColorKey(g, img,
                        new Rectangle(
                            nOffsetX - img.Width - 5,
                            lbItem.Rect.Top + (lbItem.Rect.Height - img.Height) / 2,
                            img.Width, img.Height),
                        new Rectangle(0, 0, img.Width, img.Height));

                    nOffsetX -= img.Width;
                }

                // IsEncryptionSaved is set when the access point is added to the list, by
                // comparing its SSID with savedSSIDList.
                if (apAccesspoint.IsEncryptionSaved && savedImage != null)
                {
                    GraphicsHelper.DrawImageWithDefaultColorKey(g, savedImage,
                        new Rectangle(nOffsetX - savedImage.Width,
                            lbItem.Rect.Top + (lbItem.Rect.Height - savedImage.Height) / 2,
                        savedImage.Width, savedImage.Height), new Rectangle(0, 0, savedImage.Width, savedImage.Height));
                }

                // Only a font that the shrinking loop created is disposed here.
                if (bChanged)
                {
                    font.Dispose();
                    font = null;
                }

                newFont.Dispose();
                newFont = null;
            }
        }

        /// <summary>
        /// Returns up to count access points starting at index and shortens the last page. For
        /// example, with 12 points, index 10 and count 5, nCount is 2 and items 10 and 11 are
        /// returned. The index must lie within the list.
        /// </summary>
        private List<object> GetListPageData(int index, int count)
        {
            int accessPointCount = accessPointList.Count;

            int nCount = (index + count > accessPointCount ? accessPointCount - index : count);
            List<WIFIAccessPoint> accessPoints = accessPointList.GetRange(index, nCount);

            List<object> lstObj = accessPoints.ConvertAll(x => (object)x);

            return lstObj;
        }

        /// <summary>
        /// On when the one item of list was clicked
        /// </summary>
        private void OnListItemClicked(LBItem item)
        {
            // Rows without an access point are ignored.
            WIFIAccessPoint accessPoint = item.BindingContext as WIFIAccessPoint;
            if (accessPoint != null)
            {
                // A network with a stored configuration goes through WlanOperateForm: OK deletes
                // the configuration and rescans, and any other result goes on to connect only if
                // ConnectEnable is true.
                bool isExistConfig = WLAN.Entity.IsExistConfig(accessPoint.SSID);
                if (isExistConfig)
                {
                    using (WlanOperateForm frm = new WlanOperateForm())
                    {
                        if (DialogResult.OK == frm.ShowDialog())
                        {
                            WLAN.Entity.DeleteAccessPoint(accessPoint.SSID);
                            RefreshAccessPoints();

                            return;
                        }
                        else
                        {
                            if (!frm.ConnectEnable)
                            {
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // A secured network needs a password of up to 63 characters before a
                    // configuration is created; cancelling the keypad returns before anything is
                    // stored.
                    if (accessPoint.WepType != WEPTYPE.WEP_OFF)
                    {
                        string password = String.Empty;
                        KeypadBox keyPad = new KeypadBox(false, false);
                        keyPad.MaxLength = 63;

                        keyPad.Title = String.Format("{0} ({1})", StringsManager.GetString("ATC_WLAN_AccessPoint_Password"), accessPoint.SSID);
                        if (DialogResult.OK == keyPad.ShowDialog())
                        {
                            password = keyPad.PadText;
                            keyPad.Dispose();
                        }
                        else
                        {
                            keyPad.Dispose();
                            return;
                        }

                        WLAN.Entity.CreateConfig(accessPoint.SSID, accessPoint.WepType, password);
                    }
                    else
                    {
                        WLAN.Entity.CreateConfig(accessPoint.SSID);
                    }
                }

                // Set before the outcome is known, so even a failed attempt makes the back button
                // return Abort.
                isAnotherSSIDToConnected = true;

                string connectingStr = StringsManager.GetString("ATC_WLAN_Msg_ConnectingAccessPoint");
                string strCaption = String.Format("{0} {1} ......", connectingStr, accessPoint.SSID);
                string strTitle = "WLAN";
                // Turns the boolean result of Connect into the DialogResult that
                // IWaitingMessageBox.Show returns.
                IWaitingMessageBox.BackgroundCallback backgroundCallback = delegate(IWaitingMessageBox msgBox)
                {
                    bool bIsConnected = WLAN.Entity.Connect(accessPoint.SSID, 3);

                    if (!bIsConnected)
                        return DialogResult.Cancel;
                    else
                        return DialogResult.OK;
                };

                DialogResult result = IWaitingMessageBox.Show(strCaption, strTitle, backgroundCallback);
                // A successful connection closes the form with OK.
                if (result == DialogResult.OK)
                    DialogResult = DialogResult.OK;
                else
                {
                    // On failure the pending connection is aborted. Only a configuration created
                    // by this click is deleted, so a network that was already saved keeps its
                    // settings.
                    WLAN.Entity.AbortConnect();
                    if (!isExistConfig)
                    {
                        WLAN.Entity.DeleteAccessPoint(accessPoint.SSID);
                    }

                    IMessageBox.Show(String.Format(StringsManager.GetString("ATC_WLAN_Msg_ConnectionFailed")),
                        StringsManager.GetString("ATC_WLAN_SSID"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        #endregion

        /// <summary>
        /// Removes the handler before adding it, so repeated refreshes never attach it twice. While
        /// the scan runs, the refresh button is hidden and the animation shown; the completion
        /// callback detaches the handler, restores both and plays a prompt.
        /// </summary>
        private void StartScanAccessPoints()
        {
            WLAN.Entity.OnWLanAccesspointFound -= Entity_OnWLanAccesspointFound;
            WLAN.Entity.OnWLanAccesspointFound += Entity_OnWLanAccesspointFound;

            btnRefresh.Visible = false;
            iAnimation.Visible = true;
            iAnimation.BringToFront();

            WLAN.AsyncScanAccessPoints(delegate(object obj)
            {
                // The completion callback is passed through UIHelper.UIThreadSafe before it
                // touches any controls.
                UIHelper.UIThreadSafe(this, 
                    new UIThreadDelegate(delegate()
                    {
                        WLAN.Entity.OnWLanAccesspointFound -= Entity_OnWLanAccesspointFound;

                        iAnimation.Visible = false;
                        btnRefresh.Visible = true;
                        ALVENEX.Core.Sound.Prompt();
                    }));
            });
        }

        private void Entity_OnWLanAccesspointFound(object sender, WIFIAccessPoint accessPoint)
        {
            // The scan raises this on its worker thread; the list is changed on the UI thread,
            // where the list box pages it and a refresh clears it.
            if (InvokeRequired)
            {
                UIHelper.UIThreadSafe(this, new UIThreadDelegate(delegate() { Entity_OnWLanAccesspointFound(sender, accessPoint); }));
                return;
            }
            // An access point already in the list is ignored, so repeated reports add no duplicate
            // rows.
            if (!accessPointList.Contains(accessPoint))
            {
                accessPointList.Add(accessPoint);

                if (savedSSIDList != null)
                {
                    if (savedSSIDList.Contains(accessPoint.SSID))
                        accessPoint.IsEncryptionSaved = true;
                }

                // The row count is updated through UIHelper, which runs it at once on the UI
                // thread.
                UIHelper.UIThreadSafe(this,
                    new UIThreadDelegate(delegate()
                    {
                        lstBoxWlans.TotalItemCount = accessPointList.Count;
                        lstBoxWlans.Update();
                    }));
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshAccessPoints();
        }

        /// <summary>
        /// Used by the refresh button and after a stored configuration is deleted. Saved SSIDs are
        /// gathered again, and the list and row count are emptied before the new scan, so no stale
        /// rows stay on screen.
        /// </summary>
        private void RefreshAccessPoints()
        {
            savedSSIDList.Clear();
            SDCConfig[] lstConfig = WLAN.Entity.GetConfigs();
            foreach (SDCConfig sdcConifg in lstConfig)
            {
                // Configurations with an empty SSID are not counted as saved networks.
                if (sdcConifg.SSID != String.Empty)
                {
                    savedSSIDList.Add(sdcConifg.SSID);
                }
            }
            accessPointList.Clear();
            lstBoxWlans.TotalItemCount = accessPointList.Count;
            lstBoxWlans.Update();

            StartScanAccessPoints();
        }        

        /// <summary>
        /// Works like RefreshAccessPoints, except that it does not clear the lists, because they
        /// start empty when the form loads.
        /// </summary>
        private void WLANAccessPointsForm_Load(object sender, EventArgs e)
        {
            SDCConfig[] lstConfig = WLAN.Entity.GetConfigs();
            foreach (SDCConfig sdcConifg in lstConfig)
            {
                if (sdcConifg.SSID != String.Empty)
                {
                    savedSSIDList.Add(sdcConifg.SSID);
                }
            }

            StartScanAccessPoints();
        }

        /// <summary>
        /// Get image by signal strength
        /// </summary>
        /// <param name="signalStrength">signalstrength</param>
        private Image GetSignalIndicatorImage(SignalStrengths signalStrength)
        {
            // Any strength not matched below is shown with the SignalNone image.
            if (signalStrength == SignalStrengths.VeryStrong)
                return ImagesManager.SignalVeryGood;
            else if (signalStrength == SignalStrengths.Strong)
                return ImagesManager.SignalGood;
            else if (signalStrength == SignalStrengths.Average)
                return ImagesManager.SignalLow;
            else if (signalStrength == SignalStrengths.Weak)
                return ImagesManager.SignalVeryLow;
            else
                return ImagesManager.SignalNone;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.btnRefresh = new ALVENEX.Windows.Forms.ucToolButton();
            this.btnAdd = new ALVENEX.Windows.Forms.ucToolButton();
            this.iAnimation = new ALVENEX.Windows.Forms.ucAnimation();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnRefresh);
            this.toolBar.Controls.Add(this.btnAdd);
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Font = new System.Drawing.Font("Lucida Sans Unicode", 15F, System.Drawing.FontStyle.Bold);
            this.btnRefresh.IsDownBorder = true;
            this.btnRefresh.Location = new System.Drawing.Point(4, 81);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(80, 80);
            this.btnRefresh.TabIndex = 3;
            this.btnRefresh.TransParent = true;
            this.btnRefresh.Tapped += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Font = new System.Drawing.Font("Lucida Sans Unicode", 15F, System.Drawing.FontStyle.Bold);
            this.btnAdd.IsUpBorder = true;
            this.btnAdd.Location = new System.Drawing.Point(4, 394);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(80, 80);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.TransParent = true;
            this.btnAdd.Tapped += new System.EventHandler(this.btnAdd_Tapped);
            // 
            // iAnimation
            // 
            this.iAnimation.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.iAnimation.Location = new System.Drawing.Point(210, 411);
            this.iAnimation.Name = "iAnimation";
            this.iAnimation.Size = new System.Drawing.Size(60, 60);
            this.iAnimation.TabIndex = 6;            
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "ATC_WLAN_AccessPoints_Title";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 7;
            this.titleBar.Title = "WLAN Access Points";
            // 
            // WLANAccessPointsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.iAnimation);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "WLANAccessPointsForm";
            this.Text = "ATC_Setup_WLANAccessPointsForm";
            this.Load += new System.EventHandler(this.WLANAccessPointsForm_Load);
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
