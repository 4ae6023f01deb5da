using System;
using System.Collections.Generic;
using WindowsCE;

namespace SelreFen.OS
{
    /// <summary>
    /// The Windows CE (coredll) calls the program makes. What this host can do is done for real (events,
    /// windows of this program, text measuring, files); the CE shell and kernel pieces go to the
    /// WindowsCE stand-in under stubs/, which keeps the state the calls set.
    /// </summary>
    public static class Native
    {
        #region Handles
        public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        private static readonly Dictionary<IntPtr, object> handles = new Dictionary<IntPtr, object>();
        private static int nextHandle = 0x100;

        private static IntPtr NewHandle(object target)
        {
            lock (handles)
            {
                IntPtr handle = new IntPtr(nextHandle += 4);
                handles[handle] = target;
                return handle;
            }
        }

        private static T HandleTarget<T>(IntPtr handle) where T : class
        {
            lock (handles)
            {
                object target;
                return handles.TryGetValue(handle, out target) ? target as T : null;
            }
        }

        public static bool CloseHandle(IntPtr handle)
        {
            object target;
            lock (handles)
            {
                if (!handles.TryGetValue(handle, out target)) return false;
                handles.Remove(handle);
            }
            if (target is NativeEvent) ((NativeEvent)target).Close();
            else if (target is IDisposable) ((IDisposable)target).Dispose();
            return true;
        }
        #endregion

        #region Events
        public const uint WAIT_OBJECT_0 = 0;
        public const uint WAIT_TIMEOUT = 0x102;
        public const uint WAIT_FAILED = 0xFFFFFFFF;

        public enum EVENT
        {
            EVENT_PULSE = 1,
            EVENT_RESET = 2,
            EVENT_SET = 3,
        }

        public static IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName)
        {
            return NewHandle(NativeEvent.Create(bManualReset, bInitialState, lpName));
        }

        /// <summary>
        /// Zero when no process has created an event of that name.
        /// </summary>
        public static IntPtr OpenEvent(uint dwDesiredAccess, bool bInheritHandle, string lpName)
        {
            NativeEvent ev = NativeEvent.Open(lpName);
            return ev == null ? IntPtr.Zero : NewHandle(ev);
        }

        public static bool SetEvent(IntPtr hEvent)
        {
            return EventModify(hEvent, EVENT.EVENT_SET);
        }

        public static bool EventModify(IntPtr hEvent, EVENT func)
        {
            NativeEvent ev = HandleTarget<NativeEvent>(hEvent);
            if (ev == null) return false;
            if (func == EVENT.EVENT_RESET) ev.Reset();
            else ev.Set();
            if (func == EVENT.EVENT_PULSE) ev.Reset();
            return true;
        }

        public static uint WaitForSingleObject(IntPtr hHandle, int dwMilliseconds)
        {
            return WaitForMultipleObjects(1, new IntPtr[] { hHandle }, false, unchecked((uint)dwMilliseconds));
        }

        /// <summary>
        /// WAIT_OBJECT_0 + the index of the first signalled event. As on Windows CE, waiting for all
        /// is not supported.
        /// </summary>
        public static uint WaitForMultipleObjects(int nCount, IntPtr[] lpHandles, bool fWaitAll, uint dwMilliseconds)
        {
            if (fWaitAll || nCount < 1 || lpHandles == null || lpHandles.Length < nCount) return WAIT_FAILED;
            NativeEvent[] events = new NativeEvent[nCount];
            for (int i = 0; i < nCount; i++)
            {
                events[i] = HandleTarget<NativeEvent>(lpHandles[i]);
                if (events[i] == null) return WAIT_FAILED;
            }
            int index = NativeEvent.WaitAny(events, dwMilliseconds);
            return index < 0 ? WAIT_TIMEOUT : WAIT_OBJECT_0 + (uint)index;
        }
        #endregion

        #region Shell
        public static bool HourglassCursorEnabled
        {
            get { return CEShell.HourglassCursorEnabled; }
            set { CEShell.HourglassCursorEnabled = value; }
        }
        #endregion

        #region Kernel
        public static bool NTLMSetUserInfo(string user, string password)
        {
            return CEKernel.NTLMSetUserInfo(user, password);
        }

        private static readonly uint IOCTL_HAL_REBOOT = IO.IOCtrl.CTL_CODE(IO.IODevice.FILE_DEVICE_HAL, 15, IO.IOMethod.METHOD_BUFFERED, IO.IOFileAccess.FILE_ANY_ACCESS);

        /// <summary>
        /// Only IOCTL_HAL_REBOOT is known here; it goes to the stand-in, which records it.
        /// </summary>
        public static bool KernelIoControl(uint dwIoControlCode, IntPtr lpInBuf, int nInBufSize, byte[] lpOutBuf, int nOutBufSize, IntPtr lpBytesReturned)
        {
            if (dwIoControlCode == IOCTL_HAL_REBOOT) return CEKernel.Reboot();
            return false;
        }

        public static bool Reboot()
        {
            return CEKernel.Reboot();
        }
        #endregion
    }
}
