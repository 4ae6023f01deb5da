namespace ALVENEX.UI.Base.Main.ElectricSettings
{
    partial class CalculationSelectForm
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

        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.rbFunc1 = new ALVENEX.Windows.Forms.ucRadioButton();
            this.rbFunc2 = new ALVENEX.Windows.Forms.ucRadioButton();
            this.rbFunc3 = new ALVENEX.Windows.Forms.ucRadioButton();
            this.rbFunc4 = new ALVENEX.Windows.Forms.ucRadioButton();
            this.rbCustomFunc1 = new ALVENEX.Windows.Forms.ucRadioButton();
            this.rbCustomFunc2 = new ALVENEX.Windows.Forms.ucRadioButton();
            this.rbCustomFunc3 = new ALVENEX.Windows.Forms.ucRadioButton();
            this.rbCustomFunc4 = new ALVENEX.Windows.Forms.ucRadioButton();
            this.btnEdit = new ALVENEX.Windows.Forms.ucToolButton();
            this.ucPanel1 = new ALVENEX.Windows.Forms.ucPanel();
            ((ALVENEX.Windows.Forms.ucPanel)(this.toolBar)).SuspendLayout();
            this.ucPanel1.SuspendLayout();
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
            this.toolBar.Controls.Add(this.btnEdit);
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // rbFunc1
            // 
            this.rbFunc1.Image = null;
            this.rbFunc1.Location = new System.Drawing.Point(5, 0);
            this.rbFunc1.Name = "rbFunc1";
            this.rbFunc1.Size = new System.Drawing.Size(530, 55);
            this.rbFunc1.TabIndex = 2;
            this.rbFunc1.Tapped += new System.EventHandler(this.rbFunc_Click);
            // 
            // rbFunc2
            // 
            this.rbFunc2.Image = null;
            this.rbFunc2.Location = new System.Drawing.Point(5, 55);
            this.rbFunc2.Name = "rbFunc2";
            this.rbFunc2.Size = new System.Drawing.Size(530, 55);
            this.rbFunc2.TabIndex = 2;
            this.rbFunc2.Tapped += new System.EventHandler(this.rbFunc_Click);
            // 
            // rbFunc3
            // 
            this.rbFunc3.Image = null;
            this.rbFunc3.Location = new System.Drawing.Point(5, 110);
            this.rbFunc3.Name = "rbFunc3";
            this.rbFunc3.Size = new System.Drawing.Size(530, 55);
            this.rbFunc3.TabIndex = 2;
            this.rbFunc3.Tapped += new System.EventHandler(this.rbFunc_Click);
            // 
            // rbFunc4
            // 
            this.rbFunc4.Image = null;
            this.rbFunc4.Location = new System.Drawing.Point(5, 165);
            this.rbFunc4.Name = "rbFunc4";
            this.rbFunc4.Size = new System.Drawing.Size(530, 55);
            this.rbFunc4.TabIndex = 2;
            this.rbFunc4.Tapped += new System.EventHandler(this.rbFunc_Click);
            // 
            // rbCustomFunc1
            // 
            this.rbCustomFunc1.Image = null;
            this.rbCustomFunc1.Location = new System.Drawing.Point(5, 220);
            this.rbCustomFunc1.Name = "rbCustomFunc1";
            this.rbCustomFunc1.Size = new System.Drawing.Size(530, 55);
            this.rbCustomFunc1.TabIndex = 2;
            this.rbCustomFunc1.Tapped += new System.EventHandler(this.rbFunc_Click);
            // 
            // rbCustomFunc2
            // 
            this.rbCustomFunc2.Image = null;
            this.rbCustomFunc2.Location = new System.Drawing.Point(5, 275);
            this.rbCustomFunc2.Name = "rbCustomFunc2";
            this.rbCustomFunc2.Size = new System.Drawing.Size(530, 55);
            this.rbCustomFunc2.TabIndex = 2;
            this.rbCustomFunc2.Tapped += new System.EventHandler(this.rbFunc_Click);
            // 
            // rbCustomFunc3
            // 
            this.rbCustomFunc3.Image = null;
            this.rbCustomFunc3.Location = new System.Drawing.Point(5, 330);
            this.rbCustomFunc3.Name = "rbCustomFunc3";
            this.rbCustomFunc3.Size = new System.Drawing.Size(530, 55);
            this.rbCustomFunc3.TabIndex = 2;
            this.rbCustomFunc3.Tapped += new System.EventHandler(this.rbFunc_Click);
            // 
            // rbCustomFunc4
            // 
            this.rbCustomFunc4.Image = null;
            this.rbCustomFunc4.Location = new System.Drawing.Point(5, 385);
            this.rbCustomFunc4.Name = "rbCustomFunc4";
            this.rbCustomFunc4.Size = new System.Drawing.Size(530, 55);
            this.rbCustomFunc4.TabIndex = 2;
            this.rbCustomFunc4.Tapped += new System.EventHandler(this.rbFunc_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.IsDownBorder = true;
            this.btnEdit.Location = new System.Drawing.Point(6, 81);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(80, 79);
            this.btnEdit.TabIndex = 3;
            this.btnEdit.TransParent = true;
            this.btnEdit.Tapped += new System.EventHandler(this.btnEdit_Click);
            // 
            // ucPanel1
            // 
            this.ucPanel1.AutoScroll = true;
            this.ucPanel1.Controls.Add(this.rbFunc1);
            this.ucPanel1.Controls.Add(this.rbFunc2);
            this.ucPanel1.Controls.Add(this.rbCustomFunc4);
            this.ucPanel1.Controls.Add(this.rbFunc3);
            this.ucPanel1.Controls.Add(this.rbCustomFunc3);
            this.ucPanel1.Controls.Add(this.rbFunc4);
            this.ucPanel1.Controls.Add(this.rbCustomFunc2);
            this.ucPanel1.Controls.Add(this.rbCustomFunc1);
            this.ucPanel1.Location = new System.Drawing.Point(0, 55);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(540, 425);
            // 
            // CalculationSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.ucPanel1);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CalculationSelectForm";
            this.Text = "CalculationSelectForm";
            ((ALVENEX.Windows.Forms.ucPanel)(this.toolBar)).ResumeLayout(false);
            this.ucPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucRadioButton rbFunc1;
        private ALVENEX.Windows.Forms.ucRadioButton rbFunc2;
        private ALVENEX.Windows.Forms.ucRadioButton rbFunc3;
        private ALVENEX.Windows.Forms.ucRadioButton rbFunc4;
        private ALVENEX.Windows.Forms.ucRadioButton rbCustomFunc1;
        private ALVENEX.Windows.Forms.ucRadioButton rbCustomFunc2;
        private ALVENEX.Windows.Forms.ucRadioButton rbCustomFunc3;
        private ALVENEX.Windows.Forms.ucRadioButton rbCustomFunc4;
        private ALVENEX.Windows.Forms.ucToolButton btnEdit;
        private ALVENEX.Windows.Forms.ucPanel ucPanel1;
    }
}
