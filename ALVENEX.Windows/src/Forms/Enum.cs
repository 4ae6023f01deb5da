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

    /// <summary>
    /// Where text or an image sits in its rectangle.
    /// </summary>
    public enum Alignment
    {
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }

    /// <summary>
    /// Normal draws the image as it is; DefaultKeyColor treats the colour of its top-left pixel as
    /// transparent; SetKeyColor uses the control's KeyColor.
    /// </summary>
    public enum ImageDrawingMode { Normal, DefaultKeyColor, SetKeyColor }

    /// <summary>
    /// The keyboard a ucTextBox takes its input from.
    /// </summary>
    public enum BoxStyle { NumericBox, KeypadBox }

    public enum DisplayFormat { Number, Float, Percentage }
    public enum GVStyle { None, Radio, Check, Custom }
    public enum MenuState { NoneActive, IsActive, Deactive }
}
