/*
 * Declares a parameterless callback for switching to a control.
 */
using ALVENEX.SDCControls.BaseComponent;
using ALVENEX.SDCControls.DrawLayoutListItem;
using SDCModule;
using SDCModule.SDCDrawClass;

namespace ALVENEX.SDCControls.Forms
{
    public delegate void SwitchToControlEventHandler();
}
