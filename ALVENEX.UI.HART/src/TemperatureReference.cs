/*
 * Lets the user pick the temperature channel used as the zero reference, and also declares a small
 * item descriptor class. The form starts with the controller's first channel selected. It labels
 * the one visible radio button with the entity's inner range text and tags that button with the
 * same channel. Checking a tagged radio button copies its channel into SelectedChannel. The
 * toolbar's bottom button sets DialogResult to OK, so a caller can then read SelectedChannel.
 */
using System;
using System.Drawing;
using ALVENEX.FieldBus.HART;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.FieldBus.HARTDD.Parser.Common;
using ALVENEX.UI.Components;
using ALVENEX.Core.Module;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using SelreFen.Conversion;
using SelreFen.IO.Log;
using System.Windows.Forms;
using Entity = ALVENEX.Module.Controller.Controller;

namespace ALVENEX.UI.HART
{
    /// <summary>
    /// Holds a name and label for a HART item. Menu items are always marked editable. Other items
    /// keep IsCanEdit false unless the public field is set afterwards.
    /// </summary>
    public class HartItemInfo
    {
        public string Name = string.Empty;
        public string Label = string.Empty;
        public object Tag = null;
        public bool IsMenu = false;
        public bool IsCanEdit = false;

        public HartItemInfo(string name, string label, bool isMenu)
        {
            Name = name;
            Label = label;
            IsMenu = isMenu;
            if (IsMenu)
                IsCanEdit = true;
        }
    }

    public class TemperatureReference : ucForm
    {
        private TemperatureChannel _SelectedChannel = null;

        public TemperatureReference()
        {
            InitializeComponent();

            // The first channel is cast to TemperatureChannel, so it must be one or the cast
            // throws InvalidCastException.
            _SelectedChannel = (TemperatureChannel)Entity.Entity.Channels[0];

            toolBar.BottomButton.Tapped += RightButton_Click;

            ucRadioButton1.Text = ((TemperatureChannel)Entity.Entity).InnerRangeText;
            ucRadioButton1.Tag = Entity.Entity.Channels[0];
        }

        #region

        public TemperatureChannel SelectedChannel
        {
            get
            {
                return _SelectedChannel;
            }
        }

        #endregion

        #region EventHandler

        private void ucRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            ucRadioButton button = (ucRadioButton)sender;

            // Buttons without a Tag leave the selection unchanged. Buttons 2 and 3 are left
            // untagged and hidden by the designer, so they fall into this case.
            if (button == null || button.Tag == null) return;

            _SelectedChannel = (TemperatureChannel)button.Tag;
        }

        private void RightButton_Click(object sender, EventArgs e)
        {
            // When the form is shown as a dialog, setting DialogResult closes it and returns OK to
            // the caller.
            this.DialogResult = DialogResult.OK;
        }

        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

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

        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucRadioButton ucRadioButton1;
        private ALVENEX.Windows.Forms.ucRadioButton ucRadioButton2;
        private ALVENEX.Windows.Forms.ucRadioButton ucRadioButton3;
        private ALVENEX.UI.Components.ucTitleBar titleBar;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.ucRadioButton1 = new ALVENEX.Windows.Forms.ucRadioButton();
            this.ucRadioButton2 = new ALVENEX.Windows.Forms.ucRadioButton();
            this.ucRadioButton3 = new ALVENEX.Windows.Forms.ucRadioButton();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TabIndex = 5;
            // 
            // ucRadioButton1
            // 
            this.ucRadioButton1.Image = null;
            this.ucRadioButton1.Location = new System.Drawing.Point(30, 65);
            this.ucRadioButton1.Name = "ucRadioButton1";
            this.ucRadioButton1.Size = new System.Drawing.Size(200, 200);
            this.ucRadioButton1.TabIndex = 6;
            this.ucRadioButton1.CheckedChanged += new System.EventHandler(this.ucRadioButton_CheckedChanged);
            // 
            // ucRadioButton2
            // 
            this.ucRadioButton2.Image = null;
            this.ucRadioButton2.Location = new System.Drawing.Point(30, 271);
            this.ucRadioButton2.Name = "ucRadioButton2";
            this.ucRadioButton2.Size = new System.Drawing.Size(200, 200);
            this.ucRadioButton2.TabIndex = 7;
            this.ucRadioButton2.Visible = false;
            this.ucRadioButton2.CheckedChanged += new System.EventHandler(this.ucRadioButton_CheckedChanged);
            // 
            // ucRadioButton3
            // 
            this.ucRadioButton3.Image = null;
            this.ucRadioButton3.Location = new System.Drawing.Point(236, 271);
            this.ucRadioButton3.Name = "ucRadioButton3";
            this.ucRadioButton3.Size = new System.Drawing.Size(200, 200);
            this.ucRadioButton3.TabIndex = 8;
            this.ucRadioButton3.Visible = false;
            this.ucRadioButton3.CheckedChanged += new System.EventHandler(this.ucRadioButton_CheckedChanged);
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 9;
            this.titleBar.Title = "Temperature Zero Reference";
            // 
            // TemperatureReference
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.ucRadioButton1);
            this.Controls.Add(this.ucRadioButton2);
            this.Controls.Add(this.ucRadioButton3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TemperatureReference";
            this.Text = "Temperature Reference";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
