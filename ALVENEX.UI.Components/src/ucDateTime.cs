/*
 * Provides a three-column spinner control for editing either a calendar date (year, month, day) or
 * a time value (hours, minutes, seconds), chosen by DateType. Each column stacks a caption label,
 * an up button, a value button and a down button under a full-width title label.
 * initializeDateType maps the logical slots (0 = year or hours, 1 = month or minutes, 2 = day or
 * seconds) onto the physical columns through btnValues and lblTitles, and copies each slot index
 * into the Tag of the buttons in that column. Up and down taps step the slot named by the Tag
 * through IncreaseDate. Value taps open a NumericBox limited to the slot's range. Both paths write
 * back through CurrentDate or CurrentTime, whose setters refresh the button text.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Runtime;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Components
{
	public class ucDateTime : ucUserControl
	{
		/// <summary>
		/// Designer-created children; their Location and Size are recomputed by RePaintBtns on
		/// every resize.
		/// </summary>
		private ucLabel lblTitle1;
		private ucLabel lblTitle2;
		private ucLabel lblTitle3;
		private ucButton btnUp1;
		private ucButton btnUp2;
		private ucButton btnUp3;
		private ucRoundButton btnValue1;
		private ucRoundButton btnValue2;
		private ucRoundButton btnValue3;
		private ucButton btnDown1;
		private ucButton btnDown2;
		private ucButton btnDown3;
		private ucLabel lblTitle;
		#region IComponent 成员

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		private void InitializeComponent()
		{
			this.lblTitle1 = new ALVENEX.Windows.Forms.ucLabel();
			this.lblTitle2 = new ALVENEX.Windows.Forms.ucLabel();
			this.lblTitle3 = new ALVENEX.Windows.Forms.ucLabel();
			this.btnUp1 = new ALVENEX.Windows.Forms.ucButton();
			this.btnUp2 = new ALVENEX.Windows.Forms.ucButton();
			this.btnUp3 = new ALVENEX.Windows.Forms.ucButton();
			this.btnValue1 = new ALVENEX.Windows.Forms.ucRoundButton();
			this.btnValue2 = new ALVENEX.Windows.Forms.ucRoundButton();
			this.btnValue3 = new ALVENEX.Windows.Forms.ucRoundButton();
			this.btnDown1 = new ALVENEX.Windows.Forms.ucButton();
			this.btnDown2 = new ALVENEX.Windows.Forms.ucButton();
			this.btnDown3 = new ALVENEX.Windows.Forms.ucButton();
			this.lblTitle = new ALVENEX.Windows.Forms.ucLabel();
			this.SuspendLayout();
			// lblTitle1
			this.lblTitle1.Location = new System.Drawing.Point(5, 50);
			this.lblTitle1.Name = "lblTitle1";
			this.lblTitle1.Size = new System.Drawing.Size(115, 31);
			this.lblTitle1.TabIndex = 1;
			this.lblTitle1.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
			// lblTitle2
			this.lblTitle2.Location = new System.Drawing.Point(125, 50);
			this.lblTitle2.Name = "lblTitle2";
			this.lblTitle2.Size = new System.Drawing.Size(115, 31);
			this.lblTitle2.TabIndex = 2;
			this.lblTitle2.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
			// lblTitle3
			this.lblTitle3.Location = new System.Drawing.Point(245, 50);
			this.lblTitle3.Name = "lblTitle3";
			this.lblTitle3.Size = new System.Drawing.Size(115, 31);
			this.lblTitle3.TabIndex = 3;
			this.lblTitle3.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
			// btnUp1
			this.btnUp1.Location = new System.Drawing.Point(5, 88);
			this.btnUp1.Name = "btnUp1";
			this.btnUp1.Size = new System.Drawing.Size(115, 50);
			this.btnUp1.TabIndex = 4;
			this.btnUp1.TransParent = true;
			this.btnUp1.Tapped += new System.EventHandler(this.btnUps_Click);
			// btnUp2
			this.btnUp2.Location = new System.Drawing.Point(125, 88);
			this.btnUp2.Name = "btnUp2";
			this.btnUp2.Size = new System.Drawing.Size(115, 50);
			this.btnUp2.TabIndex = 5;
			this.btnUp2.TransParent = true;
			this.btnUp2.Tapped += new System.EventHandler(this.btnUps_Click);
			// btnUp3
			this.btnUp3.Location = new System.Drawing.Point(245, 88);
			this.btnUp3.Name = "btnUp3";
			this.btnUp3.Size = new System.Drawing.Size(115, 50);
			this.btnUp3.TabIndex = 6;
			this.btnUp3.TransParent = true;
			this.btnUp3.Tapped += new System.EventHandler(this.btnUps_Click);
			// btnValue1
			this.btnValue1.Border = true;
			this.btnValue1.Location = new System.Drawing.Point(5, 153);
			this.btnValue1.Name = "btnValue1";
			this.btnValue1.Size = new System.Drawing.Size(115, 65);
			this.btnValue1.TabIndex = 7;
			this.btnValue1.TransParent = false;
			this.btnValue1.Tapped += new System.EventHandler(this.btnValue_Click);
			// btnValue2
			this.btnValue2.Border = true;
			this.btnValue2.Location = new System.Drawing.Point(125, 153);
			this.btnValue2.Name = "btnValue2";
			this.btnValue2.Size = new System.Drawing.Size(115, 65);
			this.btnValue2.TabIndex = 8;
			this.btnValue2.TransParent = false;
			this.btnValue2.Tapped += new System.EventHandler(this.btnValue_Click);
			// btnValue3
			this.btnValue3.Border = true;
			this.btnValue3.Location = new System.Drawing.Point(245, 153);
			this.btnValue3.Name = "btnValue3";
			this.btnValue3.Size = new System.Drawing.Size(115, 65);
			this.btnValue3.TabIndex = 9;
			this.btnValue3.TransParent = false;
			this.btnValue3.Tapped += new System.EventHandler(this.btnValue_Click);
			// btnDown1
			this.btnDown1.Location = new System.Drawing.Point(5, 233);
			this.btnDown1.Name = "btnDown1";
			this.btnDown1.Size = new System.Drawing.Size(115, 50);
			this.btnDown1.TabIndex = 10;
			this.btnDown1.TransParent = true;
			this.btnDown1.Tapped += new System.EventHandler(this.btnDowns_Click);
			// btnDown2
			this.btnDown2.Location = new System.Drawing.Point(125, 233);
			this.btnDown2.Name = "btnDown2";
			this.btnDown2.Size = new System.Drawing.Size(115, 50);
			this.btnDown2.TabIndex = 11;
			this.btnDown2.TransParent = true;
			this.btnDown2.Tapped += new System.EventHandler(this.btnDowns_Click);
			// btnDown3
			this.btnDown3.Location = new System.Drawing.Point(245, 233);
			this.btnDown3.Name = "btnDown3";
			this.btnDown3.Size = new System.Drawing.Size(115, 50);
			this.btnDown3.TabIndex = 12;
			this.btnDown3.TransParent = true;
			this.btnDown3.Tapped += new System.EventHandler(this.btnDowns_Click);
			// lblTitle
			this.lblTitle.Border = true;
			this.lblTitle.Location = new System.Drawing.Point(0, 0);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(365, 50);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.btnDown3);
			this.Controls.Add(this.btnDown2);
			this.Controls.Add(this.btnDown1);
			this.Controls.Add(this.btnValue3);
			this.Controls.Add(this.btnValue2);
			this.Controls.Add(this.btnValue1);
			this.Controls.Add(this.btnUp3);
			this.Controls.Add(this.btnUp2);
			this.Controls.Add(this.btnUp1);
			this.Controls.Add(this.lblTitle3);
			this.Controls.Add(this.lblTitle2);
			this.Controls.Add(this.lblTitle1);
			this.Controls.Add(this.lblTitle);
			this.Name = "ucDateTime";
			this.Size = new System.Drawing.Size(365, 300);
			this.ResumeLayout(false);

		}
		#region properties
		/// <summary>
		/// 当前日期，本控件，按年、月、日三种格式考虑
		/// </summary>
		public DateTime CurrentDate
		{
			get
			{
				return currentDate;
			}
			set
			{
				currentDate = value;
				// In a time mode the stored date still changes, but no button text is touched.
				if (this.DateType != DateType.YearMonthDay) return;
				// btnValues stays all null until initializeDateType has run once, so assignments
				// made before then only store the value.
				if (btnValues[0] == null) return;
				btnValues[0].Text = value.Year.ToString();
				btnValues[1].Text = value.Month.ToString();
				btnValues[2].Text = value.Day.ToString();
			}
		}
		/// <summary>
		/// 时间长度
		/// </summary>
		public TimeSpan CurrentTime
		{
			get
			{
				return currentTime;
			}
			set
			{
				currentTime = value;
				// The date mode leaves the time columns alone; the stored field is still updated.
				if (this.DateType == DateType.YearMonthDay) return;
				if (btnValues[0] == null) return;
				if (this.DateType == DateType.TimeSpan)
				{
					// TimeSpan mode shows whole total hours in the first column, so 1 day 2 h 5
					// min displays 26, 5, 0.
					btnValues[0].Text = ((int)value.TotalHours).ToString();
				}
				else if (this.DateType == DateType.HourMinuteSecond)
				{
					// Only the local copy used for the text is clamped here. For 25:30:00,
					// (int)TotalHours is 25, so 23 - 25 = -2 hours is added and 23:30:00 is shown.
					if (value.TotalHours >= 24)
					{
						value = value.Add(new TimeSpan(23 - (int)value.TotalHours, 0, 0)); 
					}
					btnValues[0].Text = value.Hours.ToString();
				}
				// Minutes and Seconds are components of the possibly clamped value, never totals.
				btnValues[1].Text = value.Minutes.ToString();
				btnValues[2].Text = value.Seconds.ToString();
			}
		}
		/// <summary>
		/// label标签，一般作为标题放置，同PCB.Window.Form BackText属性，
		/// 比BackText高的优点在于可增加图片以及更容易调位置。
		/// </summary>
		public string TitleText
		{
			get
			{
				return lblTitle.Text;
			}
			set
			{
				lblTitle.Text = value;
			}
		}
		/// <summary>
		/// 控件能调整的年份最大值
		/// </summary>
		public int MaxYear
		{
			get
			{
				return maxYear;
			}
			// Each bound is clamped against its partner so that min never exceeds max. With
			// MinYear 2000, setting MaxYear to 1990 gives 2000, so lower the minimum first when
			// moving a range downward.
			set
			{
				if (value >= minYear)
					maxYear = value;
				else
					maxYear = minYear;
			}
		}
		/// <summary>
		/// 控件能调整的年份最小值
		/// </summary>
		public int MinYear
		{
			get
			{
				return minYear;
			}
			// Raising MinYear above MaxYear leaves both equal to MaxYear.
			set
			{
				if (value <= maxYear)
					minYear = value;
				else
					minYear = maxYear;
			}
		}
		/// <summary>
		/// 控件能调整的小时报表时间最大值
		/// </summary>
		public int MaxHour
		{
			get
			{
				return maxHour;
			}
			// Bounds for the hour column in HourMinuteSecond mode; the clamping rule matches
			// MaxYear and MinYear.
			set
			{
				if (value >= minHour)
					maxHour = value;
				else
					maxHour = minHour;
			}
		}
		/// <summary>
		/// 控件能调整的小时报表时间最小值
		/// </summary>
		public int MinHour
		{
			get
			{
				return minHour;
			}
			set
			{
				if (value <= maxHour)
					minHour = value;
				else
					minHour = maxHour;
			}
		}
		/// <summary>
		/// 控件能调整的小时数最大值
		/// </summary>
		public int MaxHours
		{
			get
			{
				return maxHours;
			}
			// Bounds on whole total hours in TimeSpan mode; they are also checked when minute or
			// second steps carry into the hour count.
			set
			{
				if (value >= minHours)
					maxHours = value;
				else
					maxHours = minHours;
			}
		}
		/// <summary>
		/// 控件能调整的小时数最小值
		/// </summary>
		public int MinHours
		{
			get
			{
				return minHours;
			}
			set
			{
				if (value <= maxHours)
					minHours = value;
				else
					minHours = maxHours;
			}
		}
		/// <summary>
		/// 设置控件大小
		/// </summary>
		public new Size Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				base.Size = value;
			}
		}
		/// <summary>
		/// 日期调整控件调整哪个值。年月日、小时分秒、秒分秒
		/// </summary>
		public DateType DateType
		{
			get
			{
				return _dateType;
			}
			// Switching mode re-runs the slot mapping, captions, Tags and displayed values at
			// once.
			set
			{
				_dateType = value;
				//动态碰撞类型后，对控件进行重新初始化
				initializeDateType();
			}
		}

		/// <summary>
		/// Starts at the construction time; only the Year, Month and Day parts are shown or
		/// stepped.
		/// </summary>
		private DateTime currentDate = DateTime.Now;
		private TimeSpan currentTime = TimeSpan.Zero;
		private int maxYear = 2099;
		private int minYear = 2000;
		private int maxHour = 23;
		private int minHour = 0;
		private int maxHours = 9999;
		private int minHours = 0;
		/// <summary>
		/// The field initializer does not go through the DateType setter, so the constructor calls
		/// initializeDateType itself.
		/// </summary>
		private DateType _dateType = DateType.TimeSpan;
		/// <summary>
		/// 控件左右距离
		/// </summary>
		private int xMargin = 5;
		/// <summary>
		/// 三列上下距离
		/// </summary>
		private int yMargin = 7;
		/// <summary>
		/// 当前值按钮与上下按钮之间
		/// </summary>
		private int mainyMargin = 15;
		/// <summary>
		/// 三列按钮宽度
		/// </summary>
		private int _widthBtn = 115;
		/// <summary>
		/// 三列上下按钮高度
		/// </summary>
		private int _heightBtn = 50;
		/// <summary>
		/// 三列按钮高度
		/// </summary>
		private int _mainBtnHeight = 65;
		/// <summary>
		/// 三列标题按钮高度
		/// </summary>
		private int _titleBtnHeight = 31;
		/// <summary>
		/// 上边panel高度
		/// </summary>
		private int _panelTHeight = 53;
		/// <summary>
		/// 下边panel高度
		/// </summary>
		private int _bottomHeight = 17;
		/// <summary>
		/// Indexed by logical slot, not by screen column; in date mode with a day-first format,
		/// btnValues[0] is the third column.
		/// </summary>
		private ucLabel[] lblTitles = new ucLabel[3];
		private ucButton[] btnUps = new ucButton[3];
		private ucButton[] btnDowns = new ucButton[3];
		private ucButton[] btnValues = new ucButton[3];
		#endregion
		/// <summary>
		/// 初始化控件
		/// </summary>
		public ucDateTime()
		{
			InitializeComponent();
			this.SuspendLayout();
			// The layout is suspended again after InitializeComponent so the mapping, fonts and
			// images below are applied before any re-layout.
			lblTitle.BackColor = ALVENEX.Resources.ThemesManager.Theme.DtTileBackClr;
			//根据DateType属性初始化控件
			initializeDateType();
			btnValue1.Font = new Font("Lucida Sans Unicode", 18f);
			btnValue2.Font = new Font("Lucida Sans Unicode", 18f);
			btnValue3.Font = new Font("Lucida Sans Unicode", 18f);
			this.btnUps = new ALVENEX.Windows.Forms.ucButton[3] { this.btnUp1, this.btnUp2, this.btnUp3 };
			this.btnDowns = new ALVENEX.Windows.Forms.ucButton[3] { this.btnDown1, this.btnDown2, this.btnDown3 };
			this.btnUp1.Image = ALVENEX.Resources.ImagesManager.SpinUp;
			this.btnDown1.Image = ALVENEX.Resources.ImagesManager.SpinDown;
			this.btnUp2.Image = ALVENEX.Resources.ImagesManager.SpinUp;
			this.btnDown2.Image = ALVENEX.Resources.ImagesManager.SpinDown;
			this.btnUp3.Image = ALVENEX.Resources.ImagesManager.SpinUp;
			this.btnDown3.Image = ALVENEX.Resources.ImagesManager.SpinDown;
			this.ResumeLayout(false);
		}
		/// <summary>
		/// 动态的根据DateType属性碰撞控件中的值，以区分自己变化的含义
		/// </summary>
		private void initializeDateType()
		{
			switch (this.DateType)
			{
				case DateType.YearMonthDay:
					// The date column order follows the application's date format prefix. "MM"
					// puts year, month, day in columns 3, 1, 2. "dd" puts them in columns 3, 2, 1.
					// Any other format keeps them in columns 1, 2, 3.
					if (SelreFen.Application.Core.DateTimeEx.DateFormat.StartsWith("MM"))
					{
						btnValues[0] = btnValue3;
						btnValues[1] = btnValue1;
						btnValues[2] = btnValue2;
						lblTitles[0] = lblTitle3;
						lblTitles[1] = lblTitle1;
						lblTitles[2] = lblTitle2;
					}
					else if (SelreFen.Application.Core.DateTimeEx.DateFormat.StartsWith("dd"))
					{
						btnValues[0] = btnValue3;
						btnValues[1] = btnValue2;
						btnValues[2] = btnValue1;
						lblTitles[0] = lblTitle3;
						lblTitles[1] = lblTitle2;
						lblTitles[2] = lblTitle1;
					}
					else
					{
						btnValues[0] = btnValue1;
						btnValues[1] = btnValue2;
						btnValues[2] = btnValue3;
						lblTitles[0] = lblTitle1;
						lblTitles[1] = lblTitle2;
						lblTitles[2] = lblTitle3;
					}
					btnValues[0].Text = currentDate.Year.ToString();
					btnValues[1].Text = currentDate.Month.ToString();
					btnValues[2].Text = currentDate.Day.ToString();
					break;
				case DateType.HourMinuteSecond:
					btnValues[0] = btnValue1;
					btnValues[1] = btnValue2;
					btnValues[2] = btnValue3;
					lblTitles[0] = lblTitle1;
					lblTitles[1] = lblTitle2;
					lblTitles[2] = lblTitle3;
					// Unlike the CurrentTime setter, this clamps the stored field itself when
					// entering HourMinuteSecond mode, so 30:10:00 becomes 23:10:00.
					if (currentTime.TotalHours >= 24)
					{
						currentTime = currentTime.Add(new TimeSpan(23 - (int)currentTime.TotalHours, 0, 0));
					}
					btnValues[0].Text = currentTime.Hours.ToString();
					btnValues[1].Text = currentTime.Minutes.ToString();
					btnValues[2].Text = currentTime.Seconds.ToString();
					break;
				case DateType.TimeSpan:
					btnValues[0] = btnValue1;
					btnValues[1] = btnValue2;
					btnValues[2] = btnValue3;
					lblTitles[0] = lblTitle1;
					lblTitles[1] = lblTitle2;
					lblTitles[2] = lblTitle3;
					btnValues[0].Text = ((int)currentTime.TotalHours).ToString();
					btnValues[1].Text = currentTime.Minutes.ToString();
					btnValues[2].Text = currentTime.Seconds.ToString();
					break;
			}
			switch (this.DateType)
			{
				case DateType.YearMonthDay:
					// Captions go to lblTitles so each one follows its value column, whatever the
					// date order.
					lblTitles[0].Text = ALVENEX.Resources.StringsManager.GetString("ATC_Setup_DateTime_Year");//"年";
					lblTitles[1].Text = ALVENEX.Resources.StringsManager.GetString("ATC_Setup_DateTime_Month");//"月";
					lblTitles[2].Text = ALVENEX.Resources.StringsManager.GetString("ATC_Setup_DateTime_Day");//"日";
					break;
				case DateType.TimeSpan:
					lblTitles[0].Text = ALVENEX.Resources.StringsManager.GetString("ATC_Setup_DateTime_Hours");//"小时";
					lblTitles[1].Text = ALVENEX.Resources.StringsManager.GetString("ATC_Setup_DateTime_Minites");//"分钟";
					lblTitles[2].Text = ALVENEX.Resources.StringsManager.GetString("ATC_Setup_DateTime_Seconds");//"秒";
					break;
				case DateType.HourMinuteSecond:
					lblTitles[0].Text = ALVENEX.Resources.StringsManager.GetString("ATC_Setup_DateTime_Hour");//"小时";
					lblTitles[1].Text = ALVENEX.Resources.StringsManager.GetString("ATC_Setup_DateTime_Minite");//"分钟";
					lblTitles[2].Text = ALVENEX.Resources.StringsManager.GetString("ATC_Setup_DateTime_Second");// "秒";
					break;
			}

			// Each value button first gets its logical slot as Tag. Each up and down button then
			// copies the Tag of the value button in its column. With a "dd" format, btnValue3 gets
			// 0, so btnUp3 and btnDown3 step the year.
			btnValues[0].Tag = 0;
			btnValues[1].Tag = 1;
			btnValues[2].Tag = 2;
			btnDown1.Tag = btnUp1.Tag = btnValue1.Tag;
			btnDown2.Tag = btnUp2.Tag = btnValue2.Tag;
			btnDown3.Tag = btnUp3.Tag = btnValue3.Tag;
		}
		/// <summary>
		/// 当前值，调大
		/// </summary>
		private void btnUps_Click(object sender, EventArgs e)
		{
			ucButton btn = sender as ucButton;
			// Tag holds a boxed int, so its text always parses. The success flag from IncreaseDate
			// is ignored, so a refused step changes nothing visibly.
			int value = int.Parse(btn.Tag.ToString());
			IncreaseDate(btnValues, value, 1);
		}
		/// <summary>
		/// 当前值，调小
		/// </summary>
		private void btnDowns_Click(object sender, EventArgs e)
		{
			ucButton btn = sender as ucButton;
			int value = int.Parse(btn.Tag.ToString());
			IncreaseDate(btnValues, value, -1);
		}
		/// <summary>
		/// 调整当前值
		/// </summary>
		private void btnValue_Click(object sender, EventArgs e)
		{
			ucButton btn = sender as ucButton;
			int value = int.Parse(btn.Tag.ToString());
			// The dialog is disposed when the block ends, whether it returns OK or not.
			using (NumericBox num = new NumericBox())
			{
				num.Style = TextStyle.Integer;
				num.Decimals = 0;//不允许小数
				switch (this.DateType)
				{
					case DateType.YearMonthDay:
						if (value == 0)//可输入的范围在minYear-maxYear中间
						{
							num.Value = currentDate.Year;
							num.LowLimit = minYear;
							num.HighLimit = maxYear;
						}
						else if (value == 1)//range1-12
						{
							num.Value = currentDate.Month;
							num.LowLimit = 1;
							num.HighLimit = 12;
						}
						else//range1-28,29,30,31
						{
							num.Value = currentDate.Day;
							num.LowLimit = 1;
							//当月的天数
							num.HighLimit = dayInMonth[currentDate.Month - 1];
							//闰年的2月天数为29
							if (currentDate.Year % 4 == 0 && currentDate.Month == 2)
							{
								if (currentDate.Year % 100 != 0 || currentDate.Year % 400 == 0)
								{
									num.HighLimit += 1;
								}
							}
						}
						break;
					case DateType.HourMinuteSecond:
					case DateType.TimeSpan:
						if (value == 0)
						{
							if (this.DateType == DateType.HourMinuteSecond)//可输入的范围在minHour-maxHour
							{
								num.Value = currentTime.Hours;
								num.LowLimit = minHour;
								num.HighLimit = maxHour;
							}
							else if (this.DateType == DateType.TimeSpan)//可输入的范围在minHours-maxHours
							{
								num.Value = (int)currentTime.TotalHours;
								num.LowLimit = minHours;
								num.HighLimit = maxHours;
							}
						}
						else if (value == 1)
						{
							num.Value = currentTime.Minutes;
							num.LowLimit = 0;
							num.HighLimit = 59;
						}
						else
						{
							num.Value = currentTime.Seconds;
							num.LowLimit = 0;
							num.HighLimit = 59;
						}

						break;
				}
				num.TextSelected = true;

				// Shows the allowed range to the user, for example "1 ~ 12" for the month.
				num.Message = string.Format("{0} ~ {1}", num.LowLimit, num.HighLimit);
				if (num.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					switch (this.DateType)
					{
						case DateType.YearMonthDay:
							// The entry is applied as a difference from the current component so
							// the other components stay as they are. Moving a 29 February to a
							// non-leap year gives 28 February, because AddYears clamps the day.
							if (value == 0)//年增加
							{
								int temp = (int)num.Value - currentDate.Year;
								CurrentDate = CurrentDate.AddYears(temp);
							}
							else if (value == 1)//月增加
							{
								int temp = (int)num.Value - currentDate.Month;
								CurrentDate = CurrentDate.AddMonths(temp);
							}
							else//天增加
							{
								int temp = (int)num.Value - currentDate.Day;
								CurrentDate = CurrentDate.AddDays(temp);
							}
							break;
						case DateType.HourMinuteSecond:
						case DateType.TimeSpan:
							if (value == 0)//小时增加
							{
								if (this.DateType == DateType.HourMinuteSecond)
								{
									int temp = (int)num.Value - currentTime.Hours;
									// Adding the hour difference keeps minutes and seconds; the
									// setter then refreshes all three columns.
									CurrentTime = CurrentTime.Add(new TimeSpan(temp, 0, 0));
								}
								else if (this.DateType == DateType.TimeSpan)
								{
									int temp = (int)num.Value - (int)currentTime.TotalHours;
									CurrentTime = CurrentTime.Add(new TimeSpan(temp, 0, 0));
								}
							}
							else if (value == 1)//分钟增加
							{
								// In both time modes the minute and second entries are limited to
								// 0 to 59, so adding their difference never carries into the
								// hours.
								int temp = (int)num.Value - currentTime.Minutes;
								CurrentTime = CurrentTime.Add(new TimeSpan(0, temp, 0));
							}
							else//秒增加
							{
								int temp = (int)num.Value - currentTime.Seconds;
								CurrentTime = CurrentTime.Add(new TimeSpan(0, 0, temp));
							}
							break;
					}
				}
			}
		}
		#region 每月天数
		/// <summary>
		/// Non-leap month lengths. Each caller adds one for February in a leap year.
		/// </summary>
		private static int[] dayInMonth = new int[] { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
		#endregion
		#region 事件重写
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// The width is split into three columns with four margins. At the 365 px design width,
			// (365 - 20) / 3 = 115.
			_widthBtn = (this.Size.Width - xMargin * 4) / 3;
			// The fixed rows are subtracted, then the rest is split into three equal parts, with
			// the extra 15 px going to the value row. At 300 px high: 300 - 15 - 53 - 31 - 7 - 17
			// - 30 = 147, giving 49 px for up and down and 64 px for the value.
			_heightBtn = (this.Size.Height - 15 - _panelTHeight - _titleBtnHeight - yMargin - _bottomHeight - mainyMargin * 2) / 3;
			_mainBtnHeight = _heightBtn + 15;
			this.lblTitle.Width = this.Width;
			RePaintBtns();
		}
		/// <summary>
		/// 在尺寸改变后，重画控件的大小，各子控件的大小
		/// </summary>
		private void RePaintBtns()
		{
			// A resize can occur inside InitializeComponent, before any slot mapping exists;
			// positioning is skipped then, but Refresh still runs.
			if (this.btnValues[0] != null)
			{
				//btnTitle1
				this.lblTitle1.Size = new System.Drawing.Size(_widthBtn, _titleBtnHeight);
				this.lblTitle1.Location = new System.Drawing.Point(xMargin, _panelTHeight);
				//btnTitle2
				this.lblTitle2.Size = new System.Drawing.Size(_widthBtn, _titleBtnHeight);
				this.lblTitle2.Location = new System.Drawing.Point(xMargin + xMargin + _widthBtn, _panelTHeight);
				//btnTitle3
				this.lblTitle3.Size = new System.Drawing.Size(_widthBtn, _titleBtnHeight);
				this.lblTitle3.Location = new System.Drawing.Point(xMargin + (xMargin + _widthBtn) * 2, _panelTHeight);

				//btnUp1
				this.btnUp1.Size = new System.Drawing.Size(_widthBtn, _heightBtn);
				// Column x positions are xMargin + n·(xMargin + width): 5, 125 and 245 at the
				// design size. The up row sits below the caption row, at 53 + 7 + 31 = 91.
				this.btnUp1.Location = new System.Drawing.Point(xMargin, _panelTHeight + yMargin + _titleBtnHeight);
				//btnUp2
				this.btnUp2.Size = new System.Drawing.Size(_widthBtn, _heightBtn);
				this.btnUp2.Location = new System.Drawing.Point(xMargin + (xMargin + _widthBtn), _panelTHeight + yMargin + _titleBtnHeight);
				//btnUp3
				this.btnUp3.Size = new System.Drawing.Size(_widthBtn, _heightBtn);
				this.btnUp3.Location = new System.Drawing.Point(xMargin + (xMargin + _widthBtn) * 2, _panelTHeight + yMargin + _titleBtnHeight);

				//btnValue1
				this.btnValue1.Size = new System.Drawing.Size(_widthBtn, _mainBtnHeight);
				this.btnValue1.Location = new System.Drawing.Point(xMargin, _panelTHeight + yMargin + _titleBtnHeight + _heightBtn + mainyMargin);
				//btnValue2
				this.btnValue2.Size = new System.Drawing.Size(_widthBtn, _mainBtnHeight);
				this.btnValue2.Location = new System.Drawing.Point(xMargin + (xMargin + _widthBtn), _panelTHeight + yMargin + _titleBtnHeight + _heightBtn + mainyMargin);
				//btnValue3
				this.btnValue3.Size = new System.Drawing.Size(_widthBtn, _mainBtnHeight);
				this.btnValue3.Location = new System.Drawing.Point(xMargin + (xMargin + _widthBtn) * 2, _panelTHeight + yMargin + _titleBtnHeight + _heightBtn + mainyMargin);

				//btnDown1
				this.btnDown1.Size = new System.Drawing.Size(_widthBtn, _heightBtn);
				// The down row follows the value row plus two gaps. At the design size it lands at
				// 234 and ends at 283, which leaves the 17 px bottom strip.
				this.btnDown1.Location = new System.Drawing.Point(xMargin, _panelTHeight + yMargin + _titleBtnHeight + _heightBtn + mainyMargin * 2 + _mainBtnHeight);
				//btnDown2
				this.btnDown2.Size = new System.Drawing.Size(_widthBtn, _heightBtn);
				this.btnDown2.Location = new System.Drawing.Point(xMargin + (xMargin + _widthBtn), _panelTHeight + yMargin + _titleBtnHeight + _heightBtn + mainyMargin * 2 + _mainBtnHeight);
				//btnDown3
				this.btnDown3.Size = new System.Drawing.Size(_widthBtn, _heightBtn);
				this.btnDown3.Location = new System.Drawing.Point(xMargin + (xMargin + _widthBtn) * 2, _panelTHeight + yMargin + _titleBtnHeight + _heightBtn + mainyMargin * 2 + _mainBtnHeight);
			}
			Refresh();
		}
		/// <summary>
		/// 调整指定选项的值
		/// </summary>
		private bool IncreaseDate(ucButton[] btnValues, int type, int delta)
		{
			// The locals shadow the fields of the same names and refer to slots, not screen
			// columns, so btnValue2 below is the month button wherever it sits.
			ucButton btnValue1 = btnValues[0];
			ucButton btnValue2 = btnValues[1];
			ucButton btnValue3 = btnValues[2];
			switch (this.DateType)
			{
				case DateType.YearMonthDay:
					if (type == 0)
					{
						// A year step that would leave minYear to maxYear is refused and returns
						// false, with nothing changed.
						if ((CurrentDate.Year + delta >= minYear) && (CurrentDate.Year + delta <= maxYear))
						{
							CurrentDate = CurrentDate.AddYears(delta);
							return true;
						}
						else return false;
					}
					else if (type == 1)//调整月，月份具有周期性，年份不变，
					{
						// The month wraps within the same year. January stepped down adds 11
						// months to reach December, and December stepped up subtracts 11 to reach
						// January.
						if (delta + currentDate.Month == 0)
						{
							// The field is written directly, bypassing the setter, so the month
							// and day texts are refreshed by hand. AddMonths may shorten the day,
							// so 31 January plus one month gives 28 or 29 February.
							currentDate = currentDate.AddMonths(11);
						}
						else if (delta + currentDate.Month == 13)
						{
							currentDate = currentDate.AddMonths(-11);
						}
						else
						{
							currentDate = currentDate.AddMonths(delta);
						}
						btnValue2.Text = currentDate.Month.ToString();
						btnValue3.Text = currentDate.Day.ToString();
						return true;
					}
					else//天具有周期性
					{
						int maxDate = dayInMonth[currentDate.Month - 1];
						if (currentDate.Year % 4 == 0 && currentDate.Month == 2)
						{
							if (currentDate.Year % 100 != 0 || currentDate.Year % 400 == 0)
							{
								maxDate += 1;
							}
						}
						// The day wraps within the month. In February 2024 (maxDate 29), day 1
						// stepped down adds 28 days to reach 29, and day 29 stepped up subtracts
						// 28 days to reach 1.
						if (delta + currentDate.Day == 0)
						{
							CurrentDate = CurrentDate.AddDays(maxDate - 1);
						}
						else if (delta + currentDate.Day == maxDate + 1)
						{
							CurrentDate = CurrentDate.AddDays((-1) * (maxDate - 1));
						}
						else
						{
							CurrentDate = CurrentDate.AddDays(delta);
						}
						return true;
					}
				case DateType.HourMinuteSecond:
					if (type == 0)
					{
						// The hour column steps only inside minHour to maxHour and never wraps.
						if ((currentTime.Hours + delta >= minHour) && (currentTime.Hours + delta <= maxHour))
						{
							CurrentTime = CurrentTime.Add(new TimeSpan(delta, 0, 0));
							return true;
						}
						else return false;
					}
					else if (type == 1)
					{
						TimeSpan temp2 = CurrentTime.Add(new TimeSpan(0, delta, 0));
						// Minute and second steps carry through TimeSpan arithmetic rather than
						// wrapping. At 23:59:30 with maxHour 23, one more minute reaches 24:00:30
						// and is refused.
						if ((int)temp2.TotalHours > maxHour || (int)temp2.TotalSeconds < 0)
						{
							return false;
						}
						CurrentTime = temp2;
						return true;
					}
					else
					{
						TimeSpan temp3 = CurrentTime.Add(new TimeSpan(0, 0, delta));
						if ((int)temp3.TotalHours > maxHour || (int)temp3.TotalSeconds < 0)
						{
							return false;
						}
						CurrentTime = temp3;
						return true;
					}
				case DateType.TimeSpan:
					if (type == 0)
					{
						if (((int)CurrentTime.TotalHours + delta >= minHours) && ((int)CurrentTime.TotalHours + delta <= maxHours))
						{
							CurrentTime = CurrentTime.Add(new TimeSpan(delta, 0, 0));
							return true;
						}
						else return false;
					}
					else if (type == 1)
					{
						TimeSpan temp2 = CurrentTime.Add(new TimeSpan(0, delta, 0));
						// TimeSpan mode also refuses a carry that drops the whole hour count below
						// minHours.
						if ((int)temp2.TotalHours > maxHours || (int)temp2.TotalHours < minHours || (int)temp2.TotalSeconds < 0)
						{
							return false;
						}
						CurrentTime = temp2;
						return true;
					}
					else
					{
						TimeSpan temp3 = CurrentTime.Add(new TimeSpan(0, 0, delta));
						if ((int)temp3.TotalHours > maxHours || (int)temp3.TotalHours < minHours || (int)temp3.TotalSeconds < 0)
						{
							return false;
						}
						CurrentTime = temp3;
						return true;
					}
			}
			// Reached only for a DateType value outside the three handled cases.
			return false;
		}
		/// <summary>
		/// 界面显示重载
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
		{
			// Background and border are drawn into an off-screen bitmap and copied in one call;
			// the child buttons and labels paint themselves.
			Bitmap memory = new Bitmap(this.Width, this.Height);
			Graphics memoryGraph = Graphics.FromImage(memory);
			Region winRegion = new Region(this.ClientRectangle);
			memoryGraph.Clip = winRegion;
			memoryGraph.Clear(this.BackColor);

			//draw Border
			if (this.Border)
			{
				Pen pen = new Pen(this.BorderColor, this.BorderWidth);
				// The rectangle is inset by half the pen width so the stroke stays inside the
				// client area.
				memoryGraph.DrawRectangle(pen, this.BorderWidth / 2, this.BorderWidth / 2, this.Width - this.BorderWidth, this.Height - this.BorderWidth);
				pen.Dispose();
			}

			pe.Graphics.DrawImage(memory, 0, 0, new Rectangle(0, 0, memory.Width, memory.Height), GraphicsUnit.Pixel);
			memoryGraph.Dispose();
			memory.Dispose();
			winRegion.Dispose();
		}
		#endregion

	}
}
