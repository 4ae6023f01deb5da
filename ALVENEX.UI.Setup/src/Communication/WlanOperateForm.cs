/*
 * Two-button choice dialog whose result is read from how it closed: Connect sets ConnectEnable and
 * closes with Cancel, while Delete closes with OK.
 */
using System;
using System.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Wlan;
using ALVENEX.UI.Components;
using LA = ALVENEX.Resources.StringsManager;
using ALVENEX.Wlan.WIFI.Lrd;
using ALVENEX.Wlan.WIFI;

namespace ALVENEX.UI.Setup.Communication
{
    public partial class WlanOperateForm : ALVENEX.Windows.Forms.ucForm
    {
        private WIFIAdapter adapter = WIFIAdapter.Entity;
        public bool ConnectEnable = false;
        #region 构造
        public WlanOperateForm()
        {
            InitializeComponent();
        }
        #endregion

        #region 控件事件响应
        #region 按键响应
        private void btnConnect_Click(object sender, EventArgs e)
        {
            ConnectEnable = true;
            // Setting DialogResult closes the modal form. Callers must check ConnectEnable to tell
            // Connect from a plain dismissal, since both return Cancel.
            this.DialogResult = DialogResult.Cancel;
        }
        private void btnDelete_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }
        #endregion
        #endregion
    }
}
