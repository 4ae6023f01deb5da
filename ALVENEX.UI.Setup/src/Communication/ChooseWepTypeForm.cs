/*
 * Offers one radio button per wireless encryption type and closes with OK once one is tapped. The
 * pick is left in ChosenType and the button text in typeStr for the caller to read after
 * ShowDialog.
 */
using System;
using System.Text;
using System.Windows.Forms;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Components;
using SelreFen.OS;
using System.Drawing;
using ALVENEX.Resources;
using Laird.WIFI.SDK;
using ALVENEX;
using SelreFen.IO;
using SelreFen.IO.Profile;


namespace ALVENEX.UI.Setup.Communication{
    public partial class ChooseWepTypeForm : ucForm
    {
        /// <summary>
        /// Stays WEP_OFF if the form closes without a tap whose text parses.
        /// </summary>
        public Laird.WIFI.SDK.WEPTYPE ChosenType =  Laird.WIFI.SDK.WEPTYPE.WEP_OFF;
        public string typeStr = string.Empty;

        public ChooseWepTypeForm()
        {
            InitializeComponent();

            SuspendLayout();

            string[] types = { "ATC_WEP_OFF","WEP_ON","WPA_PSK","WPA_AES","WPA_PSK_AES","WPA2_PSK","WPA2_AES"};
            // Centers the column in the 420-pixel area below the 45-pixel title bar: seven
            // 45-pixel rows give top = 45 + (420 - 315) / 2 = 97 after integer division.
            int width = 530, height = 45, top = 45+(420-types.Length*height)/2;
            foreach (string s in types)
            {
                ucRadioButton button = new ucRadioButton();
                button.Size = new Size(width, height);
                button.Location = new Point(5, top);
                // Only the off entry is localized; the others keep enum-name text that the click
                // handler parses back.
                button.Text = s == "ATC_WEP_OFF" ? StringsManager.GetString(s) : s;
                button.Tapped += new EventHandler(btnRadio_Click);
                button.Parent = this;
                top += height;
            }
            
            ResumeLayout(false);
        }        

        #region Events

        private void btnRadio_Click(object sender, EventArgs e)
        {
            try
            {
                ucRadioButton radio = sender as ucRadioButton;
                if (radio != null)
                {
                    // Compares against the same localized string used to build the button, since
                    // that text is not an enum name.
                    if (radio.Text == StringsManager.GetString("ATC_WEP_OFF"))
                    {
                        ChosenType = Laird.WIFI.SDK.WEPTYPE.WEP_OFF;
                    }
                    else
                    {
                        // Case-insensitive parse of the button text; a text naming no member
                        // throws, the empty catch swallows it and the form stays open.
                        ChosenType = (Laird.WIFI.SDK.WEPTYPE)Enum.Parse(typeof(Laird.WIFI.SDK.WEPTYPE), radio.Text, true);
                    }
                    
                    typeStr = radio.Text;

                    this.DialogResult = DialogResult.OK;
                }
            }
            catch { }
        }
        #endregion
    }
}
