/*
 * Resolves a program file to a running process other than this one, then reports it, kills it, or
 * wraps it in a handle via Native.NewHandle. Kill(IntPtr) turns the handle back into the process
 * through Native.HandleTarget, kills it and closes the handle. So a handle from IsRunning should
 * end in one Kill(IntPtr) call.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace SelreFen.OS
{
    /// <summary>
    /// Finds and ends other processes by their program file ("explorer.exe" or a full path).
    /// </summary>
    public static class CEProcess
    {
        private static Process Find(string fileName)
        {
            // Backslashes become slashes before the folder and extension are stripped, so
            // "\Windows\explorer.exe" and "explorer.exe" both search for "explorer".
            string name = Path.GetFileNameWithoutExtension(fileName.Replace('\\', '/'));
            int self = Process.GetCurrentProcess().Id;
            foreach (Process process in Process.GetProcessesByName(name))
            {
                // The first match that is not the caller wins, so a program can test for other
                // copies of itself.
                if (process.Id != self) return process;
            }
            return null;
        }

        public static bool IsRunning(string fileName)
        {
            return Find(fileName) != null;
        }

        /// <summary>
        /// The handle is for Kill(IntPtr) and is released by it.
        /// </summary>
        public static bool IsRunning(string fileName, out IntPtr processHandle)
        {
            Process process = Find(fileName);
            processHandle = process == null ? IntPtr.Zero : Native.NewHandle(process);
            return process != null;
        }

        public static bool Kill(string fileName)
        {
            Process process = Find(fileName);
            if (process == null) return false;
            process.Kill();
            return true;
        }

        public static bool Kill(IntPtr processHandle)
        {
            Process process = Native.HandleTarget<Process>(processHandle);
            if (process == null) return false;
            process.Kill();
            Native.CloseHandle(processHandle);
            return true;
        }
    }
}
