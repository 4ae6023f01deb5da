/*
 * Static snapshot settings kept in Snapshot.config under the Profiles folder, all in the section
 * named Snapshot. The static constructor loads every value once with defaults: disabled, capacity
 * 100, path and indices 0, prefix Main. Each setter writes its value straight back to the file.
 * Enabled and StorageCapacity write only when the value changes, and Enabled then also calls
 * SnapshotEnabledChangedEvent.
 */
using System;
using SelreFen.IO.Profile;

namespace ALVENEX.Core.Snapshot
{
    /// <summary>
    /// 快照配置
    /// </summary>
    public class SnapshotProfile
    {
        /// <summary>
        /// Created on first use, which is the static constructor, so every later access reuses the
        /// same profile object.
        /// </summary>
        private static iProfile _profile = null;
        private static iProfile Profile
        {
            get
            {
                if (_profile == null)
                    _profile = new iProfile(string.Format("{0}\\Applications\\Snapshot\\Snapshot.config", FilePath.Profiles));
                return _profile;
            }
        }

        /// <summary>
        /// A public delegate field rather than an event, so assigning it replaces any earlier
        /// handler. It is called only after the new Enabled value has been saved.
        /// </summary>
        public static SnapshotEnabledChangedHandler SnapshotEnabledChangedEvent = null;

        private static Boolean enabled;
        /// <summary>
        /// 快照使能开关
        /// </summary>
        public static Boolean Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                if (enabled != value)
                {
                    enabled = value;
                    Profile.SetValue("Snapshot", "Enabled", enabled);
                    if (SnapshotEnabledChangedEvent != null)
                        SnapshotEnabledChangedEvent();
                }
            }
        }

        private static int storageCapacity;
        /// <summary>
        /// 快照储存容量(记录文件数量)
        /// </summary>
        public static Int32 StorageCapacity
        {
            get
            {
                return storageCapacity;
            }
            set
            {
                if (storageCapacity != value)
                {
                    storageCapacity = value;
                    Profile.SetValue("Snapshot", "StorageCapacity", storageCapacity);
                }
            }
        }

        private static int storagePathIdx;
        /// <summary>
        /// 路径编号
        /// </summary>
        public static Int32 StoragePathIdx
        {
            get
            {
                return storagePathIdx;
            }
            set
            {
                // Unlike Enabled and StorageCapacity, this setter and the ones below write to the
                // file even when the value is unchanged.
                storagePathIdx = value;
                Profile.SetValue("Snapshot", "StoragePathIdx", storagePathIdx);
            }
        }

        private static string filePrefix;
        /// <summary>
        /// 文件名前缀
        /// </summary>
        public static string FilePrefix
        {
            get
            {
                return filePrefix;
            }
            set
            {
                filePrefix = value;
                Profile.SetValue("Snapshot", "FilePrefix", filePrefix);
            }
        }

        private static int fileNameIdx;
        /// <summary>
        /// 文件名编号
        /// </summary>
        public static Int32 FileNameIdx
        {
            get
            {
                return fileNameIdx;
            }
            set
            {
                fileNameIdx = value;
                Profile.SetValue("Snapshot", "FileNameIdx", fileNameIdx);
            }
        }

        private static int startIdx;
        /// <summary>
        /// 起始编号
        /// </summary>
        public static Int32 StartIdx
        {
            get
            {
                return startIdx;
            }
            set
            {
                startIdx = value;
                Profile.SetValue("Snapshot", "StartIdx", startIdx);
            }
        }

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static SnapshotProfile()
        {
            // Values are parsed in order, and a failure stops the loading. That field and every
            // later one then keep their CLR default (false, 0 or null), not the profile defaults.
            // For example, a bad StorageCapacity leaves the capacity and indices at 0 and
            // FilePrefix null.
            try
            {
                enabled = Boolean.Parse(Profile.GetValue("Snapshot", "Enabled", "false"));
                storageCapacity = Int32.Parse(Profile.GetValue("Snapshot", "StorageCapacity", "100"));
                storagePathIdx = Int32.Parse(Profile.GetValue("Snapshot", "StoragePathIdx", "0"));
                filePrefix = Profile.GetValue("Snapshot", "FilePrefix", "Main");
                fileNameIdx = Int32.Parse(Profile.GetValue("Snapshot", "FileNameIdx", "0"));
                startIdx = Int32.Parse(Profile.GetValue("Snapshot", "StartIdx", "0"));
            }
            catch
            {}
        }
    }
}
