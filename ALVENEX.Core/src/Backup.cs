/*
 * Backs up and restores the profile data folder on the storage card. DataBackup copies
 * FilePath.Profiles recursively into a folder named from a fixed number, MAC and the host serial
 * number. On success it appends a timestamped line to Backup.log, which keeps roughly the last
 * thousand entries. DataRestore is driven by a flag and a source directory stored under a
 * current-user registry key: when the flag is positive, both values are cleared and the source
 * folder is copied back over the profile folder. Both directions go through CopyFolder, which
 * throws on missing paths; each caller catches and logs rather than rethrowing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

using Microsoft.Win32;
using ALVENEX.Core.Settings;
using SelreFen.IO.Log;

namespace ALVENEX.Core
{
    public static class Backup
    {
        /// <summary>
        /// Subkey under HKEY_CURRENT_USER that holds the restore flag and the restore source
        /// directory read by DataRestore.
        /// </summary>
        public static readonly string DataRestoreFlagKey = @"ALVENEX\ALVENEXDataRestoreFlag";
        public static readonly string DataRestoreFlagValueName = "DataRestoreFlag";
        public static readonly string DataRestoreDirectoryName = "DataRestoreDirectory";

        private static readonly string ProfileDataPath = FilePath.Profiles;
        public static readonly string BackupDataPath = "Storage_Card\\ALVENEXBackup\\";

        private static readonly string BackupLogPath = BackupDataPath+@"Backup.log";
        /// <summary>
        /// ManageBackupLog trims the old lines to this count before the new entry is added, so the
        /// rewritten log holds at most 1001 lines.
        /// </summary>
        private static readonly int LogMaxLineCounts = 1000;

        /// <summary>
        /// Becomes part of the backup folder name; a null value simply adds nothing to the string
        /// concatenation.
        /// </summary>
        private static string mAC;
        public static string MAC
        {
            get { return mAC; }
            set { mAC = value; }
        }

        public static void DataRestore()
        {
            RegistryKey regKey = null;
            try
            {
                // Opened writable because the flag and directory are reset below; a missing key
                // means there is nothing to restore.
                regKey = Registry.CurrentUser.OpenSubKey(DataRestoreFlagKey, true);
                if (regKey != null)
                {
                    // The unboxing cast expects a DWORD; if the value is absent or of another type
                    // the cast throws, and the catch below logs it without restoring.
                    int restoreFlag = (int)regKey.GetValue(DataRestoreFlagValueName);
                    string restorePath = (string)regKey.GetValue(DataRestoreDirectoryName, string.Empty);

                    LogHelper.WriteInfo(typeof(Backup), string.Format("Get RestoreFlag {0} from {1}", restoreFlag.ToString(), restorePath));                    
                    if (restoreFlag > 0)
                    {
                        // Both values are cleared before the copy starts, so a failed or
                        // interrupted copy is not attempted again until the flag is set anew.
                        regKey.SetValue(DataRestoreFlagValueName, 0,RegistryValueKind.DWord);
                        regKey.SetValue(DataRestoreDirectoryName, string.Empty, RegistryValueKind.String);

                        bool restoreRsult = CopyRestoreData(restorePath);
                        LogHelper.WriteInfo(typeof(Backup), string.Format("Restore data {0}", restoreRsult?"SUCCESS":"FAILED"));
                    }                   
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteInfo(typeof(Backup), string.Format("Restore data got exception {0}", ex.ToString()));
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }
            }
        }

        public static void DataBackup()
        {
            //create new backup folder path
            string alvenexSN = ALVENEXHost.SerialNumber;
            // Accepts only a non-empty run of ASCII letters and digits in either case; a serial
            // with other characters becomes empty, leaving the folder name ending in a dash.
            Regex regex = new Regex(@"(?i)^[0-9a-z]+$");
            if (!regex.IsMatch(alvenexSN))
            {
                alvenexSN = string.Empty;
                LogHelper.WriteError(typeof(Backup), "ALVENEXHost SerialNo not avaliable");
            }                
            // Example: MAC "00:1A:2B" and serial "AB12" give
            // Storage_Card\ALVENEXBackup\835-00:1A:2B-AB12, which the next line turns into
            // ...\835-00_1A_2B-AB12.
            string newFolderPath = BackupDataPath + ((ushort)835).ToString() + "-" + MAC + "-" + alvenexSN;
            newFolderPath = newFolderPath.Replace(':', '_');

            bool backupSucceed = false;
            try
            {
                // An existing folder of the same name is reused: its files are overwritten, and
                // files present only in the old backup remain.
                CopyFolder(ProfileDataPath, newFolderPath);
                backupSucceed = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteError(typeof(Backup), string.Format("Backup Data got exception {0}", ex.ToString()));
            }
            finally
            {
                // The log line is written only when the whole copy finished; a failed copy leaves
                // Backup.log untouched.
                if (backupSucceed)
                {
                    LogBackupInfo(newFolderPath);
                }
            }
        }

        /// <summary>
        /// Returns false both for an empty source path and for any exception from CopyFolder,
        /// logging the reason in each case.
        /// </summary>
        private static bool CopyRestoreData(string sourcePath)
        {
            bool copySucceed = false;
            if (!string.IsNullOrEmpty(sourcePath))
            {
                try
                {
                    CopyFolder(sourcePath, ProfileDataPath);
                    copySucceed = true;
                }
                catch (Exception ex)
                {
                    LogHelper.WriteError(typeof(Backup), string.Format("Copy Restore Data got exception {0}", ex.ToString()));
                }
            }
            else
            {
                LogHelper.WriteError(typeof(Backup), "Restore Data Source Path is Empty");
            }            
            return copySucceed;
        }

        /// <summary>
        /// Recursively copies every file and subfolder of sourcePath into destPath, creating
        /// destination folders as needed and overwriting existing files. Each recursion level
        /// re-checks that \Storage_Card exists, whatever the two paths are, and throws
        /// DirectoryNotFoundException when it or the source is missing. A failure to create the
        /// destination is rethrown as a plain Exception carrying the original message. Files copied
        /// before an exception stay in place.
        /// </summary>
        public static void CopyFolder(string sourcePath, string destPath)
        {
            if (Directory.Exists("\\Storage_Card"))
            {
                if (Directory.Exists(sourcePath))
                {
                    if (!Directory.Exists(destPath))
                    {
                        try
                        {
                            Directory.CreateDirectory(destPath);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception(string.Format("Failed to create target path {0} with exception {1}", destPath,ex.Message));
                        }
                        
                    }

                    //Copy Files
                    List<string> filePathList = new List<string>(Directory.GetFiles(sourcePath));
                    filePathList.ForEach(delegate(string filePath)
                    {
                        string fileName = Path.GetFileName(filePath);
                        string destFileName = Path.Combine(destPath, fileName);
                        File.Copy(filePath, destFileName, true);
                    });

                    //Copy SubFolders
                    List<string> subFolderList = new List<string>(Directory.GetDirectories(sourcePath));
                    subFolderList.ForEach(delegate(string subFolderPath)
                    {
                        string folderName = Path.GetFileName(subFolderPath);
                        string subFolderDestPath = Path.Combine(destPath, folderName);
                        CopyFolder(subFolderPath, subFolderDestPath);
                    });

                    
                }
                else
                {
                    throw new DirectoryNotFoundException(string.Format("Source path {0} not exist!",sourcePath));
                }
            }
            else
            {
                throw new DirectoryNotFoundException("Storage_Card not exist");
            }
            return;
        }

        /// <summary>
        /// Reads the existing lines through ManageBackupLog, appends one line with the current
        /// short date, time and target folder, then rewrites the whole file; if reading fails,
        /// ManageBackupLog returns null and nothing is written.
        /// </summary>
        private static void LogBackupInfo(string targetPath)
        {
            FileStream fileStream = null;
            List<string> logLines = null;
            StreamWriter writer = null;
            try
            {
                fileStream = new FileStream(BackupLogPath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                logLines = ManageBackupLog(fileStream);
                if (logLines != null)
                {
                    logLines.Add(string.Format("{0} {1}:Backup Data to {2}", DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString(), targetPath));
                    // Disposing the StreamReader in ManageBackupLog has already closed fileStream,
                    // so this writer reopens the log path and replaces its contents, since append
                    // is false.
                    writer = new StreamWriter(BackupLogPath, false);
                    if (writer != null)
                    {
                        foreach (string logLine in logLines)
                        {
                            writer.WriteLine(logLine);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteError(typeof(Backup), string.Format("Create log file {0} got exception {1}", BackupLogPath, ex.ToString()));
            }
            finally
            {
                if (writer != null)
                {
                    writer.Dispose();
                }
                if (fileStream != null)
                {
                    fileStream.Dispose();
                }
            }
        }

        private static List<string> ManageBackupLog(Stream backLog)
        {
            List<string> content = null;
            if (backLog != null)
            {
                try
                {
                    using (StreamReader reader = new StreamReader(backLog))
                    {
                        if (reader != null)
                        {
                            content = new List<string>();
                            string logLine;
                            while (!string.IsNullOrEmpty(logLine = reader.ReadLine()))
                            {
                                content.Add(logLine);
                            }
                            if (content.Count > LogMaxLineCounts)
                            {
                                content.RemoveRange(0, content.Count - LogMaxLineCounts);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteError(typeof(Backup), string.Format("Create log file {0} got exception {1}", BackupLogPath, ex.ToString()));
                    content = null;
                }
            }

            return content;
        }        
    }
}
