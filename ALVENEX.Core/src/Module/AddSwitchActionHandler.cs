/*
 * Callback signature that receives a single SwitchStatus value.
 */
namespace ALVENEX.Core.Module
{
    public delegate void AddSwitchActionHandler(SwitchStatus swStatus);
}
