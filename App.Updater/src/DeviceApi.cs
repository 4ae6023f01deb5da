/*
 * Serial-port device access and the bootloader exchange used to flash the controller firmware.
 * IWare wraps the base iDevice's Client with raw read, write and buffer calls. LoadFirmware drives
 * a fixed sequence over that client: an optional Update/! handshake, a ? version query, a # erase,
 * a single write of the whole image, then a 7-byte CRC reply checked against GetLocalCRC. Each
 * step has its own timeout and throws an IWareException with a step code. The catch records the
 * code and text in Message, the finally closes the port, and LoadEvent is then set so that a
 * thread waiting in Controller.UpdateByCommand can continue.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SelreFen.Comm.Core;
using SelreFen.Comm.Device;
using SelreFen.Comm.Dispatcher;
using SelreFen.CRC;
using SelreFen.OS;
using System.IO.Ports;
using System.Threading;
using SelreFen.Protocols.CppiV3;
using ALVENEX.Core;

namespace App.Updater
{
    /// <summary>
    /// Value type: assignment copies both code and text, and the default has code 0 and a null
    /// message. ToString gives code,message, for example 4,CRC error.
    /// </summary>
    public struct ErrorMessage
    {
        public int ErrorCode;
        public string Message;

        public override string ToString()
        {
            return string.Format("{0},{1}", this.ErrorCode, Message);
        }
    }

    class IWare : iDevice
    {
        /// <summary>
        /// Written only by LoadFirmware's catch, so earlier values remain after a later load
        /// succeeds.
        /// </summary>
        public ErrorMessage Message = new ErrorMessage();
        /// <summary>
        /// Starts unsignaled and resets itself after releasing one waiter; LoadFirmware sets it
        /// once per call, after closing the port.
        /// </summary>
        public AutoResetEvent LoadEvent = new AutoResetEvent(false);
        #region Constructor
        public IWare(string portName)
            : base(portName, 115200, Parity.None, 8, StopBits.Two)//Using default baudRate, Parity, DataBits and StopBit. 
        {
        }

        public IWare(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
            : base(portName, baudRate, parity, dataBits, stopBits)
        {
        }
        #endregion

        #region Properties

        public bool IsOpen
        {
            get
            {
                return Client.IsOpen;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating the write timeout for this <see cref="IWare"/>.
        /// </summary>
        /// <value>The write timeout value, in milliseconds.</value>
        public int WriteTimeout
        {
            get
            {
                // Reaches the serial port under Client; if Client is not a SerialClient, the
                // as-cast gives null and the access throws NullReferenceException.
                return (Client as SerialClient).Client.WriteTimeout;
            }
            set
            {
                (Client as SerialClient).Client.WriteTimeout = value;
            }
        }

        public int Available
        {
            get
            {
                return Client.Available;
            }
        }
        #endregion

        #region Methods
        public void DiscardInBuffer()
        {
            Client.DiscardInputBuffer();
        }

        public void DiscardOutBuffer()
        {
            Client.DiscardOutputBuffer();
        }

        protected byte ReadByte()
        {
            return Client.ReadByte();
        }

        protected int Read(byte[] buffer, int offset, int size)
        {
            return Client.Read(buffer, offset, size);
        }

        protected void Write(string data)
        {
            byte[] buffer = Encoding.ASCII.GetBytes(data);
            Client.Write(buffer);
        }

        protected void Write(byte[] buffer, int offset, int size)
        {
            Client.Write(buffer, offset, size);
        }

        /// <summary>
        /// Reads the byte count Available reports at that moment and decodes it as ASCII. Returns
        /// an empty string, never null, when nothing is waiting, which the polling loops rely on
        /// when they call IndexOf.
        /// </summary>
        public string ReadExisting()
        {
            if (Client.Available > 0)
            {
                byte[] buffer = new byte[Client.Available];
                Client.Read(buffer, 0, buffer.Length);
                return Encoding.ASCII.GetString(buffer, 0, buffer.Length);
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Checksum of the image with a region skipped: the first 255 bytes plus everything from
        /// offset 4352 to the end. A missing file returns 0.
        /// </summary>
        public static ushort GetLocalCRC(string fileName)
        {
            if (!System.IO.File.Exists(fileName))
                return 0x00;
            
            System.IO.FileStream fs = System.IO.File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, buffer.Length);
            fs.Close();

            CRCEntity crc = new CRCEntity(CRCCoding.GB);

            // For example, a 10000-byte file gives 10000 - 4352 + 255 = 5903 bytes. Files shorter
            // than 4352 bytes make the size or the second copy invalid and throw.
            byte[] fileBin = new byte[buffer.Length - 4352 + 255];
            Array.Copy(buffer, 0, fileBin, 0, 255);
            Array.Copy(buffer, 4352, fileBin, 255, buffer.Length - 4352);
            
            // The CRCEntity sum is cast to ushort so it can be compared with the two CRC bytes the
            // board returns.
            ushort crc16 = (ushort)crc.Sum(fileBin);
            return crc16;
        }

        public void Open()
        {
            // Client.Connect opens the port, and Close releases it.
            Client.Connect();
        }

        public void Close()
        {
            Client.Close();
        }

        public bool LoadFirmware(string fileName)
        {
            // Convenience overload that always performs the Update/! handshake.
            return LoadFirmware(fileName, true);
        }

        public bool LoadFirmware(string fileName, bool isNeedHandShake)
        {
            // Stays true unless the catch runs; every failure below is raised as an exception.
            bool success = true;
            try
            {
                if (!System.IO.File.Exists(fileName))
                {
                    Log.WriteLine("IWare Exception", "File not found.");
                    throw new IWareException("File not found.");
                }
                // Each wait loop restarts this clock, so every step gets its own limit instead of
                // sharing one budget.
                System.DateTime waitStart = System.DateTime.Now;
                if (isNeedHandShake)
                {
                    // Resends Update with a 1 ms sleep between tries until a reply contains !, and
                    // gives up with code 1 after 5 seconds.
                    while (true)
                    {
                        //send Update
                        Write("Update\r\n");
                        Thread.Sleep(1);
                        //receive !
                        string strRead = ReadExisting();
                        if (strRead.IndexOf("!") != -1)
                        {
                            Log.WriteLine("IWare", "Received."+strRead);
                            Log.WriteLine("IWare", "firmware update: Handshake done.");
                            break;
                        }
                        if ((System.DateTime.Now - waitStart).TotalSeconds > 5)
                        {
                            Log.WriteLine("IWare", "firmware update: Handshake timeout.");
                            throw new IWareException(1, "Handshake timeout." );
                        }
                    }
                }


                // Asks the bootloader for its version. The reply is polled every 100 ms for up to
                // 5 seconds, and replies that do not match are only logged.
                Write("?\r\n");
                Thread.Sleep(100);

                waitStart = System.DateTime.Now;
                while (true)
                {
                    Thread.Sleep(100);
                    System.Windows.Forms.Application.DoEvents();
                    //receive SS.ss
                    string strRead = ReadExisting();
                    if (!string.IsNullOrEmpty(strRead))
                    {
                        // Because | splits the whole pattern, the test passes when the text has an
                        // uppercase V on its first line, or when it ends in lowercase v followed
                        // by digits such as v01.02.
                        if (System.Text.RegularExpressions.Regex.IsMatch(strRead, "^.*V|v\\d{2}.\\d{2}$"))
                        {
                            Log.WriteLine("IWare", "firmware update:Handshake Successfull.");
                            Log.WriteLine("IWare", string.Format("Bootloader:{0}", strRead));
                            break;
                        }
                        else
                        {
                            Log.WriteLine("IWare", string.Format("Bootloader Unkow:{0}", strRead));
                        }
                    }
                    if ((System.DateTime.Now - waitStart).TotalSeconds > 5)
                    {
                        Log.WriteLine("IWare", "firmware update:Handshake Failed.");
                        throw new IWareException(2, "Handshake Failed.");
                    }
                }

                Thread.Sleep(200);

                // Erase command: the board answers with # when done, and the wait fails with code
                // 3 after 5 seconds.
                Write("#\r\n");
                waitStart = System.DateTime.Now;
                while (true)
                {
                    Thread.Sleep(100);
                    System.Windows.Forms.Application.DoEvents();
                    //receive #
                    string strRead = ReadExisting();
                    if (strRead.IndexOf("#") != -1)
                    {
                        Log.WriteLine("IWare", "firmware update: Chip erased done.");
                        break;
                    }
                    if ((System.DateTime.Now - waitStart).TotalSeconds > 5)
                    {
                        Log.WriteLine("IWare", "firmware update: Chip erased timeout.");
                        throw new IWareException(3, "Erase chip failed.");
                    }
                }

                // The whole image is loaded into memory and sent in one Write call.
                System.IO.FileStream fs = System.IO.File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                byte[] binBuffer = new byte[fs.Length];
                fs.Read(binBuffer, 0, binBuffer.Length);
                fs.Close();

                Thread.Sleep(500);
                DiscardInBuffer();
                DiscardOutBuffer();
                // The timeout in ms is a fifth of the byte count, so a 100000-byte image gets
                // 20000 ms for the write.
                WriteTimeout = binBuffer.Length / 5;

                DateTime timeStart = DateTime.Now;
                Write(binBuffer, 0, binBuffer.Length);
                TimeSpan total = DateTime.Now - timeStart;
                Log.WriteLine("IWare", "firmware update: Write file-stream done.");
                Thread.Sleep(1000);

                waitStart = System.DateTime.Now;
                List<byte> bufferCRC = new List<byte>();
                // Collects bytes until at least 7 have arrived or 10 seconds pass; it polls
                // without sleeping and calls DoEvents between polls.
                while (true)
                {
                    while (Available > 0)
                    {
                        byte c = ReadByte();
                        bufferCRC.Add(c);
                    }
                    if (bufferCRC.Count >= 7 || (System.DateTime.Now - waitStart).TotalSeconds > 10)
                    {
                        Log.WriteLine("IWare", "firmware update: CRC buffer received.");
                        Log.WriteLine("IWare", "CRC buffer:" + BitConverter.ToString(bufferCRC.ToArray(), 0));
                        break;
                    }
                    System.Windows.Forms.Application.DoEvents();
                }
                // Expected frame: an unchecked byte 0, AA 55, CRC high byte, CRC low byte, 55 AA;
                // any bytes beyond the seventh are ignored. Bytes 3 and 4 form the board CRC, so
                // 0x12 and 0x34 give 0x1234. A short or differently framed reply throws code 5.
                if (bufferCRC.Count >= 7 && bufferCRC[1] == 0xAA && bufferCRC[2] == 0x55 && bufferCRC[5] == 0x55 && bufferCRC[6] == 0xAA)
                {
                    ushort crcFile = GetLocalCRC(fileName);
                    ushort crcBoard = (ushort)((bufferCRC[3] << 8) | bufferCRC[4]);

                    // A mismatch with the local checksum throws code 4.
                    if (crcFile != crcBoard)
                    {
                        Log.WriteLine("IWare", "firmware update: CRC error.");
                        throw new IWareException(4, "CRC error.");
                    }
                    else
                    {
                        Log.WriteLine("IWare", "firmware update: CRC okay.");
                    }
                }
                else
                {
                    Log.WriteLine("IWare", "firmware update: CRC buffer error.");
                    throw new IWareException(5, "error.");
                }
            }
            catch (Exception ex)
            {
                // An IWareException keeps its step code (1 to 5 here, 0 for the file-not-found
                // case); any other exception becomes code 100.
                if (ex is IWareException)
                {
                    IWareException wareException = ex as IWareException;
                    Message.ErrorCode = wareException.ExceptionCode;
                    Message.Message = wareException.Message;
                }
                else
                {
                    Message.ErrorCode = 100;
                    Message.Message = ex.Message;
                }
                Log.WriteLine("IWare", ex.Message);
                Log.WriteLine("IWare StackTrace", ex.StackTrace);
                success = false;
            }
            finally
            {
                // Runs after both success and failure, so the port is closed before LoadEvent is
                // set.
                Close();
                Log.WriteLine("IWare", "Closed.");
            }
            // Reached after both success and a caught failure, which releases a thread blocked in
            // UpdateByCommand.
            LoadEvent.Set();
            return success;
        }
        #endregion
    }


    /// <summary>
    /// Exception that carries an integer step code alongside its message.
    /// </summary>
    class IWareException : Exception
    {
        /// <summary>
        /// Each constant holds the integer value of an ErrorCode member.
        /// </summary>
        public const int HAND_SHAKE_FAILED = (int)ErrorCode.V2Loader_HandShake_Failed;
        public const int SOFT_RESET_FAILED = (int)ErrorCode.V2Loader_SoftReset_Faield;
        public const int CHANGE_BAUD_RATE_FAILED = (int)ErrorCode.V2Loader_ChangeBaudrate_Failed;
        public const int ERASE_FLASH_FAILED = (int)ErrorCode.V2Loader_EraseFlash_Failed;
        public const int DOWNLOAD_IVT_FAILED = (int)ErrorCode.V2Loader_LoadIvt_Failed;
        public const int DOWNLOAD_FLASH_FAILED = (int)ErrorCode.V2Loader_LoadFalshCode_Failed;
        public const int GET_CRC_FAILED = (int)ErrorCode.V2Loader_GetCRC_Failed;
        public const int CRC_FAILED = (int)ErrorCode.V2Loader_CRCCheck_Failed;
        public const int COMPLETE_FAILED = (int)ErrorCode.V2Loader_SetFinishFlag_Failed;

        /// <summary>
        /// Stays 0 when the message-only constructor is used.
        /// </summary>
        int exceptionCode = 0;

        public IWareException(String message)
            : base(message)
        {
        }

        public IWareException(int code, String message)
            : base(message)
        {
            exceptionCode = code;
        }

        public int ExceptionCode
        {
            get { return exceptionCode; }
            set { exceptionCode = value; }
        }
    }


    /// <summary>
    /// Message-only exception with no code.
    /// </summary>
    class IBoardException : Exception
    {
        public IBoardException(String message)
            : base(message)
        {
        }
    }
}
