using System.IO;

namespace ALVENEX.Core.Log4Function
{
    /// <summary>
    /// Function logger of the service mode: writes into fileDir over at most fileNum files
    /// (FunctionLog0.log, FunctionLog1.log ...) of about fileSize bytes each; when the last one is
    /// full the oldest is started afresh. Without isAppend the first file is emptied at start.
    /// </summary>
    public class NotifyFunctionalLogger : FunctionalLogger
    {
        private readonly string _FileDir;
        private readonly int _FileNum;
        private readonly long _FileSize;
        private int _Index = 0;

        public NotifyFunctionalLogger(string fileDir, int fileNum, long fileSize, bool isAppend)
        {
            _FileDir = fileDir;
            _FileNum = fileNum < 1 ? 1 : fileNum;
            _FileSize = fileSize;
            // Carries on in the newest file that is not yet full.
            for (int i = 0; i < _FileNum; i++)
            {
                FileInfo info = new FileInfo(GetFileName(i));
                if (info.Exists && info.Length < _FileSize)
                {
                    _Index = i;
                    break;
                }
            }
            if (!isAppend && File.Exists(GetFileName(_Index)))
                File.Delete(GetFileName(_Index));
        }

        private string GetFileName(int index)
        {
            return string.Format(@"{0}\FunctionLog{1}.log", _FileDir, index);
        }

        protected override string FileName
        {
            get
            {
                string fileName = GetFileName(_Index);
                FileInfo info = new FileInfo(fileName);
                if (info.Exists && info.Length >= _FileSize)
                {
                    _Index = (_Index + 1) % _FileNum;
                    fileName = GetFileName(_Index);
                    if (File.Exists(fileName))
                        File.Delete(fileName);
                }
                return fileName;
            }
        }
    }
}
