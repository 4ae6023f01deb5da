/*
 * Keeps the result-search settings as static values backed by a ResultSearchProfile.config profile
 * in the task folder under the profiles path. The static constructor reads every value once, using
 * a default for each missing key. After that, the getters serve the cached fields and never read
 * the profile again. Each setter compares the new value with the cached one and hands it to the
 * profile's SetValue only when it differs, so assigning an unchanged value causes no profile
 * write. Values are split into two sections: the four button search types in one, and the search
 * conditions in the other.
 */
using System;
using SelreFen.IO.Profile;
using SelreFen.OS;

namespace ALVENEX.UI.Documenting.Datas
{
    /// <summary>
    /// Every member is static, so one set of search settings is shared by the whole process.
    /// </summary>
    public class SearchProfile
    {
        /// <summary>
        /// Created on first use and then reused. Outside design time, the static constructor's
        /// first GetValue call creates it. At design time nothing is loaded, so the first setter
        /// that changes a value creates it instead.
        /// </summary>
        private static iProfile _profile = null;
        private static iProfile Profile
        {
            get
            {
                if (_profile == null)
                {
                    _profile = new iProfile(string.Format("{0}\\task\\ResultSearchProfile.config", ALVENEX.Core.FilePath.Profiles));
                }
                return _profile;
            }
        }
        
        /// <summary>
        /// [SearchType]
        /// </summary>
        private static readonly string SearchType = "SearchType";
        /// <summary>
        /// The string field SearchType shares its name with the enum. As an argument to SetValue or
        /// GetValue it resolves to the field and names the section. In declarations and in casts
        /// such as (SearchType) it is the enum type.
        /// </summary>
        private static SearchType _btn1Type;
        public static SearchType Btn1Type
        {
            get { return SearchProfile._btn1Type; }
            set
            {
                if (_btn1Type != value)
                {
                    _btn1Type = value;
                    // Stored as the enum's integer value. The static constructor reads it back
                    // with int.Parse and a cast, so a key holding text that is not an integer
                    // stops loading at this point.
                    Profile.SetValue(SearchType, "Btn1Type", (int)_btn1Type);
                }
            }
        }
        private static SearchType _btn2Type;
        /// <summary>
        /// Btn2Type to Btn4Type repeat Btn1Type's pattern with their own keys. When their keys are
        /// missing they load as the enum values 2, 3 and 4, while Btn1Type loads as 1.
        /// </summary>
        public static SearchType Btn2Type
        {
            get { return SearchProfile._btn2Type; }
            set
            {
                if (_btn2Type != value)
                {
                    _btn2Type = value;
                    Profile.SetValue(SearchType, "Btn2Type", (int)_btn2Type);
                }
            }
        }
        private static SearchType _btn3Type;
        public static SearchType Btn3Type
        {
            get { return SearchProfile._btn3Type; }
            set
            {
                if (_btn3Type != value)
                {
                    _btn3Type = value;
                    Profile.SetValue(SearchType, "Btn3Type", (int)_btn3Type);
                }
            }
        }
        private static SearchType _btn4Type;
        public static SearchType Btn4Type
        {
            get { return SearchProfile._btn4Type; }
            set
            {
                if (_btn4Type != value)
                {
                    _btn4Type = value;
                    Profile.SetValue(SearchType, "Btn4Type", (int)_btn4Type);
                }
            }
        }


        /// <summary>
        /// Condition
        /// </summary>
        private static readonly string ConditionSection = "Condition";
        /// <summary>
        /// 搜索所有
        /// </summary>
        private static bool _searchAll = false;
        public static bool SearchAll
        {
            get { return SearchProfile._searchAll; }
            set
            {
                if (_searchAll != value)
                {
                    _searchAll = value;
                    Profile.SetValue(ConditionSection, "SearchAll", value);
                }
            }
        }
        /// <summary>
        /// 设备名
        /// </summary>
        private static string _deviceName = "";
        /// <summary>
        /// String != compares contents, so assigning equal text held in another instance causes no
        /// write. Assigning null differs from any non-null text and is passed on to SetValue.
        /// </summary>
        public static string DeviceName
        {
            get { return _deviceName; }
            set
            {
                if (_deviceName != value)
                {
                    _deviceName = value;
                    Profile.SetValue(ConditionSection, "DeviceName", value);
                }
            }
        }
        /// <summary>
        /// 编号
        /// </summary>
        private static string _deviceSN = "";
        public static string DeviceSN
        {
            get { return _deviceSN; }
            set
            {
                if (_deviceSN != value)
                {
                    _deviceSN = value;
                    Profile.SetValue(ConditionSection, "DeviceSN", value);
                }
            }
        }
        /// <summary>
        /// 任务名
        /// </summary>
        private static string _taskName = "";
        public static string TaskName
        {
            get { return SearchProfile._taskName; }
            set
            {
                if (_taskName != value)
                {
                    _taskName = value;
                    Profile.SetValue(ConditionSection, "TaskName", value);
                }
            }
        }
        /// <summary>
        /// 操作员
        /// </summary>
        private static string _taskOperator = "";
        public static string TaskOperator
        {
            get { return SearchProfile._taskOperator; }
            set
            {
                if (_taskOperator != value)
                {
                    _taskOperator = value;
                    Profile.SetValue(ConditionSection, "TaskOperator", value);
                }
            }
        }
        /// <summary>
        /// DeviceCategoryEnable
        /// </summary>
        private static bool _deviceCategoryEnable;
        /// <summary>
        /// Each ...Enable flag is stored beside the value it gates: DeviceCategory, ResultType,
        /// Pass, ExecuteStartTime and ExecuteEndTime. Flag and value are saved independently, so
        /// switching a flag off leaves the stored value in the profile.
        /// </summary>
        public static bool DeviceCategoryEnable
        {
            get { return SearchProfile._deviceCategoryEnable; }
            set
            {
                if (_deviceCategoryEnable != value)
                {
                    _deviceCategoryEnable = value;
                    Profile.SetValue(ConditionSection, "DeviceCategoryEnable", value);
                }
            }
        }
        /// <summary>
        /// 设备类型
        /// </summary>
        private static int _deviceCategory;
        /// <summary>
        /// A plain int with no range check; it loads through int.Parse with a default of 0.
        /// </summary>
        public static int DeviceCategory
        {
            get { return SearchProfile._deviceCategory; }
            set
            {
                if (_deviceCategory != value)
                {
                    _deviceCategory = value;
                    Profile.SetValue(ConditionSection, "DeviceCategory", value);
                }
            }
        }
        /// <summary>
        /// 结果类型是否启用
        /// </summary>
        private static bool _resultTypeEnable;
        public static bool ResultTypeEnable
        {
            get { return SearchProfile._resultTypeEnable; }
            set
            {
                if (_resultTypeEnable != value)
                {
                    _resultTypeEnable = value;
                    Profile.SetValue(ConditionSection, "ResultTypeEnable", value);
                }
            }
        }
        /// <summary>
        /// 结果类型
        /// </summary>
        private static int _resultType;
        public static int ResultType
        {
            get { return SearchProfile._resultType; }
            set
            {
                if (_resultType != value)
                {
                    _resultType = value;
                    Profile.SetValue(ConditionSection, "ResultType", value);
                }
            }
        }
        /// <summary>
        /// 合格状态是否启用
        /// </summary>
        private static bool _passEnable;
        public static bool PassEnable
        {
            get { return SearchProfile._passEnable; }
            set
            {
                if (_passEnable != value)
                {
                    _passEnable = value;
                    Profile.SetValue(ConditionSection, "PassEnable", value);
                }
            }
        }
        /// <summary>
        /// 是否合格
        /// </summary>
        private static bool _pass;
        public static bool Pass
        {
            get { return SearchProfile._pass; }
            set
            {
                if (_pass != value)
                {
                    _pass = value;
                    Profile.SetValue(ConditionSection, "Pass", value);
                }
            }
        }
        /// <summary>
        /// ExecuteStartTimeEnable
        /// </summary>
        private static bool _executeStartTimeEnable;
        public static bool ExecuteStartTimeEnable
        {
            get { return SearchProfile._executeStartTimeEnable; }
            set
            {
                if (_executeStartTimeEnable != value)
                {
                    _executeStartTimeEnable = value;
                    Profile.SetValue(ConditionSection, "ExecuteStartTimeEnable", value);
                }
            }
        }
        /// <summary>
        /// 开始时间
        /// </summary>
        private static DateTime _executeStartTime;
        /// <summary>
        /// DateTime != compares ticks only. A new value that differs only in Kind counts as
        /// unchanged and is not saved.
        /// </summary>
        public static DateTime ExecuteStartTime
        {
            get { return SearchProfile._executeStartTime; }
            set
            {
                if (_executeStartTime != value)
                {
                    _executeStartTime = value;
                    Profile.SetValue(ConditionSection, "ExecuteStartTime", value);
                }
            }
        }
        /// <summary>
        /// ExecuteEndTimeEnable
        /// </summary>
        private static bool _executeEndTimeEnable;
        public static bool ExecuteEndTimeEnable
        {
            get { return SearchProfile._executeEndTimeEnable; }
            set
            {
                if (_executeEndTimeEnable != value)
                {
                    _executeEndTimeEnable = value;
                    Profile.SetValue(ConditionSection, "ExecuteEndTimeEnable", value);
                }
            }
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        private static DateTime _executeEndTime;
        /// <summary>
        /// Nothing here keeps ExecuteEndTime later than ExecuteStartTime; each is written on its
        /// own.
        /// </summary>
        public static DateTime ExecuteEndTime
        {
            get { return SearchProfile._executeEndTime; }
            set
            {
                if (_executeEndTime != value)
                {
                    _executeEndTime = value;
                    Profile.SetValue(ConditionSection, "ExecuteEndTime", value);
                }
            }
        }

        #region 构造函数

        /// <summary>
        /// Runs once before the first access to any SearchProfile member, after the field
        /// initializers have set the starting values.
        /// </summary>
        static SearchProfile()
        {
            // At design time nothing is read. Enum, numeric and bool fields keep their defaults,
            // and both DateTimes stay at DateTime.MinValue.
            if (!Utility.IsDesignTime)
            {
                // One try covers all reads in order, so the first value that fails to parse stops
                // loading there. Fields read before it keep their loaded values, and all later
                // ones keep their initializer values. For example, if DeviceCategory holds abc,
                // int.Parse throws: the button types and the name fields are loaded, while
                // DeviceCategory through ExecuteEndTime stay at 0, false or DateTime.MinValue.
                try
                {
                    // Defaults are passed as text because GetValue returns a string that is then
                    // parsed.
                    _btn1Type = (SearchType)int.Parse(Profile.GetValue(SearchType, "Btn1Type", "1"));
                    _btn2Type = (SearchType)int.Parse(Profile.GetValue(SearchType, "Btn2Type", "2"));
                    _btn3Type = (SearchType)int.Parse(Profile.GetValue(SearchType, "Btn3Type", "3"));
                    _btn4Type = (SearchType)int.Parse(Profile.GetValue(SearchType, "Btn4Type", "4"));

                    _searchAll = bool.Parse(Profile.GetValue(ConditionSection, "SearchAll", "false"));
                    _deviceName = Profile.GetValue(ConditionSection, "DeviceName", "");
                    _deviceSN = Profile.GetValue(ConditionSection, "DeviceSN", "");
                    _taskName = Profile.GetValue(ConditionSection, "TaskName", "");
                    _taskOperator = Profile.GetValue(ConditionSection, "TaskOperator", "");
                    _deviceCategoryEnable = bool.Parse(Profile.GetValue(ConditionSection, "DeviceCategoryEnable", "false"));
                    _deviceCategory = int.Parse(Profile.GetValue(ConditionSection, "DeviceCategory", "0"));
                    _resultTypeEnable = bool.Parse(Profile.GetValue(ConditionSection, "ResultTypeEnable", "false"));
                    _resultType = int.Parse(Profile.GetValue(ConditionSection, "ResultType", "0"));
                    _passEnable = bool.Parse(Profile.GetValue(ConditionSection, "PassEnable", "false"));
                    _pass = bool.Parse(Profile.GetValue(ConditionSection, "Pass", "false"));
                    _executeStartTimeEnable = bool.Parse(Profile.GetValue(ConditionSection, "ExecuteStartTimeEnable", "false"));
                    // The default is the current date formatted yyyy-MM-dd, taken when loading
                    // runs. A missing key therefore loads as midnight at the start of that day.
                    _executeStartTime = DateTime.Parse(Profile.GetValue(ConditionSection, "ExecuteStartTime", DateTime.Now.ToString("yyyy-MM-dd")));
                    _executeEndTimeEnable = bool.Parse(Profile.GetValue(ConditionSection, "ExecuteEndTimeEnable", "false"));
                    // Same rule as ExecuteStartTime, so with both keys missing the start and end
                    // load as the same instant.
                    _executeEndTime = DateTime.Parse(Profile.GetValue(ConditionSection, "ExecuteEndTime", DateTime.Now.ToString("yyyy-MM-dd")));
                }
                catch
                {
                }
            }
        }

        #endregion
    }
}
