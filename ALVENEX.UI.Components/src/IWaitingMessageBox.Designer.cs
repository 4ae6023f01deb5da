namespace ALVENEX.UI.Components
{
	partial class IWaitingMessageBox
	{
		/// <summary>
		///  Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private ALVENEX.Windows.Forms.ucTextButton btnAbort;
		private ALVENEX.Windows.Forms.ucAnimation animationBox;

		#region Windows Form Designer generated code

		/// <summary>
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnAbort = new ALVENEX.Windows.Forms.ucTextButton();
			this.animationBox = new ALVENEX.Windows.Forms.ucAnimation();
			this.SuspendLayout();
			// 
			// btnAbort
			// 
			this.btnAbort.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
			this.btnAbort.LocalizableTextKeyword = "ATC_Abort";
			this.btnAbort.Location = new System.Drawing.Point(168, 160);
			this.btnAbort.Name = "btnAbort";
			this.btnAbort.Size = new System.Drawing.Size(175, 55);
			this.btnAbort.TabIndex = 3;
			this.btnAbort.Text = "Abort";
			this.btnAbort.TransParent = false;
			this.btnAbort.Tapped += new System.EventHandler(this.btnAbort_Click);
			// 
			// animationBox
			// 
			this.animationBox.Location = new System.Drawing.Point(30, 100);
			this.animationBox.Name = "animationBox";
			this.animationBox.Size = new System.Drawing.Size(60, 60);
			this.animationBox.TabIndex = 4;
			// 
			// IWaitingMessageBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(510, 235);
			this.Controls.Add(this.animationBox);
			this.Controls.Add(this.btnAbort);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "IWaitingMessageBox";
			this.Text = "ATC_Setup_WaitingMessageBox";
			this.ResumeLayout(false);

		}

		#endregion
	}
}
