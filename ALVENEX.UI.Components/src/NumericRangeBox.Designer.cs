namespace ALVENEX.UI.Components
{
    partial class NumericRangeBox
    {
        private System.ComponentModel.IContainer components = null;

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
            #region Instantiation
            this.lblLower = new ALVENEX.Windows.Forms.ucLabel();
            this.numericKeyPad = new ALVENEX.Windows.Forms.ucNumericKeyPad();
            this.textBoxLow = new ALVENEX.Windows.Forms.ucTextBox();
            this.textBoxHigh = new ALVENEX.Windows.Forms.ucTextBox();
            this.lblUpper = new ALVENEX.Windows.Forms.ucLabel();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.btnUnit = new ALVENEX.Windows.Forms.ucButton();
            this.lblMessage = new ALVENEX.Windows.Forms.ucLabel();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            #endregion

            #region Operation
            this.SuspendLayout();
            // 
            // lblLower
            // 
            this.lblLower.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleRight;
			this.lblLower.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblLower.Location = new System.Drawing.Point(15, 89);
            this.lblLower.Name = "lblLower";
            this.lblLower.Size = new System.Drawing.Size(74, 50);
            this.lblLower.TabIndex = 10;
            this.lblLower.Text = "0%";
            this.lblLower.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblLower.Transparent = true;
            // 
            // numericKeyPad
            // 
			this.numericKeyPad.IsScientificNum = false;
            this.numericKeyPad.Location = new System.Drawing.Point(0, 217);
            this.numericKeyPad.Name = "numericKeyPad";
            this.numericKeyPad.Size = new System.Drawing.Size(540, 263);
            this.numericKeyPad.TabIndex = 8;
            this.numericKeyPad.OnPadEnter += new ALVENEX.Windows.Forms.OnPadEnterEventHandler(this.numericKeyPad_OnPadEnter);
            // 
            // textBoxLow
            // 
			this.textBoxLow.IsShowCaret = true;
			this.textBoxLow.Location = new System.Drawing.Point(94, 87);
            this.textBoxLow.MaxLength = 20;
			this.textBoxLow.Name = "textBoxLow";
			this.textBoxLow.Size = new System.Drawing.Size(295, 55);
			this.textBoxLow.TabIndex = 7;
			this.textBoxLow.Tapped += new System.EventHandler(this.textBoxLow_Click);
			// 
			// textBoxHigh
			// 
			this.textBoxHigh.IsShowCaret = true;
			this.textBoxHigh.Location = new System.Drawing.Point(94, 145);
			this.textBoxHigh.MaxLength = 20;
			this.textBoxHigh.Name = "textBoxHigh";
			this.textBoxHigh.Size = new System.Drawing.Size(295, 55);
			this.textBoxHigh.TabIndex = 9;
			this.textBoxHigh.Tapped += new System.EventHandler(this.textBoxHigh_Click);
			// 
			// lblUpper
			// 
            this.lblUpper.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleRight;
			this.lblUpper.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblUpper.Location = new System.Drawing.Point(15, 145);
			this.lblUpper.Name = "lblUpper";
			this.lblUpper.Size = new System.Drawing.Size(74, 50);
            this.lblUpper.TabIndex = 11;
			this.lblUpper.Text = "100%";
            this.lblUpper.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblUpper.Transparent = true;
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // btnUnit
            // 
            this.btnUnit.AutoAdjustmentFont = true;
            this.btnUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 20F, System.Drawing.FontStyle.Regular);
            this.btnUnit.Location = new System.Drawing.Point(394, 89);
            this.btnUnit.Name = "btnUnit";
            this.btnUnit.Size = new System.Drawing.Size(110, 110);
            this.btnUnit.TabIndex = 12;
			this.btnUnit.TransParent = false;
            this.btnUnit.Tapped += new System.EventHandler(this.btnUnit_Click);
            // 
            // lblMessage
            // 
            this.lblMessage.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
			this.lblMessage.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Bold);
            this.lblMessage.Location = new System.Drawing.Point(90, 60);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(420, 25);
            this.lblMessage.TabIndex = 13;
            this.lblMessage.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblMessage.Transparent = true;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 14;
            this.titleBar.Title = "";
            // 
            // NumericRangeBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.btnUnit);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.lblLower);
			this.Controls.Add(this.numericKeyPad);
			this.Controls.Add(this.textBoxLow);
			this.Controls.Add(this.textBoxHigh);
			this.Controls.Add(this.lblUpper);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "NumericRangeBox";
			this.Text = "ATC_Edit_NumericRange";
            this.Load += new System.EventHandler(this.NumericRangeBox_Load);
            this.ResumeLayout(false);
            #endregion
        }
        #endregion

        protected ALVENEX.Windows.Forms.ucLabel lblLower;
		protected ALVENEX.Windows.Forms.ucNumericKeyPad numericKeyPad;
        protected ALVENEX.Windows.Forms.ucTextBox textBoxLow;
		protected ucToolBar toolBar;
        protected ALVENEX.Windows.Forms.ucTextBox textBoxHigh;
        protected ALVENEX.Windows.Forms.ucLabel lblUpper;
        protected ALVENEX.Windows.Forms.ucButton btnUnit;
        private ALVENEX.Windows.Forms.ucLabel lblMessage;
        private ALVENEX.UI.Components.ucTitleBar titleBar;
    }
}
