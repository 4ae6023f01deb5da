/*
 * The constructor maps a temp-folder file named after the shared name and keeps one view over all
 * of it. Read and Write copy bytes at an offset under one lock, and Write flushes each time.
 * Pointer hands out a raw address into the view. Dispose releases the view before the map.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace SelreFen.OS.IPC
{
    /// <summary>
    /// A named block of memory shared by every process that opens the same name (CreateFileMapping on
    /// Windows CE). Here it is a file under the temp folder mapped into memory, so a writer in one
    /// process and a reader in another see the same bytes.
    /// </summary>
    public class MemoryMappedFile : IDisposable
    {
        private System.IO.MemoryMappedFiles.MemoryMappedFile map;
        private MemoryMappedViewAccessor view;
        private readonly object sync = new object();

        public MemoryMappedFile(string name, int size)
        {
            Name = name;
            string path = PathOf(name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Sharing ReadWrite and Delete lets other processes open the same file at once, and
            // OpenOrCreate keeps bytes an earlier opener wrote.
            FileStream stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
            // A larger file is never shrunk, so Size can exceed the request: an existing 4096-byte
            // file opened with size 1024 gives Size 4096.
            if (stream.Length < size) stream.SetLength(size);
            Size = (int)stream.Length;
            map = System.IO.MemoryMappedFiles.MemoryMappedFile.CreateFromFile(stream, null, Size, MemoryMappedFileAccess.ReadWrite, null, HandleInheritability.None, false);
            view = map.CreateViewAccessor(0, Size, MemoryMappedFileAccess.ReadWrite);
        }

        public string Name { get; private set; }

        public int Size { get; private set; }

        internal static string PathOf(string name)
        {
            // Invalid characters and backslashes become underscores, so "Global\Buf" becomes the
            // file Global_Buf in the SelreFen.IPC temp folder.
            foreach (char c in Path.GetInvalidFileNameChars()) name = name.Replace(c, '_');
            return Path.Combine(Path.Combine(Path.GetTempPath(), "SelreFen.IPC"), name.Replace('\\', '_'));
        }

        internal static bool Exists(string name)
        {
            return File.Exists(PathOf(name));
        }

        internal unsafe int* Pointer(int offset)
        {
            byte* p = null;
            view.SafeMemoryMappedViewHandle.AcquirePointer(ref p);
            // PointerOffset moves from the mapped region's start to the view's first byte; offset
            // counts bytes before the cast to int.
            return (int*)(p + view.PointerOffset + offset);
        }

        internal byte[] Read(int offset, int length)
        {
            byte[] data = new byte[length];
            lock (sync)
            {
                view.ReadArray(offset, data, 0, length);
            }
            return data;
        }

        internal void Write(int offset, int length, byte[] data)
        {
            lock (sync)
            {
                // Only the smaller of length and data.Length is written, so length 8 with a 5-byte
                // array writes 5 bytes.
                view.WriteArray(offset, data, 0, Math.Min(length, data.Length));
                view.Flush();
            }
        }

        public void Dispose()
        {
            lock (sync)
            {
                if (view != null)
                {
                    view.Dispose();
                    view = null;
                }
                if (map != null)
                {
                    map.Dispose();
                    map = null;
                }
            }
        }
    }
}
