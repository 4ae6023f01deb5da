/*
 * Lists update package files as radio buttons in a scrollable panel and records which one the user
 * picks. Each button carries its package's full path in Tag. The first package starts checked and
 * preselected, and each later check change stores the checked button's path, which callers read
 * through SelectedItem.
 */
using System;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using System.IO;

namespace ALVENEX.UI.Setup.Service.Update
{
    public class PackageSelect : ucForm
    {
        private UI.Components.ucTitleBar titleBar;
        private ucPanel ucPanel1;
        private UI.Components.ucToolBar ucToolBar1;
        private string selectedItem;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.ucPanel1 = new ALVENEX.Windows.Forms.ucPanel();
            this.ucToolBar1 = new ALVENEX.UI.Components.ucToolBar();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "ATC_Update_Package_Select";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 3;
            this.titleBar.Title = "";
            // 
            // ucPanel1
            // 
            this.ucPanel1.AutoScroll = true;
            this.ucPanel1.Location = new System.Drawing.Point(5, 60);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(530, 410);
            this.ucPanel1.TransParent = false;
            // 
            // ucToolBar1
            // 
            this.ucToolBar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.ucToolBar1.Location = new System.Drawing.Point(540, 0);
            this.ucToolBar1.Name = "ucToolBar1";
            this.ucToolBar1.Size = new System.Drawing.Size(100, 480);
            this.ucToolBar1.TabIndex = 4;
            // 
            // PackageSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.ucToolBar1);
            this.Controls.Add(this.ucPanel1);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PackageSelect";
            this.Text = "PackageSelect";
            this.Text = "ATC_Setup_PackageSelect";
            this.ResumeLayout(false);

        }
        System.ComponentModel.IContainer components = null;
        public PackageSelect(FileSystemInfo[] packages)
        {
            InitializeComponent();
            for (int i = 0; i < packages.Length; i++) {
                ucRadioButton rbtn = new ucRadioButton();
                rbtn.Size = new System.Drawing.Size(520, 55);
                // Buttons are 55 pixels tall and placed 60 pixels apart, so the third button (i =
                // 2) sits at y = 125.
                rbtn.Location = new System.Drawing.Point(5, 60 * i + 5);
                rbtn.Tag = packages[i].FullName;
                rbtn.Text = Path.GetFileNameWithoutExtension(packages[i].FullName);
                rbtn.Parent = ucPanel1;
                // The check is set before the handler is attached, so no event fires here; the
                // initial selection is stored after the loop instead.
                rbtn.Checked = i == 0;
                rbtn.CheckedChanged += new EventHandler(rbtn_CheckedChanged);
                // Extension matching ignores case. Two library extensions get the DD package icon,
                // the language pack gets its own icon, and any other file shows text only.
                if (string.Compare(Path.GetExtension(packages[i].FullName), ".PCBDDLib", true) == 0 || string.Compare(Path.GetExtension(packages[i].FullName), ".ATCDDLib", true) == 0) {
                    rbtn.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
                    rbtn.Image = ImagesManager.DDPackage;
                }
                else if (string.Compare(Path.GetExtension(packages[i].FullName), ".ALVENEXLangPack", true) == 0) {
                    rbtn.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
                    rbtn.Image = ImagesManager.LanguagePackage;
                }
            }
            // An empty package array makes this index throw IndexOutOfRangeException.
            this.selectedItem = packages[0].FullName;
        }

        public string SelectedItem
        {
            get { return selectedItem; }
            // Setting this value does not change which radio button is checked.
            set { selectedItem = value; }
        }

        void rbtn_CheckedChanged(object sender, EventArgs e)
        {
            ucRadioButton rbtn = (ucRadioButton)sender;
            // Unchecking also raises the event; only the button that became checked updates the
            // selection.
            if (rbtn.Checked)
                selectedItem = rbtn.Tag as String;
        }
    }
}
