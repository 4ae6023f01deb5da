/*
 * Builds a two-option range selector (12V/30V) for a voltage channel and keeps it in step with
 * that channel's VoltageParams. The constructor stores the params, then places the selector at
 * this component's position inside the parent control. Picking an option writes its index back as
 * the VoltageType. Dispose detaches and releases the selector before the base cleanup.
 */
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric.Parameters;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ALVENEX.UI.Base.Main.ElectricChannels
{
    class VoltageParamSettingComponent:ParamSettingComponent
    {
        VoltageParams en;
        /// <summary>
        /// Hands the voltage params to base-class code through the general channel-params type.
        /// </summary>
        public override Module.Electric.Parameters.ElectricChannelParams CHParams
        {
            get
            {
                return VoltageParam;
            }
        }

        VoltageParams VoltageParam
        {
            get => en; set => en = value;
        }
        
        Windows.Forms.ucListOptionsItem liVoltRange = null;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="parent">父容器</param>
        /// <param name="left">X坐标，相对父容器</param>
        /// <param name="top">Y坐标，相对父容器</param>
        /// <param name="chParams">此通道对应的参数</param>
        public VoltageParamSettingComponent(Control parent, int left, int top, VoltageParams chParams):base(parent,left,top)
        {
            VoltageParam = chParams;
            // The params must be assigned first, because initialization reads VoltageParam.Type to
            // choose the starting option.
            InitializeComponents();
        }

        void InitializeComponents()
        {

            liVoltRange = new Windows.Forms.ucListOptionsItem()
            {
                LocalizableHeadTextKeyword = "ATC_Electricity_Settings_Range",
                Location = new Point(this.Left, this.Top),
                Name = "liRange",
                Size = new System.Drawing.Size(530, 55),
                OptionCount = 2,
                OptionsTexts = new string[] { "12V", "30V" }
            };
            liVoltRange.OnOptionsSelectedChanged += liVoltRange_OnOptionsSelectedChanged;
            liVoltRange.Parent = this.Parent;
            // The cast treats the enum value as the option index, so its order must match
            // OptionsTexts (0 is "12V", 1 is "30V").
            liVoltRange.SelectedIndex = (int)VoltageParam.Type;
        }

        private void liVoltRange_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            VoltageParam.Type = (VoltageType)liVoltRange.SelectedIndex;
        }

        public override void Dispose()
        {
            if (liVoltRange != null)
            {
                // Clearing Parent takes the selector out of the parent's controls before it is
                // disposed.
                liVoltRange.Parent = null;
                liVoltRange.Dispose();
                liVoltRange = null;
            }
            base.Dispose();
        }
    }
}
