/*
 * Passes true as the base class's first argument and forwards page, min, max and alwaysDisplayed
 * unchanged.
 */
namespace ALVENEX.Windows.Forms
{
    public class ucVAnimationScrollBar : ucAnimationScrollBar
    {
        public ucVAnimationScrollBar(int page, int min, int max, bool alwaysDisplayed)
            : base(true, page, min, max, alwaysDisplayed)
        {
        }
    }
}
