namespace Tool.MainBoardCheck.SCommandsCollection
{
  /// <summary>
  /// 用户自定义错误编号
  /// </summary>
  public enum CustomError : int
  {
    /// <summary>
    /// 范围的数量超出标定范围
    /// </summary>
    Count_of_ranges_out_of_range = 210,

    /// <summary>
    /// 非合格的压力单位
    /// </summary>
    Is_not_qualified_pressure_unit = 211,

    /// <summary>
    /// 指定的压力单位不存在
    /// </summary>
    Pressure_unit_is_null = 212,

    /// <summary>
    /// 非控制模式
    /// </summary>
    Is_not_control_mode = 213,

    /// <summary>
    /// 不能设置为模拟量模式
    /// </summary>
    Can_not_analog_mode = 214,

    /// <summary>
    /// 设置量程失败
    /// </summary>
    Set_Range_Failed = 215,

    /// <summary>
    /// 指定的量程已存在
    /// </summary>
    Existed_the_range = 216,

    /// <summary>
    /// 指定的语言不存在
    /// </summary>
    Language_is_not_existed = 217,

    /// <summary>
    /// 执行故障
    /// </summary>
    Execution_Error = 218,

    /// <summary>
    /// 测量故障
    /// </summary>
    Measure_error = 220,

    /// <summary>
    /// 设置测量功能失败
    /// </summary>
    Failed_to_set_meaure_function = 221,

    /// <summary>
    /// 读取测量值失败
    /// </summary>
    Failed_to_read_measure_value = 222,

    /// <summary>
    /// 压力模块零位失败
    /// </summary>
    Failed_to_zero_pressure_module = 223,

    /// <summary>
    /// 压力模块清除自动零位值到失败
    /// </summary>
    Failed_to_clear_the_auto_zero_value = 224,

    /// <summary>
    /// 控制故障
    /// </summary>
    Control_error = 240,

    /// <summary>
    /// 设置目标压力失败
    /// </summary>
    Failed_to_set_target_pressure = 241,

    /// <summary>
    /// 设置压力模式失败
    /// </summary>
    Failed_to_set_pressure_mode = 242,

    /// <summary>
    /// 配置控制参数失败
    /// </summary>
    Failed_to_configure_control_parameters = 243,

    /// <summary>
    /// 打开文件失败
    /// </summary>
    Open_File_Failed = 251,

    /// <summary>
    /// 标定故障
    /// </summary>
    Calibration_error = 260,

    /// <summary>
    /// 无效的标定安全码
    /// </summary>
    Invalid_calibration_secure_code = 262,

    /// <summary>
    /// 指定的节名没有找到
    /// </summary>
    Setion_name_not_found = 271,

    /// <summary>
    /// 指定的键名没有找到
    /// </summary>
    Key_name_not_found = 272,

    /// <summary>
    /// 指定的的服务包安装没有找到
    /// </summary>
    Not_found_the_service_pack = 293,

    /// <summary>
    /// 指定的服务包安装不可用
    /// </summary>
    The_service_pack_unavailable = 294,

    /// <summary>
    /// 指定的应用程序更新包没有找到
    /// </summary>
    AppUpdate_not_found = 295,

    /// <summary>
    /// 指定的通信端口所连接的内部模块未连接
    /// </summary>
    Internal_module_is_not_connected = 300,

    /// <summary>
    /// 指定的通信端口所连接的外部A模块未连接
    /// </summary>
    External_moduleA_is_not_connected = 301,

    /// <summary>
    /// 指定的通信端口所连接的外部B模块未连接
    /// </summary>
    External_moduleB_is_not_connected = 302,

    /// <summary>
    /// 指定的通信端口所连接的气源模块未连接
    /// </summary>
    Supply_module_is_not_connected = 303,

    /// <summary>
    /// 指定的通信端口所连接的真空源模块未连接
    /// </summary>
    Vacuum_module_is_not_connected = 304,

    /// <summary>
    /// 指定的通信端口所连接的大气压力测量模块未连接
    /// </summary>
    Barometer_module_is_not_connected = 305,

    /// <summary>
    /// 打开WLAN模块串口失败
    /// </summary>
    Open_WLAN_Failed = 361,

    /// <summary>
    /// 设置WLAN模块获取网络地址模式失败
    /// </summary>
    Set_WLAN_address_mode_failed = 362,

    /// <summary>
    /// 设置WLAN模块网络地址失败
    /// </summary>
    Set_WLAN_address_failed = 363,

    /// <summary>
    /// WLAN模块通信端口未打开
    /// </summary>
    Communication_port_to_WIFI_module_is_not_open = 364,

    /// <summary>
    /// 设置WLAN模块网络无线连接失败
    /// </summary>
    WLAN_is_not_connected = 365,

    /// <summary>
    /// 控制的系列化器为XML序列化器，不支持此功能
    /// </summary>
    Function_Not_Support = 366,
  }
}
