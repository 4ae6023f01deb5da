/*
 * Shows a borderless dialog that lists update packages as radio buttons and returns the full path
 * of the chosen one through SelectedItem. InitializeComponent only sizes the form. InitialForm
 * then places the title bar, the right tool bar and the content panel by hand, and the constructor
 * adds the buttons to that panel. The first package starts checked and its path is preset, so
 * SelectedItem holds a path even if the user changes nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace App.Updater
{
    public class PackSelectForm : ucForm
    {
        #region Components
        private ucTitleBar titleBar = new ucTitleBar();
        private ucToolBar toolBar = new ucToolBar();
        private ucPanel panel = new ucPanel();

        private IContainer components = null;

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
            this.SuspendLayout();
            // 
            // PackSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PackSelectForm";
            this.Text = "PackSelectForm";
            this.ResumeLayout(false);
        } 
        #endregion
        
        private string selectedItem;

        public PackSelectForm(FileSystemInfo[] packages)
        {
            InitializeComponent();
            this.SuspendLayout();
            InitialForm();
            
            for (int i = 0; i < packages.Length; i++)
            {

                ucRadioButton rbtn = new ucRadioButton();
                rbtn.Size = new System.Drawing.Size(440, 55);
                // Buttons are indented 50 pixels, sit 60 pixels apart and start 5 pixels from the
                // top, so i = 1 lands at y = 65.
                rbtn.Location = new System.Drawing.Point(50, i * 60 + 5);
                rbtn.Tag = packages[i].FullName;
                rbtn.Text = System.IO.Path.GetFileNameWithoutExtension(packages[i].FullName);
                rbtn.Parent = this.panel;
                // The check is set before the handler is attached, so the first button's initial
                // check does not reach rbtn_CheckedChanged. The matching path is assigned directly
                // after the loop instead.
                rbtn.Checked = (i == 0);
                rbtn.CheckedChanged += new System.EventHandler(rbtn_CheckedChanged);
            }

            selectedItem = packages[0].FullName;
            this.ResumeLayout(false);
        }

        public string SelectedItem
        {
            get { return selectedItem; }
            set { selectedItem = value; }
        }

        //radio选定事件
        void rbtn_CheckedChanged(object sender, System.EventArgs e)
        {
            var btn = sender as ucRadioButton;

            // Unchecking the previous button also raises this event, so only the button that
            // became checked updates the selection.
            if (btn.Checked)
                selectedItem = (string)btn.Tag;
        }

        //初始化工具条,标题信息
        private void InitialForm()
        {
            //title
            titleBar.Location = new System.Drawing.Point(0, 0);
            // The title text is looked up by key in the string resources.
            titleBar.Title = StringsManager.GetString("Upate_Pacakge");
            titleBar.Parent = this;

            //right
            toolBar.Location = new System.Drawing.Point(540, 0);
            toolBar.Parent = this;
            
            //panel
            panel.Location = new System.Drawing.Point(0, 55);
            // The panel spans the width to the left of the tool bar at x = 540 and starts just
            // under the title bar. 55 + 425 gives the full 480-pixel client height.
            panel.Size = new System.Drawing.Size(540, 425);
            panel.Parent = this;
        }
    }
}
