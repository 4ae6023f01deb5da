/*
 * Lists the Bluetooth device entries stored as subkeys under a local-machine registry path, one
 * row per subkey name, and deletes one when the user taps it and confirms. The constructor opens
 * the parent key writable and keeps it in devicesMacKey. A confirmed tap deletes the subkey
 * through that key, reloads devicesMac and refreshes the list box. The Closing handler closes the
 * key, and each row reads its "name" value from the matching subkey at draw time.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Microsoft.Win32;

using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Setup.Communication
{
    public class AvailableDevicesForm : ucForm
    {
        private const string devicesPath = @"Comm\Security\Bluetooth";
        /// <summary>
        /// Opened writable in the constructor and held for the form's lifetime so deletions can go
        /// through it; it stays null if the open fails.
        /// </summary>
        private RegistryKey devicesMacKey;

        private ucTitleBar ucTitleBar1;
        private ucToolBar toolBar;

        private ucListBox listBox = null;
        /// <summary>
        /// Subkey names in registry order; its Count feeds listBox.TotalItemCount, so the two are
        /// updated together.
        /// </summary>
        List<string> devicesMac = new List<string>();
        public AvailableDevicesForm()
        {
            InitializeComponent();

            this.SuspendLayout();
            try
            {
                devicesMacKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(devicesPath, true);
                // If the key is missing, devicesMacKey is null and this call throws; the empty
                // catch then leaves the list empty and the form shows no rows.
                devicesMac.AddRange(devicesMacKey.GetSubKeyNames());
            }
            catch { }

            listBox = new ucListBox(true);
            listBox.GetData = new ucListBox.GetDataHandler(GetData);
            listBox.DrawItem = new ucListBox.DrawItemHandler(DrawItem);
            listBox.OnItemClicked = new ucListBox.OnItemClickedHanlder(OnItemClicked);
            listBox.Location = new Point(0, 60);
            listBox.Size = new Size(540, 420);            
            listBox.Visible = true;
            listBox.TotalItemCount = devicesMac.Count;
            listBox.ItemStyle = ListItemStyle.None;
            listBox.Parent = this;

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Draws the device's "name" value in the left half of the row and the MAC in the right
        /// half; a missing subkey or value leaves the name blank instead of failing the paint.
        /// </summary>
        private void DrawItem(Graphics g, LBItem lbItem)
        {
            Rectangle itemRect = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
            string MAC_String = lbItem.BindingContext as string;            
            object deviceName = null;
            try
            {
                RegistryKey k = Registry.LocalMachine.OpenSubKey(string.Format("{0}\\{1}", devicesPath, MAC_String));
                deviceName = k.GetValue("name");
                k.Close();
            }
            catch { }
            Font font = lbItem.TextFont;
            Font font1 = lbItem.SecondTextFont;
            Brush brush = lbItem.TextBrush;

            int w = itemRect.Width / 2;

            g.DrawString(deviceName == null ? string.Empty : deviceName.ToString(), font, brush, new Rectangle(itemRect.Left + 4, itemRect.Top, w, itemRect.Height), ucGenericPageList<string, string>.MiddleLeftFormat);
            g.DrawString(MAC_String, font1, brush, new Rectangle(itemRect.Left + w, itemRect.Top, w - 4, itemRect.Height), ucGenericPageList<string, string>.MiddleRightFormat);            
        }

        /// <summary>
        /// Returns the whole list on every call, whatever index and count ask for; each MAC string
        /// becomes the BindingContext that DrawItem and OnItemClicked read back.
        /// </summary>
        private List<object> GetData(int index, int count)
        {
            return devicesMac.ConvertAll<object>(delegate(string mac) { return mac; });
        }

        private void OnItemClicked(LBItem lbItem)
        {
            if (DialogResult.OK != UI.Components.IMessageBox.Show(StringsManager.GetString("ATC_BT_Msg_AskDeleteDevice"), StringsManager.GetString("ATC_Bluetooth"),
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                return;
            try
            {
                string MAC_String = lbItem.BindingContext as string;                
                devicesMacKey.DeleteSubKey(MAC_String);                
                // Update
                devicesMac.Clear();
                devicesMac.AddRange(devicesMacKey.GetSubKeyNames());
                listBox.TotalItemCount = devicesMac.Count;
                listBox.Update();
            }
            catch
            {

            }
        }
        
        private void AvailableDevicesForm_Closing(object sender, CancelEventArgs e)
        {            
            // Null when the constructor could not open the key.
            if (devicesMacKey != null)
                devicesMacKey.Close();
        }

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ucTitleBar1 = new ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.SuspendLayout();
            // 
            // ucTitleBar1
            // 
            this.ucTitleBar1.Image = null;
            this.ucTitleBar1.LocalizableTitleKeyword = "ATC_BT_AvailableDevices";
            this.ucTitleBar1.Location = new System.Drawing.Point(0, 0);
            this.ucTitleBar1.Name = "ucTitleBar1";
            this.ucTitleBar1.TabIndex = 0;
            this.ucTitleBar1.Title = "Available Devices";
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.Cancel;
            // 
            // AvailableDevices
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.ucTitleBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AvailableDevicesForm";
            this.Text = "ATC_Setup_AvailableDevicesForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.AvailableDevicesForm_Closing);
            this.ResumeLayout(false);
        }
        #endregion

        private System.ComponentModel.IContainer components = null;
    }
}
