using System;

namespace SelreFen.OS.IPC
{
    /// <summary>
    /// Writes a fixed window (offset, length) of a shared memory block; bytes past the window are
    /// dropped.
    /// </summary>
    public class MemoryMappedWriter : IDisposable
    {
        private MemoryMappedFile file;
        private readonly int offset;
        private readonly int length;

        public MemoryMappedWriter(MemoryMappedFile file, int offset, int length)
        {
            this.file = file;
            this.offset = offset;
            this.length = length;
        }

        public void Write(byte[] data)
        {
            if (file == null) throw new ObjectDisposedException("MemoryMappedWriter");
            file.Write(offset, length, data);
        }

        /// <summary>
        /// Writes, then signals the event that the reader waits on.
        /// </summary>
        public void Write(byte[] data, IntPtr hEvent)
        {
            Write(data);
            Native.SetEvent(hEvent);
        }

        public void Dispose()
        {
            file = null;
        }
    }
}
