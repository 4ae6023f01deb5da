using System;

namespace ALVENEX.UI.SmartDiagnosisCenter
{
	partial class DiagnosisCenterForm : ALVENEX.Windows.Forms.ucForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.toolBar = new ALVENEX.UI.Components.ucToolBar();
			this.btnViewLog = new ALVENEX.Windows.Forms.ucToolButton();
			this.btnDiagnosis = new ALVENEX.Windows.Forms.ucToolButton();
			this.btnExport = new ALVENEX.Windows.Forms.ucToolButton();
			this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
			this.pnlItem = new ALVENEX.Windows.Forms.ucPanel();
			this.toolBar.SuspendLayout();
			this.SuspendLayout();
			//
			// toolBar
			//
			this.toolBar.AutoScroll = true;
			this.toolBar.Controls.Add(this.btnViewLog);
			this.toolBar.Controls.Add(this.btnDiagnosis);
			this.toolBar.Controls.Add(this.btnExport);
			this.toolBar.Location = new System.Drawing.Point(540, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.TitleButtons = ((ALVENEX.UI.Components.TitleButtons)(0));
			//
			// btnViewLog
			//
			this.btnViewLog.IsUpBorder = true;
			this.btnViewLog.Location = new System.Drawing.Point(10, 400);
			this.btnViewLog.Name = "btnViewLog";
			this.btnViewLog.Size = new System.Drawing.Size(80, 80);
			this.btnViewLog.TabIndex = 6;
			this.btnViewLog.TransParent = true;
			this.btnViewLog.Tapped += new EventHandler(btnViewLog_Tapped);
			//
			// btnDiagnosis
			//
			this.btnDiagnosis.IsUpBorder = true;
			this.btnDiagnosis.Location = new System.Drawing.Point(10, 240);
			this.btnDiagnosis.Name = "btnDiagnosis";
			this.btnDiagnosis.Size = new System.Drawing.Size(86, 80);
			this.btnDiagnosis.TabIndex = 8;
			this.btnDiagnosis.TransParent = true;
			this.btnDiagnosis.Tapped += new EventHandler(btnDiagnosis_Tapped);
			//
			// btnExport
			//
			this.btnExport.IsUpBorder = true;
			this.btnExport.Location = new System.Drawing.Point(10, 320);
			this.btnExport.Name = "btnExport";
			this.btnExport.Size = new System.Drawing.Size(86, 80);
			this.btnExport.TabIndex = 7;
			this.btnExport.TransParent = true;
			this.btnExport.Tapped += new EventHandler(btnExport_Tapped);
			//
			// titleBar
			//
			this.titleBar.Image = null;
			this.titleBar.LocalizableTitleKeyword = "ATC_SmartDiagnosisCenter";
			this.titleBar.Location = new System.Drawing.Point(0, 0);
			this.titleBar.Name = "titleBar";
			this.titleBar.TabIndex = 1;
			this.titleBar.Title = "Smart Diagnosis Center";
			//
			// pnlItem
			//
			this.pnlItem.AutoScroll = true;
			this.pnlItem.Location = new System.Drawing.Point(0, 55);
			this.pnlItem.Name = "pnlItem";
			this.pnlItem.Size = new System.Drawing.Size(540, 425);
			//
			// DiagnosisCenterForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.pnlItem);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.titleBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "DiagnosisCenterForm";
			this.Text = "DiagnosisCenterForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.DiagnosisCenterForm_Closing);
			this.toolBar.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		private ALVENEX.Windows.Forms.ucToolButton btnViewLog;
		private ALVENEX.UI.Components.ucTitleBar titleBar;
		private ALVENEX.Windows.Forms.ucPanel pnlItem;
		private ALVENEX.Windows.Forms.ucToolButton btnDiagnosis;
		private ALVENEX.Windows.Forms.ucToolButton btnExport;
		private ALVENEX.UI.Components.ucToolBar toolBar;

		#endregion


	}
}
