/*
 * Horizontal animation scroll bar with the given page and range, not always displayed.
 */
namespace ALVENEX.Windows.Forms
{
    public class ucHAnimationScrollBar : ucAnimationScrollBar
    {
        public ucHAnimationScrollBar(int page, int min, int max)
            : base(false, page, min, max, false)
        {
        }
    }
}
