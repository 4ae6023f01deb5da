using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using ALVENEX.Core.Settings;
using SelreFen.OS;
using SelreFen.OS.IPC;

namespace ALVENEX.Core.Power
{
    /// <summary>
    /// Starts the screen saver after SystemSettings.ScreenSaverTimeroutMinutes without user input
    /// (0 or less: never) and signals the named event "PowerManager/UserActivity_Active", on which
    /// ScreenSaver.exe waits, at the next input. While the saver runs, the text of GetScreenSaverText
    /// goes each second into the shared memory "ATC_ScreenSaverMemoryFile" (a length byte, then
    /// UTF-8), which the saver shows. The input idle time is the display's (X screen saver
    /// extension), which counts taps on any window as the Windows CE power manager does.
    /// </summary>
    public static class PowerManager
    {
        public const string UserActivityActiveEventName = "PowerManager/UserActivity_Active";
        private const int PollInterval = 1000;
        public static Func<string> GetScreenSaverText = null;

        private static string screenSaverPath = null;
        private static IntPtr hUserActive = IntPtr.Zero;
        private static Process screenSaver = null;
        private static Thread watchThread = null;
        private static IntPtr display = IntPtr.Zero;
        private static MemoryMappedWriter screenSaverTextWriter = null;

        public static void Initialize(string screenSaverPath)
        {
            if (watchThread != null)
                return;
            PowerManager.screenSaverPath = screenSaverPath;
            hUserActive = Native.CreateEvent(IntPtr.Zero, true, false, UserActivityActiveEventName);
            screenSaverTextWriter = new MemoryMappedWriter(new MemoryMappedFile("ATC_ScreenSaverMemoryFile", 64), 0, 64);
            watchThread = new Thread(WatchUserActivity);
            watchThread.IsBackground = true;
            watchThread.Start();
        }

        private static void WatchUserActivity()
        {
            try
            {
                while (true)
                {
                    Thread.Sleep(PollInterval);
                    long idle = UserIdleMilliseconds();
                    if (idle < 0)
                        continue;
                    if (screenSaver == null)
                    {
                        int minutes = SystemSettings.ScreenSaverTimeroutMinutes;
                        if (minutes > 0 && idle >= minutes * 60000L)
                        {
                            Native.EventModify(hUserActive, Native.EVENT.EVENT_RESET);
                            try
                            {
                                screenSaver = Process.Start(screenSaverPath);
                            }
                            catch (Exception ex)
                            {
                                // The screen saver did not start: tried again after the next idle time.
                                SelreFen.IO.Log.LogHelper.WriteWarn(typeof(PowerManager), ex.Message);
                                Native.SetEvent(hUserActive);
                                Thread.Sleep(minutes * 60000);
                            }
                        }
                    }
                    else if (idle < PollInterval * 2 || screenSaver.HasExited)
                    {
                        Native.SetEvent(hUserActive);
                        screenSaver.Dispose();
                        screenSaver = null;
                    }
                    if (screenSaver != null && GetScreenSaverText != null)
                    {
                        byte[] text = Encoding.UTF8.GetBytes(GetScreenSaverText());
                        byte[] data = new byte[text.Length + 1];
                        data[0] = (byte)text.Length;
                        text.CopyTo(data, 1);
                        screenSaverTextWriter.Write(data);
                    }
                }
            }
            catch (Exception ex)
            {
                // No display library: the screen stays on.
                SelreFen.IO.Log.LogHelper.WriteWarn(typeof(PowerManager), ex.Message);
            }
        }

        /// <summary>
        /// Milliseconds since the last input on the display, -1 without a display.
        /// </summary>
        private static long UserIdleMilliseconds()
        {
            if (display == IntPtr.Zero)
                display = XOpenDisplay(IntPtr.Zero);
            if (display == IntPtr.Zero)
                return -1;
            XScreenSaverInfo info = new XScreenSaverInfo();
            if (XScreenSaverQueryInfo(display, XDefaultRootWindow(display), ref info) == 0)
                return -1;
            return (long)info.idle.ToUInt64();
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct XScreenSaverInfo
        {
            public IntPtr window;
            public int state;
            public int kind;
            public UIntPtr til_or_since;
            public UIntPtr idle;
            public UIntPtr eventMask;
        }

        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(IntPtr displayName);

        [DllImport("libX11.so.6")]
        private static extern IntPtr XDefaultRootWindow(IntPtr display);

        [DllImport("libXss.so.1")]
        private static extern int XScreenSaverQueryInfo(IntPtr display, IntPtr drawable, ref XScreenSaverInfo info);
    }
}
