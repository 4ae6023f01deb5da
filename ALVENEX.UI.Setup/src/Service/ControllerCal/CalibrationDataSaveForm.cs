/*
 * Collects a name, operator and note for saving controller calibration data in a modal form and
 * reports the outcome through DialogResult. Tapping a list item opens a keypad dialog seeded with
 * the current value; confirming it stores the text in a backing field and shows it as that item's
 * tail text. The toolbar's bottom button closes the form with OK only when a name has been
 * entered, and the top button closes it with Cancel only after the user confirms abandoning.
 * Callers read DataName, Operator and DataNote once the form returns OK.
 */
using System;
using System.Text;
using System.Windows.Forms;

using ALVENEX.Resources;
using ALVENEX.UI.Components;

namespace ALVENEX.UI.Setup.Service.ControllerCal {
    /// <summary>
    /// 保存控制器校准数据的窗体
    /// </summary>
    public partial class CalibrationDataSaveForm : ALVENEX.Windows.Forms.ucForm {

        /// <summary>
        /// 构造器
        /// </summary>
        public CalibrationDataSaveForm() {
            InitializeComponent();
            this.Title = StringsManager.GetString("ATC_Calibration_SaveData");

            // Both buttons use DialogResult.None so that tapping them does not close the form by
            // itself; the Tapped handlers decide whether and how to close.
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += this.btnCancel_Click;
            
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += this.btnSave_Click;
        }

        /// <summary>
        /// 保存按钮的事件响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e) {
            // 数据名为空时不能保存
            if(string.IsNullOrEmpty(this._dataName)) {
                // Null and "" are both rejected. Whichever button the user picks in this warning,
                // the method returns and the form stays open for editing.
                IMessageBox.Show(StringsManager.GetString("ATC_Apps_TemperatureControlDataLogging_NameCannotBeEmpty"),
                    StringsManager.GetString("ATC_Applications_SaveData"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                return;
            }
            // Setting DialogResult on a modal form closes it and returns OK to the caller of
            // ShowDialog.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 取消按钮的事件响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e) {
            // Only an OK answer closes the form; Cancel in the prompt keeps the form open with the
            // entered values intact.
            if(DialogResult.OK == IMessageBox.Show(StringsManager.GetString("ATC_Applications_MsgAskAbandon"),
                    StringsManager.GetString("ATC_Applications_SaveData"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning)) {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        #region 对外属性

        /// <summary>
        /// 获取或设置标题
        /// </summary>
        public string Title {
            // Reads and writes the title bar's text directly, so the constructor's localized title
            // shows up here.
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }

        /// <summary>
        /// 数据名称
        /// </summary>
        public string DataName {
            // Setting this before showing the form seeds the keypad but does not update liName's
            // tail text; only the keypad path changes the displayed value.
            get { return this._dataName; }
            set { this._dataName = value; }
        }
        /// <summary>
        /// 数据备注
        /// </summary>
        public string DataNote {
            get { return this._dataNote; }
            set { this._dataNote = value; }
        }
        /// <summary>
        /// 操作员
        /// </summary>
        public string Operator {
            get { return this._operator; }
            set { this._operator = value; }
        }

        #endregion  // 对外的属性

        #region liName_Click : 名字选项被点击的事件响应

        /// <summary>
        /// 名字选项被点击的事件响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void liName_Click(object sender, EventArgs e) {
            KeypadBox keypad = new KeypadBox();
            // Each of the three fields accepts at most 10 characters from the keypad.
            keypad.MaxLength = 10;
            keypad.Title = this.liName.HeadText;
            keypad.PadText = this.DataName;

            if(DialogResult.OK == keypad.ShowDialog()) {
                // The chained assignment stores the text and displays it in one step; a cancelled
                // keypad leaves both unchanged.
                this.DataName = this.liName.TailText = keypad.PadText;
            }
            // The keypad is disposed whether or not it was confirmed.
            keypad.Dispose();
        }

        #endregion  // liName_Click : 名字选项被点击的事件响应

        #region liOperator_Click : 操作员选项被点击的事件响应

        /// <summary>
        /// 操作员选项被点击的事件响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void liOperator_Click(object sender, EventArgs e) {
            KeypadBox keypad = new KeypadBox();
            keypad.MaxLength = 10;
            keypad.Title = this.liOperator.HeadText;
            keypad.PadText = this.Operator;

            if(DialogResult.OK == keypad.ShowDialog()) {
                this.Operator = this.liOperator.TailText = keypad.PadText;
            }
            keypad.Dispose();
        }

        #endregion  // liOperator_Click : 操作员选项被点击的事件响应

        #region liNote_Click : 备注选项被点击的事件响应

        /// <summary>
        /// 备注选项被点击的事件响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void liNote_Click(object sender, EventArgs e) {
            KeypadBox keypad = new KeypadBox();
            keypad.MaxLength = 10;
            keypad.Title = this.liNote.HeadText;
            keypad.PadText = this.DataNote;

            if(DialogResult.OK == keypad.ShowDialog()) {
                this.DataNote = this.liNote.TailText = keypad.PadText;
            }
            keypad.Dispose();
        }

        #endregion  // liNote_Click : 备注选项被点击的事件响应

        #region 字符串变量

        /// <summary>
        /// These start as null until a keypad entry or a caller sets them.
        /// </summary>
        string _dataName;
        string _dataNote;
        string _operator;

        #endregion  // 字符串变量

        #region 用户控件变量

        /// <summary>
        /// Created and laid out in InitializeComponent; the constructor relies on toolBar existing
        /// before it wires the button handlers.
        /// </summary>
        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucListItem liName;
        private ALVENEX.Windows.Forms.ucListItem liOperator;
        private ALVENEX.Windows.Forms.ucListItem liNote;

        #endregion  // 用户控件变量
    }
}
