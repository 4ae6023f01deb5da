/*
 * Builds a fixed 640×480 borderless form. Its prompt and toolbar title come from localization
 * keywords, with a literal fallback prompt and a "Trim Reset" title. The constructor only runs
 * InitializeComponent, and Dispose releases the components container when one exists.
 */
using ALVENEX.UI.Components;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.OS;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;

namespace ALVENEX.UI.HART
{
	/// <summary>
	/// Confirmation screen made of a title bar, a prompt label and a right-hand toolbar. It wires
	/// no handlers itself, so the caller decides what the confirmation does.
	/// </summary>
	public class SensorTrimReset : ALVENEX.Windows.Forms.ucForm
	{
		private ALVENEX.UI.Components.ucToolBar toolBar;
		private ALVENEX.Windows.Forms.ucLabel ucLabel1;
		private ALVENEX.UI.Components.ucTitleBar titleBar;


		private IContainer components = null;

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
			this.toolBar = new ucToolBar();
			this.ucLabel1 = new ALVENEX.Windows.Forms.ucLabel();
			this.titleBar = new ucTitleBar();
			base.SuspendLayout();
			this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
			this.toolBar.LocalizableTitleKeyword = "ATC_HART_Factory_Reset";
			this.toolBar.Location = new System.Drawing.Point(540, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.Size = new System.Drawing.Size(100, 480);
			this.toolBar.TabIndex = 4;
			this.ucLabel1.Font = new System.Drawing.Font("Lucida Sans Unicode", 14f);
			this.ucLabel1.LocalizableTextKeyword = "ATC_HART_Confirm";
			this.ucLabel1.Location = new System.Drawing.Point(33, 180);
			this.ucLabel1.Name = "ucLabel1";
			this.ucLabel1.Size = new System.Drawing.Size(406, 166);
			this.ucLabel1.TabIndex = 5;
			this.ucLabel1.Text = "确定要执行此操作？";
			this.ucLabel1.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
			this.titleBar.Image = null;
			this.titleBar.LocalizableTitleKeyword = "";
			this.titleBar.Location = new System.Drawing.Point(0, 0);
			this.titleBar.Name = "titleBar";
			this.titleBar.TabIndex = 6;
			this.titleBar.Title = "Trim Reset";
			base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			base.ClientSize = new System.Drawing.Size(640, 480);
			base.Controls.Add(this.titleBar);
			base.Controls.Add(this.ucLabel1);
			base.Controls.Add(this.toolBar);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			base.Name = "SensorTrimReset";
			this.Text = "SensorTrimReset";
			base.ResumeLayout(false);
		}

		public SensorTrimReset()
		{
			this.InitializeComponent();
		}
	}
}
