namespace ALVENEX.SCPI
{
    /// <summary>
    /// Each value is the number sent to remote clients, so renumbering a member changes what they
    /// receive, while renaming it does not. C# accepts two members with the same value without
    /// complaint, so check any new code against every existing one.
    /// </summary>
    public enum CustomError
    {
        // 量程输出设置
        Count_of_ranges_out_of_range = 210,//量程数量超出范围
        Is_not_qualified_temperature_unit = 211, //非法的温度单位

        Pressure_unit_is_null = 212,//压力单位不能为空
        Is_not_control_mode = 213,//非控制模式
        Can_not_analog_mode = 214,//非模拟模式
        Set_Range_Failed = 215,//设置量程失败
        Existed_the_range = 216,//重复的量程
        Language_is_not_existed = 217,//语言不存在
        Execution_Error = 218,//执行时错误

        // 文件操作
        File_not_found = 219,

        // 测量
        Measure_error = 220, // 测量错误
        Failed_to_set_meaure_function = 221,//设置测量功能失败
        Failed_to_read_measure_value = 222, //读取测量值失败
        Failed_to_zero_pressure_module = 223, //压力模块校零失败
        Failed_to_clear_the_auto_zero_value = 224, //清除自动校零值失败

        // 控制
        Control_error = 240, // 控制错误
        Failed_to_set_target_pressure = 241, //设置目标压力失败
        Failed_to_set_pressure_mode = 242, //设置压力模块工作模式失败
        Failed_to_configure_control_parameters = 243, //设置控制模块参数失败

        // 文件
        Open_File_Failed = 251, //打开文件失败
        Data_CRC_Error = 252, //数据校验码错误

        // 校准
        Calibration_error = 260, // 校准错误
        Invalid_calibration_secure_code = 262,//无效的校准安全代码

        // 键值数据库操作
        Setion_name_not_found=271,//section名字没找到
        Key_name_not_found = 272,//key名字没找到
        Not_found_the_service_pack = 293, //没找到服务补丁
        The_service_pack_unavailable = 294,//服务补丁不可用
        //没有需要更新的应用程序
        AppUpdate_not_found=295,
        
        //没检测到模块
        Internal_module_is_not_connected = 300,//没检测到内部模块
        External_moduleA_is_not_connected = 301,//没检测到A外部模块
        External_moduleB_is_not_connected = 302,//没检测到B外部模块
        Supply_module_is_not_connected = 303,//没检测到供气模块
        Vacuum_module_is_not_connected = 304,//没检测到真空模块
        Barometer_module_is_not_connected = 305,//没检测到大气压模块

        SDMemory_is_not_found = 306,//没有检测到SD存储卡
        
        //蓝牙
        Open_BlueTooth_Failed = 351,//打开蓝牙失败
        Close_BlueTooth_Failed = 352,//关闭蓝牙失败

        //WIFI模块
        Open_WLAN_Failed = 361,//打开无线局域网失败
        Set_WLAN_address_mode_failed = 362,//设置地址模式失败
        Set_WLAN_address_failed = 363,//设置IP地址失败
        Communication_port_to_WIFI_module_is_not_open = 364, //WIFI模块的通信口没打开
        WLAN_is_not_connected = 365,//没固定的无线局域网

        //功能
        Function_Not_Support=366,//功能不支持

        //密码
        PasswordError = 367,//密码错误

        Failed_to_set_BLE_Params = 368,//设置无线网参数出错

        //HART
        HART_NoInitialize = 371,
        HART_NoOnlineDevice = 372,
        HART_Initialize_error = 373,
        HART_NotFoundDD = 374,
        HART_NotFoundParam = 375,
        HART_Communication_error = 376,
        HART_Device_NotSupport = 377,

        Directory_not_exist = 378,//工程目录不存在

        // The SCPI standard codes the handlers report under this enum
        Parameter_type_mismatch = -104,
        Setting_parameter_error = -220,
        Settings_conflict = -221,

    }
}
