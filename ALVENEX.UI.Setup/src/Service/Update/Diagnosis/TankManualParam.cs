/*
 * Holds one set of seven manual output values as doubles, all supplied in a single constructor
 * call and readable or changeable afterwards through plain get/set properties. No property checks,
 * clamps or converts its value, so whatever double a caller passes, including a negative number or
 * NaN, is stored and returned unchanged.
 */
namespace ALVENEX.UI.Setup.Service.Update.Diagnosis
{
    public class TankManualParam
    {
        /// <summary>
        /// Each backing field is read and written only by its matching property, so a property and
        /// its field always hold the same value.
        /// </summary>
        private double extHeatingOutput;
        private double intHeatingOutput;
        private double propellerSpeed;
        private double blowerSpeed;
        private double fanSpeed;
        private double compressorFrequency;
        private double heatingPiecePwm;

        /// <summary>
        /// 外部加热管输出
        /// </summary>
        public double ExtHeatingOutput
        {
            get { return extHeatingOutput; }
            set { extHeatingOutput = value; }
        }

        /// <summary>
        ///内部加热管输出
        /// </summary>
        public double IntHeatingOutput
        {
            get { return intHeatingOutput; }
            set { intHeatingOutput = value; }
        }

        /// <summary>
        /// 螺旋桨转速
        /// </summary>
        public double PropellerSpeed
        {
            get { return propellerSpeed; }
            set { propellerSpeed = value; }
        }

        /// <summary>
        /// 鼓风机转速
        /// </summary>
        public double BlowerSpeed
        {
            get { return blowerSpeed; }
            set { blowerSpeed = value; }
        }

        /// <summary>
        /// 室外风扇转速
        /// </summary>
        public double FanSpeed
        {
            get { return fanSpeed; }
            set { fanSpeed = value; }
        }

        /// <summary>
        /// 压缩机频率
        /// </summary>
        public double CompressorFrequency
        {
            get { return compressorFrequency; }
            set { compressorFrequency = value; }
        }

        /// <summary>
        /// 电加热片PWM设置
        /// </summary>
        public double HeatingPiecePwm
        {
            get { return heatingPiecePwm; }
            set { heatingPiecePwm = value; }
        }

        /// <summary>
        /// Arguments are positional, and three names differ from the properties they fill:
        /// mixingMotorSpeed goes to PropellerSpeed, frequency to CompressorFrequency and
        /// heatingPiece to HeatingPiecePwm. Callers must follow the parameter order, not the names.
        /// </summary>
        public TankManualParam(double heatingOutputExt, double heatingOutputInt, double mixingMotorSpeed, double blowerSpeed, double fanSpeed, double frequency, double heatingPiece)
        {
            // Assigning through the setters rather than the fields keeps construction on the same
            // path as every later change.
            ExtHeatingOutput = heatingOutputExt;
            IntHeatingOutput = heatingOutputInt;
            PropellerSpeed = mixingMotorSpeed;
            BlowerSpeed = blowerSpeed;
            FanSpeed = fanSpeed;
            CompressorFrequency = frequency;
            HeatingPiecePwm = heatingPiece;

        }
    }
}
