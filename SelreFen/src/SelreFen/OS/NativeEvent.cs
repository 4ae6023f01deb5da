using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using SelreFen.OS.IPC;

namespace SelreFen.OS
{
    /// <summary>
    /// The Windows CE event object behind Native.CreateEvent/OpenEvent/SetEvent/EventModify and the
    /// waits. A named event keeps its state (signalled, manual reset) in a small shared memory block,
    /// so a process that opens the same name sees and consumes the same signal; an unnamed one keeps it
    /// in process memory. Waiters poll the state, woken at once by a set in the same process.
    /// </summary>
    internal unsafe class NativeEvent
    {
        private static readonly Dictionary<string, NativeEvent> named = new Dictionary<string, NativeEvent>();
        private static readonly object pulse = new object();

        private readonly string name;
        private readonly MemoryMappedFile map;
        private readonly IntPtr memory;
        private readonly int* state;
        private int references;

        private NativeEvent(string name)
        {
            this.name = name;
            if (name == null)
            {
                memory = Marshal.AllocHGlobal(8);
                state = (int*)memory;
            }
            else
            {
                map = new MemoryMappedFile("event." + name, 8);
                state = map.Pointer(0);
            }
        }

        /// <summary>
        /// An existing name is opened and keeps its state; otherwise the event starts as given.
        /// </summary>
        public static NativeEvent Create(bool manualReset, bool initialState, string name)
        {
            lock (named)
            {
                NativeEvent ev;
                if (name != null && named.TryGetValue(name, out ev))
                {
                    ev.references++;
                    return ev;
                }
                ev = new NativeEvent(name);
                ev.references = 1;
                ev.state[1] = manualReset ? 1 : 0;
                ev.state[0] = initialState ? 1 : 0;
                if (name != null) named[name] = ev;
                return ev;
            }
        }

        /// <summary>
        /// Null when no process has created the name.
        /// </summary>
        public static NativeEvent Open(string name)
        {
            lock (named)
            {
                NativeEvent ev;
                if (named.TryGetValue(name, out ev))
                {
                    ev.references++;
                    return ev;
                }
                if (!MemoryMappedFile.Exists("event." + name)) return null;
                ev = new NativeEvent(name);
                ev.references = 1;
                named[name] = ev;
                return ev;
            }
        }

        public void Close()
        {
            lock (named)
            {
                if (--references > 0) return;
                if (name != null)
                {
                    named.Remove(name);
                    map.Dispose();
                }
                else
                {
                    Marshal.FreeHGlobal(memory);
                }
            }
        }

        public void Set()
        {
            Interlocked.Exchange(ref state[0], 1);
            lock (pulse) Monitor.PulseAll(pulse);
        }

        public void Reset()
        {
            Interlocked.Exchange(ref state[0], 0);
        }

        /// <summary>
        /// True when signalled; an auto-reset event is reset by the one waiter that sees it.
        /// </summary>
        private bool TryTake()
        {
            if (state[1] != 0) return Volatile.Read(ref state[0]) != 0;
            return Interlocked.CompareExchange(ref state[0], 0, 1) == 1;
        }

        /// <summary>
        /// The index of the first signalled event, or -1 when the timeout (ms, uint.MaxValue for
        /// none) passes.
        /// </summary>
        public static int WaitAny(NativeEvent[] events, uint timeout)
        {
            int start = Environment.TickCount;
            while (true)
            {
                lock (pulse)
                {
                    for (int i = 0; i < events.Length; i++)
                    {
                        if (events[i].TryTake()) return i;
                    }
                    uint elapsed = (uint)(Environment.TickCount - start);
                    if (timeout != uint.MaxValue && elapsed >= timeout) return -1;
                    Monitor.Wait(pulse, timeout == uint.MaxValue ? 10 : (int)Math.Min(10, timeout - elapsed));
                }
            }
        }
    }
}
