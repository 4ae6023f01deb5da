/*
 * Direction, axis, move and style options for the XForms sliding, list and tab controls.
 */
namespace ALVENEX.Windows.XForms
{
    public enum XSlideDirection { None, LeftToRight, RightToLeft, TopToBottom, BottomToTop }
    /// <summary>
    /// None comes last here and in XSlideMove, so their zero defaults are Vertical and Top rather
    /// than None.
    /// </summary>
    public enum XSlideDirections { Vertical, Horizontal, Both , None}
    public enum XSlideMove { Top, Bottom, Left, Right, None }
    public enum XListItemStyle { None, Next, Edit, Check, Decrease }
    public enum XListButtonStyle { Edit, View }
    public enum XTabButtonType { NoMiddle, Middle }
}
