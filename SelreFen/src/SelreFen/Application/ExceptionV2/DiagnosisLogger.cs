using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace SelreFen.Application.ExceptionV2
{
    /// <summary>
    /// Writes faults to log.txt in its folder, one line each: time, error code and message
    /// separated by no-break spaces, as the log views split them. When log.txt reaches fileSize it
    /// is moved to the backup log{BackupIndex}.txt, the index running 1..fileNum, and a new log.txt
    /// is begun; OnBackup then gets the new index so that it can be kept.
    /// </summary>
    public class DiagnosisLogger
    {
        private static readonly object syncObject = new object();

        private readonly string _fileDir;
        private readonly int _fileNum;
        private readonly long _fileSize;
        private int _backupIndex = 0;

        public Action<int> OnBackup;

        public DiagnosisLogger(string fileDir, int fileNum, long fileSize, bool isAppend)
        {
            _fileDir = fileDir;
            _fileNum = fileNum < 1 ? 1 : fileNum;
            _fileSize = fileSize;
            if (!isAppend && File.Exists(LogFile))
                File.Delete(LogFile);
        }

        /// <summary>
        /// The backup written last (0: none yet).
        /// </summary>
        public int BackupIndex
        {
            get { return _backupIndex; }
            set { _backupIndex = value; }
        }

        private string LogFile
        {
            get { return Path.Combine(_fileDir, "log.txt"); }
        }

        private string BackupFile(int index)
        {
            return Path.Combine(_fileDir, string.Format("log{0}.txt", index));
        }

        public void Write(TException exception)
        {
            string line = string.Join("\u00A0", new string[]
            {
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo),
                exception.ErrorCode.ToString(CultureInfo.InvariantCulture),
                exception.Message.Replace('\r', ' ').Replace('\n', ' ')
            });
            int backup = 0;
            lock (syncObject)
            {
                Directory.CreateDirectory(_fileDir);
                FileInfo info = new FileInfo(LogFile);
                if (info.Exists && info.Length >= _fileSize)
                {
                    backup = _backupIndex % _fileNum + 1;
                    if (File.Exists(BackupFile(backup)))
                        File.Delete(BackupFile(backup));
                    File.Move(LogFile, BackupFile(backup));
                    _backupIndex = backup;
                }
                File.AppendAllText(LogFile, line + "\r\n", Encoding.UTF8);
            }
            Action<int> handler = OnBackup;
            if (backup > 0 && handler != null)
                handler(backup);
        }

        /// <summary>
        /// Empties log.txt and deletes the backups.
        /// </summary>
        public void Clear()
        {
            lock (syncObject)
            {
                if (File.Exists(LogFile))
                    File.WriteAllText(LogFile, string.Empty);
                for (int i = 1; i <= _fileNum; i++)
                {
                    if (File.Exists(BackupFile(i)))
                        File.Delete(BackupFile(i));
                }
                _backupIndex = 0;
            }
            Action<int> handler = OnBackup;
            if (handler != null)
                handler(0);
        }
    }
}
