/*
 * A callback type that takes no arguments and returns nothing.
 */
namespace SelreFen.OS
{
    public delegate void UIThreadDelegate();
}
