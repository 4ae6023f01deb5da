namespace ALVENEX.UI.Base.Sensors {
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using ALVENEX.Core.Module;
	using ALVENEX.Core.Settings;
	using ALVENEX.Module.Controller;
	using ALVENEX.Module.Electric;
	using ALVENEX.Resources;
	using ALVENEX.UI.Components;
	using ALVENEX.Windows.Forms;

	using SelreFen.SensorLib;
	using SelreFen.SensorLib.DataAccess;
	using SelreFen.SensorLib.Enums;

	public class SensorDeleteForm : ucForm {
		private ucTitleBar titleBar;
		private ucToolBar toolBar;
		private ucPanel ucPanel;

		public string Title {
			get { return this.titleBar.Title; }
			set { this.titleBar.Title = value; }
		}

		#region Fields

		private SensorsCheck sensorType = SensorsCheck.None;
		private List<TemperatureSensorInfo> sensors = new List<TemperatureSensorInfo>();
		private List<TemperatureSensorInfo> sensorsToDelete = new List<TemperatureSensorInfo>();
		private ucListBox lbSensor = new ucListBox();

		#endregion

		#region CostructorAndDispose

		public SensorDeleteForm(TemperatureSensorInfo[] tsInfos,SensorsCheck _sensorType) {
			this.InitializeComponent();
			// ToList builds a new list, so removals here leave the caller's array unchanged.
			this.sensors = tsInfos.ToList<TemperatureSensorInfo>();
			this.sensorType = _sensorType;

			this.SuspendLayout();

			// The button carries no dialog result, so OnOk_Click alone handles the tap.
			this.toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
			this.toolBar.BottomButton.Tapped += new EventHandler(this.OnOk_Click);
			#region Sensor list panel

			this.lbSensor.Location = new System.Drawing.Point(5,5);
			this.lbSensor.Size = new System.Drawing.Size(530,425);
			this.lbSensor.AutoScroll = true;

			this.lbSensor.Parent = this.ucPanel;
			// This must equal sensors.Count, because PageList_GetPageData pages out of that list.
			this.lbSensor.TotalItemCount = this.sensors.Count;
			this.lbSensor.GetData = new ucListBox.GetDataHandler(this.PageList_GetPageData);
			this.lbSensor.DrawItem = new ucListBox.DrawItemHandler(this.PageList_OnDrawItem);
			this.lbSensor.OnItemClicked = new ucListBox.OnItemClickedHanlder(this.PageList_OnItemClicked);
			this.lbSensor.Visible = true;
			this.lbSensor.GetTailImage = new ucListBox.GetTailImageHandler(this.GetTailImage);
			this.lbSensor.Name = "lbSensor";

			#endregion

			this.ResumeLayout(false);
		}

		#endregion

		#region EventHandler

		private List<object> PageList_GetPageData(int index,int count) {
			int totalCount = this.sensors.Count;
			// end is an item count, not an index: with 10 sensors, index 8 and count 5 it is 10 -
			// 8 = 2, so GetRange stays in bounds.
			int end = (index + count) > totalCount ? (totalCount - index) : count;
			List<TemperatureSensorInfo> theTsInfos = this.sensors.GetRange(index,end);
			List<object> tsObjects = theTsInfos.ToList<object>();

			return tsObjects;
		}

		private void PageList_OnDrawItem(System.Drawing.Graphics g,LBItem lbItem) {
			TemperatureSensorInfo tsInfo = lbItem.BindingContext as TemperatureSensorInfo;

			int x = lbItem.Rect.Left;
			int y = lbItem.Rect.Top;
			// Content starts at a fixed column of 200; the head is drawn from the item's left
			// edge.
			x = 200;

			string head = string.Empty;
			// The name is shown unless the display setting for that type asks for the serial
			// number. Read-only SPRT and CVD sensors follow the Smart setting instead.
			string content = tsInfo.Name;
			switch(tsInfo.Type) {
				case SensorType.RTDSensor: {
					if(SystemSettings.RTDDisplay==SensorDisplay.SN) {
						content = tsInfo.SN;
					}
					head = SensorInfosMgr.RTDHead;
					break;
				}
				case SensorType.SPRTSensor: {
					if(tsInfo.IsReadOnly) {
						if(SystemSettings.SmartDisplay==SensorDisplay.SN) content = tsInfo.SN;
					} else {
						if(SystemSettings.SPRTDisplay==SensorDisplay.SN) content = tsInfo.SN;
					}
					head = tsInfo.IsReadOnly ? SensorInfosMgr.SmartSPRTHead : SensorInfosMgr.SPRTHead;
					break;
				}
				case SensorType.RTDCVDSensor: {
					if(tsInfo.IsReadOnly) {
						if(SystemSettings.SmartDisplay==SensorDisplay.SN) content = tsInfo.SN;
					} else {
						if(SystemSettings.CVDDisplay==SensorDisplay.SN) content = tsInfo.SN;
					}
					head = tsInfo.IsReadOnly ? SensorInfosMgr.SmartCVDHead : SensorInfosMgr.CVDHead;
					break;
				}
				case SensorType.NTCSensor:
				// NTC and thermocouple sensors share one display setting and one head.
				case SensorType.TC: {
					if(SystemSettings.ThermistroDisplay==SensorDisplay.SN) {
						content = tsInfo.SN;
					}
					head = SensorInfosMgr.NTCHead;
					break;
				}
				case SensorType.Unkown: {
					break;
				}
			}

			#region Draw text
			using(System.Drawing.Brush headBrush = new System.Drawing.SolidBrush(SensorInfosMgr.HeadTextCustomColor)) {
				g.DrawString(head,lbItem.TextFont,headBrush,lbItem.Rect,ucGenericPageList<string,string>.MiddleLeftFormat);
			}
			g.DrawString(content,lbItem.TextFont,lbItem.TextBrush,new System.Drawing.Rectangle(x,y,lbItem.Rect.Width,lbItem.Rect.Height),ucGenericPageList<string,string>.MiddleLeftFormat);

			#endregion
		}

		private void PageList_OnItemClicked(LBItem item) {
			TemperatureSensorInfo tsInfo = item.BindingContext as TemperatureSensorInfo;
			// Tapping toggles the tick. GetTailImage gives the same image when the row is redrawn.
			if(this.sensorsToDelete.Contains(tsInfo)) {
				this.sensorsToDelete.Remove(tsInfo);
				item.TailImage = ImagesManager.List_UnChecked;
			} else {
				this.sensorsToDelete.Add(tsInfo);
				item.TailImage = ImagesManager.List_Checked;
			}
		}

		private System.Drawing.Image GetTailImage(LBItem item) {
			if(this.sensorsToDelete.Contains(item.BindingContext as TemperatureSensorInfo)) {
				return ImagesManager.List_Checked;
			} else {
				return ImagesManager.List_UnChecked;
			}
		}

		private void OnOk_Click(object sender,EventArgs e) {
			// With nothing ticked, tapping does nothing.
			if(this.sensorsToDelete!=null&&this.sensorsToDelete.Count>0) {
				if(IMessageBox.Show(StringsManager.GetString("ATC_Sensor_DeleteSensors"),
					StringsManager.GetString("ATC_Sensor_SensorLib"),
					System.Windows.Forms.MessageBoxButtons.OKCancel,
					System.Windows.Forms.MessageBoxIcon.Question)==System.Windows.Forms.DialogResult.OK) {
					bool isSensorUsed = false;
					List<string> sensorNameInuse = new List<string>();
					List<string> sensorNameOld = new List<string>();
					List<string> SensorIdOld = new List<string>();
					foreach(TemperatureSensorInfo item in this.sensorsToDelete) {
						// A sensor is kept if either the electric module or the external reference
						// channel still uses it. Only unused ids reach DeleteSensors.
						if(Electricity.Entity.IsSensorUnderUse(item.Id)||ExternalReferenceChannel.Entity.IsSensorUnderUse(item.Id)) {
							isSensorUsed = true;
							sensorNameInuse.Add(item.Name);
						} else {
							sensorNameOld.Add(item.Name);
							SensorIdOld.Add(item.Id.ToString());
						}
					}
					// ClearDeletedSensors reads sensorsToDelete, so it has to run before the Clear
					// below. The list is refreshed only when DeleteSensors returns non-zero.
					this.sensorsToDelete.RemoveAll(s => !SensorIdOld.Contains(s.Id.ToString()));
					if(TableUUTSensor.DeleteSensors(SensorIdOld.ToArray())!=0) {
						this.ClearDeletedSensors();
					}
					this.sensorsToDelete.Clear();
					if(isSensorUsed) {
						string msg = string.Empty;
						if(sensorNameInuse.Count>0) {
							for(int i = 0;i<sensorNameInuse.Count;i++) {
								// Each in-use name goes on its own line after the warning text.
								msg += "\r\n"+sensorNameInuse[i];
							}
						}
						IMessageBox.Show(string.Format("{0}{1}",StringsManager.GetString("ATC_Sensor_MsgInUse"),msg),
							this.Title,
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Warning);
					}
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Resetting TotalItemCount and calling Update makes the list shrink after removal.
		/// </summary>
		private void ClearDeletedSensors() {
			foreach(TemperatureSensorInfo item in this.sensorsToDelete) {
				if(this.sensors.Contains(item)) this.sensors.Remove(item);
			}

			this.lbSensor.TotalItemCount = this.sensors.Count;
			this.lbSensor.Update();
		}

		#endregion
		#region Component Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing&&this.components!=null) {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.titleBar = new ucTitleBar();
			this.toolBar = new ucToolBar();
			this.ucPanel = new ucPanel();

			this.SuspendLayout();
			// 
			// titleBar
			// 
			this.titleBar.Image = null;
			this.titleBar.LocalizableTitleKeyword = "";
			this.titleBar.Location = new System.Drawing.Point(0,0);
			this.titleBar.Name = "titleBar";
			this.titleBar.TabIndex = 0;
			this.titleBar.Title = "";
			// 
			// toolBar
			// 
			this.toolBar.Location = new System.Drawing.Point(540,0);
			this.toolBar.AutoScroll = true;
			this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
			this.toolBar.Name = "toolBar";
			// 
			// ucPanel
			// 
			this.ucPanel.Location = new System.Drawing.Point(0,60);
			this.ucPanel.AutoScroll = true;
			this.ucPanel.Name = "ucPanel";
			this.ucPanel.Size = new System.Drawing.Size(540,420);
			// 
			// SensorDeleteForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F,96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(640,480);
			this.Controls.Add(this.ucPanel);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.titleBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SensorDeleteForm";
			this.Text = "ATC_Setup_SensorDeleteForm";
			this.ResumeLayout(false);

		}

		#endregion
	}
}
