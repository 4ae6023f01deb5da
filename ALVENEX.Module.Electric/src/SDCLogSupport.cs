/*
 * Forwards log messages from the native SDC library into the application log. PermitLog sets the
 * native logging flags. GeneralLog receives a native UTF-16 string pointer and writes the text as
 * info, error or both, depending on bits in the channel value.
 */
using System;
using System.Runtime.InteropServices;
using ALVENEX.Module.Electric;
using SelreFen.IO.Log;

namespace ALVENEX.Module.Electric
{
    public class SDCLogSupport : SDCModule.SDCSupportModule.ISDCLogSupport
    {
        #region Shared
        [DllImport("SDCDll.dll")]
        private static extern void PermitLog(uint logFlag);
        #endregion

        private SDCModule.SDCSupportModule.GeneralLogEventHandler _generalLogEventHandler;

        #region ISDCLogSupport 成员

        public SDCModule.SDCSupportModule.GeneralLogEventHandler GeneralLogEvent
        {
            get { return _generalLogEventHandler; }
            set { _generalLogEventHandler = value; }
        }

        public void LogSetup()
        {
            // LogSetup and LogExit both pass 0x00, so each leaves the native log flags cleared.
            PermitLog(0x00);
        }

        public void LogExit()
        {
            //禁用SDC通信日志
            PermitLog(0x00);
        }
        
        public SDCLogSupport()
        {
            // The instance hands out its own GeneralLog through GeneralLogEvent as the callback
            // for native code.
            this.GeneralLogEvent += new SDCModule.SDCSupportModule.GeneralLogEventHandler(GeneralLog);
        }
        
        #endregion

        public int GeneralLog(int channel, IntPtr generalStringPtr, IntPtr specialStringPtr)
        {
            string logString;

            // Only the general string is read, and the special string pointer is ignored.
            logString = Marshal.PtrToStringUni(generalStringPtr);

            if (logString.Length > 0)
            {
                GeneralLog(channel, logString);
            }

            // Native code always receives 0, including when the string was empty and nothing was
            // logged.
            return 0;
        }

        public void GeneralLog(int channel, string logString)
        {
            // Bit 0x100 logs at info level and bit 0x200 at error level. For example, channel
            // 0x300 writes the message twice, once at each level, and a channel with neither bit
            // writes nothing.
            if ((logString.Length > 0) && ((channel & 0x100) != 0))
            {
                SelreFen.IO.Log.LogHelper.WriteInfo(typeof(SDCModule.SDCModule), logString);
            }

            if ((logString.Length > 0) && ((channel & 0x200) != 0))
            {
                SelreFen.IO.Log.LogHelper.WriteError(typeof(SDCModule.SDCModule), logString);
            }
        }
    }
}
