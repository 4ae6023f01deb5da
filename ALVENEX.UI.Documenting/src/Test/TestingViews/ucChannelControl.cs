using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    /// <summary>
    /// Base of the panels that show one channel of a test.
    /// </summary>
    internal class ucChannelControl : ucUserControl
    {
        public TestChannel TestChannel { get; private set; }

        /// <summary>
        /// The instrument the channel reads (shown by the panels that have a label for it).
        /// </summary>
        public virtual string DUTName { get; set; }

        public ucChannelControl(TestChannel testChannel)
        {
            TestChannel = testChannel;
        }
    }
}
