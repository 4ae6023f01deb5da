namespace ALVENEX.UI.Base.Application.StepTest
{
    /// <summary>
    /// Raised by AutoStepConfig.ElectricChannelsAttached when the step test's electrical channels
    /// are attached to or detached from each other.
    /// </summary>
    public delegate void AppElectricChannelsAttachedChangedHandler(bool attached);
}
