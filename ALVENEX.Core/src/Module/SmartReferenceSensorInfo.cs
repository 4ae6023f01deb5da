/*
 * Holds the identity and calibration coefficients of a smart reference probe and converts them to
 * and from a byte image. Datagram builds the version-1 image: a 4-byte CRC32 followed by the
 * 129-byte body from GetDatagramWithoutCRC, 133 bytes in all. VersionGram gives the separate
 * 2-byte version word. The public TryParse reads that version word, looks up its layout in
 * VersionsInfo and hands the datagram position to the private TryParse. The private TryParse
 * decodes each field, accepts only sensor types 1 and 2, and recomputes the CRC over a
 * re-serialised body. Equals compares the stored fields, ignoring case in the text fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using SelreFen.Conversion;
using SelreFen.CRC;
using SelreFen.Application.Core;

namespace ALVENEX.Core.Module
{
    /// <summary>
    /// 智能参考智能探头的信息
    /// </summary>
    public class SmartReferenceSensorInfo
    {
        /// <summary>
        /// Passed as the byte-order flag to every IBitConverter call, on writing and reading alike,
        /// so both sides agree on the order of multi-byte numbers.
        /// </summary>
        private const bool IsLittleEndian = false;

        /// <summary>
        /// New instances take this version. Only version 1 has a layout in Datagram,
        /// GetDatagramWithoutCRC, VersionsInfo and the parser; any other version gives empty byte
        /// arrays.
        /// </summary>
        public static UInt16 CurrentVersion = 1;

        private UInt16 version = CurrentVersion;
        public UInt16 Version
        {
            get { return version; }
            set { version = value; }
        }

        private Int32 address = 0x10;
        /// <summary>
        /// 内存(Flash或EEPROM)的起始地址(不作存储)
        /// </summary>
        public Int32 Address
        {
            get { return address; }
            set { address = value; }
        }

        private Byte sensorType = 0x00;
        public Byte SensorType
        {
            get { return sensorType; }
            set { sensorType = value; }
        }

        private String name = String.Empty;
        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        private String sn = String.Empty;
        public String SN
        {
            get { return sn; }
            set { sn = value; }
        }

        private String note = String.Empty;
        public String Note
        {
            get { return note; }
            set { note = value; }
        }

        private DateTimeEx date = new DateTimeEx();
        public DateTimeEx Date
        {
            get { return date; }
            set { date = value; }
        }

        /// <summary>
        /// A new instance defaults to 365; the value is stored as 2 bytes in the image.
        /// </summary>
        private UInt16 _indateDays = 365;
        public UInt16 IndateDays
        {
            get { return _indateDays; }
            set { _indateDays = value; }
        }

        private Double r0 = 0;
        public Double R0_Rtp
        {
            get { return r0; }
            set { r0 = value; }
        }

        private Double a = 0;
        public Double A
        {
            get { return a; }
            set { a = value; }
        }

        private Double b = 0;
        public Double B
        {
            get { return b; }
            set { b = value; }
        }

        private Double c = 0;
        public Double C
        {
            get { return c; }
            set { c = value; }
        }

        private Double d = 0;
        public Double D
        {
            get { return d; }
            set { d = value; }
        }

        private Double a4 = 0;
        public Double A4
        {
            get { return a4; }
            set { a4 = value; }
        }

        private Double b4 = 0;
        public Double B4
        {
            get { return b4; }
            set { b4 = value; }
        }

        private Double w660_323 = 0;
        public Double W660_323
        {
            get { return w660_323; }
            set { w660_323 = value; }
        }

        /// <summary>
        /// TMin and TMax are Single, 4 bytes each in the image, unlike the 8-byte Double
        /// coefficients.
        /// </summary>
        private Single tMin = 0;
        public Single TMin
        {
            get { return tMin; }
            set { tMin = value; }
        }

        private Single tMax = 0;
        public Single TMax
        {
            get { return tMax; }
            set { tMax = value; }
        }

        private Byte lrType = 0;
        /// <summary>
        /// 量程类型: Range 0 - R Range 1 - mv
        /// </summary>
        public Byte LRType
        {
            get { return lrType; }
            set { lrType = value; }
        }

        private Byte hrType = 0;
        /// <summary>
        /// 保留位: 0
        /// </summary>
        public Byte HRType
        {
            get { return hrType; }
            set { hrType = value; }
        }

        /// <summary>
        /// Set by the parser from the first 4 bytes of the datagram. Datagram ignores it and always
        /// computes a fresh CRC.
        /// </summary>
        private UInt32 crcCode = 0x00;
        public UInt32 CRCCode
        {
            get { return (crcCode); }
            set { crcCode = value; }
        }

        /// <summary>
        /// Encodes only Version in 2 bytes. It is not part of Datagram; the public TryParse expects
        /// it at the start of the stored image, FirstPartIndex bytes before the datagram.
        /// </summary>
        public Byte[] VersionGram
        {
            get
            {
                return IBitConverter.GetBytes(Version, IsLittleEndian);
            }
        }

        public Byte[] Datagram
        {
            get
            {
                // Version-1 layout is the CRC32 of the body in 4 bytes, then the 129-byte body,
                // 133 bytes in all; any other version yields an empty array.
                List<Byte> result = new List<byte>();

                switch (Version)
                {
                    case 0x000001:
                        {
                            Byte[] crcBytes = GetDatagramWithoutCRC();
                            UInt32 crc = CheckCrc(crcBytes);

                            result.AddRange(IBitConverter.GetBytes(crc, IsLittleEndian));
                            result.AddRange(crcBytes);

                            break;
                        }
                    default:
                        break;
                }
                return result.ToArray();
            }
        }

        /// <summary>
        /// 返回不带CRC字段的数据包
        /// </summary>
        /// <returns></returns>
        public Byte[] GetDatagramWithoutCRC()
        {
            List<Byte> result = new List<byte>();

            switch (Version)
            {
                case 0x00001:
                    {
                        // Body offsets are: type 0, Name 1-16, SN 17-32, year 33-34, month 35, day
                        // 36, IndateDays 37-38, Note 39-54, TMin 55-58, TMax 59-62, eight doubles
                        // 63-126, LRType 127 and HRType 128. The parser reads the same fields 4
                        // bytes further on, past the CRC.
                        result.Add(SensorType);
                        //序列号16字节
                        Byte[] nameArray = new Byte[16];
                        // Text fields are UTF-8, cut to at most 16 bytes on a character boundary
                        // and zero-padded.
                        Byte[] tmpArray = Encoding.UTF8.GetBytes(Name);
                        Array.Copy(tmpArray, 0, nameArray, 0, Utf8CutLength(tmpArray, nameArray.Length));
                        result.AddRange(nameArray);

                        //产品编号  16字节
                        Byte[] snArray = new Byte[16];
                        tmpArray = Encoding.UTF8.GetBytes(SN);
                        Array.Copy(tmpArray, 0, snArray, 0, Utf8CutLength(tmpArray, snArray.Length));
                        result.AddRange(snArray);

                        // The year is written as a 2-byte signed short; month and day are each cut
                        // to a single byte.
                        result.AddRange(IBitConverter.GetBytes((short)Date.Year, IsLittleEndian));
                        result.Add((byte)Date.Month);
                        result.Add((byte)Date.Day);

                        result.AddRange(IBitConverter.GetBytes(IndateDays, IsLittleEndian));

                        Byte[] noteArray = new Byte[16];
                        tmpArray = Encoding.UTF8.GetBytes(Note);
                        Array.Copy(tmpArray, 0, noteArray, 0, Utf8CutLength(tmpArray, noteArray.Length));
                        result.AddRange(noteArray);

                        result.AddRange(IBitConverter.GetBytes(tMin, IsLittleEndian));
                        result.AddRange(IBitConverter.GetBytes(tMax, IsLittleEndian));

                        result.AddRange(IBitConverter.GetBytes(R0_Rtp, IsLittleEndian));
                        result.AddRange(IBitConverter.GetBytes(A, IsLittleEndian));
                        result.AddRange(IBitConverter.GetBytes(B, IsLittleEndian));
                        result.AddRange(IBitConverter.GetBytes(C, IsLittleEndian));
                        result.AddRange(IBitConverter.GetBytes(D, IsLittleEndian));

                        result.AddRange(IBitConverter.GetBytes(A4, IsLittleEndian));
                        result.AddRange(IBitConverter.GetBytes(B4, IsLittleEndian));

                        result.AddRange(IBitConverter.GetBytes(W660_323, IsLittleEndian));

                        result.Add(LRType);
                        result.Add(HRType);

                        break;
                    }

                default:
                    break;
            }

            return result.ToArray();
        }

        /// <summary>
        /// Returns how many leading bytes fit in max without splitting a UTF-8 character, stepping
        /// back while the byte at the cut is a continuation byte (10xxxxxx). Example: 15 ASCII
        /// bytes followed by a 3-byte character is 18 bytes with max 16. bytes[16] is a
        /// continuation byte and bytes[15] is the lead byte, so 15 bytes are kept and the last pad
        /// byte stays zero.
        /// </summary>
        private static Int32 Utf8CutLength(Byte[] bytes, Int32 max)
        {
            if (bytes.Length <= max)
                return bytes.Length;
            Int32 len = max;
            while (len > 0 && (bytes[len] & 0xC0) == 0x80)
                len--;
            return len;
        }

        /// <summary>
        /// crc32校验 
        /// </summary>
        /// <param name="datas"></param>
        /// <returns></returns>
        public static UInt32 CheckCrc(byte[] datas)
        {
            // CRC-32 computed by the library's CRCEntity over the whole array, then cast to
            // UInt32.
            CRCEntity crcEntity = new CRCEntity(CRCCoding.CRC32);
            return (UInt32)crcEntity.Sum(datas);
        }

        /// <summary>
        /// 数据包的解析函数
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static SmartReferenceSensorInfo Parse(Byte[] data, Int32 index)
        {
            SmartReferenceSensorInfo result;
            // Goes straight to the version-1 decoder, so index must point at the CRC, not at a
            // version word. Returns null on any failure.
            if (TryParse(data, index, (ushort)1, out result))
                return result;

            return null;
        }
        /// <summary>
        ///  数据包的解析函数
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        /// <param name="sensorInfo"></param>
        /// <returns></returns>
        public static bool TryParse(Byte[] data, Int32 index, out SmartReferenceSensorInfo sensorInfo)
        {
            sensorInfo = null;
            // Fails on null data or on an index past the end; otherwise the version word is read
            // at index.
            if (data == null || index >= data.Length)
                return false;

            UInt16 version = IBitConverter.ToUInt16(data, index, IsLittleEndian);

            // Versions without an entry in VersionsInfo are rejected before any field is decoded.
            if (!VersionsInfo.Keys.Contains(version))
                return false;

            // Skips the head: for version 1 the datagram begins 16 bytes after the version word.
            return TryParse(data, index + VersionsInfo[version].FirstPartIndex,
                version, out sensorInfo);


        }

        /// <summary>
        /// Describes a stored image: the head holding the version runs from HeadIndex to
        /// FirstPartIndex, and the datagram from FirstPartIndex to TotalLength. For version 1 that
        /// is 16 head bytes and a 211-byte first part, of which Datagram fills the first 133.
        /// </summary>
        public class StorageInfo
        {
            public Int32 HeadIndex { get; private set; }
            public Int32 FirstPartIndex { get; private set; }
            public Int32 TotalLength { get; private set; }

            public Int32 HeadLength
            {
                get { return FirstPartIndex - HeadIndex; }
            }

            public Int32 FirstPartLength
            {
                get { return TotalLength - FirstPartIndex; }
            }

            public StorageInfo(Int32 length
                , Int32 head
                , Int32 part1
                )
            {
                HeadIndex = head;
                FirstPartIndex = part1;
                TotalLength = length;
            }
        }

        public static Dictionary<UInt16, StorageInfo> VersionsInfo = new Dictionary<UInt16, StorageInfo>
        {
            {
                1
                , new StorageInfo(
                    227
                    , 0
                    , 16
                )
            }
        };

        private static bool TryParse(Byte[] data, Int32 index
            , UInt16 version
            , out SmartReferenceSensorInfo sensorInfo)
        {
            sensorInfo = null;

            // The length test is against the whole array, not from index; it rejects arrays
            // shorter than 227 bytes for version 1. Reads that run past the end from a later index
            // throw inside the try and also return false.
            if (data.Length < VersionsInfo[version].TotalLength)
                return false;

            switch (version)
            {
                case 0x0001:
                    {
                        try
                        {
                            sensorInfo = new SmartReferenceSensorInfo();

                            sensorInfo.CRCCode = IBitConverter.ToUInt32(data, index, IsLittleEndian);

                            sensorInfo.SensorType = data[index + 4];
                            // Only sensor types 1 and 2 are accepted; any other value fails the
                            // parse before the text fields are read.
                            if (sensorInfo.SensorType != 0x01
                                && sensorInfo.SensorType != 0x02)//只能是热敏电阻Rtp或热电偶对极型号
                                return false;
                            //序列号 16字节
                            sensorInfo.name = Encoding.UTF8.GetString(data, index + 5, 16).Trim(new char[] { '\0', '\r', '\n' });
                            //产品编号  16字节
                            sensorInfo.SN = Encoding.UTF8.GetString(data, index + 21, 16).Trim(new char[] { '\0', '\r', '\n' });

                            // The year is read as a 2-byte signed value at +37, the month at +39
                            // and the day at +40.
                            sensorInfo.Date = new DateTimeEx(
                                (int)IBitConverter.ToInt16(data, index + 37, IsLittleEndian),
                                (int)data[index + 39], (int)data[index + 40]);

                            sensorInfo.IndateDays = IBitConverter.ToUInt16(data, index + 41, IsLittleEndian);

                            //测点  16字节
                            sensorInfo.Note = Encoding.UTF8.GetString(data, index + 43, 16).Trim(new char[] { '\0', '\r', '\n' });

                            sensorInfo.TMin = IBitConverter.ToSingle(data, index + 59, IsLittleEndian);
                            sensorInfo.TMax = IBitConverter.ToSingle(data, index + 63, IsLittleEndian);

                            sensorInfo.R0_Rtp = IBitConverter.ToDouble(data, index + 67, IsLittleEndian);
                            sensorInfo.A = IBitConverter.ToDouble(data, index + 75, IsLittleEndian);
                            sensorInfo.B = IBitConverter.ToDouble(data, index + 83, IsLittleEndian);
                            sensorInfo.C = IBitConverter.ToDouble(data, index + 91, IsLittleEndian);
                            sensorInfo.D = IBitConverter.ToDouble(data, index + 99, IsLittleEndian);

                            sensorInfo.A4 = IBitConverter.ToDouble(data, index + 107, IsLittleEndian);
                            sensorInfo.B4 = IBitConverter.ToDouble(data, index + 115, IsLittleEndian);

                            sensorInfo.W660_323 = IBitConverter.ToDouble(data, index + 123, IsLittleEndian);

                            sensorInfo.LRType = data[index + 131];
                            sensorInfo.HRType = data[index + 132];
                        }
                        catch
                        {
                            return false;
                        }

                        // The CRC is checked by re-encoding the decoded fields, not by hashing the
                        // raw bytes. The check passes only if decoding and re-encoding give back
                        // the same 129 bytes. For example, a name that loses a leading CR or LF to
                        // Trim changes those bytes and fails.
                        if (sensorInfo.CRCCode != CheckCrc(sensorInfo.GetDatagramWithoutCRC()))
                        {
                            return false;
                        }

                        return true;
                    }
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Reference equality returns true at once. Otherwise every listed field, CRCCode included,
        /// must match, with Name, SN and Note compared ignoring case. Version, TMin, TMax, LRType
        /// and HRType are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            SmartReferenceSensorInfo info = obj as SmartReferenceSensorInfo;
            if (info == null)
                return false;
            return (info.SensorType == this.SensorType
                && info.Name.Equals(this.Name, StringComparison.OrdinalIgnoreCase)
                && info.SN.Equals(this.SN, StringComparison.OrdinalIgnoreCase)
                && info.Note.Equals(this.Note, StringComparison.OrdinalIgnoreCase)
                && (info.Date.Year == this.Date.Year && info.Date.Month == this.Date.Month && info.Date.Day == this.Date.Day)
                && (info.IndateDays == this.IndateDays)
                && (info.R0_Rtp == this.R0_Rtp) && (info.A == this.A) && (info.B == this.B) && (info.C == this.C) && (info.D == this.D)
                && (info.A4 == this.A4) && (info.B4 == this.B4) && (info.W660_323 == this.W660_323)
                && (info.CRCCode == this.CRCCode));
        }
    }
}
