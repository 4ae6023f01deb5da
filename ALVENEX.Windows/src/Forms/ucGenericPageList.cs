using System.Drawing;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// The list of pages of TItem rows built from T; its string formats place the text of a row.
    /// </summary>
    public class ucGenericPageList<T, TItem> : ucBaseControl
    {
        public static readonly StringFormat MiddleLeftFormat = GraphicsHelper.CreateStringFormat(Alignment.MiddleLeft);
        public static readonly StringFormat MiddleRightFormat = GraphicsHelper.CreateStringFormat(Alignment.MiddleRight);
    }
}
