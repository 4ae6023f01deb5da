using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Setup
{
    /// <summary>
    /// Shows the device's binding QR code with a tip while the cloud accepts a binding request.
    /// The OK button closes it with OK; CloseDialog (a request came) closes it with Cancel.
    /// </summary>
    public class QRCodeBox : ucForm
    {
        /// <summary>
        /// The box of the cloud link screen, made anew with each QR code.
        /// </summary>
        public static QRCodeBox qrcodeBox = null;

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucPictureBox picture;
        private ucLabel lblTips;

        public QRCodeBox(Image code, string tips)
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.picture = new ucPictureBox();
            this.lblTips = new ucLabel();
            this.SuspendLayout();
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.LocalizableTitleKeyword = "ATC_CloudServices";
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.TitleButtons = TitleButtons.Back;
            this.toolBar.TopButton.DialogResult = DialogResult.OK;
            this.picture.Image = code;
            this.picture.SizeMode = PictureBoxSizeMode.CenterImage;
            this.picture.Location = new Point(5, 60);
            this.picture.Size = new Size(530, 320);
            this.lblTips.Text = tips;
            this.lblTips.ForeColor = ThemesManager.Theme.ForeColor;
            this.lblTips.Location = new Point(5, 385);
            this.lblTips.Size = new Size(530, 90);
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.picture);
            this.Controls.Add(this.lblTips);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "QRCodeBox";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Closes the box when it is open.
        /// </summary>
        public void CloseDialog()
        {
            if (this.Visible)
                this.DialogResult = DialogResult.Cancel;
        }
    }
}
