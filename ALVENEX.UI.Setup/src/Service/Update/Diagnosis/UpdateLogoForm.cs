/*
 * Lets the user pick a start-up logo from the .bmp files in the Logo folder under the startup
 * path. The constructor renders each file into a 220 by 165 bitmap kept in logoDics, keyed by full
 * path, and lays out one image radio button per entry in two columns. Tapping a button copies its
 * file over FlashDisk\Logo.bmp and closes with OK; the Closed handler then detaches the images and
 * disposes the bitmaps.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ALVENEX.Windows.Forms;
using System.Drawing;
using SelreFen.OS; 

namespace ALVENEX.UI.Setup.Service.Update.Diagnosis
{
    public partial class UpdateLogoForm : ucForm
    {
        private string LogoPath = string.Format(@"{0}\Logo", Utility.StartupPath);
        private Dictionary <string, Bitmap> logoDics;

        public UpdateLogoForm()
        {
            InitializeComponent();
            logoDics = new Dictionary<string, Bitmap>(2);

            try
            {
                // Any exception during the scan or drawing lands in the empty catch, keeping only
                // the entries added before it.
                string[] fileItems = System.IO.Directory.GetFiles(LogoPath, "*.bmp");

                foreach (string item in fileItems)
                {
                    Bitmap displayImage = new Bitmap(220, 165);
                    Graphics g = Graphics.FromImage(displayImage);
                    Native.LoadBitmapFromFile(g, 0, 0, displayImage.Width, displayImage.Height, item);
                    logoDics[item] = displayImage;
                    g.Dispose();
                }

            }
            catch { }


            SuspendLayout();
            int left = 0;
            int top = 110;
            int count = 1;
            foreach (KeyValuePair<string,Bitmap> kp in logoDics)
            {
                // Odd counts go to the right column (285), even ones to the left (25); top grows
                // by the button height, 165 + 30 = 195, only after an even count, so entries 1 and
                // 2 share the row at 110 and entries 3 and 4 sit at 305.
                if (count % 2 == 0)
                    left = 25;
                else
                    left = 285;

                ucRadioButton btn = new ucRadioButton();
                btn.Location = new Point(left, top);
                btn.Size = new Size(kp.Value.Width + 20, kp.Value.Height + 30);
                btn.Image = kp.Value;
                btn.IsImageTransparent = false;
                btn.TextAlignment = Alignment.TopCenter;
                btn.TextImageRelationStyle = TextImageRelationStyle.ImageAboveText;
                btn.Tapped += new EventHandler(btn_Click);
                // The full path kept in Tag is what btn_Click copies.
                btn.Tag = kp.Key;

                string fn = System.IO.Path.GetFileName(kp.Key);
                int pt = fn.LastIndexOf('.');
                // The caption is the file name without its extension; a name with no dot gets no
                // caption.
                if (pt != -1)
                    btn.Text = fn.Substring(0, pt);

                btn.Parent = this;
                if (count % 2 == 0)
                    top += btn.Height;
                count++;
            }
            ResumeLayout(false);
        }

        private void btn_Click(object sender, EventArgs e)
        {
            ucRadioButton btnClick = sender as ucRadioButton;
            if (btnClick != null)
            {
                string str = btnClick.Tag as string;
                // Copies only for a tag containing .bmp, overwriting any existing logo; the form
                // closes with OK either way.
                if (!string.IsNullOrEmpty(str) && str.ToLower().LastIndexOf(".bmp") != -1)
                {
                    System.IO.File.Copy(str, @"FlashDisk\Logo.bmp", true);
                }
            }

            this.DialogResult = DialogResult.OK;
        }

        private void UpdateLogoForm_Closed(object sender, EventArgs e)
        {
            foreach (Control c in Controls)
            {
                if (c is ucRadioButton)
                {
                    ucRadioButton rb = c as ucRadioButton;
                    rb.Image = null;
                }
            }

            // Runs after the images are detached from the buttons, so no control keeps a disposed
            // bitmap.
            foreach (Bitmap bm in logoDics.Values)
            {
                if (bm != null)
                {
                    bm.Dispose();
                }
            }

            logoDics.Clear();
        }
    }
}
