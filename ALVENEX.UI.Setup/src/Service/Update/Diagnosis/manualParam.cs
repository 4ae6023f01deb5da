/*
 * Holds one set of manual output values: eight doubles supplied to the constructor, plus a byte
 * port setting that the constructor never assigns. Every value is a plain get/set property with no
 * checks, so callers can change any value after construction, and the object returns exactly what
 * it last received.
 */
namespace ALVENEX.UI.Setup.Service.Update.Diagnosis
{
    public class manualParam
    {
        private double heatingOutput;
        private double compressorSpeed;
        private double expansionValveOpening;
        private double circulatingPumpSpeed;
        private double mixingMotorSpeed;
        private double fanSpeed;
        /// <summary>
        /// The constructor takes no argument for this field, so it stays at its default of 0 until
        /// a caller sets D0Output.
        /// </summary>
        private byte d0Output;
        private double pwFanSpeed;
        private double pwPreFanSpeed;

        /// <summary>
        /// 加热输出
        /// </summary>
        public double HeatingOutput
        {
            get { return heatingOutput; }
            set { heatingOutput = value; }
        }

        /// <summary>
        ///压缩机转速
        /// </summary>
        public double CompressorSpeed
        {
            get { return compressorSpeed; }
            set { compressorSpeed = value; }
        }

        /// <summary>
        /// 膨胀阀开度
        /// </summary>
        public double ExpansionValveOpening
        {
            get { return expansionValveOpening; }
            set { expansionValveOpening = value; }
        }

        /// <summary>
        /// 循环水泵转速
        /// </summary>
        public double CirculatingPumpSpeed
        {
            get { return circulatingPumpSpeed; }
            set { circulatingPumpSpeed = value; }
        }

        /// <summary>
        /// 混水电机转速
        /// </summary>
        public double MixingMotorSpeed
        {
            get { return mixingMotorSpeed; }
            set { mixingMotorSpeed = value; }
        }

        /// <summary>
        /// 风机转速
        /// </summary>
        public double FanSpeed
        {
            get { return fanSpeed; }
            set { fanSpeed = value; }
        }

        /// <summary>
        /// 多路阀端口设置
        /// </summary>
        public byte D0Output
        {
            get { return d0Output; }
            set { d0Output = value; }
        }


        /// <summary>
        /// PWFanSpeed and PWPreFanSpeed come last in the constructor, after fanSpeed. An
        /// eight-value call in order therefore fills FanSpeed, PWFanSpeed and PWPreFanSpeed from
        /// its sixth, seventh and eighth arguments.
        /// </summary>
        public double PWFanSpeed
        {
            get { return pwFanSpeed; }
            set { pwFanSpeed = value; }
        }

        public double PWPreFanSpeed
        {
            get { return pwPreFanSpeed; }
            set { pwPreFanSpeed = value; }
        }

        /// <summary>
        /// Each parameter fills the property with the matching name, and D0Output has none. For
        /// example, new manualParam(1, 2, 3, 4, 5, 6, 7, 8) gives HeatingOutput 1, CompressorSpeed
        /// 2 and so on through PWPreFanSpeed 8, while D0Output stays 0.
        /// </summary>
        public manualParam(double heatingOutput, double compressorSpeed, double expansionValveOpening, double circulatingPumpSpeed, double mixingMotorSpeed, double fanSpeed, double pwFanSpeed, double pwPreFanSpeed)
        {
            // Values go through the property setters in parameter order, and no setter depends on
            // another value, so the order of these assignments does not change the result.
            HeatingOutput = heatingOutput;
            CompressorSpeed = compressorSpeed;
            ExpansionValveOpening = expansionValveOpening;
            CirculatingPumpSpeed = circulatingPumpSpeed;
            MixingMotorSpeed = mixingMotorSpeed;
            FanSpeed = fanSpeed;
            PWFanSpeed = pwFanSpeed;
            PWPreFanSpeed = pwPreFanSpeed;
        }
    }
}
