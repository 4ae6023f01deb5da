/*
 * Declares the callback signatures and value types shared by the BTLE module code: delegates for
 * module status, received data, connection, device info and passcode notifications, and enums for
 * work mode, connection and bonding state, service and feature masks, and reset level. Service and
 * Feature members are bit values in a uint, so several can be OR-ed into one mask and tested with
 * AND. The file holds no state and runs no logic.
 */
using System.Collections.Generic;
using SelreFen.Comm;
using SelreFen.IO.Log;
using SelreFen.OS;
using SelreFen.IO.Profile;
using ALVENEX.Module.Controller;

namespace ALVENEX.BTLE
{
    /// <summary>
    /// for public  events ==>指示灯信号灯
    /// </summary>
    public delegate void ModuleStatusChangedEventHandler(bool IsOpen);
    /// <summary>
    /// 获取数据通讯变化的事件
    /// </summary>
    public delegate void ReceivedDataChangedEventHandler(string message);
    public delegate void ConnectionStatusChangedEventHandler(ConnectionStatus status);
    public delegate void GetConnectedInfoEventHandler(object sender, Dictionary<string, string> deviceInfo);
    /// <summary>
    /// 返回密码
    /// </summary>
    public delegate void GeneratePasscodeEventHandler(string passcode);
    /// <summary>
    /// Carries no payload, so a subscriber learns only that serial data arrived and must read it by
    /// other means.
    /// </summary>
    public delegate void SerialDataReceivedHanlder();

    /// <summary>
    /// 工作模式
    /// </summary>
    public enum WorkMode
    {
        /// <summary>
        /// CMD is 0, so an uninitialised WorkMode field reads as CMD.
        /// </summary>
        CMD,
        MLDP
    };
    /// <summary>
    /// BTLE 连接模式
    /// </summary>
    public enum ConnectionStatus
    {
        /// <summary>
        /// Connected is 0, so default(ConnectionStatus) reports Connected rather than DisConnected
        /// until a value is assigned.
        /// </summary>
        Connected,
        DisConnected
    };
    public enum BondedStatus
    {
        /// <summary>
        /// Bonded is 0, so an unset BondedStatus reads as Bonded.
        /// </summary>
        Bonded,
        DisBonded
    }

    /// <summary>
    /// BLE 服务
    /// </summary>
    public enum Service : uint
    {
        /// <summary>
        /// Each member is one bit, so masks combine by OR, e.g. DeviceInfo | Battery = 0xC0000000,
        /// and a service is present when (mask &amp; (uint)Service.Battery) != 0.
        /// </summary>
        DeviceInfo                                       = 0x80000000,
        Battery                                          = 0x40000000,
        HeartRate                                        = 0x20000000,
        HealthThermometer                                = 0x10000000,

        Glucose                                          = 0x08000000,
        BloodPressure                                    = 0x04000000,
        RunningSpeedCadence                              = 0x02000000,
        CyclingSpeedCadence                              = 0x01000000,

        CurrentTime                                      = 0x00800000,
        NextDSTChange                                    = 0x00400000,
        ReferenceTimeUpdate                              = 0x00200000,
        LinkLoss                                         = 0x00100000,

        ImmediateAlert                                   = 0x00080000,
        TXPower                                          = 0x00040000,
        AlertNotification                                = 0x00020000,
        PhoneAlertStatus                                 = 0x00010000,

        ScanParameters                                   = 0x00004000,
        PrivateService                                   = 0x00000001
    }
    /// <summary>
    /// BLE 特性
    /// </summary>
    public enum Feature : uint
    {
        /// <summary>
        /// The 0x80000000 bit fits only because the enum's underlying type is uint; cast to int, it
        /// becomes negative.
        /// </summary>
        Central                                          = 0x80000000,
        RealTimeRead0x40000000                           = 0x40000000,
        AutoAdvertise                                    = 0x20000000,
        EnableMLDP                                       = 0x10000000,

        AutoMLDPDisable                                  = 0x08000000,
        NoDirectAdvertisement                            = 0x04000000,
        UARTFlowControl                                  = 0x02000000,
        RunScriptAfterPowerOn                            = 0x01000000,

        Reserved                                         = 0x00800000,
        EnableAuthentication                             = 0x00400000,
        EnableRemoteCommand                              = 0x00200000,
        DoNotSaveBonding                                 = 0x00100000,

        /// <summary>
        /// Unlike its neighbours this is a three-bit field (bits 17–19): read it as (mask &amp;
        /// 0x000E0000) &gt;&gt; 17, e.g. 0x00040000 gives 2, and clear the field before OR-ing a
        /// new value in.
        /// </summary>
        IOCapabilities                                   = 0x000E0000,
        BlockSetCommandsInRemoteCommandMode              = 0x00010000,
        EnableOTA                                        = 0x00008000,
        iOSMode                                          = 0x00004000,

        ServerOnly                                       = 0x00002000,
        EnableUARTInScript                               = 0x00001000,
        AutoEnterMLDPMode                                = 0x00000800,
        MLDPWithoutStatus                                = 0x00000400
    }
    /// Full : RF re-calibration, restarts firmware upon completion.RN51, RN52展现 用户配置值
    /// Full: RN41用户配置值被擦掉。恢复成工厂默认值
    /// Part: RF re-calibration, restarts firmware upon completion.RN51,RN52保持用户配置值
    public enum FactoryResetLevel
    {
        /// <summary>
        /// Part is 0, so it is the default reset level.
        /// </summary>
        Part,//设备参数不进行重置
        All  //设备参数进行重置
    }


}
