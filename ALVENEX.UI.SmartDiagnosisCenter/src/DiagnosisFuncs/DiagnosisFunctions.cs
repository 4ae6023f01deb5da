/*
 * Runs single-item hardware self-tests. Each public method reads one measurement or error flag
 * from the main-board ADC, the controller's live data, the electric board or the wireless stacks,
 * and sets status 1 for a pass or 0 for a fail. It stores a new ComplexType holding the value or
 * text, that status and a UTC timestamp in the matching slot of the caller's StatesOfSystem, then
 * returns it from that slot. Most numeric checks pass only strictly inside a window taken from
 * DiagnosisParams. The electric-board channel checks first select a diagnosis item with
 * SetItemDiagnosis and sleep five seconds before reading channel A or B. The SD card check writes
 * a small temporary file, copies it to the card and back with FileCopy, and compares MD5 strings
 * from GetMD5String at each step.
 */
using System;
using System.IO;
using ALVENEX.Core.Diagnosis;
using ALVENEX.Core.Platform;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.UI.SmartDiagnosisCenter.NewTypes;
using SelreFen.OS;

namespace ALVENEX.UI.SmartDiagnosisCenter.DiagnosisFuncs
{
    /// <summary>
    ///     诊断功能类
    /// </summary>
    public class DiagnosisFunctions
    {
        /// <summary>
        /// Milliseconds slept after a successful SetItemDiagnosis call before a channel PV is read.
        /// Twenty methods here use it, at most once per call. Running all of them with every
        /// command accepted therefore blocks the calling thread for at least 20 × 5000 ms = 100 s.
        /// </summary>
        private const int ELECTRIC_WAIT_TIME = 5000;

        /// <summary>
        ///     获取MD5值
        /// </summary>
        /// <param name="path"></param>
        /// <param name="eachReadLength"></param>
        /// <returns></returns>
        private static string GetMD5String(string path, int eachReadLength)
        {
            // Feeds the file to MD5 in pieces of at most eachReadLength bytes, so memory stays at
            // one chunk whatever the file size. StateOfSDCard calls it with 1024 * 1024 on the
            // local file, on the card copy and on the read-back copy, and compares the returned
            // strings for equality.
            System.Security.Cryptography.HashAlgorithm hashAlgorithm =
                new System.Security.Cryptography.MD5CryptoServiceProvider();
            int bytesRead = 0;
            // File.Open with only a mode requests read-write access with no sharing, so the file
            // must be writable and not held open elsewhere. A missing file throws
            // FileNotFoundException, and nothing in this method catches it.
            Stream fs = File.Open(path, FileMode.Open);
            byte[] buf;
            // Chunked hashing is chosen only when the file is strictly longer than one chunk. With
            // 1 MB chunks, a 20-byte file or a file of exactly 1 MB takes the single-read branch,
            // while a 2.5 MB file goes through the loop.
            if (eachReadLength < fs.Length)
            {
                buf = new byte[eachReadLength];

                long offset = 0;
                // Full chunks are read while at least one whole chunk remains. For a file that is
                // an exact multiple of the chunk size, such as 2 MB with 1 MB chunks, the loop
                // ends with offset equal to the length. The final block is then empty, which
                // TransformFinalBlock accepts.
                while (offset <= fs.Length - eachReadLength)
                {
                    var targetBuf = new byte[buf.Length];
                    // The hashed length is bytesRead rather than the requested size, so a read
                    // that returns fewer bytes hashes only what arrived, and offset advances by
                    // the same amount.
                    bytesRead = fs.Read(buf, 0, eachReadLength);
                    hashAlgorithm.TransformBlock(buf, 0, bytesRead, targetBuf, 0);
                    offset += bytesRead;
                }
                // Remainder after the loop. For 2.5 MB with 1 MB chunks, the loop stops at offset
                // 2 MB because 2 MB > 1.5 MB, so 0.5 MB is read here. The loop exits only once
                // offset exceeds Length minus eachReadLength, so this remainder is always below
                // eachReadLength and fits in buf and in an int.
                int length = (int) (fs.Length - offset);
                bytesRead = fs.Read(buf, 0, length);
                // TransformFinalBlock has to follow all TransformBlock calls and run once; the
                // Hash property is only available after it.
                hashAlgorithm.TransformFinalBlock(buf, 0, bytesRead);
            }
            else
            {
                // Whole-file branch, also taken when the length equals eachReadLength. A
                // zero-length file gives an empty buffer and the hash of empty input. The int cast
                // cannot overflow here because the length is at most eachReadLength.
                buf = new byte[fs.Length];
                int length = (int) fs.Length;
                bytesRead = fs.Read(buf, 0, length);
                hashAlgorithm.TransformFinalBlock(buf, 0, length);
            }
            // Hash is read only after TransformFinalBlock has run in either branch.
            // BitConverter.ToString yields pairs such as "AB-CD-…"; removing the dashes leaves 32
            // hex characters for MD5's 16 bytes.
            string md5 = BitConverter.ToString(hashAlgorithm.Hash).Replace("-", "");
            // The stream is closed before returning, so the caller can delete or recreate the same
            // path straight afterwards.
            fs.Close();
            return md5;
        }

        /// <summary>
        ///     2个流对拷
        /// </summary>
        /// <param name="fromPath"></param>
        /// <param name="toPath"></param>
        /// <param name="eachReadLength"></param>
        private static void FileCopy(string fromPath, string toPath, int eachReadLength)
        {
            // Copies fromPath to toPath in chunks of eachReadLength bytes, using the same branch
            // choice as GetMD5String. The source is opened read-only. FileMode.Create on the
            // destination creates it, or truncates an existing file to zero length first.
            var fromStream = new FileStream(fromPath, FileMode.Open, FileAccess.Read);
            var toStream = new FileStream(toPath, FileMode.Create, FileAccess.Write);
            int bytesRead = 0;
            if (eachReadLength < fromStream.Length)
            {
                var buf = new byte[eachReadLength];

                long offset = 0;
                // Same full-chunk condition as GetMD5String. With 1 MB chunks and a 2.5 MB source,
                // two chunks are copied here and 0.5 MB after the loop.
                while (offset <= fromStream.Length - eachReadLength)
                {
                    bytesRead = fromStream.Read(buf, 0, eachReadLength);
                    toStream.Write(buf, 0, eachReadLength);
                    toStream.Flush();
                    // Moves the destination's write position to the source's read position, so
                    // each chunk lands at the offset it came from.
                    toStream.Position = fromStream.Position;
                    offset += bytesRead;
                }

                // Bytes left after the full chunks. The loop condition makes this fewer than
                // eachReadLength, so buf can hold them.
                int length = (int) (fromStream.Length - offset);
                bytesRead = fromStream.Read(buf, 0, length);
                toStream.Write(buf, 0, length);
                toStream.Flush();
            }
            else //如果文件长度不大于eachReadLength，直接全部读取
            {
                // Buffer sized to the whole source. An empty source gives a zero-length write and
                // leaves an empty destination file.
                var buf = new byte[fromStream.Length];
                fromStream.Read(buf, 0, buf.Length);
                toStream.Write(buf, 0, buf.Length);
                toStream.Flush();
            }

            // Both handles are released here, so StateOfSDCard can hash or delete either path
            // immediately after the copy returns.
            fromStream.Close();
            toStream.Close();
        }

        /// <summary>
        /// 主板24V
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>24V是否正常</returns>
        public static ComplexType StateOf24V(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // The main-board 24 V rail is read from ADC channel 1 through PlatformHelper.
            float value = PlatformHelper.ADCChannel1Voltage;

            // Unlike the 5 V, 12 V and 3.3 V rails, the 24 V window is looked up per controller
            // type, which is passed as a byte. Both bounds are strict: with a window of, say, 20
            // to 28, readings of 20.0 and 28.0 fail while 24.1 passes.
            if (value > DiagnosisParams.MB24VLowLimit((byte)Controller.Entity.ControllerType) && value < DiagnosisParams.MB24VHighLimit((byte)Controller.Entity.ControllerType))
            {
                status = 1;
            }

            // The new entry replaces any earlier result in this slot and is then read back from
            // the slot as the return value. The text part is empty because the number carries the
            // information.
            stateOfSystem.MainBoard.StateOf24V = new ComplexType(value, "", status, DateTime.UtcNow);
            return stateOfSystem.MainBoard.StateOf24V;
        }

        /// <summary>
        /// 主板5V
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>5V是否正常</returns>
        public static ComplexType StateOf5V(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // ADC channel 3 carries the 5 V rail. Its window is fixed rather than chosen by
            // controller type.
            float value = PlatformHelper.ADCChannel3Voltage;

            // Strict bounds, as for 24 V. A reading equal to MB5VLowLimit or MB5VHighLimit is
            // recorded with status 0, but the reading is still stored as the value.
            if (value > DiagnosisParams.MB5VLowLimit && value < DiagnosisParams.MB5VHighLimit)
            {
                status = 1;
            }

            stateOfSystem.MainBoard.StateOf5V = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.MainBoard.StateOf5V;
        }


        /// <summary>
        /// 主板12V
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>12V是否正常</returns>
        public static ComplexType StateOf12V(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // ADC channel 2 supplies the 12 V reading.
            float value = PlatformHelper.ADCChannel2Voltage;

            // Passes only strictly between MB12VLowLimit and MB12VHighLimit. The measured value is
            // stored whether it passes or not.
            if (value > DiagnosisParams.MB12VLowLimit && value < DiagnosisParams.MB12VHighLimit)
            {
                status = 1;
            }

            stateOfSystem.MainBoard.StateOf12V = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.MainBoard.StateOf12V;
        }

        /// <summary>
        /// 主板3.3V
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>3.3V是否正常</returns>
        public static ComplexType StateOf3_3V(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // ADC channel 0 supplies the 3.3 V reading, checked against the fixed MB3_3V window.
            float value = PlatformHelper.ADCChannel0Voltage;

            if (value > DiagnosisParams.MB3_3VLowLimit && value < DiagnosisParams.MB3_3VHighLimit)
            {
                status = 1;
            }

            stateOfSystem.MainBoard.StateOf3_3V = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.MainBoard.StateOf3_3V;
        }

        /// <summary>
        /// Wifi
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>是否正常</returns>
        public static ComplexType StateOfWifi(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // The WLAN framework version string serves as a presence test: any non-empty string
            // passes, and a null or empty result fails.
            string value = ALVENEX.Wlan.WIFI.Lrd.WLAN.Entity.GetFrameworkVersion();

            if (!string.IsNullOrEmpty(value))
            {
                status = 1;
            }

            // No numeric value is stored (null). The version string goes into the text slot, so it
            // can be shown next to the status.
            stateOfSystem.MainBoard.StateOfWifi = new ComplexType(null, value, status, DateTime.UtcNow);

            return stateOfSystem.MainBoard.StateOfWifi;
        }

        /// <summary>
        /// Bluetooth
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>是否正常</returns>
        public static ComplexType StateOfBluetooth(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            string buildVersion = string.Empty;
            string majorVersion = string.Empty;

            // Both version strings start empty and are filled through ref parameters by the
            // Bluetooth stack call.
            ALVENEX.Wlan.BT.Lrd.BT.Entity.GetStackVersions(ref buildVersion, ref majorVersion);


            // Only the major version decides the result. If it comes back empty, the check fails
            // even when a build version was filled in.
            if (!string.IsNullOrEmpty(majorVersion))
            {
                status = 1;
            }

            // The major version is the stored text, and the numeric slot is null.
            stateOfSystem.MainBoard.StateOfBluetooth = new ComplexType(null, majorVersion,
                status, DateTime.UtcNow);

            return stateOfSystem.MainBoard.StateOfBluetooth;
        }

        /// <summary>
        /// SDCard
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>是否正常</returns>
        public static ComplexType StateOfSDCard(StatesOfSystem stateOfSystem)
        {
            int status = 0;
            // Stays empty on success. On failure it receives the reason, which becomes the text
            // slot of the result.
            string error = string.Empty;

            // The card is looked for at the fixed root path \Storage_Card. If that directory is
            // missing, no file work is done and the check fails with a contact message.
            if (Directory.Exists("\\Storage_Card"))
            {
                // A fresh GUID gives the temporary file a new name on each run, both locally and
                // on the card.
                string tempName = Guid.NewGuid().ToString();

                // The local copy is created under the application's startup directory, with a .txt
                // extension.
                string sourceFilePath = string.Format("{0}\\{1}.txt", Utility.StartupPath, tempName);
                // Write and read are judged separately, so the error text can say which direction
                // failed.
                bool writeFlag = false;
                bool readFlag = false;

                //Make a file
                if (!File.Exists(sourceFilePath))
                {
                    // FileMode.Create makes the local test file. Because of the File.Exists guard,
                    // an existing file of that name would be hashed as it is instead.
                    var fileStream = new FileStream(sourceFilePath, FileMode.Create);
                    string sr = "SDMemory测试";
                    // Encoded as UTF-16, the ten-character string is 20 bytes, far below the 1 MB
                    // chunk used below. GetMD5String and FileCopy therefore both take their
                    // whole-file branch.
                    byte[] bytes = System.Text.Encoding.Unicode.GetBytes(sr);

                    fileStream.Write(bytes, 0, bytes.Length);
                    fileStream.Close();
                }

                // Reference hash of the local file. This call sits outside any try, so an
                // exception here propagates to the caller.
                string fileMD5 = GetMD5String(sourceFilePath, 1024 * 1024);

                // The card copy keeps the local file's name and is placed in the card root.
                string toPath = string.Format("\\Storage_Card\\{0}", Path.GetFileName(sourceFilePath));

                // Removing a leftover file first means the hash taken below can only come from
                // this run's copy.
                if (File.Exists(toPath))
                    File.Delete(toPath);

                string toMD5 = null;
                try
                {
                    // If the copy to the card or the hash of the card file throws, the exception
                    // is swallowed. toMD5 then stays null, which the next test treats as a write
                    // failure.
                    FileCopy(sourceFilePath, toPath, 1024 * 1024);
                    toMD5 = GetMD5String(toPath, 1024 * 1024);
                }
                catch
                {
                    writeFlag = false;
                }

                // The write passes only when the card copy hashes the same as the local file.
                // toMD5 is also the reference for the read test, so a null value here makes the
                // read fail as well.
                if (toMD5 == null || fileMD5 != toMD5)
                    writeFlag = false;
                else
                    writeFlag = true;

                //Remove the local file
                if (File.Exists(sourceFilePath))
                    File.Delete(sourceFilePath);

                //Copy the file from SDCard
                fileMD5 = null;
                // The local file was just deleted, so a matching hash here can only come from data
                // read back off the card. fileMD5 was reset to null first, so a thrown copy or
                // hash leaves it null.
                try
                {
                    FileCopy(toPath, sourceFilePath, 1024 * 1024);
                    fileMD5 = GetMD5String(sourceFilePath, 1024 * 1024);
                }
                catch
                {
                    readFlag = false;
                }

                // The read is checked against the card file's hash, not against the first local
                // hash. If the write failed, the card file is missing or toMD5 is null, so this
                // test fails too and both errors are reported.
                if (fileMD5 == null || fileMD5 != toMD5)
                    readFlag = false;
                else
                    readFlag = true;

                //Remove the local file
                if (File.Exists(sourceFilePath))
                    File.Delete(sourceFilePath);


                //Remove the file in the SDCard
                if (File.Exists(toPath))
                    File.Delete(toPath);



                // Status becomes 1 only when both directions pass. Otherwise the error text names
                // each failed direction.
                if ((writeFlag == true) && (readFlag == true))
                {
                    status = 1;
                }
                else
                {
                    // Both fragments are padded with spaces. When both fail, the text reads "
                    // write error  read error ", with two spaces between the two parts.
                    error = (writeFlag == true ? "" : " write error ")
                            + (readFlag == true ? "" : " read error ");
                }
            }
            else
            {
                // This message is the only failure text when the directory test fails. No files
                // are created or deleted in that case.
                error = "SD card does not exist or contact is not good";
            }

            // The numeric slot is null. The text slot carries error, which is empty on success.
            stateOfSystem.MainBoard.StateOfSDCard = new ComplexType(null, error, status, DateTime.UtcNow);
            return stateOfSystem.MainBoard.StateOfSDCard;
        }

        /// <summary>
        ///     控制板24V，电流 diagnosis
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>24V是否正常</returns>
        [ControllerType(Module.Controller.ControllerType.HighTemperatureDryBlock)]
        public static ComplexType StateOfCB24V(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // The DC voltage comes from the controller entity's live data, not from the main-board
            // ADC.
            float value = Controller.Entity.Livedata.DcVoltage;

            // Passes only strictly between CB24VLowLimit and CB24VHighLimit.
            if (value > DiagnosisParams.CB24VLowLimit && value < DiagnosisParams.CB24VHighLimit)
            {
                status = 1;
            }

            // The ControllerType attribute tags this check with the high-temperature dry block.
            // The explicit cast to StatesOfControllerBoardHT throws InvalidCastException if the
            // board state holds another type.
            var stateOfControllerBoard = (StatesOfControllerBoardHT) stateOfSystem.ControllerBoard;

            stateOfControllerBoard.StateOf24V = new ComplexType(value, "", status, DateTime.UtcNow);

            // Assigning the board state back leaves stateOfSystem holding the object that now
            // carries the new entry.
            stateOfSystem.ControllerBoard = stateOfControllerBoard;

            return stateOfControllerBoard.StateOf24V;
        }

        /// <summary>
        ///     控制板AC Current
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>AC电流</returns>
        [ControllerType(Module.Controller.ControllerType.HighTemperatureDryBlock)]
        public static ComplexType StateOfCBACCurrent(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // The current comes from LiveData's calibration data, not from the controller entity
            // used by StateOfCB24V.
            float value = LiveData.CalibrationData.Current;
            // No limit is applied. Status is set to 1 for any reading, so this entry records the
            // value without judging it.
            status = 1;

            // Same HT cast and write-back as StateOfCB24V, with the same InvalidCastException on
            // another board type.
            var stateOfControllerBoard = (StatesOfControllerBoardHT) stateOfSystem.ControllerBoard;

            stateOfControllerBoard.StateOfACCurrent = new ComplexType(value, "", status, DateTime.UtcNow);

            stateOfSystem.ControllerBoard = stateOfControllerBoard;

            return stateOfControllerBoard.StateOfACCurrent;
        }

        /// <summary>
        ///     控制板AC Line频率
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>AC Line频率是否正常</returns>
        [ControllerType(Module.Controller.ControllerType.HighTemperatureDryBlock)]
        public static ComplexType StateOfCBACLineFrequency(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // The AC line frequency is read from the controller entity's live data.
            float value = Controller.Entity.Livedata.AcFrequency;

            // Only an upper bound applies. Any value below CBACLineFrequencyLimit passes,
            // including 0, and a value equal to the limit fails.
            if (value < DiagnosisParams.CBACLineFrequencyLimit)
            {
                status = 1;
            }

            // Cast to the HT board type and written back, as in StateOfCB24V.
            var stateOfControllerBoard = (StatesOfControllerBoardHT) stateOfSystem.ControllerBoard;

            stateOfControllerBoard.StateOfACLineFrequency = new ComplexType(value, "", status, DateTime.UtcNow);

            stateOfSystem.ControllerBoard = stateOfControllerBoard;

            return stateOfControllerBoard.StateOfACLineFrequency;
        }

        /// <summary>
        ///     控制板30V
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>30V是否正常</returns>
        [ControllerType(Module.Controller.ControllerType.LowTemperatureDryBlock)]
        public static ComplexType StateOfCB30V(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            float value = 0; //代码没有赋值

            if (value > DiagnosisParams.CB30VLowLimit && value < DiagnosisParams.CB30VHighLimit)
            {
                status = 1;
            }

            // This check is tagged with the low-temperature dry block and casts to
            // StatesOfControllerBoardLT. The cast throws InvalidCastException when the board state
            // is of another type.
            var stateOfControllerBoard = (StatesOfControllerBoardLT) stateOfSystem.ControllerBoard;

            stateOfControllerBoard.StateOf30V = new ComplexType(value, "", status, DateTime.UtcNow);

            stateOfSystem.ControllerBoard = stateOfControllerBoard;

            return stateOfControllerBoard.StateOf30V;
        }

        /// <summary>
        ///     控制板总电流
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>总电流</returns>
        [ControllerType(Module.Controller.ControllerType.LowTemperatureDryBlock)]
        public static ComplexType StateOfCBTotalDCCurrent(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            float value = 0; //代码没有赋值

            status = 1;

            // Same LT cast and write-back as StateOfCB30V. Status was fixed at 1 above, regardless
            // of the value.
            var stateOfControllerBoard = (StatesOfControllerBoardLT) stateOfSystem.ControllerBoard;

            stateOfControllerBoard.StateOfTotalDCCurrent = new ComplexType(value, "", status, DateTime.UtcNow);

            stateOfSystem.ControllerBoard = stateOfControllerBoard;

            return stateOfControllerBoard.StateOfTotalDCCurrent;
        }

        /// <summary>
        ///     控制板12V
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>12V是否正常</returns>
        public static ComplexType StateOfCB12V(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // The 12 V value comes from LiveData's diagnosis data.
            float value = LiveData.DiagnosisData.VoltageFor12V;

            if (value > DiagnosisParams.CB12VLowLimit && value < DiagnosisParams.CB12VHighLimit)
            {
                status = 1;
            }

            // There is no attribute and no cast here: the result goes into the slot declared on
            // the base ControllerBoard, so this check works with either board type.
            stateOfSystem.ControllerBoard.StateOf12V = new ComplexType(value, "", status, DateTime.UtcNow);
            return stateOfSystem.ControllerBoard.StateOf12V;
        }

        /// <summary>
        ///     控制板5V
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>5V是否正常</returns>
        public static ComplexType StateOfCB5V(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // The 5 V value comes from the same LiveData diagnosis data as StateOfCB12V.
            float value = LiveData.DiagnosisData.VoltageFor5V;

            // Strict window: CB5VLowLimit < value < CB5VHighLimit passes.
            if (value > DiagnosisParams.CB5VLowLimit && value < DiagnosisParams.CB5VHighLimit)
            {
                status = 1;
            }

            // Written to the base ControllerBoard slot, so no board-type cast is needed.
            stateOfSystem.ControllerBoard.StateOf5V = new ComplexType(value, "", status, DateTime.UtcNow);
            return stateOfSystem.ControllerBoard.StateOf5V;
        }

        /// <summary>
        ///     检查空气进口温度
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>空气进口温度是否正常</returns>
        public static ComplexType StateOfCBAirInletTem(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            float value = 0; //代码没有赋值

            // Pass or fail comes from the environment-temperature error flag in the controller's
            // exception data, not from a measured value.
            LiveDataException liveDataInfo = Controller.Entity.Livedata.ExceptionData;

            // A cleared flag gives status 1, and a set flag leaves status 0.
            if (!liveDataInfo.IsEnvironmentTemperatureError)
            {
                status = 1;
            }

            stateOfSystem.ControllerBoard.StateOfAirInletTem = new ComplexType(value, "", status, DateTime.UtcNow);
            return stateOfSystem.ControllerBoard.StateOfAirInletTem;
        }

        /// <summary>
        ///     检查Board温度
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>Board温度是否正常</returns>
        public static ComplexType StateOfCBBoardTem(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // The NTC reading comes from LiveData's diagnosis data, while the flag below comes
            // from the controller entity's live data, so the two may come from separate sources.
            float value = LiveData.DiagnosisData.NTCBoardTemperature;

            // The NTC board temperature is stored as the reading, but pass or fail comes only from
            // the controller's ALVENEX-temperature error flag, not from a limit.
            LiveDataException liveDataInfo = Controller.Entity.Livedata.ExceptionData;

            if (!liveDataInfo.IsALVENEXTemperatureError)
            {
                status = 1;
            }

            stateOfSystem.ControllerBoard.StateOfBoardTem = new ComplexType(value, "", status, DateTime.UtcNow);
            return stateOfSystem.ControllerBoard.StateOfBoardTem;
        }

        /// <summary>
        /// 测试热电偶开路
        /// </summary>
        /// <param name="stateOfSystem"></param>
        /// <returns></returns>
        public static ComplexType StateOfCBDiffKOhm(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            bool isError;

            // This check and the next three each read a single flag from the controller's
            // exception data and pass only when that flag is false.
            LiveDataException liveDataInfo = Controller.Entity.Livedata.ExceptionData;

            isError = liveDataInfo.IsDiffKThermocoupleError;

            if (!isError)
            {
                status = 1;
            }

            // Both value and text are empty strings here, so the entry carries only the status and
            // the UTC time.
            stateOfSystem.ControllerBoard.StateOfDiffKThermocouple = new ComplexType("", "", status, DateTime.UtcNow);
            return stateOfSystem.ControllerBoard.StateOfDiffKThermocouple;
        }

        /// <summary>
        /// 测试模拟开关
        /// </summary>
        /// <param name="stateOfSystem"></param>
        /// <returns></returns>
        public static ComplexType StateOfCBAnalogSwitch(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            bool isError;

            LiveDataException liveDataInfo = Controller.Entity.Livedata.ExceptionData;

            // IsAnalogSwitchError decides the result: true leaves status 0.
            isError = liveDataInfo.IsAnalogSwitchError;

            if (!isError)
            {
                status = 1;
            }

            // As with the thermocouple check, only the status and the time are meaningful in the
            // stored entry.
            stateOfSystem.ControllerBoard.StateOfAnalogSwitch = new ComplexType("", "", status, DateTime.UtcNow);
            return stateOfSystem.ControllerBoard.StateOfAnalogSwitch;
        }

        /// <summary>
        /// 测试热电阻
        /// </summary>
        /// <param name="stateOfSystem"></param>
        /// <returns></returns>
        public static ComplexType StateOfCBRTD(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            bool isError;

            LiveDataException liveDataInfo = Controller.Entity.Livedata.ExceptionData;

            // IsRTDError decides the result, and a set flag fails the check.
            isError = liveDataInfo.IsRTDError;

            if (!isError)
            {
                status = 1;
            }

            stateOfSystem.ControllerBoard.StateOfRTD = new ComplexType("", "", status, DateTime.UtcNow);
            return stateOfSystem.ControllerBoard.StateOfRTD;
        }

        /// <summary>
        /// 测试过温报警
        /// </summary>
        /// <param name="stateOfSystem"></param>
        /// <returns></returns>
        public static ComplexType StateOfCBOverTemRange(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            bool isError;

            LiveDataException liveDataInfo = Controller.Entity.Livedata.ExceptionData;

            // IsOverTemperature decides the result: the check passes only while the controller
            // reports no over-temperature.
            isError = liveDataInfo.IsOverTemperature;

            if (!isError)
            {
                status = 1;
            }

            stateOfSystem.ControllerBoard.StateOfOverTemRange = new ComplexType("", "", status, DateTime.UtcNow);
            return stateOfSystem.ControllerBoard.StateOfOverTemRange;
        }

        #region Statistics

        /// <summary>
        ///     总通道的 24V
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>总通道的 24V是否正常</returns>
        public static ComplexType StateOfEBTotal24V(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // The total 24 V reading comes from the electric board entity. Which test applies
            // depends on whether the 24 V supply is enabled.
            float value = Electricity.Entity.Total24VValue;
            // With supply enabled, the reading must lie strictly inside the open window. With
            // supply disabled, it must be below EBClose24VLimit. For example, with a close limit
            // of, say, 1, a reading of 0.3 passes while supply is off, but the same reading is
            // judged against the open window once supply is on.
            if (Electricity.Entity.Supply24VEnabled)
                //打开，供电时电压
            {
                if (value > DiagnosisParams.EBOpen24VLowLimit && value < DiagnosisParams.EBOpen24VHighLimit)
                {
                    status = 1;
                }
            }
            else //关闭
            {
                if (value < DiagnosisParams.EBClose24VLimit)
                {
                    status = 1;
                }
            }
            stateOfSystem.ElectricBoard.StateOfTotal24V = new ComplexType(value, "", status, DateTime.UtcNow);
            return stateOfSystem.ElectricBoard.StateOfTotal24V;
        }

        /// <summary>
        ///     通道1的24V
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>通道1的24V是否正常</returns>
        public static ComplexType StateOfEB24VOfCH1(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // Channel 1 uses the per-channel _CH window while supply is enabled, but the same
            // EBClose24VLimit as the total check while supply is off.
            float value = Electricity.Entity.VoltageValue.ChaV24Value;//通道1的24V电压值
            if (Electricity.Entity.Supply24VEnabled)
                //打开，供电时电压
            {
                if (value > DiagnosisParams.EBOpen24VLowLimit_CH && value < DiagnosisParams.EBOpen24VHighLimit_CH)
                {
                    status = 1;
                }
            }
            else //关闭
            {
                if (value < DiagnosisParams.EBClose24VLimit)
                {
                    status = 1;
                }
            }
            stateOfSystem.ElectricBoard.StateOf24VOfCH1 = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOf24VOfCH1;
        }

        /// <summary>
        ///     通道2的24V
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>通道2的24V是否正常</returns>
        public static ComplexType StateOfEB24VOfCH2(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            float value = Electricity.Entity.VoltageValue.ChbV24Value;//通道2的24V电压值
            // Channel 2 follows the same rules as channel 1, reading ChbV24Value instead of
            // ChaV24Value.
            if (Electricity.Entity.Supply24VEnabled)
                //打开，供电时电压
            {
                if (value > DiagnosisParams.EBOpen24VLowLimit_CH && value < DiagnosisParams.EBOpen24VHighLimit_CH)
                {
                    status = 1;
                }
            }
            else //关闭
            {
                if (value < DiagnosisParams.EBClose24VLimit)
                {
                    status = 1;
                }
            }

            stateOfSystem.ElectricBoard.StateOf24VOfCH2 = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOf24VOfCH2;
        }

        /// <summary>
        ///     板子5V
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>板子5V是否正常</returns>
        public static ComplexType StateOfEB5V(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // The board's +5 V rail comes from the electric board's voltage values. This check
            // does not depend on the supply state.
            float value = Electricity.Entity.VoltageValue.PositiveV5;//板子5V

            if (value > DiagnosisParams.EB5VLowLimit && value < DiagnosisParams.EB5VHighLimit)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOf5V = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOf5V;
        }

        /// <summary>
        ///     板子-5V
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>板子-5V是否正常</returns>
        public static ComplexType StateOfEBNeg5V(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // The −5 V reading is compared, with the sign it is delivered in, against its own
            // EBNeg5V window with strict bounds.
            float value = Electricity.Entity.VoltageValue.NegativeV5;//板子-5V

            if (value > DiagnosisParams.EBNeg5VLowLimit && value < DiagnosisParams.EBNeg5VHighLimit)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOfNeg5V = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOfNeg5V;
        }

        /// <summary>
        ///     板子2.5V
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>板子2.5V是否正常</returns>
        public static ComplexType StateOfEB2_5V(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // +2.5 V rail, checked against the strict window EB2_5VLowLimit to EB2_5VHighLimit.
            float value = Electricity.Entity.VoltageValue.PositiveV2_5;//板子2.5V是否正常

            if (value > DiagnosisParams.EB2_5VLowLimit && value < DiagnosisParams.EB2_5VHighLimit)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOf2_5V = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOf2_5V;
        }

        /// <summary>
        ///     板子-2.5V
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>板子-2.5V是否正常</returns>
        public static ComplexType StateOfEBNeg2_5V(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // −2.5 V rail, checked like the −5 V rail but against its own EBNeg2_5V window.
            float value = Electricity.Entity.VoltageValue.NegativeV2_5;//板子-2.5V是否正常

            if (value > DiagnosisParams.EBNeg2_5VLowLimit && value < DiagnosisParams.EBNeg2_5VHighLimit)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOfNeg2_5V = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOfNeg2_5V;
        }

        /// <summary>
        ///     板子5.8V
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>板子5.8V是否正常</returns>
        public static ComplexType StateOfEB5_8V(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // 5.8 V rail with a strict window check. The value is stored whether or not it passes.
            float value = Electricity.Entity.VoltageValue.V5_8;

            if (value > DiagnosisParams.EB5_8VLowLimit && value < DiagnosisParams.EB5_8VHighLimit)
            {
                status = 1;
            }
            stateOfSystem.ElectricBoard.StateOf5_8V = new ComplexType(value, "", status, DateTime.UtcNow);
            return stateOfSystem.ElectricBoard.StateOf5_8V;
        }

        /// <summary>
        ///     hart status
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns></returns>
        public static ComplexType StateOfHart(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // The HART check has no reading. It passes when the electric board's exception data
            // reports no AD5700Error, and it stores null as the value.
            var exceptiondata = Electricity.Entity.Exception;

            if (!exceptiondata.AD5700Error)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOfHart = new ComplexType(null, "", status, DateTime.UtcNow);
            return stateOfSystem.ElectricBoard.StateOfHart;
        }
        #endregion

        #region Simple Source

        /// <summary>
        ///     Ref
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns></returns>
        public static ComplexType StateOfRef(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // PV is a double cast to float before the test. A tiny reading such as 1e-50 becomes 0
            // and passes, while 0.001 stays nonzero and fails.
            float value = (float)Electricity.Entity.PRT.PV;

            // A pass requires exact equality with zero. There is no tolerance window.
            if (value == 0)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOfRef = new ComplexType(value, "", status, DateTime.UtcNow);
            return stateOfSystem.ElectricBoard.StateOfRef;
        }

        #endregion

        /// <summary>
        ///     MV of TC
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>MV of TC</returns>
        public static ComplexType StateOfMVOfTC(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // The NaN start values matter: if neither diagnosis command is accepted, both
            // comparisons below are false and the check fails.
            float valueBegin1 = float.NaN;
            float valueBegin2 = float.NaN;

            // Only one item is sent at a time: item 3 is tried only when SetItemDiagnosis(2)
            // returns false. Either success costs one 5 s sleep before both channel PVs are read.
            if (Electricity.Commands.SetItemDiagnosis(2)) //设置TC1 mV诊断项，然后休眠5秒，获取数据
            {
                System.Threading.Thread.Sleep(ELECTRIC_WAIT_TIME);

                valueBegin1 =(float) Electricity.Entity.CHA.PV;//通道1MV
                valueBegin2 = (float)Electricity.Entity.CHB.PV;//通道2MV
            }
            else if (Electricity.Commands.SetItemDiagnosis(3)) //设置TC2 mV诊断项，然后休眠5秒，获取数据
            {
                System.Threading.Thread.Sleep(ELECTRIC_WAIT_TIME);

                valueBegin1 =(float) Electricity.Entity.CHA.PV;
                valueBegin2 = (float)Electricity.Entity.CHB.PV;
            }

            // Only an upper bound is checked, and both channels must be under EBTC_MVLimit. A NaN
            // on either side fails, because any ordered comparison with NaN is false.
            if (valueBegin1 < DiagnosisParams.EBTC_MVLimit && valueBegin2 < DiagnosisParams.EBTC_MVLimit)
            {
                status = 1;
            }

            // Both readings are kept as text, with NaN written out when no command was accepted.
            // The numeric slot is null.
            string value = string.Format("valueOfMVOfTC1:{0},valueOfMVOfTC2:{1}", valueBegin1, valueBegin2);

            stateOfSystem.ElectricBoard.StateOfMVOfTC = new ComplexType(null, value, status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOfMVOfTC;
        }

        /// <summary>
        ///     Cold of TC
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>Cold of TC</returns>
        public static ComplexType StateOfColdOfTC(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // As in StateOfMVOfTC, NaN stays in place when neither command succeeds, which forces
            // a failure.
            float valueBegin1 = float.NaN;
            float valueBegin2 = float.NaN;

            // Item 5 is tried only when item 4 is refused. A success sleeps for ELECTRIC_WAIT_TIME
            // and then reads channels A and B.
            if (Electricity.Commands.SetItemDiagnosis(4)) //设置TC1冷端诊断项，然后休眠5秒，获取数据
            {
                System.Threading.Thread.Sleep(ELECTRIC_WAIT_TIME);

                valueBegin1 =(float)Electricity.Entity.CHA.PV; //通道1CJC
                valueBegin2 = (float)Electricity.Entity.CHB.PV;//通道2CJC
            }
            else if (Electricity.Commands.SetItemDiagnosis(5)) //设置TC2冷端诊断项，然后休眠5秒，获取数据
            {
                System.Threading.Thread.Sleep(ELECTRIC_WAIT_TIME);

                valueBegin1 = (float)Electricity.Entity.CHA.PV;
                valueBegin2 = (float)Electricity.Entity.CHB.PV;
            }

            // Both channels must be strictly below EBTC_ColdLimit. There is no lower bound.
            if (valueBegin1 < DiagnosisParams.EBTC_ColdLimit && valueBegin2 < DiagnosisParams.EBTC_ColdLimit)
            {
                status = 1;
            }

            // The text records both readings, because the single numeric slot cannot hold two
            // values.
            string value = String.Format("valueOfColdOfTC1:{0},valueOfColdOfTC2:{1}", valueBegin1, valueBegin2);

            stateOfSystem.ElectricBoard.StateOfColdOfTC = new ComplexType(null, value, status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOfColdOfTC;
        }

        /// <summary>
        ///     MA1
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>MA1</returns>
        public static ComplexType StateOfMA1(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            // If SetItemDiagnosis(0) is refused, value stays NaN, the range test fails, and NaN is
            // stored as the value.
            float value = float.NaN;

            // Channel 1 is read from CHA, and only after the wait.
            if (Electricity.Commands.SetItemDiagnosis(0)) //设置通道1 mA诊断项，然后休眠5秒，获取数据
            {
                System.Threading.Thread.Sleep(ELECTRIC_WAIT_TIME);
                value = (float)Electricity.Entity.CHA.PV;
            }

            // Strict window EBMALowLimit to EBMAHighLimit, shared with StateOfMA2.
            if (value > DiagnosisParams.EBMALowLimit && value < DiagnosisParams.EBMAHighLimit)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOfMA1 = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOfMA1;
        }

        /// <summary>
        ///     MA2
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>MA2</returns>
        public static ComplexType StateOfMA2(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            float value = float.NaN;


            // Same flow as StateOfMA1, but this selects item 1 and reads channel B.
            if (Electricity.Commands.SetItemDiagnosis(1)) //设置通道2 mA诊断项，然后休眠5秒，获取数据
            {
                System.Threading.Thread.Sleep(ELECTRIC_WAIT_TIME);
                value = (float)Electricity.Entity.CHB.PV;
            }

            // A NaN left by a refused command fails here, because NaN > limit is false.
            if (value > DiagnosisParams.EBMALowLimit && value < DiagnosisParams.EBMAHighLimit)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOfMA2 = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOfMA2;
        }

        /// <summary>
        ///     400Ohm2wire of CH1
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>400Ohm2wire of CH1</returns>
        public static ComplexType StateOf400Ohm2wireOfCH1(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            float value = float.NaN;


            // The resistance checks differ only in the item number sent and the channel read: CH1
            // variants read CHA.PV and CH2 variants read CHB.PV.
            if (Electricity.Commands.SetItemDiagnosis(6)) //设置诊断项，然后休眠5秒，获取数据
            {
                System.Threading.Thread.Sleep(ELECTRIC_WAIT_TIME);
                value = (float)Electricity.Entity.CHA.PV;
            }

            // All twelve resistance checks, the 400 Ohm and 4 kOhm ones alike, compare against the
            // same EBOhmLowLimit/EBOhmHighLimit window.
            if (value > DiagnosisParams.EBOhmLowLimit && value < DiagnosisParams.EBOhmHighLimit)
            {
                status = 1;
            }

            // A refused command stores NaN as the value, together with status 0.
            stateOfSystem.ElectricBoard.StateOf400Ohm2wireOfCH1 = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOf400Ohm2wireOfCH1;
        }

        /// <summary>
        ///     400Ohm2wire of CH2
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>400Ohm2wire of CH2</returns>
        public static ComplexType StateOf400Ohm2wireOfCH2(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            float value = float.NaN;


            // Item 7 on channel B. Otherwise identical to the CH1 check above.
            if (Electricity.Commands.SetItemDiagnosis(7)) //设置诊断项，然后休眠5秒，获取数据
            {
                System.Threading.Thread.Sleep(ELECTRIC_WAIT_TIME);
                value = (float)Electricity.Entity.CHB.PV;
            }

            if (value > DiagnosisParams.EBOhmLowLimit && value < DiagnosisParams.EBOhmHighLimit)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOf400Ohm2wireOfCH2 = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOf400Ohm2wireOfCH2;
        }

        /// <summary>
        ///     400Ohm3wire of CH1
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>400Ohm3wire of CH1</returns>
        public static ComplexType StateOf400Ohm3wireOfCH1(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            float value = float.NaN;


            // Item 8 selects this measurement. The value is read from channel A only after the 5 s
            // wait.
            if (Electricity.Commands.SetItemDiagnosis(8)) //设置诊断项，然后休眠5秒，获取数据
            {
                System.Threading.Thread.Sleep(ELECTRIC_WAIT_TIME);
                value = (float)Electricity.Entity.CHA.PV;
            }

            // Strict bounds: a reading equal to either EBOhm limit fails.
            if (value > DiagnosisParams.EBOhmLowLimit && value < DiagnosisParams.EBOhmHighLimit)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOf400Ohm3wireOfCH1 = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOf400Ohm3wireOfCH1;
        }

        /// <summary>
        ///     400Ohm3wire of CH2
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>400Ohm3wire of CH2</returns>
        public static ComplexType StateOf400Ohm3wireOfCH2(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            float value = float.NaN;


            // Item 9, read from channel B after the wait.
            if (Electricity.Commands.SetItemDiagnosis(9)) //设置诊断项，然后休眠5秒，获取数据
            {
                System.Threading.Thread.Sleep(ELECTRIC_WAIT_TIME);
                value = (float)Electricity.Entity.CHB.PV;
            }

            if (value > DiagnosisParams.EBOhmLowLimit && value < DiagnosisParams.EBOhmHighLimit)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOf400Ohm3wireOfCH2 = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOf400Ohm3wireOfCH2;
        }

        /// <summary>
        ///     400Ohm4wire of CH1
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>400Ohm4wire of CH1</returns>
        public static ComplexType StateOf400Ohm4wireOfCH1(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            float value = float.NaN;


            // Item 10 on channel A. A false return skips the sleep, so a refused item costs no
            // waiting time.
            if (Electricity.Commands.SetItemDiagnosis(10)) //设置诊断项，然后休眠5秒，获取数据
            {
                System.Threading.Thread.Sleep(ELECTRIC_WAIT_TIME);
                value = (float)Electricity.Entity.CHA.PV;
            }

            if (value > DiagnosisParams.EBOhmLowLimit && value < DiagnosisParams.EBOhmHighLimit)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOf400Ohm4wireOfCH1 = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOf400Ohm4wireOfCH1;
        }

        /// <summary>
        ///     400Ohm4wire of CH2
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>400Ohm4wire of CH2</returns>
        public static ComplexType StateOf400Ohm4wireOfCH2(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            float value = float.NaN;


            // Item 11, read from channel B.
            if (Electricity.Commands.SetItemDiagnosis(11)) //设置诊断项，然后休眠5秒，获取数据
            {
                System.Threading.Thread.Sleep(ELECTRIC_WAIT_TIME);
                value = (float)Electricity.Entity.CHB.PV;
            }

            if (value > DiagnosisParams.EBOhmLowLimit && value < DiagnosisParams.EBOhmHighLimit)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOf400Ohm4wireOfCH2 = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOf400Ohm4wireOfCH2;
        }

        /// <summary>
        ///     4kOhm2wire of CH1
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>4kOhm2wire of CH1</returns>
        public static ComplexType StateOf4KOhm2wireOfCH1(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            float value = float.NaN;


            // Item 12, read from channel A after the wait.
            if (Electricity.Commands.SetItemDiagnosis(12)) //设置诊断项，然后休眠5秒，获取数据
            {
                System.Threading.Thread.Sleep(ELECTRIC_WAIT_TIME);
                value = (float)Electricity.Entity.CHA.PV;
            }

            if (value > DiagnosisParams.EBOhmLowLimit && value < DiagnosisParams.EBOhmHighLimit)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOf4KOhm2wireOfCH1 = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOf4KOhm2wireOfCH1;
        }

        /// <summary>
        ///     4kOhm2wire of CH2
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>4kOhm2wire of CH2</returns>
        public static ComplexType StateOf4KOhm2wireOfCH2(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            float value = float.NaN;


            // Item 13, read from channel B.
            if (Electricity.Commands.SetItemDiagnosis(13)) //设置诊断项，然后休眠5秒，获取数据
            {
                System.Threading.Thread.Sleep(ELECTRIC_WAIT_TIME);
                value = (float)Electricity.Entity.CHB.PV;
            }

            if (value > DiagnosisParams.EBOhmLowLimit && value < DiagnosisParams.EBOhmHighLimit)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOf4KOhm2wireOfCH2 = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOf4KOhm2wireOfCH2;
        }

        /// <summary>
        ///     4kOhm3wire of CH1
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>4kOhm3wire of CH1</returns>
        public static ComplexType StateOf4KOhm3wireOfCH1(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            float value = float.NaN;


            // Item 14, read from channel A.
            if (Electricity.Commands.SetItemDiagnosis(14)) //设置诊断项，然后休眠5秒，获取数据
            {
                System.Threading.Thread.Sleep(ELECTRIC_WAIT_TIME);
                value = (float)Electricity.Entity.CHA.PV;
            }

            if (value > DiagnosisParams.EBOhmLowLimit && value < DiagnosisParams.EBOhmHighLimit)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOf4KOhm3wireOfCH1 = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOf4KOhm3wireOfCH1;
        }

        /// <summary>
        ///     4kOhm3wire of CH2
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>4kOhm3wire of CH2</returns>
        public static ComplexType StateOf4KOhm3wireOfCH2(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            float value = float.NaN;


            // Item 15, read from channel B.
            if (Electricity.Commands.SetItemDiagnosis(15)) //设置诊断项，然后休眠5秒，获取数据
            {
                System.Threading.Thread.Sleep(ELECTRIC_WAIT_TIME);
                value = (float)Electricity.Entity.CHB.PV;
            }

            if (value > DiagnosisParams.EBOhmLowLimit && value < DiagnosisParams.EBOhmHighLimit)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOf4KOhm3wireOfCH2 = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOf4KOhm3wireOfCH2;
        }

        /// <summary>
        ///     4kOhm4wire of CH1
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>4kOhm4wire of CH1</returns>
        public static ComplexType StateOf4KOhm4wireOfCH1(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            float value = float.NaN;


            // Item 16, read from channel A.
            if (Electricity.Commands.SetItemDiagnosis(16)) //设置诊断项，然后休眠5秒，获取数据
            {
                System.Threading.Thread.Sleep(ELECTRIC_WAIT_TIME);
                value = (float)Electricity.Entity.CHA.PV;
            }

            if (value > DiagnosisParams.EBOhmLowLimit && value < DiagnosisParams.EBOhmHighLimit)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOf4KOhm4wireOfCH1 = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOf4KOhm4wireOfCH1;
        }

        /// <summary>
        ///     4kOhm4wire of CH2
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>4kOhm4wire of CH2</returns>
        public static ComplexType StateOf4KOhm4wireOfCH2(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            float value = float.NaN;


            // Item 17, read from channel B.
            if (Electricity.Commands.SetItemDiagnosis(17)) //设置诊断项，然后休眠5秒，获取数据
            {
                System.Threading.Thread.Sleep(ELECTRIC_WAIT_TIME);
                value = (float)Electricity.Entity.CHB.PV;
            }

            if (value > DiagnosisParams.EBOhmLowLimit && value < DiagnosisParams.EBOhmHighLimit)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOf4KOhm4wireOfCH2 = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOf4KOhm4wireOfCH2;
        }

        /// <summary>
        ///     V12 of CH1
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>V12 of CH1</returns>
        public static ComplexType StateOfV12OfCH1(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            float value = float.NaN;


            // The voltage checks select items 23 to 26. Item 23 here reads channel A after the
            // wait.
            if (Electricity.Commands.SetItemDiagnosis(23)) //设置诊断项，然后休眠5秒，获取数据
            {
                System.Threading.Thread.Sleep(ELECTRIC_WAIT_TIME);
                value = (float)Electricity.Entity.CHA.PV;
            }

            // The V12 and V30 checks share one strict window, EBVoltageLowLimit to
            // EBVoltageHighLimit.
            if (value > DiagnosisParams.EBVoltageLowLimit && value < DiagnosisParams.EBVoltageHighLimit)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOfV12OfCH1 = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOfV12OfCH1;
        }

        /// <summary>
        ///     V12 of CH2
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>V12 of CH2</returns>
        public static ComplexType StateOfV12OfCH2(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            float value = float.NaN;


            // Item 24, read from channel B.
            if (Electricity.Commands.SetItemDiagnosis(24)) //设置诊断项，然后休眠5秒，获取数据
            {
                System.Threading.Thread.Sleep(ELECTRIC_WAIT_TIME);
                value = (float)Electricity.Entity.CHB.PV;
            }

            if (value > DiagnosisParams.EBVoltageLowLimit && value < DiagnosisParams.EBVoltageHighLimit)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOfV12OfCH2 = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOfV12OfCH2;
        }

        /// <summary>
        ///     V30 of CH1
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>V30 of CH1</returns>
        public static ComplexType StateOfV30OfCH1(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            float value = float.NaN;


            // Item 25, read from channel A.
            if (Electricity.Commands.SetItemDiagnosis(25)) //设置诊断项，然后休眠5秒，获取数据
            {
                System.Threading.Thread.Sleep(ELECTRIC_WAIT_TIME);
                value = (float)Electricity.Entity.CHA.PV;
            }

            // Same EBVoltage window as the V12 checks. A NaN left by a refused command fails.
            if (value > DiagnosisParams.EBVoltageLowLimit && value < DiagnosisParams.EBVoltageHighLimit)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOfV30OfCH1 = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOfV30OfCH1;
        }

        /// <summary>
        ///     V30 of CH2
        /// </summary>
        /// <param name="stateOfSystem">系统状态</param>
        /// <returns>V30 of CH2</returns>
        public static ComplexType StateOfV30OfCH2(StatesOfSystem stateOfSystem)
        {
            int status = 0;

            float value = float.NaN;


            // Item 26 on channel B, the last of the twenty checks that sleep for
            // ELECTRIC_WAIT_TIME.
            if (Electricity.Commands.SetItemDiagnosis(26)) //设置诊断项，然后休眠5秒，获取数据
            {
                System.Threading.Thread.Sleep(ELECTRIC_WAIT_TIME);
                value = (float)Electricity.Entity.CHB.PV;
            }

            if (value > DiagnosisParams.EBVoltageLowLimit && value < DiagnosisParams.EBVoltageHighLimit)
            {
                status = 1;
            }

            stateOfSystem.ElectricBoard.StateOfV30OfCH2 = new ComplexType(value, "", status, DateTime.UtcNow);

            return stateOfSystem.ElectricBoard.StateOfV30OfCH2;
        }
    }
}
