/*
 * Shows a scrollable menu of calibration tasks, with items chosen by calibration role and by
 * whether the electrical module is enabled. The constructor works out a visibility flag per item,
 * and InitializeCalItems stacks the items that are shown from the top of the panel. Every other
 * item is hidden there. Each tap handler opens a modal child form inside a using block and passes
 * the stored role along, so the role chosen at construction drives every screen reached from here.
 * The history item is the only handler that branches on role, showing factory data directly for
 * Factory and a record list otherwise.
 */
using System;
using System.Text;
using System.Windows.Forms;

using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.Formulae;
using SelreFen.OS;
using SelreFen.Resources.Strings;

using ALVENEX.Core;
using ControllerCalibration = ALVENEX.Core.ControllerCalibration;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Module.Controller;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.UI.Setup.Service.ControllerCal;
using ALVENEX.UI.Setup.Service.ElectricalCalibration;

using LA = ALVENEX.Resources.StringsManager;

namespace ALVENEX.UI.Setup.Service
{
    /// <summary>
    /// 普通校准选择界面
    /// </summary>
    partial class CalibrationSelectForm
    {
        /// <summary>
        /// Replaced by the constructor argument. Read later by every tap handler and by the history
        /// branch.
        /// </summary>
        private CalibrationRole _role = CalibrationRole.User;

        public CalibrationSelectForm(CalibrationRole role)
        {
            // Must run first, because everything below sets properties on designer-created
            // controls.
            InitializeComponent();
            _role = role;

            // These flags feed InitializeCalItems, which places only the items whose flag is true.
            // By default only self calibration and electrical calibration are on.
            bool selfcV = true;
            bool elecCalV = true;   // 电测校准开关
            bool tempcV = false;
            bool axialcV = false;
            bool entryV = false;
            bool historyV = false;
            bool touchV = false;
            bool acvoltV = false;
            bool controlV = false;
            bool intervalV = false;
            bool DueDateV = false;

            // The factory branch gives the history item the factory heading. Touch calibration is hidden for every role. A role not listed keeps the
            // defaults, so it does not stack history.
            switch (_role)
            {
                case CalibrationRole.Factory:
                    liTouchCal.Visible = touchV = false;
                    liTempCalHistory.Visible = historyV = true;
                    liTempCalHistory.LocalizableHeadTextKeyword = "ATC_Calibration_Temp_Factory";
                    break;

                case CalibrationRole.User:
                    liTouchCal.Visible = touchV = false;    // 触屏校准非必须
                    liTempCalHistory.Visible = historyV = true;
                    break;
            }

            // 电气校准总开关
            if (!Electricity.Enabled)
            {
                // The flag is cleared as well as the visibility, so InitializeCalItems leaves no
                // gap where the electrical item would have been.
                liElectricCal.Visible = elecCalV = false;
            }

            // Layout is suspended so the repeated Top changes and heading updates are applied as
            // one pass when ResumeLayout runs.
            this.SuspendLayout();
            InitializeCalItems(selfcV, elecCalV, tempcV, axialcV, entryV, historyV,
                               touchV, acvoltV, controlV, intervalV, DueDateV);

            // Runs after the items have been moved to their stacked positions.
            panel.InitializeScrollBar();
            // Only the User role gets the plain heading key. Factory and any other role get the
            // key ending in _Fac.
            liSelfCal.LocalizableHeadTextKeyword = role ==  CalibrationRole.User ? "ATC_Calibration_IndicationCorrection" : "ATC_Calibration_IndicationCorrection_Fac";

            this.ResumeLayout(false);
        }


        /// <summary>
        /// 初始化校准选择项
        /// 
        ///  Title:
        ///    [0] CTrl  标题栏
        ///  Panel:
        ///    Item1     自校准
        ///    Item2     电测校准
        ///    Item3     ...
        ///    Item4     ...
        ///  Toolbar:
        ///    无
        /// </summary>
        /// <param name="selfcV"></param>
        /// <param name="elecCalV"></param>
        /// <param name="tempcV"></param>
        /// <param name="axialcV"></param>
        /// <param name="entryV"></param>
        /// <param name="historyV"></param>
        /// <param name="touchV"></param>
        /// <param name="acvoltV"></param>
        /// <param name="controlV"></param>
        /// <param name="intervalV"></param>
        /// 
        private void InitializeCalItems(
            bool selfcV, bool elecCalV, bool tempcV, bool axialcV, bool entryV,
            bool historyV, bool touchV, bool acvoltV, bool controlV, bool intervalV,
           bool DueDateV)
        {
            // Each placed item starts at i, and i then moves to that item's Bottom, so shown items
            // sit edge to edge from y = 1. For a User with electricity enabled and 55-pixel items,
            // self calibration spans 1 to 56, electrical 56 to 111, and history 111 to 166.
            int i = 1;
            if (selfcV)
            {
                liSelfCal.Top = i;
                i = liSelfCal.Bottom;
            }

            if (elecCalV)
            {
                liElectricCal.Top = i;
                i = liElectricCal.Bottom;
            }

            // Placement order is fixed: self, electrical, touch, history. Changing the order of
            // these blocks changes the menu order.
            if (touchV)
            {
                liTouchCal.Top = i;
                i = liTouchCal.Bottom;
            }
            if (historyV)
            {
                liTempCalHistory.Top = i;
                i = liTempCalHistory.Bottom;
            }

            // The remaining items are hidden here whatever their flags say, so the designer
            // positions below y = 166 never show.
            liTempCal.Visible = false;

            liAxialUniformityCal.Visible = false;

            liEntry.Visible = false;

            liACVoltCal.Visible = false;

            liCalibrationInterval.Visible = false;

            liControllerCal.Visible = controlV = false;

            liCalDueDate.Visible = DueDateV = false;


        }

        #region 选项的响应

        /// <summary>
        /// 电测校准
        /// 弹出电测校准选项菜单.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void liElectricCal_Click(object sender, EventArgs e)
        {
            // The channel objects and their parameter objects are read before the dialog opens.
            // After the dialog closes, the same references are passed back to LoadChannels.
            ElectricalChannel channelA = Electricity.Entity.CHA;
            ElectricalChannel channelB = Electricity.Entity.CHB;

            ElectricChannelParams paramsA = channelA.ChannelParams;
            ElectricChannelParams paramsB = channelB.ChannelParams;

            // The using block disposes the child form once its modal loop ends. The role is passed
            // on so the child can offer role-specific items.
            using (ElecCalItemSelectForm frm = new ElecCalItemSelectForm(this._role))
            {
                frm.ShowDialog();
            }

            Electricity.Entity.LoadChannels(channelA, paramsA, channelB, paramsB);
        }

        /// <summary>
        /// 进入控制器校准
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void liControllerCal_Click(object sender, EventArgs e)
        {
            // The child's title reuses this item's heading so both screens show the same wording.
            using (ControllerCalibrationSelectForm frm = new ControllerCalibrationSelectForm(this._role))
            {
                frm.Title = liControllerCal.HeadText;
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// 触屏校准
        /// 执行Windows校准
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void liTouchCal_Click(object sender, EventArgs e)
        {
            // The system touch calibration is started only when the user confirms with OK. Cancel
            // leaves everything unchanged.
            if (IMessageBox.Show(
                ALVENEX.Resources.StringsManager.GetString("ATC_Calibration_Touch_MsgAskToStart"),
                liTouchCal.HeadText,
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK)
            {
                Native.TouchCalibrate();// 调用系统校准
            }
        }

        /// <summary>
        /// // 交流电压校准
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void liACVoltCal_Click(object sender, EventArgs e)
        {
            // Opens the controller process form fixed to the AC voltage calibration item.
            using (ControllerProcessForm frm = new ControllerProcessForm(CalItem.AC_V, _role))
            {
                frm.Title = this.liACVoltCal.HeadText;
                frm.ShowDialog();
            }
        }

        private void CalibrationSelectForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 温度校准
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void liTemperatureCal_Click(object sender, EventArgs e)
        {
            // Opens the means selection form with the SelfCalibration data type. The result is not
            // used after the form closes.
            using (TempCalMeansSelectForm frm = new TempCalMeansSelectForm(
                ControllerCalibration.DataType.SelfCalibration,
                this._role, true))
            {
                frm.Title = liTempCal.HeadText;
                if (frm.ShowDialog() == DialogResult.OK) { }
            }
        }

        /// <summary>
        /// 轴向均匀性校准 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void liAxialUniformityCal_Click(object sender, EventArgs e)
        {
            // Uses the same form as temperature calibration but with the AxialHomogeneity data
            // type.
            using (TempCalMeansSelectForm frm = new TempCalMeansSelectForm(
                ControllerCalibration.DataType.AxialHomogeneity,
                this._role, true))
            {
                frm.Title = liAxialUniformityCal.HeadText;
                if (frm.ShowDialog() == DialogResult.OK) { }
            }
        }

        /// <summary>
        /// 当前校准
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void liTempCalHistory_Click(object sender, EventArgs e)
        {
            // The factory sees the latest self-calibration data, fetched with the Factory role. Any other role picks a record from the calibration data list.
            if (_role == CalibrationRole.Factory)
            {
                ControllerCalibrationData data = null;
                // Fetches the latest self-calibration data explicitly with the Factory role. The
                // result is handed to the view form.
                Controller.Commands.GetSelfCalibrationFinally(out data, CalibrationRole.Factory);
                using (FactoryCalibrationDataViewForm frm = new FactoryCalibrationDataViewForm(data))
                {
                    if (frm.ShowDialog() == DialogResult.OK) { }
                }
            }
            else
            {
                // Non-factory roles pick a record from a list instead of seeing a single data set.
                using (CalibrationDataSelectForm frm = new CalibrationDataSelectForm(this._role))
                {
                    frm.Title = liTempCalHistory.HeadText;
                    if (frm.ShowDialog() == DialogResult.OK) { }
                }
            }
        }


        private void liSelfCal_Tapped(object sender, EventArgs e)
        {
            // Opens the same form and data type as liTemperatureCal_Click; only the title comes
            // from the self-calibration heading.
            using (TempCalMeansSelectForm frm = new TempCalMeansSelectForm(ControllerCalibration.DataType.SelfCalibration,
                this._role, true))
            {
                frm.Title = liSelfCal.HeadText;
                if (frm.ShowDialog() == DialogResult.OK) { }
            }

        }


        private void liEntry_Tapped(object sender, EventArgs e)
        {
            // Entry is gated on CheckFacCalHistory. If it fails, a warning is shown and nothing
            // else opens.
            if (!CheckFacCalHistory())
            {
                IMessageBox.Show(
                    LA.GetString("ATC_Calibration_ManufacTempCalNotImplemented"),
                    LA.GetString("ATC_Services_Calibration"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return;
            }

            // The index stays 0 only if the list returns OK. Any other result returns before the
            // switch.
            var i = 0;
            using (RadioListForm frm = new RadioListForm(liEntry.HeadText,
                new string[]{
                    LA.GetString("ATC_Calibration_TemperatureCalibration"),
                    LA.GetString("ATC_Calibration_TempField"),
                    LA.GetString("ATC_Task_StableType_Both")}))
            {

                if (frm.ShowDialog() == DialogResult.OK)
                {
                    i = frm.SelectedIndex;
                }
                else return;
            }

            // Index 0 is temperature calibration. It goes through a setpoint check form and then,
            // on OK, a PV correction form.
            switch (i)
            {
                case 0:
                    using (TempCalSetpointsCheckForm frm = new TempCalSetpointsCheckForm(_role,
                        ControllerCalibration.DataType.SelfCalibration))
                    {
                        var titile = liEntry.HeadText;
                        frm.Title = titile;
                        if (frm.ShowDialog() == DialogResult.OK)
                        {
                            // The setpoints confirmed in the check form become the input to the PV
                            // correction form, which also receives the same title.
                            var setpoints = frm.Setpoints;
                            using (ControllerPVCorrectForm frmPV = new ControllerPVCorrectForm(_role,
                                setpoints, false, true))
                            {
                                frmPV.Title = titile;
                                if (frmPV.ShowDialog() == DialogResult.OK) { }
                            }
                        }
                        break;
                    }
            }
        }

        #endregion


        /// <summary>
        /// 检查是否有Factory历史记录
        /// </summary>
        /// <returns></returns>
        private bool CheckFacCalHistory()
        {
            // Returns true in every case, so liEntry_Tapped always goes on to the selection list.
            bool ret = true;
            return ret;
        }

        private void liCalDueDate_Tapped(object sender, EventArgs e)
        {
            // Unlike the other items, the title comes from a fixed localized key rather than from
            // the item's heading.
            using (CalDueDate frm = new CalDueDate(_role))
            {
                frm.Title = LA.GetString("ATC_CalDueDate");
                frm.ShowDialog();
            }
        }
    }
}
