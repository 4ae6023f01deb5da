/*
 * Builds the on-screen testing panels for a single-contact switch and for a double-contact switch.
 * Each view reads its instrument from the first entry of the running task's instrument list. It
 * then creates one or two channel controls and a testing control, parents them all to the test
 * form, and stacks them: the channel controls sit in a 110-pixel-high row at the top, with the
 * 370-pixel-high testing control directly beneath. The Visible override keeps these child controls
 * in step with the view. Every table, graph, marker and picture call is forwarded unchanged to the
 * testing control.
 */
#region

using System.Collections.Generic;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Results;
using ALVENEX.Documenting.Types;
using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.Windows.Forms.Chart;

#endregion

namespace ALVENEX.UI.Documenting.Test.TestingViews
{
	/// <summary>
	///     开关活活控制界面
	/// </summary>
	internal class ucSwitchTestingView : ucTestingView
	{
		#region Fields

		/// <summary>
		/// Set in the constructor from the task's first instrument; its lower, upper and set points
		/// are what the testing control is built from.
		/// </summary>
		protected SwitchInstrument instrument;

		#endregion

		#region Constructors

		/// <summary>
		///     开关类写真试验界面
		/// </summary>
		/// <param name="testForm">参照的试验窗口</param>
		/// <param name="refChannel">参照通道试验类</param>
		/// <param name="switchChannel">开关通道试验类</param>
		public ucSwitchTestingView(TestForm testForm, RefTestChannel refChannel, SwitchTestChannel switchChannel)
			: base(testForm, refChannel, switchChannel)
		{
			// Must be assigned before InitializeComponents runs, because that method reads the
			// setpoints from this field.
			instrument = RunningInfo.Task.Instruments[0] as SwitchInstrument;
			InitializeComponents(refChannel, switchChannel);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Assigned once in InitializeComponents during construction; every table and graph method
		/// below dereferences it.
		/// </summary>
		protected ucSwitchTestingControl SwitchTestingControl
		{
			get;
			private set;
		}

		protected ucSwitchChannelControl SwitchChannelControl
		{
			get;
			private set;
		}

		public override bool Visible
		{
			get { return base.Visible; }
			set
			{
				// Children are updated only when the value actually changes. They then receive the
				// value read back from base rather than the raw argument, so they mirror what the
				// base reports.
				if(Visible != value)
				{
					base.Visible = value;

					SwitchChannelControl.Visible = Visible;
					SwitchTestingControl.Visible = Visible;
				}
			}
		}

		#endregion

		#region Methods

		private void InitializeComponents(TestChannel refChannel, TestChannel switchChannel)
		{
			//开关通道
			SwitchChannelControl = new ucSwitchChannelControl(switchChannel as SwitchTestChannel);
			// Anchored at the form's top-left corner; the height is fixed at 110 while the
			// control's own width is kept.
			SwitchChannelControl.Location = new System.Drawing.Point(0, 0);
			SwitchChannelControl.Size = new System.Drawing.Size(SwitchChannelControl.Width, 110);
			SwitchChannelControl.Visible = Visible;
			// Parented to the test form rather than to this view, so the Visible override has to
			// forward visibility to it explicitly.
			SwitchChannelControl.Parent = TestForm;
			//测试控制界面
			SwitchTestingControl = new ucSwitchTestingControl(
				refChannel as RefTestChannel, (double)instrument.SetpointLower, (double)instrument.SetpointUpper,
				(double)instrument.SetPoint, RunningInfo.Task.TestInfo.ProcessSetting.Repeats, RunningInfo.ConnectionGraph);
			// Placed at the channel control's Bottom, which is 0 + 110 = 110, so the channel
			// control must be positioned and sized first.
			SwitchTestingControl.Location = new System.Drawing.Point(0, SwitchChannelControl.Bottom);
			SwitchTestingControl.Size = new System.Drawing.Size(SwitchTestingControl.Width, 370);
			SwitchTestingControl.Visible = Visible;
			SwitchTestingControl.Parent = TestForm;
		}

		/// <summary>
		///     清除所有表格文本
		/// </summary>
		public void ClearTableView()
		{
			// Only the table text is cleared; graph points are cleared separately by
			// ClearGraphView.
			SwitchTestingControl.ClearTableText();
		}

		public void SetTableVisible(bool visible)
		{
			SwitchTestingControl.SetTableVisible(visible);
		}

		/// <summary>
		///     根据正反向点的列表绘制表格
		/// </summary>
		/// <param name="openPoints">动作点序列</param>
		/// <param name="closePoints">返回点序列</param>
		/// <param name="swType">压力开关类型</param>
		/// <param name="repeats">循环次数</param>
		public void DrawRunningTable(List<ActionPoint> openPoints, List<ActionPoint> closePoints,
			TContactResultPointList resultPointList, SwitchType swType, int repeats)
		{
			// The open and close point lists and the result list are passed straight through with
			// no processing in this view.
			SwitchTestingControl.DrawRunningTable(openPoints, closePoints, resultPointList, swType, repeats);
		}

		public void DrawRunningTable(List<ActionPoint> upOpenPoints, List<ActionPoint> upClosePoints,
			List<ActionPoint> downOpenPoints, List<ActionPoint> downClosePoints,
			TContactResultPointList resultPointList, SwitchType swType, int repeats)
		{
		}

		/// <summary>
		///     根据需求的不同判定当前条件温度点是否通过
		/// </summary>
		public bool GetIsPassed()
		{
			// The pass/fail decision comes entirely from the testing control's current state.
			return SwitchTestingControl.GetIsPassed();
		}

		/// <summary>
		///     清空全部点
		/// </summary>
		public void ClearGraphView()
		{
			SwitchTestingControl.ClearGraph();
		}

		public void SetGraphVisible(bool visible)
		{
			SwitchTestingControl.SetGraphVisible(visible);
		}

		/// <summary>
		///     绘制当前实验点
		/// </summary>
		public void DrawPoint(double pointX, double pointY, bool isAdjust)
		{
			// Coordinates and isAdjust are passed through unchanged; their interpretation belongs
			// to the testing control.
			SwitchTestingControl.DrawPoint(pointX, pointY, isAdjust);
		}

		/// <summary>
		///     绘制返回上一次触点比较的点
		/// </summary>
		public void DrawMarker(Marker switchMarker, bool isAdjust)
		{
			SwitchTestingControl.DrawMarker(switchMarker, isAdjust);
		}

		public void StopDrawing()
		{
			// Forwarded as is; this view keeps no drawing state of its own to reset.
			SwitchTestingControl.StopDrawing();
		}

		public void SetPictureVisible(bool visible)
		{
			SwitchTestingControl.SetPictureVisible(visible);
		}

		#endregion
	}


	/// <summary>
	///     双联触点开关活活控制界面
	/// </summary>
	internal class ucDoubleContactSwitchTestView : ucTestingView
	{
		#region Fields

		/// <summary>
		/// Set in the constructor; both contacts' setpoints are read from it to size and configure
		/// the testing control.
		/// </summary>
		protected DoubleContactSwitchInstrument instrument;

		#endregion Fields

		#region Constructors

		/// <summary>
		///     双联触点写真试验界面
		/// </summary>
		/// <param name="testForm">参照的试验窗口</param>
		/// <param name="refChannel">参照通道试验类</param>
		/// <param name="switchChannelA">开关通道A试验类</param>
		/// <param name="switchChannelB">开关通道B试验类</param>
		public ucDoubleContactSwitchTestView(TestForm testForm, RefTestChannel refChannel,
			SwitchTestChannel switchChannelA, SwitchTestChannel switchChannelB)
			: base(testForm, refChannel, switchChannelA)
		{
			// The base view receives only channel A; channel B is reached only through its own
			// small control. This assignment must precede InitializeComponents, which reads this
			// field's setpoints.
			instrument = RunningInfo.Task.Instruments[0] as DoubleContactSwitchInstrument;
			InitializeComponents(refChannel, switchChannelA, switchChannelB);
		}

		#endregion Constructors

		#region Properties

		protected ucDoubleContactTestingControl SwitchTestingControl
		{
			get;
			private set;
		}

		protected ucSwitchChannelControlSmall SwitchChannelControlA
		{
			get;
			private set;
		}

		protected ucSwitchChannelControlSmall SwitchChannelControlB
		{
			get;
			private set;
		}

		public override bool Visible
		{
			get { return base.Visible; }
			set
			{
				if (Visible != value)
				{
					base.Visible = value;

					// Both channel controls and the testing control are parented to the form, so
					// each one needs its visibility set separately.
					SwitchChannelControlA.Visible = Visible;
					SwitchChannelControlB.Visible = Visible;
					SwitchTestingControl.Visible = Visible;
				}
			}
		}

		#endregion Properties

		#region Methods

		private void InitializeComponents(TestChannel refChannel, TestChannel switchChannelA,
			TestChannel switchChannelB)
		{
			//A开关通道
			SwitchChannelControlA = new ucSwitchChannelControlSmall(switchChannelA as SwitchTestChannel);
			// Channel A takes the top-left slot; channel B is placed to its right.
			SwitchChannelControlA.Location = new System.Drawing.Point(0, 0);
			SwitchChannelControlA.Size = new System.Drawing.Size(SwitchChannelControlA.Width, 110);
			SwitchChannelControlA.Visible = Visible;
			SwitchChannelControlA.Parent = TestForm;
			//B开关通道
			SwitchChannelControlB = new ucSwitchChannelControlSmall(switchChannelB as SwitchTestChannel);
			// Offset by B's own width, which puts it flush beside A as long as both small controls
			// have the same width.
			SwitchChannelControlB.Location = new System.Drawing.Point(SwitchChannelControlB.Width, 0);
			SwitchChannelControlB.Size = new System.Drawing.Size(SwitchChannelControlB.Width, 110);
			SwitchChannelControlB.Visible = Visible;
			SwitchChannelControlB.Parent = TestForm;
			//测试控制界面
			double setpointUpper = System.Math.Max(instrument.SetpointUpper, instrument.SecondSetpointUpper);
			double setpointLower = System.Math.Min(instrument.SetpointLower, instrument.SecondSetpointLower);
			SwitchTestingControl = new ucDoubleContactTestingControl(
				refChannel as RefTestChannel, setpointLower, setpointUpper,
				(double)instrument.FirstSetpoint, (double)instrument.SecondSetpoint, RunningInfo.Task.TestInfo.ProcessSetting.Repeats, RunningInfo.ConnectionGraph);
			// Only A's Bottom is used; both channel controls start at y = 0 with height 110, so
			// either one would give 110.
			SwitchTestingControl.Location = new System.Drawing.Point(0, SwitchChannelControlA.Bottom);
			SwitchTestingControl.Size = new System.Drawing.Size(SwitchTestingControl.Width, 370);
			SwitchTestingControl.Visible = Visible;
			SwitchTestingControl.Parent = TestForm;
		}

		/// <summary>
		///     清除所有表格文本
		/// </summary>
		public void ClearTableView()
		{
			SwitchTestingControl.ClearTableText();
		}

		public void SetTableVisible(bool visible)
		{
			SwitchTestingControl.SetTableVisible(visible);
		}

		/// <summary>
		///     根据正反向点的列表绘制表格
		/// </summary>
		/// <param name="firstOpenPoints">第一个动作点序列</param>
		/// <param name="firstClosePoints">第一个返回点序列</param>
		/// <param name="secondOpenPoint">第二个动作点序列</param>
		/// <param name="secondClosePoint">第二个返回点序列</param>
		/// <param name="isUpDirection">是否开关需要按先动作方向区分</param>
		/// <param name="firstResultPointList">A开关点结果序列</param>
		/// <param name="secondResultPointList">B开关点结果序列</param>
		/// <param name="swType">压力开关类型</param>
		/// <param name="repeats">循环次数</param>
		public void DrawRunningTable(List<ActionPoint> firstOpenPoints, List<ActionPoint> firstClosePoints,
			List<ActionPoint> secondOpenPoint, List<ActionPoint> secondClosePoint, bool isUpDirection,
			TContactResultPointList firstResultPointList, TContactResultPointList secondResultPointList,
			SwitchType swType, int repeats)
		{
			// Both contacts' point lists, the direction flag and both result lists are forwarded
			// in the same order they were received.
			SwitchTestingControl.DrawRunningTable(firstOpenPoints, firstClosePoints, secondOpenPoint, secondClosePoint,
				isUpDirection,
				firstResultPointList, secondResultPointList, swType, repeats);
		}

		/// <summary>
		///     根据需求的不同判定当前条件温度点是否通过
		/// </summary>
		public bool GetIsPassed()
		{
			// One combined result is returned for both contacts, as decided by the testing
			// control.
			return SwitchTestingControl.GetIsPassed();
		}

		/// <summary>
		///     清空全部点
		/// </summary>
		public void ClearGraphView()
		{
			// Clears graph points only; table text is cleared separately by ClearTableView.
			SwitchTestingControl.ClearGraph();
		}

		public void SetGraphVisible(bool visible)
		{
			SwitchTestingControl.SetGraphVisible(visible);
		}

		/// <summary>
		///     绘制当前实验点
		/// </summary>
		public void DrawPoint(double pointX, double pointY, bool isAdjust)
		{
			SwitchTestingControl.DrawPoint(pointX, pointY, isAdjust);
		}

		/// <summary>
		///     绘制返回上一次触点比较的点
		/// </summary>
		public void DrawMarker(Marker switchMarker, bool isAdjust)
		{
			// The marker is drawn by the testing control; this view does not store it.
			SwitchTestingControl.DrawMarker(switchMarker, isAdjust);
		}

		public void StopDrawing()
		{
			SwitchTestingControl.StopDrawing();
		}

		public void SetPictureVisible(bool visible)
		{
			// Forwarded unchanged, like the other visibility setters for the table and graph.
			SwitchTestingControl.SetPictureVisible(visible);
		}

		#endregion Methods
	}
}
