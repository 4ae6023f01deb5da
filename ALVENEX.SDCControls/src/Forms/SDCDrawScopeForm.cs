using SDCModule.SDCDrawClass;

namespace ALVENEX.SDCControls.Forms
{
    /// <summary>Shows a scope item: its label and value, refreshed while the form is open.</summary>
    public class SDCDrawScopeForm : SDCDrawDisplayForm
    {
        public SDCDrawScopeForm(SDCDrawScope scopeData)
            : base(scopeData)
        {
        }
    }
}
