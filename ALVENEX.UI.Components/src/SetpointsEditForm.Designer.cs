namespace ALVENEX.UI.Components
{
    partial class SetpointsEditForm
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
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.btnPointAdd = new ALVENEX.Windows.Forms.ucButton();
            this.pnlPoints = new ALVENEX.Windows.Forms.ucPanel();
            this.btnDelete = new ALVENEX.Windows.Forms.ucToolButton();
            this.toolBar.SuspendLayout();
            this.pnlPoints.SuspendLayout();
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
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // btnPointAdd
            // 
            this.btnPointAdd.Border = true;
            this.btnPointAdd.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.btnPointAdd.Location = new System.Drawing.Point(13, 17);
            this.btnPointAdd.Name = "btnPointAdd";
            this.btnPointAdd.Size = new System.Drawing.Size(90, 56);
            this.btnPointAdd.TabIndex = 1;
            this.btnPointAdd.TransParent = true;
            this.btnPointAdd.Tapped += new System.EventHandler(this.btnPointAdd_Click);
            // 
            // pnlPoints
            // 
            this.pnlPoints.Controls.Add(this.btnPointAdd);
            this.pnlPoints.Location = new System.Drawing.Point(0, 55);
            this.pnlPoints.Name = "pnlPoints";
            this.pnlPoints.Size = new System.Drawing.Size(538, 425);
            // 
            // btnDelete
            // 
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new System.Drawing.Point(4, 81);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(86, 79);
            this.btnDelete.TabIndex = 4;
            this.btnDelete.TransParent = true;
            this.btnDelete.Tapped += new System.EventHandler(this.btnDelete_Click);
            // 
            // SetpointsEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnlPoints);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SetpointsEditForm";
            this.toolBar.ResumeLayout(false);
            this.pnlPoints.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucButton btnPointAdd;
        private ALVENEX.Windows.Forms.ucPanel pnlPoints;
        private ALVENEX.Windows.Forms.ucToolButton btnDelete;
    }
}
