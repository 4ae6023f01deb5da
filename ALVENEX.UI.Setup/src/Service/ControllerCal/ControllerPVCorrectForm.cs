/*
 * Calibrates the controller's internal temperature reading against an external reference channel
 * at each caller-supplied setpoint, or lets the operator type the values in by hand. In automatic
 * mode the bottom tool button and the Load handler drive btnNextSetp_Click, which sets the
 * controller target for the current point and subscribes to the live-value events. Those events
 * fill three sample windows and, once all three report stable, call btnNextSetp_Click again to
 * capture the point and move on. The shared calIndex is -1 while idle and otherwise names the
 * table row being calibrated; caledIndexed remembers captured rows. After the last point the
 * bottom button is rewired to OnBtnSave_Click, which collects the captured or typed values and
 * writes them through SaveAsCalibration.
 */
namespace ALVENEX.UI.Setup.Service.ControllerCal
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using ALVENEX.Core;
    using ALVENEX.Core.ControllerCalibration;
    using ALVENEX.Core.Module;
    using ALVENEX.Module.Controller;
    using ALVENEX.Resources;
    using ALVENEX.UI.Components;
    using ALVENEX.Windows.Forms;
    using SelreFen.Application.Core;
    using SelreFen.Conversion;
    using SelreFen.Formulae.Temperature;
    using SelreFen.OS;
    using TextConverter = SelreFen.Conversion.TextConverter;

    /// <summary>
    /// 控制器校准窗口对象。
    /// </summary>
    public partial class ControllerPVCorrectForm : ucForm
    {
        #region 常量定义

        /// <summary>
        /// 最大点数。
        /// </summary>
        private const int MAX_POINTS = 7;

        /// <summary>
        /// 不存在
        /// </summary>
        private const string NotExistString = "--------";

        /// <summary>
        /// 工厂校准数据
        /// </summary>
        private const string FactoryDataString = "********";

        #endregion
        #region Property

        /// <summary>
        /// Gets or sets 窗口标题。
        /// </summary>
        public string Title
        {
            // The title text is also used as the caption of the confirmation, error and save
            // message boxes in this form.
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
        /// 校准日期
        /// </summary>
        public string CaledDate
        {
            // currentCalShowData is created in the Load handler, so before the form loads this
            // returns the dashed placeholder.
            get
            {
                if (this.currentCalShowData != null)
                    return FormatCalDate(this.currentCalShowData);
                else
                    return ControllerPVCorrectForm.NotExistString;
            }
        }

        #endregion
        #region Fields

        /// <summary>
        /// 控制器
        /// </summary>
        ALVENEX.Module.Controller.Controller controller = ALVENEX.Module.Controller.Controller.Entity;

        /// <summary>
        ///    每次校正点个数
        /// </summary>
        readonly int correctPointsCount = 5;

        /// <summary>
        ///    校准角色
        /// </summary>
        CalibrationRole role = CalibrationRole.User;

        /// <summary>
        ///    当前显示的校准数据
        /// </summary>
        ControllerCalibrationData currentCalShowData = null;

        /// <summary>
        ///    数据显示表格
        /// </summary>
        ucTable table = new ucTable();

        //表格显示设定值对应的单元格
        TableCell[] extCells = new TableCell[MAX_POINTS];

        //表格显示温度值对应的单元格
        TableCell[] intCells = new TableCell[MAX_POINTS];
        
        //校准日期标签
        ucLabel lblCalDate = null;

        /// <summary>
        /// The same font is passed back each time a cell's colours are changed, so the row text
        /// keeps its size and style.
        /// </summary>
        Font valueFont = new Font("Lucida Sans Unicode", 16F, FontStyle.Regular);
        /// <summary>
        /// The active colours mark the row of the point currently being calibrated; the default
        /// colours are restored when a point is captured or calibration stops.
        /// </summary>
        Color activeBackColor = ALVENEX.Resources.ThemesManager.Theme.TableCellActivedBackClr;
        Color defautBackColor = ALVENEX.Resources.ThemesManager.Theme.TableCellDafaultBackClr;
        Color activeForeColor = ALVENEX.Resources.ThemesManager.Theme.TableCellActivedForeClr;
        Color defautForeColor = ALVENEX.Resources.ThemesManager.Theme.TableCellDafaultForeClr;

        //对外参考温度控制器值采集
        DataAcquisitionClass extValueRaw = new DataAcquisitionClass(3, 30);

        //内部温度控制器值采集
        DataAcquisitionClass intValueRaw = new DataAcquisitionClass(3, 30);
        /// <summary>
        /// intValueRaw collects the controller's raw current temperature, and intShowValue collects
        /// its displayed internal value. Both windows, plus extValueRaw, must be full and stable
        /// before a point is accepted. All three are replaced with new windows at each step.
        /// </summary>
        DataAcquisitionClass intShowValue = new DataAcquisitionClass(3, 30);

        /// <summary>
        /// Captured Celsius values for each point, where index i matches setpoints[i]. The
        /// constructor resizes them to the caller's setpoint count, so MAX_POINTS only sets their
        /// initial size.
        /// </summary>
        float[] extRefs = new float[MAX_POINTS];
        float[] intRefs = new float[MAX_POINTS];
        float[] displayRefs = new float[MAX_POINTS];

        /// <summary>
        /// 温度校准数据保存.
        /// </summary>
        ControllerPVCorrectDataSave dataSave = new ControllerPVCorrectDataSave();

        /// <summary>
        /// 一次上传的setoints的index列表
        /// </summary>
        List<int> caledIndexed = new List<int>();

        //设定值
        float[] setpoints = new float[MAX_POINTS];
        /// <summary>
        /// Chosen in the constructor: true means the points are stepped through automatically,
        /// false means the operator types values into the table cells.
        /// </summary>
        readonly bool _isAuto = false;
        /// <summary>
        /// Only consulted by SaveAsCalibration for the User role, where it decides whether the
        /// result is also stored locally under a name.
        /// </summary>
        bool _isSaveLocal = false;
       // 当前校正点索引
        int calIndex = -1;
        /// <summary>
        /// The display unit. All stored and captured values are Celsius and are converted with this
        /// unit only for display and entry.
        /// </summary>
        TemperatureUnit sysUnit = TemperatureUnit.C;
        /// <summary>
        /// The last controller live-data tick that was sampled. It lets repeated PV events carrying
        /// the same tick add no duplicate samples.
        /// </summary>
        long tickCounter = 0L;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerPVCorrectForm"/> class.
        /// </summary>
        public ControllerPVCorrectForm(CalibrationRole _role,float[] _setpoints,bool isAuto,bool isSaveLocal)
        {
            // InitializeComponent must run first, because DrawTable parents the table to the
            // designer-created panel.
            InitializeComponent();

            this.role = _role;
            // The caller's array is kept as it is, not copied, and every per-point array below
            // takes its length. For example, 5 setpoints give 5 capture slots and 5 table rows.
            this.setpoints = _setpoints;
            this.extRefs = new float[this.setpoints.Length];
            this.intRefs = new float[this.setpoints.Length];
            this.displayRefs = new float[this.setpoints.Length];
            // The unit has to be known before DrawTable, which formats the header units and
            // setpoint texts with it.
            this.sysUnit = controller.TemperatureUnit;
            this._isAuto = isAuto;
            this._isSaveLocal = isSaveLocal;
            // Assigning this readonly field is allowed only in the constructor. DrawTable needs it
            // already set because it sizes the cell arrays from it.
            this.correctPointsCount = this.setpoints.Length;

            this.SuspendLayout();
            this.DrawTable();

            // DialogResult None keeps a tap on the bottom button from closing the modal form; the
            // attached handler decides what happens.
            toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
            // In manual mode the bottom button saves the typed table values. In automatic mode it
            // starts calibration, and the stop button gets its image but stays hidden until a run
            // begins.
            if (!isAuto)
            {
                toolBar.BottomButton.Image = ALVENEX.Resources.ImagesManager.File_Save;
                this.toolBar.BottomButton.Tapped += this.OnBtnSave_Click;
                toolBar.TopButton.DialogResult = System.Windows.Forms.DialogResult.None;
                this.toolBar.TopButton.Tapped += this.btnCancel_Click;
            }
            else
            {
                toolBar.BottomButton.Image = ImagesManager.Start;
                // btnNextSetp_Click stays attached only until the last point is captured; it is
                // then swapped for OnBtnSave_Click.
                toolBar.BottomButton.Tapped += this.btnNextSetp_Click;
                this.btnStop.Image = ImagesManager.Stop;
                toolBar.TopButton.DialogResult = System.Windows.Forms.DialogResult.None;
                this.toolBar.TopButton.Tapped += this.btnCancel_Click;
            }
            
            this.ResumeLayout(false);
        }
        #endregion
      
        #region 控件事件

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Only an OK answer aborts; any other answer leaves the calibration running.
            DialogResult re = IMessageBox.Show(StringsManager.GetString("ATC_Calibration_Msg_AskAbort"), this.Title, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (DialogResult.OK != re)
            {
                return;
            }
            // Events are detached and the controller is returned to measuring before DialogResult
            // closes the form. Closing then runs ControllerPVCorrectForm_Closing, which detaches
            // them again.
            RegisterEvents(false);
            this.controller.SetMeasure();
            DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// 注册或解注册控制器的在线值和状态改变事件
        /// </summary>
        /// <param name="value">注册或解注册的标志</param>
        private void RegisterEvents(bool value)
        {
            // Each handler is removed before it is added, so calling this twice does not attach a
            // handler twice and produce doubled samples.
            if (value)
            {
                Controller.Entity.OnPVValueChanged -= this.Int_OnPVValueChanged;
                Controller.Entity.OnPVValueChanged += this.Int_OnPVValueChanged;

                controller.OnControllingStatusChanged -= new OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);
                controller.OnControllingStatusChanged += new OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);

                ExternalReferenceChannel.Entity.OnPVValueChanged -= this.Ext_OnPVValueChanged;
                ExternalReferenceChannel.Entity.OnPVValueChanged += this.Ext_OnPVValueChanged;
            }
            else
            {
                // The three removals mirror the subscriptions above, so stopping leaves no handler
                // attached to the controller or the external channel.
                controller.OnControllingStatusChanged -= new OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);

                Controller.Entity.OnPVValueChanged -= this.Int_OnPVValueChanged;

                ExternalReferenceChannel.Entity.OnPVValueChanged -= this.Ext_OnPVValueChanged;
            }
        }

        /// <summary>
        /// 控制状态改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="status"></param>
        private void controller_OnControllingStatusChanged(Controller sender, ControlStatus status)
        {
            // Status changes matter only while a point is in progress. An Unkown status stops the
            // calibration on the UI thread and then warns the operator; the second delegate passed
            // to UIThread does nothing.
            if (calIndex >= 0 && calIndex < correctPointsCount)
            {
                UIHelper.UIThread(this, () =>
                {
                    if (status == ControlStatus.Unkown)
                    {
                        StopCalibrate();
                        IMessageBox.Show(StringsManager.GetString("ATC_Diagnosis_Controller_ControlError"),
                                StringsManager.GetString("ATC_Services_Calibration"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }, () => { });
            }
        }

        /// <summary>
        /// 内部温度控制器的在线值改变事件
        /// </summary>
        /// <param name="ch">温度通道</param>
        /// <param name="value">值</param>
        private void Int_OnPVValueChanged(IChannel ch, params double[] value)
        {
            // The event can come from outside the UI thread, so sampling and the cell update are
            // marshalled onto it.
            UIHelper.UIThread(this, () =>
            {
                // A sample is taken only when the controller reports a new tick, so each live-data
                // frame adds at most one value to each window.
                if (this.tickCounter != controller.Livedata.TickCounter)
                {
                    this.tickCounter = controller.Livedata.TickCounter;
                  
                    // Both internal windows are fed from the same frame, which keeps their sample
                    // counts in step.
                    intValueRaw.Add(controller.Livedata.CurrentTemperatureRaw);
                    intShowValue.Add(controller.Livedata.IntRefTemperature);
                    
                    if (calIndex >= 0 && calIndex < this.correctPointsCount)
                    {
                        // While a point is active, its internal-temperature cell shows the live
                        // displayed value in the system unit with 3 decimals.
                        table.SetCellText(intCells[calIndex], TextConverter.Format(sysUnit.ConvertFromCelsius(controller.Livedata.IntRefTemperature), 3), table.ForeColor);
                    }
                }
            });
        }

        /// <summary>
        /// 外部校准温度传感器在线值改变事件
        /// </summary>
        /// <param name="ch">温度通道</param>
        /// <param name="value">值</param>
        private void Ext_OnPVValueChanged(IChannel ch, params double[] value)
        {
            // Only this external-channel handler checks stability, so the external channel's
            // update rate paces automatic advancing.
            UIHelper.UIThread(this,
                   () =>
                   {
                       // Every external sample is collected, even when no point is active, because
                       // there is no tick filter here.
                       extValueRaw.Add(ExternalReferenceChannel.Entity.PVRawCelsuis);
                       if (calIndex >= 0 && calIndex < this.correctPointsCount)
                       {
                           table.SetCellText(extCells[calIndex], TextConverter.Format(sysUnit.ConvertFromCelsius(ExternalReferenceChannel.Entity.PVRawCelsuis), 3), table.ForeColor);
                       }

                       // Stability is judged only after all three windows report that they hold
                       // enough samples.
                       if (this.extValueRaw.IsCountEnough && this.intValueRaw.IsCountEnough&&this.intShowValue.IsCountEnough)
                       {
                           // The controller's temperature-field tolerance is the same value
                           // written into the control options when calibration starts.
                           double tolerance=controller.TempFieldTolerance;
                           // Each window is checked against the current point's setpoint with the
                           // same tolerance; only the displayed internal window passes true as the
                           // second argument.
                           if (this.extValueRaw.IsStable(tolerance, false, setpoints[calIndex]) && this.intShowValue.IsStable(tolerance, true,setpoints[calIndex]) && this.intValueRaw.IsStable(tolerance, false, setpoints[calIndex]))
                           {
                               // Advancing is posted through another UI-thread call, so
                               // btnNextSetp_Click runs as its own UI step after the current
                               // sample is handled.
                               UIHelper.UIThread(this, ()=> 
                               {
                                   btnNextSetp_Click(this, new EventArgs());
                               });
                           }
                       }
                   });
        }
        

        /// <summary>
        /// 校准下一点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNextSetp_Click(object sender, EventArgs e)
        {
            //第一步
            if (this.calIndex < 0)
            {
                // Calibration cannot begin without the external reference. In that case calIndex
                // stays -1 and nothing is subscribed.
                if (!ExternalReferenceChannel.Entity.IsAvailable)
                {
                    Core.Sound.Error();
                    IMessageBox.Show(StringsManager.GetString("ATC_Calibration_TempField_Msg_ExChannelNotOnline"), this.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // From here on only stability can advance the run: the bottom button is disabled
                // and the date label hidden, while the stop button is shown below.
                this.calIndex = 0;
                this.lblCalDate.Visible = false;
                this.toolBar.BottomButton.Enabled = false;

                this.btnStop.Visible = true;

                this.RegisterEvents(true);

                // The controller's current options are copied and only dwell, tolerances and slew
                // rate are overridden. The slew rate is per second, so a maximum of 6 per minute
                // becomes 0.1 per second. Setpoint limits are switched off for the run.
                ControlOptions options = new ControlOptions(this.controller.CtrlOptions);
                options.StabilizationDwellMinutes = this.controller.ControllerCalDwellMinutes;
                options.StabilityToleranceCelsius = this.controller.TempFieldTolerance;
                options.TargetToleranceCelsius = this.controller.TempFieldTolerance;
                options.SlewRateCelsiusPerSeconds = ControlConfigSettings.MaxSlewRateCelsius /60.0;
                options.SetpointLimits.Enabled = false;
                this.controller.SetControlParams(options);
                //校准仅涉及校准内置温度计，与过程温度无关
                this.controller.SetControlTemperatureReference(TemperatureReference.Int);
                // Points already captured are skipped, so a run restarted after Stop resumes at
                // the first uncaptured row. For example, with rows 0 and 1 captured, calIndex
                // moves to 2.
                while (caledIndexed.Contains(calIndex))
                    calIndex++;
                if(calIndex<setpoints.Length)
                {
                    // The first point uses windows of 10 samples; later points use 30.
                    int tempWindowSize = 10;
                    this.extValueRaw = new DataAcquisitionClass(3, tempWindowSize);
                    this.intValueRaw = new DataAcquisitionClass(3, tempWindowSize);
                    this.intShowValue = new DataAcquisitionClass(3, tempWindowSize);
                    int errorCount = 0;
                    // The target is sent in the system unit. Up to 5 consecutive failures are
                    // retried silently; the sixth asks the operator, where Retry resets the count
                    // and Cancel stops calibration.
                    while (!this.controller.SetTargetValue((float)sysUnit.ConvertFromCelsius(this.setpoints[this.calIndex])))
                    {
                        errorCount ++;
                        if (errorCount > 5)
                        {
                            if (IMessageBox.Show(StringsManager.GetString("ATC_Calibration_Controller_MsgControlErrorRetry"),
                            StringsManager.GetString("ATC_Services_Calibration"),
                           MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Retry)
                            {
                                errorCount = 0;
                               continue;
                            }
                            else
                            {
                                StopCalibrate();
                                return;
                            }
                        }
                    }
                }
               
            }
            //第二步后，该步骤不再能返回，因此不会出现null。
            else
            {
                // Captures the current value of each window for the point just completed. The
                // table shows the external value and the displayed internal value, while intRefs
                // stores the raw internal value.
                if (this.calIndex < this.setpoints.Length)
                {
                    this.extRefs[this.calIndex] = (float)this.extValueRaw.CurrentValue;
                    this.intRefs[this.calIndex] = (float)this.intValueRaw.CurrentValue;
                    this.displayRefs[this.calIndex] = (float)this.intShowValue.CurrentValue;
                    this.table.SetCellInfo(this.extCells[this.calIndex], TextConverter.Format(this.sysUnit.ConvertFromCelsius(this.extValueRaw.CurrentValue), 3),this.defautForeColor,this.defautBackColor,this.valueFont);
                    this.table.SetCellInfo(this.intCells[this.calIndex], TextConverter.Format(this.sysUnit.ConvertFromCelsius(this.intShowValue.CurrentValue), 3),this.defautForeColor,this.defautBackColor,this.valueFont);
                    
                    //将做过的序列号先移除，再加入列表里，确保序列按从开始到结束顺序保存。
                    if (caledIndexed.Contains(calIndex))
                        caledIndexed.Remove(calIndex);
                    // Adding at the end keeps caledIndexed in the order the points were captured.
                    caledIndexed.Add(calIndex);
                    // Each captured point is appended to the running data file right away. Any
                    // exception is swallowed so the calibration carries on.
                    try
                    {
                        this.dataSave.SetPoints.Add(setpoints[calIndex]);
                        this.dataSave.IntRefValues.Add(intRefs[calIndex]);
                        this.dataSave.ExtRefValues.Add(extRefs[calIndex]);
                        this.dataSave.Save();
                    }
                    catch 
                    { 
                        
                    }
                    // calIndex now names the next point. The old windows are cleared and then
                    // replaced with fresh 30-sample windows, so no samples carry over between
                    // setpoints.
                    this.calIndex++;
                    extValueRaw.Clear();
                    intValueRaw.Clear();
                    if (calIndex < setpoints.Length)
                    {
                        int tempWindowSize = 30;
                        this.extValueRaw = new DataAcquisitionClass(3, tempWindowSize);
                        this.intValueRaw = new DataAcquisitionClass(3, tempWindowSize);                     
                        this.intShowValue = new DataAcquisitionClass(3, tempWindowSize);
                        int errorCount = 0;
                        // Same retry rule as the first point: more than 5 consecutive failures ask
                        // the operator whether to retry or stop.
                        while (!this.controller.SetTargetValue(this.sysUnit.ConvertFromCelsius(this.setpoints[this.calIndex])))
                        {
                            errorCount ++;
                            if (errorCount > 5)
                            {
                                if (IMessageBox.Show(StringsManager.GetString("ATC_Calibration_Controller_MsgControlErrorRetry"),
                                StringsManager.GetString("ATC_Services_Calibration"),
                               MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Retry)
                                {
                                    errorCount = 0;
                                    continue;
                                }
                                else
                                {
                                    StopCalibrate();
                                    return;
                                }
                            }
                        }
                    }
                }
                // When all points are captured, StopCalibrate resets calIndex to -1 and sets the
                // Start image. The lines after it must come later so they override that image with
                // Save and keep the button enabled.
                if (!(this.calIndex < this.setpoints.Length))
                {
                    this.StopCalibrate();
                    TempCalRunningDataSave.Entity.Close();
                    this.toolBar.BottomButton.Image = ALVENEX.Resources.ImagesManager.File_Save;
                    this.toolBar.BottomButton.Enabled = true;
                    this.btnStop.Visible = false;
                    // Swapping the handler makes the next tap save the results instead of
                    // restarting the run.
                    this.toolBar.BottomButton.Tapped -= this.btnNextSetp_Click;
                    this.toolBar.BottomButton.Tapped += this.OnBtnSave_Click;

                    IMessageBox.Show(StringsManager.GetString("ATC_Calibration_Msg_CalibrationEnd"),
                    StringsManager.GetString("ATC_Services_Calibration"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            // Highlights the row now being calibrated and keeps its text. After a stop, calIndex
            // is -1, so nothing is highlighted.
            if (this.calIndex < this.setpoints.Length)
            {
                if (this.calIndex >= 0)
                {
                    this.table.SetCellInfo(this.extCells[this.calIndex], this.extCells[this.calIndex].Text, this.activeForeColor, this.activeBackColor, this.valueFont);
                    this.table.SetCellInfo(this.intCells[this.calIndex], this.intCells[this.calIndex].Text, this.activeForeColor, this.activeBackColor, this.valueFont);
                }
            }
        }

        /// <summary>
        /// 停止校准统一接口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStop_Click(object sender, EventArgs e)
        {
            // Only an OK answer stops; the run goes on otherwise.
            DialogResult re = IMessageBox.Show(StringsManager.GetString("ATC_Calibration_TempField_MsgAskStopCal"), this.Title, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (DialogResult.OK != re)
            {
                return;
            }

            this.StopCalibrate();
        }

        /// <summary>
        /// 停止校准
        /// </summary>
        private void StopCalibrate()
        {
            // Stops the run but keeps captured values and caledIndexed. A later tap on Start
            // resumes at the first uncaptured point, and calIndex of -1 makes the live handlers
            // leave the table alone.
            this.RegisterEvents(false);
            this.controller.SetMeasure();
            this.toolBar.BottomButton.Enabled = true;
            this.toolBar.BottomButton.Image = ALVENEX.Resources.ImagesManager.Start;
            this.toolBar.BottomButton.Active = false;
            this.btnStop.Visible = false;
            
            //设置颜色
            for (int i = 0; i < this.setpoints.Length; i++)
            {
                this.table.SetCellInfo(this.extCells[i], this.extCells[i].Text, this.defautForeColor, this.defautBackColor, this.valueFont);
                this.table.SetCellInfo(this.intCells[i], this.intCells[i].Text, this.defautForeColor, this.defautBackColor, this.valueFont);
            }
            this.calIndex = -1;
        }

        #endregion

        #region 辅助函数

        /// <summary>
        /// 绘制表格
        /// </summary>
        private void DrawTable()
        {
            // The table has a label row plus one row per setpoint, each 50 pixels plus a 1-pixel
            // line. For example, 5 setpoints give 51 × 6 = 306 pixels of height.
            this.SuspendLayout();
            int rowHeight = 50;
            this.table.Location = new System.Drawing.Point(45, 20);
            this.table.Parent = this.panel;
            this.table.Size = new System.Drawing.Size(450, (rowHeight + 1) * (this.setpoints.Length + 1));

            this.table.RowFont = this.valueFont;
            this.table.AddColumn("setpoints", 150);
            this.table.AddColumn("intRef", 150);
            this.table.AddColumn("extRef", 150);
            // Column headers are hidden, and the first added row carries the titles and unit name
            // instead.
            this.table.ColumnHeadHeight = 0;
            this.table.ColumnHeadAlwaysVisible = false;
            string unitName = this.sysUnit.Name;

            this.table.AddRow(
                rowHeight,
                string.Format("{0}\r\n{1}", StringsManager.GetString("ATC_SetPoint"), unitName),
                string.Format("{0}\r\n{1}", StringsManager.GetString("ATC_Calibration_TempField_InnerTemp"), unitName),
                string.Format("{0}\r\n{1}", StringsManager.GetString("ATC_Calibration_TempField_ExtRef"), unitName));

            this.intCells = new TableCell[this.correctPointsCount];
            this.extCells = new TableCell[this.correctPointsCount];
            for (int i = 0; i < this.correctPointsCount; i++)
            {
                this.table.AddRow(
                    rowHeight,
                    TextConverter.Format(this.sysUnit.ConvertFromCelsius(this.setpoints[i]), 3),
                    string.Empty,
                    string.Empty
                    );
                // Row 0 holds the titles, so point i sits in row i + 1. Column 1 is the internal
                // value and column 2 the external reference.
                this.intCells[i] = this.table[i + 1][1];
                this.extCells[i] = this.table[i + 1][2];
                // External cells open pointBtn_Click and internal cells open valueBtn_Click. Both
                // return at once in automatic mode.
                this.extCells[i].OnTableCellClick += new EventHandler(this.pointBtn_Click);
                this.intCells[i].OnTableCellClick += new EventHandler(this.valueBtn_Click);
            }

            this.ResumeLayout(false);
        }

        /// <summary>
        /// 窗口加载时,获取校准数据并显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ControllerPVCorrectForm_Load(object sender, EventArgs e)
        {
            
           
            // Placeholder data is in Celsius, holds one NaN per setpoint to mean no value yet, and
            // is dated today.
            this.currentCalShowData = new ControllerCalibrationData(
                (ushort)TemperatureUnit.C.Id,
                ControllerPVCorrectForm.GetEmtryFloats(this.setpoints.Length),
                ControllerPVCorrectForm.GetEmtryFloats(this.setpoints.Length),
                DateTimeEx.Now.Date);

            // ShowCaliData adds the date label under the table; its text is parsed back as the
            // calibration date when saving.
            this.ShowCaliData(this.currentCalShowData);

            //加载时设置画面自动启动一次
            if (_isAuto)
            {
                //新建试运行保存类型
                TempCalRunningDataSave.Entity.InitializePVCorrect();

                // In automatic mode a new running-data record is opened first, then the first step
                // starts right away, including the external-channel check.
                btnNextSetp_Click(sender, e);

            }
        }

        /// <summary>
        /// 显示校准数据
        /// </summary>
        /// <param name="calData">校准数据</param>
        private void ShowCaliData(ControllerCalibrationData calData)
        {
            this.SuspendLayout();

            // A new label is created and added to the panel on every call.
            this.lblCalDate = new ucLabel();
            this.lblCalDate.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, FontStyle.Bold);
            this.lblCalDate.Size = new Size(150, 50);
            // Top then replaces the vertical position to sit 2 pixels below the table. X 345 plus
            // width 150 ends at 495, the table's right edge (45 + 450).
            this.lblCalDate.Location = new Point(345, 20 + (this.correctPointsCount + 1) * 50);
            this.lblCalDate.Top = this.table.Bottom + 2;
            this.lblCalDate.Alignment = Alignment.MiddleCenter;
            this.lblCalDate.Transparent = true;
            this.panel.Controls.Add(this.lblCalDate);

            this.lblCalDate.Text = FormatCalDate(calData);
            this.lblCalDate.Visible = true;

            this.ResumeLayout(true);
        }

        /// <summary>
        /// 修改校准日期
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblCalDate_Click(object sender, EventArgs e)
        {
            // The dialog is seeded with the current date. On OK, both the data object and the
            // label change, and the label text is what the save methods parse.
            using (DateEditForm form = new DateEditForm(false, this.currentCalShowData.Date))
            {
                form.Title = StringsManager.GetString("ATC_CalDate");
                if (form.ShowDialog() == DialogResult.OK)
                {
                    this.currentCalShowData.Date = form.CurrentDateEx;
                    this.lblCalDate.Text = FormatCalDate(this.currentCalShowData);
                }
            }
        }

        /// <summary>
        /// 实际值修改按钮单击事件
        /// </summary>
        /// <param name="sender">参考值按钮</param>
        /// <param name="e">指定事件数据</param>
        private void valueBtn_Click(object sender, EventArgs e)
        {
            // Manual entry only. The tapped cell's position in intCells gives the point index, and
            // -1 results if the sender is not one of them.
            if (_isAuto) return;
            TableCell btn = sender as TableCell;
            int index = this.intCells.ToList().IndexOf(btn);
            using (NumericBox nb = new NumericBox())
            {
                // The box starts from the stored actual value, which is NaN until one is entered.
                nb.Value = sysUnit.ConvertFromCelsius(this.currentCalShowData.Actuals[index]);
                nb.Decimals = controller.Decimals+1;
                double low = controller.SetpointLower;
                double upper = controller.SetpointUpper;
                // The allowed range is the controller's setpoint range widened on each side by 5
                // °C, expressed as a difference in the display unit (9 in °F).
                nb.LowLimit = low - TemperatureUnit.ConvertDiffFromCelsius(5, sysUnit);
                nb.HighLimit = upper + TemperatureUnit.ConvertDiffFromCelsius(5, sysUnit);
                nb.Title =StringsManager.GetString("ATC_Calibration_TempField_InnerTemp");
                nb.Message = string.Format("({0}~{1}){2}",TextConverter.Format(nb.LowLimit, 3),TextConverter.Format(nb.HighLimit,3), sysUnit.Name);

                if (nb.ShowDialog() == DialogResult.OK && btn != null)
                {
                  float limit = this.sysUnit.ConvertFromCelsius(this.setpoints[index]);
                    // Rejects an entry whose distance from its setpoint is more than 10 % of the
                    // setpoint span. With a 0–100 °C span and setpoint 50, entering 61 gives
                    // 11/100 = 0.11 and is refused, while 59 is accepted.
                    if (!float.IsNaN(limit) && Math.Abs(nb.ValueF - limit) / TemperatureUnit.ConvertDiffFromCelsius(Math.Abs(upper - low), sysUnit) > 0.10d)
                    {
                        IMessageBox.Show(StringsManager.GetString("ATC_Calibration_IndicationCorrection_ValueError"),
                                   this.Title,
                                    MessageBoxButtons.OK,
                                  MessageBoxIcon.Warning);
                    }
                    else
                    {
                        // The entry is rounded to 3 decimals in the display unit and stored in
                        // Celsius. The cell text is rewritten from that stored value, and saving
                        // parses that text.
                        this.currentCalShowData.Actuals[index] = sysUnit.ConvertToCelsius((float)Math.Round(nb.ValueF, 3));
                        btn.Text = TextConverter.Format(sysUnit.ConvertFromCelsius(this.currentCalShowData.Actuals[index]), 3, false);
                    }
                }
            }           
        }

        /// <summary>
        /// 设定值校准值修改按钮单击事件
        /// </summary>
        /// <param name="sender">校准值按钮</param>
        /// <param name="e">指定事件数据</param>
        private void pointBtn_Click(object sender, EventArgs e)
        {
            if (_isAuto) return;
            TableCell btn = sender as TableCell;
            int index = this.extCells.ToList().IndexOf(btn);
            using (NumericBox nb = new NumericBox())
            {
                nb.Value = sysUnit.ConvertFromCelsius(this.currentCalShowData.CalPoints[index]);
                // The box edits with 3 decimals, but an accepted value is rounded and shown with
                // the controller's decimals plus one.
                nb.Decimals = 3;
                double low = controller.SetpointLower;
                double upper = controller.SetpointUpper;
                nb.LowLimit = low - TemperatureUnit.ConvertDiffFromCelsius(5, sysUnit);
                nb.HighLimit = upper + TemperatureUnit.ConvertDiffFromCelsius(5, sysUnit);
                nb.Title = StringsManager.GetString("ATC_Calibration_TempField_ExtRef");
                nb.Message = string.Format("({0}~{1}){2}", TextConverter.Format(nb.LowLimit, 3), TextConverter.Format(nb.HighLimit, 3), sysUnit.Name);

                if (nb.ShowDialog() == DialogResult.OK && btn != null)
                {
                    float limit = this.sysUnit.ConvertFromCelsius(this.setpoints[index]);
                    //百分之十的误差
                    if (!float.IsNaN(limit) && Math.Abs(nb.ValueF - limit) / TemperatureUnit.ConvertDiffFromCelsius(Math.Abs(upper - low), sysUnit) > 0.10d)
                    {

                        IMessageBox.Show(StringsManager.GetString("ATC_Calibration_IndicationCorrection_ValueError"),
                                   this.Title,
                                    MessageBoxButtons.OK,
                                  MessageBoxIcon.Warning);
                    }
                    else
                    {
                        this.currentCalShowData.CalPoints[index] = sysUnit.ConvertToCelsius((float)Math.Round(nb.ValueF, controller.Decimals + 1));
                        btn.Text = TextConverter.Format(sysUnit.ConvertFromCelsius(this.currentCalShowData.CalPoints[index]), controller.Decimals+1, false);
                    }
                }
            }        
        }

        /// <summary>
        /// 保存校准工具栏[保存]按钮，保存设定的数据。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBtnSave_Click(object sender, EventArgs e)
        {
            // Manual mode parses every table cell as a number in the display unit, so an empty or
            // non-numeric cell fails the parse and aborts with the data-error message. Automatic
            // mode copies the captured arrays, and only this mode fills the display values.
            if (this.currentCalShowData != null)
            {
                float[] savecalp = new float[this.setpoints.Length];
                float[] saveacup = new float[this.setpoints.Length];
                float[] savedisplays = new float[this.setpoints.Length];
                try
                {
                    if (!_isAuto)
                    {
                        
                    //将表中的数据取出
                    for (int i = 0; i < this.setpoints.Length; i++)
                    {
                        savecalp[i] = sysUnit.ConvertToCelsius(float.Parse(this.extCells[i].Text));
                        saveacup[i] = sysUnit.ConvertToCelsius(float.Parse(this.intCells[i].Text));
                    }
                    }
                    else
                    {
                        Array.Copy(extRefs,savecalp,savecalp.Length);
                        Array.Copy(intRefs, saveacup, saveacup.Length);
                        Array.Copy(displayRefs, savedisplays, displayRefs.Length);
                    }
                }
                catch
                {
                    IMessageBox.Show(StringsManager.GetString("ATC_Calibration_TempField_MsgDataError"), this.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Resetting calIndex keeps the live handlers from touching the table during or
                // after saving.
                this.calIndex = -1;
                bool succeeded = true;
                bool isBreak = false;
                // isBreak is set when the operator cancelled the naming dialog, and then no
                // failure message is shown.
                succeeded &= this.SaveAsCalibration(savecalp, saveacup, savedisplays,out isBreak);
                if (succeeded)
                {
                    IMessageBox.Show(StringsManager.GetString("ATC_Calibration_Msg_SaveSuccess"),
                                  StringsManager.GetString("ATC_Services_Calibration"),
                                   MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    // Setting DialogResult closes the modal form with OK.
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    if (!isBreak)
                    {
                        IMessageBox.Show(StringsManager.GetString("ATC_Calibration_Msg_SaveFailed"),
                                                    StringsManager.GetString("ATC_Services_Calibration"),
                                                     MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                // Leaves the Save button enabled and Stop hidden, so a failed or abandoned save
                // can be tried again.
                this.toolBar.BottomButton.Image = ALVENEX.Resources.ImagesManager.File_Save;
                this.toolBar.BottomButton.Enabled = true;
                this.btnStop.Visible = false;
            }
        }

        /// <summary>
        /// 另存为工况数据。
        /// </summary>
        /// <param name="cal">校准点</param>
        /// <param name="acu">实际值</param>
        /// <returns>是否保存成功</returns>
        private bool SaveAsFound(float[] cal, float[] acu)
        {
            DateTime date = DateTimeEx.Now.DateTime;
            try
            {
                // The label text is the calibration date. If it cannot be parsed, the current time
                // is used instead.
                date = DateTime.Parse(this.lblCalDate.Text);
            }
            catch { }
            ControllerPVAsFoundData afData = new ControllerPVAsFoundData(cal, acu, date);
            // The sensor name and serial number are recorded only when both the channel's
            // temperature parameters and its sensor exist.
            if (ExternalReferenceChannel.Entity.TemperatureParams != null && ExternalReferenceChannel.Entity.TemperatureParams.Sensor != null)
            {
                afData.ExtSensorName = ExternalReferenceChannel.Entity.TemperatureParams.SensorName;
                afData.ExtSensorSN = ExternalReferenceChannel.Entity.TemperatureParams.Sensor.Sn;
            }

            return ControllerPVAsFoundData.Save(afData, this.role);
        }

        /// <summary>
        /// 保存温度校准数据
        /// </summary>
        /// <param name="calp"></param>
        /// <param name="acup"></param>
        /// <param name="displays"></param>
        /// <param name="isUserAbandon"></param>
        /// <returns></returns>
        private bool SaveAsCalibration(float[] calp, float[] acup, float[] displays,out bool isUserAbandon)
        {
            // The date comes from the label, and a parse failure falls back to today. The
            // calibration record is always built in Celsius.
            isUserAbandon = false;
            DateTime date = DateTimeEx.Now.Date;
            try
            {
                date = DateTime.Parse(this.lblCalDate.Text);
            }
            catch
            {
                date = DateTimeEx.Now.Date;
            }

            // The User role splits on _isSaveLocal: saving locally asks for a name, operator and
            // note, and cancelling that dialog reports the save as abandoned rather than failed.
            if (this.role == CalibrationRole.User)
            {
                if (_isSaveLocal)
                {
                    CalibrationDataInfo calData = new CalibrationDataInfo(Guid.NewGuid(),
                                                                          DataType.SelfCalibration,
                                                                           string.Empty, string.Empty, string.Empty, new byte[0],
                                                                           DateTimeEx.Now.Date);

                    using (CalibrationDataSaveForm form = new CalibrationDataSaveForm())
                    {
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            calData.Name = form.DataName;
                            calData.Operator = form.Operator;
                            calData.Note = form.DataNote;
                        }
                        else
                        {
                            isUserAbandon = true;
                            return false;
                        }
                    }

                    bool succeeded = false;
                    //将校准数据保存至控制器
                    ControllerCalibrationData cal = new ControllerCalibrationData((ushort)TemperatureUnit.C.Id, calp, acup, displays, date);
                    // An automatic run writes absolute values and counts as successful only if the
                    // read-back datagram matches byte for byte. A manual save writes an increment
                    // and is not read back.
                    if (this._isAuto)
                    {
                       succeeded = Controller.Commands.SetSelfCalibrationAbsolute(cal, role);
                        //验证是否校准成功
                        ControllerCalibrationData reCal = null;
                        Controller.Commands.GetSelfCalibrationFinally(out reCal,this.role);
                        succeeded = succeeded && reCal != null && Controller.ArrayByteEqual(reCal.Datagram, cal.Datagram);
                    }
                    else
                    {
                        succeeded = Controller.Commands.SetSelfCalibrationIncrement(cal );
                    }
                    //将校准数据保存至本机
                    if (succeeded)
                    {
                        ControllerCalibrationData data = null;
                      // The datagram saved locally is the one read back from the device under the
                      // User role, not the one built here.
                      if (!Controller.Commands.GetSelfCalibrationFinally(out data, CalibrationRole.User) || data == null)
                          return false;
                        calData.IndicationData = data.Datagram;
                        // The new record is saved first and then looked up by its Id. Its row id
                        // becomes the selected calibration, which needs at least one header to be
                        // returned.
                        TempCalibrationDataMgr.AddCalDataInfo(calData);
                        //由于以前代码设计原因，导致索引号逻辑混乱，在再次修改中设计了一个简单办法解决上面问题
                        //即先保存，然后使用序列号获取其原始编号，最后将其原始编号设置为选中的编号。
                        CalibrationHeader calHeader = TempCalibrationDataMgr.GetCalibrationDataHeader(calData.Id)[0];
                        ControllerCalibrationSetting.UsedCalibrationRowid = calHeader.Rowid;
                        ControllerCalibrationSetting.UserCalibrated = false;
                        return true;
                    }
                }
                else
                {
                    // A User save that is not kept locally uses the same write rules, and on
                    // success marks UserCalibrated true.
                    bool succeeded = false;
                    ControllerCalibrationData cal = new ControllerCalibrationData((ushort)TemperatureUnit.C.Id, calp, acup, displays, date);
                    if (this._isAuto)
                    {
                        succeeded = Controller.Commands.SetSelfCalibrationAbsolute(cal,role);
                        //验证是否校准成功
                        ControllerCalibrationData reCal = null;
                        Controller.Commands.GetSelfCalibrationFinally(out reCal,this.role);
                        succeeded = succeeded && reCal != null && Controller.ArrayByteEqual(reCal.Datagram, cal.Datagram);
                    }
                    else
                    {
                        succeeded = Controller.Commands.SetSelfCalibrationIncrement(cal);
                    }
                    if (succeeded)
                    {
                        // A customer calibration that is not kept on the instrument marks
                        // UserCalibrated true. The locally saved path above marks it false.
                        ControllerCalibrationSetting.UserCalibrated = true;
                        return true;
                    }
                }
            }
            else
            {
                // Other roles always write absolute values. On a successful write, every local
                // calibration record is deleted before the read-back check, so the deletion
                // happens even if the check then fails.
                ControllerCalibrationData cal = new ControllerCalibrationData((ushort)TemperatureUnit.C.Id, calp, acup, displays, date);
                if (Controller.Commands.SetSelfCalibrationAbsolute(cal, role))
                {
                    TempCalibrationDataMgr.DeleteAll();
                    ControllerCalibrationData reCal = null;
                    Controller.Commands.GetSelfCalibrationFinally(out reCal, this.role);
                    if (reCal != null && Controller.ArrayByteEqual(reCal.Datagram, cal.Datagram))
                    {                      
                        return true;
                    }
                }
            }
          
            // Reached when any write or read-back check fails.
            return false;
        }

        /// <summary>
        /// 获取特定长度数组。
        /// </summary>
        /// <param name="length">数组长度</param>
        /// <returns>数组</returns>
        private static float[] GetEmtryFloats(int length)
        {
            // Fills the array with NaN, which the form treats as "no value". Length 3 gives three
            // NaNs; length 0 gives an empty array.
            List<float> values = new List<float>();

            for (int i = 0; i < length; i++)
            {
                values.Add(float.NaN);
            }

            return values.ToArray();
        }

        /// <summary>
        /// 格式化日期。
        /// </summary>
        /// <param name="calData">实时数据。</param>
        /// <returns>格式化的日期。</returns>
        internal static string FormatCalDate(ControllerCalibrationData calData)
        {
            // A null record gives the dashed placeholder instead of a date.
            string str = ControllerPVCorrectForm.NotExistString;

            if (calData != null)
            {
                str = DateTimeEx.ToDateString(calData.Date.DateTime);
            }

            return str;
        }

        #endregion

        /// <summary>
        /// 关闭窗口事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ControllerPVCorrectForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on every close, including cancel and successful save. It detaches the live
            // handlers and puts the controller back on the internal temperature reference.
            RegisterEvents(false);
            controller.SetControlTemperatureReference(TemperatureReference.Int);
        }

    }
}
