namespace ALVENEX.UI.Components
{
    partial class ModelessNumericBox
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

        private void InitializeComponent()
        {
            this.numericKeyPad = new ALVENEX.Windows.Forms.ucNumericKeyPad();
            this.textBox = new ALVENEX.Windows.Forms.ucTextBox();
            this.btnCH = new ALVENEX.Windows.Forms.ucButton();
            this.SuspendLayout();
            // 
            // numericKeyPad
            // 
            this.numericKeyPad.IsScientificNum = false;
            this.numericKeyPad.Location = new System.Drawing.Point(1, 85);
            this.numericKeyPad.Mode = ALVENEX.Windows.Forms.NumericPadMode.Small;
            this.numericKeyPad.Name = "numericKeyPad";
            this.numericKeyPad.Size = new System.Drawing.Size(360, 220);
            this.numericKeyPad.TabIndex = 0;
            // 
            // textBox
            // 
            this.textBox.InputIndex = -1;
            this.textBox.Location = new System.Drawing.Point(78, 30);
            this.textBox.MaxLength = 20;
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(283, 55);
            this.textBox.TabIndex = 1;
            // 
            // btnCH
            // 
            this.btnCH.Enabled = false;
            this.btnCH.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular);
            this.btnCH.Location = new System.Drawing.Point(1, 30);
            this.btnCH.Name = "btnCH";
            this.btnCH.Size = new System.Drawing.Size(77, 55);
            this.btnCH.TabIndex = 2;
            this.btnCH.TransParent = false;
            // 
            // ModelessNumericBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(362, 306);
            this.Controls.Add(this.btnCH);
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.numericKeyPad);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ModelessNumericBox";
            this.Text = "NonModalNumericBox";
            this.ResumeLayout(false);
        }

        private ALVENEX.Windows.Forms.ucNumericKeyPad numericKeyPad;
        private ALVENEX.Windows.Forms.ucTextBox textBox;
        private ALVENEX.Windows.Forms.ucButton btnCH;
    }
}
