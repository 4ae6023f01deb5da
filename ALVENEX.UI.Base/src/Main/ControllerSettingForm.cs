/*
 * Lets the user edit the controller's control parameters and its temperature reference settings on
 * two tab pages, and applies them only when OK is tapped. Each constructor reads the current state
 * from Controller.Controller.Entity and ExternalReferenceChannel.Entity, copies the control
 * options into newControlOptions, lays out the rows and subscribes to live value and online status
 * events. Each row's tap handler opens a dialog and writes the result both to the row text and to
 * a pending field (newControlOptions, _config, decimals or exDecimals). OnOk_Click saves the
 * resolutions and the auto-external flag, sends the control options, then sends the temperature
 * reference, and sets DialogResult OK only when both are accepted. Closing the form unsubscribes
 * the event handlers.
 */
using ALVENEX.Core;
using ALVENEX.Core.Module;
using ALVENEX.UI.Base.Sensors;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using SelreFen.OS;
using System;
using System.Drawing;
using System.Windows.Forms;
using Formulae = SelreFen.Formulae.Temperature;
using Controller = ALVENEX.Module.Controller;
using Electric = ALVENEX.Module.Electric;

namespace ALVENEX.UI.Base.Main
{
    public partial class ControllerSettingForm : ucForm
    {
        /// <summary>
        /// Controller that this form reads and writes, taken from Controller.Controller.Entity when
        /// the form is created.
        /// </summary>
        Controller.Controller _controller = Controller.Controller.Entity;

        /// <summary>
        /// Pending temperature reference. The constructor sets it from the controller,
        /// liSensorSelect changes it, and only SetControlConfig sends it, during OK.
        /// </summary>
        TemperatureReference _config = TemperatureReference.Int;
        /// <summary>
        /// Working copy of the control options. InitializeControllerSettingItems fills it field by
        /// field from the controller, the tap handlers edit it, and OnOk_Click passes it to
        /// SetControlParams.
        /// </summary>
        Controller.ControlOptions newControlOptions = new Controller.ControlOptions();

        /// <summary>
        /// Pending control resolution, stored as an index into TemperatureResolutions. The index
        /// equals the number of decimal places, e.g. 2 is "0.01" and formats readings with two
        /// decimals.
        /// </summary>
        int decimals = Controller.ControlConfigSettings.ControlResolution;
        /// <summary>
        /// Pending external reference resolution, stored as an index into RefResutions. It is sent
        /// only in OnOk_Click.
        /// </summary>
        int exDecimals = Controller.ControlConfigSettings.ExternalResolution;

        /// <summary>
        /// Decimal places for the two tolerances: 3 when the system unit is F, otherwise 2.
        /// InitializeControllerSettingItems raises it to 3 for a low-temperature dry block.
        /// </summary>
        int toleranceDecimals = Core.Settings.SystemSettings.SystemTemperatureUnit.Id == SelreFen.Application.Core.TemperatureUnit.F.Id ? 3 : 2;

        /// <summary>
        /// Holds a null sensor until SetExSensorInfo or liSensorInfo_EX_Click replaces it with the
        /// channel's TemperatureParams.
        /// </summary>
        Controller.ExternalRefTemperatureParams exParams = new Controller.ExternalRefTemperatureParams(null);

        /// <summary>
        /// Mirrors the external channel's online state. It is set in the constructor and again on
        /// each OnlineStatusChanged event.
        /// </summary>
        bool IsExternalEnable { get; set; } = false;

        /// <summary>
        /// Resolution option texts. Each entry's position equals its number of decimal places, so a
        /// selected index can be stored directly as decimals or exDecimals.
        /// </summary>
        static readonly string[] TemperatureResolutions = new string[] { "1", "0.1", "0.01", "0.001" };
        static readonly string[] RefResutions = new string[] { "1", "0.1", "0.01", "0.001" };

        /// <summary>
        /// Filled by GetPtSensorInfo each time InitializeRefItems runs.
        /// </summary>
        Controller.InnerPtSensorInfo innerSensorInfo = new Controller.InnerPtSensorInfo();
        private readonly float[] modes = new float[2];

        public ControllerSettingForm()
        {
            InitializeComponent();
            btnRestorePara.Image = Resources.ImagesManager.Restore;
            lblEXTRefHead.Transparent = false;
            lblEXTRefHead.BackColor = Resources.ThemesManager.Theme.LableTitleBackColor;
            lblEXTRefHead.ForeColor = Resources.ThemesManager.Theme.LableTitleForeColor;

            lblINTRefHead.Transparent = false;
            lblINTRefHead.BackColor = Resources.ThemesManager.Theme.LableTitleBackColor;
            lblINTRefHead.ForeColor = Resources.ThemesManager.Theme.LableTitleForeColor;

            // The OK button gets no DialogResult of its own. The form's result is set only by
            // OnOk_Click, after both the parameters and the reference have been accepted.
            this.toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.toolBar.BottomButton.Tapped += new System.EventHandler(this.OnOk_Click);

            // Layout is suspended while many rows are shown, hidden and moved. ResumeLayout at the
            // end applies the changes once.
            this.SuspendLayout();

            // When the external channel is offline, the offline path of EX_OnlineStatusChanged
            // runs now. It hides the external rows and disables the reference selector. As a
            // result InitializeRefItems runs once here and once more below.
            this.IsExternalEnable = Controller.ExternalReferenceChannel.Entity.IsOnline;
            this._config = Controller.Controller.Entity.TempReference;
            // The third option (TopEXT) exists only when TopExt is enabled. The current reference
            // is mapped Int to 0, Ext to 1 and any other value to 2.
            this.liSensorSelect.OptionCount = Core.Settings.ALVENEXHost.TopExtEnable ? 3 : 2;
            this.liSensorSelect.SelectedIndex = Controller.Controller.Entity.TempReference == TemperatureReference.Int ? 0 :
                (Controller.Controller.Entity.TempReference == TemperatureReference.Ext ? 1 : 2);
            if (!this.IsExternalEnable)
                EX_OnlineStatusChanged(Controller.ExternalReferenceChannel.Entity, false);

            // Sets the rate row's head text and unit suffix. InitializeControllerSettingItems then
            // sets the tail text, and may replace the suffix with an empty string when the rate is
            // at maximum speed.
            this.liTRate.HeadText = string.Format("{0}", Resources.StringsManager.GetString("ATC_Controller_TRate"));
            this.liTRate.TailAdditionalText = string.Format("{0}/min", Core.Settings.SystemSettings.SystemTemperatureUnit.Name);
            // Control items are filled before the reference items. InitializeRefItems also
            // registers the live value event handlers.
            InitializeControllerSettingItems();
            InitializeRefItems();
            // The layout leaves page 1 selected. Switching to page 0 raises
            // tabControl_SelectedIndexChanged, which shows the restore button.
            this.tabControl.SelectedIndex = 0;
            this.ResumeLayout(false);
        }
        /// <param name="showSetpointLimit">是否显示设定温度限制</param>
        public ControllerSettingForm(bool showSetpointLimit)
        {
            // Sets up the form in the same way as the parameterless constructor. At the end it
            // also applies showSetpointLimit to both setpoint limit rows.
            InitializeComponent();
            btnRestorePara.Image = Resources.ImagesManager.Restore;
            lblEXTRefHead.Transparent = false;
            lblEXTRefHead.BackColor = Resources.ThemesManager.Theme.LableTitleBackColor;
            lblEXTRefHead.ForeColor = Resources.ThemesManager.Theme.LableTitleForeColor;

            lblINTRefHead.Transparent = false;
            lblINTRefHead.BackColor = Resources.ThemesManager.Theme.LableTitleBackColor;
            lblINTRefHead.ForeColor = Resources.ThemesManager.Theme.LableTitleForeColor;

            this.toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.toolBar.BottomButton.Tapped += new System.EventHandler(this.OnOk_Click);

            this.SuspendLayout();

            this.IsExternalEnable = Controller.ExternalReferenceChannel.Entity.IsOnline;
            this._config = Controller.Controller.Entity.TempReference;
            this.liSensorSelect.OptionCount = Core.Settings.ALVENEXHost.TopExtEnable ? 3 : 2;
            this.liSensorSelect.SelectedIndex = Controller.Controller.Entity.TempReference == TemperatureReference.Int ? 0 :
                (Controller.Controller.Entity.TempReference == TemperatureReference.Ext ? 1 : 2);
            if (!this.IsExternalEnable)
                EX_OnlineStatusChanged(Controller.ExternalReferenceChannel.Entity, false);

            this.liTRate.HeadText = string.Format("{0}", Resources.StringsManager.GetString("ATC_Controller_TRate"));
            this.liTRate.TailAdditionalText = string.Format("{0}/min", Core.Settings.SystemSettings.SystemTemperatureUnit.Name);
            InitializeControllerSettingItems();
            InitializeRefItems();
            this.tabControl.SelectedIndex = 0;

            // Runs after InitializeControllerSettingItems, so it overrides the visibility set
            // there. With true, the range row is shown even when limits are disabled. With false,
            // both rows are hidden whatever the limits state is.
            this.liSetpointLimitEnable.Visible = this.liLimits.Visible = showSetpointLimit;
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Copies each control option from the controller into newControlOptions and shows the
        /// values on the control page. SetpointLimits gets a new object, so later edits to the
        /// pending bounds do not change the controller's own object.
        /// </summary>
        void InitializeControllerSettingItems()
        {
            // A low-temperature dry block always uses 3 tolerance decimals, whatever the
            // temperature unit.
            if (_controller.ControllerType == Controller.ControllerType.LowTemperatureDryBlock)
            {
                this.toleranceDecimals = 3;
            }
            //设定温度上下限
            newControlOptions.SetpointLimits = new Controller.SetpointLimits();
            newControlOptions.SetpointLimits.Enabled = _controller.CtrlOptions.SetpointLimits.Enabled;
            newControlOptions.SetpointLimits.Lower = _controller.CtrlOptions.SetpointLimits.Lower;
            newControlOptions.SetpointLimits.Upper = _controller.CtrlOptions.SetpointLimits.Upper;

            //自动控制模式
            newControlOptions.AutoCtrlMode = _controller.CtrlOptions.AutoCtrlMode;
            //控温点变化速率
            newControlOptions.SlewRatePerSeconds = _controller.CtrlOptions.SlewRatePerSeconds;
            //温场稳定时间
            newControlOptions.StabilizationDwellMinutes = _controller.CtrlOptions.StabilizationDwellMinutes;
            //稳定度/波动度
            newControlOptions.StabilityTolerance = _controller.CtrlOptions.StabilityTolerance;
            //目标温度容差
            newControlOptions.TargetTolerance = _controller.CtrlOptions.TargetTolerance;
            //风扇控制
            newControlOptions.WindBreakEnabled = _controller.CtrlOptions.WindBreakEnabled;
            //冷却模式
            newControlOptions.CoolingMode = _controller.CtrlOptions.CoolingMode;
            //冷却温度截点
            newControlOptions.CutoffDiffTemperature = _controller.CtrlOptions.CutoffDiffTemperature;


            // Tolerances are shown with a ± sign and rounded to toleranceDecimals, e.g. 0.0123
            // with 2 decimals shows "±0.01".
            this.liStabilityTolerance.TailText = string.Format("±{0}", Math.Round(newControlOptions.StabilityTolerance, toleranceDecimals));
            this.liStabilityTolerance.TailAdditionalText = _controller.UnitName;
            // The dwell time is read from the controller, not from the copy, and is rounded to 2
            // decimals.
            this.liStabilizationTime.TailText = Math.Round(_controller.CtrlOptions.StabilizationDwellMinutes, 2).ToString();
            this.liStabilizationTime.TailAdditionalText = "min";
            this.liTargetTolerance.TailText = string.Format("±{0}", Math.Round(newControlOptions.TargetTolerance, toleranceDecimals));
            this.liTargetTolerance.TailAdditionalText = _controller.UnitName;

            //恒速模式
            if (Controller.Controller.Entity.CtrlFeature.IsMaxControlRate)
            {
                // When the controller is in maximum control rate mode, the row shows the max-speed
                // text and no unit.
                liTRate.TailText = Resources.StringsManager.GetString("ATC_Controller_MaxSpeed");
                liTRate.TailAdditionalText = string.Empty;
            }
            else
            {
                // Otherwise the per-minute slew rate is formatted with the pending control
                // resolution.
                liTRate.TailText = SelreFen.Conversion.TextConverter.Format(newControlOptions.SlewRatePerMintue, decimals);
                liTRate.TailAdditionalText = string.Format("{0}/min", Core.Settings.SystemSettings.SystemTemperatureUnit.Name);
            }


            //设置上下限
            if (newControlOptions.SetpointLimits.Enabled)
            {
                // Option 0 is Enable and option 1 is Disable, in the order of the row's option
                // keywords.
                liSetpointLimitEnable.SelectedIndex = 0;
                this.liLimits.Visible = true;
                this.liLimits.TailText = string.Format("({0}~{1}){2}", newControlOptions.SetpointLimits.Lower, newControlOptions.SetpointLimits.Upper, Core.Settings.SystemSettings.SystemTemperatureUnit.Name);
            }
            else
            {
                liSetpointLimitEnable.SelectedIndex = 1;
                this.liLimits.Visible = false;
                // If building the range text throws, the hidden range row shows 60~80 in the
                // system unit instead.
                try
                {
                    this.liLimits.TailText = string.Format("({0}~{1}){2}", newControlOptions.SetpointLimits.Lower, newControlOptions.SetpointLimits.Upper, Core.Settings.SystemSettings.SystemTemperatureUnit.Name);
                }
                catch
                {
                    this.liLimits.TailText = string.Format("({0}~{1}){2}", (int)60, (int)80, Core.Settings.SystemSettings.SystemTemperatureUnit.Name);
                }
                
            }

            //是否有冷却模式选项
            this.liCoolingMode.Visible = false;


            //进行自动布局
            int ybase = this.liTRate.Bottom;
            // The cooling mode row is hidden, so the rows are restacked from the bottom of the
            // rate row. The rate row sits at 170 with a height of 55, so the enable row moves to
            // 225 and the range row to 280.
            this.liSetpointLimitEnable.Top = ybase;
            ybase = this.liSetpointLimitEnable.Bottom;
            this.liLimits.Top = ybase;
        }
        /// <summary>
        /// 初始化参考配置项
        /// </summary>
        void InitializeRefItems()
        {
            // Called from the constructor and again on every online status change. Each call
            // rebuilds the reference page from the current channel state.
            this.lblINTRefHead.BackColor = this.lblEXTRefHead.BackColor = Resources.ThemesManager.Theme.ListDarkBackClr;
            lblINTRefHead.Font = lblEXTRefHead.Font = new Font("Lucida Sans Unicode", 16f, FontStyle.Bold);


            // RegisterEvents(true) removes each handler before adding it, so the repeated calls do
            // not stack handlers.
            RegisterEvents(true);

            //获取内部参考温度
            Controller.Controller.Commands.GetPtSensorInfo(out innerSensorInfo);

            // A stored resolution beyond the table is clamped to the last entry, e.g. 5 becomes 3,
            // which shows "0.001".
            var index = Controller.ControlConfigSettings.ControlResolution;
            if (index >= TemperatureResolutions.Length) index = TemperatureResolutions.Length - 1;
            liControlDecimal.TailText = TemperatureResolutions[index];

            //自动外参考
            liAutoExtSelect.SelectedIndex = Controller.ControlConfigSettings.IsAutoExtRefSource ? 0 : 1;

            // Shows or hides the external rows and fills their texts. The INT row positions it
            // sets are recomputed below.
            this.SetExSensorInfo(Controller.ExternalReferenceChannel.Entity.IsOnline);

            // Y is a running top edge: each visible row is placed at Y, and Y then moves to that
            // row's bottom.
            var Y = 5;//y基准
            // Example with an online channel and the electric module enabled: select 5 to 60, auto
            // 60 to 115, INT header 115 to 145, resolution 145 to 200, signal 200 to 255, EXT
            // header 255 to 285, external resolution 285 to 340, info 340 to 395, external signal
            // 395 to 450.
            var b_ExtOnline = Controller.ExternalReferenceChannel.Entity.IsOnline;
            // The reference selector appears only when the electric module is enabled and the
            // external channel is online. When the channel is offline, SetExSensorInfo has already
            // hidden it.
            if (!Electric.Electricity.Enabled)
            {
                //没有电文模块,隐藏选择参考温度选项
                liSensorSelect.Visible = false;
            }
            else
            {
                //外参有连接时才显示
                if (b_ExtOnline)
                {
                    liSensorSelect.Visible = true;
                    liSensorSelect.Top = Y;
                    Y = liSensorSelect.Bottom;
                }
            }

            //自动参考
            liAutoExtSelect.Top = Y;
            Y = liAutoExtSelect.Bottom;
            //内部参考
            lblINTRefHead.Top = Y;
            Y = lblINTRefHead.Bottom;
            this.liControlDecimal.Top = Y;
            Y = liControlDecimal.Bottom;

            this.liSensorSignal.Top = Y;
            Y = liSensorSignal.Bottom;

            //温差
            this.liDiffTem.Visible = false;
            // When offline, the external rows stay hidden. The page then ends with the internal
            // signal row, e.g. auto 5 to 60, INT header 60 to 90, resolution 90 to 145, signal 145
            // to 200.
            if (b_ExtOnline)
            {
                //外部参考
                lblEXTRefHead.Top = Y;
                liExtDecimal.Top = lblEXTRefHead.Bottom;
                liExSensorInfo.Top = liExtDecimal.Bottom;
                liSensorSignal_EX.Top = liExSensorInfo.Bottom;
                Y = liSensorSignal_EX.Bottom;
            }
            // Runs after all rows have moved, so the scroll range matches the new layout.
            this.pageRefSensor.InitializeScrollBar();
        }
        /// <summary>
        /// With true, each handler is removed and then added, so it is subscribed exactly once.
        /// With false, all three are removed; the Closed handler does this. Removing with a new
        /// delegate works because delegates compare equal by target and method.
        /// </summary>
        void RegisterEvents(bool bRegister)
        {
            if (bRegister)
            {
                _controller.OnPVValueChanged -= _controller_OnPVValueChanged;
                _controller.OnPVValueChanged += this._controller_OnPVValueChanged;

                Controller.ExternalReferenceChannel.Entity.OnlineStatusChanged -= new Controller.OnlineStatusChangedHandler(EX_OnlineStatusChanged);
                Controller.ExternalReferenceChannel.Entity.OnPVValueChanged -= this.EX_OnPVValueChanged;
                Controller.ExternalReferenceChannel.Entity.OnlineStatusChanged += new Controller.OnlineStatusChangedHandler(EX_OnlineStatusChanged);
                Controller.ExternalReferenceChannel.Entity.OnPVValueChanged += this.EX_OnPVValueChanged;

            }
            else
            {
                _controller.OnPVValueChanged -= _controller_OnPVValueChanged;
                Controller.ExternalReferenceChannel.Entity.OnlineStatusChanged -= new Controller.OnlineStatusChangedHandler(EX_OnlineStatusChanged);
                Controller.ExternalReferenceChannel.Entity.OnPVValueChanged -= this.EX_OnPVValueChanged;
            }
        }

        /// <summary>
        /// Handles live readings from the controller. UIThreadSafe runs the update on the form's
        /// thread. The internal reference temperature is converted from Celsius to the controller
        /// unit and formatted with the pending decimals, so a new resolution shows before OK.
        /// </summary>
        void _controller_OnPVValueChanged(Core.Module.IChannel ch, params double[] value)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                this.liSensorSignal.TailText = string.Format("{0} {1}",
                    SelreFen.Conversion.TextConverter.Format(SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(_controller.Livedata.IntRefTemperature, this._controller.TemperatureUnit), this.decimals),
                    this._controller.UnitName);
                // The hidden difference row is formatted from a zero difference converted to the
                // controller unit.
                this.liDiffTem.TailText = string.Format("{0} {1}",
                    SelreFen.Conversion.TextConverter.Format(SelreFen.Application.Core.TemperatureUnit.ConvertDiffFromCelsius(0, this._controller.TemperatureUnit), this.decimals),
                    this._controller.UnitName);
            });
        }

        /// <summary>
        /// Ignores its arguments and reads the channel directly. The tail shows PV with the channel
        /// unit, and the extra text shows SV with the SV unit.
        /// </summary>
        void EX_OnPVValueChanged(Core.Module.IChannel ch, params double[] value)
        {

            UIHelper.UIThreadSafe(this, () =>
            {
                this.liSensorSignal_EX.TailAdditionalText = string.Format("{0}{1}",
                    Controller.ExternalReferenceChannel.Entity.SVText,
                    Controller.ExternalReferenceChannel.Entity.SVUnit.Name);
                this.liSensorSignal_EX.TailText = string.Format("{0}{1}",
                    Controller.ExternalReferenceChannel.Entity.PVText,
                    Controller.ExternalReferenceChannel.Entity.UnitName);
            });

        }

        /// <summary>
        /// Records the new state, rebuilds the whole reference page and enables the selector only
        /// while the channel is online. The constructor also calls this directly with false.
        /// </summary>
        void EX_OnlineStatusChanged(Controller.ExternalReferenceChannel sender, bool isOnline)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                this.IsExternalEnable = isOnline;
                this.InitializeRefItems();

                this.liSensorSelect.Enabled = isOnline;
            });

        }

        /// <summary>
        /// Stores the option index as the cooling mode. The row is hidden in
        /// InitializeControllerSettingItems.
        /// </summary>
        void liCoolingMode_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            this.newControlOptions.CoolingMode = this.liCoolingMode.SelectedIndex;
        }


        /// <summary>
        /// Equal lower and upper limits stop the save with a message, and the form stays open.
        /// Resolutions and the auto-external flag are stored and pushed before SetControlParams, so
        /// they persist even if the later steps fail. Exceptions in that first block are ignored,
        /// and the parameters are still sent.
        /// </summary>
        void OnOk_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.newControlOptions.SetpointLimits.Enabled)
                {
                    if (newControlOptions.SetpointLimits.Lower == newControlOptions.SetpointLimits.Upper)
                    {
                        IMessageBox.Show(Resources.StringsManager.GetString("ATC_Controller_SetPointRestrictionWarning"), Resources.StringsManager.GetString("ATC_ControlSettings"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }


                Controller.ControlConfigSettings.ControlResolution = decimals;
                Controller.Controller.Entity.SetControllerDecimals(decimals);

                Controller.ControlConfigSettings.ExternalResolution = exDecimals;
                Controller.ExternalReferenceChannel.Entity.SetExChannelDecimal(exDecimals);

                Controller.ControlConfigSettings.IsAutoExtRefSource = liAutoExtSelect.SelectedIndex == 0;
            }
            catch
            {
                ;
            }



            try
            {
                // The reference is sent only after the control options are accepted. If either
                // step fails, an error sound plays, a message appears and the form stays open.
                if (this._controller.SetControlParams(newControlOptions))
                {
                    if (!this.SetControlConfig())
                    {
                        Core.Sound.Error();
                        IMessageBox.Show(Resources.StringsManager.GetString("ATC_Controller_MsgRefFailed"), Resources.StringsManager.GetString("ATC_ControlSettings"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    // After both steps succeed, the controller feature's slew rate limit is copied
                    // into the system settings, and then the form's result becomes OK.
                    Core.Settings.SystemSettings.SlewRateLimit = Controller.Controller.Entity.CtrlFeature.SlewRateLimit;
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                }
                else
                {
                    Core.Sound.Error();
                    IMessageBox.Show(Resources.StringsManager.GetString("ATC_Controller_MsgSettingFailed"), Resources.StringsManager.GetString("ATC_Controller_ControlSettings"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch
            {
                // Any exception while sending only plays the error sound; the form stays open.
                Core.Sound.Error();
            }
        }

        private bool SetControlConfig()
        {
            // Sends the pending reference (Int, Ext or TopExt) to the controller and reports
            // whether it was accepted.
            if (!Controller.Controller.Entity.SetControlTemperatureReference(_config))
            {
                Core.Sound.Error();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 稳定度/波动度
        /// </summary>
        void liFluctuation_Click(object sender, EventArgs e)
        {
            // Bounds are the controller's stability limits converted as a Celsius difference to
            // the system unit and rounded to toleranceDecimals. The row and the pending value use
            // the same rounding.
            using (NumericBox numericBox = new NumericBox())
            {
                numericBox.Value = (float)Math.Round(newControlOptions.StabilityTolerance, toleranceDecimals);
                numericBox.Decimals = toleranceDecimals;
                numericBox.Title = this.liStabilityTolerance.HeadText;
                numericBox.HighLimit = Math.Round(SelreFen.Application.Core.TemperatureUnit.ConvertDiffFromCelsius(Controller.Controller.Entity.StabilityUpperLimit, Core.Settings.SystemSettings.SystemTemperatureUnit), toleranceDecimals);
                numericBox.LowLimit = Math.Round(SelreFen.Application.Core.TemperatureUnit.ConvertDiffFromCelsius(Controller.Controller.Entity.StabilityLowerLimit, Core.Settings.SystemSettings.SystemTemperatureUnit), toleranceDecimals);
                numericBox.Message = String.Format("({0}~{1}){2}", SelreFen.Conversion.TextConverter.Format(numericBox.LowLimit, toleranceDecimals), SelreFen.Conversion.TextConverter.Format(numericBox.HighLimit, toleranceDecimals), Core.Settings.SystemSettings.SystemTemperatureUnit);
                if (numericBox.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    liStabilityTolerance.TailText = string.Format("±{0}", Math.Round(numericBox.Value, toleranceDecimals));

                    newControlOptions.StabilityTolerance = Math.Round(numericBox.Value, toleranceDecimals);
                }
            }
        }
        /// <summary>
        /// 温场稳定时间
        /// </summary>
        void liStabilizationTime_Click(object sender, EventArgs e)
        {
            // Integer entry from 1 to 120 minutes. The row shows the dialog's ValueText, and the
            // pending option takes its ValueF.
            using (var numericBox = new NumericBox())
            {
                numericBox.Style = TextStyle.Integer;
                numericBox.Value = newControlOptions.StabilizationDwellMinutes;
                numericBox.Decimals = 0;
                numericBox.Title = this.liStabilizationTime.HeadText;
                numericBox.LowLimit = 1d;
                numericBox.HighLimit = 120d;
                numericBox.Message = $"({numericBox.LowLimit}~{numericBox.HighLimit}){this.liStabilizationTime.TailAdditionalText}";
                if (numericBox.ShowDialog() == DialogResult.OK)
                {
                    liStabilizationTime.TailText = numericBox.ValueText;
                    newControlOptions.StabilizationDwellMinutes = numericBox.ValueF;
                }
            }
        }
        /// <summary>
        /// 目标公差-设定点公差
        /// </summary>
        void liTargetTolerance_Click(object sender, EventArgs e)
        {
            // Works like the stability dialog, but uses the controller's target tolerance bounds.
            using (NumericBox numericBox = new NumericBox())
            {
                numericBox.Value = (float)Math.Round(newControlOptions.TargetTolerance, toleranceDecimals);
                numericBox.Decimals = toleranceDecimals;
                numericBox.Title = this.liTargetTolerance.HeadText;
                numericBox.LowLimit = Math.Round(SelreFen.Application.Core.TemperatureUnit.ConvertDiffFromCelsius(Controller.Controller.Entity.TargetToleranceLowerLimit, Core.Settings.SystemSettings.SystemTemperatureUnit), toleranceDecimals);
                numericBox.HighLimit = Math.Round(SelreFen.Application.Core.TemperatureUnit.ConvertDiffFromCelsius(Controller.Controller.Entity.TargetToleranceUpperLimit, Core.Settings.SystemSettings.SystemTemperatureUnit), toleranceDecimals);
                numericBox.Message = String.Format("({0}~{1}){2}", SelreFen.Conversion.TextConverter.Format(numericBox.LowLimit, toleranceDecimals), SelreFen.Conversion.TextConverter.Format(numericBox.HighLimit, toleranceDecimals), Core.Settings.SystemSettings.SystemTemperatureUnit);
                if (numericBox.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    liTargetTolerance.TailText = string.Format("±{0}", Math.Round(numericBox.ValueF, toleranceDecimals));
                    newControlOptions.TargetTolerance = Math.Round(numericBox.ValueF, toleranceDecimals);
                }
            }
        }
        /// <summary>
        /// 选择内或外参考输入
        /// </summary>
        void liSensorSelect_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Index 0 is Int, 1 is Ext and any other index is TopExt. The choice is kept in
            // _config until OK.
            if (liSensorSelect.SelectedIndex == 0)
            {
                this._config = TemperatureReference.Int;
            }
            else if (liSensorSelect.SelectedIndex == 1)
            {
                this._config = TemperatureReference.Ext;
            }
            else
            {
                this._config = TemperatureReference.TopExt;
            }
        }

        void liSetpointLimitEnable_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Option 0 enables the limits. Only the Enabled flag and the range row's visibility
            // change; the pending bounds stay as they were.
            var enable = this.liSetpointLimitEnable.SelectedIndex == 0;
            this.liLimits.Visible = enable;
            this.newControlOptions.SetpointLimits.Enabled = enable;
        }
        /// <summary>
        /// 设定温度-上下限
        /// </summary>
        void liLimits_Click(object sender, EventArgs e)
        {
            // Opens a range dialog with 3 decimals, preset to the pending bounds and limited to
            // the controller's setpoint range.
            using (NumericRangeBox numericBox = new NumericRangeBox())
            {
                numericBox.Title = Resources.StringsManager.GetString("ATC_Controller_SetPointRestriction");
                numericBox.Lower = newControlOptions.SetpointLimits.Lower;
                numericBox.Upper = newControlOptions.SetpointLimits.Upper;
                numericBox.Decimals = 3;
                numericBox.Unit = Core.Settings.SystemSettings.SystemTemperatureUnit;
                // The controller's setpoint bounds are in its display unit, the system unit. Both are rounded to three decimals.
                numericBox.LowLimit = Math.Round(Controller.Controller.Entity.SetpointLower, 3);
                numericBox.HighLimit = Math.Round(Controller.Controller.Entity.SetpointUpper, 3);

                numericBox.Message = String.Format("({0}~{1}){2}", SelreFen.Conversion.TextConverter.Format(numericBox.LowLimit, 3), SelreFen.Conversion.TextConverter.Format(numericBox.HighLimit, 3), Core.Settings.SystemSettings.SystemTemperatureUnit);
                numericBox.UnitVisible = true;
                if (numericBox.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    liLimits.TailText = string.Format("({0}~{1}){2}", numericBox.Lower, numericBox.Upper, numericBox.Unit.Name);
                    // On OK the pending limits are replaced by a new object with Enabled true. The
                    // range row is reachable only while limits are enabled.
                    newControlOptions.SetpointLimits = new Controller.SetpointLimits() { Upper = numericBox.Upper, Lower = numericBox.Lower, Enabled = true };
                }
            }
        }
        /// <summary>
        /// 控温内参解析度
        /// </summary>
        void liControlDecimal_Click(object sender, EventArgs e)
        {
            // ShowResolutionForm returns the preselected index on cancel, so the assignment below
            // then leaves the text and decimals unchanged.
            int index = ShowResolutionForm(liControlDecimal.HeadText, liControlDecimal.TailText, TemperatureResolutions);

            liControlDecimal.TailText = TemperatureResolutions[index];
            this.decimals = index;
        }
        /// <summary>
        /// 外参信息 or 选择 外参
        /// </summary>
        void liSensorInfo_EX_Click(object sender, EventArgs e)
        {
            // If a sensor is already set on the channel, its details are shown. Otherwise the user
            // is sent to the sensor selection dialog.
            exParams = Controller.ExternalReferenceChannel.Entity.TemperatureParams;
            if (exParams != null && exParams.Sensor != null)
            {
                var signal = Controller.ExternalReferenceChannel.Entity.TemperatureParams.Sensor.Sn;
                var exTail = string.Empty;

                // The sensor is looked up by its id first, then by name and serial as a CVD
                // sensor. If neither finds it, no form opens and the row text is cleared.
                var sensorInfo = SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensor(new Guid(exParams.Sensor.Id));
                if (sensorInfo == null)
                    sensorInfo = SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensor(exParams.Sensor.Name, signal, SelreFen.SensorLib.Enums.SensorType.RTDCVDSensor, false);

                if (sensorInfo != null)
                {
                    // The last flag is true only when the channel's reference category is Smart.
                    using (var form = new SensorsSmartInfoForm(sensorInfo, false, true, Controller.ExternalReferenceChannel.Entity.ReferenceCategory == ReferenceSensorCategory.Smart))
                    {
                        form.Title = Resources.StringsManager.GetString("ATC_Sensor_CheckExternal");
                        form.ShowDialog();
                        // Once the dialog closes, the row takes the serial number of the form's
                        // current sensor.
                        exTail = form.CurrentSensorInfo.SN;
                    }
                }
                // The row text is set even when no sensor was found, so the row becomes empty.
                UIHelper.UIThread(this, delegate
                {
                    this.liExSensorInfo.TailText = exTail;
                });
            }
            else
            {
                // When the channel has no parameters or no sensor, the tap opens the sensor
                // selection dialog instead.
                liExteranalSensorTypeSelect_Click(this, e);
            }
        }

        void SetExSensorInfo(bool isOnline)
        {
            // The reference selector and the four external rows are shown only while the channel
            // is online.
            this.liSensorSelect.Visible = isOnline;
            this.lblEXTRefHead.Visible = isOnline;
            this.liSensorSignal_EX.Visible = isOnline;
            this.liExSensorInfo.Visible = isOnline;
            this.liExtDecimal.Visible = isOnline;
            //只含有INT参考时的位置
            if (isOnline)
                this.lblINTRefHead.Top = this.liSensorSelect.Bottom;
            else
                //外连接断开时设定为(1, 5)
                this.lblINTRefHead.Location = new Point(1, 5);
            this.liControlDecimal.Top = this.lblINTRefHead.Bottom;
            this.liSensorSignal.Top = this.liControlDecimal.Bottom;
            if (isOnline)
            {
                exParams = Controller.ExternalReferenceChannel.Entity.TemperatureParams;
                // The stored external resolution is used directly as an index into RefResutions.
                this.liExtDecimal.TailText = RefResutions[Controller.ControlConfigSettings.ExternalResolution];
                if (exParams != null)//有外参
                {
                    if (exParams.Sensor != null)
                    {
                        string TailText = string.Empty;
                        // CVD sensors are looked up as RTDCVDSensor and SPRT sensors as SPRTSensor, first
                        // with the flag true, then false. An unmatched record falls back to the
                        // sensor name, and any other sensor type leaves the text empty.
                        if (exParams.Sensor is Formulae.RTDS.CVDEquation)
                        {
                            var sensorInfo = SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensor(exParams.Sensor.Name, exParams.Sensor.Sn, SelreFen.SensorLib.Enums.SensorType.RTDCVDSensor, true);
                            if (sensorInfo == null) sensorInfo = SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensor(exParams.Sensor.Name, exParams.Sensor.Sn, SelreFen.SensorLib.Enums.SensorType.RTDCVDSensor, false);

                            if (sensorInfo != null) TailText = sensorInfo.SN;
                            else TailText = exParams.Sensor.Name;
                        }
                        else if (exParams.Sensor is Formulae.SPRTS.SPRT)
                        {
                            var sensorInfo = SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensor(exParams.Sensor.Name, exParams.Sensor.Sn, SelreFen.SensorLib.Enums.SensorType.SPRTSensor, true);
                            if (sensorInfo == null) sensorInfo = SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensor(exParams.Sensor.Name, exParams.Sensor.Sn, SelreFen.SensorLib.Enums.SensorType.SPRTSensor, false);
                            if (sensorInfo != null) TailText = sensorInfo.SN;
                            else TailText = exParams.Sensor.Name;
                        }
                        // When the validity end is earlier than today's date, the overdue text
                        // replaces the serial or name found above.
                        if (DateTime.Compare(Controller.ExternalReferenceChannel.Entity.ValidityTimeEnd, SelreFen.Application.Core.DateTimeEx.Now.Date) < 0)
                            TailText = Resources.StringsManager.GetString("ATC_ExSensor_OverdueShort");//过期

                        this.liExSensorInfo.TailText = TailText;
                    }
                }
            }
            // Runs after the rows have been toggled and moved, so the scroll range matches the
            // visible rows.
            this.pageRefSensor.InitializeScrollBar();
        }

        /// <summary>
        /// 无外参时的 外参选择
        /// </summary>
        void liExteranalSensorTypeSelect_Click(object sender, EventArgs e)
        {
            // The selection list is based on the channel's reference sensor type. On OK, the
            // validity end and new temperature parameters are written to the channel at once, not
            // at form OK, and then the external rows are refreshed.
            using (ExternalSensorSelectForm form = new ExternalSensorSelectForm(Controller.ExternalReferenceChannel.Entity.RefSensorType))
            {
                form.Title = Resources.StringsManager.GetString("ATC_ExternalUserSensorSelect");
                if (form.ShowDialog() == DialogResult.OK)
                {
                    var sensorInfo = form.CurrentSensor;
                    // Sets the date that SetExSensorInfo compares with today to decide whether to
                    // show the overdue text.
                    Controller.ExternalReferenceChannel.Entity.ValidityTimeEnd = sensorInfo.NextCalDate;
                    Controller.ExternalReferenceChannel.Entity.TemperatureParams = new Controller.ExternalRefTemperatureParams(Core.Module.SensorInfosMgr.GetSensor(sensorInfo));
                    UIHelper.UIThread(this, delegate
                    {
                        SetExSensorInfo(Controller.ExternalReferenceChannel.Entity.IsOnline);
                    });
                }
            }
        }
        /// <summary>
        /// 外部参考解析度
        /// </summary>
        void liExtDecimal_Click(object sender, EventArgs e)
        {
            // Only a choice different from the pending external resolution updates the row and the
            // pending value.
            var old = this.exDecimals;
            // On cancel the returned index equals the current one when the row text matches a
            // table entry.
            int index = ShowResolutionForm(liExtDecimal.HeadText, liExtDecimal.TailText, RefResutions);
            if (old != index)
            {
                this.liExtDecimal.TailText = RefResutions[index];
                this.exDecimals = index;
            }
        }

        private void ControllerSettingForm_Closed(object sender, EventArgs e)
        {
            // Unsubscribes all live value and online handlers, so channel events no longer reach
            // the closed form.
            RegisterEvents(false);
        }
        /// <summary>
        /// 显示并配置解析度
        /// </summary>
        int ShowResolutionForm(String title, String valueText, String[] options)
        {
            // Preselects the option whose text matches valueText, ignoring case, or 0 if none
            // matches. For example, "0.01" preselects 2, and cancel returns 2. On OK the dialog's
            // selected index is returned.
            int index = 0;
            if (options != null)
            {
                var n = 0;
                foreach (var s in options)
                {
                    if (String.Equals(s, valueText, StringComparison.OrdinalIgnoreCase))
                    {
                        index = n;
                        break;
                    }
                    n++;
                }
            }

            using (var form = new RadioListForm(title, options, index))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    return form.SelectedIndex;
                }
                return index;
            }
        }

        /// <summary>
        /// 恒速调节
        /// </summary>
        void liTRate_Tapped(object sender, EventArgs e)
        {
            // The dialog starts from the pending rate in °C per minute, e.g. 0.05 °C/s × 60 = 3.
            using (var form = new ControllerTRateSettingForm(newControlOptions.SlewRateCelsiusPerSeconds * 60))
            {//TRate控制单位
                form.Title = this.liTRate.HeadText;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    this.newControlOptions.SlewRatePerMintue = form.CurrentTRatePerMin;
                    // A rate above the controller's maximum control speed is shown as the
                    // max-speed text with no unit. Otherwise it is formatted with the pending
                    // control resolution.
                    if ((float)newControlOptions.SlewRatePerMintue > Controller.Controller.Entity.MaxControlSpeed)
                    {
                        this.liTRate.TailText = Resources.StringsManager.GetString("ATC_Controller_MaxSpeed");
                        this.liTRate.TailAdditionalText = string.Empty;
                    }
                    else
                    {
                        this.liTRate.TailText = SelreFen.Conversion.TextConverter.Format(newControlOptions.SlewRatePerMintue, decimals);

                        this.liTRate.TailAdditionalText = string.Format("{0}/min", Core.Settings.SystemSettings.SystemTemperatureUnit.Name);
                    }
                }
            }
        }

        /// <summary>
        /// 恢复设置参数
        /// </summary>
        void btnRestorePara_Tapped(object sender, EventArgs e)
        {
            // After confirmation, only pending values are reset: tolerances, dwell time, slew rate
            // and the limit flag. They take effect only with OK. Resolutions, the reference and
            // the bounds are left as they are.
            if (DialogResult.OK == ALVENEX.UI.Components.IMessageBox.Show(Resources.StringsManager.GetString("ATC_ResetParameterTip"), Resources.StringsManager.GetString("ATC_ResetParameter"),MessageBoxButtons.OKCancel,MessageBoxIcon.Question))
            {
                float stableTolerance;
                float targetTolerance;
                if (Controller.Controller.Entity.IsHighTemperatureDryBlock)
                {
                    // High-temperature dry blocks use the H defaults and all other types use the L
                    // defaults. Each default is converted as a Celsius difference to the
                    // controller unit, and is shown and stored without rounding.
                    stableTolerance = SelreFen.Application.Core.TemperatureUnit.ConvertDiffFromCelsius(Controller.DefaultConfig.H_DefaultStable, this._controller.TemperatureUnit);
                    targetTolerance = SelreFen.Application.Core.TemperatureUnit.ConvertDiffFromCelsius(Controller.DefaultConfig.H_DefaultTargetTolerance, this._controller.TemperatureUnit);
                    liStabilityTolerance.TailText = string.Format("±{0}", stableTolerance);
                    newControlOptions.StabilityTolerance = stableTolerance;
                    liTargetTolerance.TailText = string.Format("±{0}", targetTolerance);
                    newControlOptions.TargetTolerance = targetTolerance;
                }
                else
                {
                    stableTolerance = SelreFen.Application.Core.TemperatureUnit.ConvertDiffFromCelsius(Controller.DefaultConfig.L_DefaultStable, this._controller.TemperatureUnit);
                    targetTolerance = SelreFen.Application.Core.TemperatureUnit.ConvertDiffFromCelsius(Controller.DefaultConfig.L_DefaultTargetTolerance, this._controller.TemperatureUnit);
                    liStabilityTolerance.TailText = string.Format("±{0}", stableTolerance);
                    newControlOptions.StabilityTolerance = stableTolerance;
                    liTargetTolerance.TailText = string.Format("±{0}", targetTolerance);
                    newControlOptions.TargetTolerance = targetTolerance;
                }
                // Dwell time returns to the default, shown through its ToString.
                liStabilizationTime.TailText = Controller.DefaultConfig.DwellTime.ToString();
                newControlOptions.StabilizationDwellMinutes = Controller.DefaultConfig.DwellTime;
                //恒速模式
                newControlOptions.SlewRatePerMintue = SelreFen.Application.Core.TemperatureUnit.ConvertDiffFromCelsius(Controller.Controller.Entity.CtrlFeature.SendToControllerMaxControlRateCelsiusPerMin, this._controller.TemperatureUnit);
                liTRate.TailText = Resources.StringsManager.GetString("ATC_Controller_MaxSpeed");
                liTRate.TailAdditionalText = string.Empty;
                //设置上下限
                this.liSetpointLimitEnable.SelectedIndex = 1;
                this.liLimits.Visible = false;
                this.newControlOptions.SetpointLimits.Enabled = false;
            }
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the control parameters page (index 0) has values that the restore button
            // resets.
            this.btnRestorePara.Visible = this.tabControl.SelectedIndex == 0;//参考页隐藏恢复按钮
        }
    }
}
