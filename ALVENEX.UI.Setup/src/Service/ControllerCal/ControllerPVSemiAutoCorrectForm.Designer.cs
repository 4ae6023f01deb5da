namespace ALVENEX.UI.Setup.Service.ControllerCal
{
	partial class ControllerPVSemiAutoCorrectForm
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
			this.panel = new ALVENEX.Windows.Forms.ucPanel();
			this.btnFetch = new ALVENEX.Windows.Forms.ucButton();
			this.lblExtUnit = new ALVENEX.Windows.Forms.ucLabel();
			this.lblName = new ALVENEX.Windows.Forms.ucLabel();
			this.lblExtPV = new ALVENEX.Windows.Forms.ucNumericLabel();
			this.pnlExt = new ALVENEX.Windows.Forms.ucPanel();
			this.pnlExt.SuspendLayout();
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
			// panel
			// 
			this.panel.AutoScroll = true;
			this.panel.Location = new System.Drawing.Point(0, 55);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(540, 375);
			// 
			// btnFetch
			// 
			this.btnFetch.Border = true;
			this.btnFetch.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
			this.btnFetch.LocalizableTextKeyword = "ATC_HART_Fetch";
			this.btnFetch.Location = new System.Drawing.Point(398, 5);
			this.btnFetch.Name = "btnFetch";
			this.btnFetch.Size = new System.Drawing.Size(131, 40);
			this.btnFetch.TabIndex = 3;
			this.btnFetch.Text = "Fetch";
			this.btnFetch.TransParent = false;
			this.btnFetch.Tapped += new System.EventHandler(this.btnFetch_Tapped);
			// 
			// lblExtUnit
			// 
			this.lblExtUnit.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleCenter;
			this.lblExtUnit.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
			this.lblExtUnit.Location = new System.Drawing.Point(337, 5);
			this.lblExtUnit.Name = "lblExtUnit";
			this.lblExtUnit.Size = new System.Drawing.Size(55, 40);
			this.lblExtUnit.TabIndex = 2;
			this.lblExtUnit.Text = "ucLabel1";
			this.lblExtUnit.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
			// 
			// lblName
			// 
			this.lblName.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
			this.lblName.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
			this.lblName.LocalizableTextKeyword = "ATC_Calibration_TempField_ExtRef";
			this.lblName.Location = new System.Drawing.Point(65, 5);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(120, 40);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "Ext.Ref";
			this.lblName.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
			// 
			// lblExtPV
			// 
			this.lblExtPV.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
			this.lblExtPV.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
			this.lblExtPV.Location = new System.Drawing.Point(191, 5);
			this.lblExtPV.Name = "lblExtPV";
			this.lblExtPV.Size = new System.Drawing.Size(140, 40);
			this.lblExtPV.TabIndex = 1;
			this.lblExtPV.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
			// 
			// pnlExt
			// 
			this.pnlExt.AutoScroll = true;
			this.pnlExt.Border = true;
			this.pnlExt.Controls.Add(this.btnFetch);
			this.pnlExt.Controls.Add(this.lblName);
			this.pnlExt.Controls.Add(this.lblExtPV);
			this.pnlExt.Controls.Add(this.lblExtUnit);
			this.pnlExt.Location = new System.Drawing.Point(0, 430);
			this.pnlExt.Name = "pnlExt";
			this.pnlExt.Size = new System.Drawing.Size(540, 50);
			this.pnlExt.Visible = false;
			// 
			// ControllerPVSemiAutoCorrectForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.pnlExt);
			this.Controls.Add(this.panel);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.titleBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ControllerPVSemiAutoCorrectForm";
			this.Text = "ControllerPVSemiAutoCorrectForm";
			this.Load += new System.EventHandler(this.ControllerPVSemiAutoCorrectForm_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ControllerPVSemiAutoCorrectForm_Closing);
			this.pnlExt.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private ALVENEX.UI.Components.ucTitleBar titleBar;
		private ALVENEX.UI.Components.ucToolBar toolBar;
		private ALVENEX.Windows.Forms.ucPanel panel;
		private ALVENEX.Windows.Forms.ucLabel lblExtUnit;
		private ALVENEX.Windows.Forms.ucNumericLabel lblExtPV;
		private ALVENEX.Windows.Forms.ucLabel lblName;
		private ALVENEX.Windows.Forms.ucButton btnFetch;
		private ALVENEX.Windows.Forms.ucPanel pnlExt;
	}
}
