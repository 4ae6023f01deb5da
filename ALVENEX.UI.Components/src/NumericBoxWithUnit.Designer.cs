namespace ALVENEX.UI.Components
{
    partial class NumericBoxWithUnit
    {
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
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.lblMessage = new ALVENEX.Windows.Forms.ucLabel();
            this.numericKeyPad = new ALVENEX.Windows.Forms.ucNumericKeyPad();
            this.textBox = new ALVENEX.Windows.Forms.ucTextBox();
            this.btnUnit = new ALVENEX.Windows.Forms.ucToolButton();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // lblMessage
            // 
            this.lblMessage.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblMessage.Location = new System.Drawing.Point(5, 60);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(530, 40);
            this.lblMessage.TabIndex = 8;
            this.lblMessage.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // numericKeyPad
            // 
            this.numericKeyPad.IsScientificNum = false;
            this.numericKeyPad.Location = new System.Drawing.Point(0, 217);
            this.numericKeyPad.Name = "numericKeyPad";
            this.numericKeyPad.Size = new System.Drawing.Size(540, 263);
            this.numericKeyPad.TabIndex = 7;
            this.numericKeyPad.OnPadEnter += new ALVENEX.Windows.Forms.OnPadEnterEventHandler(this.numericKeyPad_OnPadEnter);
            // 
            // textBox
            // 
            this.textBox.InputIndex = -1;
            this.textBox.Location = new System.Drawing.Point(12, 110);
            this.textBox.MaxLength = 20;
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(450, 60);
            this.textBox.TabIndex = 6;
            // 
            // btnUnit
            // 
            this.btnUnit.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnUnit.Location = new System.Drawing.Point(468, 110);
            this.btnUnit.Name = "btnUnit";
            this.btnUnit.Size = new System.Drawing.Size(60, 60);
            this.btnUnit.TabIndex = 9;
			this.btnUnit.TransParent = false;
			this.btnUnit.Tapped += new System.EventHandler(this.btnUnit_Tapped);
            // 
            // NumericBoxWithUnit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.btnUnit);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.numericKeyPad);
            this.Controls.Add(this.textBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "NumericBoxWithUnit";
            this.Text = "NumericBoxWithUnit";
            this.Load += new System.EventHandler(this.NumericBoxWithUnit_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucLabel lblMessage;
        protected ALVENEX.Windows.Forms.ucNumericKeyPad numericKeyPad;
        protected ALVENEX.Windows.Forms.ucTextBox textBox;
        private ALVENEX.Windows.Forms.ucToolButton btnUnit;

        System.ComponentModel.IContainer components = null;
    }
}
