/*
 * Sets up the instrument's SCPI command set and configures the shared listener that serves it.
 * InitialApplicationCommands does all the work in one pass. It first registers every
 * pattern-to-handler pair with the singleton ScpiListener.Entity in a single batch, then raises
 * applicationCommandsInitialed. After that it adds voltage unit scaling, caps the error queue and
 * sets the default status-register enable masks. Last, it wires logging, command dispatch, the
 * error beep and the captcha display hook. All state it touches lives either on the listener
 * singleton or in static members of SCPICommand, so the setup affects every connection that uses
 * that listener.
 */
using ALVENEX.Apps;
using ALVENEX.CloudClient;
using ALVENEX.Marketing.Authoriaztion;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.Resources;
using ALVENEX.SDC;
using ALVENEX.UI;
using ALVENEX.UI.Components;
using ALVENEX.UI.Documenting;
using ALVENEX.UI.HART;
using ALVENEX.UI.Setup;
using ALVENEX.Wlan;
using Microsoft.Win32;
using System;
using System.IO.Compression;
using SelreFen.Application.Core;
using SelreFen.Application.ExceptionV2;
using SelreFen.CRC;
using SelreFen.IO.Log;
using SelreFen.IO.Zip;
using SelreFen.Protocols.SCPI;
using SelreFen.Conversion;
using ALVENEX.FieldBus.HART;
using ALVENEX.LiveDataLog;
using System.Net.Sockets;
using SelreFen.SensorLib;
using System.IO.Ports;
using System.Windows.Forms;

namespace ALVENEX.SCPI
{
    public partial class SCPICommand
    {
        #region 初始化命令
        /// <summary>
        /// 初始化应用相关命令
        /// </summary>
        public static void InitialApplicationCommands()
        {
            // Each SCommand pairs a pattern with a static handler of this class. The patterns use
            // SCPI keyword notation: the uppercase part of a keyword is its short form, square
            // brackets mark an optional node, a trailing question mark makes it a query, and
            // vertical bars list accepted literal values. Placeholders such as <Numeric>,
            // <QuoteStr> and <UnquoStr> stand for parameter slots. All entries go in through one
            // AddCommands call, so the whole table is in place before the initialised flag below
            // is raised. A handler may be bound to more than one pattern; SetLanguage and
            // QueryLanguage, for example, answer under both DISPlay and DIAGnostic.
            ScpiListener.Entity.AddCommands(new SCommand[] {
                //读取仪器信息
                new SCommand("MEASure[:SCALar][:TEMPerature]?", GetControlInfo),
                new SCommand("MEASure[:SCALar]:CONTrol?", GetControlBriefInfo),
                new SCommand("MEASure[:SCALar]:ELECtricity#(1,2,3)?", MeasureElectricity),
                new SCommand("SENSe:ELECtricity:TCCHannel#(1,2) <QuoteStr>,Auto|Fixed[,<Numeric>]", SetTCConfiguration),
                new SCommand("SENSe:ELECtricity:RTDChannel#(1,2) <QuoteStr>,<QuoteStr>,2|3|4", SetRTDConfiguration),
                new SCommand("SENSe:ELECtricity:RTDChannel:LRTD#(1,2) <QuoteStr>,<Numeric>,2|3|4",SetTemporaryRTDConfig), 
                new SCommand("SENSe:ELECtricity:CHITem#(1,2) Current|Switch|RTD|TC|Volt|HART|None", SetElectricityItem),
                new SCommand("SENSe:ELECtricity:CHANsItem Current|Switch|RTD|TC|Volt|HART|None", SetElectricityItems),
                new SCommand("SENSe:ELECtricity:CHITem?", GetElectricityItem),
                new SCommand("SENSe:ElECtricity:CHINfo#(1,2)?",GetCurrentChannelInfo),
                new SCommand("SENSe:ELECtricity:TCCHannel#(1,2)?", GetTCConfiguration),
                new SCommand("SENSe:ELECtricity:RTDChannel#(1,2)?", GetRTDConfiguration),
                new SCommand("SENSe:ElECtricity:RANGe#(1,2)? Current|Switch|RTD|TC|Volt|HART", GetItemRange),
                new SCommand("SENSe:ELECtricity:VOLTchannel#(1,2) Volt12|Volt30", SetVoltConfiguration),
                new SCommand("SENSe:ELECtricity:VOLTchannel#(1,2)?",GetVoltConfiguration),
                new SCommand("SENSe:ELECtricity:SWITchchannel#(1,2) DryContact|WetContact|PNP|NPN", SetSwitchConfiguration),
                new SCommand("SENSe:ELECtricity:SWITchchannel#(1,2)?", GetSwitchConfiguration),
                new SCommand("MEASure[:SCALar]:AELectricity?", MeasureAllElectricity),
                new SCommand("MEASure[:SCALar]:AEINfo?", GetAllElecInfo),
                new SCommand("MEASure[:SCALar]:CH? PV|SV|TV|FV", MeasureCHValue),
                new SCommand("SENSe:ELECtricity:ZERo#(1,2) 0|1|ON|OFF", SetElectricalChannelZero),
                new SCommand("SENSe:ELECtricity:CJC:R0_?", GetCJCR0),
                new SCommand("SENSe:ELECtricity:CJC:R0_#(0,1,2) Manufactor|User,<UnquoStr>,<Numeric>", SetCJCR0),
                new SCommand("SENSe:ELECtricity:CHATtached?", GetElectricityAttached),
                new SCommand("SENSe:ELECtricity:CHATtached 0|1", SetElectricityAttached),
                new SCommand("[SOURce:]TEMPerature:STATus:MEASure",SetMeasureStatus),
                new SCommand("[SOURce:]TEMPerature:STATus:CONTrol <Numeric>,<Numeric>[,0|1,<Numeric>]", SetTargetValue),
                new SCommand("[SOURce:]TEMPerature:TARGet <Numeric>,<Numeric>", SetTargetTemperature),
                new SCommand("[SOURce:]TEMPerature:TARGet?", GetTargetTemperature),
                new SCommand("[SOURce:]TEMPerature:STATus?", GetControllerStatus),
                new SCommand("OUTPut:24V[:STATe] 0|1|OFF|ON", Set24VState),
                new SCommand("OUTPut:24V[:STATe]? [0|1]", Get24VState),
                new SCommand("[SOURce:]TEMPerature:OPTions?", GetControllerOptions),
                new SCommand("[SOURce:]TEMPerature:OPTions <Numeric>,<Numeric>,<Numeric>,<Numeric>,0|1,<Numeric>,0|1|ON|OFF,<Numeric>,<Numeric>,<Numeric>[,<Numeric>]",SetControllerOptions),
                new SCommand("[SOURce:]TEMPerature:STABility <Numeric>,<Numeric>",SetControllerStabilityTolerance),
                new SCommand("[SOURce:]TEMPerature:STABility?",GetStabilityTolerance),
                new SCommand("[SOURce:]TEMPerature:STABility:LIMit?",GetStabilityToleranceLimit),
                new SCommand("[SOURce:]TEMPerature:DWELlminutes?",GetDwellMinutes),
                new SCommand("[SOURce:]TEMPerature:DWELlminutes <Numeric>",SetDwellMinutes),
                new SCommand("[SOURce:]TEMPerature:TARTolerance?",GetTargetTolerance),
                new SCommand("[SOURce:]TEMPerature:TARTolerance <Numeric>,<Numeric>",SetTargetTolerance),
                new SCommand("[SOURce:]TEMPerature:OVERshot <Numeric>,<Numeric>", SetOverShotTolerance),
                new SCommand("[SOURce:]TEMPerature:TARTolerance:LIMit?",GetTargetToleranceLimit),
                new SCommand("[SOURce:]TEMPerature:SLEW <Numeric>,<Numeric>",SetControlSlew),
                new SCommand("[SOURce:]TEMPerature:SLEW?",GetControlSlew),
                new SCommand("[SOURce:]TEMPerature:PERSlew <Numeric>",SetControlSlewPercent),
                new SCommand("[SOURce:]TEMPerature:PERSlew?",GetControlSlewPercent),
                new SCommand("[SOURce:]TEMPerature:SLEW:LIMit?",GetControlSlewLimits),
                new SCommand("[SOURce:]TEMPerature:SLEW:PERLimit?",GetControlSlewPercentLimit),
                new SCommand("[SOURce:]TEMPerature:SETPoints:LIMit?",GetControllerSetpointLimits),
                new SCommand("[SOURce:]TEMPerature:CLIMit?",GetControllerLimits),
                new SCommand("[SOURce:]TEMPerature:SLIMit?",GetSetpointLimits),
                new SCommand("[SOURce:]TEMPerature:SLIMit 0|1|ON|OFF,<Numeric>,<Numeric>",SetSetpointLimits),
                new SCommand("[SOURce:]TEMPerature:CONFig?",GetControllerMeasureConfig),
                new SCommand("[SOURce:]TEMPerature:CONFig 0|1",SetControllerMeasureConfig),
                new SCommand("[SOURce:]TEMPerature:CONAction:OUTTime?",GetControlTimeOutAction),
                new SCommand("[SOURce:]TEMPerature:CONAction:OUTTime <Numeric>,<Numeric>,<Numeric>",SetControlTimeOutAction),
                new SCommand("[SOURce:]TEMPerature:OPTions:COOLing 0|1",SetCoolingMode),
                new SCommand("[SOURce:]TEMPerature:OPTions:COOLing?",GetCoolingMode),
                new SCommand("DIAGnostic:CONTroller:FANPwm <Numeric>",SetCoolingFanPWM),
                new SCommand("CALibration:ELECtricity:DATA Manufactor|User,<UnquoStr>,<Numeric>,<Numeric>,<Numeric>,<QuoteStr>,<QuoteStr>,<Numeric>,<Numeric>,<Numeric>", SetCalibrateData),
                new SCommand("CALibration:ELECtricity:DATA? Manufactor|User,<UnquoStr>,<Numeric>",GetCalibrationData),
                new SCommand("CALibration:ELECtricity:PRESet <Numeric>", RestoreToFactorCalibration),
                new SCommand("CALibration:CONTroller:DATA:INDication? Manufactor|User,<UnquoStr>", GetControllerIndicationCalData),
                new SCommand("CALibration:CONTroller:DATA:INDication:INCRement Manufactor|User,<UnquoStr>,<Numeric>,<Numeric>,<QuoteStr>,<QuoteStr>,<Numeric>,<Numeric>,<Numeric>", SetControllerIndicationCalDataIncrement),
                new SCommand("CALibration:CONTroller:DATA:INDication:ABSolute Manufactor|User,<UnquoStr>,<Numeric>,<Numeric>,<QuoteStr>,<QuoteStr>,<QuoteStr>,<Numeric>,<Numeric>,<Numeric>", SetControllerIndicationCalDataAbsolute),
                new SCommand("CALibration:CONTroller:DATA:FACTorsecondorder:INDication:ABSolute <UnquoStr>,<Numeric>,<Numeric>,<QuoteStr>,<QuoteStr>,<Numeric>,<Numeric>,<Numeric>", SetControllerIndicationSecondOrderCalDataAbsolute),
                new SCommand("CALibration:CONTroller:FRESet 1|2",SelfCalibrationDataRestore),
                new SCommand("CALibration:CONTroller:PERiod:COUNt?",GetPeriodCount),
                new SCommand("CALibration:CONTroller:PERiod:HEADer?",GetPeriodHeaders),
                new SCommand("CALibration:CONTroller:PERiod:INFo? <UnquoStr>",GetPeriodCalInfo),
                new SCommand("SYSTem:ERRor[:NEXT]?",QueryErrorMessage),
                new SCommand("SYSTem:VERSion? [\"APPLication\"|\"OS:FIRMware\"|\"OS:HARDware\"|\"CONTroller:FIRMware\"|\"CONTroller:HARDware\"|\"ElECtricity:FIRMware\"|\"ElECtricity:HARDware\"|\"DDLib-P\"|\"DDLib-T\"|\"XmlDDLib\"]",GetVersion),
                new SCommand("SYSTem:DATE <Numeric>,<Numeric>,<Numeric>",SetSystemDate),
                new SCommand("SYSTem:DATE?",GetSystemDate),
                new SCommand("SYSTem:TIME <Numeric>,<Numeric>,<Numeric>",SetSystemTime),
                new SCommand("SYSTem:TIME?",GetSystemTime),
                new SCommand("SYSTem:TIME:FORMat?",GetSystemTimeFormat),
                new SCommand("SYSTem:TIME:FORMat 0|1,<Numeric>",SetSystemTimeFormat),
                new SCommand("SYSTem:KLOCk 0|1|ON|OFF",LockLocalControl),
                new SCommand("SYSTem:KLOCk?",QueryLocalLockState),
                new SCommand("SYSTem:BEEPer:ALARm 0|1|ON|OFF",SetAlarmBeeperState),
                new SCommand("SYSTem:BEEPer:TOUCh 0|1|ON|OFF",SetTouchBeeperState),
                new SCommand("SYSTem:BEEPer:ORANge 0|1|ON|OFF", SetOverRangeBeeperState),
                new SCommand("SYSTem:ERSource:Auto 0|1|ON|OFF",SetAutoExtRefSourceStatus),
                new SCommand("SYSTem:STABility:TIME <Numeric>",SetStabilityTime),
                new SCommand("SYSTem:STABility:TOLerance <Numeric>",SetStabilityTolerance),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN[:STATe] 0|1|ON|OFF",SetWLANState),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN[:STATe]?",QueryWLANState),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:ADDRess <UnquoStr>",SetWLANAddress),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:ADDRess?",QueryWLANAddress),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:MASK <UnquoStr>",SetWLANMask),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:MASK?",QueryWLANMask),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:GATeway <UnquoStr>",SetWLANGateway),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:GATeway?",QueryWLANGateway),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:MAC?",QueryWLANMac),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:DHCP[:STATe] 0|1|OFF|ON",SetWLANDHCPState),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:DHCP[:STATe]?",QueryWLANDHCPState),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:SSID? [ALL]",QueryWLANSSID),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:CONNect <QuoteStr>,<QuoteStr>[,<QuoteStr>]",ConnectWLAN),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:CONNect?",QueryWLANConnectState),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:DISConnect",DisconnectWLAN),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:DBM?",QueryWLANdBm),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:DHCP?",GetEthernetDHCPEnable),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:DHCP 0|1|OFF|ON",SetEthernetDHCPEnable),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:ADDRess?",GetEthernetAddress),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:ADDRess <UnquoStr>", SetEthernetAddress),
                //SCPI-2013：添加以太网相关设置、取值命令：
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:MASK?",GetEthernetMask),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:MASK <UnquoStr>", SetEthernetMask),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:GATeway?",GetEthernetGateway),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:GATeway <UnquoStr>", SetEthernetGatway),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:PHYSicaladdress?", GetEthernetPhysicalAddress),
                new SCommand("SYSTem:REGistry:INITiate [0|1]",InitiateRegistry),
                new SCommand("SYSTem:REGistry:DATA <QuoteStr>,<QuoteStr>,<QuoteStr>,BINary|DWord|ExpandString|MultiString|QWord|String",SetRegistry),
                new SCommand("SYSTem:REGistry:DATA? <QuoteStr>,<QuoteStr>",GetRegistry),
                new SCommand("SYSTem:REGistry:DELete <QuoteStr>,<QuoteStr>",DeleteRegistry),
                new SCommand("SYSTem:REGistry:SAVE HKEY_LOCAL_MACHINE|HKEY_CLASSES_ROOT|HKEY_CURRENT_USER|HKEY_USERS|ALL",SaveRegistry),
                new SCommand("SYSTem:STATe?",QuerySystemState),
                new SCommand("SYSTem:STATe 0|1",SetSystemState),
                new SCommand("SYSTem:PASSword:EDIT <UnquoStr>,<UnquoStr>,<UnquoStr>",EditUserPassword),
                new SCommand("SYSTem:PASSword:ENABle:TASK?",GetPasswordEnableTask),
                new SCommand("SYSTem:PASSword:ENABle:TASK 0|1",SetPasswordEnableTask),
                new SCommand("SYSTem:PASSword:ENABle:SENSor?",GetPasswordEnableSensor),
                new SCommand("SYSTem:PASSword:ENABle:SENSor 0|1",SetPasswordEnableSensor),
                new SCommand("SYSTem:VOLume?",GetSoundVolume),
                new SCommand("SYSTem:VOLume <Numeric>",SetSoundVolume),
                new SCommand("SYSTem:COMMunicate:BLUEtooth[:STATe]?",QueryBlueToothState),
                new SCommand("SYSTem:COMMunicate:BLUEtooth[:STATe] 0|1|ON|OFF",SetBlueToothState),
                new SCommand("SYSTem:COMMunicate:BLUEtooth:NAMe?",QueryBlueToothName),
                new SCommand("SYSTem:COMMunicate:BLUEtooth:NAMe <UnquoStr>",SetBlueToothName),
                new SCommand("SYSTem:COMMunicate:BLUEtooth:SEARch 0|1",SearchBlueToothDevices),
                new SCommand("SYSTem:SCReensaver 1|5|10|30|60|-1",SetScreenSaverSettings),
                new SCommand("SYSTem:SCReensaver?",GetScreenSaverSettings),
                new SCommand("SYSTem:COMMunicate:BLE:CONFig? Name|Enable|PackSize|PackIntervalMillisecond|TimeIntervalLivedataMillisecond|SR|SE|SS|PS|ST|PC_1|PC_2|PC_3|PC_4|SUW_1|SUW_2|SUW_3|SUW_4",GetBLEParams),
                new SCommand("SYSTem:COMMunicate:BLE:CONFig Manufactor|User,<UnquoStr>,Name|Enable|PackSize|PackIntervalMillisecond|TimeIntervalLivedataMillisecond|SR|SE|SS|PS|ST|PC_1|PC_2|PC_3|PC_4|SUW_1|SUW_2|SUW_3|SUW_4,<UnquoStr>[,<UnquoStr>][,<UnquoStr>]",SetBLEParams),
				//脚本运行
				new SCommand("PROGram:RUN <QuoteStr>[,<QuoteStr>]",RunProgram),
                new SCommand("PROGram:EXIT [<QuoteStr>]",StopProgram),
                new SCommand("PROGram:STATe? [<QuoteStr>]",QueryProgramState),
                //trace命令
                new SCommand("TRACe:CATalog?", QueryTraceCatalog),
                new SCommand("TRACe#(-1)[:DATA]?", QueryTraceData),
                new SCommand("TRACe:STARt",StartTrace),
                new SCommand("TRACe:STOP", StopTrace),
                new SCommand("TRACe:STATe?", QueryTraceState),
                //单位命令
                new SCommand("UNIT:TEMPerature <Numeric>|<QuoteStr>",SetSystemTemperatureUnit), 
                new SCommand("UNIT:TEMPerature?",GetSystemTemperatureUnit),
                //校准任务数据命令
                new SCommand("TASK:INSTrument:COUNt?", QueryInstrumentCount),
                new SCommand("TASK:INSTrument:RESult:COUNt? <UnquoStr>", QueryInstrumentResultCount),
                new SCommand("TASK:INSTrument:CATalog? <Numeric>,<Numeric>", QueryInstrumentHeader),
                new SCommand("TASK:INSTrument:RESult:CATalog? <UnquoStr>,<Numeric>,<Numeric>", QueryInstrumentResultHeader),
                new SCommand("TASK:INSTrument:INFo? <UnquoStr>|<QuoteStr>", QueryInstrumentInfo),
                new SCommand("TASK:INSTrument:RESult:CLEAr <UnquoStr>", ClearInstrumentResults),
                new SCommand("TASK:INSTrument:SEARch:COUNt? <QuoteStr>", QueryInstrumentSearchCount),
                new SCommand("TASK:INSTrument:SEARch:CATalog? <QuoteStr>,<Numeric>,<Numeric>", QueryInstrumentSearchHeader),
                //T任务数据命令
                new SCommand("TASK:TEST:COUNt?", QueryTaskCount),
                new SCommand("TASK:TEST:RESult:COUNt? <UnquoStr>", QueryTaskResultCount),
                new SCommand("TASK:TEST:CATalog? <Numeric>,<Numeric>", QueryTaskHeader),
                new SCommand("TASK:TEST:RESult:CATalog? <UnquoStr>,<Numeric>,<Numeric>", QueryTaskResultHeader),
                new SCommand("TASK:TEST:INFo? <UnquoStr>|<QuoteStr>", QueryTaskInfo),
                new SCommand("TASK:TEST:RESult:CLEAr <UnquoStr>", ClearTaskResults),
                new SCommand("TASK:TEST:SEARch:COUNt? <QuoteStr>", QueryTaskSearchCount),
                new SCommand("TASK:TEST:SEARch:CATalog? <QuoteStr>,<Numeric>,<Numeric>", QueryTaskSearchHeader),
                //R任务命令
                new SCommand("TASK:RESult:COUNt?",QueryResultCount),
                new SCommand("TASK:RESult:CATalog? <Numeric>,<Numeric>",QueryResultHeader),
                new SCommand("TASK:RESult:INFo? <UnquoStr>|<QuoteStr>",QueryResultInfo),
                new SCommand("TASK:RESult:SEARch:COUNt? <QuoteStr>",QueryResultSearchCount),
                new SCommand("TASK:RESult:SEARch:CATalog? <QuoteStr>,<Numeric>,<Numeric>",QueryResultSearchHeader),
                
                
                //删除任务，记录命令
                new SCommand("TASK:DELete TASK|RESult|INSTrument,<UnquoStr>|<QuoteStr>",ExecuteDelete),
                new SCommand("TASK:ADD:TEST <UnquoStr>",AddTask),
                new SCommand("TASK:ADD:INSTrument <UnquoStr>,<UnquoStr>",AddInstrument),
                new SCommand("TASK:ADD:RESult <UnquoStr>",AddResult),

                //HART设备相关命令
                new SCommand("HART:SEARCH Start|Stop|Zero[,<Numeric>][,<Numeric>]",SetHartToSearch), 
                new SCommand("HART:DEVICES?",QueryHartDevices),
                new SCommand("HART:CONnect <Numeric>",SetHartToConnectDevice),
                new SCommand("HART:ONLDEVice:INFO? [<UnquoStr>]",QueryHartDeviceInfo),
                new SCommand("HART:ONLDEVice:SENSor? [<UnquoStr>]",QueryHartDeviceSensorInfo),
                new SCommand("HART:ONLDEVice:OUTput? [<UnquoStr>]",QueryHartDeviceOutputInfo),
                new SCommand("HART:ONLDEVice:PARameter? <QuoteStr>",QueryHartDeviceParameters),
                new SCommand("HART:ONLDEVice:PARameter <QuoteStr>,<QuoteStr>|<Numeric>",SetHartDeviceParameters),
                new SCommand("HART:ONLDEVice:CONNected?",QueryHartDeviceConnected),
                new SCommand("HART:ONLDEVice:PROCess?",QueryHartDeviceProcessVariable),
                new SCommand("HART:ONLDEVice:PROCess PV|AO|%|SV|TV|FV|LoopCurrent",SetHartDeviceProcessVariable),
                new SCommand("HART:ONLDEVice:PROCess:VALue? [PV|AO|%|SV|TV|FV|LoopCurrent]",QueryHartDeviceProcessValue),
                
                //应用数据操作
                new SCommand("APPLication:DATas:COUNt? STEP|SWITch|SNAPshot", GetApplicationDataCount),
                new SCommand("APPLication:DATas:DATa? STEP|SWITch|SNAPshot,<Numeric>", GetApplicationData),
                new SCommand("APPLication:DATas:DELete STEP|SWITch|SNAPshot,<UnquoStr>", DeleteApplicationData),
                new SCommand("APPLication:DATas:DIAGnosis:RESult:LENGth? <QuoteStr>", GetDiagnosisDataResultsLength),
                new SCommand("APPLication:DATas:DIAGnosis:RESult:DATa? <QuoteStr>,<Numeric>,<Numeric>", GetDiagnosisDataResult), 
                
                new SCommand("SENSor:COUNt? RTD|SPRT|CVD|NTC|NTC_SH2|SMART|UUT|<Numeric>",GetSensorsCount),
                new SCommand("SENSor:CATalog? <SensorType>,<offset>,<count>",GetSensorsHeader),
                new SCommand("SENSor:INFormations? <UnquoStr>|<QuoteStr>",GetSensorInfo),
                new SCommand("SENSor:SETSensorinfo:ADD RTD|SPRT|CVD|NTC|NTC_SH2|<Numeric>,<QuoteStr>",AddSensorInfo),
                new SCommand("SENSor:SETSensorinfo:UPDate RTD|SPRT|CVD|NTC|NTC_SH2|<Numeric>,<QuoteStr>",UpdateSensorInfo),
                new SCommand("SENSor:Delete <QuoteStr>",DeleteSensor),
                new SCommand("SENSor:SEARch? <QuoteStr>",SearchSensors),
                new SCommand("SENSor:REF:AVAilable?", GetExtRefAvailable),
                new SCommand("SENSor:REF[:SENSorinfo]?", GetRefInfo),
                new SCommand("SENSor:REF[:SENSorinfo]:ORDinary <UnquoStr>,<QuoteStr>", SetRefOrdinarySensor),
                new SCommand("SENSor:REF[:SENSorinfo]:SMARt <UnquoStr>,<QuoteStr>", SetRefSmartSensor),
                new SCommand("DISPlay:BRIGhtness Percentage|Value,<Numeric>",SetDisplayBrightness),
                new SCommand("DISPlay:BRIGhtness? Percentage|Value",QueryDisplayBrightness),
                new SCommand("DISPlay:LANGuage <UnquoStr>[,0|1]",SetLanguage),
                new SCommand("DISPlay:LANGuage?",QueryLanguage),
                new SCommand("DISPlay:MESSagebox <QuoteStr>",DisplayMessagebox),
                new SCommand("DISPlay:DECimals:CONTrol?", GetDisplayControllerDecimal),
                new SCommand("DISPlay:DECimals:CONTrol 0|1|2|3", SetDisplayControllerDecimal),
                new SCommand("DISPlay:DECimals:REF?", GetDisplayRefDecimals),
                new SCommand("DISPlay:DECimals:REF 0|1|2|3", SetDisplayRefDecimals),
                new SCommand("DISPlay:DECimals:CHTemp?", GetCHTempDecimals),
                new SCommand("DISPlay:DECimals:CHTemp 0|1|2|3", SetCHTempDecimals),
                new SCommand("DISPlay:DECimals:ELECtric?", GetCHElectricItemsDecimals),
                new SCommand("DISPlay:DECimals:ELECtric 0|1|2|3|4", SetCHElectricItemsDecimals),
                new SCommand("DISPlay:HOME?", QueryDisplayBackToHome),
                new SCommand("DISPlay:HOME", SetDisplayBackToHome),
                new SCommand("DISPlay:THEMe?",GetSystemThemeName),
                new SCommand("DISPlay:THEMe:ALLNames?", GetSystemThemesAllName),
                new SCommand("DISPlay:THEMe <UnquoStr>[,0|1]", SetSystemTheme),
                
                new SCommand("MMEMory:FREE[:ALL]?",QueryMMemoryFreeSize),
                new SCommand("MMEMory:DISK:FREE? <QuoteStr>",QueryDiskFreeSize),
                new SCommand("MMEMory:CATalog? [<QuoteStr>]",QueryMMemoryCatalog),
                new SCommand("MMEMory:EXISt:FILE? <QuoteStr>",QueryFileIsExist),
                new SCommand("MMEMory:EXISt:DIREctory? <QuoteStr>",QueryDirectoryIsExist),
                new SCommand("MMEMory:DATA <QuoteStr>,<UnquoStr>,APPend|TRUNcate",WriteFile),
                new SCommand("MMEMory:DATA? <QuoteStr>",ReadFile),
                new SCommand("MMEMory:UNPAck <QuoteStr>,<QuoteStr>[,<QuoteStr>]",UnpackFile),
                new SCommand("MMEMory:DELete <QuoteStr>",DeleteFile),
                new SCommand("MMEMory:DELete:DIRectory <QuoteStr>[,0|1]",DeleteDirectory),
                new SCommand("MMEMory:VALue <QuoteStr>,<QuoteStr>",WriteToConfigFile),
                new SCommand("MMEMory:VALue? <QuoteStr>,<QuoteStr>",ReadFromConfigFile),
                new SCommand("MMEMory:FILE <QuoteStr>,<UnquoStr>,<Numeric>",WriteFileWiCheck),   //  不可删除，固件更新用
                new SCommand("MMEMory:CHECk? <QuoteStr>,MD5|CRC16",QueryFileMD5),                //  不可删除，固件更新用
                new SCommand("MMEMory:USBDirectory?",QueryUsbDirectory),                         //  不可删除，固件更新用

                //SCPI2013 诊断命令
                new SCommand("DIAGnostic:CONTroller:OVERtemp?",GetOverTempStatus),
                new SCommand("DIAGnostic:IDN?",GetSerialNumber),
                new SCommand("DIAGnostic:IDN <UnquoStr>",SetSerialNumber),
                new SCommand("DIAGnostic:MODel?",GetModel),
                new SCommand("DIAGnostic:MODel <UnquoStr>",SetModel),
                new SCommand("DIAGnostic:TAG?",GetTag),
                new SCommand("DIAGnostic:TAG <UnquoStr>",SetTag),
                new SCommand("DIAGnostic:NAMe?",GetName),
                new SCommand("DIAGnostic:NAMe <UnquoStr>",SetName),
                new SCommand("DIAGnostic:GUID?", GetGuid),
                new SCommand("DIAGnostic:GUID <UnquoStr>", SetGuid),
                new SCommand("DIAGnostic:HOST? <UnquoStr>",QueryHostFieldValue),
                new SCommand("DIAGnostic:HOST <UnquoStr>,<UnquoStr>",SetHostFieldValue),
                new SCommand("DIAGnostic:RANGe?",GetRange),
                new SCommand("DIAGnostic:RANGe <Numeric>,<Numeric>,<Numeric>|<QuoteStr>",SetRange),
                new SCommand("DIAGnostic:CONTroller:RANGe:TRANsfer?",GetControllerRangeTransfer),
                new SCommand("DIAGnostic:CONTroller:RANGe:TRANsfer <Numeric>,<Numeric>,<Numeric>",SetControllerRangeTransfer),
                new SCommand("DIAGnostic:PROFile? <QuoteStr>,<UnquoStr>,<UnquoStr>",QueryProfileFieldValue),
                new SCommand("DIAGnostic:PROFile <QuoteStr>,<UnquoStr>,<UnquoStr>,<QuoteStr>",SetProfileFieldValue),
                new SCommand("DIAGnostic:VERSion[:PRODuct]? [ALL|<QuoteStr>]",QureyAppVersion),
                new SCommand("DIAGnostic:FEATures:ENABle? [0|1|2|3|4|5|ALL|HART|TASK|Electric|WLAN|BLE]",QueryFunctionEnable),
                new SCommand("DIAGnostic:FEATures:ENABle [0|1|2|3|4|5|ALL|HART|TASK|Electric|WLAN|BLE,]0|1",SetFunctionEnable),
                new SCommand("DIAGnostic:SYSTem:UPDAte <QuoteStr>[,<UnquoStr>]",GotoUpdate),
                new SCommand("DIAGnostic:SYSTem:UPDAte?",GetToolingUpdateStatus),
                new SCommand("DIAGnostic:SYSTem:VPID?",GetSystemVidPid),
                new SCommand("DIAGnostic:SYSTem:VPID MICRosoft|TelveRia",SetSystemVidPid),
                new SCommand("DIAGnostic:SYSTem:RESTore Manufactor|User,<UnquoStr>[,0|1]",RestoreSystem),
                new SCommand("DIAGnostic:LiveDate:Run 0|1",SetLiveDataLogState),
                new SCommand("DIAGnostic:SYSTem:INFOs:VOLTages?",GetSystemVoltages),
                new SCommand("DIAGnostic:SYSTem:INFOs:SCREen?",GetScreenPixels),
                new SCommand("DIAGnostic:LOGO?", GetExistLogoImagesName),
                new SCommand("DIAGnostic:LOGO <QuoteStr>",SetLogo),
                new SCommand("DIAGnostic:LOGO:DELete <QuoteStr>", DeleteLogo),
                new SCommand("DIAGnostic:BLOGo <QuoteStr>",SetBootLogo),
                
                
                new SCommand("DIAGnostic:LANGuage <UnquoStr>[,0|1]",SetLanguage),
                new SCommand("DIAGnostic:LANGuage?",QueryLanguage),
                new SCommand("DIAGnostic:LANGuage:CONFig <QuoteStr>", SetLanguageStr),
                new SCommand("DIAGnostic:LANGuage:CONFig?", QueryLanguageStr),
                new SCommand("DIAGnostic:SYSTem:REBoot",SystemReboot),
                new SCommand("DIAGnostic:CSPEed:MAX",SetControlSlewMax),
                new SCommand("DIAGnostic:DIAGnosis 0|1",DiagnosisEnable),
                new SCommand("DIAGnostic:CalDueDate?", GetCalDueDate),
                new SCommand("DIAGnostic:CalDueDate 0|1[,<Numeric>,<Numeric>,<Numeric>]", SetCalDueDate),
                new SCommand("DIAGnostic:SimulateState 0|1",SetSimulateState),
                new SCommand("DIAGnostic:SimulateData <UnquoStr>",SetSimulateLiveData),
                new SCommand("DIAGnostic:LiveDataPB?",GetSimulateLiveData),
                //SCPI2013：添加启动继电器命令
                new SCommand("DIAGnostic:SYSTem:LNKRun <QuoteStr>", RestStartupProgram),
                new SCommand("DIAGnostic:StatisticalTime?",GetStatisticsTime),

                /* SCPI-2013 ：SCPI-2013:修改以下指令，提升性能 */
                new SCommand("SENSe:CONTrol:STATus:SEMiAuto <Numeric>,<Numeric>,<Numeric>",SetSemiAutoStatus),
                new SCommand("SENSe:CONTrol:STATus:MANual <Numeric>,<Numeric>,<Numeric>,<Numeric>,<Numeric>,<Numeric>[,<Numeric>]",SetManualStatus),
                new SCommand("MEASure:PV?",MeasurePV),
                new SCommand("MEASure:SV?",MeasureSV),
                new SCommand("SENSe:ELECtricity:TEST <Numeric>",SetTestMode),
                new SCommand("SENSe:CONTrol:SEMiauto#(0,1)",SetControllerSemiAutoVisible),
                //SCPI2013：优化数据读取方式：
                new SCommand("DIAGnostic:CONTroller:RUNinfo? <Numeric>", GetControllerRunInfo),
                //SCPI-2013：启用/禁用温度模块开关机：
                new SCommand("DIAGnostic:CONTroller:POWer 0|1",SetControllerPowerEnable),

                /*SCPI 2013 :修改以下指令保证兼容性，通过新增自诊断指令，实现原有接口功能 */
                new SCommand("DIAGnostic:CONTroller:FRAM? B64|HEX,<Numeric>,<Numeric>", GetFeRAMData),
                new SCommand("DIAGnostic:CONTroller:FRAM B64|HEX,<Numeric>,<QuoteStr>", SetFeRamData),
                new SCommand("DIAGnostic:CONTroller:IDN?",GetControllerSN),
                new SCommand("DIAGnostic:CONTroller:IDN <QuoteStr>", SetControllerSN),
                new SCommand("DIAGnostic:CONTroller:TAG?",GetControllerTag),
                new SCommand("DIAGnostic:CONTroller:TAG <QuoteStr>", SetControllerTag),
                new SCommand("DIAGnostic:CONTroller:ROOMtemp?",GetRoomTemp),
                new SCommand("DIAGnostic:CONTroller:COMParisonres? <UnquoStr>", GetComparisonRTD),
                new SCommand("DIAGnostic:CONTroller:COMParisonres <UnquoStr>,<Numeric>", SetComparisonRTD),
                new SCommand("DIAGnostic:CONTroller:SOFTcutdown 0|1",SetSoftCutDownEnable),
                new SCommand("DIAGnostic:CONTroller:TEMP:RSETfacsetpoints <QuoteStr>,<QuoteStr>",ResetTempFieldFacCalSetpoints),
                new SCommand("DIAGnostic:CONTroller:LOADer?", CheckControllerLoader),
                new SCommand("DIAGnostic:CONTroller:TOPext?", GetTopExtControlEnable),
                new SCommand("DIAGnostic:CONTroller:TOPext 0|1", SetTopExtControlEnable),
                new SCommand("DIAGnostic:ELECtricity:POWer 0|1",SetElectricityPowerEnable),
                new SCommand("DIAGnostic:ELECtricity:DEVicetype?",GetElectricityDeviceType),
                new SCommand("DIAGnostic:ELECtricity:IDN?",GetElectricitySN),
                new SCommand("DIAGnostic:ELECtricity:IDN <QuoteStr>", SetElectricitySN),
                new SCommand("DIAGnostic:ELECtricity:TAG?", GetElectricityTag),
                new SCommand("DIAGnostic:ELECtricity:TAG <QuoteStr>", SetElectricityTag),
                new SCommand("DIAGnostic:ELECtricity:CRINfo?",GetElectricityCopyRightInfo),
                new SCommand("DIAGnostic:ELECtricity:CRINfo <QuoteStr>", SetElectricityCopyRightInfo),
                new SCommand("DIAGnostic:ELECtricity:MFRDate?",GetManufactureDate),
                new SCommand("DIAGnostic:ELECtricity:MFRDate <UnquoStr>", SetManufactureDate),
                new SCommand("DIAGnostic:ELECtricity:LFRDate?",GetProductionDate),
                new SCommand("DIAGnostic:ELECtricity:LFRDate <UnquoStr>", SetProductionDate),
                new SCommand("DIAGnostic:ELECtricity:POWerstatus?",GetElectricPowerStatus),
                new SCommand("DIAGnostic:ElECtricity:CLS:STACtions#(1,2)",ClearElectricitySTActions),
                new SCommand("DIAGnostic:ELECtricity:IDIagnosis <Numeric>",SetElectricItemDiagnosis),
                new SCommand("DIAGnostic:ELECtricity:LOADer?", CheckElectricityLoader),
                new SCommand("DIAGnostic:ELECtricity:CATegory?", GetElectricityCategory),
                new SCommand("DIAGnostic:ELECtricity:CATegory <Numeric>", SetElectricityCategory),
                new SCommand("DIAGnostic:MEMory?",GetSystemMemory),
                new SCommand("DIAGnostic:CPU?",QueryCpuPercent),
                new SCommand("DIAGnostic:WRITe? <Numeric>",WriteOutBuffers),
                new SCommand("DIAGnostic:WRITe:CLEar",OutBufferClear),
                new SCommand("DIAGnostic:FORWardform 0|1[,<QuoteStr>]", ShowForwardForm),
                new SCommand("DIAGnostic:FORWardform?",QueryForwardForm),
                new SCommand("DIAGnostic:FORWardform:VALue <Numeric>,<UnquoStr>",SetForwardFormValue),
                new SCommand("DIAGnostic:LOCKforward 0|1",LockForwardForm),
                new SCommand("DIAGnostic:CONTroller:COMMand <QuoteStr>",SendControllerCommand),
                new SCommand("DIAGnostic:ElECtricity:COMMand <QuoteStr>",SendElectricityCommand),
                new SCommand("DIAGnostic:SCREen:CHECker <Numeric>[,<Numeric>]",ScreenAndAudioCheckCommand),
                new SCommand("DIAGnostic:AUTHoriaztion:ENABle 0|1", SetDiagnosticAuthoriaztionEnableState),
                new SCommand("DIAGnostic:AUTHoriaztion:ENABle?", GetDiagnosticAuthoriaztionEnableState),
                new SCommand("DIAGnostic:AUTHoriaztion:WRITe <UnquoStr>,<Numeric>,<QuoteStr>", SetDiagnosticAuthoriaztion),
                new SCommand("DIAGnostic:AUTHoriaztion:READ? <UnquoStr>,<Numeric>", GetDiagnosticAuthoriaztion),
                new SCommand("DIAGnostic:AUTHoriaztion:RESet <UnquoStr>,<Numeric>", ResetDiagnosticAuthoriaztion),
                new SCommand("DIAGnostic:EXCeption:TEST:SET <Numerric>,0|1", SetExceptionTestEnable),
                new SCommand("DIAGnostics:LINK:PLATform?", GetLinkPlatform),
                new SCommand("DIAGnostics:LINK:PLATform 0|1", SetLinkPlatform) ,
                new SCommand("DIAGnostics:LINK:BROKer:SERVer?", GetLinkServerURL),
                new SCommand("DIAGnostics:LINK:BROKer:SERVer <serverurl>,[port]", SetLinkServerURL),
                new SCommand("DIAGnostics:LINK:OTA:SERVer?", GetLinkOTAServerURL),
                new SCommand("DIAGnostics:LINK:OTA:SERVer <serverurl>", SetLinkOTAServerURL),
                new SCommand("DATA:LIVe?", GetLiveData),
                new SCommand("DATA:LIVe:UPLoad 0|1[,<Numeric>]", SetUpLoadLiveData),
                new SCommand("DATA:DEViceinfo?", GetDeviceInfo),
                new SCommand("DISPlay:ACLOud:CAPTcha 0|1,<UnquoStr>,<Numeric>",DisplayCaptcha),
            });

            // This flag is raised as soon as the command table is in place. Unit, register,
            // logging, forwarding and beep settings are applied only after it. Code that reads the
            // flag can therefore see it set while those later steps of this method have not yet
            // run.
            applicationCommandsInitialed = true;
            
            //单位表达
            ScpiListener.Entity.AddUnits(
                new UnitInfo(UnitType.Volt,"nv","v",0.000000001),
                new UnitInfo(UnitType.Volt,"uv","v",0.000001),
                new UnitInfo(UnitType.Volt,"mv","v",0.001),
                new UnitInfo(UnitType.Volt,"v","v",1),
                new UnitInfo(UnitType.Volt,"kv","v",1000),
                new UnitInfo(UnitType.Volt,"mav","v",1000000));

            // This caps the SCPI error queue that SYSTem:ERRor[:NEXT]? (QueryErrorMessage) drains,
            // at 50 entries. A host that never reads errors will see at most this many queued.
            ScpiListener.Entity.MaxCountOfErrorQueue = 50;

            //设置默认事件标记修改 2014/07/16
            ScpiListener.Entity.StatusByteEnable = StatusByteEnableRegister.EAV | StatusByteEnableRegister.ESB | StatusByteEnableRegister.QUES | StatusByteEnableRegister.MSS | StatusByteEnableRegister.OPER;
            // This selects which standard event status bits feed the ESB summary bit in the status
            // byte. The enabled events are power-on, device-dependent error, execution error,
            // command error and operation complete. Query errors and the other standard event bits
            // still latch in the event register, but they do not raise ESB. ESB is enabled in the
            // status byte mask set just above, so any of these five events can reach the status
            // byte summary.
            ScpiListener.Entity.StandardEventStatusEnable = StandardEventStatusEnableRegister.PON | StandardEventStatusEnableRegister.DDE | StandardEventStatusEnableRegister.EXE | StandardEventStatusEnableRegister.CME | StandardEventStatusEnableRegister.OPC;
            // PON is ORed into the existing register value rather than assigned, so any event bits
            // already latched survive. It is set here, at the end of start-up, so that a host's
            // first *ESR? read reports a power-on. PON is enabled in the mask above, so this also
            // sets ESB from the moment setup finishes.
            ScpiListener.Entity.StandardEventStatus = ScpiListener.Entity.StandardEventStatus | StandardEventStatusRegister.PON;
            // Only the GUARD and TOUT conditions of the questionable data register are passed to
            // the QUES summary bit. Other questionable conditions can latch but stay out of the
            // status byte.
            ScpiListener.Entity.QuestionableDataStatusEnable = QuestionableDataStatusEnableRegister.GUARD | QuestionableDataStatusEnableRegister.TOUT;
            // Only ESLE in the operation status register reaches the OPER summary bit. Because
            // OPER is enabled in the status byte mask, this is the only operation condition a host
            // can see through the status byte.
            ScpiListener.Entity.OperationStatusEnable = OperationStatusEnableRegister.ESLE;

            //设置InfoLog和ErrorLog函数 /2014/07/14
            ScpiListener.Entity.LogInfo = SelreFen.IO.Log.LogHelper.WriteInfo;
            // The listener writes its information and error messages through the shared
            // application log helpers. Both delegates point at static methods, so they need no
            // instance, and they remain valid for the life of the process.
            ScpiListener.Entity.LogError = SelreFen.IO.Log.LogHelper.WriteError;

            // Command processing is routed through ProcessForwardTemperatureModuleCommand. This
            // ties the listener to the command forwarding used by the DIAGnostic:FORWardform and
            // DIAGnostic:LOCKforward commands and the controller command passthrough registered
            // above. Replacing the handler changes how every incoming command is dispatched, not
            // only the forwarded ones.
            ScpiListener.Entity.ProcessCommandHandle = ProcessForwardTemperatureModuleCommand;
            // The listener calls BeepError for its error beep. This is the last hook assigned, so
            // any listener behaviour that depends on it is complete only after this method
            // returns.
            ScpiListener.Entity.BeepAction = BeepError;
            // DISPlay:ACLOud:CAPTcha shows the cloud link's code on the screen.
            captchaBoxHandler = ShowCaptchaBox;
            // The delegate is kept in captchaBoxHandler so that the same instance can later be
            // unsubscribed with -=. Each further call of this method subscribes again, and
            // CaptchaBoxEvent then invokes ShowCaptchaBox once per subscription. The same applies
            // to AddCommands, which registers the command table again on every call.
            CaptchaBoxEvent += captchaBoxHandler;
        }
        #endregion
    }

}
