/*
 * Maps the Windows CE API calls the program makes onto the host. A lock-guarded table turns
 * integer handles into managed objects such as events, file streams, devices and registry-key
 * strings. The event, file, device and close calls look their targets up in that table and fail
 * when a handle is unknown or of the wrong kind. Window calls treat this program's open forms as
 * the top-level windows, keep a per-window procedure table for subclassing, and run messages on
 * each window's own thread. Shell, kernel and device settings are forwarded to CEShell, CEKernel
 * and CEDevices, and some failures leave a code in a shared field that GetLastError returns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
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
        /// <summary>
        /// Win32's (HANDLE)-1; a failed CreateFile returns it, and IsInvalidHandle treats it like
        /// zero.
        /// </summary>
        public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        /// <summary>
        /// Maps each handle this class hands out to the object behind it. Every access takes the
        /// lock on the dictionary, so callers on any thread can create, look up and close handles.
        /// </summary>
        private static readonly Dictionary<IntPtr, object> handles = new Dictionary<IntPtr, object>();
        /// <summary>
        /// Bumped by 4 before each use, so the first handle is 0x104, then 0x108 and so on; being
        /// multiples of four, they are never -1.
        /// </summary>
        private static int nextHandle = 0x100;

        /// <summary>
        /// Registering the same object twice gives two handles, and each must be closed on its own.
        /// </summary>
        internal static IntPtr NewHandle(object target)
        {
            lock (handles)
            {
                IntPtr handle = new IntPtr(nextHandle += 4);
                handles[handle] = target;
                return handle;
            }
        }

        /// <summary>
        /// Null when the handle is unknown, already closed, or maps to an object that is not a T,
        /// so callers need a single null check for all three cases.
        /// </summary>
        internal static T HandleTarget<T>(IntPtr handle) where T : class
        {
            lock (handles)
            {
                object target;
                return handles.TryGetValue(handle, out target) ? target as T : null;
            }
        }

        /// <summary>
        /// Zero or INVALID_HANDLE_VALUE: no open handle.
        /// </summary>
        public static bool IsInvalidHandle(this IntPtr handle)
        {
            return handle == IntPtr.Zero || handle == INVALID_HANDLE_VALUE;
        }

        public static bool CloseHandle(IntPtr handle)
        {
            // An unknown or already closed handle returns false, so a second close of the same
            // handle fails.
            object target;
            lock (handles)
            {
                if (!handles.TryGetValue(handle, out target)) return false;
                handles.Remove(handle);
            }
            // The object is released outside the lock, so a slow Close or Dispose does not hold up
            // other handle calls. Events are closed and processes and other disposables are
            // disposed; anything else, such as the key string from ActivateDeviceEx, is simply
            // dropped.
            if (target is NativeEvent) ((NativeEvent)target).Close();
            else if (target is Process) ((Process)target).Dispose();
            else if (target is IDisposable) ((IDisposable)target).Dispose();
            return true;
        }
        #endregion

        #region Events
        public const uint WAIT_OBJECT_0 = 0;
        /// <summary>
        /// WAIT_TIMEOUT and WAIT_FAILED carry the Win32 values, so code written against the real
        /// API can compare results unchanged.
        /// </summary>
        public const uint WAIT_TIMEOUT = 0x102;
        public const uint WAIT_FAILED = 0xFFFFFFFF;

        /// <summary>
        /// EventModify treats any value other than EVENT_RESET as a set, and EVENT_PULSE then
        /// resets again.
        /// </summary>
        public enum EVENT
        {
            EVENT_PULSE = 1,
            EVENT_RESET = 2,
            EVENT_SET = 3,
        }

        public static IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName)
        {
            // Each call registers a new handle, which the caller releases with CloseHandle.
            return NewHandle(NativeEvent.Create(bManualReset, bInitialState, lpName));
        }

        /// <summary>
        /// Zero when no process has created an event of that name.
        /// </summary>
        public static IntPtr OpenEvent(uint dwDesiredAccess, bool bInheritHandle, string lpName)
        {
            // A successful open adds a handle of its own, which is closed separately from the
            // creator's.
            NativeEvent ev = NativeEvent.Open(lpName);
            return ev == null ? IntPtr.Zero : NewHandle(ev);
        }

        public static bool SetEvent(IntPtr hEvent)
        {
            return EventModify(hEvent, EVENT.EVENT_SET);
        }

        public static bool EventModify(IntPtr hEvent, EVENT func)
        {
            // False for handles that are not events, including file and device handles.
            NativeEvent ev = HandleTarget<NativeEvent>(hEvent);
            if (ev == null) return false;
            if (func == EVENT.EVENT_RESET) ev.Reset();
            else ev.Set();
            // For EVENT_PULSE the event is set and then reset at once, so it ends unsignalled.
            // EVENT_SET leaves it signalled and EVENT_RESET leaves it unsignalled.
            if (func == EVENT.EVENT_PULSE) ev.Reset();
            return true;
        }

        public static uint WaitForSingleObject(IntPtr hHandle, int dwMilliseconds)
        {
            // The int timeout is reinterpreted as unsigned, so -1 becomes 0xFFFFFFFF, the Win32
            // INFINITE value.
            return WaitForMultipleObjects(1, new IntPtr[] { hHandle }, false, unchecked((uint)dwMilliseconds));
        }

        /// <summary>
        /// WAIT_OBJECT_0 + the index of the first signalled event. As on Windows CE, waiting for all
        /// is not supported.
        /// </summary>
        public static uint WaitForMultipleObjects(int nCount, IntPtr[] lpHandles, bool fWaitAll, uint dwMilliseconds)
        {
            // Fails at once, without waiting, when all handles must be signalled, when the count
            // is below one, or when the array is null or shorter than nCount; entries past nCount
            // are ignored.
            if (fWaitAll || nCount < 1 || lpHandles == null || lpHandles.Length < nCount) return WAIT_FAILED;
            NativeEvent[] events = new NativeEvent[nCount];
            for (int i = 0; i < nCount; i++)
            {
                // Any handle that is not an event, such as a closed handle or a file, fails the
                // whole call before anything is waited on.
                events[i] = HandleTarget<NativeEvent>(lpHandles[i]);
                if (events[i] == null) return WAIT_FAILED;
            }
            int index = NativeEvent.WaitAny(events, dwMilliseconds);
            // A negative index from WaitAny means the time ran out. Otherwise the index is added
            // to WAIT_OBJECT_0: if the second of three handles is signalled, the result is 1.
            return index < 0 ? WAIT_TIMEOUT : WAIT_OBJECT_0 + (uint)index;
        }
        #endregion

        #region Hourglass
        public static bool HourglassCursorEnabled
        {
            // Read and written straight through to CEShell; nothing is cached here.
            get { return CEShell.HourglassCursorEnabled; }
            set { CEShell.HourglassCursorEnabled = value; }
        }
        #endregion

        #region Kernel
        public static bool NTLMSetUserInfo(string user, string password)
        {
            return CEKernel.NTLMSetUserInfo(user, password);
        }

        /// <summary>
        /// Built with CTL_CODE when the class loads, hence readonly rather than const;
        /// KernelIoControl compares incoming codes against it.
        /// </summary>
        private static readonly uint IOCTL_HAL_REBOOT = IO.IOCtrl.CTL_CODE(IO.IODevice.FILE_DEVICE_HAL, 15, IO.IOMethod.METHOD_BUFFERED, IO.IOFileAccess.FILE_ANY_ACCESS);

        /// <summary>
        /// Only IOCTL_HAL_REBOOT is known here; it goes to the stand-in, which records it.
        /// </summary>
        public static bool KernelIoControl(uint dwIoControlCode, IntPtr lpInBuf, int nInBufSize, byte[] lpOutBuf, int nOutBufSize, IntPtr lpBytesReturned)
        {
            // Only the control code is compared. Any other code returns false and leaves lastError
            // as it was.
            if (dwIoControlCode == IOCTL_HAL_REBOOT) return CEKernel.Reboot();
            return false;
        }

        public static bool Reboot()
        {
            // Same effect as KernelIoControl with IOCTL_HAL_REBOOT.
            return CEKernel.Reboot();
        }
        #endregion

        #region Shell
        public static void ShowTaskBar()
        {
            // Only a visibility flag on CEShell changes; no window of this program is moved or
            // resized here.
            CEShell.TaskBarVisible = true;
        }

        public static void HideTaskBar()
        {
            CEShell.TaskBarVisible = false;
        }

        public static void HideIMPanel()
        {
            CEShell.InputPanelVisible = false;
        }

        public static bool TouchCalibrate()
        {
            return CEShell.TouchCalibrate();
        }
        #endregion

        #region System
        /// <summary>
        /// Set only by the failure paths in GetDiskFreeSpaceEx, CreateFile, IoControl and
        /// GetGestureInfo. Successful calls never clear it, so it holds the code of the latest such
        /// failure, and all threads share it.
        /// </summary>
        private static uint lastError = 0;

        public static uint GetLastError()
        {
            return lastError;
        }

        public static int GetTickCount()
        {
            // Milliseconds since the host started, as a signed int that wraps to negative after
            // about 24.9 days, so compare ticks by subtraction rather than by ordering.
            return Environment.TickCount;
        }

        /// <summary>
        /// Sets the system clock, which every DateTime.Now of the programs reads, to the UTC time.
        /// </summary>
        /// <summary>
        /// Sets the time zone of the system clock's local time, which every DateTime.Now reads.
        /// </summary>
        public static bool SetTimeZoneInformation(TimeZoneInfo zone)
        {
            // A null zone returns false without touching CEKernel. Otherwise only the zone's Id is
            // handed on, and CEKernel's answer is returned.
            return zone != null && CEKernel.SetTimeZone(zone.Id);
        }

        public static bool SetSystemTime(ref SYSTEMTIME lpSystemTime)
        {
            SYSTEMTIME st = lpSystemTime;
            // The fields are taken as UTC. The DateTime constructor throws
            // ArgumentOutOfRangeException for impossible values such as month 13 or day 0, so bad
            // input throws rather than returning false.
            return CEKernel.SetSystemTime(new DateTime(st.wYear, st.wMonth, st.wDay, st.wHour, st.wMinute, st.wSecond, st.wMilliseconds, DateTimeKind.Utc));
        }

        /// <summary>
        /// Predefined root keys with their Win32 values; the casts are unchecked because the high
        /// bit makes the values negative as int.
        /// </summary>
        public static readonly IntPtr HKEY_CLASSES_ROOT = new IntPtr(unchecked((int)0x80000000));
        public static readonly IntPtr HKEY_CURRENT_USER = new IntPtr(unchecked((int)0x80000001));
        public static readonly IntPtr HKEY_LOCAL_MACHINE = new IntPtr(unchecked((int)0x80000002));
        public static readonly IntPtr HKEY_USERS = new IntPtr(unchecked((int)0x80000003));

        /// <summary>
        /// Writes the root key's pending changes to disk; 0 on success, as the Win32 call.
        /// </summary>
        public static int RegFlushKey(IntPtr hKey)
        {
            // Only the four predefined roots are recognised, by comparing handle values. Any other
            // handle, including one for a subkey, returns 6 without flushing anything.
            RegistryKey key = hKey == HKEY_CLASSES_ROOT ? Registry.ClassesRoot
                : hKey == HKEY_CURRENT_USER ? Registry.CurrentUser
                : hKey == HKEY_LOCAL_MACHINE ? Registry.LocalMachine
                : hKey == HKEY_USERS ? Registry.Users : null;
            if (key == null) return 6;
            key.Flush();
            return 0;
        }

        /// <summary>
        /// The version resource of a program file; null when the file has none.
        /// </summary>
        public static Version GetFileVersionCe(string fileName)
        {
            // GetVersionInfo throws FileNotFoundException for a missing file, and here the
            // exception reaches the caller. GetProductVersionCe checks first and returns null
            // instead.
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(fileName);
            if (info.FileVersion == null) return null;
            // Built from the numeric parts of the resource rather than by parsing the FileVersion
            // text, so free-form version text does not matter.
            return new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
        }

        public static Version GetProductVersionCe(string fileName)
        {
            if (!File.Exists(fileName)) return null;
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(fileName);
            if (info.ProductVersion == null) return null;
            return new Version(info.ProductMajorPart, info.ProductMinorPart, info.ProductBuildPart, info.ProductPrivatePart);
        }

        /// <summary>
        /// Sizes of the file system that holds the folder; false when the folder does not exist.
        /// </summary>
        public static bool GetDiskFreeSpaceEx(string directoryName, ref ulong freeBytesAvailable, ref ulong totalNumberOfBytes, ref ulong totalNumberOfFreeBytes)
        {
            // Checked before the path is converted, so lastError is set only for a missing folder.
            // When no drive matches later, false comes back with lastError unchanged.
            if (!Directory.Exists(directoryName))
            {
                lastError = 3;
                return false;
            }
            // Backslashes become the host separator, so CE-style paths also resolve on hosts that
            // use '/'.
            string full = Path.GetFullPath(directoryName.Replace('\\', Path.DirectorySeparatorChar));
            // Among the drives whose root is an ordinal prefix of the path, the longest root wins.
            // For /home/user/data with roots / and /home, /home is chosen, so the sizes are those
            // of the innermost mounted volume.
            DriveInfo drive = DriveInfo.GetDrives().Where(d => full.StartsWith(d.Name, StringComparison.Ordinal))
                .OrderByDescending(d => d.Name.Length).FirstOrDefault();
            if (drive == null) return false;
            // DriveInfo reports long values, which are cast to the unsigned out parameters.
            freeBytesAvailable = (ulong)drive.AvailableFreeSpace;
            totalNumberOfBytes = (ulong)drive.TotalSize;
            totalNumberOfFreeBytes = (ulong)drive.TotalFreeSpace;
            return true;
        }

        public static int WaveOutGetVolume(IntPtr hwo, ref uint dwVolume)
        {
            // A single volume value held by CEKernel serves every hwo, and 0 is returned as
            // success.
            dwVolume = CEKernel.WaveOutVolume;
            return 0;
        }

        public static int WaveOutSetVolume(IntPtr hwo, uint dwVolume)
        {
            CEKernel.WaveOutVolume = dwVolume;
            return 0;
        }

        /// <summary>
        /// The address of the named adapter, or of this machine's first working one when no
        /// adapter has that name.
        /// </summary>
        public static IP_ADAPTER_INFO GetAdapterInfo(string adapterName)
        {
            IP_ADAPTER_INFO info = new IP_ADAPTER_INFO();
            // EthernetClass decides which adapter is picked; this method only copies that
            // adapter's address.
            NetworkInterface adapter = Net.EthernetClass.FindInterface(adapterName);
            // The requested name is echoed back even when the address came from another adapter.
            info.AdapterName = adapterName;
            // When no adapter is found, the address is an empty string rather than null, so
            // callers can compare it without a null check.
            info.IpAddressList.IpAddress.Address = adapter == null ? string.Empty : Net.EthernetClass.Address(adapter, false);
            return info;
        }
        #endregion

        #region Stream devices
        public const uint GENERIC_READ = 0x80000000;
        public const uint GENERIC_WRITE = 0x40000000;
        /// <summary>
        /// The Win32 dispositions 1 to 5 have the same numbers as the FileModes CreateNew, Create,
        /// Open, OpenOrCreate and Truncate, so CreateFile casts the disposition directly;
        /// OPEN_EXISTING becomes FileMode.Open.
        /// </summary>
        public const uint OPEN_EXISTING = 3;

        /// <summary>
        /// "XXXn:" names open the stand-in stream device; other names open the file.
        /// </summary>
        public static IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, int dwShareMode, int lpSecurityAttributes, uint dwCreationDisposition, int dwFlagsAndAttributes, int hTemplateFile)
        {
            // Device names are opened without looking at access or disposition, and the device
            // object from CEDevices becomes the handle's target.
            if (CEDevices.IsDeviceName(lpFileName)) return NewHandle(CEDevices.Open(lpFileName));
            try
            {
                // GENERIC_WRITE with GENERIC_READ gives ReadWrite and GENERIC_WRITE alone gives
                // Write. Anything else, including zero, gives Read.
                FileAccess access = (dwDesiredAccess & GENERIC_WRITE) != 0
                    ? ((dwDesiredAccess & GENERIC_READ) != 0 ? FileAccess.ReadWrite : FileAccess.Write) : FileAccess.Read;
                // FileShare.ReadWrite lets several handles open the same file at once.
                return NewHandle(new FileStream(lpFileName, (FileMode)dwCreationDisposition, access, FileShare.ReadWrite));
            }
            catch (IOException)
            {
                // Only IOException and its subclasses, such as FileNotFoundException, become
                // INVALID_HANDLE_VALUE; others, such as UnauthorizedAccessException, reach the
                // caller.
                lastError = 2;
                return INVALID_HANDLE_VALUE;
            }
        }

        public static int SetFilePointer(IntPtr hFile, int lDistanceToMove, int lpDistanceToMoveHigh, SeekOrigin dwMoveMethod)
        {
            // File streams seek by themselves; for devices the position is computed here from the
            // start, the current position or the length.
            object target = HandleTarget<object>(hFile);
            if (target is FileStream) return (int)((FileStream)target).Seek(lDistanceToMove, dwMoveMethod);
            CEDevice device = target as CEDevice;
            if (device == null) return -1;
            lock (device)
            {
                // For example, Length 10 with SeekOrigin.End and -2 gives position 8.
                device.Position = (dwMoveMethod == SeekOrigin.Begin ? 0 : dwMoveMethod == SeekOrigin.Current ? device.Position : device.Length) + lDistanceToMove;
                return (int)device.Position;
            }
        }

        public static bool ReadFile(IntPtr hFile, byte[] lpBuffer, int nNumberOfBytesToRead, ref int lpNumberOfBytesRead, IntPtr lpOverlapped)
        {
            object target = HandleTarget<object>(hFile);
            if (target is FileStream)
            {
                // FileStream may return fewer bytes than asked, and 0 at end of file; the true
                // count is reported.
                lpNumberOfBytesRead = ((FileStream)target).Read(lpBuffer, 0, nNumberOfBytesToRead);
                return true;
            }
            CEDevice device = target as CEDevice;
            if (device == null) return false;
            lock (device)
            {
                // Device memory is a sparse map from position to byte: unwritten positions read as
                // 0, and the full requested count comes back even past Length. lpBuffer must hold
                // at least nNumberOfBytesToRead bytes.
                for (int i = 0; i < nNumberOfBytesToRead; i++)
                {
                    byte value;
                    lpBuffer[i] = device.Memory.TryGetValue(device.Position + i, out value) ? value : (byte)0;
                }
                // The position advances by the full count, for example from 4 to 12 after an
                // 8-byte read.
                device.Position += nNumberOfBytesToRead;
                lpNumberOfBytesRead = nNumberOfBytesToRead;
                return true;
            }
        }

        public static bool WriteFile(IntPtr hFile, byte[] lpBuffer, int nNumberOfBytesToWrite, ref int lpNumberOfBytesWritten, IntPtr lpOverlapped)
        {
            object target = HandleTarget<object>(hFile);
            if (target is FileStream)
            {
                ((FileStream)target).Write(lpBuffer, 0, nNumberOfBytesToWrite);
                // FileStream.Write either writes all the bytes or throws, so the full count is
                // reported.
                lpNumberOfBytesWritten = nNumberOfBytesToWrite;
                return true;
            }
            CEDevice device = target as CEDevice;
            if (device == null) return false;
            lock (device)
            {
                // Each byte is stored at its own position in the map, overwriting earlier values.
                // Length grows to cover the end, so writing 3 bytes at position 8 of a 5-byte
                // device makes it 11 long.
                for (int i = 0; i < nNumberOfBytesToWrite; i++) device.Memory[device.Position + i] = lpBuffer[i];
                device.Length = Math.Max(device.Length, device.Position + nNumberOfBytesToWrite);
                device.Position += nNumberOfBytesToWrite;
                lpNumberOfBytesWritten = nNumberOfBytesToWrite;
                return true;
            }
        }

        /// <summary>
        /// Shared by all DeviceIoControl overloads. The handle must name a device opened through
        /// CreateFile; otherwise lastError is set and false returned. CEDevices decides what the
        /// code does with the input and output.
        /// </summary>
        private static bool IoControl(IntPtr hDevice, uint code, byte[] input, byte[] output)
        {
            CEDevice device = HandleTarget<CEDevice>(hDevice);
            if (device == null)
            {
                lastError = 6;
                return false;
            }
            return CEDevices.IoControl(device, code, input, output);
        }

        private static byte[] Slice(byte[] buffer, int size)
        {
            // Null means "no buffer" to IoControl; a null array or a non-positive size gives it.
            if (buffer == null || size <= 0) return null;
            // Copies at most the array's length: an 8-byte buffer with size 3 gives 3 bytes, and
            // with size 20 gives all 8. The device never sees the caller's own array.
            byte[] part = new byte[Math.Min(size, buffer.Length)];
            Array.Copy(buffer, part, part.Length);
            return part;
        }

        public static bool DeviceIoControl(IntPtr hDevice, uint dwIoControlCode, IntPtr lpInBuffer, int nInBufferSize, IntPtr lpOutBuffer, int nOutBufferSize, IntPtr lpBytesReturned, IntPtr lpOverlapped)
        {
            // Only the handle and code reach the device; both buffers are passed as null.
            return IoControl(hDevice, dwIoControlCode, null, null);
        }

        public static bool DeviceIoControl(IntPtr hDevice, uint dwIoControlCode, IntPtr lpInBuffer, int nInBufferSize, byte[] lpOutBuffer, int nOutBufferSize, ref int lpBytesReturned, IntPtr lpOverlapped)
        {
            // The output window is the smaller of the stated size and the array, for example 16
            // for a 64-byte array with size 16. lpOutBuffer must not be null here.
            byte[] output = new byte[Math.Min(nOutBufferSize, lpOutBuffer.Length)];
            if (!IoControl(hDevice, dwIoControlCode, null, output)) return false;
            // Device output is copied back only on success; on failure lpOutBuffer and
            // lpBytesReturned are left untouched.
            Array.Copy(output, lpOutBuffer, output.Length);
            lpBytesReturned = output.Length;
            return true;
        }

        public static bool DeviceIoControl(IntPtr hDevice, uint dwIoControlCode, byte[] lpInBuffer, int nInBufferSize, byte[] lpOutBuffer, int nOutBufferSize, IntPtr lpBytesReturned, IntPtr lpOverlapped)
        {
            return IoControl(hDevice, dwIoControlCode, Slice(lpInBuffer, nInBufferSize), null);
        }

        /// <summary>
        /// Nonzero on success, as the Win32 call.
        /// </summary>
        public static int DeviceIoControl(IntPtr hDevice, uint dwIoControlCode, byte[] lpInBuffer, int nInBufferSize, byte[] lpOutBuffer, int nOutBufferSize, ref int lpBytesReturned, IntPtr lpOverlapped)
        {
            // A null output array is allowed in this overload and reports 0 bytes returned.
            byte[] output = lpOutBuffer == null ? null : new byte[Math.Min(nOutBufferSize, lpOutBuffer.Length)];
            if (!IoControl(hDevice, dwIoControlCode, Slice(lpInBuffer, nInBufferSize), output)) return 0;
            if (output != null) Array.Copy(output, lpOutBuffer, output.Length);
            lpBytesReturned = output == null ? 0 : output.Length;
            return 1;
        }

        /// <summary>
        /// Loads the driver named in the registry key; the handle is for DeactivateDevice.
        /// </summary>
        public static IntPtr ActivateDeviceEx(string lpszDevKey, IntPtr lpRegEnts, int cRegEnts, IntPtr lpvParam)
        {
            // The handle's target is the registry key string itself, which DeactivateDevice looks
            // up later. Activating the same key twice yields two handles.
            CEDevices.Activate(lpszDevKey);
            return NewHandle(lpszDevKey);
        }

        public static bool DeactivateDevice(IntPtr hDevice)
        {
            // Only handles from ActivateDeviceEx map to a string, so event, file and device
            // handles return false here.
            string key = HandleTarget<string>(hDevice);
            if (key == null) return false;
            // The handle is closed before the driver is unloaded, so it is gone even when
            // Deactivate reports failure.
            CloseHandle(hDevice);
            return CEDevices.Deactivate(key);
        }
        #endregion

        #region Windows
        /// <summary>
        /// The windows are this program's open forms; a form's class is the one the .NET Compact
        /// Framework gives it. The z-order runs from the first opened form (bottom) to the last.
        /// </summary>
        private const string FormClassName = "#NETCF_AGL_BASE_";

        private static Form[] TopLevelWindows()
        {
            List<Form> forms = new List<Form>();
            foreach (Form form in System.Windows.Forms.Application.OpenForms)
            {
                // Forms with no handle yet, or already disposed, are skipped, so reading
                // Form.Handle on the results never creates a handle. The order is that of
                // Application.OpenForms.
                if (form.IsHandleCreated && !form.IsDisposed) forms.Add(form);
            }
            return forms.ToArray();
        }

        public static IntPtr FindWindow(string lpClassName, string lpWindowName)
        {
            // A null class matches any form. Any class other than the form class finds nothing,
            // since controls inside forms are not searched.
            if (lpClassName != null && lpClassName != FormClassName) return IntPtr.Zero;
            foreach (Form form in TopLevelWindows())
            {
                // A null name takes the first form in open order; otherwise the first form whose
                // caption matches exactly is taken.
                if (lpWindowName == null || form.Text == lpWindowName) return form.Handle;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// HWNDPREV: the window above the given one.
        /// </summary>
        public static IntPtr GetWindow(IntPtr hWnd, GW uCmd)
        {
            Form[] forms = TopLevelWindows();
            // Returns the form after hWnd in the open-forms order. The last form, and handles that
            // are not top-level forms, give zero.
            for (int i = 0; i < forms.Length - 1; i++)
            {
                if (forms[i].Handle == hWnd) return forms[i + 1].Handle;
            }
            return IntPtr.Zero;
        }

        public static int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount)
        {
            Control control = Control.FromHandle(hWnd);
            // Forms report the form class and every other control the container class; an unknown
            // handle yields an empty buffer and 0.
            return CopyText(control == null ? null : control is Form ? FormClassName : "#NETCF_AGL_CONTAINER_", lpClassName, nMaxCount);
        }

        public static int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount)
        {
            Control control = Control.FromHandle(hWnd);
            return CopyText(control == null ? null : control.Text, lpString, nMaxCount);
        }

        private static int CopyText(string text, StringBuilder buffer, int maxCount)
        {
            // The buffer is cleared first, so a failed lookup also leaves it empty; the buffer
            // must not be null.
            buffer.Length = 0;
            if (text == null) return 0;
            // Room is kept for the terminator a Win32 buffer would need: "Settings" with maxCount
            // 5 becomes "Sett" and 4 is returned, while maxCount 0 or 1 gives empty text.
            if (text.Length > maxCount - 1) text = text.Substring(0, Math.Max(0, maxCount - 1));
            buffer.Append(text);
            return text.Length;
        }

        /// <summary>
        /// Stands for a window's own procedure in GetWindowLong/CallWindowProc.
        /// </summary>
        private const int DefaultWindowProc = 0x0DEF;
        /// <summary>
        /// Maps a window handle to the procedure pointer installed by SetWindowLong; a window
        /// without an entry uses DefaultWindowProc. It has its own lock because SendMessage reads
        /// it from any thread.
        /// </summary>
        private static readonly Dictionary<IntPtr, IntPtr> subclasses = new Dictionary<IntPtr, IntPtr>();
        /// <summary>
        /// Control.WndProc is protected, so DefaultProc reaches it by reflection; the method is
        /// looked up once, when the class loads.
        /// </summary>
        private static readonly MethodInfo controlWndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

        public static int GetWindowLong(IntPtr hWnd, GWL nIndex)
        {
            lock (subclasses)
            {
                IntPtr proc;
                // Whatever nIndex is, the value read is the recorded procedure, or the marker for
                // the window's own procedure.
                return subclasses.TryGetValue(hWnd, out proc) ? proc.ToInt32() : DefaultWindowProc;
            }
        }

        /// <summary>
        /// GWL.WNDPROC: messages sent to the window go to the new procedure from now on.
        /// </summary>
        public static int SetWindowLong(IntPtr hWnd, GWL nIndex, IntPtr dwNewLong)
        {
            // The previous value is read first so callers can chain to it through CallWindowProc,
            // as in Win32 subclassing.
            int previous = GetWindowLong(hWnd, nIndex);
            Control control = Control.FromHandle(hWnd);
            lock (subclasses)
            {
                // Setting the marker back, or naming a handle that is no control, removes the
                // entry and restores the window's own handling.
                if (dwNewLong.ToInt32() == DefaultWindowProc || control == null)
                {
                    subclasses.Remove(hWnd);
                }
                else
                {
                    // The HandleDestroyed hook is added only on a handle's first subclass, so
                    // repeated calls do not stack handlers. It drops the entry, so a later window
                    // that reuses the handle value starts without a subclass.
                    if (!subclasses.ContainsKey(hWnd)) control.HandleDestroyed += delegate { lock (subclasses) subclasses.Remove(hWnd); };
                    subclasses[hWnd] = dwNewLong;
                }
            }
            return previous;
        }

        public static int SetWindowLong(IntPtr hWnd, GWL nIndex, int dwNewLong)
        {
            return SetWindowLong(hWnd, nIndex, new IntPtr(dwNewLong));
        }

        public static IntPtr CallWindowProc(IntPtr lpPrevWndFunc, IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            // The marker runs the built-in handling. Any other value must be a function pointer
            // for a WndProcDelegate, which is called directly on the current thread.
            if (lpPrevWndFunc.ToInt32() == DefaultWindowProc) return DefaultProc(hWnd, msg, wParam, lParam);
            WndProcDelegate proc = (WndProcDelegate)Marshal.GetDelegateForFunctionPointer(lpPrevWndFunc, typeof(WndProcDelegate));
            return proc(hWnd, msg, wParam, lParam);
        }

        /// <summary>
        /// What a window does with a message no procedure of the program handled.
        /// </summary>
        private static IntPtr DefaultProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            Control control = Control.FromHandle(hWnd);
            // Messages to unknown or disposed controls do nothing and return zero.
            if (control == null || control.IsDisposed) return IntPtr.Zero;
            switch (msg)
            {
                case WM.CLOSE:
                    // Only forms close on WM.CLOSE; other controls ignore it.
                    if (control is Form) ((Form)control).Close();
                    return IntPtr.Zero;
                case WM.WM_PAINT:
                    // Refresh repaints at once instead of waiting for the next paint cycle.
                    control.Refresh();
                    return IntPtr.Zero;
                case WM.DESTROY:
                // DESTROY and WM_SETREDRAW are swallowed and never reach the control's WndProc.
                case WM.WM_SETREDRAW:
                    return IntPtr.Zero;
                default:
                    // Message is a struct, so it travels in the args array: reflection writes the
                    // by-ref argument back into args[0], and the result is read from there after
                    // Invoke, not from m.
                    Message m = Message.Create(hWnd, (int)msg, wParam, lParam);
                    object[] args = new object[] { m };
                    controlWndProc.Invoke(control, args);
                    return ((Message)args[0]).Result;
            }
        }

        /// <summary>
        /// Runs the window's procedure on the thread that owns the window and returns its result.
        /// </summary>
        public static IntPtr SendMessage(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null || control.IsDisposed) return IntPtr.Zero;
            IntPtr proc;
            lock (subclasses)
            {
                // The procedure is read under the lock and used outside it, so a SetWindowLong
                // made during the call affects only later messages.
                if (!subclasses.TryGetValue(hWnd, out proc)) proc = new IntPtr(DefaultWindowProc);
            }
            Func<IntPtr> call = () => CallWindowProc(proc, hWnd, msg, wParam, lParam);
            // From another thread, Invoke blocks until the UI thread has run the procedure, so the
            // caller gets its real result; on the UI thread the procedure runs directly.
            return control.InvokeRequired ? (IntPtr)control.Invoke(call) : call();
        }

        public static IntPtr SendMessage(IntPtr hWnd, WM msg, IntPtr wParam, ref COPYDATASTRUCT lParam)
        {
            // The struct is copied into unmanaged memory that lives only for the duration of the
            // call, so the receiver must copy what it needs before returning.
            IntPtr data = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(COPYDATASTRUCT)));
            try
            {
                // fDeleteOld is false because the block is freshly allocated and holds nothing to
                // free.
                Marshal.StructureToPtr(lParam, data, false);
                return SendMessage(hWnd, msg, wParam, data);
            }
            finally
            {
                Marshal.FreeHGlobal(data);
            }
        }

        public static IntPtr SendMessage(IntPtr hWnd, WM msg, IntPtr wParam, string lParam)
        {
            // The text is copied as UTF-16 with a terminating null and freed after the call; a
            // null string is sent as a zero lParam.
            IntPtr text = lParam == null ? IntPtr.Zero : Marshal.StringToHGlobalUni(lParam);
            try
            {
                return SendMessage(hWnd, msg, wParam, text);
            }
            finally
            {
                if (text != IntPtr.Zero) Marshal.FreeHGlobal(text);
            }
        }

        /// <summary>
        /// Queues the message to the window's thread and returns at once.
        /// </summary>
        public static bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            Control control = Control.FromHandle(hWnd);
            // Unlike SendMessage, this also fails for a control without a created handle, because
            // BeginInvoke needs one.
            if (control == null || control.IsDisposed || !control.IsHandleCreated) return false;
            // The message is delivered later through SendMessage on the UI thread, so the
            // procedure installed at that time handles it, and its result is discarded.
            control.BeginInvoke(new MethodInvoker(() => SendMessage(hWnd, (WM)msg, wParam, lParam)));
            return true;
        }

        public static Point LParamToPoint(int lParam)
        {
            // The low word is x and the high word y, each read as signed 16 bits: 0x0014FFF6 gives
            // x -10 and y 20, so points left of or above the window come out negative.
            return new Point((short)(lParam & 0xFFFF), (short)((lParam >> 16) & 0xFFFF));
        }
        #endregion

        #region Gestures
        /// <summary>
        /// No touch gesture engine runs on this host, so no gesture handle is ever valid.
        /// </summary>
        public static bool GetGestureInfo(IntPtr hGestureInfo, ref GESTUREINFO pGestureInfo)
        {
            // Every call fails with lastError set, so callers must handle the false.
            lastError = 6;
            return false;
        }

        public static GID_SCROLL_DIR GetGIDScrollDirection(ulong ullArguments)
        {
            // The direction is the low four bits: 0xFF380002 gives 2.
            return (GID_SCROLL_DIR)(ullArguments & 0x000F);
        }

        public static int GetGIDScrollVelocity(ulong ullArguments)
        {
            // The velocity is bits 16 to 31 read as signed: 0xFF380002 gives (short)0xFF38, which
            // is -200.
            return (short)((ullArguments >> 16) & 0xFFFF);
        }
        #endregion

        #region Caret
        /// <summary>
        /// The caret goes through the Windows Forms driver of this host (its internal XplatUI caret
        /// calls); the window it belongs to is remembered for SetCaretPos.
        /// </summary>
        private static readonly Type xplatUI = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
        /// <summary>
        /// Window of the last CreateCaret, shared by all threads. It is zero before any CreateCaret
        /// and after DestroyCaret, and while it is zero SetCaretPos and DestroyCaret return false.
        /// </summary>
        private static IntPtr caretWindow = IntPtr.Zero;

        private static void Caret(string call, params object[] args)
        {
            // When the host has no XplatUI type or no method of that name, the call quietly does
            // nothing; the lookup is repeated on every call.
            MethodInfo method = xplatUI == null ? null : xplatUI.GetMethod(call, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            if (method != null) method.Invoke(null, args);
        }

        public static bool CreateCaret(IntPtr hWnd, int hBitmap, int nWidth, int nHeight)
        {
            caretWindow = hWnd;
            Caret("CreateCaret", hWnd, nWidth, nHeight);
            // True is returned whether or not the driver had the method.
            return true;
        }

        public static bool SetCaretPos(int x, int y)
        {
            if (caretWindow == IntPtr.Zero) return false;
            Caret("SetCaretPos", caretWindow, x, y);
            return true;
        }

        public static bool ShowCaret(IntPtr hWnd)
        {
            // Showing and hiding act on the hWnd passed in, not on the window recorded by
            // CreateCaret.
            Caret("CaretVisible", hWnd, true);
            return true;
        }

        public static bool HideCaret(IntPtr hWnd)
        {
            Caret("CaretVisible", hWnd, false);
            return true;
        }

        public static bool DestroyCaret()
        {
            if (caretWindow == IntPtr.Zero) return false;
            Caret("DestroyCaret", caretWindow);
            // Cleared so that a later SetCaretPos fails until the next CreateCaret.
            caretWindow = IntPtr.Zero;
            return true;
        }
        #endregion

        #region Text
        [Flags]
        public enum DrawTextFlags
        {
            /// <summary>
            /// The bit values match the Win32 DrawText flags, so callers can pass their int flags
            /// straight to DrawText.
            /// </summary>
            DT_CENTER = 0x1,
            DT_RIGHT = 0x2,
            DT_VCENTER = 0x4,
            DT_BOTTOM = 0x8,
            DT_WORDBREAK = 0x10,
            DT_END_ELLIPSIS = 0x8000,
            DT_WORD_ELLIPSIS = 0x40000,
        }

        /// <summary>
        /// One shared 1x1 surface for measuring when no Graphics is at hand. GDI+ Graphics objects
        /// are not thread-safe, so users lock on it.
        /// </summary>
        private static readonly Graphics measureGraphics = Graphics.FromImage(new Bitmap(1, 1));

        /// <summary>
        /// The size the text takes when wrapped to the rectangle's width (DrawText with
        /// DT_CALCRECT | DT_WORDBREAK).
        /// </summary>
        public static Size MeasureString(IntPtr hWnd, string text, Rectangle rect, Font font)
        {
            lock (measureGraphics)
            {
                // The text is measured on the shared surface with word breaks, not on a surface of
                // the window.
                return MeasureString(measureGraphics, text, rect, true, font);
            }
        }

        public static Size MeasureString(Graphics g, string text, Rectangle rect, Font font)
        {
            return MeasureString(g, text, rect, true, font);
        }

        public static Size MeasureString(Graphics g, string text, Rectangle rect, bool wordBreak, Font font)
        {
            // Null or empty text measures 0 by 0 without calling GDI+.
            if (string.IsNullOrEmpty(text)) return Size.Empty;
            // With wordBreak, only the width of rect bounds the layout and the height is not
            // limited; without it, rect is not used at all.
            SizeF size = wordBreak ? g.MeasureString(text, font, rect.Width) : g.MeasureString(text, font);
            // Rounded up, never down, so the text fits: 52.3 by 15.01 becomes 53 by 16.
            return new Size((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
        }

        public static void DrawText(Graphics g, string text, Font font, Color color, Rectangle rect, int flags)
        {
            using (StringFormat format = new StringFormat())
            using (SolidBrush brush = new SolidBrush(color))
            {
                DrawTextFlags f = (DrawTextFlags)flags;
                // DT_CENTER wins over DT_RIGHT, and DT_VCENTER over DT_BOTTOM, when both are set;
                // with neither flag the text sits at the left and top.
                format.Alignment = (f & DrawTextFlags.DT_CENTER) != 0 ? StringAlignment.Center : (f & DrawTextFlags.DT_RIGHT) != 0 ? StringAlignment.Far : StringAlignment.Near;
                format.LineAlignment = (f & DrawTextFlags.DT_VCENTER) != 0 ? StringAlignment.Center : (f & DrawTextFlags.DT_BOTTOM) != 0 ? StringAlignment.Far : StringAlignment.Near;
                // Without DT_WORDBREAK the text stays on one line: flags 0x11 centre and wrap,
                // while 0x1 centres on a single line.
                if ((f & DrawTextFlags.DT_WORDBREAK) == 0) format.FormatFlags |= StringFormatFlags.NoWrap;
                // DT_WORD_ELLIPSIS takes precedence over DT_END_ELLIPSIS; with neither, the text
                // is clipped without an ellipsis.
                format.Trimming = (f & DrawTextFlags.DT_WORD_ELLIPSIS) != 0 ? StringTrimming.EllipsisWord
                    : (f & DrawTextFlags.DT_END_ELLIPSIS) != 0 ? StringTrimming.EllipsisCharacter : StringTrimming.None;
                g.DrawString(text, font, brush, rect, format);
            }
        }

        /// <summary>
        /// Draws the image file stretched into the rectangle.
        /// </summary>
        public static void LoadBitmapFromFile(Graphics g, int x, int y, int width, int height, string fileName)
        {
            // The file is opened on each call and the image disposed after drawing, which releases
            // the file; a missing file throws FileNotFoundException.
            using (Image image = Image.FromFile(fileName))
            {
                g.DrawImage(image, new Rectangle(x, y, width, height));
            }
        }
        #endregion
    }
}
