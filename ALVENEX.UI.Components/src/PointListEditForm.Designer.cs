namespace ALVENEX.UI.Components
{
	partial class PointListEditForm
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
			this.btnCountUp = new ALVENEX.Windows.Forms.ucToolButton();
			this.btnCount = new ALVENEX.Windows.Forms.ucToolButton();
			this.btnCountDown = new ALVENEX.Windows.Forms.ucToolButton();
			this.pnlPoints = new ALVENEX.Windows.Forms.ucPanel();
			this.toolBar.SuspendLayout();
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
			this.toolBar.Controls.Add(this.btnCountUp);
			this.toolBar.Controls.Add(this.btnCount);
			this.toolBar.Controls.Add(this.btnCountDown);
			this.toolBar.Location = new System.Drawing.Point(540, 0);
			this.toolBar.Name = "toolBar";
			// 
			// btnCountUp
			// 
			this.btnCountUp.IsDownBorder = true;
			this.btnCountUp.Location = new System.Drawing.Point(10, 80);
			this.btnCountUp.Name = "btnCountUp";
			this.btnCountUp.Size = new System.Drawing.Size(80, 80);
			this.btnCountUp.TabIndex = 13;
			this.btnCountUp.TransParent = true;
			this.btnCountUp.Tapped += new System.EventHandler(this.btnCountUp_Tapped);
			// 
			// btnCount
			// 
			this.btnCount.IsDownBorder = true;
			this.btnCount.Location = new System.Drawing.Point(10, 160);
			this.btnCount.Name = "btnCount";
			this.btnCount.Size = new System.Drawing.Size(80, 80);
			this.btnCount.TabIndex = 14;
			this.btnCount.TransParent = true;
			this.btnCount.Tapped += new System.EventHandler(this.btnCount_Tapped);
			// 
			// btnCountDown
			// 
			this.btnCountDown.IsDownBorder = true;
			this.btnCountDown.Location = new System.Drawing.Point(10, 240);
			this.btnCountDown.Name = "btnCountDown";
			this.btnCountDown.Size = new System.Drawing.Size(80, 80);
			this.btnCountDown.TabIndex = 15;
			this.btnCountDown.TransParent = true;
			this.btnCountDown.Tapped += new System.EventHandler(this.btnCountDown_Tapped);
			// 
			// pnlPoints
			// 
			this.pnlPoints.AutoScroll = true;
			this.pnlPoints.Location = new System.Drawing.Point(0, 55);
			this.pnlPoints.Name = "pnlPoints";
			this.pnlPoints.Size = new System.Drawing.Size(540, 425);
			// 
			// PointListEditForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.pnlPoints);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.titleBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "PointListEditForm";
			this.Text = "PointListEditForm";
			this.toolBar.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private ucTitleBar titleBar;
		private ucToolBar toolBar;
		private ALVENEX.Windows.Forms.ucToolButton btnCountUp;
		private ALVENEX.Windows.Forms.ucToolButton btnCount;
		private ALVENEX.Windows.Forms.ucToolButton btnCountDown;
		private ALVENEX.Windows.Forms.ucPanel pnlPoints;
	}
}
