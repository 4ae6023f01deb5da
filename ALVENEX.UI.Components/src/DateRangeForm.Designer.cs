namespace ALVENEX.UI.Components
{
	partial class DateRangeForm
	{
		/// <summary>
		///  Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private ALVENEX.Windows.Forms.ucListItem liStartTime;
		private ALVENEX.Windows.Forms.ucListItem liEndTime;


		/// <summary>
		///  Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.liStartTime = new ALVENEX.Windows.Forms.ucListItem();
			this.liEndTime = new ALVENEX.Windows.Forms.ucListItem();
			this.toolBar = new ALVENEX.UI.Components.ucToolBar();
			this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
			this.SuspendLayout();
			// 
			// liStartTime
			// 
			this.liStartTime.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.Check;
			this.liStartTime.LocalizableHeadTextKeyword = "ATC_DateRange_Start";
			this.liStartTime.Location = new System.Drawing.Point(5, 76);
			this.liStartTime.Name = "liStartTime";
			this.liStartTime.Size = new System.Drawing.Size(530, 65);
			this.liStartTime.TabIndex = 6;
			this.liStartTime.Tapped += new System.EventHandler(this.liStartTime_Click);
			// 
			// liEndTime
			// 
			this.liEndTime.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.Check;
			this.liEndTime.LocalizableHeadTextKeyword = "ATC_DateRange_End";
			this.liEndTime.Location = new System.Drawing.Point(5, 141);
			this.liEndTime.Name = "liEndTime";
			this.liEndTime.Size = new System.Drawing.Size(530, 65);
			this.liEndTime.TabIndex = 7;
			this.liEndTime.Tapped += new System.EventHandler(this.liEndTime_Click);
			// 
			// toolBar
			// 
			this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
			this.toolBar.LocalizableTitleKeyword = "ATC_Setup_DateTime_Date";
			this.toolBar.Location = new System.Drawing.Point(540, 0);
			this.toolBar.Name = "toolBar";
			// 
			// titleBar
			// 
			this.titleBar.Image = null;
			this.titleBar.LocalizableTitleKeyword = "ATC_DateRange";
			this.titleBar.Location = new System.Drawing.Point(0, 0);
			this.titleBar.Name = "titleBar";
			this.titleBar.TabIndex = 8;
			this.titleBar.Title = "";
			// 
			// DateRangeForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.titleBar);
			this.Controls.Add(this.liStartTime);
			this.Controls.Add(this.liEndTime);
			this.Controls.Add(this.toolBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "DateRangeForm";
			this.Text = "DateRangeForm";
			this.ResumeLayout(false);

		}

		#endregion

		public string Title
		{
			get { return titleBar.Title; }
			set
			{
				titleBar.LocalizableTitleKeyword = null;
				titleBar.Title = value;
			}
		}

		private bool _startTimeEnable = false;

		public bool StartTimeEnable
		{
			get { return _startTimeEnable; }
			set { _startTimeEnable = value; }
		}
		private bool _endTimeEnable = false;

		public bool EndTimeEnable
		{
			get { return _endTimeEnable; }
			set { _endTimeEnable = value; }
		}
		private SelreFen.Application.Core.DateTimeEx _startTime = new SelreFen.Application.Core.DateTimeEx(System.DateTime.Now);

		public SelreFen.Application.Core.DateTimeEx StartTime
		{
			get { return _startTime; }
			set { _startTime = value; }
		}
		private SelreFen.Application.Core.DateTimeEx _endTime = new SelreFen.Application.Core.DateTimeEx(System.DateTime.Now);

		public SelreFen.Application.Core.DateTimeEx EndTime
		{
			get { return _endTime; }
			set { _endTime = value; }
		}
		private ucToolBar toolBar;
		private ucTitleBar titleBar;
	}
}
