/*
 * Runs the main board's power-on self test. PowerOnDiagnosis registers five DiagnosisItem entries
 * and executes them in list order, adding each active exception to ExceptionManager and removing
 * each inactive one by error code. Four callbacks each check one thing: SD card total size through
 * GetDiskFreeSpaceEx, SD read/write through a copy to the card and back with MD5 comparison, and
 * WLAN and Bluetooth by a non-empty version string. Each callback stores a SingleDiagnosisResult
 * on its item. Item 12 is registered last, and its callback reads ExceptionManager for codes 101
 * and 102, which the loop fills from the earlier results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using SelreFen.Application.ExceptionV2;
using SelreFen.OS;
using SelreFen.Conversion;
using ALVENEX.Resources;
using ALVENEX.Core;

namespace ALVENEX.Diagnosis
{
    public class MainBoardPowerOnDiagnosis
    {
        /// <summary>
        /// 所有的开机诊断项列表
        /// </summary>
        static List<IDiagnosisable> _diagItems = new List<IDiagnosisable>();

        /// <summary>
        /// 开机诊断
        /// 开机诊断需要检验的项目：SD卡（容量、读写）、WLAN（固件）、蓝牙（固件）、主板
        /// </summary>
        public static void PowerOnDiagnosis()
        {
            // Fills the static item list before the loop reads it.
            InitialItems();

            // Any exception from an item or from ExceptionManager ends the loop silently, so the
            // items after the failing one do not run.
            try
            {
                foreach (var item in _diagItems)
                {
                    IDiagnosisResult result = item.Execute();

                    // Results that are neither single nor multi results are ignored.
                    if (result is SingleDiagnosisResult)//如果是单诊断源诊断结果
                    {
                        SingleDiagnosisResult diagnosisResult = result as SingleDiagnosisResult;

                        // A null Exception leaves ExceptionManager unchanged for this item.
                        if (diagnosisResult.Exception != null)
                        {
                            // An active exception is recorded, and an inactive one removes any
                            // earlier record with the same ErrorCode, so a check that now passes
                            // clears its old fault.
                            if (diagnosisResult.Exception.Active)
                                ExceptionManager.Add(diagnosisResult.Exception);
                            else
                                ExceptionManager.Remove(diagnosisResult.Exception.ErrorCode);
                        }
                    }
                    else if (result is MultiDiagnosisResult)//如果是多诊断源诊断结果
                    {
                        MultiDiagnosisResult diagnosisResult = result as MultiDiagnosisResult;

                        if (diagnosisResult.Exceptions != null)
                        {
                            foreach (TException exception in diagnosisResult.Exceptions)
                            {
                                // Null entries in a multi result are skipped.
                                if (exception != null)
                                {
                                    if (exception.Active)
                                        ExceptionManager.Add(exception);
                                    else
                                        ExceptionManager.Remove(exception.ErrorCode);
                                }
                            }
                        }
                    }
                }
            }
            catch
            { }
        }
                
        /// <summary>
        /// SD卡容量/SD卡读写/WLan/蓝牙/主板 这五个诊断项.
        /// </summary>
        static void InitialItems()
        {
            // Each item's code here matches the code its callback puts in its TException.
            _diagItems.Add(new DiagnosisItem(BoardType.MainBoard, 101, 10000, SD_ExistItemCallback));
            _diagItems.Add(new DiagnosisItem(BoardType.MainBoard, 102, 10000, SD_NormalItemCallback));
            _diagItems.Add(new DiagnosisItem(BoardType.MainBoard, 103, 10000, Wifi_ItemCallback));
            _diagItems.Add(new DiagnosisItem(BoardType.MainBoard, 104, 10000, Ble_ItemCallback));
            // Must stay after items 101 and 102, because its callback looks up their codes in
            // ExceptionManager.
            _diagItems.Add(new DiagnosisItem(BoardType.MainBoard, 12, 10000, SystemBoardItemCallback));
        }

        //---------------------------------------------------------------
        #region 用来获取MD5的方法

        /// <summary>
        /// 获取指定路径下文件的MD5值.
        /// </summary>
        /// <param name="path">文件路径.</param>
        /// <param name="eachReadLength">每次读取的文件长度.</param>
        /// <returns>文件的md5内容.</returns>
        private static string GetMD5String(string path, int eachReadLength)
        {
            // Hashes the file in chunks of eachReadLength, feeding full chunks through
            // TransformBlock and the remainder through TransformFinalBlock.
            HashAlgorithm md5 = new MD5CryptoServiceProvider();
            int bytesRead = 0;
            Stream s = File.Open(path, FileMode.Open);

            // Files no longer than one chunk are read and hashed in a single final block; an empty
            // file gives the hash of zero bytes.
            if (eachReadLength < s.Length)
            {
                byte[] buffer = new byte[eachReadLength];
                long offset = 0;

                // Example with a 1 MB chunk: a 2.5 MB file reads at offsets 0 and 1 MB, stops at 2
                // MB because 2 MB > 1.5 MB, and leaves 0.5 MB for the final block. A 2 MB file
                // leaves 0 bytes.
                while (offset <= s.Length - eachReadLength)
                {
                    byte[] bufferOut = new byte[buffer.Length];
                    bytesRead = s.Read(buffer, 0, eachReadLength);
                    // bufferOut only receives a copy of the input; the digest comes from md5.Hash.
                    md5.TransformBlock(buffer, 0, bytesRead, bufferOut, 0);
                    offset += bytesRead;
                }

                //处理结尾差量
                int offsetFinal = (int)(s.Length - offset);
                bytesRead = s.Read(buffer, 0, offsetFinal);
                // The final block must be processed before md5.Hash can be read.
                md5.TransformFinalBlock(buffer, 0, bytesRead);
            }
            else
            {                
                byte[] buffer = new byte[s.Length];
                int offsetFinal = (int)s.Length;
                bytesRead = s.Read(buffer, 0, offsetFinal);
                
                md5.TransformFinalBlock(buffer, 0, offsetFinal); 
            }

            // BitConverter writes hyphen-separated hex pairs; removing the hyphens leaves a
            // 32-character hex string.
            string outString = BitConverter.ToString(md5.Hash).Replace("-", "");
            s.Close();

            return outString;
        }

        #endregion

        //---------------------------------------------------------------
        #region 文件拷贝的方法

        private static void FileCopy(string srcPath, string destPath, int eachReadLength)
        {
            //避免使用File.Copy方法时候出现的不确定性的IOEXcetption
            FileStream src = new FileStream(srcPath, FileMode.Open, FileAccess.Read);
            // OpenOrCreate does not truncate an existing file, so callers delete the destination
            // before copying.
            FileStream des = new FileStream(destPath, FileMode.OpenOrCreate, FileAccess.Write);

            int bytesRead = 0;

            if (eachReadLength < src.Length)
            {
                byte[] buffer = new byte[eachReadLength];
                long offset = 0;

                // Uses the same chunk loop and remainder handling as GetMD5String.
                while (offset <= src.Length - eachReadLength)
                {
                    bytesRead = src.Read(buffer, 0, eachReadLength);
                    des.Write(buffer, 0, eachReadLength);
                    des.Flush();
                    
                    // Keeps the write position equal to the read position after each chunk.
                    des.Position = src.Position;

                    offset += bytesRead;
                }

                //处理结尾差量
                int offsetFinal = (int)(src.Length - offset);
                // Copies the bytes left after the last full chunk.
                bytesRead = src.Read(buffer, 0, offsetFinal);
                des.Write(buffer, 0, offsetFinal);
                des.Flush();
            }
            else
            {
                // Files no larger than one chunk are copied with one read and one write.
                byte[] buffer = new byte[src.Length];
                src.Read(buffer, 0, buffer.Length);
                des.Write(buffer, 0, buffer.Length);
                des.Flush();
            }

            src.Close();
            des.Close();
        }

        #endregion

        //---------------------------------------------------------------

        #region 判断设备是否正常的方法
        //判断wifi固件是否正常
        private static bool IsWifiNormal(string version)
        {
            // Only emptiness is checked, so any non-empty version string passes.
            return !(string.IsNullOrEmpty(version));
        }

        //判断蓝牙固件是否正常
        private static bool IsBluetoothNormal(string SDKVersion)
        {
            return !(string.IsNullOrEmpty(SDKVersion));            
        }

        //判断，sd卡是否正常
        private static bool IsSDCardNormal()
        {            
            //检查SD卡是否可用的方式采用文件的读写，复制，MD5比对的方法实现

            bool result = true;
         
            // With no card directory, result stays true and this read/write check reports normal.
            if (Directory.Exists(@"\Storage_Card"))
            {
                // A fresh GUID file name keeps the test from reusing an existing file in \Temp or
                // on the card.
                string guid = Guid.NewGuid().ToString();

                string srcPath = string.Format(@"{0}\{1}.txt", @"\Temp", guid);

                bool copyToCardOk = false;//the copy to the card kept the hash
                bool copyBackOk = false;//the copy back from the card kept the hash

                if (!File.Exists(srcPath))
                {
                    //如果文件不存在，直接写文件
                    FileStream file = new FileStream(srcPath, FileMode.Create);
                    string s = "SDMemory测试";
                    // The test text is written as UTF-16 bytes.
                    byte[] buff_s = System.Text.Encoding.Unicode.GetBytes(s);
                    file.Write(buff_s, 0, buff_s.Length);
                    file.Close();
                }

                // The test file is far smaller than 1 MB, so the single-read branch of
                // GetMD5String is used.
                string hashOld = GetMD5String(srcPath, 1024 * 1024);//字符串MD5值比较是最快的，不用依次比较每个Byte了

                string desPath = @"\Storage_Card" + @"\" + Path.GetFileName(srcPath);

                // Deleted first because FileCopy opens the destination without truncating it.
                if (File.Exists(desPath))
                {
                    File.Delete(desPath);
                }

                try
                {
                    FileCopy(srcPath, desPath, 1024 * 1024);
                }
                catch
                {
                   // A failed copy to the card deletes both test files, ignoring errors, and fails
                   // the check at once.
                   copyToCardOk = false;
                   try
                   {
                       if (File.Exists(srcPath))
                           File.Delete(srcPath);
                       if (File.Exists(desPath))
                           File.Delete(desPath);
                   }
                   catch
                   { }
                   return false;
                }

                // Hash of the card copy; it serves as the reference for both comparisons below.
                string hashNewSD = GetMD5String(desPath, 1024 * 1024);

                // True only when the card copy hashes the same as the source.
                if (hashOld != hashNewSD)
                    copyToCardOk = false;
                else
                    copyToCardOk = true;

                // The source is deleted so the copy back writes a new file instead of overwriting
                // an existing one.
                if (File.Exists(srcPath))
                {
                    File.Delete(srcPath);
                }

                try
                {
                    FileCopy(desPath, srcPath, 1024 * 1024);
                }
                catch
                {
                    copyBackOk = false;
                }

                hashOld = GetMD5String(srcPath, 1024 * 1024);

                // Compares the copy read back from the card with the card copy's hash, not with
                // the original file.
                if (hashOld != hashNewSD)
                    copyBackOk = false;
                else
                    copyBackOk = true;

                if (File.Exists(srcPath))
                {
                    File.Delete(srcPath);
                }

                if (File.Exists(desPath))
                {
                    File.Delete(desPath);
                }

                // The card passes only if the bytes survived both the copy to the card and the
                // copy back.
                result = copyToCardOk && copyBackOk;
            }

            return result;
        }

        #endregion

        //--------------诊断结果模式---------------------------------

        static bool Wifi_ItemCallback(DiagnosisItem item)
        {
            // A null or empty framework version fails the WLAN check with code 103.
            if (!IsWifiNormal(ALVENEX.Wlan.WIFI.Lrd.WLAN.Entity.GetFrameworkVersion()))
            {
                ushort code = 103;

                TExceptionOption diagnosisOption = SelfTestManager.LogOption;
                string message = string.Format(StringsManager.GetString("DiagnosisALVENEX_103"));
                // The failing result is an active TException with LogOption and the localized
                // message, which PowerOnDiagnosis adds to ExceptionManager.
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code, diagnosisOption, true, message, "", ""));
                return false;
            }
            else
            {
                ushort code = 103;
                // The passing result carries only the code, and PowerOnDiagnosis adds or removes
                // it according to its Active flag.
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        static bool Ble_ItemCallback(DiagnosisItem item)
        {
            string btVersion = string.Empty;
            string stackVersion = string.Empty;
            // Both versions are fetched, but only btVersion decides the result.
            ALVENEX.Wlan.BT.Lrd.BT.Entity.GetStackVersions(ref stackVersion, ref btVersion);

            if (!IsBluetoothNormal(btVersion))
            {
                ushort code = 104;

                TExceptionOption diagnosisOption = SelfTestManager.LogOption;
                string message = string.Format(StringsManager.GetString("DiagnosisALVENEX_104"));
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code, diagnosisOption, true, message, "", ""));

                return false;
            }
            else
            {
                ushort code = 104;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        static bool SD_ExistItemCallback(DiagnosisItem item)
        {
            ulong nCaller = 0;
            ulong nTotal = 0;
            ulong nFree = 0;

            // If the disk query fails, the callback returns false without setting a
            // DiagnosisResult.
            if (!Native.GetDiskFreeSpaceEx(@"\Storage_Card", ref nCaller, ref nTotal, ref nFree))
                return false;

            // 6442450944 is 6 × 1024³ bytes, so a card whose total size is under 6 GiB fails with
            // code 101; an 8 GB card passes.
            bool diagno = nTotal < 6442450944;

            ushort code = 101;

            if (diagno)
            {
                TExceptionOption diagnosisOption = SelfTestManager.LogOption;
                string message = StringsManager.GetString("DiagnosisALVENEX_101");
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code, diagnosisOption, true, message, "", ""));

                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        static bool SD_NormalItemCallback(DiagnosisItem item)
        {
            if (!IsSDCardNormal())
            {
                ushort code = 102;

                TExceptionOption diagnosisOption = SelfTestManager.LogOption;
                string message = string.Format(StringsManager.GetString("DiagnosisALVENEX_102"));
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code, diagnosisOption, true, message, "", ""));

                return false;
            }
            else
            {
                ushort code = 102;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        static bool SystemBoardItemCallback(DiagnosisItem item)
        {
            // Only the SD results 101 and 102 count toward the board fault; WLAN and Bluetooth do
            // not.
            ushort[] diagnoeis = { 101, 102 };

            ushort code = 12; //主板异常
            string abnormalList = string.Empty;

            foreach (ushort i in diagnoeis)
            {
                // A non-null result means that code is currently recorded in ExceptionManager.
                if (ExceptionManager.Find(i) != null)
                {
                    // Codes are space-separated with a trailing space, for example "101 102 ", and
                    // inserted into the DiagnosisALVENEX_012 text.
                    abnormalList += i + " ";//异常码用空格分割
                }
            }

            if (!string.IsNullOrEmpty(abnormalList))//异常码不为空
            {
                // The board fault uses DiagnosisOption, while the other items use LogOption.
                TExceptionOption diagnosisOption = SelfTestManager.DiagnosisOption;
                // The code list fills the placeholder in the DiagnosisALVENEX_012 text.
                string message = string.Format(StringsManager.GetString("DiagnosisALVENEX_012"), abnormalList);

                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code, diagnosisOption, true, message, "", ""));

                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }
    }
}
