/*
 * Holds a snapshot of machine diagnostic states, grouped by board, with no logic beyond storing
 * and returning values. StatesOfSystem ties three board objects together: the main board is
 * created when the object is built, while the controller and electric boards come from the
 * constructor. Each board class keeps one ComplexType per monitored item, such as supply rails,
 * temperatures, wireless links or the SD card. Each of these items is created up front, so reading
 * a property before anything is assigned gives a ready instance instead of null.
 * StatesOfControllerBoardHT adds AC supply items on top of the controller board items.
 */
using ALVENEX.UI.SmartDiagnosisCenter.NewTypes;

namespace ALVENEX.UI.SmartDiagnosisCenter
{
    /// <summary>
    /// 机台状态
    /// </summary>
    public class StatesOfSystem
    {
        /// <summary>
        /// 主板状态
        /// </summary>
        private StatesOfMainBoard mainBoard = new StatesOfMainBoard();
        /// <summary>
        /// Controller板状态
        /// </summary>
        private StatesOfControllerBoard controllerBoard = null;
        /// <summary>
        /// 电控板状态
        /// </summary>
        private StatesOfElectricBoard electricBoard = null;
        /// <summary>
        /// Stores both boards exactly as passed, with no null check, so ControllerBoard and
        /// ElectricBoard can return null. The main board is not a parameter and starts as the
        /// instance from its field initializer. An HT controller board can be passed here because
        /// it derives from StatesOfControllerBoard.
        /// </summary>
        public StatesOfSystem(StatesOfControllerBoard ctlerBoard, StatesOfElectricBoard elecBoard)
        {
            this.controllerBoard = ctlerBoard;
            this.electricBoard = elecBoard;
        }
        /// <summary>
        /// The setter swaps in a whole new object by reference, so code that kept the earlier main
        /// board object will not see later assignments.
        /// </summary>
        public StatesOfMainBoard MainBoard
        {
            set { this.mainBoard = value; }
            get { return this.mainBoard; }
        }
        /// <summary>
        /// The declared type is the base controller board, so a caller needs a cast to
        /// StatesOfControllerBoardHT to reach the AC and 24V items.
        /// </summary>
        public StatesOfControllerBoard ControllerBoard
        {
            set { this.controllerBoard = value; }
            get { return this.controllerBoard; }
        }
        /// <summary>
        /// Returns whatever the constructor or the setter last stored, which is null if null was
        /// passed in.
        /// </summary>
        public StatesOfElectricBoard ElectricBoard
        {
            set { this.electricBoard = value; }
            get { return this.electricBoard; }
        }
    }
    /// <summary>
    /// 主板状态
    /// </summary>
    public class StatesOfMainBoard
    {
        /// <summary>
        /// 24V状态
        /// </summary>
        private ComplexType stateOf24V = new ComplexType();
        /// <summary>
        /// 5V状态
        /// </summary>
        private ComplexType stateOf5V = new ComplexType();

        /// <summary>
        /// 12V状态
        /// </summary>
        private ComplexType stateOf12V = new ComplexType();
        /// <summary>
        /// 3.3V状态
        /// </summary>
        private ComplexType stateOf3_3V = new ComplexType();
        /// <summary>
        /// WIFI状态
        /// </summary>
        private ComplexType stateOfWifi = new ComplexType();
        /// <summary>
        /// 蓝牙状态
        /// </summary>
        private ComplexType stateOfBluetooth = new ComplexType();
        /// <summary>
        /// SD卡状态
        /// </summary>
        private ComplexType stateOfSDCard = new ComplexType();

        /// <summary>
        /// Each property returns and replaces its backing field directly, with no validation.
        /// Assigning null drops the pre-created instance, so later reads return null.
        /// </summary>
        public ComplexType StateOf24V { get { return stateOf24V; } set { stateOf24V = value; } }
        public ComplexType StateOf5V { get { return stateOf5V; } set { stateOf5V = value; } }
        public ComplexType StateOf12V { get { return stateOf12V; } set { stateOf12V = value; } }
        public ComplexType StateOf3_3V { get { return stateOf3_3V; } set { stateOf3_3V = value; } }
        public ComplexType StateOfWifi { get { return stateOfWifi; } set { stateOfWifi = value; } }
        public ComplexType StateOfBluetooth { get { return stateOfBluetooth; } set { stateOfBluetooth = value; } }
        public ComplexType StateOfSDCard { get { return stateOfSDCard; } set { stateOfSDCard = value; } }

    }
    /// <summary>
    /// Controller板状态,闪光灯与IO模块相关
    /// </summary>
    public class StatesOfControllerBoard
    {
        /// <summary>
        /// 12V供电状态
        /// </summary>
        private ComplexType stateOf12V = new ComplexType();
        /// <summary>
        /// 5.85V供电状态
        /// </summary>
        private ComplexType stateOf5_85V = new ComplexType();
        /// <summary>
        /// 电容电压状态
        /// </summary>
        private ComplexType stateOf5V = new ComplexType();
        /// <summary>
        /// 进风口温度状态
        /// </summary>
        private ComplexType stateOfAirInletTem = new ComplexType();
        /// <summary>
        /// 机身温度状态
        /// </summary>
        private ComplexType stateOfBoardTem = new ComplexType();
        /// <summary>
        /// 基准热电偶状态
        /// </summary>
        private ComplexType stateOfDiffKThermocouple = new ComplexType();
        /// <summary>
        /// 模拟切换电路状态
        /// </summary>
        private ComplexType stateOfAnalogSwitch = new ComplexType();

        /// <summary>
        /// RTD状态
        /// </summary>
        private ComplexType stateOfRTD = new ComplexType();

        /// <summary>
        /// 机台过温保护状态
        /// </summary>
        private ComplexType stateOfOverTemRange = new ComplexType();

        /// <summary>
        /// These properties follow the same pattern as the main board and are not virtual. A
        /// derived class can add items, but it cannot change how these nine behave.
        /// </summary>
        public ComplexType StateOf12V { get { return stateOf12V; } set { stateOf12V = value; } }
        public ComplexType StateOf5_85V { get { return stateOf5_85V; } set { stateOf5_85V = value; } }
        public ComplexType StateOf5V { get { return stateOf5V; } set { stateOf5V = value; } }
        public ComplexType StateOfAirInletTem { get { return stateOfAirInletTem; } set { stateOfAirInletTem = value; } }
        public ComplexType StateOfBoardTem { get { return stateOfBoardTem; } set { stateOfBoardTem = value; } }
        public ComplexType StateOfDiffKThermocouple { get { return stateOfDiffKThermocouple; } set { stateOfDiffKThermocouple = value; } }
        public ComplexType StateOfAnalogSwitch { get { return stateOfAnalogSwitch; } set { stateOfAnalogSwitch = value; } }
        public ComplexType StateOfRTD { get { return stateOfRTD; } set { stateOfRTD = value; } }
        public ComplexType StateOfOverTemRange { get { return stateOfOverTemRange; } set { stateOfOverTemRange = value; } }

    }
    /// <summary>
    /// Controller板状态，HT机台专用
    /// </summary>
    public class StatesOfControllerBoardHT : StatesOfControllerBoard
    {
        /// <summary>
        /// 24供电状态
        /// </summary>
        private ComplexType stateOf24V = new ComplexType();
        /// <summary>
        /// 电源输出交流电压正常状态
        /// </summary>
        private ComplexType stateOfACVoltage = new ComplexType();
        /// <summary>
        /// 电源输出交流电流状态
        /// </summary>
        private ComplexType stateOfACCurrent = new ComplexType();
        /// <summary>
        /// 输入交流电频率状态
        /// </summary>
        private ComplexType stateOfACLineFrequency = new ComplexType();

        /// <summary>
        /// These four items add to the nine inherited ones, so one HT instance carries thirteen
        /// ComplexType states. They can only be reached through a reference typed as
        /// StatesOfControllerBoardHT.
        /// </summary>
        public ComplexType StateOf24V { get { return stateOf24V; } set { stateOf24V = value; } }
        public ComplexType StateOfACVoltage { get { return stateOfACVoltage; } set { stateOfACVoltage = value; } }
        public ComplexType StateOfACCurrent { get { return stateOfACCurrent; } set { stateOfACCurrent = value; } }
        public ComplexType StateOfACLineFrequency { get { return stateOfACLineFrequency; } set { stateOfACLineFrequency = value; } }
    }
}
