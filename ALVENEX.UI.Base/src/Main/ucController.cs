/*
 * Shows the temperature controller's live state in one panel and lets the user act on it.
 * Controller and external reference channel events come in through RegisterEvents, and each
 * handler passes its UI work to UIHelper.UIThread before it touches labels, colours, the standby
 * button or the view mode. Taps on the labels and buttons open dialogs that change the setpoint,
 * start or stop control, or pick and inspect the external reference sensor. Layout is handed to a
 * ControllerView that is created lazily for the current ViewMode. Changing ViewMode drops that
 * view, and painting, ResumeLayout and the sub-window count all read the View property, which
 * rebuilds it on the next access.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Text;

using SelreFen.OS;
using SelreFen.Conversion;
using SelreFen.Formulae;
using SelreFen.IO.Profile;
using SelreFen.IO.Log;
using SelreFen.Application.Core;
using SelreFen.Application.ExceptionV2;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Enums;

using ALVENEX.Core;
using ALVENEX.Core.ControllerCalibration;
using ALVENEX.Core.Settings;
using ALVENEX.Core.Module;
using ALVENEX.Resources;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Controller;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Base.Main.ControllerViews;

namespace ALVENEX.UI.Base.Main
{
    /// <summary>
    /// 控制器子窗口主视图类
    /// </summary>
    public partial class ucController : ucUserControl
    {
        // 定时次数
        private long tickCounter = 0;
        // 冰点预加热抖动次数
        private int preheatingShakeTimes = 0;
        /// <summary>
        /// Set once the external channel has been seen online and the dual layout applied.
        /// OnPRTOnlineChanged checks it so repeated online notifications do not force the layout
        /// back to Dual, and clears it when the channel goes offline.
        /// </summary>
        private bool noIsOnline = false;
        /// <summary>
        /// Re-entry guard for btnControl_Click: while one start/stop request is being handled,
        /// including its message box, further taps are ignored.
        /// </summary>
        private bool _EntryFlag = false;
        
        /// <summary>
        /// 获取控制器子窗口的控制器类
        /// </summary>
        internal Controller Controller
        {
            get { return controller; }
        }

        /// <summary>
        /// 获取控制器子窗口的菜单类
        /// </summary>
        public ucControllerMenu Menu
        {
            get { return menu; }
        }
        
        /// <summary>
        /// 控制器类对象
        /// </summary>
        private Controller controller = Controller.Entity;
        /// <summary>
        /// 子窗口菜单对象
        /// </summary>
        private ucControllerMenu menu = new ucControllerMenu();
        

        /// <summary>
        /// 构造函数
        /// </summary>
        public ucController()
        {
            // Runs first so the labels and buttons exist before anything below uses them,
            // including the view built from this panel.
            InitializeComponent();

            // 视图类的初次访问
            this.View = ControllerViewManager.GetView(this.ViewMode, this);

            // Layout stays suspended while images and handlers are set. The matching
            // ResumeLayout(false) at the end goes through the override below, which also calls
            // View.RelayOut.
            this.SuspendLayout();
            this.btnItem.Image = this.controller.Image;
            this.lblOptions.Image = ImagesManager.Ch_Int_Item;
            this.lblExtOptions.Image = ImagesManager.Ch_Ext_Item;

            // The unit label's tap handler is attached here rather than in the designer code;
            // lblRefUnit reaches the same editor through lblRefUnit_Click.
            this.lblUnit.Tapped += new EventHandler(this.lblUnit_Click);
            // menu comes from its field initializer, so its items already exist here. The display
            // item toggles the layout, and the manual-control item's handler is empty.
            this.menu.menuDisplay.Tapped += new EventHandler(this.OnMenuDisplayClick);
            this.menu.menuDisplay.Image = ImagesManager.Menu_Collapse;
            this.menu.menuManualControl.Tapped += new EventHandler(this.OnMenuManualControlClick);

            // Subscribing may call OnControllerInitialized at once if the controller finished
            // initializing earlier, so the labels can be filled during construction.
            this.RegisterEvents(true);
            // Runs the params handler once with the channel's current parameters, so the reference
            // sensor name and the reference selection match the channel before any change event
            // arrives.
            this.Ext_OnExtChannelParamsChanged(ExternalReferenceChannel.Entity, ExternalReferenceChannel.Entity.TemperatureParams);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 重写绘制函数
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Draws into an off-screen bitmap of the control's size and copies it with one
            // DrawImage call, so the background, border and view drawing appear together rather
            // than as separate visible steps.
            Bitmap formImage = new Bitmap(this.Width, this.Height);
            Graphics gSrc = Graphics.FromImage(formImage);
            gSrc.Clear(this.BackColor);

            // Only the top edge is drawn as a border: one line across the full width at y = 0.
            if (this.Border)
            {
                Pen borderPen = new Pen(this.BorderColor, this.BorderWidth);

                gSrc.DrawLine(borderPen, 0, 0, this.Width, 0);

                borderPen.Dispose();
            }

            // The view draws its own content onto the same buffer. Reading View here recreates the
            // view after a ViewMode change.
            if (this.View != null) this.View.OnDraw(gSrc);

            e.Graphics.DrawImage(formImage, 0, 0);

            // The Graphics and the bitmap are created for each paint and disposed here; nothing is
            // kept between paints.
            gSrc.Dispose();
            formImage.Dispose();
        }
        /// <summary>
        /// 子窗口记数
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            // Sends the new parent window this panel's handle and its view's sub-window count so
            // the parent can lay out again. Nothing is sent when the panel is removed from its
            // parent.
            if (this.Parent != null)
                Native.SendMessage(this.Parent.Handle, WM.RELAYOUT_MDICLIENT_NOTIFY, this.Handle, (IntPtr)this.SubWndCount);

            base.OnParentChanged(e);
        }
        /// <summary>
        /// 事件注册
        /// </summary>
        private void RegisterEvents(bool bRegister)
        {
            // Event wiring is skipped at design time, so the designer does not touch the
            // controller and channel singletons.
            if (!Utility.IsDesignTime)
            {
                // Each subscription is removed before it is added, so calling this with true more
                // than once still leaves one handler per event instead of duplicate UI updates.
                if (bRegister)
                {
                    // 内部参考温度
                    this.controller.OnPVValueChanged -= new OnPVValueChangedEventHandler(this.controller_OnPVValueChanged);
                    this.controller.OnPVValueChanged += new OnPVValueChangedEventHandler(this.controller_OnPVValueChanged);
                    this.controller.OnPVUnitChanged -= new OnPVUnitChangedEventHandler(this.controller_OnPVUnitChanged);
                    this.controller.OnPVUnitChanged += new OnPVUnitChangedEventHandler(this.controller_OnPVUnitChanged);
                    this.controller.OnControllingStatusChanged -= new OnControllingStatusChangedEventHandler(this.controller_OnControllingStatusChanged);
                    this.controller.OnControllingStatusChanged += new OnControllingStatusChangedEventHandler(this.controller_OnControllingStatusChanged);

                    // 内部参考设定温度
                    this.controller.OnTargetArrivalChanged -= controller_OnTargetArrivalChanged;
                    this.controller.OnTargetArrivalChanged += controller_OnTargetArrivalChanged;
                    this.controller.OnTargetValueChanged -= controller_OnTargetValueChanged;
                    this.controller.OnTargetValueChanged += controller_OnTargetValueChanged;
                    this.controller.OnResolutionChanged -= controller_OnResolutionChanged;
                    this.controller.OnResolutionChanged += controller_OnResolutionChanged;
                    this.controller.OnSetpointLimitsChanged -= controller_OnSetpointLimitsChanged;
                    this.controller.OnSetpointLimitsChanged += controller_OnSetpointLimitsChanged;
                    this.controller.OnReferenceChanged -= controller_OnReferenceChanged;
                    this.controller.OnReferenceChanged += controller_OnReferenceChanged;
                    // 外部参考温度
                    ExternalReferenceChannel.Entity.OnPVStabledChanged -= OnExPVStabledChanged;
                    ExternalReferenceChannel.Entity.OnPVStabledChanged += OnExPVStabledChanged;
                    ExternalReferenceChannel.Entity.OnSensorSelectionUINotify -= OnExUserSensorOnline;
                    ExternalReferenceChannel.Entity.OnSensorSelectionUINotify += OnExUserSensorOnline;
                    ExternalReferenceChannel.Entity.OnExtSensorDisplayChanged -= Ext_OnSensorDisplayChanged;
                    ExternalReferenceChannel.Entity.OnExtSensorDisplayChanged += Ext_OnSensorDisplayChanged;
                    ExternalReferenceChannel.Entity.OnlineStatusChanged -= OnPRTOnlineChanged;
                    ExternalReferenceChannel.Entity.OnlineStatusChanged += OnPRTOnlineChanged;
                    ExternalReferenceChannel.Entity.OnSmartSensorInfoAbnormalUINotify -= OnSmartAbnormal;
                    ExternalReferenceChannel.Entity.OnSmartSensorInfoAbnormalUINotify += OnSmartAbnormal;
                    ExternalReferenceChannel.Entity.OnExtChannelParamsChanged -= Ext_OnExtChannelParamsChanged;
                    ExternalReferenceChannel.Entity.OnExtChannelParamsChanged += Ext_OnExtChannelParamsChanged;
                    ExternalReferenceChannel.Entity.OnPVUnitChanged -= Ext_OnPVUnitChanged;
                    ExternalReferenceChannel.Entity.OnPVUnitChanged += Ext_OnPVUnitChanged;
                    ExternalReferenceChannel.Entity.OnPVValueOverranged -= Ext_OnPVValueOverranged;
                    ExternalReferenceChannel.Entity.OnPVValueOverranged += Ext_OnPVValueOverranged;

                    // If initialization has already finished, the handler is also called directly,
                    // so the panel never misses the result whichever comes first; the event then
                    // brings the board's loss and return after start-up.
                    Controller.OnControllerInitialized -= new Controller.OnControllerInitializedHandle(this.OnControllerInitialized);
                    Controller.OnControllerInitialized += new Controller.OnControllerInitializedHandle(this.OnControllerInitialized);
                    // Passes on IsControllerInitializedOk, so an initialization that failed before
                    // this call still puts the panel into its placeholder state.
                    if (Controller.IsControllerInitializeFinished)
                        this.OnControllerInitialized(Controller.IsControllerInitializedOk);
                }
                else
                {
                    this.controller.OnPVValueChanged -= new OnPVValueChangedEventHandler(this.controller_OnPVValueChanged);
                    this.controller.OnPVUnitChanged -= new OnPVUnitChangedEventHandler(this.controller_OnPVUnitChanged);
                    this.controller.OnControllingStatusChanged -= new OnControllingStatusChangedEventHandler(this.controller_OnControllingStatusChanged);
                    // 内部参考设定温度
                    this.controller.OnTargetArrivalChanged -= controller_OnTargetArrivalChanged;
                    this.controller.OnTargetValueChanged -= controller_OnTargetValueChanged;
                    this.controller.OnResolutionChanged -= controller_OnResolutionChanged;
                    this.controller.OnSetpointLimitsChanged -= controller_OnSetpointLimitsChanged;
                    this.controller.OnReferenceChanged -= controller_OnReferenceChanged;

                    // 外部参考温度
                    ExternalReferenceChannel.Entity.OnPVStabledChanged -= OnExPVStabledChanged;
                    ExternalReferenceChannel.Entity.OnSensorSelectionUINotify -= OnExUserSensorOnline;
                    ExternalReferenceChannel.Entity.OnlineStatusChanged -= OnPRTOnlineChanged;
                    ExternalReferenceChannel.Entity.OnSmartSensorInfoAbnormalUINotify -= OnSmartAbnormal;
                    ExternalReferenceChannel.Entity.OnExtChannelParamsChanged -= Ext_OnExtChannelParamsChanged;
                    ExternalReferenceChannel.Entity.OnPVUnitChanged -= Ext_OnPVUnitChanged;
                    ExternalReferenceChannel.Entity.OnPVValueOverranged -= Ext_OnPVValueOverranged;
                }
            }
        }
        private void lblUnit_Click(object sender, EventArgs e)
        {
            // Opens the editor for the system temperature unit; taps on lblRefUnit land here as
            // well.
            TemperatureUnitsEditor.EditSystemTemperatureUnit();
        }

        /// <summary>
        /// 外部参考温度通道单位改变事件
        /// </summary>
        private void Ext_OnPVUnitChanged(IChannel ch, Unit unit)
        {
            // The text is read from the channel's UnitName; the unit argument is not used.
            UIHelper.UIThread(this, delegate()
            {
                lblRefUnit.Text = ExternalReferenceChannel.Entity.UnitName;
            });
        }

        /// <summary>
        /// 外部参考温度通道温度超出量程时的事件
        /// </summary>
        /// <param name="ch"></param>
        /// <param name="isOverrange"></param>
        private void Ext_OnPVValueOverranged(IChannel ch, bool isOverrange)
        {
            UIHelper.UIThread(this, delegate()
            {
                // The channel's IsPVOverRange property decides the branch; the isOverrange
                // argument is not read.
                if (ExternalReferenceChannel.Entity.IsPVOverRange)
                {
                    this.lblExtPV.ForeColor = Color.Red;

                    // Over range turns the external reading red and starts the audible alarm.
                    // Leaving over range stops the alarm before the colour is restored.
                    Sound.StartOverRangeAlarm();
                }
                else
                {
                    Sound.StopOverRangeAlarm();
                    // The restored colour is highlight while the internal sensor is the reference
                    // or the target has not been reached. It is the stabled colour only when the
                    // external reference is in control and the target is reached.
                    this.lblExtPV.ForeColor = (this.controller.IsInternalReference || !this.controller.TargetArrived) ? ThemesManager.Theme.HighlightTextClr : ThemesManager.Theme.StabledTextClr;
                }
            });
        }
        /// <summary>
        /// 外部参考温度稳定状态改变事件
        /// </summary>
        private void OnExPVStabledChanged(IChannel ch, bool bStabled)
        {
            UIHelper.UIThread(this, delegate()
            {
                // The stabled icon next to the external reading shows only while
                // IsInternalReference is true and the channel reports PVStabled; otherwise it is
                // cleared. The bStabled argument is not read.
                if (!this.controller.IsInternalReference)
                {
                    this.lblExRefStabled.Image = null;
                }
                else
                {
                    this.lblExRefStabled.Image = ExternalReferenceChannel.Entity.PVStabled ? ImagesManager.MainScreen_Stabled : null;
                }
            });
        }

        /// <summary>
        /// Handles both outcomes of controller initialization: true fills the panel from the
        /// controller and false shows placeholders. Either way the external reference state and the
        /// calibration check follow.
        /// </summary>
        private void OnControllerInitialized(bool bInitialized)
        {
            UIHelper.UIThread(this, delegate()
            {
                // On success each controller handler is replayed with the controller's current
                // values, so the labels match its state whichever events fired before this panel
                // subscribed.
                if (bInitialized)
                {
                    this.SuspendLayout();

                    // The setpoint icon shows whether setpoint limits are enabled, the same choice
                    // controller_OnSetpointLimitsChanged makes later.
                    this.lblSetPoint.Image = this.controller.SetpointLimits.Enabled ? ImagesManager.SetpointLimited : ImagesManager.MainScreen_SetPoint;
                    // The standby button is made visible on success and hidden on failure, so the
                    // start/stop control appears only with an initialized controller.
                    this.btnStandby.Visible = true;
                    this.controller_OnPVUnitChanged(this.controller, this.controller.Unit);
                    this.controller_OnControllingStatusChanged(this.controller, this.controller.Status);
                    this.controller_OnTargetArrivalChanged(this.controller, this.controller.TargetArrived);
                    this.controller_OnTargetValueChanged(this.controller, this.controller.TargetValue);
                    this.controller_OnResolutionChanged(this.controller, this.controller.Digits, this.controller.Decimals);

                    this.lblUnit.Text = this.controller.UnitName;
                    // Goes through the ResumeLayout override, so the current view is laid out
                    // again with the refreshed texts.
                    this.ResumeLayout(true);

                    // Both branches fall back to the single layout. OnPRTOnlineChanged below may
                    // switch to dual, but only if the external channel is online and noIsOnline is
                    // still clear.
                    this.ViewMode = ControllerViewMode.Single;
                }
                else
                {
                    // On failure the setpoint icon, unit and stabilization time are cleared and
                    // the standby button is hidden.
                    this.lblSetPoint.Image = null;
                    this.btnStandby.Visible = false;
                    this.lblUnit.Text = string.Empty;     // 单位
                    // Placeholder shown when controller initialization failed or the board was lost.
                    this.lblPV.Text = "------";    //温度显示   
                    this.lblTime.Text = string.Empty;  // 稳定计时

                    this.ViewMode = ControllerViewMode.Single;
                }

                // Runs in both branches to bring the external reference layout and its unit label
                // in line with the channel's current online state.
                OnPRTOnlineChanged(ExternalReferenceChannel.Entity, ExternalReferenceChannel.Entity.IsOnline);
                this.lblRefUnit.Text = ExternalReferenceChannel.Entity.UnitName;

                CalibrationDataInfo info_save;
                bool isTPWriteOper;
                // CheckTemperatureFieldCalibrationIsSame reports a calibration data mismatch and
                // returns, through out parameters, the saved data and a write-operation flag. Only
                // a Yes answer passes both to DoTempCalibrationDataRestore. This check runs after
                // every initialization result, successful or not.
                bool isTemperatureFieldCalibrationIsSame = controller.CheckTemperatureFieldCalibrationIsSame(out info_save,out isTPWriteOper);
                if (isTemperatureFieldCalibrationIsSame == false)
                {
                    if(IMessageBox.Show(StringsManager.GetString("ATC_Calibration_Temp_Msg_AskDiffCalData"),
                         StringsManager.GetString("ATC_Services_Calibration"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        controller.DoTempCalibrationDataRestore(info_save, isTPWriteOper);
                    }
                }
            });
        }
        // 当前控制器通过参数buffer对象通知当前控制器状态信息
        private void controller_OnPVValueChanged(IChannel ch, params double[] value)
        {
            // 判断预加热是否已经shake过了
            bool isPreheatShake;
            //BLE连接时，进行预加热设置后没有下status值,以下判断为真
            if(Controller.Entity.ControllerType == ControllerType.LowTemperatureDryBlock
                && Controller.Entity.Livedata.Status == ControlStatus.Maintenance
                && Controller.Entity.Livedata.CompressorBodyTemperature  <= Controller.Entity.Livedata.HeatingPieceTarget-2
                && Controller.Entity.Livedata.HeatingPiecePwm > 0.0001)
            {
                // 表示正在预加热过程中并且需要shake
                isPreheatShake = false;
            }
            else
            {
                // 初始状况下，认为该阶段已经shake过
                isPreheatShake = true;
            }

            // preheatingShakeTimes counts consecutive PV updates in which the condition above
            // holds and drops to 0 at the first update where it fails. Example: a low-temperature
            // dry block in Maintenance with heating piece target 20, compressor body 17.5 (17.5 <=
            // 18) and PWM 0.3 adds one on each update.
            if (true != isPreheatShake)
            {
                preheatingShakeTimes++;
            }
            else
            {
                preheatingShakeTimes = 0;
            }

            // The counter is updated on the calling thread before the UI work is handed over; the
            // delegate only reads it.
            UIHelper.UIThread(this, delegate()
            {
                // 持续预加热时显示预加热提示
                if (preheatingShakeTimes > 40)
                {
                    // The preheating hint appears only after more than 40 consecutive matching
                    // updates, that is on the 41st, so a short match does not flash the text. It
                    // disappears on the next update that resets the count.
                    this.lblCurrentState.Text = StringsManager.GetString("ATC_Compressor_Preheating");
                }
                else
                {
                    this.lblCurrentState.Text = string.Empty;
                }

                // The internal reading uses IntRefTemperatureText here, while
                // controller_OnResolutionChanged writes PVText into the same label.
                this.lblPV.Text = controller.IntRefTemperatureText;
                this.btnStandby.Status = this.controller.StatusFurnace;
                // Progress and fan speed are left unchanged while the furnace status is Measuring.
                if (this.btnStandby.Status != ControlFurnaceStatus.Measuring)
                {
                    // Progress and fan speed are copied only when Livedata.TickCounter differs
                    // from the value saved at the last copy. Example: events at ticks 120, 120 and
                    // 121 copy on the first and third only.
                    if (this.controller.Livedata.TickCounter != this.tickCounter)
                    {
                        this.btnStandby.Progress = this.controller.OutputPowerPercent;
                        this.btnStandby.FanSpeed = this.controller.FanSpeedPercent;
                        this.tickCounter = this.controller.Livedata.TickCounter;
                    }
                }
                
                // lblExtPV is written only here, and lblTime only here and in the failure path of
                // OnControllerInitialized, so both refresh at the controller's PV event rate.
                this.lblExtPV.Text = ExternalReferenceChannel.Entity.PVText;
                this.lblTime.Text = this.controller.StabledTimeText;
                this.lblTime.ForeColor = this.controller.TargetArrived ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.InfoTextClr;
            });
        }
        // 温度是否到达设置的温度点
        private void controller_OnTargetArrivalChanged(BaseChannel ch, bool isArrival)
        {
            // The arrival sound plays on the calling thread before the UI work, and only when the
            // target is reached, not when it is lost.
            if (isArrival) Sound.Prompt();
            UIHelper.UIThread(this, delegate()
            {
                // The label of the sensor that is the control reference shows arrival: stabled
                // colour once reached, highlight before. The other label always uses highlight.
                // Either label turns to the error colour while its own channel is over range.
                if (this.controller.TempReference == TemperatureReference.Int)
                {
                    this.lblPV.ForeColor = Controller.Entity.IsPVOverRange ? ThemesManager.Theme.ErrorTextClr : (isArrival ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.HighlightTextClr);
                    this.lblExtPV.ForeColor = ExternalReferenceChannel.Entity.IsPVOverRange ? ThemesManager.Theme.ErrorTextClr : ThemesManager.Theme.HighlightTextClr;
                }
                else
                {
                    this.lblExtPV.ForeColor = ExternalReferenceChannel.Entity.IsPVOverRange ? ThemesManager.Theme.ErrorTextClr : (isArrival ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.HighlightTextClr);
                    this.lblPV.ForeColor = Controller.Entity.IsPVOverRange ? ThemesManager.Theme.ErrorTextClr : ThemesManager.Theme.HighlightTextClr;
                }

            });
        }
        // 温度切换时，整体界面内部更新
        private void controller_OnPVUnitChanged(IChannel ch, Unit unit)
        {
            UIHelper.UIThread(this, delegate()
            {
                // Rewrites both the unit name and the setpoint text from the controller; the ch
                // and unit arguments are not read.
                this.lblUnit.Text = this.controller.UnitName;
                this.lblSetPoint.Text = this.controller.TargetValueText;
            });
        }


        // 控制器控温状态改变时的事件处理函数
        private void controller_OnControllingStatusChanged(Controller sender, ControlStatus status)
        {
            UIHelper.UIThread(this, delegate()
            {
                // Only the standby button depends on the control status. It takes the furnace
                // status from the sender rather than from the status argument.
                this.btnStandby.Status = sender.StatusFurnace;
            });
        }

        // 分辨率改变时设定温度的数值更新
        private void controller_OnResolutionChanged(IChannel ch, int digits, int decimials)
        {
            UIHelper.UIThread(this, delegate()
            {
                // Reformats both the setpoint and the internal reading from the controller's
                // current texts; the digits and decimals arguments are not read.
                this.lblSetPoint.Text = this.controller.TargetValueText;
                this.lblPV.Text = this.controller.PVText;
            });
        }

        // 当控制器设置值改变时的处理函数
        private void controller_OnTargetValueChanged(IChannel ch, double target)
        {
            UIHelper.UIThread(this, delegate()
            {
                // The text is read again from TargetValueText rather than formatted from the
                // target argument.
                this.lblSetPoint.Text = this.controller.TargetValueText;
            });
        }

        /// <summary>
        /// 控制器设定值限制改变事件
        /// </summary>
        private void controller_OnSetpointLimitsChanged(Controller sender, SetpointLimits setpointLimits)
        {
            UIHelper.UIThread(this, delegate()
            {
                // Same icon choice as in OnControllerInitialized: the limited icon when limits are
                // enabled, the plain setpoint icon otherwise.
                if (setpointLimits.Enabled)
                {
                    this.lblSetPoint.Image = ImagesManager.SetpointLimited;
                }
                else
                {
                    this.lblSetPoint.Image = ImagesManager.MainScreen_SetPoint;
                }
            });
        }

        /// <summary>
        /// 控制器温度参考状态改变事件
        /// </summary>
        private void controller_OnReferenceChanged(Controller sender, TemperatureReference refType)
        {
            // After a reference change the view is laid out again through the ResumeLayout
            // override, with no matching SuspendLayout. The setpoint is then checked against the
            // limits that now apply.
            UIHelper.UIThread(this, delegate()
            {
                // 当参考改变时更新一次访问图类，且完成窗口正确的布局
                this.ResumeLayout(true);

                // 设定值超限时提示
                if ((this.controller.TargetValue < this.controller.SetpointLower)
                  || (this.controller.TargetValue > this.controller.SetpointUpper))
                {
                    // A target outside SetpointLower..SetpointUpper stops control with SetMeasure
                    // before the error is shown. Example: limits -30 to 140 and target 150 leave
                    // control and show the message; a target equal to a limit stays in control.
                    this.controller.SetMeasure();
                    IMessageBox.Show(StringsManager.GetString("ATC_Msg_SetpointOverRange"), StringsManager.GetString("ATC_SetPoint"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            });
        }

        /// <summary>
        /// 外部参考温度通道在线状态改变事件
        /// </summary>
        private void OnPRTOnlineChanged(ExternalReferenceChannel ch, bool isOnline)
        {
            UIHelper.UIThread(this, delegate()
            {
                 // Going online with the flag clear switches to dual and shows the sensor name
                 // once. Further online notifications while the flag is set change nothing. The
                 // decision reads ch.IsOnline, not the isOnline argument.
                 if (ch.IsOnline && !noIsOnline)
                {
                    noIsOnline = true;
                    this.ViewMode = ControllerViewMode.Dual;
                    this.lblRefSensorName.Text = string.Format("{0}", ch.Name);
                }
                else
                {
                    
                    if (!ch.IsOnline)
                    {
                        noIsOnline = false;
                        // Assigning Dual and then Single guarantees at least one real ViewMode
                        // change whatever the current mode, so the view is rebuilt and the parent
                        // is asked to lay out again. Assigning Single alone would do nothing when
                        // the mode is already Single.
                        this.ViewMode = ControllerViewMode.Dual;
                        this.ViewMode = ControllerViewMode.Single;
                        // Closes any open external sensor selection or smart sensor check window,
                        // since the channel they concern is now offline.
                        CloseExUserSensorOnline();
                    }
                    
                }
      

            });
        }

        /// <summary>
        /// 外部参考温度通道变量改变事件
        /// </summary>
        /// <param name="ch"></param>
        /// <param name="config"></param>
        private void Ext_OnExtChannelParamsChanged(ExternalReferenceChannel ch, ExternalRefTemperatureParams config)
        {
            UIHelper.UIThread(this, delegate()
            {
                // The sensor name is shown even when the channel is not available; the expiry
                // check and the reference selection run only when IsAvailable is true.
                this.lblRefSensorName.Text = string.Format("{0}", ch.Name);
                if (ch.IsAvailable)
                {
                    // Warns when ValidityTimeEnd is before midnight at the start of today, so a
                    // validity ending at any time today or later gives no warning. The warning
                    // does not stop the reference selection below.
                    if (DateTime.Compare(ExternalReferenceChannel.Entity.ValidityTimeEnd, DateTimeEx.Now.Date) < 0)
                    {
                        IMessageBox.Show(StringsManager.GetString("ATC_ExSensor_Overdue"), StringsManager.GetString("ATC_ExSensor_Msg_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // ControlConfigSettings.IsAutoExtRefSource decides whether an available
                    // external channel becomes the control reference or control stays on the
                    // internal sensor.
                    if (ControlConfigSettings.IsAutoExtRefSource)
                    {
                        this.controller.SetControlTemperatureReference(TemperatureReference.Ext);
                    }
                    else
                    {
                        this.controller.SetControlTemperatureReference(TemperatureReference.Int);
                        
                    }
                }
            });
        }

        /// <summary>
        /// 外部参考温度通道传感器显示改变事件
        /// </summary>
        private void Ext_OnSensorDisplayChanged(ExternalReferenceChannel ch)
        {
            UIHelper.UIThread(this, delegate()
            {
                // An exception while reading the channel name is logged at debug level and
                // swallowed, and the label keeps its previous text.
                try
                {
                    this.lblRefSensorName.Text = string.Format("{0}", ch.Name);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteDebug(typeof(ucController), ex.Message + ex.StackTrace);
                }
            });
        }

        

        // 关闭掉外部传感器选择窗口
        private void CloseExUserSensorOnline()
        {
            // Walks the z-order upward from the main "ALVENEX" window until GetWindow returns no
            // window. It collects every window of the .NET CF form class together with its title.
            // The one buffer holds first the class name and then the title, up to 256 characters.
            StringBuilder wndClassName = new StringBuilder(256);
            Dictionary<IntPtr,string> winHandleList = new Dictionary<IntPtr, string>();
            IntPtr hwndParent = IntPtr.Zero;
            // The walk starts at the top-level window titled ALVENEX and follows GW.HWNDPREV, so
            // only windows above it in the z-order are visited.
            hwndParent = Native.FindWindow(null, "ALVENEX");
            while (true)
            {
                //获取上一个窗口
                hwndParent = Native.GetWindow(hwndParent, GW.HWNDPREV);
                // GetWindow gives zero when there is no further window, which ends the loop.
                if (hwndParent.ToInt64() == 0) break;
                //获取窗口类名
                Native.GetClassName(hwndParent, wndClassName, wndClassName.Capacity);
                //获取类名相同的窗口
                if (wndClassName.ToString().Equals("#NETCF_AGL_BASE_", StringComparison.OrdinalIgnoreCase))
                {
                    // The title overwrites the class name in the reused buffer, and the map keeps
                    // the title for the match below.
                    Native.GetWindowText(hwndParent, wndClassName, wndClassName.Capacity);
                    winHandleList.Add(hwndParent, wndClassName.ToString());
                }
            }
            //关闭以前处于打开状态的在线智能传感器弹窗
            foreach(IntPtr handle in winHandleList.Keys.Reverse())
            {
                // Only the two sensor dialogs are closed. The selection form title is matched
                // ignoring case, the check form title exactly. Handles are visited in reverse of
                // the collected order, and each gets WM.CLOSE and then WM.DESTROY.
                if (winHandleList[handle].Equals("ATC_Setup_ExternalSensorSelectForm", StringComparison.OrdinalIgnoreCase) || winHandleList[handle].Equals("ATC_Setup_ExternalSmartSensorCheckForm"))
                {
                    Native.SendMessage(handle, WM.CLOSE, IntPtr.Zero, null);
                    Native.SendMessage(handle, WM.DESTROY, IntPtr.Zero, null);
                }
            }
        }

        /// <summary>
        /// 外部参考温度通道智能在线传感器配置信息改变事件
        /// </summary>
        private TemperatureSensorInfo OnExUserSensorOnline(ExternalReferenceChannel sender)
        {
            // Returns the sensor chosen in the selection dialog, or null when the dialog is not
            // confirmed with OK.
            TemperatureSensorInfo info = null;

            // Off the UI thread, the method calls itself again through Control.Invoke. Invoke
            // blocks until the dialog closes on the UI thread and returns its result, so the
            // channel gets the choice synchronously.
            if (this.InvokeRequired)
            {
                info = this.Invoke(new OnSensorSelectionUINotifyHandler(OnExUserSensorOnline), sender) as TemperatureSensorInfo;
            }
            else
            {
                using (ExternalSensorSelectForm frm = new ExternalSensorSelectForm(sender.RefSensorType))
                {
                    frm.Title = StringsManager.GetString("ATC_ExternalUserSensorSelect");
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        info = frm.CurrentSensor;
                    }
                }
            }

            return info;
        }

        /// <summary>
        /// Matches a smart sensor reported by the channel to a database record with the user's help
        /// and returns it. It returns null if the smart info is null, nothing is confirmed or a
        /// dialog is cancelled. Like OnExUserSensorOnline, it calls itself again on the UI thread
        /// and blocks the caller until done.
        /// </summary>
        private TemperatureSensorInfo OnSmartAbnormal(ExternalReferenceChannel sender, SmartReferenceSensorInfo exSensor)
        {
            TemperatureSensorInfo info = null;

            if (this.InvokeRequired)
            {
                info = this.Invoke(new OnSmartSensorInfoAbnormalUINotifyHandler(OnSmartAbnormal), sender, exSensor) as TemperatureSensorInfo;
            }
            else
            {
                if (exSensor == null)
                {
                    info = null;
                }
                else
                {
                    // 查询条件
                    SearchCondition condition = new SearchCondition();
                    // Only read-only records are searched. Name and serial number go in as one
                    // comma-joined search string.
                    condition.SearchAll = false;
                    condition.IsReadOnlyEnable = true;
                    condition.IsReadOnly = true;

                    // Only an RTD reference restricts the types to SPRT and CVD sensors. For other
                    // reference types the type list is left as the SearchCondition constructor
                    // made it.
                    switch (sender.RefSensorType)
                    {
                        case ReferenceSensorType.RTD:
                            condition.Types.Add(SensorType.SPRTSensor);
                            condition.Types.Add(SensorType.RTDCVDSensor);
                            break;
                    }
                    condition.SensorString = string.Format("{0},{1}", exSensor.Name, exSensor.SN);

                    // 搜索
                    List<TemperatureSensorInfo> test_infos = TableUUTSensor.GetSensorInfo(condition);

                    // 符合Name和SN的记录
                    List<TemperatureSensorInfo> test_infos_sns = new List<TemperatureSensorInfo>();
                    // Keeps only records whose serial number equals the probe's, ignoring case, so
                    // a record that matched the search by name alone is dropped.
                    foreach (TemperatureSensorInfo test_info in test_infos)
                    {
                        if (test_info.SN.Equals(exSensor.SN, StringComparison.OrdinalIgnoreCase))
                        {
                            test_infos_sns.Add(test_info);
                        }
                    }

                    if (test_infos_sns.Count > 0)
                    {
                        // 选择的传感器
                        TemperatureSensorInfo onlineSensor = null;

                        // A single match is taken without asking; two or more open a picker.
                        if (test_infos_sns.Count == 1)
                        {
                            onlineSensor = test_infos_sns[0];
                        }
                        else
                        {
                            // With several records for the same SN, the user picks one. SPRT
                            // entries are labelled with the SPRT header and all others with the
                            // CVD header.
                            Dictionary<object, string> keys = new Dictionary<object, string>();
                            foreach (TemperatureSensorInfo test_info in test_infos_sns)
                            {
                                keys.Add(test_info, test_info.Type == SensorType.SPRTSensor ? SensorInfosMgr.SmartSPRTHead : SensorInfosMgr.SmartCVDHead);
                            }

                            using (Sensors.SensorsSelectForm frm = new ALVENEX.UI.Base.Sensors.SensorsSelectForm(test_infos_sns, keys))
                            {
                                frm.Title = StringsManager.GetString("ATC_Sensor_SameSNSelect");
                                if (frm.ShowDialog() == DialogResult.OK)
                                {
                                    onlineSensor = frm.CurrentSensorInfo;
                                }
                            }
                        }

                        // The chosen record is reloaded by Id from the database before it is
                        // compared with the probe's data; sender.IsSoftReOnline is passed to the
                        // comparison form.
                        if (onlineSensor != null)
                        {
                            // 数据库重新检出
                            onlineSensor = TableUUTSensor.GetSensor(onlineSensor.Id);

                            using (ExternalSmartSensorComparisonForm frm = new ALVENEX.UI.Base.Main.ExternalSmartSensorComparisonForm(exSensor, onlineSensor, sender.IsSoftReOnline))
                            {
                                frm.Title = StringsManager.GetString("ATC_Sensor_ExSensorInfoComparison");
                                if (frm.ShowDialog() == DialogResult.OK)
                                {
                                    info = frm.CurrentSensorInfo;
                                }
                            }
                        }
                    }
                    else
                    {
                        // 数据库中没有相同SN的记录时显示传感器信息界面
                        TemperatureSensorInfo dbinfo = SensorInfosMgr.GetSensorInfo(exSensor);
                        // If SensorInfosMgr builds no record from the smart info, no form is shown
                        // and null is returned.
                        if (dbinfo != null)
                        {
                            using (ALVENEX.UI.Base.Sensors.SensorsSmartInfoForm frm = new ALVENEX.UI.Base.Sensors.SensorsSmartInfoForm(dbinfo))
                            {
                                if (frm.ShowDialog() == DialogResult.OK)
                                {
                                    info = frm.CurrentSensorInfo;

                                    // If the form returns smart sensor data that differs from what
                                    // the channel reported, the user is offered to write it to the
                                    // probe.
                                    if (frm.CurrentSmartSensorInfo != null)
                                    {
                                        if (!exSensor.Equals(frm.CurrentSmartSensorInfo))
                                        {
                                            WriteToExternalSensorInfo(frm.CurrentSmartSensorInfo);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return info;
        }

        // 传感器信息与探头不一致时将信息写入探头
        private void WriteToExternalSensorInfo(SmartReferenceSensorInfo exSensorInfo)
        {
            // Asks with OK/Cancel. SetPRTInfo's boolean result then picks the success or failure
            // message; Cancel writes nothing.
            UIHelper.UIThread(this, delegate()
            {
                if (
                     IMessageBox.Show(
                                    StringsManager.GetString("ATC_ExSensor_Msg_WriteToExSensorStorage"),
                                    StringsManager.GetString("ATC_ExSensor_Msg_Title"),
                                    MessageBoxButtons.OKCancel,
                                    MessageBoxIcon.Question) == DialogResult.OK
                   )
                {

                    if (ALVENEX.Module.Electric.Electricity.Commands.SetPRTInfo(exSensorInfo))
                    {
                        IMessageBox.Show(
                                    StringsManager.GetString("ATC_ExSensor_Msg_WriteSuccessed"),
                                    StringsManager.GetString("ATC_ExSensor_Msg_Title"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                    }
                    else
                    {
                        IMessageBox.Show(
                                    StringsManager.GetString("ATC_ExSensor_Msg_WriteFailed"),
                                    StringsManager.GetString("ATC_ExSensor_Msg_Title"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    }
                
                }

            });
        }

        #region 界面点击事件

        /// <summary>
        /// Opens the controller settings dialog from the item button.
        /// </summary>
        void btnItem_Click(object sender, EventArgs e)
        {
            // The dwell time is captured before the dialog so a change can be detected afterwards;
            // the residual time is recalculated only in that case.
            int oldStabilizationDwellSecond = this.controller.CtrlOptions.StabilizationDwellSecond;
            using (ControllerSettingForm frm = new ControllerSettingForm())
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    if (oldStabilizationDwellSecond != this.controller.CtrlOptions.StabilizationDwellSecond)
                    {
                        this.controller.ReCalculateResidualTime();
                    }

                    // After OK the setpoint text is refreshed from the controller whether or not
                    // the dwell changed.
                    this.lblSetPoint.Text = this.controller.TargetValueText;
                }
            }
        }

        /// <summary>
        /// Opens the setpoint dialog. It runs on taps on the setpoint and internal reading labels,
        /// and from OnExControlClick when the reference is not internal.
        /// </summary>
        private void lblSetPoint_Click(object sender, EventArgs e)
        {
            using (SetpointBox dlg = new SetpointBox())
            {
                // The dialog starts at the current target. The differential is converted from its
                // stored Celsius value into the system unit.
                dlg.Value = this.controller.TargetValue;
                dlg.Decimals = this.controller.Decimals;
                dlg.DiffValue = TemperatureUnit.ConvertDiffFromCelsius(this.controller.CtrlOptions.ControlDifferentialCelsius, SystemSettings.SystemTemperatureUnit);
                // Limits are rounded to the controller's decimals for the dialog and the range
                // message. Example: SetpointLower -30.004 and SetpointUpper 140.006 with 2
                // decimals give LowLimit -30 and HighLimit 140.01.
                dlg.LowLimit = Math.Round(this.controller.SetpointLower, this.controller.Decimals);
                dlg.HighLimit = Math.Round(this.controller.SetpointUpper, this.controller.Decimals);
                dlg.Message = String.Format("({0} ~ {1}) {2}",TextConverter.Format(dlg.LowLimit, this.controller.Decimals),
                                                              TextConverter.Format(dlg.HighLimit, this.controller.Decimals),
                                                              this.controller.UnitName);
                dlg.Title = StringsManager.GetString("ATC_SetPoint");
                // 是否半自动控制启动
                bool isSemiAutoControlOpen = dlg.IsDeviVisible = this.controller.CtrlOptions.IsSemiAutoControlOpen;

                // 环境温度大于42度且未启动半自动控制时弹窗提醒
                if (ALVENEX.Module.Controller.Controller.Entity.Livedata.EnvironmentTemperature > 42.0f && !isSemiAutoControlOpen)
                {
                    // The tip appears only when the environment temperature is above 42 and
                    // semi-auto control is off. The current reading is inserted into a localized
                    // tip string.
                    dlg.Tip = string.Format(StringsManager.GetString("DiagnosisALVENEX_009_Tip"), TextConverter.Format(ALVENEX.Module.Controller.Controller.Entity.Livedata.EnvironmentTemperature, 3, false));
                }

                // The entered value is rounded to the controller's decimals, cast to float and
                // logged with the unit name. With semi-auto control on, the differential is stored
                // back in Celsius and the target is sent with the dialog's differential, the
                // current unit and the slew rate. Otherwise only the target is set. A false result
                // from either call plays the error sound.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // 修正小数位数
                    float SetTempFloat = (float)System.Math.Round(dlg.Value, this.controller.Decimals);

                    // 记录设定温度的数值
                    LogHelper.WriteInfo(typeof(ucController), "SetTemperature:" + SetTempFloat + controller.TemperatureUnit.Name);

                    bool isOk = false;
                    if (isSemiAutoControlOpen)
                    {
                        // 回写半自动控制差分的内容所带单位的数值
                        this.controller.CtrlOptions.ControlDifferentialCelsius = (double)TemperatureUnit.ConvertDiffToCelsius((float)dlg.DiffValue, this.controller.TemperatureUnit);
                        // 带差分的自动控制模式启动
                        isOk = this.controller.SetAutoControlParam(ControlStatus.Control,
                                                                    SetTempFloat,
                                                                    dlg.DiffValue,
                                                                    controller.TemperatureUnit,
                                                                    this.controller.CtrlOptions.SlewRateCelsiusPerSeconds);
                    }
                    else
                    {
                        // 设置温度点
                        isOk = this.controller.SetTargetValue(SetTempFloat);
                    }

                    if (!isOk)
                    {
                        Sound.Error();
                    }
                }
            }
            // Refresh runs whether the dialog was accepted or cancelled.
            this.Refresh();
        }

        /// <summary>
        /// Tap handler of the standby button; it starts or stops control.
        /// </summary>
        private void btnControl_Click(object sender, EventArgs e)
        {
            // Blocks a second start/stop while the first is still in progress, for example a tap
            // delivered while the error box is open.
            if (!_EntryFlag)
            {
                _EntryFlag = true;
                // Any status other than Measure counts as controlling, so a tap then stops
                // control; from Measure a tap starts control.
                bool isControl = (this.controller.Status != ControlStatus.Measure);
                if (!isControl)
                {
                    // Control is not started when the target lies outside the current limits. The
                    // flag is cleared before the early return so the button works again.
                    if ((this.controller.TargetValue < this.controller.SetpointLower)
                     || (this.controller.TargetValue > this.controller.SetpointUpper))
                    {
                        IMessageBox.Show(StringsManager.GetString("ATC_Msg_SetpointOverRange"), StringsManager.GetString("ATC_SetPoint"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        _EntryFlag = false;
                        return;
                    }
                }

                if (!(isControl ? this.controller.SetMeasure() : this.controller.SetControl()))
                {
                    Sound.Error();
                }
                // Reached on both the success and the error-sound paths, so the next tap is
                // accepted.
                _EntryFlag = false;
            }
        }

        #endregion 界面点击事件

        #region  子菜单点击响应
        // 获得左侧温度窗口子菜单的数量
        private int GetToolsMenuItemCount()
        {
            return this.menu.DisplayedMenuItemCount;
        }

        // 在单视图和双视图之间切换
        private void OnMenuDisplayClick(object sender, EventArgs e)
        {
            // Single goes to Dual; any other mode, including Graph and None, goes to Single.
            this.ViewMode = this.ViewMode == ControllerViewMode.Single ? ControllerViewMode.Dual : ControllerViewMode.Single;
        }

        private void OnMenuManualControlClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shared tap handler of the external reading and the reference sensor name labels.
        /// </summary>
        private void OnExControlClick(object sender, EventArgs e)
        {
            ExternalReferenceChannel ch = ExternalReferenceChannel.Entity;
            // With no sensor configured, a tap opens sensor selection. The chosen sensor's next
            // calibration date becomes the channel's validity end, and new params are built from
            // the sensor.
            if (ch.TemperatureParams == null || ch.TemperatureParams.Sensor == null)
            { 
                using (ExternalSensorSelectForm frm = new ExternalSensorSelectForm(ch.RefSensorType))
                {
                    frm.Title = StringsManager.GetString("ATC_ExternalUserSensorSelect");
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        TemperatureSensorInfo info = frm.CurrentSensor;

                        // 设定有效保存截止期
                        ALVENEX.Module.Controller.ExternalReferenceChannel.Entity.ValidityTimeEnd = info.NextCalDate;

                        ALVENEX.Module.Controller.ExternalReferenceChannel.Entity.TemperatureParams = new ExternalRefTemperatureParams(ALVENEX.Core.Module.SensorInfosMgr.GetSensor(info));

                        // After the params are assigned, the external options label shows "SN:"
                        // followed by the channel's Name.
                        this.lblExtOptions.Text = string.Format("SN:{0}", ALVENEX.Module.Controller.ExternalReferenceChannel.Entity.Name);
                    }
                }
            }
            else
            {
                // With a sensor configured, a tap opens the setpoint dialog while the control
                // reference is not internal, and otherwise shows the sensor's details.
                ExternalRefTemperatureParams params_ = ch.TemperatureParams;
                if (params_ != null && params_.Sensor != null)
                {
                    // 非内部参考控温时打开设定值窗口
                    if (this.controller.TempReference != TemperatureReference.Int)
                    {
                        lblSetPoint_Click(sender, e);
                        return;
                    }

                    // The sensor info bound to the params is preferred. If it is missing, the
                    // record is looked up by name and serial as an SPRT sensor, and the last form
                    // argument tells whether the reference category is Smart.
                    TemperatureSensorInfo info = params_.Sensor.BindingSensorInfo as TemperatureSensorInfo;
                    if (info == null)
                        info = TableUUTSensor.GetSensor(params_.Sensor.Name, params_.Sensor.Sn, SensorType.SPRTSensor, false);

                    // 参考不需要显示不确定度信息
                    using (Sensors.SensorsSmartInfoForm frm = new ALVENEX.UI.Base.Sensors.SensorsSmartInfoForm(info,
                                                                                                           false,
                                                                                                           true,
                                                                                                           ALVENEX.Module.Controller.ExternalReferenceChannel.Entity.ReferenceCategory == ReferenceSensorCategory.Smart))
                    {
                        frm.Title = StringsManager.GetString("ATC_Sensor_CheckExternal");
                        frm.ShowDialog();
                    }
                }
            }
        }

        private void lblRefUnit_Click(object sender, EventArgs e)
        {
            lblUnit_Click(sender, e);
        }
        #endregion

        /// <summary>
        /// 获取或设置界面以何种布局展现
        /// </summary>
        internal ControllerViewMode ViewMode
        {
            get { return viewMode; }
            set
            {
                // Only a real change drops the view and notifies the parent; assigning the current
                // mode does nothing. When there is a parent, the SubWndCount in the notify call
                // already rebuilds the view.
                if (this.viewMode != value)
                {
                    this.viewMode = value;
                    this.View = null;
                    if (this.Parent != null) Native.SendMessage(this.Parent.Handle, WM.RELAYOUT_MDICLIENT_NOTIFY, this.Handle, (IntPtr)this.SubWndCount);
                }
            }
        }

        // 获取或设置布局类
        private ControllerView View
        {
            get
            {
                // The view is checked before and inside the lock, so concurrent first reads build
                // one view for the current ViewMode. After a ViewMode change the null view is
                // rebuilt here.
                if (this.view == null)
                {
                    lock (this.syncObject)
                    {
                        if (this.view == null) this.view = ControllerViewManager.GetView(this.ViewMode, this);
                    }
                }
                return this.view;
            }
            // ViewMode assigns null here to discard the old layout.
            set { this.view = value; }
        }


        // 界面切换显示
        public void SwitchViewMode()
        {
            // Entering Graph stores the previous mode and the next call restores it. Example: from
            // Dual a call goes to Graph and stores Dual, and a second call returns to Dual.
            if (this.ViewMode != ControllerViewMode.Graph)
            {
                this.viewBeforeGraph = this.ViewMode;
                this.ViewMode = ControllerViewMode.Graph;
            }
            else
            {
                this.ViewMode = this.viewBeforeGraph;
            }
        }


        /// <summary>
        /// None means no layout chosen yet, so the first assignment in OnControllerInitialized or
        /// OnPRTOnlineChanged counts as a change.
        /// </summary>
        private ControllerViewMode viewMode = ControllerViewMode.None;
        private ControllerViewMode viewBeforeGraph = ControllerViewMode.None;
        private object syncObject = new object();
        private ControllerView view = null;

        public int SubWndCount
        {
            // Reads View, so a dropped view is rebuilt here; 0 is returned only when GetView
            // yields null.
            get { return this.View != null ? this.View.SubWndCount : 0; }
        }

        // 窗口重新布局
        public override void ResumeLayout(bool bPerformLayout)
        {
            // Every ResumeLayout, including calls with false, first has the view lay itself out
            // again, then the base layout runs.
            if (this.View != null)
            {
                this.View.RelayOut();
            }

            base.ResumeLayout(bPerformLayout);
        }
    }
}
