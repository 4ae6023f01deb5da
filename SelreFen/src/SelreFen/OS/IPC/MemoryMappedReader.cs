using System;

namespace SelreFen.OS.IPC
{
    /// <summary>
    /// Reads a fixed window (offset, length) of a shared memory block.
    /// </summary>
    public class MemoryMappedReader : IDisposable
    {
        private MemoryMappedFile file;
        private readonly int offset;
        private readonly int length;

        public MemoryMappedReader(MemoryMappedFile file, int offset, int length)
        {
            this.file = file;
            this.offset = offset;
            this.length = length;
        }

        public byte[] Read()
        {
            if (file == null) throw new ObjectDisposedException("MemoryMappedReader");
            return file.Read(offset, length);
        }

        /// <summary>
        /// Waits for the writer's event, then reads. False (and a null buffer) when the wait times
        /// out or fails.
        /// </summary>
        public bool Read(IntPtr hEvent, uint timeout, out byte[] buffer)
        {
            buffer = null;
            if (Native.WaitForSingleObject(hEvent, (int)timeout) != Native.WAIT_OBJECT_0) return false;
            buffer = Read();
            return true;
        }

        public void Dispose()
        {
            file = null;
        }
    }
}
