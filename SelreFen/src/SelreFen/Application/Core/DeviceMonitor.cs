/*
 * Polls for the USB disk on a threading timer and raises OnUSBDetectNotificaton only when the
 * attached state changes. Adding the first handler records the current state and starts the timer,
 * and removing the last handler disposes it. The handler list, the timer and the last seen state
 * are shared between subscribers and the timer thread, so all three are touched only under
 * syncObject.
 */
using System;
using System.IO;
using System.Threading;

namespace SelreFen.Application.Core
{
    public delegate void OnUSBDetectNotificatonHandler(object sender, string diskName, bool bAttached);

    /// <summary>
    /// Tells when the USB disk (mounted as \Hard Disk) is attached or removed. The folder is looked
    /// at every 500 ms while anyone listens.
    /// </summary>
    public static class DeviceMonitor
    {
        private const string UsbDiskName = "Hard Disk";
        private const int Interval = 500;

        private static readonly object syncObject = new object();
        private static OnUSBDetectNotificatonHandler handlers = null;
        private static Timer watcher = null;
        private static bool attached = false;

        public static event OnUSBDetectNotificatonHandler OnUSBDetectNotificaton
        {
            add
            {
                lock (syncObject)
                {
                    handlers += value;
                    if (watcher == null)
                    {
                        // Taking the state before the timer starts means the first tick raises
                        // nothing unless the disk changed in between.
                        attached = IsUsbDiskAttached;
                        watcher = new Timer(Watch, null, Interval, Interval);
                    }
                }
            }
            remove
            {
                lock (syncObject)
                {
                    handlers -= value;
                    if (handlers == null && watcher != null)
                    {
                        watcher.Dispose();
                        watcher = null;
                    }
                }
            }
        }

        public static bool IsUsbDiskAttached
        {
            get { return Directory.Exists("\\" + UsbDiskName); }
        }

        private static void Watch(object state)
        {
            // Checked before taking the lock so the file-system call does not hold up subscribers.
            bool now = IsUsbDiskAttached;
            OnUSBDetectNotificatonHandler handler;
            lock (syncObject)
            {
                if (now == attached)
                    return;
                attached = now;
                // Handlers are copied under the lock and called outside it, so a handler may
                // subscribe or unsubscribe without deadlocking.
                handler = handlers;
            }
            if (handler != null)
                handler(null, UsbDiskName, now);
        }
    }
}
