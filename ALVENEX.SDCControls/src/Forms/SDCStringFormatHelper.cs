using System;

namespace ALVENEX.SDCControls.Forms
{
    public class SDCStringFormatHelper
    {
        // support multiple-line String in MessageBox
        // 0x0A is line feed in ASCII table.
        // 0x09 is tab in ASCII table.
        public static string ConvertEscapeCharacter(string input)
        {
            // input must not be null.
            string result = input;

            result = result.Replace("\t", "    ");
            // Runs after the tab step. Every \n gets a \r in front, even one that already has one:
            // "a\r\nb" becomes "a\r\r\nb".
            result = result.Replace("\n", "\r\n");

            return result;
        }
    }
}
