/*
 * Picks and builds the parameter-setting component that matches the runtime type of an electric
 * channel's parameters, placed at the given left and top in the parent form.
 */
using System.Windows.Forms;
using ALVENEX.Module.Electric.Parameters;

namespace ALVENEX.UI.Base.Main.ElectricChannels
{
    internal static class ParamSettingComponentFactory
    {
        public static ParamSettingComponent Create(Form parent,int left, int top, ElectricChannelParams chParams)
        {
            if (chParams is RTDParams)
            {
                // Only the RTD component takes the parent as ElectricChannelSettingForm; any other
                // Form type becomes null through the `as` cast.
                return new RTDParamSettingComponent(parent as ElectricChannelSettingForm,left, top, chParams as RTDParams);
            }
            else if(chParams is TCParams)
            {
                return new TCParamSettingComponent(parent, left, top, chParams as TCParams);
            }
            else if(chParams is SwitchParams)
            {
                return new SwitchParamSettingComponent(parent, left, top, chParams as SwitchParams);
            }
            else if(chParams is VoltageParams)
            {
                return new VoltageParamSettingComponent(parent, left, top, chParams as VoltageParams);
            }
            // Any other parameter type, or null parameters, returns null.
            return null;
        }
    }
}
