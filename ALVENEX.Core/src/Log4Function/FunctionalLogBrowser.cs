/*
 * Opens a log file for shared reading and turns its text lines into FunctionLog entries. Lines can
 * be read forward through the StreamReader, or backward by seeking the underlying stream one byte
 * at a time from its end. TryParse is independent of either direction: it splits a line on
 * non-breaking spaces and unpacks one hex id into function, sub-function and result code. Dispose
 * closes the reader and puts back the StreamReader.Null sentinel.
 */
using System;
using System.IO;
using System.Globalization;
using System.Text;
using SelreFen.Application.Core;
using SelreFen.Formulae;
using SelreFen.Conversion;

namespace ALVENEX.Core.Log4Function
{
    public class FunctionalLogBrowser : IDisposable
    {

        private string _FileName = string.Empty;
        /// <summary>
        /// 取得檔案名稱
        /// </summary>
        public string FileName { get { return _FileName; } }

        private int _CurrentLineNumber = 0;
        /// <summary>
        /// 檔案目前行數
        /// </summary>
        public int CurrentLineNumber { get { return _CurrentLineNumber; } set { _CurrentLineNumber = value; } }

        /// <summary>
        /// StreamReader.Null marks "no file opened". With it, ReadLine returns null, and
        /// ReverseReadLine returns null at once because the base stream length is 0.
        /// </summary>
        private StreamReader _Reader = StreamReader.Null;

        /// <summary>
        /// 讀取檔案的Buffer數量
        /// </summary>
        private const int BUFFERSIZE = 4096;

        /// <summary>
        /// 檔案內容Buffer
        /// </summary>
        private byte[] _Buffer = new byte[BUFFERSIZE];

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected implementation of Dispose pattern.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;
            if (disposing)
            {
                /* dispose managed resources */

                if (_Reader != StreamReader.Null)
                {
                    // The reader is reset to the sentinel after disposal, so the check above skips
                    // it on any later call.
                    _Reader.Close();
                    _Reader.Dispose();
                    _Reader = StreamReader.Null;
                }
                _FileName = string.Empty;
            }
            /* free native resources */
            disposed = true;
        }

        private bool disposed = false;

        /// <summary>
        /// The finalizer passes false, so the managed reader is left alone during finalization.
        /// </summary>
        ~FunctionalLogBrowser()
        {
            Dispose(false);
        }

        /// <summary>
        /// 檔案讀取的offsetcounter
        /// </summary>
        private int _OffsetFromEnd = 0;

        /// <summary>
        /// Blocks construction without a file name; instances come from the internal constructor.
        /// </summary>
        private FunctionalLogBrowser()
        { 
        }

        internal FunctionalLogBrowser(string fileName)
        {

            // When the file does not exist, FileName stays empty and the reader stays
            // StreamReader.Null.
            if (File.Exists(fileName))
            {
                _FileName = fileName;
                // FileShare.ReadWrite lets the file be opened while another handle is writing to
                // it.
                FileStream f = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                _Reader = new StreamReader(f);
            }
        }

        /// <summary>
        /// 檔案解析轉換成LOG項目
        /// </summary>
        /// <param name="line">檔案行</param>
        /// <param name="log">LOG項目</param>
        /// <returns>true表示解析成功;false表示解析失敗</returns>
        public bool TryParse(string line, out FunctionLog log)
        {
            log = FunctionLog.Empty;
            if (String.IsNullOrEmpty(line))
                return false;

            // Fields are separated by U+00A0. At least six are required; any fields after the
            // sixth are ignored.
            string[] values = line.Split('\u00A0');
            if (values != null && values.Length >= 6)
            {
                try
                {
                    DateTime dt = DateTime.Parse(values[0], DateTimeFormatInfo.InvariantInfo);
                    LogLevel level = (LogLevel)int.Parse(values[1]);
                    // The id is parsed as hex into 32 bits, and the constructor takes the high 16
                    // bits, then bits 8–15, then the low byte. For example, "00120305" gives
                    // FunctionId 0x0012, SubFunctionId 0x03 and ResultCode 0x05.
                    uint funcId = uint.Parse(values[2], System.Globalization.NumberStyles.HexNumber);

                    // ErrorMsg is always empty for parsed entries.
                    log = new FunctionLog((DateTimeEx)dt,
                                          level,
                                          (UInt16)(funcId >> 16),
                                          (byte)(funcId >> 8),
                                          (byte)(funcId),
                                          values[3],
                                          values[4],
                                          values[5],
                                          "");
                    return true;
                }
                catch (Exception)
                {
                    // A bad date, level or hex id leaves log as Empty and returns false.
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// 讀取行檔案內容
        /// </summary>
        /// <returns></returns>
        public string ReadLine()
        {
            return _Reader.ReadLine();
        }

        /// <summary>
        /// 反向讀行
        /// </summary>
        /// <returns></returns>
        public string ReverseReadLine()
        {
            // _OffsetFromEnd is a zero-or-negative offset from the end. Once its size reaches the
            // stream length, every line has been returned.
            if (-_OffsetFromEnd >= _Reader.BaseStream.Length)
                return null;
            int offsetLength = 0;
            _Reader.BaseStream.Seek(_OffsetFromEnd, SeekOrigin.End);
            int b = 0;
            // On the first call this steps back one byte, past the file's final byte.
            if (_OffsetFromEnd == 0)
            {
                _OffsetFromEnd -= 1;
                _Reader.BaseStream.Seek(_OffsetFromEnd, SeekOrigin.End);
            }

            // Walks backward one byte at a time until a '\n' is met after at least one counted
            // byte, so blank lines are skipped. CR and LF are not counted, so they are never part
            // of the result. Trace for "A\nB\n": the first call skips the last '\n', counts 'B',
            // stops at index 1 and returns "B". The next call counts 'A', runs past the start and
            // returns "A". A third call returns null.
            while ((b = _Reader.BaseStream.ReadByte()) != '\n' || offsetLength == 0)
            {
                if (b != '\r' && b != '\n')
                    offsetLength++;

                _OffsetFromEnd--;
                // Walked past the first byte, so the read starts at position 0 and returns the
                // file's first line.
                if (-_OffsetFromEnd > _Reader.BaseStream.Length)
                {
                    _Reader.BaseStream.Seek(0, SeekOrigin.Begin);
                    break;
                }

                _Reader.BaseStream.Seek(_OffsetFromEnd, SeekOrigin.End);

            }
            // After the loop the position is just past the '\n' that ReadByte consumed, which is
            // the start of the line. offsetLength counts bytes, so multibyte UTF-8 characters
            // decode whole.
            byte[] lastBuffer = new byte[offsetLength];

            _Reader.BaseStream.Read(lastBuffer, 0, lastBuffer.Length);

            return System.Text.Encoding.UTF8.GetString(lastBuffer, 0, offsetLength);
        }
    }
}
