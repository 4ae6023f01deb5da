/*
 * Holds the settings for one update run as plain read-write properties, with no validation or side
 * effects. The constructor turns on firmware and hardware matching, result display and
 * confirmation, and sets the USB VID and PID. It turns off factory restore, registry
 * initialization and linked start. The language option, the file and profile option lists, the
 * serial list and the tooling flag keep their type defaults, so the lists and strings stay null
 * until a caller assigns them.
 */
using System.Collections.Generic;

namespace App.Updater
{
    public class UpdateOptions
    {
        /// <summary>
        /// Every new instance starts from these values. The USB IDs are only stored here and are
        /// not checked against any device.
        /// </summary>
        public UpdateOptions()
        {
            MatchFirmware = true;
            MatchHardware = true;
            ShowResult = true;
            NeedConfirm = true;
            // Both IDs are held as ushort, so 0xCE is stored as 206 and 0x045E as 1118.
            PID = 0xCE;
            VID = 0x045E;
            FactoryRestore = false;
            InitializeRegistry = false;
            LinkStart = false;
        }

        #region Properties

        /// <summary>
        /// True on a new instance, set by the constructor.
        /// </summary>
        private bool _MatchFirmware;
        /// <summary>
        /// 严格匹配固件版本号
        /// </summary>
        public bool MatchFirmware
        {
            get
            {
                return _MatchFirmware;
            }
            set
            {
                _MatchFirmware = value;
            }
        }

        /// <summary>
        /// True on a new instance, set by the constructor.
        /// </summary>
        private bool _MatchHardware;
        /// <summary>
        /// 严格匹配硬件版本号
        /// </summary>
        public bool MatchHardware
        {
            get
            {
                return _MatchHardware;
            }
            set
            {
                _MatchHardware = value;
            }
        }

        /// <summary>
        /// True on a new instance, set by the constructor.
        /// </summary>
        private bool _ShowResult;
        /// <summary>
        /// 显示升级结果
        /// </summary>
        public bool ShowResult
        {
            get
            {
                return _ShowResult;
            }
            set
            {
                _ShowResult = value;
            }
        }

        private bool _NeedConfirm;
        /// <summary>
        /// 需要选项确认
        /// </summary>
        public bool NeedConfirm
        {
            get
            {
                return _NeedConfirm;
            }
            set
            {
                _NeedConfirm = value;
            }
        }

        /// <summary>
        /// Both the field initializer and the constructor set this to false, so a new instance is
        /// false either way.
        /// </summary>
        private bool _InitializeRegistry = false;
        /// <summary>
        /// 初始化注册表
        /// </summary>
        public bool InitializeRegistry
        {
            get
            {
                return _InitializeRegistry;
            }
            set
            {
                _InitializeRegistry = value;
            }
        }

        /// <summary>
        /// False on a new instance, set by the constructor.
        /// </summary>
        private bool _LinkStart;
        /// <summary>
        /// 升级实体之间是否连贯
        /// </summary>
        public bool LinkStart
        {
            get
            {
                return _LinkStart;
            }
            set
            {
                _LinkStart = value;
            }
        }

        /// <summary>
        /// Any ushort value is accepted; the constructor starts it at 0x045E.
        /// </summary>
        private ushort _VID;
        /// <summary>
        /// USB口的VID代码
        /// </summary>
        public ushort VID
        {
            get
            {
                return _VID;
            }
            set
            {
                _VID = value;
            }
        }

        private ushort _PID;
        /// <summary>
        /// USB口的PID代码
        /// </summary>
        public ushort PID
        {
            get
            {
                return _PID;
            }
            set
            {
                _PID = value;
            }
        }

        /// <summary>
        /// Not set by the constructor, so it starts as null until assigned.
        /// </summary>
        private LanguageOption _LanguageOption;
        /// <summary>
        /// 语言文件选项
        /// </summary>
        public LanguageOption LanguageOption
        {
            get
            {
                return _LanguageOption;
            }
            set
            {
                _LanguageOption = value;
            }
        }

        /// <summary>
        /// Null until assigned, because the constructor creates no list; code that adds file
        /// options must assign a list first.
        /// </summary>
        private List<FileOption> _FileOptions;
        /// <summary>
        /// 文件操作选项
        /// </summary>
        public List<FileOption> FileOptions
        {
            get
            {
                return _FileOptions;
            }
            set
            {
                _FileOptions = value;
            }
        }

        private bool _FactoryRestore;
        /// <summary>
        /// 恢复出厂设置
        /// </summary>
        public bool FactoryRestore
        {
            get
            {
                return _FactoryRestore;
            }
            set
            {
                _FactoryRestore = value;
            }
        }

        /// <summary>
        /// Null until a list is assigned, for the same reason as FileOptions.
        /// </summary>
        private List<ProfileOption> _ProfileOptions;
        /// <summary>
        /// Profile信息写入项目
        /// </summary>
        public List<ProfileOption> ProfileOptions
        {
            get
            {
                return _ProfileOptions;
            }
            set
            {
                _ProfileOptions = value;
            }
        }

        /// <summary>
        /// A single string rather than a collection, null until set.
        /// </summary>
        private string _SNLists;
        /// <summary>
        /// 序列号表
        /// </summary>
        public string SNLists
        {
            get
            {
                return _SNLists;
            }
            set
            {
                _SNLists = value;
            }
        }

        /// <summary>
        /// Defaults to "ALVENEX" when never assigned.
        /// </summary>
        private string _AppName = "ALVENEX";
        public string AppName
        {
            get
            {
                return _AppName;
            }
            set
            {
                _AppName = value;
            }
        }

        /// <summary>
        /// Not set by the constructor, so it is false on a new instance.
        /// </summary>
        private bool _IsToolingUpdate;
        public bool IsToolingUpdate
        {
            get
            {
                return _IsToolingUpdate;
            }
            set
            {
                _IsToolingUpdate = value;
            }
        }
        #endregion
    }
}
