using System;

namespace ALVENEX.Windows.Forms
{
    public enum TabButtonType
    {
        Left,
        Middle,
        Right
    }
    public enum SBCommand
    {
        Up,
        Down,
        Left,
        Right
    }
    /// <summary>
    /// None and Custom bracket Check; adding a style between them shifts every later stored value.
    /// </summary>
    public enum IndexButtonStyle
    {
        None,
        Check,
        Custom
    }
    public enum ListItemStyle
    {
        None,
        Next,
        Check,
        Radio,
        Custom
    }

    public enum ListOptionsItemStyle { TextEdit, TextView, ImageEdit, ImageView }

    /// <summary>
    /// The values match System.Windows.Forms.TextImageRelation, so a cast between the two keeps its
    /// meaning; changing a number breaks that match.
    /// </summary>
    public enum TextImageRelationStyle
    {
        ImageAboveText = 1,
        ImageBeforeText = 4,
        Overlay = 0,
        TextAboveImage = 2,
        TextBeforeImage = 8
    }

    public enum NumericPadMode { Small, Big }
    public enum TextStyle { Double, Integer, Password, IPAddress }
    public enum VerticalAlignment { Top, Middle, Bottom }
}
