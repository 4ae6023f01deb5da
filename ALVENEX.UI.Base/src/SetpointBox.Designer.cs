namespace ALVENEX.UI.Base
{
    partial class SetpointBox
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.numericKeyPad = new ALVENEX.Windows.Forms.ucNumericKeyPad();
            this.textBox = new ALVENEX.Windows.Forms.ucTextBox();
            this.textBoxDevi = new ALVENEX.Windows.Forms.ucTextBox();
            this.lblTargetValue = new ALVENEX.Windows.Forms.ucLabel();
            this.lblDevi = new ALVENEX.Windows.Forms.ucLabel();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.lblTitle = new ALVENEX.Windows.Forms.ucLabel();
            this.lblTip = new ALVENEX.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // numericKeyPad
            // 
            this.numericKeyPad.Location = new System.Drawing.Point(0, 217);
            this.numericKeyPad.Name = "numericKeyPad";
            this.numericKeyPad.Size = new System.Drawing.Size(540, 263);
            this.numericKeyPad.TabIndex = 2;
            this.numericKeyPad.OnPadEnter += new ALVENEX.Windows.Forms.OnPadEnterEventHandler(this.numericKeyPad_OnPadEnter);
            // 
            // textBox
            // 
            this.textBox.Location = new System.Drawing.Point(90, 102);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(422, 50);
            this.textBox.TabIndex = 1;
            this.textBox.Tapped += new System.EventHandler(this.textBox_Click);
            // 
            // textBoxDevi
            // 
            this.textBoxDevi.Location = new System.Drawing.Point(90, 156);
            this.textBoxDevi.Name = "textBoxDevi";
            this.textBoxDevi.Size = new System.Drawing.Size(422, 50);
            this.textBoxDevi.TabIndex = 1;
            this.textBoxDevi.Tapped += new System.EventHandler(this.textBoxDevi_Click);
            // 
            // lblTargetValue
            // 
            this.lblTargetValue.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleRight;
            this.lblTargetValue.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblTargetValue.Location = new System.Drawing.Point(11, 105);
            this.lblTargetValue.Name = "lblTargetValue";
            this.lblTargetValue.Size = new System.Drawing.Size(73, 46);
            this.lblTargetValue.TabIndex = 4;
            this.lblTargetValue.Text = "Target";
            this.lblTargetValue.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.TextBeforeImage;
            // 
            // lblDevi
            // 
            this.lblDevi.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleRight;
            this.lblDevi.Location = new System.Drawing.Point(11, 156);
            this.lblDevi.Name = "lblDevi";
            this.lblDevi.Size = new System.Drawing.Size(73, 46);
            this.lblDevi.TabIndex = 4;
            this.lblDevi.Text = "Diff";
            this.lblDevi.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.TextBeforeImage;
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 5;
            this.titleBar.Title = "";
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point (5, 61);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(530, 35);
            this.lblTitle.TabIndex = 6;
            this.lblTitle.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.TextBeforeImage;
            // 
            // lblTip
            // 
            this.lblTip.Font = new System.Drawing.Font("Arial", 16F);
            this.lblTip.ForeColor = System.Drawing.Color.Red;
            this.lblTip.Location = new System.Drawing.Point(5, 159);
            this.lblTip.Name = "lblTip";
            this.lblTip.Size = new System.Drawing.Size(530, 50);
            this.lblTip.TabIndex = 8;
            this.lblTip.Visible = false;
            lblTip.AutoAdjustmentFont = true;
            this.lblTip.Wrapped = true;
            this.lblTip.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            // 
            // SetpointBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.lblDevi);
            this.Controls.Add(this.lblTargetValue);
            this.Controls.Add(this.numericKeyPad);
            this.Controls.Add(this.textBoxDevi);
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.lblTip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SetpointBox";
            this.Text = "INumericInputBox";
            this.ResumeLayout(false);

        }

        #endregion

        protected ALVENEX.UI.Components.ucToolBar toolBar;
        protected ALVENEX.Windows.Forms.ucTextBox textBox;
        protected ALVENEX.Windows.Forms.ucNumericKeyPad numericKeyPad;
        protected ALVENEX.Windows.Forms.ucTextBox textBoxDevi;
        private ALVENEX.Windows.Forms.ucLabel lblTargetValue;
        private ALVENEX.Windows.Forms.ucLabel lblDevi;
        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.Windows.Forms.ucLabel lblTitle;
        private ALVENEX.Windows.Forms.ucLabel lblTip;
    }
}
