/*
 * Static factory that builds a new DiagnosisLogger from directory, file count, size and append
 * settings, or a new DiagnosisLogBrower for one file name, on every call.
 */
using SelreFen.Application.ExceptionV2;

namespace ALVENEX.Diagnosis.Log
{
    public class DiagnosisLogManager
    {
        public static DiagnosisLogger GetLogger(string fileDir, int fileNum, long fileSize, bool isAppend)
        {
            return new DiagnosisLogger(fileDir, fileNum, fileSize, isAppend);
        }

        public static DiagnosisLogBrower GetLogBrowser(string fileName)
        {
            return new DiagnosisLogBrower(fileName);
        }
    }
}
