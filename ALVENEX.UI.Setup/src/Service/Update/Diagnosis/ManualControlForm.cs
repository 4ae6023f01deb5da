/*
 * Lets a service user enter six output values between 0 and 1 through a numeric dialog, and shows
 * live temperature, unit, stabilisation time and furnace status from the shared controller. Each
 * entered value is kept in param and echoed as the tail text of its list item. The constructor
 * subscribes to five controller events through RegisterEvents(true), and the Closing handler
 * removes them with RegisterEvents(false). Every handler reads its data from controller properties
 * and changes controls through UIThread. Leaving by the top button switches the controller to
 * measuring mode before the dialog is cancelled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ALVENEX.UI.Setup.Service.Update.Diagnosis
{
    using ALVENEX.Core;
    using ALVENEX.Core.Module;
    using ALVENEX.Module.Controller;
    using ALVENEX.Resources;
    using ALVENEX.UI.Components;
    using ALVENEX.Windows.Forms;
    using SelreFen.Conversion;
    using SelreFen.OS;

    /// <summary>
    /// Service screen for setting heating, compressor, valve, pump, mixer and fan outputs by hand,
    /// with live temperature, unit, stabilisation time and heater status.
    /// </summary>
    public class ManualControlForm : ucForm
    {
        /// <summary>
        /// Passes straight through to titleBar, so the text lives only in the title bar control.
        /// </summary>
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// Each Tapped handler gives its current field here to the dialog as the start value and
        /// writes the dialog's result back, so a later tap starts from the last accepted value.
        /// </summary>
        private manualParam param;

        /// <summary>
        /// Taken once from Controller.Entity, so the subscribe and unsubscribe calls in
        /// RegisterEvents act on the same instance.
        /// </summary>
        private Controller controller = Controller.Entity;

        /// <summary>
        /// Tick of the last live data sample shown on btnStandby; 0 until the first one.
        /// </summary>
        private long tickCounter = 0;

        private bool _EntryFlag = false;

        #region contructor.

        /// <summary>
        /// InitializeComponent has to run first, because the list items, labels and toolBar written
        /// to below are created there.
        /// </summary>
        public ManualControlForm()
        {
            InitializeComponent();

            // All outputs start at 0; the list shows these values, not values read back from the
            // controller.
            param = new manualParam(0, 0, 0, 0, 0, 0, 0, 0);
            // Each item is formatted with the same call and second argument that its Tapped
            // handler uses, so the text looks the same before and after an edit.
            liHeatingOutput.TailText = TextConverter.Format(param.HeatingOutput, 5);
            liCompressorSpeed.TailText = TextConverter.Format(param.CompressorSpeed, 5);
            liExpansionValveOpening.TailText = TextConverter.Format(param.ExpansionValveOpening, 5);
            liCirculatingPumpSpeed.TailText = TextConverter.Format(param.CirculatingPumpSpeed, 5);
            liMixingMotorSpeed.TailText = TextConverter.Format(param.MixingMotorSpeed, 5);
            liFanSpeed.TailText = TextConverter.Format(param.FanSpeed, 5);
            // D0Output is cast to double for the same formatting call; the item is hidden below.
            liD0Output.TailText = TextConverter.Format((double)param.D0Output, 5);
            liD0Output.Visible = false;//去掉CT8主界面“D0输出”显示

            // Subscribing starts when the form is constructed, not when it is shown.
            RegisterEvents(true);

            // Applied after InitializeComponent so that the theme fonts replace the designer
            // defaults of these two labels.
            lblPV.Font = ThemesManager.Theme.PVBigFont;
            lblUnit.Font = ThemesManager.Theme.PVUnitBigFont;
            // With DialogResult None the top button does not close the form by itself;
            // TopButton_Click closes it.
            toolBar.TopButton.DialogResult = DialogResult.None;
            // Without this handler the top button would do nothing, since its DialogResult was
            // just set to None.
            toolBar.TopButton.Tapped += TopButton_Click;
        }

        //退出时设置测量模式
        void TopButton_Click(object sender, EventArgs e)
        {
            // Measuring mode is set before DialogResult, since setting DialogResult ends the modal
            // dialog.
            controller.SetMeasure();
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Call with true to subscribe the five handlers and with false to remove the same five. If
        /// a handler is added to one branch, add it to the other, or it stays attached after
        /// closing.
        /// </summary>
        private void RegisterEvents(bool bRegister)
        {
            
            // Skip subscribing in the designer, where the controller should not be touched.
            if (!SelreFen.OS.Utility.IsDesignTime)
            {
                if (bRegister)
                {
                    // Remove before add so that calling this twice leaves one subscription; the
                    // controller is the shared Controller.Entity, so a duplicate would run each
                    // handler twice.
                    controller.OnPVValueChanged -= this.controller_OnPVValueChanged;
                    controller.OnPVValueChanged += this.controller_OnPVValueChanged;

                    controller.OnPVUnitChanged -= this.controller_OnPVUnitChanged;
                    controller.OnPVUnitChanged += this.controller_OnPVUnitChanged;

                    controller.OnControllingStatusChanged -= controller_OnControllingStatusChanged;
                    controller.OnControllingStatusChanged += controller_OnControllingStatusChanged;

                    controller.OnTargetArrivalChanged -= this.controller_OnTargetArrivalChanged;
                    controller.OnTargetArrivalChanged += this.controller_OnTargetArrivalChanged;

                    controller.OnResolutionChanged -= this.controller_OnResolutionChanged;
                    controller.OnResolutionChanged += this.controller_OnResolutionChanged;
                }
                else
                {
                    controller.OnPVValueChanged -= this.controller_OnPVValueChanged;
                    controller.OnPVUnitChanged -= this.controller_OnPVUnitChanged;
                    controller.OnControllingStatusChanged -= this.controller_OnControllingStatusChanged;
                    controller.OnTargetArrivalChanged -= this.controller_OnTargetArrivalChanged;
                    controller.OnResolutionChanged -= this.controller_OnResolutionChanged;
                }
            }
        }

        /// <summary>
        /// The ch and value arguments are not used. The temperature text comes from
        /// controller.IntRefTemperatureText, while the resolution handler writes PVText to the same
        /// label, so whichever event runs last decides the text.
        /// </summary>
        private void controller_OnPVValueChanged(IChannel ch, params double[] value)
        {
            // Controller events may arrive off the UI thread, so controls are changed through
            // UIThread.
            this.UIThread(() =>
            {
                this.lblPV.Text = controller.IntRefTemperatureText;

                //非空闲状态，则显示加热器/鼓风机工作进度
                btnStandby.Status = controller.StatusFurnace;
                // Status is set before the check, so the button always shows the current furnace
                // state, and progress and fan speed are only updated outside Measuring.
                if (btnStandby.Status != ControlFurnaceStatus.Measuring)
                {
                    // Progress and fan speed are refreshed only when the live data carries a new
                    // tick, not on every value event.
                    if (controller.Livedata.TickCounter != tickCounter)
                    {
                        btnStandby.Progress = controller.OutputPowerPercent;
                        btnStandby.FanSpeed = controller.FanSpeedPercent;
                        // The tick is stored after the update so that later events with the same
                        // tick skip it. Example: tickCounter starts at 0; a sample with tick 7
                        // updates the button and stores 7; the next event, still at tick 7, leaves
                        // progress and fan speed as they are.
                        tickCounter = controller.Livedata.TickCounter;
                    }
                }

                // Unlike progress, the time text and its colour are refreshed on every value
                // event, whatever the furnace status.
                this.lblTime.Text = controller.StabledTimeText;
                // Time text turns to the stabled colour once the target is reached.
                this.lblTime.ForeColor = controller.TargetArrived ? ThemesManager.Theme.StabledTextClr //StabledTextClr
                                                    : ThemesManager.Theme.InfoTextClr;              //InfoTextClr
            });
        }

        /// <summary>
        /// The unit argument is not used; the label always shows controller.UnitName.
        /// </summary>
        private void controller_OnPVUnitChanged(IChannel ch, SelreFen.Application.Core.Unit unit)
        {
            this.UIThread(() =>
            {
                this.lblUnit.Text = controller.UnitName;
            });
        }


        /// <summary>
        /// Uses sender rather than the controller field. For subscriptions made here both are
        /// Controller.Entity.
        /// </summary>
        void controller_OnControllingStatusChanged(Controller sender, ControlStatus status)
        {
            this.UIThread(() =>
                {
                    btnStandby.Status = sender.StatusFurnace;
                });
        }

        /// <summary>
        /// This colours lblPV, while lblTime's colour is set separately in the value handler from
        /// controller.TargetArrived.
        /// </summary>
        private void controller_OnTargetArrivalChanged(BaseChannel ch,bool isArrival)
        {
            // The prompt sounds only when the target is reached, not when it is left, and before
            // the UI update is queued.
            if (isArrival)
                Sound.Prompt();
            this.UIThread(() =>
            {
                this.lblPV.ForeColor = isArrival ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.HighlightTextClr;
            });
        }

        /// <summary>
        /// The digits and decimals arguments are not used. The label is refilled from
        /// controller.PVText so that the new resolution shows at once.
        /// </summary>
        private void controller_OnResolutionChanged(IChannel ch, int digits, int decimials)
        {
            this.UIThread(() =>
            {
                this.lblPV.Text = controller.PVText;
            });
        }

        private void btnControl_Click(object sender, EventArgs e)
        {
        }
        #endregion

        #region ALVENEXListItem模拟Button功能

        /// <summary>
        /// 1.加热输出
        /// </summary>

        private void liHeatingOutput_Tapped(object sender, EventArgs e)
        {
            // Outputs are fractions from 0 to 1; the same range applies to every item below.
            param.HeatingOutput = ShowNumericBox(liHeatingOutput.HeadText, 0f, 1f, param.HeatingOutput);
            // The tail text is rewritten even on cancel. It then shows the same value it had
            // before.
            liHeatingOutput.TailText = TextConverter.Format(param.HeatingOutput, 5);
        }

        /// <summary>
        /// 2.压缩机转速
        /// </summary>
        private void liCompressorSpeed_Tapped(object sender, EventArgs e)
        {
            param.CompressorSpeed = ShowNumericBox(liCompressorSpeed.HeadText, 0f, 1f, param.CompressorSpeed);
            liCompressorSpeed.TailText = TextConverter.Format(param.CompressorSpeed, 5);
        }

        /// <summary>
        /// 3. 膨胀阀开度
        /// </summary>
        private void liExpansionValveOpening_Tapped(object sender, EventArgs e)
        {
            param.ExpansionValveOpening = ShowNumericBox(liExpansionValveOpening.HeadText, 0f, 1f, param.ExpansionValveOpening);
            liExpansionValveOpening.TailText = TextConverter.Format(param.ExpansionValveOpening, 5);
        }

        /// <summary>
        /// 4. 循环泵转速
        /// </summary>
        private void liCirculatingPumpSpeed_Tapped(object sender, EventArgs e)
        {
            param.CirculatingPumpSpeed = ShowNumericBox(liCirculatingPumpSpeed.HeadText, 0f, 1f, param.CirculatingPumpSpeed);
            liCirculatingPumpSpeed.TailText = TextConverter.Format(param.CirculatingPumpSpeed, 5);
        }

        /// <summary>
        /// 5. 搅拌电机转速
        /// </summary>
        private void liMixingMotorSpeed_Tapped(object sender, EventArgs e)
        {
            param.MixingMotorSpeed = ShowNumericBox(liMixingMotorSpeed.HeadText, 0f, 1f, param.MixingMotorSpeed);
            liMixingMotorSpeed.TailText = TextConverter.Format(param.MixingMotorSpeed, 5);
        }

        /// <summary>
        /// 6. 风扇转速
        /// </summary>
        private void liFanSpeed_Tapped(object sender, EventArgs e)
        {
            param.FanSpeed = ShowNumericBox(liFanSpeed.HeadText, 0f, 1f, param.FanSpeed);
            liFanSpeed.TailText = TextConverter.Format(param.FanSpeed, 5);
        }

        /// <summary>
        /// 7. D0输出，暂时不进入编辑模式
        /// </summary>
        private void liD0Output_Tapped(object sender, EventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Opens a NumericBox limited to lrv..urv with 4 decimals and returns the new value only on
        /// OK. Any other result returns currentValue unchanged, e.g. 0.5 stays 0.5 on cancel.
        /// </summary>
        private double ShowNumericBox(string title, float lrv, float urv, double currentValue)
        {
            // Starts as currentValue, so any result other than OK returns the caller's value
            // unchanged.
            double result = currentValue;
            // The using block disposes the dialog on exit, so nb.Value has to be read inside it.
            using (NumericBox nb = new NumericBox())
            {
                nb.Title = title;
                nb.LowLimit = lrv;
                nb.HighLimit = urv;
                nb.Value = currentValue;
                nb.Decimals = 4;
                // For the 0..1 range of every output this shows "(0~1)".
                nb.Message = string.Format("({0}~{1})", lrv, urv);
                // ShowDialog blocks until the dialog closes, so the calling Tapped handler waits
                // for the user's choice.
                if (nb.ShowDialog() == DialogResult.OK)
                {
                    result = nb.Value;
                }
            }
            return result;
        }

        /// <summary>
        /// Wired to Closing in InitializeComponent. Handlers are removed before the form is
        /// disposed, so later controller events do not reach its controls.
        /// </summary>
        private void ManualControlForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Unsubscribe on closing, or the shared controller keeps calling handlers of a form
            // that is gone.
            RegisterEvents(false);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Nothing in InitializeComponent assigns this, so Dispose here only reaches base.Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucPanel pnlList;
        private ucListItem liHeatingOutput;
        private ucListItem liCompressorSpeed;
        private ucListItem liExpansionValveOpening;
        private ucListItem liCirculatingPumpSpeed;
        private ucListItem liMixingMotorSpeed;
        private ucListItem liFanSpeed;
        private ucListItem liD0Output;
        internal ucProgressFanButton btnStandby;
        internal ucNumericLabel lblPV;
        internal ucLabel lblTime;
        internal ucLabel lblUnit;

        /// <summary>
        /// The child controls are added to Controls, so base.Dispose handles them, not components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, places the list items in pnlList at 55-pixel steps, and wires each
        /// Tapped event and the form's Closing event. SuspendLayout and ResumeLayout(false) group
        /// the layout work. The order of pnlList.Controls.Add does not set the on-screen order;
        /// each Location does.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.pnlList = new ucPanel();
            this.liHeatingOutput = new ucListItem();
            this.liCompressorSpeed = new ucListItem();
            this.liExpansionValveOpening = new ucListItem();
            this.liCirculatingPumpSpeed = new ucListItem();
            this.liMixingMotorSpeed = new ucListItem();
            this.liFanSpeed = new ucListItem();
            this.liD0Output = new ucListItem();
            this.btnStandby = new ucProgressFanButton();
            this.lblPV = new ucNumericLabel();
            this.lblTime = new ucLabel();
            this.lblUnit = new ucLabel();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.LeftCustomRightCustom;
            // 
            // pnlList
            // 
            this.pnlList.AutoScroll = true;
            this.pnlList.Controls.Add(this.liCirculatingPumpSpeed);
            this.pnlList.Controls.Add(this.liExpansionValveOpening);
            this.pnlList.Controls.Add(this.liCompressorSpeed);
            this.pnlList.Controls.Add(this.liHeatingOutput);
            this.pnlList.Controls.Add(this.liMixingMotorSpeed);
            this.pnlList.Controls.Add(this.liFanSpeed);
            this.pnlList.Controls.Add(this.liD0Output);
            this.pnlList.Controls.Add(this.btnStandby);
            this.pnlList.Controls.Add(this.lblPV);
            this.pnlList.Controls.Add(this.lblTime);
            this.pnlList.Controls.Add(this.lblUnit);
            this.pnlList.Location = new Point(0, 55);
            this.pnlList.Name = "pnlList";
            this.pnlList.Size = new Size(540, 422);
            // 
            // liHeatingOutput
            // 
            this.liHeatingOutput.HeadText = "HeatingOutput";
            this.liHeatingOutput.LocalizableHeadTextKeyword = "ALVENEX_Controller_HeatingOutput";
            this.liHeatingOutput.Location = new Point(5, 0);
            this.liHeatingOutput.Name = "liHeatingOutput";
            this.liHeatingOutput.Size = new Size(530, 55);
            this.liHeatingOutput.TabIndex = 2;
            this.liHeatingOutput.Text = "ucListItem1";
            this.liHeatingOutput.Tapped += new EventHandler(this.liHeatingOutput_Tapped);
            // 
            // liCompressorSpeed
            // 
            this.liCompressorSpeed.HeadText = "CompressorSpeed";
            this.liCompressorSpeed.LocalizableHeadTextKeyword = "ALVENEX_Controller_CompressorSpeed";
            this.liCompressorSpeed.Location = new Point(5, 55);
            this.liCompressorSpeed.Name = "liCompressorSpeed";
            this.liCompressorSpeed.Size = new Size(530, 55);
            this.liCompressorSpeed.TabIndex = 2;
            this.liCompressorSpeed.Text = "ucListItem1";
            this.liCompressorSpeed.Tapped += new EventHandler(this.liCompressorSpeed_Tapped);
            // 
            // liExpansionValveOpening
            // 
            this.liExpansionValveOpening.HeadText = "ExpansionValveOpening";
            this.liExpansionValveOpening.LocalizableHeadTextKeyword = "ALVENEX_Controller_ExpansionValveOpening";
            this.liExpansionValveOpening.Location = new Point(5, 110);
            this.liExpansionValveOpening.Name = "liExpansionValveOpening";
            this.liExpansionValveOpening.Size = new Size(530, 55);
            this.liExpansionValveOpening.TabIndex = 2;
            this.liExpansionValveOpening.Text = "ucListItem1";
            this.liExpansionValveOpening.Tapped += new EventHandler(this.liExpansionValveOpening_Tapped);
            // 
            // liCirculatingPumpSpeed
            // 
            this.liCirculatingPumpSpeed.HeadText = "CirculatingPumpSpeed";
            this.liCirculatingPumpSpeed.LocalizableHeadTextKeyword = "ALVENEX_Controller_CirculatingPumpSpeed";
            this.liCirculatingPumpSpeed.Location = new Point(5, 165);
            this.liCirculatingPumpSpeed.Name = "liCirculatingPumpSpeed";
            this.liCirculatingPumpSpeed.Size = new Size(530, 55);
            this.liCirculatingPumpSpeed.TabIndex = 2;
            this.liCirculatingPumpSpeed.Text = "ucListItem1";
            this.liCirculatingPumpSpeed.Tapped += new EventHandler(this.liCirculatingPumpSpeed_Tapped);
            // 
            // liMixingMotorSpeed
            // 
            this.liMixingMotorSpeed.HeadText = "MixingMotorSpeed";
            this.liMixingMotorSpeed.LocalizableHeadTextKeyword = "ALVENEX_Controller_MixingMotorSpeed";
            this.liMixingMotorSpeed.Location = new Point(5, 220);
            this.liMixingMotorSpeed.Name = "liMixingMotorSpeed";
            this.liMixingMotorSpeed.Size = new Size(530, 55);
            this.liMixingMotorSpeed.TabIndex = 2;
            this.liMixingMotorSpeed.Text = "ucListItem1";
            this.liMixingMotorSpeed.Tapped += new EventHandler(this.liMixingMotorSpeed_Tapped);
            // 
            // liFanSpeed
            // 
            this.liFanSpeed.HeadText = "FanSpeed";
            this.liFanSpeed.LocalizableHeadTextKeyword = "ALVENEX_Controller_FanSpeed";
            this.liFanSpeed.Location = new Point(5, 275);
            this.liFanSpeed.Name = "liFanSpeed";
            this.liFanSpeed.Size = new Size(530, 55);
            this.liFanSpeed.TabIndex = 2;
            this.liFanSpeed.Text = "ucListItem1";
            this.liFanSpeed.Tapped += new EventHandler(this.liFanSpeed_Tapped);
            // 
            // liD0Output
            // 
            this.liD0Output.HeadText = "D0 Output";
            this.liD0Output.LocalizableHeadTextKeyword = "ALVENEX_Controller_D0Output";
            this.liD0Output.Location = new Point(5, 390);
            this.liD0Output.Name = "liD0Output";
            this.liD0Output.Size = new Size(530, 55);
            this.liD0Output.TabIndex = 2;
            this.liD0Output.Text = "ucListItem1";
            this.liD0Output.Tapped += new EventHandler(this.liD0Output_Tapped);
            // 
            // btnStandby
            // 
            this.btnStandby.BackColor = Color.Black;
            this.btnStandby.FanSpeed = 0d;
            this.btnStandby.Location = new Point(467, 347);
            this.btnStandby.Name = "btnStandby";
            this.btnStandby.Progress = 0d;
            this.btnStandby.TabIndex = 12;
            this.btnStandby.Text = "ucProgressButton1";
            this.btnStandby.TransParent = true;
            this.btnStandby.Tapped += new EventHandler(this.btnControl_Click);
            // 
            // lblPV
            // 
            this.lblPV.Alignment = Alignment.MiddleRight;
            this.lblPV.Location = new Point(30, 355);
            this.lblPV.Name = "lblPV";
            this.lblPV.Size = new Size(325, 58);
            this.lblPV.TabIndex = 11;
            this.lblPV.Text = "0.0000";
            this.lblPV.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // lblTime
            // 
            this.lblTime.Alignment = Alignment.MiddleLeft;
            this.lblTime.Location = new Point(360, 379);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new Size(90, 20);
            this.lblTime.TabIndex = 15;
            this.lblTime.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // lblUnit
            // 
            this.lblUnit.Alignment = Alignment.TopLeft;
            this.lblUnit.Location = new Point(360, 345);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new Size(55, 30);
            this.lblUnit.TabIndex = 14;
            this.lblUnit.Text = "°C";
            this.lblUnit.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // ManualControlForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.pnlList);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ManualControlForm";
            this.Text = "ManualControlForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ManualControlForm_Closing);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
