/*
 * Appends one timestamped diagnosis line per call to a caller-owned writer, ending it with the
 * localized normal or abnormal text looked up once when the class initialises.
 */
namespace ALVENEX.Core.Diagnosis
{
    using System;
    using System.Text;
    using System.IO;
    using ALVENEX.Resources;

    public class Diagnosis
    {
        private static string normalString = StringsManager.GetString("ATC_Normal");
        private static string abnormalString = StringsManager.GetString("ATC_Abnormal");

        internal static void WriteToFile(string module, string type, string value, bool isNormal, StreamWriter writer)
        {
            // Seeking to the end keeps each line appended even if the stream was positioned
            // elsewhere; the line reads time, module, "type:value", then the status text, ended by
            // CRLF and flushed at once.
            writer.BaseStream.Seek(0, SeekOrigin.End);
            writer.Write("{0} {1} {2}:{3} {4}\r\n", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), module, type, value,
                isNormal ? normalString : abnormalString);
            writer.Flush();
        }
    }
}
