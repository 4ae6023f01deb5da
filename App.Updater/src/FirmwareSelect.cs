/*
 * Shows a borderless 640x480 dialog that lists file paths as radio buttons in a scrollable panel
 * and records the path of the button the user checks. The constructor adds one button per path and
 * stores the full path in its Tag. All the buttons share one CheckedChanged handler, which copies
 * that Tag into SelectedItem. The caller reads SelectedItem after the dialog closes.
 */
using System.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Components;

namespace App.Updater
{
    public class FirmwareSelect : ucForm
    {
        #region Components
        private ucPanel ucPanel;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private System.ComponentModel.IContainer components = null;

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
            this.ucPanel = new ALVENEX.Windows.Forms.ucPanel();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.SuspendLayout();
           
            // 
            // ucPanel
            // 
            this.ucPanel.Location = new System.Drawing.Point(0, 60);
            this.ucPanel.Name = "ucPanel";
            this.ucPanel.Size = new System.Drawing.Size(540, 420);

            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // FirmwareSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.ucPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FirmwareSelect";
            this.Text = "FirmwareSelect";
            this.ResumeLayout(false);
        } 
        #endregion
        
        /// <summary>
        /// No button starts checked, so this stays null until the user picks one. VersionHelper
        /// treats null or empty as no choice.
        /// </summary>
        private string selectedItem;
        public FirmwareSelect(string[] Files)
        {
            InitializeComponent();
            this.SuspendLayout();
            
            for (int i = 0; i < Files.Length; i++)
            {
                System.IO.FileInfo info = new System.IO.FileInfo(Files[i]);

                ucRadioButton rbtn = new ucRadioButton();
                rbtn.Size = new System.Drawing.Size(530, 55);
                // Each button is 55 pixels tall and the rows step by 60, so the third file (i = 2)
                // sits at y = 120 with a 5-pixel gap above it.
                rbtn.Location = new System.Drawing.Point(5, i * 60);
                rbtn.Tag = Files[i];
                rbtn.Text = System.IO.Path.GetFileNameWithoutExtension(Files[i]);
                rbtn.Parent = this.ucPanel;
                rbtn.CheckedChanged+=new System.EventHandler(rbtn_CheckedChanged);
            }
            this.ResumeLayout(false);
        }

        public string SelectedItem
        {
            get { return selectedItem; }
            set { selectedItem = value; }
        }

        private void rbtn_CheckedChanged(object sender, System.EventArgs e)
        {
            var btn = sender as ucRadioButton;
            
            // CheckedChanged also fires on the button that loses its check, so only the newly
            // checked button writes its path.
            if (btn.Checked)
                selectedItem = (string)btn.Tag;
        }
    }
}
