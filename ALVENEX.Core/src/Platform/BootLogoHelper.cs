/*
 * Writes a 640x480 image into flash blocks 6 to 17 through raw-flash IOCTLs on the DSK1: device.
 * UpdateBootLogo encodes the file as BMP bytes, checks the size limit, opens the device and reads
 * the flash geometry with GetFlashInfo. It then walks block numbers upward, skips blocks that
 * IsBlockUnUsable reports, and passes each good block to WriteToBlock. WriteToBlock takes the next
 * block's worth of image bytes through a shared dataOffset. Once the device is open, the handle is
 * closed before each return. The structs define the byte layouts exchanged with the driver.
 */
using System;
using System.Text;
using System.Drawing;
using System.Runtime.InteropServices;
using System.IO;
using SelreFen.IO.Log;
using SelreFen.OS;

namespace ALVENEX.Core.Platform
{
    /// <summary>
    /// update the boot logo by writing the image into the boot flash blocks
    /// </summary>
    public static class BootLogoHelper
    {
        #region Win32 API Const
        /// <summary>
        /// Control codes passed to DeviceIoControl for sector read and write, block erase, geometry
        /// query and block status query.
        /// </summary>
        private const int FMD_IOCTL_READSECTOR = 0x00BB1000;
        private const int FMD_IOCTL_WRITESECTOR = 0x00BB1001;
        private const int FMD_IOCTL_ERASEBLOCK = 0x00BB1002;
        private const int FMD_IOCTL_GETINFO = 0x00BB1003;
        private const int FMD_IOCTL_GETBLOCKSTATUS = 0x00BB1004;
        private const int FMD_IOCTL_FOR_TEST = 0x00BB1099;
        #endregion
        #region CONST Members

        /// <summary>
        /// Image blocks run from IMG_START_BLOCK to IMG_END_BLOCK inclusive. UpdateBootLogo checks
        /// the upper bound explicitly. The lower bound comes from starting the index at 5 and
        /// incrementing it before each use.
        /// </summary>
        private const UInt32 IMG_START_BLOCK = 6;
        private const UInt32 IMG_END_BLOCK = 17;
        private const UInt32 IMG_START_OF_BLOCK = 0;

        /// <summary>
        /// Only images of exactly this width and height are accepted.
        /// </summary>
        private const UInt32 IMG_WIDTH = 640;
        private const UInt32 IMG_HEIGHT = 480;
        //memory of 0x180000(1.5M)
        private const UInt32 IMG_MAX_STORAGE = 1572864;
        #endregion

        #region Update Bootlogo
        /// <summary>
        /// update bootlogo with image file specified
        /// </summary>
        /// <param name="imgPath">path to image file</param>
        /// <returns>result of operation</returns>
        public static bool UpdateBootLogo(string imgPath)
        {
            Bitmap img;
            // A missing file returns false before the device is touched.
            if (!System.IO.File.Exists(imgPath))
            {
                return false;
            }
            //read image file
            img = new Bitmap(imgPath);
            //validate size
            if (img == null || img.Width != IMG_WIDTH || img.Height != IMG_HEIGHT)
            {
                return false;
            }
            //get binary data
            byte[] data;
            // The image is re-encoded as BMP in memory, and that whole encoded stream, header
            // included, is what gets written to flash.
            MemoryStream ms = new MemoryStream();
            try
            {
                img.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                // Save leaves the position at the end of the stream, so without this rewind the
                // Read would copy nothing.
                ms.Seek(0, SeekOrigin.Begin);
                data = new byte[ms.Length];
                ms.Read(data, 0, data.Length);
            }
            finally
            {
                if (ms != null)
                    ms.Dispose();
            }
            img.Dispose();

            // The limit is 0x180000 bytes; a larger encoding is rejected before the device is
            // opened.
            if (data.Length > IMG_MAX_STORAGE)
                return false;

            // 0xC0000000 requests read and write access. FileMode.Open's value, 3, matches the
            // Win32 OPEN_EXISTING disposition.
            IntPtr GhFile = SelreFen.OS.Native.CreateFile("DSK1:", 0xC0000000, 0, 0, (uint)FileMode.Open, 0, 0);
            if (GhFile == IntPtr.Zero || GhFile == SelreFen.OS.Native.INVALID_HANDLE_VALUE)
                return false;
            // The block counts below and all sizes in WriteToBlock come from this geometry.
            FLASH_INFO flashinfo = GetFlashInfo(GhFile);

            #region Filling flash by block
            /*
             *  The flash is written block by block: every block is erased first,
             *  then filled up sector by sector. Bad blocks are skipped.
             */

            //query the block counts for this image
            long blockCounts = data.Length / flashinfo.DwBytesPerBlock;
            // Example: with 131072-byte blocks and 300000 bytes of data, blockCounts is 2 and
            // remainder is 37856. Two full blocks go through the loop and one partly filled block
            // follows.
            long remainder = data.Length % flashinfo.DwBytesPerBlock;
            //pervious locating, about booooter block end
            //block index in flash
            uint blockIndex = 5;
            uint badblockCounter = 0;
            int dataOffset = 0;
            // The index is incremented at the top of each pass, so the first block tried is 6. A
            // bad block uses up an index but not a count, so if block 7 is bad the two full blocks
            // land in 6 and 8.
            while (blockCounts > 0)
            {
                //compatiable with the broken block
                blockIndex++;

                // Passing block 17 before all full blocks are written fails the update; blocks
                // already rewritten stay as written.
                if (blockIndex > IMG_END_BLOCK)
                {
                    //writing too far
                    SelreFen.OS.Native.CloseHandle(GhFile);
                    return false;
                }

                // Skipped without decrementing blockCounts, so the same slice of data goes to the
                // next index.
                if (IsBlockUnUsable(GhFile, blockIndex))
                {
                    ++badblockCounter;
                    continue;
                }

                // WriteToBlock advances dataOffset by the bytes it consumed, so consecutive good
                // blocks receive consecutive slices of data.
                if (WriteToBlock(flashinfo, blockIndex, GhFile, data, ref dataOffset))
                {
                    --blockCounts;
                }
                else
                {
                    SelreFen.OS.Native.CloseHandle(GhFile);
                    return false;
                }
            }

            // The tail, shorter than a block, takes one more good block. In the example, its first
            // 37856 bytes hold image data and the rest of the block is zero-filled by
            // WriteToBlock.
            if (remainder > 0)
            {
                //compatiable with the broken block
                blockIndex++;

                if (blockIndex > IMG_END_BLOCK)
                {
                    //writing too far, we can only write the 17 block at the last
                    SelreFen.OS.Native.CloseHandle(GhFile);
                    return false;
                }
                // Here bad blocks are skipped by advancing the index inline, under the same block
                // 17 ceiling as the main loop.
                while (IsBlockUnUsable(GhFile, blockIndex))
                {
                    ++blockIndex;
                    ++badblockCounter;
                    if (blockIndex > IMG_END_BLOCK)
                    {
                        //writing too far
                        SelreFen.OS.Native.CloseHandle(GhFile);
                        return false;
                    }
                }
                if (WriteToBlock(flashinfo, blockIndex, GhFile, data, ref dataOffset))
                {
                }
                else
                {
                    //error
                    SelreFen.OS.Native.CloseHandle(GhFile);
                    return false;
                }
            }

            #endregion
            // Reached only after every full block and the tail were written.
            SelreFen.OS.Native.CloseHandle(GhFile);
            return true;
        }


        #endregion

        #region Helpers
        /// <summary>
        /// Queries the geometry with FMD_IOCTL_GETINFO. Block size, sectors per block and data
        /// bytes per sector from the result drive every later size and offset.
        /// </summary>
        private static FLASH_INFO GetFlashInfo(System.IntPtr GhFile)
        {
            //returns a whole structure with information
            int size = Marshal.SizeOf(typeof(FLASH_INFO));
            int bytesReturned = 0;
            byte[] input, output;
            input = new byte[size];
            output = new byte[5000];

            int result = SelreFen.OS.Native.DeviceIoControl(GhFile, FMD_IOCTL_GETINFO, input, 0, output, 0, ref bytesReturned, IntPtr.Zero);
            FLASH_INFO info = (FLASH_INFO)ByteToStruct(input, typeof(FLASH_INFO));
            return info;
        }

        /// <summary>
        /// Rewrites one whole block in three phases. It reads the SECTOR_INFO of every sector,
        /// erases the block, then writes each sector with its saved SECTOR_INFO followed by its
        /// slice of image data. A driver call that returns 0 aborts with false and can leave the
        /// block erased or partly written.
        /// </summary>
        private static bool WriteToBlock(FLASH_INFO flashinfo, UInt32 blockID, IntPtr GhFile, byte[] data,ref int dataOffset)
        {
            int sizeofsi = Marshal.SizeOf(typeof(SECTOR_INFO));
            byte[] blockdata = new byte[flashinfo.DwBytesPerBlock];
            int bytesReturned = 0;
            SECTOR_INFO[] si = new SECTOR_INFO[flashinfo.WSectorsPerBlock];

            // Scratch buffer for one sector transfer: the SECTOR_INFO bytes, then
            // WDataBytesPerSector data bytes, with spare room.
            int size = flashinfo.WDataBytesPerSector + 100;
            byte[] outputsize = new byte[size];

            for (int i = 0; i < flashinfo.WSectorsPerBlock; i++)
            {
                IN_P inp = new IN_P();
                // Sectors are numbered across the whole device. With 64 sectors per block, block 6
                // covers sectors 384 to 447.
                inp.Sector = Convert.ToUInt32(blockID * flashinfo.WSectorsPerBlock + i);
                inp.Sectors = 1;
                //convert struct inp to bytearray inputsize
                byte[] inputsize1 = StructToBytes(inp, Marshal.SizeOf(inp));

                int result = SelreFen.OS.Native.DeviceIoControl(GhFile, FMD_IOCTL_READSECTOR, inputsize1, 0, outputsize, 1, ref bytesReturned, IntPtr.Zero);
                if (result == 0)
                    return false;
                // Each sector's info is captured before the erase, because the write loop puts
                // these saved values back after the block is erased.
                si[i] = (SECTOR_INFO)ByteToStruct(outputsize, typeof(SECTOR_INFO));
            }

            //Erase Block
            byte[] p_bb = BitConverter.GetBytes(blockID);
            // The block number is sent as the 4 bytes produced by BitConverter.GetBytes.
            int erased = SelreFen.OS.Native.DeviceIoControl(GhFile, FMD_IOCTL_ERASEBLOCK, p_bb, 0, outputsize, 0, ref bytesReturned, IntPtr.Zero);
            if (erased == 0)
                return false;

            //Update Block data
            byte[] tBlock = new byte[flashinfo.DwBytesPerBlock];

            // Takes at most one block of bytes starting at dataOffset. For the tail only the
            // remaining bytes are copied, and the rest of the freshly allocated tBlock stays zero.
            int size1 = Math.Min(tBlock.Length, data.Length - dataOffset);
            Array.Copy(data, dataOffset, tBlock, 0, size1);//bitmap data
            dataOffset += size1;

            // blockdata keeps the block contents because tBlock is reused below to hold each
            // sector's info bytes.
            System.Buffer.BlockCopy(tBlock, 0, blockdata, 0, tBlock.Length);

            int dataCurrentPos = 0;
            for (int i = 0; i < flashinfo.WSectorsPerBlock; i++)
            {
                IN_P inp = new IN_P();
                inp.Sector = Convert.ToUInt32(blockID * flashinfo.WSectorsPerBlock + i);
                inp.Sectors = 1;
                byte[] inputsize1 = StructToBytes(inp, Marshal.SizeOf(typeof(IN_P)));  //convert the structure to byte   
                tBlock = StructToBytes(si[i], Marshal.SizeOf(typeof(SECTOR_INFO)));

                System.Buffer.BlockCopy(tBlock, 0, outputsize, 0, tBlock.Length);
                // Data goes right after the info bytes, at offset sizeofsi. dataCurrentPos steps
                // by WDataBytesPerSector, so sector i takes the bytes from i times
                // WDataBytesPerSector onward.
                System.Buffer.BlockCopy(blockdata, dataCurrentPos, outputsize, sizeofsi, flashinfo.WDataBytesPerSector);

                int written = SelreFen.OS.Native.DeviceIoControl(GhFile, FMD_IOCTL_WRITESECTOR, inputsize1, 0, outputsize, 0, ref bytesReturned, IntPtr.Zero);
                if (written == 0)
                    return false;

                dataCurrentPos = dataCurrentPos + flashinfo.WDataBytesPerSector;

            }
            return true;
        }

        /// <summary>
        /// Callers pass Marshal.SizeOf of the same struct, so the returned array matches the
        /// struct's marshaled layout.
        /// </summary>
        private static byte[] StructToBytes(object structObj, int size)
        {
            byte[] bytes = new byte[size];
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            // false, because the fresh allocation holds no earlier structure that would need
            // freeing.
            Marshal.StructureToPtr(structObj, structPtr, false);
            Marshal.Copy(structPtr, bytes, 0, size);
            Marshal.FreeHGlobal(structPtr);
            return bytes;
        }

        /// <summary>
        /// Returns null when bytes is shorter than the struct; otherwise only the first
        /// SizeOf(type) bytes are read. The buffers in the shown calls are at least that large.
        /// </summary>
        private static object ByteToStruct(byte[] bytes, Type type)
        {
            int size = Marshal.SizeOf(type);
            if (size > bytes.Length)
            {
                return null;
            }

            IntPtr structPtr = Marshal.AllocHGlobal(size);
            //Copy from byte array to the pointer 
            Marshal.Copy(bytes, 0, structPtr, size);

            //win ce need to specify the type
            object obj = Marshal.PtrToStructure(structPtr, type);
            Marshal.FreeHGlobal(structPtr);
            return obj;
        }

        /// <summary>
        /// Reports the block as unusable when the handle is invalid or bit 0x02 of the returned
        /// 32-bit status is set; any other status counts as usable.
        /// </summary>
        private static bool IsBlockUnUsable(IntPtr GhFile, UInt32 BlockID)
        {
            uint bbt;
            uint IsBBT;

            byte[] p_bb = new byte[4];
            byte[] output = new byte[4];
            int bytesReturned = 0;
            if (GhFile == System.IntPtr.Zero || GhFile == SelreFen.OS.Native.INVALID_HANDLE_VALUE)
            {
                return true;
            }
            p_bb = BitConverter.GetBytes(BlockID);
            int result = SelreFen.OS.Native.DeviceIoControl(GhFile, FMD_IOCTL_GETBLOCKSTATUS, p_bb, 0, output, 0, ref bytesReturned, IntPtr.Zero);

            bbt = BitConverter.ToUInt32(output, 0);
            IsBBT = bbt & 0x02;
            if (IsBBT != 0)
                return true;
            return false;
        }
        #endregion
        #region Structs

        /// <summary>
        /// Field order and types fix the marshaled layout, 16 bytes, that GetFlashInfo converts.
        /// Reordering the fields changes which driver bytes map to which value.
        /// </summary>
        public struct FLASH_INFO
        {
            uint flashType;
            uint dwNumBlocks;
            uint dwBytesPerBlock;
            ushort wSectorsPerBlock;
            ushort wDataBytesPerSector;


            public uint FlashType
            {
                get { return this.flashType; }
                set { this.flashType = value; }
            }
            public uint DwNumBlocks
            {
                get { return this.dwNumBlocks; }
                set { this.dwNumBlocks = value; }
            }
            public uint DwBytesPerBlock
            {
                get { return this.dwBytesPerBlock; }
                set { this.dwBytesPerBlock = value; }
            }
            public ushort WSectorsPerBlock
            {
                get { return this.wSectorsPerBlock; }
                set { this.wSectorsPerBlock = value; }
            }
            public ushort WDataBytesPerSector
            {
                get { return this.wDataBytesPerSector; }
                set { this.wDataBytesPerSector = value; }
            }

        }

        /// <summary>
        /// Marshals to 8 bytes; WriteToBlock uses that size as the offset where sector data begins
        /// in its buffer.
        /// </summary>
        public struct SECTOR_INFO
        {
            uint dwReserved1;
            byte bOEMReserved;
            byte bBadBlock;
            ushort wReserved2;


            public uint DwReserved1
            {
                get { return this.dwReserved1; }
                set { this.dwReserved1 = value; }
            }
            public byte BOEMReserved
            {
                get { return this.bOEMReserved; }
                set { this.bOEMReserved = value; }
            }
            public byte BBadBlock
            {
                get { return this.bBadBlock; }
                set { this.bBadBlock = value; }
            }
            public ushort WReserved2
            {
                get { return this.wReserved2; }
                set { this.wReserved2 = value; }
            }
        }

        /// <summary>
        /// Request for sector read and write: a starting sector and a sector count, which
        /// WriteToBlock always sets to 1.
        /// </summary>
        public struct IN_P
        {
            uint sector;
            uint sectors;


            public uint Sector
            {
                get { return this.sector; }
                set { this.sector = value; }
            }
            public uint Sectors
            {
                get { return this.sectors; }
                set { this.sectors = value; }
            }
        }

        #endregion
    }
}
