/*
 * Runs a semi-automatic temperature calibration of the controller. Each given setpoint, held in
 * Celsius, becomes a table row with an internal-reading cell, an external-reference cell and a
 * start/stop cell. Starting a row drives the controller to that setpoint and streams the internal
 * reference temperature into the row. The external value is typed in, or fetched from the external
 * reference channel when that channel is available. Entries live in currentCalShowData in Celsius
 * and are shown in the system unit. Saving reparses the table, checks each point against its
 * setpoint and stores the result as a new calibration record.
 */
using ALVENEX.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;

using ALVENEX.Core;
using ALVENEX.Core.ControllerCalibration;
using ALVENEX.Core.Module;

using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.Resources;
using ALVENEX.UI.Components;

namespace ALVENEX.UI.Setup.Service.ControllerCal
{
	public partial class ControllerPVSemiAutoCorrectForm : ucForm
	{
		public string Title
		{
			get
			{
				return this.titleBar.Title;
			}
			set
			{
				this.titleBar.Title = value;
			}
		}

		/// <summary>
		/// Returns the formatted date of the data being edited, or the dashes placeholder before
		/// the Load handler has created that data.
		/// </summary>
		public string CaledDate
		{
			get
			{
				if (this.currentCalShowData != null)
				{
					return ControllerPVCorrectForm.FormatCalDate(this.currentCalShowData);
				}
				return NotExistString;
			}
		}

		private Controller controller = Controller.Entity;
		private CalibrationRole role = CalibrationRole.User;
		/// <summary>
		/// Working calibration set in Celsius, indexed by table row: CalPoints holds the external
		/// reference values and Displays the internal ones. It is created in Load and replaced on
		/// save.
		/// </summary>
		private ControllerCalibrationData currentCalShowData = null;

		private ucTable table = new ucTable();
		private TableCell[] setpointCells = new TableCell[MAX_POINTS];
		private TableCell[] extCells = new TableCell[MAX_POINTS];
		private TableCell[] intCells = new TableCell[MAX_POINTS];
		private TableCell[] controlCells = new TableCell[MAX_POINTS];

		private ucLabel lblCalDate = null;
		private Font valueFont = new Font("Lucida Sans Unicode", 16, FontStyle.Regular);
		private Color activeBackColor = ALVENEX.Resources.ThemesManager.Theme.TableCellActivedBackClr;
		private Color defautBackColor = ALVENEX.Resources.ThemesManager.Theme.TableCellDafaultBackClr;
		private Color activeForeColor = ALVENEX.Resources.ThemesManager.Theme.TableCellActivedForeClr;
		private Color defautForeColor = ALVENEX.Resources.ThemesManager.Theme.TableCellDafaultForeClr;

		/// <summary>
		/// Number of decimals used for setpoints, live internal readings and fetched external
		/// values.
		/// </summary>
		private int showDecimal = 3;

		/// <summary>
		/// Replaced in the constructor by the number of setpoints passed in; the table rows and the
		/// cell arrays follow this count.
		/// </summary>
		private readonly int correctPointsCount = 5;
		private const int MAX_POINTS = 7;
		/// <summary>
		/// Setpoints in Celsius; they are converted to the system unit whenever they are shown or
		/// compared.
		/// </summary>
		private float[] setpoints = new float[MAX_POINTS];

		private bool isAuto = true;
		private bool isSave = false;
		/// <summary>
		/// Row currently under control, or -1 when there is none; the PV handler and Fetch write
		/// into the table only while it is in range.
		/// </summary>
		private int calIndex = -1;
		private TemperatureUnit sysUnit = TemperatureUnit.C;
		/// <summary>
		/// Last controller sample already shown, so repeated PV notifications for the same sample
		/// are ignored.
		/// </summary>
		private long tickCounter = 0;

		private const string NotExistString = "--------";
		private const string FactoryDataString = "********";

		/// <summary>
		/// The setpoints array is used as given, so its length fixes the row count. isSaveLocal
		/// decides whether a user calibration is actually stored when the user saves.
		/// </summary>
		public ControllerPVSemiAutoCorrectForm(CalibrationRole _role, float[] _setpoints, bool isSaveLocal)
		{
			InitializeComponent();

			role = _role;
			setpoints = _setpoints;
			this.sysUnit = controller.TemperatureUnit;

			//是否需要本地保存
			this.isSave = isSaveLocal;
			
			// Must come before DrawTable, which sizes the rows and the cell arrays from this
			// count.
			correctPointsCount = this.setpoints.Length;

			this.SuspendLayout();
			
			this.DrawTable();

			// None keeps the toolbar buttons from closing the form by themselves; the save and
			// cancel handlers set DialogResult only when they finish.
			this.toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
			this.toolBar.BottomButton.Image = ALVENEX.Resources.ImagesManager.File_Save;
			this.toolBar.BottomButton.Tapped += new EventHandler(OnBtnSave_Click);

			this.toolBar.TopButton.DialogResult = System.Windows.Forms.DialogResult.None;
			this.toolBar.TopButton.Tapped += new EventHandler(this.btnCancel_Click);
			this.ResumeLayout(false);
		}

		#region [ DrawTable ]

		/// <summary>
		/// Builds a header row plus one row per setpoint, so table row i+1 holds point i and the
		/// four cell arrays map a tapped cell back to i through IndexOf. Each row takes 50 + 1
		/// pixels, so five setpoints give 51 × 6 = 306 pixels.
		/// </summary>
		private void DrawTable()
		{
			this.SuspendLayout();

			int rowHeight = 50;
			this.table.Location = new Point(30, 20);
			this.table.Parent = this.panel;
			this.table.Size = new Size(480, (rowHeight + 1) * (this.setpoints.Length + 1));
			this.table.RowFont = this.valueFont;
			this.table.AddColumn("setpoints", 120);
			this.table.AddColumn("intRef", 120);
			this.table.AddColumn("extRef", 120);
			this.table.AddColumn("control", 120);
			this.table.ColumnHeadHeight = 0;
			this.table.ColumnHeadAlwaysVisible = false;

			string unit = this.sysUnit.Name;
			// In the header row each caption carries the system unit on a second line; the control
			// column has no caption.
			this.table.AddRow(rowHeight, string.Format("{0}\r\n{1}", StringsManager.GetString("ATC_SetPoint"), unit), string.Format("{0}\r\n{1}", StringsManager.GetString("ATC_Calibration_TempField_InnerTemp"), unit), string.Format("{0}\r\n{1}", StringsManager.GetString("ATC_Calibration_TempField_ExTemp"), unit), string.Empty);

			this.setpointCells = new TableCell[this.correctPointsCount];
			this.intCells = new TableCell[this.correctPointsCount];
			this.extCells = new TableCell[this.correctPointsCount];
			this.controlCells = new TableCell[this.correctPointsCount];
			for (int i = 0; i < this.correctPointsCount; i++)
			{
				this.table.AddRow(rowHeight, TextConverter.Format(this.sysUnit.ConvertFromCelsius(this.setpoints[i]), this.showDecimal), string.Empty, string.Empty, string.Empty);
				this.setpointCells[i] = this.table[i + 1][0];
				this.intCells[i] = this.table[i + 1][1];
				this.extCells[i] = this.table[i + 1][2];
				this.controlCells[i] = this.table[i + 1][3];
				// External cells open manual entry of the reference value and internal cells open
				// manual entry of the displayed value. Control cells start or stop control at that
				// row's setpoint.
				this.extCells[i].OnTableCellClick += new EventHandler(pointBtn_Click);
				this.intCells[i].OnTableCellClick += new EventHandler(valueBtn_Click);
				this.controlCells[i].OnTableCellClick += new EventHandler(this.OnControlCell_Click);
				this.controlCells[i].Image = ALVENEX.Resources.ImagesManager.Start;
				this.table.SetCellText(this.controlCells[i], string.Empty, this.defautForeColor);
			}
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Starts control at the tapped row when the controller is idle or another row is active,
		/// and stops control otherwise. For example, with row 2 active, tapping row 4 moves the
		/// target to setpoint 4, while tapping row 2 again returns the controller to measuring and
		/// clears calIndex.
		/// </summary>
		private void OnControlCell_Click(object sender, EventArgs e)
		{
			TableCell cell = sender as TableCell;
			if (cell == null) return;
			int index = this.controlCells.ToList().IndexOf(cell);						//控制按钮所在表格的单元格Index

			if (index >= 0 && index <= this.correctPointsCount)
			{
				// If the controller is controlling while calIndex is -1, the tap also takes the
				// stop branch.
				if (!this.controller.IsControlling || (this.calIndex >= 0 && this.calIndex != index))
				{
					this.calIndex = index;						//正在进行的测量的表格的输出单元格index
					this.RegisterEvents(true);
					// The internal reference is selected before the target is set, and the target
					// is sent in the system unit.
					this.controller.SetControlTemperatureReference(TemperatureReference.Int);
					this.controller.SetTargetValue(this.sysUnit.ConvertFromCelsius(this.setpoints[calIndex]));

					this.SuspendLayout();
					// The active row is highlighted and shows the stop image; every other row is
					// reset to the default colours and the start image.
					for (int i = 0; i < this.controlCells.Length; i++)
					{
						TableCell c = this.controlCells[i];
						if (c != cell)
						{
							c.Image = ALVENEX.Resources.ImagesManager.Start;
							this.table.SetCellInfo(c, string.Empty, this.defautForeColor, this.defautBackColor, this.valueFont);
							this.table.SetCellInfo(this.setpointCells[i], this.setpointCells[i].Text, this.defautForeColor, this.defautBackColor, this.valueFont);
							this.table.SetCellInfo(this.extCells[i], this.extCells[i].Text, this.defautForeColor, this.defautBackColor, this.valueFont);
							this.table.SetCellInfo(this.intCells[i], this.intCells[i].Text, this.defautForeColor, this.defautBackColor, this.valueFont);
						}
						else
						{
							c.Image = ALVENEX.Resources.ImagesManager.Stop;
							this.table.SetCellInfo(c, string.Empty, this.defautForeColor, this.defautBackColor, this.valueFont);
							this.table.SetCellInfo(this.setpointCells[i], this.setpointCells[i].Text, this.activeForeColor, this.activeBackColor, this.valueFont);
							this.table.SetCellInfo(this.extCells[i], this.extCells[i].Text, this.activeForeColor, this.activeBackColor, this.valueFont);
							this.table.SetCellInfo(this.intCells[i], this.intCells[i].Text, this.activeForeColor, this.activeBackColor, this.valueFont);
						}
					}
					this.ResumeLayout(false);
				}
				else
				{
					// Clearing calIndex and unsubscribing stop further live writes into the row
					// before the controller is returned to measuring.
					this.calIndex = -1;
					this.RegisterEvents(false);
					this.controller.SetMeasure();
					this.SuspendLayout();
					for (int i = 0; i < this.controlCells.Length; i++)
					{
						TableCell c = this.controlCells[i];
						c.Image = ALVENEX.Resources.ImagesManager.Start;
						this.table.SetCellInfo(c, string.Empty, this.defautForeColor, this.defautBackColor, this.valueFont);
						this.table.SetCellInfo(this.setpointCells[i], this.setpointCells[i].Text, this.defautForeColor, this.defautBackColor, this.valueFont);
						this.table.SetCellInfo(this.extCells[i], this.extCells[i].Text, this.defautForeColor, this.defautBackColor, this.valueFont);
						this.table.SetCellInfo(this.intCells[i], this.intCells[i].Text, this.defautForeColor, this.defautBackColor, this.valueFont);
					}
					this.ResumeLayout(false);
				}
			}
		}

		/// <summary>
		/// Removing the handler before adding it keeps at most one subscription when control moves
		/// from row to row; false detaches the handler entirely.
		/// </summary>
		private void RegisterEvents(bool value)
		{
			if (value)
			{
				Controller.Entity.OnPVValueChanged -= Int_OnPVValueChanged;
				Controller.Entity.OnPVValueChanged += Int_OnPVValueChanged;
			}
			else
			{
				Controller.Entity.OnPVValueChanged -= Int_OnPVValueChanged;
			}
		}

		/// <summary>
		/// Marshalled to the UI thread. Writes the internal reference temperature, in Celsius, into
		/// Displays and shows it converted to the system unit in the active row's internal cell.
		/// </summary>
		private void Int_OnPVValueChanged(IChannel ch, params double[] value)
		{
			UIHelper.UIThread(this, () =>
			{
				// Only a new Livedata tick updates the row.
				if (this.tickCounter != this.controller.Livedata.TickCounter)
				{
					this.tickCounter = this.controller.Livedata.TickCounter;

					if ((this.calIndex >= 0 && this.calIndex < this.correctPointsCount))
					{
						this.currentCalShowData.Displays[this.calIndex] = this.controller.Livedata.IntRefTemperature;
						this.table.SetCellText(this.intCells[this.calIndex], TextConverter.Format(this.sysUnit.ConvertFromCelsius(this.controller.Livedata.IntRefTemperature), this.showDecimal), this.table.ForeColor);
					}
				}
			});
		}

		#endregion

		/// <summary>
		/// Asks before aborting, and declining leaves control and subscriptions untouched.
		/// Confirming detaches PV updates, returns the controller to measuring and closes the form
		/// with Cancel.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			if (IMessageBox.Show(StringsManager.GetString("ATC_Calibration_Msg_AskAbort"), this.Title, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK)
			{
				this.RegisterEvents(false);
			}
			else
				return;
			this.controller.SetMeasure();
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		/// <summary>
		/// Manual entry of the internal reading is offered only for rows not under control, because
		/// live readings keep overwriting the active row.
		/// </summary>
		private void valueBtn_Click(object sender, EventArgs e)
		{
			TableCell cell = sender as TableCell;
			int index = this.intCells.ToList().IndexOf(cell);
			if (index != calIndex)
			{
				NumericBox numBoxReferance = new NumericBox();
				numBoxReferance.Value = this.sysUnit.ConvertFromCelsius(this.currentCalShowData.Displays[index]);
				numBoxReferance.Decimals = controller.Decimals + 1;
				double lrv = this.controller.LRV;
				double urv = this.controller.URV;
				// The accepted range is the controller's LRV to URV, widened on each side by five
				// Celsius degrees expressed as a difference in the system unit.
				numBoxReferance.LowLimit = lrv - TemperatureUnit.ConvertDiffFromCelsius(5f, this.sysUnit);
				numBoxReferance.HighLimit = urv + TemperatureUnit.ConvertDiffFromCelsius(5f, this.sysUnit);
				numBoxReferance.Title = StringsManager.GetString("ATC_Calibration_TempField_InnerTemp");
				numBoxReferance.Message = string.Format("({0}~{1}){2}",
								TextConverter.Format(numBoxReferance.LowLimit, 3), 
								TextConverter.Format(numBoxReferance.HighLimit, 3),
								this.sysUnit.Name);
				
				if (numBoxReferance.ShowDialog() == DialogResult.OK)
				{
					if (cell != null)
					{
						float setValue = this.sysUnit.ConvertFromCelsius(this.setpoints[index]);
						// Rejects a value more than 10% of the span away from the setpoint. With a
						// span of 180 and a setpoint of 50 in the system unit, 65 gives 15/180 ≈
						// 0.083 and is kept, while 70 gives 20/180 ≈ 0.111 and is refused. A NaN
						// setpoint skips the check.
						if (!float.IsNaN(setValue) && Math.Abs(numBoxReferance.ValueF - setValue) / TemperatureUnit.ConvertDiffFromCelsius(Math.Abs(urv - lrv), this.sysUnit) > 0.1)
						{
							IMessageBox.Show(StringsManager.GetString("ATC_Calibration_IndicationCorrection_ValueError"), this.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
						else
						{
							// The value is rounded to three decimals in the system unit, then
							// stored in Celsius.
							this.currentCalShowData.Displays[index] = this.sysUnit.ConvertToCelsius((float)Math.Round((double)numBoxReferance.ValueF, 3));
							cell.Text = TextConverter.Format(this.sysUnit.ConvertFromCelsius(this.currentCalShowData.Displays[index]), 3, false);
						}
					}
				}
				numBoxReferance.Dispose();
			}
		}

		/// <summary>
		/// Manual entry of the external reference value, allowed for any row including the one
		/// under control. It uses the same range and 10% check as the internal entry.
		/// </summary>
		private void pointBtn_Click(object sender, EventArgs e)
		{
			TableCell cell = sender as TableCell;
			int index = this.extCells.ToList().IndexOf(cell);
			NumericBox numBoxReferance = new NumericBox();
			numBoxReferance.Value = this.sysUnit.ConvertFromCelsius(this.currentCalShowData.CalPoints[index]);
			numBoxReferance.Decimals = 3;
			double lrv = this.controller.LRV;
			double urv = this.controller.URV;
			numBoxReferance.LowLimit = lrv - TemperatureUnit.ConvertDiffFromCelsius(5f, this.sysUnit);
			numBoxReferance.HighLimit = urv + TemperatureUnit.ConvertDiffFromCelsius(5f, this.sysUnit);
			numBoxReferance.Title = StringsManager.GetString("ATC_Calibration_TempField_ExTemp");
			numBoxReferance.Message = string.Format("({0}~{1}){2}", 
								TextConverter.Format(numBoxReferance.LowLimit, 3), 
								TextConverter.Format(numBoxReferance.HighLimit, 3),
								this.sysUnit.Name);
			
			DialogResult result = numBoxReferance.ShowDialog();
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				if (cell != null)
				{
					float setValue = this.sysUnit.ConvertFromCelsius(this.setpoints[index]);
					if (!float.IsNaN(setValue) && Math.Abs(numBoxReferance.ValueF - setValue) / TemperatureUnit.ConvertDiffFromCelsius(Math.Abs(urv - lrv), this.sysUnit) > 0.1)
					{
						IMessageBox.Show(StringsManager.GetString("ATC_Calibration_IndicationCorrection_ValueError"), this.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					else
					{
						// The value is rounded to one more decimal than the controller shows, then
						// stored in Celsius.
						this.currentCalShowData.CalPoints[index] = this.sysUnit.ConvertToCelsius((float)Math.Round((double)numBoxReferance.ValueF, this.controller.Decimals + 1));
						cell.Text = TextConverter.Format(this.sysUnit.ConvertFromCelsius(this.currentCalShowData.CalPoints[index]), this.controller.Decimals + 1, false);
					}
				}
			}
			numBoxReferance.Dispose();
		}

		/// <summary>
		/// Rebuilds both value sets from the text shown in the cells rather than from
		/// currentCalShowData, so what is saved is what the table displays.
		/// </summary>
		private void OnBtnSave_Click(object sender, EventArgs e)
		{
			if (this.currentCalShowData != null)
			{
				float[] cal = new float[this.setpoints.Length];
				float[] acu = new float[this.setpoints.Length];

				double lrv = this.controller.LRV;
				double urv = this.controller.URV;

				try
				{
					// A blank or unparsable cell makes float.Parse throw and ends the save with
					// the data-error message. The first point outside the 10% band ends it with
					// the value-error message.
					for (int i = 0; i < this.setpoints.Length; i++)
					{
						cal[i] = this.sysUnit.ConvertToCelsius(float.Parse(this.extCells[i].Text));
						acu[i] = this.sysUnit.ConvertToCelsius(float.Parse(this.intCells[i].Text));

						float setValue = this.sysUnit.ConvertFromCelsius(this.setpoints[i]);
						if (!float.IsNaN(setValue) && Math.Abs(this.sysUnit.ConvertFromCelsius(cal[i]) - setValue) / TemperatureUnit.ConvertDiffFromCelsius(Math.Abs(urv - lrv), this.sysUnit) > 0.1)
						{
							IMessageBox.Show(StringsManager.GetString("ATC_Calibration_IndicationCorrection_ValueError"), this.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return;
						}
						if (!float.IsNaN(setValue) && Math.Abs(this.sysUnit.ConvertFromCelsius(acu[i]) - setValue) / TemperatureUnit.ConvertDiffFromCelsius(Math.Abs(urv - lrv), this.sysUnit) > 0.1)
						{
							IMessageBox.Show(StringsManager.GetString("ATC_Calibration_IndicationCorrection_ValueError"), this.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return;
						}
					}
				}
				catch
				{
					IMessageBox.Show(StringsManager.GetString("ATC_Calibration_TempField_MsgDataError"), this.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				// This value selects the SaveAsCalibration branch of the switch below.
				DataSaveAs saveAs = DataSaveAs.AsCalibration;

				// Clearing calIndex stops live readings and Fetch from changing the table while
				// the save runs.
				this.calIndex = -1;

				bool success = true;
				bool userAbandoned = false;

				switch (saveAs)
				{
					case DataSaveAs.AsFound:
						success &= this.SaveAsFound(cal, acu);
						break;
					case DataSaveAs.AsCalibration:
						success &= this.SaveAsCalibration(cal, acu, out userAbandoned);
						break;
				}
				if (success)
				{
					IMessageBox.Show(StringsManager.GetString("ATC_Calibration_Msg_SaveSuccess"), StringsManager.GetString("ATC_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					
					this.DialogResult = System.Windows.Forms.DialogResult.OK;
				}
				else
				{
					// A cancelled name dialog counts as the user's own choice, so no failure
					// message is shown.
					if (!userAbandoned)
					{
						IMessageBox.Show(StringsManager.GetString("ATC_Calibration_Msg_SaveFailed"), StringsManager.GetString("ATC_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
				this.toolBar.BottomButton.Image = ALVENEX.Resources.ImagesManager.File_Save;
				this.toolBar.BottomButton.Enabled = true;
			}
		}

		/// <summary>
		/// Stores the values as an as-found record. The record is dated from the date label, or
		/// from now when the label does not parse, and is tagged with the external sensor when one
		/// is configured.
		/// </summary>
		private bool SaveAsFound(float[] cal, float[] acu)
		{
			DateTime date = DateTimeEx.Now.DateTime;
			try
			{
				date = DateTime.Parse(this.lblCalDate.Text);
			}
			catch { }
			ControllerPVAsFoundData asFoundData = new ControllerPVAsFoundData(cal, acu, date);


			if (ExternalReferenceChannel.Entity.TemperatureParams != null && ExternalReferenceChannel.Entity.TemperatureParams.Sensor != null)
			{
				asFoundData.ExtSensorName = ExternalReferenceChannel.Entity.TemperatureParams.SensorName;
				asFoundData.ExtSensorSN = ExternalReferenceChannel.Entity.TemperatureParams.Sensor.Sn;
			}

			return ControllerPVAsFoundData.Save(asFoundData, this.role);
		}

		/// <summary>
		/// Returns true only for the User role with local saving on, and only once the user names
		/// the data, the controller accepts the increment and the final calibration reads back.
		/// Every other path returns false. isUserAbandon is set only when the name dialog is
		/// cancelled.
		/// </summary>
		private bool SaveAsCalibration(float[] calp, float[] acup, out bool isUserAbandon)
		{
			isUserAbandon = false;
			float[] cal = new float[this.setpoints.Length];
			float[] acu = new float[this.setpoints.Length];

			Array.Copy(calp, cal, this.setpoints.Length);
			Array.Copy(acup, acu, this.setpoints.Length);

			DateTime date = DateTimeEx.Now.Date;
			try
			{
				date = DateTime.Parse(this.lblCalDate.Text);
			}
			catch
			{
				date = DateTimeEx.Now.Date;
			}

			// Replaces the working set with the validated values, using the Celsius unit code, so
			// the controller receives exactly what was checked.
			this.currentCalShowData = new ControllerCalibrationData((ushort)TemperatureUnit.C.Id, calp, acup, date);

			if (this.role == CalibrationRole.User)
			{
				
				if (this.isSave)
				{
					// Builds a self-calibration entry whose name, operator and note come from the
					// save dialog.
					CalibrationDataInfo saveInfo = new CalibrationDataInfo(Guid.NewGuid(), DataType.SelfCalibration, string.Empty, string.Empty, string.Empty, new byte[] { }, DateTimeEx.Now.Date);
					using (CalibrationDataSaveForm saveForm = new CalibrationDataSaveForm())
					{
						if (saveForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
						{
							saveInfo.Name = saveForm.DataName;
							saveInfo.Operator = saveForm.Operator;
							saveInfo.Note = saveForm.DataNote;
						}
						else
						{
							isUserAbandon = true;
							return false;
						}
					}

					// The increment is sent first. The combined calibration is then read back, and
					// its datagram becomes the stored indication data.
					bool successed = Controller.Commands.SetSelfCalibrationIncrement(this.currentCalShowData);
					if (successed)
					{
						ControllerCalibrationData indicationCalData = null;
                        if (!Controller.Commands.GetSelfCalibrationFinally(out indicationCalData, CalibrationRole.User) || indicationCalData == null)
                            return false;

						saveInfo.IndicationData = indicationCalData.Datagram;
						if (ExternalReferenceChannel.Entity.TemperatureParams != null && ExternalReferenceChannel.Entity.TemperatureParams.Sensor != null)
						{
							saveInfo.IndicationExtSensorName = ExternalReferenceChannel.Entity.TemperatureParams.SensorName;
							saveInfo.IndicationExtSensorSN = ExternalReferenceChannel.Entity.TemperatureParams.Sensor.Sn;
						}
						
						TempCalibrationDataMgr.AddCalDataInfo(saveInfo);

						// The new record is looked up by its fresh Guid, and the first matching
						// header's rowid becomes the calibration in use.
						CalibrationHeader header =TempCalibrationDataMgr.GetCalibrationDataHeader(saveInfo.Id)[0];
						
						ControllerCalibrationSetting.UsedCalibrationRowid = header.Rowid;
						ControllerCalibrationSetting.UserCalibrated = false;

						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Starts with every point set to NaN so that unentered points can be told apart, shows the
		/// date and puts the controller into measuring. The external reference row appears only
		/// when Electricity is enabled and the channel is available; the row then tracks that
		/// channel's value and unit.
		/// </summary>
		private void ControllerPVSemiAutoCorrectForm_Load(object sender, EventArgs e)
		{
			this.currentCalShowData = new ControllerCalibrationData((ushort)TemperatureUnit.C.Id, GetEmtryFloats(this.setpoints.Length), GetEmtryFloats(this.setpoints.Length), GetEmtryFloats(this.setpoints.Length), DateTimeEx.Now.Date);
			this.ShowCaliData(this.currentCalShowData);

			this.controller.SetMeasure();

			if (Electricity.Enabled && ExternalReferenceChannel.Entity.IsAvailable)
			{
				this.SetExtVisible(true);

				RegisterExtEvents(true);
				this.lblExtUnit.Text = ExternalReferenceChannel.Entity.UnitName;
				this.lblName.Font = new Font("Lucida Sans Unicode", 14, FontStyle.Regular);

				this.lblExtPV.Font = ThemesManager.Theme.PVVerySmallFont;
				this.lblExtUnit.Font = ThemesManager.Theme.PVVerySmallFont;
				this.btnFetch.Font = ThemesManager.Theme.PVVerySmallFont;
			}
			else
			{
				this.SetExtVisible(false);
			}
		}

		/// <summary>
		/// 显示校准数据
		/// </summary>
		private void ShowCaliData(ControllerCalibrationData calData)
		{
			this.SuspendLayout();

			// Adds a date label under the table. Top overrides the Y set by Location: for five
			// points the table bottom is 20 + 306 = 326, so the label sits at 328.
			this.lblCalDate = new ucLabel();
			this.lblCalDate.Font = new Font("Lucida Sans Unicode", 16, FontStyle.Bold);
			this.lblCalDate.Size = new Size(150, 50);
			this.lblCalDate.Location = new Point(345, 20 + (this.correctPointsCount + 1) * 50);
			this.lblCalDate.Top = this.table.Bottom + 2;
			this.lblCalDate.Alignment = Alignment.MiddleLeft;
			this.lblCalDate.Transparent = true;
			this.panel.Controls.Add(this.lblCalDate);
			this.lblCalDate.Text = ControllerPVCorrectForm.FormatCalDate(calData);
			this.lblCalDate.Visible = true;
			this.ResumeLayout(true);
		}
		
		/// <summary>
		/// Edits the date of the working data through a date dialog and refreshes the label;
		/// cancelling keeps the old date.
		/// </summary>
		private void lblCalDate_Click(object sender, EventArgs e)
		{
			using (DateEditForm dt = new DateEditForm(false, this.currentCalShowData.Date))
			{
				dt.Title = StringsManager.GetString("ATC_CalDate");
				if (dt.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					this.currentCalShowData.Date = dt.CurrentDateEx;
					this.lblCalDate.Text = ControllerPVCorrectForm.FormatCalDate(this.currentCalShowData);
				}
			}
		}

		/// <summary>
		/// Returns an array of the given length filled with NaN, which marks a point that has no
		/// value yet.
		/// </summary>
		private static float[] GetEmtryFloats(int length)
		{
			List<float> EmtryFloats = new List<float>();
			for (int i = 0; i < length; i++)
			{
				EmtryFloats.Add(float.NaN);
			}
			return EmtryFloats.ToArray();
		}

		/// <summary>
		/// However the form closes, both subscriptions are dropped and the controller is returned
		/// to measuring.
		/// </summary>
		private void ControllerPVSemiAutoCorrectForm_Closing(object sender, CancelEventArgs e)
		{
			this.RegisterEvents(false);
			this.RegisterExtEvents(false);

			//停测
			this.controller.SetMeasure();
		}


		#region [ ExternalReference ]

		/// <summary>
		/// Uses the same remove-then-add pattern as RegisterEvents, for both the external value
		/// event and the external unit event.
		/// </summary>
		private void RegisterExtEvents(bool value)
		{
			if (value)
			{
				ExternalReferenceChannel.Entity.OnPVValueChanged -= OnExtPVValueChanged;
				ExternalReferenceChannel.Entity.OnPVValueChanged += OnExtPVValueChanged;

				ExternalReferenceChannel.Entity.OnPVUnitChanged -= OnExtPVUnitChanged;
				ExternalReferenceChannel.Entity.OnPVUnitChanged += OnExtPVUnitChanged;
			}
			else
			{
				ExternalReferenceChannel.Entity.OnPVValueChanged -= OnExtPVValueChanged;
				ExternalReferenceChannel.Entity.OnPVUnitChanged -= OnExtPVUnitChanged;
			}
		}

		/// <summary>
		/// Marshalled to the UI thread so the unit label follows the channel.
		/// </summary>
		private void OnExtPVUnitChanged(IChannel ch, SelreFen.Application.Core.Unit unit)
		{
			UIHelper.UIThread(this, () =>
			{
				this.lblExtUnit.Text = ExternalReferenceChannel.Entity.UnitName;
			});
		}

		/// <summary>
		/// Shows the external PV in the channel's own unit, marshalled to the UI thread.
		/// </summary>
		private void OnExtPVValueChanged(IChannel ch, params double[] value)
		{
			UIHelper.UIThread(this, () =>
			{
				this.lblExtPV.Text = TextConverter.Format(ExternalReferenceChannel.Entity.PV, this.showDecimal, true);
			});
		}

		/// <summary>
		/// Copies the current external reading into the row under control; with no such row the tap
		/// does nothing. The PV is rounded to showDecimal in the channel's unit before it is
		/// converted.
		/// </summary>
		private void btnFetch_Tapped(object sender, EventArgs e)
		{
			if ((this.calIndex >= 0 && this.calIndex < this.correctPointsCount))
			{
				// The fetched PV is in the channel's own unit and is converted from it to
				// Celsius for storage.
				this.currentCalShowData.CalPoints[this.calIndex] = ExternalReferenceChannel.Entity.TemperatureUnit.ConvertToCelsius((float)Math.Round(ExternalReferenceChannel.Entity.PV, this.showDecimal));
				this.table.SetCellText(this.extCells[this.calIndex], TextConverter.Format(this.sysUnit.ConvertFromCelsius(this.currentCalShowData.CalPoints[this.calIndex]), this.showDecimal, true), this.activeForeColor);
			}
		}

		/// <summary>
		/// The main panel starts at y = 55. A height of 375 ends it at 430, where the 50-high
		/// external panel begins; 425 fills it to the 480 client height when that panel is hidden.
		/// </summary>
		private void SetExtVisible(bool enbale)
		{
			this.pnlExt.Visible = enbale;
			this.panel.Height = enbale ? 375 : 425;
		}
		#endregion
	}
}
