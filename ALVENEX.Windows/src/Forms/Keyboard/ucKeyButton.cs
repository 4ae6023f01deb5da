using System.Drawing;

namespace ALVENEX.Windows.Forms.Keyboard
{
    /// <summary>
    /// One key of a keyboard panel: the character it types, where it sits on the panel
    /// (DestinateRec) and where its picture lies in the background images (SourceRec).
    /// </summary>
    public class ucKeyButton
    {
        public ucKeyButton(ucKeyType type, char keyChar, Rectangle rect)
            : this(type, keyChar, rect, rect)
        {
        }

        public ucKeyButton(ucKeyType type, char keyChar, Rectangle sourceRec, Rectangle destinateRec)
        {
            Type = type;
            KeyChar = keyChar;
            SourceRec = sourceRec;
            DestinateRec = destinateRec;
            Enable = true;
        }

        public ucKeyType Type { get; set; }
        public char KeyChar { get; set; }
        public Rectangle SourceRec { get; set; }
        public Rectangle DestinateRec { get; set; }
        public bool Enable { get; set; }

        /// <summary>
        /// The key draws its own images instead of the panel's backgrounds.
        /// </summary>
        public bool IsCover { get; set; }
        public Image NormalImage { get; set; }
        public Image ActiveImage { get; set; }
        public Image DisableImage { get; set; }
    }
}
