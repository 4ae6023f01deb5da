/*
 * Dialog that switches a channel between its group's 12 V and 30 V voltage presets. The
 * constructor reads the channel group from the passed parameters and tags each radio button with
 * that group's preset. It then checks the button that matches the current type. Tapping either
 * button replaces CurrentVoltConfig with the tagged preset and closes the dialog with OK.
 */
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using System;

namespace ALVENEX.UI.Base.Main.ChannelChange
{
    /// <summary>
    /// 电压模式设置
    /// </summary>
    public partial class VoltSetupForm : ALVENEX.Windows.Forms.ucForm
    {
        #region 属性

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        public VoltageParams CurrentVoltConfig
        {
            get { return currentVoltConfig; }
            private set { currentVoltConfig = value; }
        }
        #endregion

        #region 变量
        
        private VoltageParams currentVoltConfig;
        #endregion

        #region 构造函数

        public VoltSetupForm(VoltageParams voltC)
        {
            InitializeComponent();
            this.SuspendLayout();

            this.CurrentVoltConfig = voltC;
            // voltC has to be an ElectricChannelParams. Group CHA selects the CHA presets, and any
            // other group selects the CHB presets.
            VoltageParams params12v = (voltC as ElectricChannelParams).IsCHAGroup == ALVENEX.Module.Electric.Enums.ChannelGroup.CHA ? VoltageParams.CHA_12VoltageParams : VoltageParams.CHB_12VoltageParams;
            VoltageParams params30v = (voltC as ElectricChannelParams).IsCHAGroup == ALVENEX.Module.Electric.Enums.ChannelGroup.CHA ? VoltageParams.CHA_30VoltageParams : VoltageParams.CHB_30VoltageParams;

            this.rbVolt12.Text = params12v.Name;
            this.rbVolt12.Tag = params12v;

            this.rbVolt30.Text = params30v.Name;
            this.rbVolt30.Tag = params30v;

            // If the type is neither 12 V nor 30 V, no button starts checked.
            switch(voltC.Type)
            {
                case VoltageType.Voltage12:
                    this.rbVolt12.Checked = true; break;
                case VoltageType.Voltage30:
                    this.rbVolt30.Checked = true; break;
            }

            this.ResumeLayout(false);
        }
        #endregion

        #region 事件

        private void rbVolt_Click(object sender, EventArgs e)
        {
            // The result is the preset object stored in the button's Tag, not the voltC instance
            // passed in, so callers should read CurrentVoltConfig after an OK result.
            this.CurrentVoltConfig = (sender as ALVENEX.Windows.Forms.ucRadioButton).Tag as VoltageParams;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        #endregion
    }
}
