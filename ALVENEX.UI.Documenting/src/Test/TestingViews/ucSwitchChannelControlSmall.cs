using ALVENEX.UI.Documenting.Test.Channels;

namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    /// <summary>
    /// The switch channel panel at half width, two side by side (double contact switches).
    /// </summary>
    internal class ucSwitchChannelControlSmall : ucSwitchChannelControl
    {
        public ucSwitchChannelControlSmall(SwitchTestChannel swTestChannel)
            : base(swTestChannel)
        {
            Width = 269;
            lblDUT.Left = Width - lblDUT.Width - 3;
            lblSwStatus.Left = 1;
            lblSwitchValue1.Left = lblSwitchValue2.Left = Width - lblSwitchValue1.Width - 3;
        }
    }
}
