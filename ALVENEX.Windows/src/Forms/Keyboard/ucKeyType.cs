/*
 * Key kinds numbered 1 to 3, so a default zero matches no member.
 */
namespace ALVENEX.Windows.Forms.Keyboard
{
    public enum ucKeyType { Alpha = 1, BackgroundFunction, Function }
}
