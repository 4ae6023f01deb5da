/*
 * Shows a modal list of reference temperature sensors of one kind (RTD or TC) and returns the one
 * the user taps. The constructor stores the kind and fills the sensor list and its heading map
 * through SensorsRefresh. It then wires a paged list box whose data, drawing and click callbacks
 * all read those two collections. A tap records the entry and confirms through btnDone_Click,
 * which reloads the sensor by Id and closes with OK. The edit button opens a sensor type editor,
 * then reloads the collections and resets the list's item count.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ALVENEX.Core;
using ALVENEX.Resources;
using ALVENEX.Core.Settings;
using ALVENEX.Core.Module;
using ALVENEX.Module.Controller;
using ALVENEX.UI.Base.Sensors;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Base.Main
{
	/// <summary>
	/// 外接探头选择器
	/// </summary>
	public class ExternalSensorSelectForm : ucForm
	{
		private ucRadioButton[] rbSesnors = null;
		private List<TemperatureSensorInfo> sensors = new List<TemperatureSensorInfo>();
		/// <summary>
		/// Maps each listed sensor to the heading text drawn in its left column; it is keyed by the
		/// same instances held in sensors, so drawing can look each item up.
		/// </summary>
		private Dictionary<TemperatureSensorInfo, string> sensorsType = new Dictionary<TemperatureSensorInfo, string>();
		/// <summary>
		/// Holds the tapped entry; only its Name and Id are read before the full record is fetched.
		/// </summary>
		private TemperatureSensorInfo currentSensorName = null;
		private TemperatureSensorInfo currentSensor = null;

		private ucListBox lbCurrentSensors = new ucListBox();

		/// <summary>
		/// Replaced by the constructor argument before any query runs.
		/// </summary>
		private readonly ReferenceSensorType _refType = ReferenceSensorType.RTD;

		private ucPanel panel;
	    private ucToolButton btnEdit;
		private Components.ucTitleBar titleBar;
		private Components.ucToolBar toolBar;
		private IContainer components = null;

		/// <summary>
		/// 标题
		/// </summary>
		public string Title
		{
			get { return titleBar.Title; }
			set { titleBar.Title = value; }
		}

		/// <summary>
		/// 外接探头
		/// </summary>
		public TemperatureSensorInfo CurrentSensor
		{
			get { return currentSensor; }
		}

		/// <summary>实例化ExternalSensorSelectForm
		/// </summary>
		public ExternalSensorSelectForm(ReferenceSensorType refType)
		{
			InitializeComponent();
			_refType = refType;
			SensorsRefresh();

			SuspendLayout();
			btnEdit.Image = ImagesManager.Edit;
			lbCurrentSensors.Location = new Point(5, 5);
			lbCurrentSensors.Size = new Size(530, 420);
			lbCurrentSensors.AutoScroll = true;
			lbCurrentSensors.Parent = panel;
			lbCurrentSensors.TotalItemCount = sensors.Count;
			lbCurrentSensors.GetData = new ucListBox.GetDataHandler(PageList_GetPageData);
			lbCurrentSensors.DrawItem = new ucListBox.DrawItemHandler(PageList_OnDrawItem);
			lbCurrentSensors.OnItemClicked = new ucListBox.OnItemClickedHanlder(PageList_OnItemClicked);
			lbCurrentSensors.Visible = true;
			lbCurrentSensors.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);
			lbCurrentSensors.Name = "lbCurrentSensors";
			ResumeLayout(false);
		}

		private void TopButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private List<object> PageList_GetPageData(int index, int count)
		{

			int totalRows = sensors.Count;
			// Clamps the page to the end of the list; with 7 sensors, index 5 and count 4, 5 + 4
			// exceeds 7, so rowCount is 2 and items 5 and 6 are returned.
			int rowCount = index + count > totalRows ? totalRows - index : count;//当数据总数小于start+limit的值时

			List<TemperatureSensorInfo> showSensors = sensors.GetRange(index, rowCount);
			List<object> result = showSensors.ConvertAll<object>(delegate(TemperatureSensorInfo x) { return x; });

			return result;
		}

		private void PageList_OnDrawItem(Graphics g, LBItem lbItem)
		{
			TemperatureSensorInfo info = lbItem.BindingContext as TemperatureSensorInfo;

			Int32 sx = lbItem.Rect.Left;
			Int32 sy = lbItem.Rect.Top;
			// The identifier column starts at x 200 whatever the item's left edge, while the
			// heading is drawn from the start of the item rectangle.
			sx = 200;
			if (info != null)
			{
				Brush brush = new SolidBrush(SensorInfosMgr.HeadTextCustomColor);
				g.DrawString(sensorsType[info], lbItem.TextFont, brush, lbItem.Rect, ucGenericPageList<string, string>.MiddleLeftFormat);
				string id = info.Name;
				// SPRT and CVD sensors show their SN when the matching display setting is SN;
				// every other type keeps Name.
				switch (info.Type)
				{
					case SensorType.SPRTSensor:
						if (SystemSettings.SPRTDisplay == SensorDisplay.SN)
							id = info.SN;
						break;
					case SensorType.RTDCVDSensor:
						if (SystemSettings.CVDDisplay == SensorDisplay.SN)
							id = info.SN;
						break;
				}
				g.DrawString(id, lbItem.TextFont, lbItem.TextBrush, new Rectangle(sx, sy, lbItem.Rect.Width, lbItem.Rect.Height), ucGenericPageList<string, string>.MiddleLeftFormat);
			}
		}

		private void PageList_OnItemClicked(LBItem item)
		{
			currentSensorName = item.BindingContext as TemperatureSensorInfo;
			// A tap confirms at once, so no separate done step is needed.
			btnDone_Click(this, new EventArgs());
		}

		static private Image GetTailImage(LBItem item)
		{
			return null;
		}

		static private string GetShowName(TemperatureSensorInfo info)
		{
			// CVD and SPRT return Name or SN by their display setting; every other type returns an
			// empty string.
			if (info.Type == SensorType.RTDCVDSensor)
			    return SystemSettings.CVDDisplay == SensorDisplay.Name ? info.Name : info.SN;
		    return info.Type == SensorType.SPRTSensor ? (SystemSettings.SPRTDisplay == SensorDisplay.Name ? info.Name : info.SN) : string.Empty;
		}

		private void ExternalSensorSelectForm_Click(object sender, EventArgs e)
		{
			currentSensorName = (sender as ucRadioButton).Tag as TemperatureSensorInfo;
		}

		private void SensorsRefresh()
		{
			// Both collections are cleared so a reload after editing starts empty and Add on the
			// dictionary sees no earlier keys.
			sensors.Clear();
			sensorsType.Clear();
		    SearchCondition sensorInfoSearch = new SearchCondition
		                                           {
		                                               SearchAll = false,
		                                               IsReadOnly = false,
		                                               IsReadOnlyEnable = true
		                                           };
		    // RTD selects CVD and SPRT sensors; TC selects the three thermocouple types; any other
		    // kind adds no type filter.
		    switch (_refType)
		    {
		        case ReferenceSensorType.RTD:
		            sensorInfoSearch.Types.Add(SensorType.RTDCVDSensor);
		            sensorInfoSearch.Types.Add(SensorType.SPRTSensor);
		            break;
		        case ReferenceSensorType.TC:
		            sensorInfoSearch.Types.Add(SensorType.TC);
		            sensorInfoSearch.Types.Add(SensorType.StandardTCSensor);
		            sensorInfoSearch.Types.Add(SensorType.TCStandardSensor);
		            break;
		    }
		    TemperatureSensorInfo[] ss = TableUUTSensor.GetSensorInfo(sensorInfoSearch).ToArray();
		    foreach (TemperatureSensorInfo s in ss)
			{
				// Sensors of a type not listed here are not shown.
				switch (s.Type)
				{
					case SensorType.SPRTSensor:
						sensors.Add(s);
						sensorsType.Add(s, SensorInfosMgr.SPRTHead);
						break;
					case SensorType.RTDCVDSensor:
						sensors.Add(s);
						sensorsType.Add(s, SensorInfosMgr.CVDHead);
						break;
					case SensorType.TC:
						sensors.Add(s);
						sensorsType.Add(s, SensorInfosMgr.TCHead);
						break;
                    // Both standard thermocouple types share one heading.
                    case SensorType.StandardTCSensor:
                    case SensorType.TCStandardSensor:
                        sensors.Add(s);
                        sensorsType.Add(s, SensorInfosMgr.STCHead);
                        break;
                }
			}

		}

		private void btnDone_Click(object sender, EventArgs e)
		{
			// A non-empty Name fetches a fresh record by Id and closes with OK; an empty Name
			// plays the error sound and leaves the dialog open.
			if (!string.IsNullOrEmpty(currentSensorName.Name))
			{
				currentSensor = TableUUTSensor.GetSensor(currentSensorName.Id);
				DialogResult = DialogResult.OK;
			}
			else
			{
				Sound.Error();
			}
		}

		private void btnEdit_Click(object sender, EventArgs e)
		{
		    SensorsCheck checkType = SensorsCheck.None;
		    // The editor's allowed types come from the external reference channel's setting: RTD
		    // allows SPRTs and CVDs, TC allows standard TCs, anything else None.
		    switch (ExternalReferenceChannel.Entity.RefSensorType)
		    {
		        case ReferenceSensorType.RTD:
                    checkType = SensorsCheck.SPRTs | SensorsCheck.CVDs;
		            break;
		        case ReferenceSensorType.TC:
		            checkType = SensorsCheck.StandardTCs;
		            break;
		    }
			using (SensorsTypeSelectForm form = new SensorsTypeSelectForm(checkType))
			{
				form.ShowDialog();
				// Reloading after the editor closes and resetting TotalItemCount lets the list
				// reflect added or removed sensors.
				SensorsRefresh();
				SuspendLayout();
				lbCurrentSensors.TotalItemCount = sensors.Count;
				lbCurrentSensors.Update();
				ResumeLayout(false);
			}
		}

		/// <summary>
		/// 释放资源
		/// </summary>
		/// <param name="disposing">为true则释放托管资源和非托管资源; 为false则仅释放非托管资源</param>
		protected override void Dispose(bool disposing)
		{
			// Managed components are released only on an explicit dispose.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer
		/// </summary>
		/// <remarks>
		/// 不能修改此函数内的代码
		/// </remarks>
		private void InitializeComponent()
		{
			this.panel = new ALVENEX.Windows.Forms.ucPanel();
			this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
			this.btnEdit = new ALVENEX.Windows.Forms.ucToolButton();
			this.toolBar = new ALVENEX.UI.Components.ucToolBar();
			this.toolBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel
			// 
			this.panel.AutoScroll = true;
			this.panel.Location = new System.Drawing.Point(0, 55);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(540, 425);
			// 
			// btnEdit
			// 
			this.btnEdit.IsDownBorder = true;
			this.btnEdit.Location = new System.Drawing.Point(12, 84);
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Size = new System.Drawing.Size(80, 80);
			this.btnEdit.TabIndex = 2;
			this.btnEdit.TransParent = true;
			this.btnEdit.Tapped += new System.EventHandler(this.btnEdit_Click);
			// 
			// titleBar
			// 
			this.titleBar.Image = null;
			this.titleBar.LocalizableTitleKeyword = "";
			this.titleBar.Location = new System.Drawing.Point(0, 0);
			this.titleBar.Name = "titleBar";
			this.titleBar.TabIndex = 4;
			this.titleBar.Title = "";
			// 
			// toolBar
			// 
			this.toolBar.Controls.Add(this.btnEdit);
			this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
			this.toolBar.Location = new System.Drawing.Point(540, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
			// 
			// ExternalSensorSelectForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Border = true;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.titleBar);
			this.Controls.Add(this.panel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ExternalSensorSelectForm";
			this.Text = "ATC_Setup_ExternalSensorSelectForm";
			this.toolBar.ResumeLayout(false);
			this.ResumeLayout(false);

        }
	}
}
