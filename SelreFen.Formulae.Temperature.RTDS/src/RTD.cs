/*
 * Converts between resistance and temperature for platinum, copper and nickel resistance
 * thermometers, and publishes a catalogue of preset sensors and three plain resistor ranges as
 * public static fields. Each instance holds R0 and two delegates chosen at construction. The
 * conversion overrides call those delegates with R0, and return NaN when a delegate is null.
 * Forward functions are closed-form polynomials, while most reverse functions bisect a fixed
 * temperature bracket until the shared static ErrorTol is met or an iteration cap is reached. Name
 * lookups search a user list before the reflection-built system list. InitializeRTD400,
 * InitializeRTD4K and InitializeRTDs change the shared preset ranges in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelreFen.Formulae.Temperature.RTDS
{
    /// <summary>
    /// 트렌스듀서 타입의 형식을 나타냅니다.
    /// </summary>
    public class RTD : TemperatureSensor
    {
        #region 상수 타입의 필드

        #region Pt391 3,9108,917,9

        #region Pt3911

        /// <summary>
        /// Coefficients for the Pt3911 family. Pt3911_TtoR and Pt3911_RtoT pass them unchanged into
        /// the shared Pt_TtoR and Pt_RtoT, where A and B shape the quadratic used from 0 °C up and
        /// C only enters below 0 °C.
        /// </summary>
        private const double PT3911_A = 3.9692E-03;
        private const double PT3911_B = -5.8495E-07;
        private const double PT3911_C = -4.2325E-12;

        #endregion

        #region Pt3910

        /// <summary>
        /// Pt3910 coefficients, reached through Pt3910_TtoR and Pt3910_RtoT by Pt100_3910,
        /// Pt100_100П, Pt50П_391 and Pt500_391. Because B is negative, Pt_TtoR has a finite peak
        /// temperature at -A/(2B).
        /// </summary>
        private const double PT3910_A = 3.969E-03;
        private const double PT3910_B = -5.841E-07;
        private const double PT3910_C = -4.33E-12;

        #endregion

        #endregion

        #region 镍

        #region Ni618

        // ref : http://www.chemnet.cz/eng/5_0_0_0Resistance.htm
        private const double NI618_A = 0.005485;
        /// <summary>
        /// NI618_TtoR evaluates a sixth-degree polynomial with one coefficient per power of t. C
        /// and E are zero, so only the first, second, fourth and sixth powers contribute.
        /// </summary>
        private const double NI618_B = 6.65E-06;
        private const double NI618_C = 0;

        /// <summary>
        /// At t = 260 the D term adds about 0.12818 and the F term about -0.00618 inside the
        /// bracket of NI618_TtoR, against 1.4261 from A and 0.4495 from B.
        /// </summary>
        private const double NI618_D = 2.8050E-11;
        private const double NI618_E = 0;
        private const double NI618_F = -2.00E-17;

        /// <summary>
        /// Nickle 617
        /// </summary>
        private const double NI617_A = 0.0054963;

        /// <summary>
        /// NI617_B applies at every temperature. NI617_C only enters NI617_TtoR from 100 °C up, and
        /// it is multiplied by (t - 100), so the two branches meet at 100 °C.
        /// </summary>
        private const double NI617_B = 0.0000067556;
        private const double NI617_C = 0.0000000092004;

        #endregion

        // 镍电阻 (NI1000)
        private const double NI1000_A = 0.004427;
        /// <summary>
        /// Coefficients for NI500_TtoR. With D, E and F zero, the six-term polynomial reduces to a
        /// cubic. For R0 = 1000 at 100 °C: 1000 × (1 + 0.4427 + 0.05172 + 0.005585) ≈ 1500.0 Ω.
        /// </summary>
        private const double NI1000_B = 5.172E-06;
        private const double NI1000_C = 5.585E-09;
        private const double NI1000_D = 0;
        private const double NI1000_E = 0;
        private const double NI1000_F = 0;

        #endregion

        #region 铂 (Platinum)

        #region 铂 385

        // 摘自DIN IEC751,JIS1604-1981
        public const double PT3850_A = 0.0039083;

        /// <summary>
        /// The PT3850 coefficients are public, and every Pt*_385 instance shares them. In Pt_TtoR
        /// with R0 = 100, 100 °C gives 100 × (1 + 0.39083 - 0.005775) = 138.5055 Ω. The clamp on
        /// the t ≥ 0 branch sits at -A/(2B) ≈ 3383.8 °C.
        /// </summary>
        public const double PT3850_B = -0.0000005775;
        public const double PT3850_C = -4.183E-12;
        #endregion

        #region 铂 3916

        // 摘自GB3705-83
        // 注：文件图3分度表的T值范围是 -200℃~850℃，丛 "IEC Publication 751 1983"中显示，分度错误，在分度表内另有标示。
        private const double PT3916_A = 0.0039739;

        /// <summary>
        /// Pt3916 coefficients, used only through Pt3916_TtoR and Pt3916_RtoT by the Pt100_3916
        /// instance.
        /// </summary>
        private const double PT3916_B = -0.00000057900;

        private const double PT3916_C = -0.00000000000414600;

        #endregion

        #region 铂 3926

        /// <summary>
        /// Pt3926 coefficients, consumed by Pt3926_TtoR and Pt3926_RtoT for the Pt100_3926
        /// instance.
        /// </summary>
        private const double PT3926_A = 0.0039848;

        private const double PT3926_B = -0.0000005870;
        private const double PT3926_C = -4E-12;

        #endregion

        #endregion

        #region 铜 (Copper)

        # region 铜 2009

        // 现今已被取代的标准
        // http://www.temperatur.nu/rtd/iec751-1990.html, http://www.temperatur.nu/rtd/DIN-IEC751.html#2009, http://www.mvc-instruments.com/pt-sensors/pt100
        private const double CU428_2009_A = 0.00428;

        /// <summary>
        /// Cu428_2009_TtoR uses B and C only below 0 °C. From 0 °C up, the curve is the straight
        /// line R0 × (1 + 0.00428 t).
        /// </summary>
        private const double CU428_2009_B = -0.00000062032;
        private const double CU428_2009_C = 0.00000000085154;

        #endregion

        #region 铜 (Copper) 2

        // ref : http://www.chemnet.cz/eng/5_0_0_0Resistance.htm, http://www.pessl.com/instruments/vfa/en/oem_sensor_isa.html
        private const double CU428_A = 0.00428;

        /// <summary>
        /// Cu428_TtoR multiplies B by t(t - 100) and C by t²(t - 100). Both corrections therefore
        /// vanish at 0 °C and at 100 °C, which leaves exactly R0 and 1.428 × R0 at those points.
        /// </summary>
        private const double CU428_B = -0.00000009310;
        private const double CU428_C = 0.00000000123;

        #endregion

        #endregion

        #endregion

        #region 字段

        /// <summary>
        /// RTD 系数表 RTD to temperature conversion coefficients
        /// </summary>
        private static readonly double[,] RTD_CA =
        {
            { 0.0392313, -0.00000745044 },
            { 0.0042743, 0 },
            { 0.00262628, 0.0000000243732 },
        };

        /// <summary>
        /// 电阻器RTD100
        /// </summary>
        public static readonly RTD RTD_R100 = new RTD("100Ω", "R100", 100, -1, 105);

        /// <summary>
        /// 电阻器RTD400
        /// </summary>
        public static readonly RTD RTD_R400 = new RTD("400Ω", "R400", 400, -1, 410);

        /// <summary>
        /// 电阻器RTD4000
        /// </summary>
        public static readonly RTD RTD_R4k = new RTD("4kΩ", "R4k", 4000, -1, 4050);

        /// <summary>
        /// 铂电阻Pt100(385)
        /// </summary>
        public static readonly RTD Pt100_385 = new RTDIndustry(
            "Pt100(385)",
            "Pt100(385)",
            100,
            PT3850_A,
            PT3850_B,
            PT3850_C,
            18.0786,
            390.7737,
            -200,
            850,
            Pt3850_RtoT,
            Pt3850_TtoR);

        /// <summary>
        /// Uses the same coefficients and delegates as Pt100_385, but with R0 = 10. The ohm range
        /// is supplied as literal numbers here; it is not derived from R0.
        /// </summary>
        public static readonly RTD Pt10_385 = new RTDIndustry(
            "Pt10(385)",
            "Pt10(385)",
            10,
            PT3850_A,
            PT3850_B,
            PT3850_C,
            1.8088,
            39.0774,
            -200,
            850,
            Pt3850_RtoT,
            Pt3850_TtoR);

        /// <summary>
        /// Pt50 variant of the 385 family. The conversions scale with R0 because Pt_TtoR and
        /// Pt_RtoT receive R0 from the instance at call time.
        /// </summary>
        public static readonly RTD Pt50_385 = new RTDIndustry(
            "Pt50(385)",
            "Pt50(385)",
            50,
            PT3850_A,
            PT3850_B,
            PT3850_C,
            9.044,
            195.387,
            -200,
            850,
            Pt3850_RtoT,
            Pt3850_TtoR);

        /// <summary>
        /// Pt200 variant. It differs from Pt100_385 only in name, R0 and the stored ohm bounds.
        /// </summary>
        public static readonly RTD Pt200_385 = new RTDIndustry(
            "Pt200(385)",
            "Pt200(385)",
            200,
            PT3850_A,
            PT3850_B,
            PT3850_C,
            36.176,
            781.548,
            -200,
            850,
            Pt3850_RtoT,
            Pt3850_TtoR);

        /// <summary>
        /// Pt400 variant, with the same -200..850 °C range and the same 385 delegates.
        /// </summary>
        public static readonly RTD Pt400_385 = new RTDIndustry(
            "Pt400(385)",
            "Pt400(385)",
            400,
            PT3850_A,
            PT3850_B,
            PT3850_C,
            72.352,
            1563.096,
            -200,
            850,
            Pt3850_RtoT,
            Pt3850_TtoR);

        /// <summary>
        /// Pt500 variant of the 385 family.
        /// </summary>
        public static readonly RTD Pt500_385 = new RTDIndustry(
            "Pt500(385)",
            "Pt500(385)",
            500,
            PT3850_A,
            PT3850_B,
            PT3850_C,
            90.4378,
            1953.8687,
            -200,
            850,
            Pt3850_RtoT,
            Pt3850_TtoR);

        /// <summary>
        /// Pt1000 variant. Its ohm bounds are written here as literals, not computed from R0.
        /// </summary>
        public static readonly RTD Pt1000_385 = new RTDIndustry(
            "Pt1000(385)",
            "Pt1000(385)",
            1000,
            PT3850_A,
            PT3850_B,
            PT3850_C,
            180.8756,
            3907.7373,
            -200,
            850,
            Pt3850_RtoT,
            Pt3850_TtoR);

        /// <summary>
        /// R0 = 25 with the same -200..850 °C range as the rest of the 385 family.
        /// </summary>
        public static readonly RTD Pt25_385 = new RTDIndustry(
            "Pt25(385)",
            "Pt25(385)",
            25,
            PT3850_A,
            PT3850_B,
            PT3850_C,
            4.63002,
            96.62028,
            -200,
            850,
            Pt3850_RtoT,
            Pt3850_TtoR);

        /// <summary>
        /// Pt100 with the 3916 coefficients. Apart from the delegates and the ohm range, it is set
        /// up like Pt100_385.
        /// </summary>
        public static readonly RTD Pt100_3916 = new RTDIndustry(
            "Pt100(3916)",
            "Pt100(3916)",
            100,
            PT3916_A,
            PT3916_B,
            PT3916_C,
            18.8213,
            395.4168,
            -200,
            850,
            Pt3916_RtoT,
            Pt3916_TtoR);

        /// <summary>
        /// Pt100 with the 3926 coefficients, routed through Pt3926_RtoT and Pt3926_TtoR.
        /// </summary>
        public static readonly RTD Pt100_3926 = new RTDIndustry(
            "Pt100(3926)",
            "Pt100(3926)",
            100,
            PT3926_A,
            PT3926_B,
            PT3926_C,
            16.5563,
            396.5959,
            -200,
            850,
            Pt3926_RtoT,
            Pt3926_TtoR);

        /// <summary>
        /// Pt100_3910 and Pt100_100П share every parameter except their names. Equals compares Name
        /// (ignoring case) and R0, so the two instances are not equal, and both appear in
        /// SystemRTDs.
        /// </summary>
        public static readonly RTD Pt100_3910 = new RTDIndustry(
            "Pt100(391)",
            "Pt100(391)",
            100,
            PT3910_A,
            PT3910_B,
            PT3910_C,
            16.8049,
            395.4613,
            -200,
            850,
            Pt3910_RtoT,
            Pt3910_TtoR);

        /// <summary>
        /// GetRTDByName finds this entry only through its own name string, compared without regard
        /// to case.
        /// </summary>
        public static readonly RTD Pt100_100П = new RTDIndustry(
            "100П(391)",
            "100П(391)",
            100,
            PT3910_A,
            PT3910_B,
            PT3910_C,
            16.8049,
            395.4613,
            -200,
            850,
            Pt3910_RtoT,
            Pt3910_TtoR);

        /// <summary>
        /// 铜电阻Cu100(428)
        /// </summary>
        /// <remarks>
        /// GB/T3162-93 工业用铜热电阻技术条件 中给出了铜热电阻的R—t关系式:Rt=R0(1+At+Bt^2+Ct^3); 在-50~50，A=4.28899*10^-3 /℃；B=-2.133 * 10^-7/℃^2;C=1.233*10^-9/℃^3。 
        ///  <para>
        /// 在50~150，A=4.28899*10^-3 /℃；B=-2.033 * 10^-7/℃^2;C=0。 
        /// </para>
        /// </remarks>
        public static readonly RTD Cu100_428 = new RTD(
            string.Empty,
            string.Empty,
            "Cu100(428)",
            "Cu100(428)",
            100,
            78.0520,
            164.6993,
            -50,
            150,
            Cu428_RtoT,
            Cu428_TtoR);

        /// <summary>
        /// Has the same ohm and temperature ranges as Cu100_428, but converts through
        /// Cu428_2009_RtoT and Cu428_2009_TtoR. The two can therefore return different values for
        /// the same input.
        /// </summary>
        public static readonly RTD Cu100_100M = new RTD(
            string.Empty,
            string.Empty,
            "100M(428)",
            "100M(428)",
            100,
            78.0520,
            164.6993,
            -50,
            150,
            Cu428_2009_RtoT,
            Cu428_2009_TtoR);

        /// <summary>
        /// Linear Cu426 instance with an upper temperature of 180 °C, above the 150 °C used by the
        /// 428 copper entries.
        /// </summary>
        public static readonly RTD Cu100_426 = new RTD(
            string.Empty,
            string.Empty,
            "100M(426)",
            "100M(426)",
            100,
            78.2740,
            177.106,
            -50,
            180,
            Cu426_RtoT,
            Cu426_TtoR);

        /// <summary>
        /// Half-scale twin of Cu100_428: R0 = 50, with ohm bounds half as large.
        /// </summary>
        public static readonly RTD Cu50_428 = new RTD(
            string.Empty,
            string.Empty,
            "Cu50(428)",
            "Cu50(428)",
            50,
            39.0260,
            82.3497,
            -50,
            150,
            Cu428_RtoT,
            Cu428_TtoR);

        /// <summary>
        /// Half-scale twin of Cu100_426, using the same linear Cu426 delegates.
        /// </summary>
        public static readonly RTD Cu50_426 = new RTD(
            string.Empty,
            string.Empty,
            "Cu50(426)",
            "Cu50(426)",
            50,
            39.1370,
            88.5530,
            -50,
            180,
            Cu426_RtoT,
            Cu426_TtoR);

        /// <summary>
        /// R0 is 9.035; Cu427_RtoT scales its segment thresholds by R0.
        /// </summary>
        public static readonly RTD Cu10_427 = new RTD(
           string.Empty,
           string.Empty,
           "Cu10(427)",
           "Cu10(427)",
           9.035,
           1.0161,
           19.1547,
           -200,
           260,
           Cu427_RtoT,
           Cu427_TtoR);

        /// <summary>
        /// 镍电阻
        /// </summary>
        /// <remarks>
        /// 一般来说，都采用 0.90 *R0，1.20*R0来做基准。 
        /// </remarks>
        public static readonly RTD Ni100_617 = new RTD(
            string.Empty,
            string.Empty,
            "Ni100(617)",
            "Ni100(617)",
            100d,
            68.9863,
            224.0565,
            -60,
            180,
            NI617_RtoT,
            NI617_TtoR);

        /// <summary>
        /// The configured -100..260 °C range sits inside the bisection bracket of NI618_RtoT, which
        /// runs from -101 to 261 °C.
        /// </summary>
        public static readonly RTD Ni100_618 = new RTD(
            string.Empty,
            string.Empty,
            "Ni100(618)",
            "Ni100(618)",
            100d,
            51.6749,
            300.8433,
            -100,
            260,
            NI618_RtoT,
            NI618_TtoR);

        /// <summary>
        /// -80..260 °C is the span covered by the rows of NI672_COEFFS. NI672_RtoT bisects between
        /// -81 and 261 °C.
        /// </summary>
        public static readonly RTD Ni120_672 = new RTD(
            string.Empty,
            string.Empty,
            "Ni120(672)",
            "Ni120(672)",
            120d,
            65.9499,
            381.7089,
            -80,
            260,
            NI672_RtoT,
            NI672_TtoR);

        /// <summary>
        /// Wired to NI500_RtoT and NI500_TtoR, which evaluate the NI1000 coefficients. NI500_RtoT
        /// only searches -51..151 °C, just outside this -50..150 °C range.
        /// </summary>
        public static readonly RTD Ni1000 = new RTD(
            string.Empty,
            string.Empty,
            "Ni1000",
            "Ni1000",
            1000d,
            786.9,
            1805.6,
            -50,
            150,
            NI500_RtoT,
            NI500_TtoR);

        /// <summary>
        /// Reuses the NI617 delegates with R0 = 1000. Its ohm bounds are exactly ten times those of
        /// Ni100_617.
        /// </summary>
        public static readonly RTD Ni1000_617 = new RTD(string.Empty, string.Empty, "Ni1000(617)", "Ni1000(617)", 1000d, 689.863, 2240.565, -60, 180, NI617_RtoT, NI617_TtoR);

        /// <summary>
        /// Uses the Pt3910 coefficients with R0 = 50. Its ohm bounds are half those of Pt100_3910
        /// (8.40245 against 16.8049).
        /// </summary>
        public static readonly RTD Pt50П_391 = new RTDIndustry(
            "50П(391)",
            "50П(391)",
            50,
            PT3910_A,
            PT3910_B,
            PT3910_C,
            8.40245,
            197.73065,
            -200,
            850,
            Pt3910_RtoT,
            Pt3910_TtoR);

        /// <summary>
        /// Its ohm bounds are five times those of Pt100_3910 (84.0245 and 1977.3065), matching R0 =
        /// 500.
        /// </summary>
        public static readonly RTD Pt500_391 = new RTDIndustry("Pt500(391)", "Pt500(391)", 500, PT3910_A, PT3910_B, PT3910_C, 84.0245, 1977.3065, -200, 850, Pt3910_RtoT, Pt3910_TtoR);

        /// <summary>
        /// Pairs with Cu100_100M: the same 2009 copper delegates, with R0 = 50.
        /// </summary>
        public static readonly RTD Cu50M_428 = new RTD(
            string.Empty,
            string.Empty,
            "50M(428)",
            "50M(428)",
            50,
            39.0260,
            82.34965,
            -50,
            150,
            Cu428_2009_RtoT,
            Cu428_2009_TtoR);

        /// <summary>
        /// Duplicates Cu50_426 except for its name, so Equals treats the two as different sensors.
        /// </summary>
        public static readonly RTD Cu50M_426 = new RTD(
           string.Empty,
           string.Empty,
           "50M(426)",
           "50M(426)",
           50,
           39.1370,
           88.5530,
           -50,
           180,
           Cu426_RtoT,
           Cu426_TtoR);

        /// <summary>
        /// 误差容许值，当迭代计算时结果与前一个结果差距小于或等于此值则为计算结果，跳出迭代；默认Cu428_2009的值为1e-6
        /// </summary>
        private static double errorTol = 0.000001d;

        #endregion

        #region 属性

        /// <summary>
        /// 误差容许值，当迭代计算时结果与前一个结果差距小于或等于此值则为计算结果，跳出迭代；默认Cu428_2009的值为1e-6
        /// </summary>
        /// <remarks>
        /// GB/T 3162-92《工业用热电阻标准分度表和允许误差》：1e-6
        /// </remarks>
        public static double ErrorTol
        {
            // Any stored value not greater than zero, NaN included, is read back as 1e-6. The
            // bisection loops therefore never see a zero or negative tolerance.
            get
            {
                return errorTol > 0 ? errorTol : 0.000001d;
            }
            // The raw value is stored without checks. Because the field is static, a new tolerance
            // applies at once to every bisection-based *_RtoT call, for all instances.
            set
            {
                errorTol = value;
            }
        }

        /// <summary>
        /// 获取参考阻值R0
        /// </summary>
        public double R0 { get; protected set; }

        # endregion

        #region 虚拟的函数成员

        /// <summary>
        /// 计算电阻值转换为温度值
        /// </summary> 
        protected Func<double, double, double> RtoTFunc = null;

        /// <summary>
        /// 计算温度值转换为电阻值
        /// </summary> 
        protected Func<double, double, double> TtoRFunc = null;

        #endregion

        #region 构造函数

        /// <summary>
        /// 使用指定的名称，电阻值，工程值及值域上下限初始化热电阻信号传感器的新实例
        /// </summary>
        /// <param name="id">热电阻的ID</param>
        /// <param name="sn">热电阻的SN</param>
        /// <param name="name">热电阻的名称</param>
        /// <param name="officalName">热电阻的规范名称</param>
        /// <param name="r0">热电阻的值</param>
        /// <param name="eMin">热电阻的小量程值；单位：Ω</param>
        /// <param name="eMax">热电阻的大量程值；单位：Ω</param>
        /// <param name="tMin">热电阻的小量程值</param>
        /// <param name="tMax">热电阻的大量程值</param> 
        /// <param name="isTemperatureConvertible">是否支持温度换算</param> 
        /// <param name="toTemperatureFunc">电阻转换为温度计算函数</param> 
        /// <param name="toResistanceFunc">温度转换为电阻计算函数</param> 
        public RTD(string id, string sn, string name, string officalName, double r0, double eMin, double eMax, double tMin, double tMax,
            bool isTemperatureConvertible, Func<double, double, double> toTemperatureFunc, Func<double, double, double> toResistanceFunc)
            : base(id, sn, name, officalName, eMin, eMax, (int)SignalManagement.SignalUnit.Ohm, tMin, tMax, (int)SignalManagement.SignalUnit.Degree, isTemperatureConvertible)
        {
            // The delegates are kept as given, null included. ConvertToTemperature and
            // ConvertToElectrical test for null and return NaN instead of calling a null delegate.
            this.RtoTFunc = toTemperatureFunc;
            this.TtoRFunc = toResistanceFunc;
            // R0 is passed to the delegates on every call, so a derived class that changes it
            // changes all later conversions.
            this.R0 = r0;
        }

        /// <summary>
        /// 使用指定的名称，电阻值，工程值及值域上下限初始化热电阻信号传感器的新实例
        /// </summary>
        /// <param name="id">热电阻的ID</param>
        /// <param name="sn">热电阻的SN</param>
        /// <param name="name">热电阻的名称</param>
        /// <param name="officalName">热电阻的规范名称</param>
        /// <param name="r0">热电阻的值</param>
        /// <param name="eMin">热电阻的小量程值；单位：Ω</param>
        /// <param name="eMax">热电阻的大量程值；单位：Ω</param>
        /// <param name="tMin">热电阻的小量程值</param>
        /// <param name="tMax">热电阻的大量程值</param> 
        /// <param name="toTemperatureFunc">电阻转换为温度计算函数</param> 
        /// <param name="toResistanceFunc">温度转换为电阻计算函数</param> 
        public RTD(string id, string sn, string name, string officalName, double r0, double eMin, double eMax, double tMin, double tMax,
            Func<double, double, double> toTemperatureFunc, Func<double, double, double> toResistanceFunc)
            : this(id, sn, name, officalName, r0, eMin, eMax, tMin, tMax, true, toTemperatureFunc, toResistanceFunc)
        {

        }

        /// <summary>
        /// 使用指定的热电阻初始化热电阻信号传感器的新实例
        /// </summary>
        /// <param name="rtd">热电阻</param>
        public RTD(RTD rtd)
            : this(string.Empty, string.Empty, rtd.Name, rtd.OfficalName, rtd.R0, rtd.EMin, rtd.EMax, rtd.TMin, rtd.TMax, rtd.RtoTFunc, rtd.TtoRFunc)
        {

        }

        /// <summary>
        /// 使用指定的热电阻初始化热电阻信号传感器的新实例
        /// </summary>
        /// <param name="rtd">热电阻</param>
        /// <param name="caliData"></param>
        public RTD(RTD rtd, Dictionary<double, double> caliData)
            : this(rtd)
        {
            // CaliData is assigned after the copy, so the new RTD carries the given calibration
            // table. ConvertToTemperature(double, out double) uses the table only when it is
            // non-null and non-empty.
            this.CaliData = caliData;
        }

        /// <summary>
        /// 使用指定的热电阻、名称初始化热电阻信号传感器的新实例
        /// </summary>
        /// <param name="rtd">热电阻</param>
        /// <param name="newR0">新的R0，如果是Ni100，该参数值为100</param>
        /// <param name="newName">新的名称</param> 
        /// <param name="id">ID值</param>
        /// <param name="sn">SN值</param>
        public RTD(RTD rtd, double newR0, string newName, string id, string sn)
            : this(id, sn, newName, rtd.OfficalName, newR0, rtd.EMin, rtd.EMax, rtd.TMin, rtd.TMax, rtd.RtoTFunc, rtd.TtoRFunc)
        {

        }

        /// <summary>
        /// 使用指定的热电阻、名称初始化热电阻信号传感器的新实例
        /// </summary>
        /// <param name="rtd">热电阻</param>
        /// <param name="newR0">新的R0，如果是Ni100，该参数值为100</param>
        /// <param name="newName">新的名称</param> 
        /// <param name="id">ID值</param>
        /// <param name="sn">SN值</param> 
        /// <param name="caliData"></param>
        public RTD(RTD rtd, double newR0, string newName, string id, string sn, Dictionary<double, double> caliData)
            : this(rtd, newR0, newName, id, sn)
        {
            // Runs after the chained constructor, so the given dictionary reference replaces
            // whatever CaliData the base left.
            this.CaliData = caliData;
        }

        /// <summary>
        /// 使用指定的热电阻、名称初始化热电阻信号传感器的新实例，注意当参数reCalculate为true时，表示满量程（EMin or EMax)根据newR0与rtd.R0计算出新的值，该值的计算公式为eMax = newR0/rtd.R0 * rtd.EMax
        /// </summary>
        /// <param name="rtd">热电阻</param>
        /// <param name="newR0">新的R0，如果是Ni100，该参数值为100</param>
        /// <param name="newName">新的名称</param> 
        /// <param name="id">ID值</param>
        /// <param name="sn">SN值</param> 
        /// <param name="reCalculate">返回或设置当newR0不等于rtd.R0时，EMin = newR0 / rtd.R0 * rtd.EMin, EMax = newR0 / rtd.R0 * rtd.EMax</param>
        public RTD(RTD rtd, double newR0, string newName, string id, string sn, bool reCalculate)
            : this(id, sn, newName, rtd.OfficalName, newR0, rtd.EMin, rtd.EMax, rtd.TMin, rtd.TMax, rtd.RtoTFunc, rtd.TtoRFunc)
        {
            // Without reCalculate, the new sensor keeps the source ohm range even when R0 differs.
            // With it, both bounds scale by newR0 / rtd.R0; for example, Pt100_385 with newR0 =
            // 1000 gets EMax = 1000 / 100 × 390.7737 = 3907.737 Ω. The temperature range is never
            // rescaled.
            if (reCalculate)
            {
                this.EMin = newR0 / rtd.R0 * rtd.EMin;
                this.EMax = newR0 / rtd.R0 * rtd.EMax;
            }
        }

        /// <summary>
        /// 使用指定的热电阻、名称初始化热电阻信号传感器的新实例，注意当参数reCalculate为true时，表示满量程（EMin or EMax)根据newR0与rtd.R0计算出新的值，该值的计算公式为eMax = newR0/rtd.R0 * rtd.EMax
        /// </summary>
        /// <param name="rtd">热电阻</param>
        /// <param name="newR0">新的R0，如果是Ni100，该参数值为100</param>
        /// <param name="newName">新的名称</param> 
        /// <param name="id">ID值</param>
        /// <param name="sn">SN值</param> 
        /// <param name="reCalculate">返回或设置当newR0不等于rtd.R0时，EMin = newR0 / rtd.R0 * rtd.EMin, EMax = newR0 / rtd.R0 * rtd.EMax</param>
        /// <param name="caliData"></param>
        public RTD(RTD rtd, double newR0, string newName, string id, string sn, bool reCalculate, Dictionary<double, double> caliData)
            : this(rtd, newR0, newName, id, sn, reCalculate)
        {
            // Runs after the rescaling. It only adds the calibration table and leaves the computed
            // EMin and EMax untouched.
            this.CaliData = caliData;
        }

        /// <summary>
        /// 使用指定的名称，电阻值，工程值及值域上下限初始化热电阻信号传感器的新实例
        /// </summary>
        /// <param name="name">热电阻的名称</param>
        /// <param name="officalName">热电阻的规范名称</param>
        /// <param name="r0">热电阻的值</param>
        /// <param name="eMin">热电阻的小量程值；单位：Ω</param>
        /// <param name="eMax">热电阻的大量程值；单位：Ω</param> 
        protected RTD(string name, string officalName, double r0, double eMin, double eMax)
            : this(string.Empty, string.Empty, name, officalName, r0, eMin, eMax, double.MinValue, double.MaxValue, false, null, null)
        {

        }

        /// <summary>
        /// 初始化热电阻信号传感器的新实例
        /// </summary>
        /// <param name="id">热电阻的ID</param>
        /// <param name="sn">热电阻的SN</param>
        /// <param name="name">热电阻的名称</param>
        /// <param name="officalName">热电阻的规范名称</param>
        /// <param name="r0">热电阻的值</param>
        /// <param name="eMin">热电阻的小量程值；单位：Ω</param>
        /// <param name="eMax">热电阻的大量程值；单位：Ω</param>
        /// <param name="tMin">热电阻的小量程值</param>
        /// <param name="tMax">热电阻的大量程值</param> 
        protected RTD(string id, string sn, string name, string officalName, double r0, double eMin, double eMax, double tMin, double tMax)
            : this(id, sn, name, officalName, r0, eMin, eMax, tMin, tMax, null, null)
        {

        }

        /// <summary>
        /// 初始化热电阻信号传感器的新实例
        /// </summary>
        /// <param name="id">热电阻的ID</param>
        /// <param name="sn">热电阻的SN</param>
        /// <param name="name">热电阻的名称</param>
        /// <param name="officalName">热电阻的规范名称</param>
        /// <param name="temperatureUnitId">温度单位ID</param>
        /// <param name="r0">热电阻的值</param>
        /// <param name="eMin">热电阻的小量程值；单位：Ω</param>
        /// <param name="eMax">热电阻的大量程值；单位：Ω</param>
        /// <param name="tMin">热电阻的小量程值</param>
        /// <param name="tMax">热电阻的大量程值</param> 
        protected RTD(string id, string sn, string name, string officalName, int temperatureUnitId, double r0, double eMin, double eMax, double tMin, double tMax)
            : base(id, sn, name, officalName, eMin, eMax, (int)SignalManagement.SignalUnit.Ohm, tMin, tMax, temperatureUnitId, true)
        {
            // Only R0 is set here. RtoTFunc and TtoRFunc stay null, so conversions return NaN
            // unless a derived class assigns the delegates or overrides the conversion methods.
            this.R0 = r0;
        }

        /// <summary>
        /// 初始化热电阻信号传感器的新实例
        /// </summary> 
        protected RTD()
        {
        }
        #endregion

        #region 公共成员

        /// <summary>
        /// 确定指定的对象是否等于当前对象
        /// 即：
        /// 1，两对象的Name相等，并且
        /// 2，两对象的R0相等
        /// 以上任一条件不满足即认为不相等
        /// <para>例如：</para>
        /// [RTD name="Pt100(385)", r0=100] equals [RTD name="Pt100(385)", r0=100]
        /// <para>但：</para>
        /// [RTD name="Pt100(385)", r0=110] not equals [RTD name="Pt100(385)", r0=100]
        /// <para>and,</para>
        /// [RTD name="Pt200(385)", r0=100] not equals [RTD name="Pt100(385)", r0=100]
        /// </summary> 
        /// <param name="obj">要与当前对象进行比较的对象</param> 
        /// <returns>如果指定的对象等于当前对象，则为 true；否则为 false。</returns>
        public override bool Equals(object obj)
        {
            // A null or non-RTD obj leaves rtd null, which makes the final expression false. The
            // identity check still returns true first when obj is this instance.
            var rtd = obj as RTD;
            if (ReferenceEquals(obj, this))
            {
                return true;
            }
            // R0 values are scaled by 10^6 and truncated to int, so they must agree to six decimal
            // places; for example, 100.0000004 and 100 both give 100000000 and compare equal. Name
            // is compared ignoring case.
            return (rtd != null) && string.Equals(rtd.Name, this.Name, StringComparison.OrdinalIgnoreCase) && ((int)(this.R0 * Math.Pow(10, 6)) == (int)(rtd.R0 * Math.Pow(10, 6)));
        }

        #endregion

        #region 重写TemperatureSensor类型的方法

        /// <summary>
        /// 电阻转换为温度计算函数
        /// </summary>
        /// <param name="ohm">当前的电阻值，单位：Ω</param> 
        /// <returns>返回温度单位值</returns>
        public override double ConvertToTemperature(double ohm)
        {
            // The instance's own R0 is passed as the second argument, so a single static
            // conversion function serves every R0 in a family.
            if (this.RtoTFunc != null)
            {
                return this.RtoTFunc(ohm, this.R0);
            }
            // NaN marks a sensor without a temperature formula, such as the plain resistor entries
            // built by the five-argument protected constructor.
            return double.NaN;
        }

        /// <summary>
        /// 电阻转换为温度计算函数
        /// </summary>
        /// <param name="ohm">当前的电阻值，单位：Ω</param>
        /// <param name="afterCali">校准后的温度</param> 
        /// <returns>返回温度单位值</returns>
        public override double ConvertToTemperature(double ohm, out double afterCali)
        {
            // The return value is the uncorrected temperature. Only afterCali receives the
            // calibration correction, computed from that same temperature, and a NaN temperature
            // is copied to afterCali unchanged.
            var t = this.ConvertToTemperature(ohm);
            if (double.IsNaN(t) || (this.CaliData == null) || (this.CaliData.Count == 0))
                afterCali = t;
            else
                afterCali = t - Calculator.CalculateLinearCalHelper.GetLinearCalCorrectValue(t, this.CaliData);
            return t;
        }

        /// <summary>
        /// 电阻转换为温度计算函数
        /// </summary>
        /// <param name="ohm">当前的电阻值，单位：Ω</param> 
        /// <returns>返回温度单位值</returns>
        public override double ConvertToTemperature(params double[] ohm)
        {
            // Only the first element is used. An empty array throws IndexOutOfRangeException, and
            // a null array throws NullReferenceException.
            return this.ConvertToTemperature(ohm[0]);
        }

        /// <summary>
        /// 电阻转换为温度计算函数
        /// </summary>
        /// <param name="ohm">当前的电阻值，单位：Ω</param>
        /// <param name="afterCali">校准后的温度</param> 
        /// <returns>返回温度单位值</returns>
        public override double ConvertToTemperature(out double afterCali, params double[] ohm)
        {
            // Passes the first element to the single-value overload, so calibration is handled
            // exactly as there.
            return this.ConvertToTemperature(ohm[0], out afterCali);
        }

        /// <summary>
        /// 温度转换为电阻计算函数
        /// </summary>
        /// <param name="celsius">当前的温度值</param>
        /// <returns>返回电阻单位值</returns>
        public override double ConvertToElectrical(double celsius)
        {
            // Mirrors ConvertToTemperature: TtoRFunc receives the temperature and this instance's
            // R0, and a null delegate gives NaN.
            if (this.TtoRFunc != null)
            {
                return this.TtoRFunc(celsius, this.R0);
            }
            return double.NaN;
        }

        /// <summary>
        /// 温度转换为电阻计算函数
        /// </summary>
        /// <param name="celsius">当前的温度值</param>
        /// <returns>返回电阻单位值</returns>
        public override double ConvertToElectrical(params double[] celsius)
        {
            // As with the temperature overload, extra elements are ignored and an empty array
            // throws.
            return this.ConvertToElectrical(celsius[0]);
        }

        #endregion

        #region 公共的静态的字段，属性和方法

        /// <summary>
        /// 获取系统内建的所有热电阻集合
        /// </summary>
        public static List<RTD> SystemRTDs
        {
            // The list is filled lazily, on the first read that finds it empty. After that the
            // same List instance is returned every time, so a caller that modifies it changes the
            // cached catalogue.
            get
            {
                if (innerRTDs.Count == 0)
                {
                    // Reflection returns every public static field, including const coefficients
                    // such as PT3850_A. The type test below discards those. RTDIndustry instances
                    // pass the test, since they are assigned to RTD fields.
                    var pis = typeof(RTD).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.GetField);
                    foreach (var pi in pis)
                    {
                        // GetValue(null) is valid because the fields are static. By the time this
                        // getter can run, the static initializers have already created the
                        // instances.
                        var p = pi.GetValue(null);
                        if (p is RTD)
                        {
                            innerRTDs.Add((RTD)p);
                        }
                    }
                }
                return innerRTDs;
            }
        }

        /// <summary>
        /// Backing list for SystemRTDs. It starts empty and is filled only by that getter.
        /// </summary>
        private static List<RTD> innerRTDs = new List<RTD>();

        /// <summary>
        /// 用户自定义的热电阻集合
        /// </summary>
        public static RTD[] UserRTDs
        {
            get
            {
                // ToArray hands out a copy, so callers cannot add to the user list except through
                // InitializeUserRTDList.
                return userRTDs.ToArray();
            }
        }

        /// <summary>
        /// Accumulates across calls to InitializeUserRTDList; nothing in this class removes entries
        /// from it.
        /// </summary>
        private static List<RTD> userRTDs = new List<RTD>();

        /// <summary>
        /// 初始化UserRTDs集合，返回UserRTDs集合中的元素个数
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public static int InitializeUserRTDList(params RTD[] values)
        {
            // Null input leaves the list unchanged, and the method just returns the current count.
            if (values != null)
            {
                foreach (var item in values)
                {
                    // Duplicates are detected with RTD.Equals: same Name ignoring case, and same
                    // R0 to six decimals. UserRTDs builds a fresh array on each pass, so an item
                    // added earlier in this loop is seen by later checks in the same call.
                    if (!UserRTDs.Contains<RTD>(item))
                    {
                        RTD.userRTDs.Add(item);
                    }
                }
            }
            // The count is the total size of the user list, not the number of items added by this
            // call.
            return userRTDs.Count;
        }

        /// <summary>
        /// 初始化UserRTDs集合，返回UserRTDs集合中的元素个数
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public static int InitializeUserRTDList(List<RTD> values)
        {
            // Performs the same de-duplicating add as the params overload, but takes a List.
            if (values != null)
            {
                foreach (var item in values)
                {
                    if (!UserRTDs.Contains<RTD>(item))
                    {
                        RTD.userRTDs.Add(item);
                    }
                }
            }
            return userRTDs.Count;
        }

        /// <summary>
        /// 按指定的名称获取
        /// </summary>
        /// <param name="rtdSensorName"></param>
        /// <param name="isUserRTDsOnly"></param>
        /// <returns></returns>
        public static RTD GetRTDByName(string rtdSensorName, bool isUserRTDsOnly)
        {
            // User-defined sensors are searched first, so a user RTD whose Name matches a built-in
            // one hides it. The system catalogue is consulted only when nothing matched and
            // isUserRTDsOnly is false.
            if (string.IsNullOrEmpty(rtdSensorName)) return null;
            RTD rtd = GetRTDByName(rtdSensorName, UserRTDs.ToList());
            if (rtd != null) return rtd;
            if (!isUserRTDsOnly)
            {
                rtd = GetRTDByName(rtdSensorName, SystemRTDs);
            }
            return rtd;
        }

        /// <summary>
        /// 按指定的名称获取
        /// </summary>
        /// <param name="rtdSensorName"></param>
        /// <param name="sourceList"></param>
        /// <returns></returns>
        public static RTD GetRTDByName(string rtdSensorName, List<RTD> sourceList)
        {
            // Returns the first entry whose Name equals the argument ignoring case. Null entries
            // are skipped, and no match gives null.
            if (string.IsNullOrEmpty(rtdSensorName)) return null;
            foreach (var item in sourceList)
            {
                if ((item != null) && rtdSensorName.Equals(item.Name, StringComparison.OrdinalIgnoreCase)) return item;
            }
            return null;
        }

        /// <summary>
        /// 按指定的名称获取
        /// </summary>
        /// <param name="officalName"></param>
        /// <param name="isUserRTDsOnly"></param>
        /// <returns></returns>
        public static RTD GetRTDByOfficalName(string officalName, bool isUserRTDsOnly)
        {
            // Follows the same precedence as GetRTDByName (user list, then system list), but
            // matches OfficalName.
            if (string.IsNullOrEmpty(officalName)) return null;
            RTD rtd = GetRTDByOfficalName(officalName, UserRTDs.ToList());
            if (rtd != null) return rtd;
            if (!isUserRTDsOnly)
            {
                rtd = GetRTDByOfficalName(officalName, SystemRTDs);
            }
            return rtd;
        }

        /// <summary>
        /// 按指定的名称获取
        /// </summary>
        /// <param name="officalName"></param>
        /// <param name="sourceList"></param>
        /// <returns></returns>
        public static RTD GetRTDByOfficalName(string officalName, List<RTD> sourceList)
        {
            // Returns the first match on OfficalName, ignoring case. Most built-ins use the same
            // string for Name and OfficalName; the three plain resistors do not.
            if (string.IsNullOrEmpty(officalName)) return null;
            foreach (var item in sourceList)
            {
                if ((item != null) && officalName.Equals(item.OfficalName, StringComparison.OrdinalIgnoreCase)) return item;
            }
            return null;
        }

        /// <summary>
        /// 初始化静态热电阻R400
        /// </summary>
        /// <param name="lrv">小量程值，单位：Ω，默认-1</param>
        /// <param name="urv">大量程值，单位：Ω，默认410（参考值）</param>
        public static void InitializeRTD400(double lrv, double urv)
        {
            // Changes the shared RTD_R400 instance in place, so every holder of it sees the new
            // bounds. The temperature range is set equal to the ohm range because this entry has
            // no temperature formula.
            RTD_R400.EMin = RTD_R400.TMin = lrv;
            RTD_R400.EMax = RTD_R400.TMax = urv;
        }

        /// <summary>
        /// 初始化静态热电阻R4k
        /// </summary>
        /// <param name="lrv">小量程值，单位：Ω，默认-1</param>
        /// <param name="urv">大量程值，单位：Ω，默认4050（参考值）</param>
        public static void InitializeRTD4K(double lrv, double urv)
        {
            // Same in-place update for the shared RTD_R4k instance, again copying the ohm bounds
            // into the temperature bounds.
            RTD_R4k.EMin = RTD_R4k.TMin = lrv;
            RTD_R4k.EMax = RTD_R4k.TMax = urv;
        }

        /// <summary>
        /// 初始化变送器集合
        /// </summary>
        /// <param name="initializeRTDs"></param>
        public static void InitializeRTDs(List<TemperatureSensor.TemperatureSensorInitialRangeInfos> initializeRTDs)
        {
            // A null or empty list does nothing.
            if ((initializeRTDs != null) && (initializeRTDs.Count > 0))
            {
                RTD rtd = null;
                foreach (var item in initializeRTDs)
                {
                    // The lookup checks user RTDs first, so a user-defined sensor with the same
                    // name is updated instead of the built-in one.
                    rtd = RTD.GetRTDByName(item.Sensor.Name, false);
                    // The static object.Equals returns false when exactly one side is null, so
                    // this acts as a null check on the lookup result.
                    if (!Equals(rtd, default(RTD)))
                    {
                        // Both the ohm and the temperature bounds are overwritten on the found
                        // instance. Its delegates and R0 stay unchanged.
                        rtd.EMax = item.EMax;
                        rtd.EMin = item.EMin;

                        rtd.TMax = item.TMax;
                        rtd.TMin = item.TMin;
                    }
                }
            }
        }

        #endregion

        #region 公共的静态函数

        #region NI618

        /// <summary>
        /// 镍电阻 Nickle 618 温度换算为电阻
        /// </summary>
        /// <param name="t">当前的温度值</param>
        /// <param name="R0">参考阻值</param>
        /// <returns>电阻值</returns>
        /// <remarks>http://www.chemnet.cz/eng/5_0_0_0Resistance.htm
        /// 100 ohms at 0°C, alpha=.00618, Range -100°C --> 260°C
        /// </remarks> 
        public static double NI618_TtoR(double t, double R0)
        {
            // At t = 0 every power term vanishes and the result is R0. At 100 °C with R0 = 100:
            // 100 × (1 + 0.5485 + 0.0665 + 0.002805 - 0.00002) ≈ 161.7785 Ω.
            double r = R0 * (1 + NI618_A * t + NI618_B * Math.Pow(t, 2) + NI618_C * Math.Pow(t, 3) + NI618_D * Math.Pow(t, 4) + NI618_E * Math.Pow(t, 5) + NI618_F * Math.Pow(t, 6));
            return r;
        }

        /// <summary>
        /// 镍电阻 Nickle 618 电阻换算为温度
        /// </summary> 
        /// <param name="r">当前的电阻值</param>
        /// <param name="R0">参考阻值</param> 
        /// <returns>温度值</returns>
        public static double NI618_RtoT(double r, double R0)
        {
            // The -101..261 °C bracket is one degree wider than the sensor range on each side. The
            // halving direction assumes resistance rises with temperature over the whole bracket.
            double resultTMax = 261.0D;
            double resultTMin = -101.0D;

            // The first trial temperature is the bracket midpoint, 80 °C.
            double tResult = (resultTMax + resultTMin) / 2;
            double rResult = NI618_TtoR(tResult, R0);

            int iCnt = 0;
            // Each pass halves the bracket, which starts 362 °C wide. A few dozen halvings bring
            // an in-range resistance within ErrorTol, well before the cap.
            while (Math.Abs(r - rResult) >= ErrorTol)
            {
                if (r > rResult) resultTMin = tResult;
                else resultTMax = tResult;

                tResult = (resultTMax + resultTMin) / 2;
                rResult = NI618_TtoR(tResult, R0);
                // iCnt is tested before it is incremented, so the loop ends after at most 102
                // passes. A resistance outside the bracket never meets the tolerance and ends here
                // with tResult near 261 or -101. A NaN resistance fails the loop test at once, so
                // 80 is returned.
                if (iCnt++ > 100) break;    //尝试不查出最优解，只获得满足精度的解
            }
            return tResult;
        }

        #endregion

        #region Platinums

        #region Common RTDs

        /// <summary>
        /// 铂电阻 温度换算为电阻
        /// http://www.chemnet.cz/eng/5_0_0_0Resistance.htm http://www.chemnet.cz/eng/5_0_0_357Platinum.htm
        /// </summary>
        /// <param name="t">当前的温度值</param>
        /// <param name="R0">参考阻值</param>
        /// <param name="A">铂电阻温度系数A</param>
        /// <param name="B">铂电阻温度系数B</param>
        /// <param name="C">铂电阻温度系数C</param>
        /// <returns>电阻值</returns>
        public static double Pt_TtoR(double t, double R0, double A, double B, double C)
        {
            // NaN or infinite temperatures return NaN before any arithmetic is done.
            if (double.IsNaN(t) || double.IsNegativeInfinity(t) || double.IsPositiveInfinity(t)) return double.NaN;
            double r = 0;
            if (t >= 0)
            {
                // -A/(2B) is the vertex of the quadratic. With B negative the curve peaks there,
                // so temperatures above it are clamped and the resistance stays at the peak
                // instead of falling. For the 385 coefficients the vertex is about 3383.8 °C.
                double tMax = (-A) / (2.0d * B);

                t = t < tMax ? t : tMax;

                // From 0 °C up, only A and B are used; the C term belongs to the negative branch.
                r = R0 * (1 + A * t + B * Math.Pow(t, 2));
            }
            else
            {
                // Below 0 °C the extra C·(t - 100)·t³ term applies. With the 385 coefficients, R0
                // = 100 at -100 °C gives 100 × (1 - 0.39083 - 0.005775 - 0.0008366) ≈ 60.256 Ω.
                r = R0 * (1 + A * t + B * Math.Pow(t, 2) + C * (t - 100) * Math.Pow(t, 3));
            }
            return r;
        }

        /// <summary>
        /// 铂电阻 电阻换算为温度
        /// http://www.chemnet.cz/eng/5_0_0_0Resistance.htm
        /// </summary>
        /// <param name="r">当前的电阻值</param>
        /// <param name="R0">参考阻值</param> 
        /// <param name="A">铂电阻温度系数A</param>
        /// <param name="B">铂电阻温度系数B</param>
        /// <param name="C">铂电阻温度系数C</param>
        /// <returns>温度值</returns>
        public static double Pt_RtoT(double r, double R0, double A, double B, double C)
        {
            // NaN and infinities are returned as they came, whereas Pt_TtoR turns them into NaN.
            if (double.IsNaN(r) || double.IsNegativeInfinity(r) || double.IsPositiveInfinity(r)) return r;

            // For r ≥ R0 the closed-form root of the quadratic is used. Below R0 the quartic C
            // term is included, and the temperature is found by bisection.
            if (r >= R0)
            {
                // Based on formula:
                // Resistance = R0 * (1 + A * t + B * (Math.Pow(t,2)))
                // -B * Math.Pow(t,2) - A * t + 1 - (R / R0) = 0 ;
                // X = (-b ± sqrt( b^2 - 4ac ) ) / 2a
                double tResult = double.NaN;

                // x is the discriminant. With the 385 coefficients, R0 = 100 and r = 138.5055: x ≈
                // 1.52748e-5 - 8.8948e-7 = 1.43853e-5, √x ≈ 0.0037928, and (0.0037928 - 0.0039083)
                // / (2 × -5.775e-7) ≈ 100 °C.
                double x = A * A - 4d * B * (1 - r / R0);
                if (x >= 0)
                {
                    // The +√x root gives 0 at r = R0 (there x = A², so √x - A = 0), and it grows
                    // as r grows.
                    tResult = (Math.Sqrt(x) - A) / (2d * B);
                }
                else
                {
                    // A negative discriminant means r lies above the quadratic's peak resistance,
                    // which the clamped Pt_TtoR never produces. +Infinity is returned as the
                    // out-of-range result.
                    tResult = double.PositiveInfinity;//单位：°C值没有找到
                }

                return tResult;
            }
            else
            {
                // The lower bisection bound is fixed at -205 °C, a little below the -200 °C the
                // platinum instances are configured for.
                const double MIN_T = -205.0;

                double rLow = Pt_TtoR(MIN_T, R0, A, B, C);
                // Resistances below the value at -205 °C return -Infinity. The R0 ≤ rLow test also
                // catches cases such as R0 ≤ 0, where the curve does not fall below R0 at -205 °C.
                if ((R0 <= rLow) || (r < rLow)) return double.NegativeInfinity;

                int iCnt = 0;
                // The upper bound of 5 °C leaves a margin above 0 °C, where any r < R0 must lie
                // for these coefficients.
                double resultTMax = 5.0D;
                double resultTMin = MIN_T;
                double tResult = (resultTMax + resultTMin) / 2;

                // The resistance is computed inline with the negative-branch formula of Pt_TtoR, C
                // term included, for every trial temperature in the bracket.
                double calProcessor = R0 * (1 + A * tResult + B * tResult * tResult + C * (tResult - 100) * tResult * tResult * tResult);

                // Uses the same halving scheme and 102-pass cap as the other bisection routines,
                // here on a bracket 210 °C wide.
                while (Math.Abs(calProcessor - r) >= ErrorTol)
                {
                    if (r > calProcessor) resultTMin = tResult;
                    else resultTMax = tResult;

                    tResult = (resultTMax + resultTMin) / 2;
                    calProcessor = R0 * (1 + A * tResult + B * tResult * tResult + C * (tResult - 100) * tResult * tResult * tResult);

                    if (iCnt++ > 100) break;    //尝试不查出最优解，只获得满足精度的解
                }
                return tResult;
            }
        }

        #endregion

        #region NI617

        /// <summary>
        /// 镍电阻 Nickle 617 温度换算为电阻
        /// </summary>
        /// <remarks>
        /// f (t) = R0 * (1 + A * t + B *pow(t, 2)) (t &lt; 100C)
        /// f (t) = R0 * (1 + A * t + B *pow(t, 2) + C * (t-100) *pow(t, 2)) (t &gt;= 100C)
        /// </remarks> 
        /// <param name="t">当前的温度值</param>
        /// <param name="R0">参考阻值</param>
        /// <returns>电阻值</returns>
        public static double NI617_TtoR(double t, double R0)
        {
            double r = 0;
            // At 100 °C the factor (t - 100) is zero, so both branches give the same value. For R0
            // = 100 that value is 100 × (1 + 0.54963 + 0.067556) ≈ 161.72 Ω.
            if (t < 100)
            {
                r = R0 * (1 + NI617_A * t + NI617_B * Math.Pow(t, 2));
            }
            else
            {
                r = R0 * (1 + NI617_A * t + NI617_B * Math.Pow(t, 2) + NI617_C * (t - 100) * Math.Pow(t, 2));
            }
            return r;
        }

        /// <summary>
        /// 镍电阻 Nickle 617 电阻换算为温度
        /// </summary> 
        /// <param name="r">当前的电阻值</param>
        /// <param name="R0">参考阻值</param> 
        /// <returns>温度值</returns>
        public static double NI617_RtoT(double r, double R0)
        {
            // Bisects over -101..261 °C like NI618_RtoT, although the instances using this
            // function are configured for -60..180 °C. Readings beyond that configured range can
            // still resolve to temperatures inside the wider bracket.
            double resultTMax = 261.0D;
            double resultTMin = -101.0D;

            double tResult = (resultTMax + resultTMin) / 2;
            double rResult = NI617_TtoR(tResult, R0);

            int iCnt = 0;
            while (Math.Abs(r - rResult) >= ErrorTol)
            {
                if (r > rResult) resultTMin = tResult;
                else resultTMax = tResult;

                tResult = (resultTMax + resultTMin) / 2;
                rResult = NI617_TtoR(tResult, R0);
                if (iCnt++ > 100) break;    //尝试不查出最优解，只获得满足精度的解
            }
            return tResult;
        }

        #endregion

        #region Pt385

        /// <summary>
        /// 铂电阻 Pt3850 温度换算为电阻
        /// </summary>
        /// <param name="t">当前的温度值</param>
        /// <param name="R0">参考阻值</param>
        /// <returns>电阻值</returns>
        public static double Pt3850_TtoR(double t, double R0)
        {
            // Binds the shared Pt_TtoR to the 385 coefficients, with the (value, R0) signature the
            // constructors expect for their delegates.
            return Pt_TtoR(t, R0, PT3850_A, PT3850_B, PT3850_C);
        }

        /// <summary>
        /// 铂电阻 Pt3850 电阻换算为温度
        /// </summary> 
        /// <param name="r">当前的电阻值</param>
        /// <param name="R0">参考阻值</param> 
        /// <returns>温度值</returns>
        public static double Pt3850_RtoT(double r, double R0)
        {
            // Binds Pt_RtoT to the 385 coefficients. Out-of-range resistances therefore come back
            // as ±Infinity, not as NaN.
            return Pt_RtoT(r, R0, PT3850_A, PT3850_B, PT3850_C);
        }

        #endregion

        #region Ni1000

        /// <summary>
        /// NI-1000 温度换算为电阻
        /// </summary>
        /// <param name="t">当前的温度值</param>
        /// <param name="R0">参考阻值</param>
        /// <returns>电阻值</returns>
        /// <remarks>
        /// NI-1000:
        /// f (t) = R0 * (1 + A * t + B *pow(t, 2) + C * pow(t, 3))
        /// </remarks> 
        public static double NI500_TtoR(double t, double R0)
        {
            // All six powers are evaluated even though D, E and F are zero, so the result equals
            // the cubic.
            double r = R0 * (1 + NI1000_A * t + NI1000_B * Math.Pow(t, 2) + NI1000_C * Math.Pow(t, 3) + NI1000_D * Math.Pow(t, 4) + NI1000_E * Math.Pow(t, 5) + NI1000_F * Math.Pow(t, 6));
            return r;
        }

        /// <summary>
        /// NI-1000 电阻换算为温度
        /// </summary>
        /// <param name="r">当前的电阻值</param>
        /// <param name="R0">参考阻值</param> 
        /// <returns>温度值</returns>
        public static double NI500_RtoT(double r, double R0)
        {
            // The -51..151 °C bracket is narrower than the nickel brackets used elsewhere.
            // Resistances above the value at 151 °C hit the cap and end near 151.
            double resultTMax = 151.0D;
            double resultTMin = -51.0D;

            double tResult = (resultTMax + resultTMin) / 2;
            double rResult = NI500_TtoR(tResult, R0);

            int iCnt = 0;
            while (Math.Abs(r - rResult) >= ErrorTol)
            {
                if (r > rResult) resultTMin = tResult;
                else resultTMax = tResult;

                tResult = (resultTMax + resultTMin) / 2;
                rResult = NI500_TtoR(tResult, R0);
                if (iCnt++ > 100) break;    //尝试不查出最优解，只获得满足精度的解
            }
            return tResult;
        }

        #endregion

        #region Pt3916

        /// <summary>
        /// 铂电阻 Pt3916 温度换算为电阻
        /// </summary>
        /// <param name="t">当前的温度值</param>
        /// <param name="R0">参考阻值</param>
        /// <returns>电阻值</returns>
        public static double Pt3916_TtoR(double t, double R0)
        {
            // Binds Pt_TtoR to the 3916 coefficients.
            return Pt_TtoR(t, R0, PT3916_A, PT3916_B, PT3916_C);
        }

        /// <summary>
        /// 铂电阻 Pt3916 电阻换算为温度
        /// </summary> 
        /// <param name="r">当前的电阻值</param>
        /// <param name="R0">参考阻值</param> 
        /// <returns>温度值</returns>
        public static double Pt3916_RtoT(double r, double R0)
        {
            // Binds Pt_RtoT to the 3916 coefficients, giving closed-form results at or above R0
            // and bisection below it.
            return Pt_RtoT(r, R0, PT3916_A, PT3916_B, PT3916_C);
        }

        #endregion

        #region Pt3926

        /// <summary>
        /// 铂电阻 Pt3926 温度换算为电阻
        /// </summary>
        /// <param name="t">当前的温度值</param>
        /// <param name="R0">参考阻值</param>
        /// <returns>电阻值</returns>
        public static double Pt3926_TtoR(double t, double R0)
        {
            // Binds Pt_TtoR to the 3926 coefficients.
            return Pt_TtoR(t, R0, PT3926_A, PT3926_B, PT3926_C);
        }

        /// <summary>
        /// 铂电阻 Pt3926 电阻换算为温度
        /// </summary> 
        /// <param name="r">当前的电阻值</param>
        /// <param name="R0">参考阻值</param> 
        /// <returns>温度值</returns>
        public static double Pt3926_RtoT(double r, double R0)
        {
            // Binds Pt_RtoT to the 3926 coefficients.
            return Pt_RtoT(r, R0, PT3926_A, PT3926_B, PT3926_C);
        }

        #endregion

        #region Pt3910 3908

        /// <summary>
        /// 铂电阻 Pt3910 温度换算为电阻
        /// </summary>
        /// <param name="t">当前的温度值</param>
        /// <param name="R0">参考阻值</param>
        /// <returns>电阻值</returns>
        public static double Pt3910_TtoR(double t, double R0)
        {
            // Binds Pt_TtoR to the Pt3910 coefficients, which are shared by the 100, 50 and 500 Ω
            // instances of that family.
            return Pt_TtoR(t, R0, PT3910_A, PT3910_B, PT3910_C);
        }

        /// <summary>
        /// 铂电阻 Pt3910 电阻换算为温度
        /// </summary> 
        /// <param name="r">当前的电阻值</param>
        /// <param name="R0">参考阻值</param> 
        /// <returns>温度值</returns>
        public static double Pt3910_RtoT(double r, double R0)
        {
            // Binds Pt_RtoT to the Pt3910 coefficients.
            return Pt_RtoT(r, R0, PT3910_A, PT3910_B, PT3910_C);
        }

        #endregion

        #region Pt3911

        /// <summary>
        ///  铂电阻 温度换算为电阻
        /// </summary>
        /// <param name="t">当前的温度值</param>
        /// <param name="R0">参考阻值</param>
        /// <returns>电阻值</returns>
        public static double Pt3911_TtoR(double t, double R0)
        {
            // Binds Pt_TtoR to the Pt3911 coefficients.
            return Pt_TtoR(t, R0, PT3911_A, PT3911_B, PT3911_C);
        }

        /// <summary>
        /// 铂电阻 Pt3911 电阻换算为温度
        /// </summary> 
        /// <param name="r">当前的电阻值</param>
        /// <param name="R0">参考阻值</param> 
        /// <returns>温度值</returns>
        public static double Pt3911_RtoT(double r, double R0)
        {
            // Binds Pt_RtoT to the Pt3911 coefficients.
            return Pt_RtoT(r, R0, PT3911_A, PT3911_B, PT3911_C);
        }

        #endregion

        #endregion

        #region Coppers

        #region Common RTDs

        /// <summary>
        /// 铜电阻 温度换算为电阻
        /// </summary>
        /// <param name="t">当前的温度值</param>
        /// <param name="R0">参考阻值</param>
        /// <returns>电阻值</returns>
        public static double Cu428_2009_TtoR(double t, double R0)
        {
            //http://www.temperatur.nu/rtd/iec751-1990.html
            double r;
            // Below 0 °C, B multiplies t(t + 6.7) and C multiplies t³. Both terms vanish at t = 0,
            // so the two branches meet at R0.
            if (t < 0)
            {
                r = R0 * (1 + CU428_2009_A * t + CU428_2009_B * t * (t + 6.7) + CU428_2009_C * Math.Pow(t, 3));
            }
            else
            {
                // From 0 °C up the relation is linear: R0 = 100 at 100 °C gives 142.8 Ω.
                r = R0 * (1 + CU428_2009_A * t);
            }
            return r;
        }

        /// <summary>
        /// 铜电阻 电阻换算为温度
        /// </summary> 
        /// <param name="r">当前的电阻值</param>
        /// <param name="R0">参考阻值</param> 
        /// <returns>温度值</returns>
        public static double Cu428_2009_RtoT(double r, double R0)
        {
            // The -60..160 °C bracket surrounds the configured -50..150 °C range, and the first
            // trial is its midpoint, 50 °C.
            double resultTMax = 160.0D;
            double resultTMin = -60.0D;

            double tResult = (resultTMax + resultTMin) / 2;
            double rResult = Cu428_2009_TtoR(tResult, R0);

            int iCnt = 0;
            while (Math.Abs(r - rResult) >= ErrorTol)
            {
                if (r > rResult) resultTMin = tResult;
                else resultTMax = tResult;

                tResult = (resultTMax + resultTMin) / 2;
                rResult = Cu428_2009_TtoR(tResult, R0);

                if (iCnt++ > 100) break;    //尝试不查出最优解，只获得满足精度的解
            }
            return tResult;
        }

        #endregion

        #region Cu427

        /// <summary>
        /// 铜电阻 Cu427 温度换算为电阻
        /// </summary>
        /// <param name="t">当前的温度值</param>
        /// <param name="R0">参考阻值</param>
        /// <returns>电阻值</returns>
        public static double Cu427_TtoR(double t, double R0)
        {
            double r = 0;
            // lowScale and highScale multiply R0 at the start of the outer segments. The high
            // segment begins at 1.641145 × R0, exactly the middle line's value at 150 °C (1 + 150
            // × 0.0042743).
            double lowScale = 0.117058;
            // RTD_CA rows hold the coefficient pairs for the low (t < -50), middle and high (t >
            // 150) segments. The middle row's second value is not read.
            double lowA = RTD_CA[0, 0];
            double lowB = RTD_CA[0, 1];
            double midA = RTD_CA[1, 0];
            double highScale = 1.641145;
            double highA = RTD_CA[2, 0];
            double highB = RTD_CA[2, 1];

            if (t < -50)
            {
                // The low segment is a quadratic in (t + 200), giving lowScale × R0 at -200 °C. At
                // -50 °C it yields about 0.786286 × R0, against 0.786285 × R0 from the middle
                // line.
                r = lowScale * R0 * (1 + lowA * (t + 200) + lowB * Math.Pow(t + 200, 2));
            }
            else if (t >= -50 && t <= 150)
            {
                // Between -50 and 150 °C inclusive, the resistance is the straight line R0 × (1 +
                // 0.0042743 t).
                r = R0 * (1 + midA * t);
            }
            else
            {
                // The high segment is a quadratic in (t - 150) scaled by highScale, so at 150 °C
                // it starts exactly at 1.641145 × R0.
                r = highScale * R0 * (1 + highA * (t - 150) + highB * Math.Pow(t - 150, 2));
            }
            return r;
        }

        /// <summary>
        /// 铜电阻 Cu427 电阻换算为温度
        /// </summary> 
        /// <param name="r">当前的电阻值</param>
        /// <param name="R0">参考阻值</param> 
        /// <returns>温度值</returns>
        public static double Cu427_RtoT(double r, double R0)
        {
            double tResult = 0;
            double lowScale = 0.117058;
            double lowA = RTD_CA[0, 0];
            double lowB = RTD_CA[0, 1];
            double midA = RTD_CA[1, 0];
            double highScale = 1.641145;
            double highA = RTD_CA[2, 0];
            double highB = RTD_CA[2, 1];
            // These ohm thresholds equal the segment boundaries at -50 °C and 150 °C for any R0
            // (for R0 = 9.035: 9.035 × 0.786285 = 7.1041, 9.035 × 1.641145 = 14.8277). They are
            // scaled by R0.
            double rLow = R0 * (1 - 50 * midA);
            double rHigh = highScale * R0;
            double qa, qb, qc;

            // Each branch solves qa·t² + qb·t + qc = 0, which is the matching segment of
            // Cu427_TtoR expanded in t with r moved to the left side. qa is that segment's B
            // coefficient.
            if (r < rLow)
            {
                // Expanding lowB(t + 200)² + lowA(t + 200) + 1 - r/(lowScale·R0) gives 400·lowB +
                // lowA for the t term, and 1 + 200·lowA + 40000·lowB minus the ratio for the
                // constant.
                qa = lowB;
                qb = 400 * lowB + lowA;
                qc = 1 + 200 * lowA + 40000 * lowB - r / (lowScale * R0);
                // qa is negative here, so the (√D - qb)/(2qa) root lies below the vertex, on the
                // rising side of the curve. A negative discriminant makes Math.Sqrt return NaN,
                // and NaN becomes the result.
                tResult = (Math.Sqrt(qb * qb - 4 * qa * qc) - qb) / (2 * qa);
            }
            else if (r >= rLow && r <= rHigh)
            {
                // The middle segment inverts directly. For example, r = 1.641145 × R0 gives
                // 0.641145 / 0.0042743 = 150 °C.
                tResult = (r / R0 - 1) / midA;
            }
            else
            {
                // Expands highB(t - 150)² + highA(t - 150) + 1 - r/(highScale·R0). qa is positive
                // here, so the same root formula picks the root above the vertex, again on the
                // rising side.
                qa = highB;
                qb = highA - 300 * highB;
                qc = 1 - 150 * highA + 22500 * highB - r / (highScale * R0);
                tResult = (Math.Sqrt(qb * qb - 4 * qa * qc) - qb) / (2 * qa);
            }
            return tResult;
        }

        #endregion

        #region Cu426

        /// <summary>
        /// 铜电阻 Cu426 温度换算为电阻
        /// </summary>
        /// <param name="t">当前的温度值</param>
        /// <param name="R0">参考阻值</param>
        /// <returns>电阻值</returns>
        public static double Cu426_TtoR(double t, double R0)
        {
            // Purely linear with a fixed 0.00426 per °C: 100 °C with R0 = 100 gives 142.6 Ω.
            double r = R0 * (1 + 0.00426 * t);
            return r;
        }

        /// <summary>
        /// 铜电阻 Cu426 电阻换算为温度
        /// </summary> 
        /// <param name="r">当前的电阻值</param>
        /// <param name="R0">参考阻值</param> 
        /// <returns>温度值</returns>
        public static double Cu426_RtoT(double r, double R0)
        {
            // Exact inverse of Cu426_TtoR, so the pair round-trips without iteration: 142.6 Ω with
            // R0 = 100 gives 100 °C.
            double t = (r - R0) / (R0 * 0.00426);
            return t;
        }

        #endregion

        #region Ni672

        // 南非RASAROS标准中的100欧及120欧的两种镍电阻温度数据
        private static readonly double[,] NI672_COEFFS ={ 
            {0.9980384367,0.005779005438,0.000004519218356,0.00000001883007648,-80,-60},
            {0.9995545058,0.005854808892,0.000005782609262,0.00000002584891485,-60,-30},
            {1,0.005899358312,0.000007267589932,0.00000004234870007,-30,0},
            {1,0.005899358312,0.000007267589932,0.00000001154640832,0,30},
            {1.000118847,0.005887473643,0.000007663745572,0.000000007144678985,30,60},
            {1.002329124,0.005776959768,0.000009505643490,-0.000000003088087226,60,90},
            {0.9940315172,0.006053466667,0.000006432455728,0.000000008294089672,90,120},
            {1.007022904,0.005728761999,0.000009138994624,0.00000000077592607,120,150},
            {0.891859209,0.008032035898,-0.000006216164699,0.00000003489850234,150,180},
            {0.9060247382,0.007795943744,-0.000004904541625,0.00000003246957072,180,210},
            {1.103473241,0.004975250849,0.000008527329303,0.00000001114941068,210,240},
            {1.437355995,0.0008017164189,0.00002591705610,-0.00000001300325764,240,260}
        };

        /// <summary>
        /// 镍电阻 Nickel 672 温度换算为电阻
        /// </summary>
        /// <param name="t">当前的温度值</param>
        /// <param name="R0">参考阻值</param>
        /// <returns>电阻值</returns>
        public static double NI672_TtoR(double t, double R0)
        {
            // Each NI672_COEFFS row holds a, b, c and d, followed by the segment's lower and upper
            // temperature. The cubic a + b·t + c·t² + d·t³ uses absolute t, not an offset, and is
            // scaled by R0.
            int i = 0;
            double r;
            double a = 0, b = 0, c = 0, d = 0;

            // 注意：该标准中的分度-80与-60度之间与-60至-30度之间分度内的数据重叠了，现采取的方式是，若是-80 与-60之间的，那么只取-80到-60之间的分度值。
            if (t < NI672_COEFFS[0, 4])
            {
                // Below -80 °C, the first row's cubic is extrapolated.
                a = NI672_COEFFS[0, 0];
                b = NI672_COEFFS[0, 1];
                c = NI672_COEFFS[0, 2];
                d = NI672_COEFFS[0, 3];
            }
            else if (t > NI672_COEFFS[11, 5])
            {
                // Above 260 °C, the last row's cubic is extrapolated.
                a = NI672_COEFFS[11, 0];
                b = NI672_COEFFS[11, 1];
                c = NI672_COEFFS[11, 2];
                d = NI672_COEFFS[11, 3];
            }
            else
            {
                // Neighbouring rows share their boundary, and the scan takes the first match. A
                // boundary temperature such as 0 °C therefore uses the row ending there (-30..0),
                // not the row starting there.
                for (; i < 12; i++)
                {
                    if ((t >= NI672_COEFFS[i, 4]) && (t <= NI672_COEFFS[i, 5]))
                    {
                        a = NI672_COEFFS[i, 0];
                        b = NI672_COEFFS[i, 1];
                        c = NI672_COEFFS[i, 2];
                        d = NI672_COEFFS[i, 3];
                        break;
                    }
                }
            }

            // At 0 °C the selected row has a = 1, so the result is exactly R0; for Ni120_672 that
            // is 120 Ω. A NaN temperature matches no row, which leaves a to d at 0 and r at 0.
            r = R0 * (a + b * t + c * Math.Pow(t, 2) + d * Math.Pow(t, 3));
            return r;
        }

        /// <summary>
        /// 镍电阻 Nickle 672 电阻换算为温度
        /// </summary> 
        /// <param name="r">当前的电阻值</param>
        /// <param name="R0">参考阻值</param> 
        /// <returns>温度值</returns>
        public static double NI672_RtoT(double r, double R0)
        {
            // The bracket runs from -81 to 261 °C, one degree outside the table, so the
            // extrapolated end rows take part in the searches near both ends.
            double resultTMax = 261.0D;
            double resultTMin = -81.0D;

            double tResult = (resultTMax + resultTMin) / 2;
            double rResult = NI672_TtoR(tResult, R0);

            int iCnt = 0;
            while (Math.Abs(r - rResult) >= ErrorTol)
            {
                if (r > rResult) resultTMin = tResult;
                else resultTMax = tResult;

                tResult = (resultTMax + resultTMin) / 2;
                rResult = NI672_TtoR(tResult, R0);
                if (iCnt++ > 100) break;    //尝试不查出最优解，只获得满足精度的解
            }
            return tResult;
        }

        #endregion

        #region Cu428

        /// <summary>
        /// 铜电阻 温度换算为电阻
        /// </summary>
        /// <param name="t">当前的温度值</param>
        /// <param name="R0">参考阻值</param>
        /// <returns>电阻值</returns>
        /// <remarks>
        /// GB/T3162.2-93 工业用铜热电阻技术条件中给出了铜热电阻的R—t关系式:Rt=R0(1+At+Bt^2+Ct^3); 在-50~50，A=4.28899*10^-3 /℃；B=-2.133 * 10^-7/℃^2;C=1.233*10^-9/℃^3；在50~150，A=4.28899*10^-3 /℃；B=-2.033 * 10^-7/℃^2;C=0。
        /// </remarks>
        public static double Cu428_TtoR(double t, double R0)
        {
            // At 0 °C the result is R0, and at 100 °C it is exactly 1.428 × R0. At 50 °C with R0 =
            // 100: 100 × (1 + 0.214 + 0.00023275 - 0.00015375) ≈ 121.408 Ω.
            double r = R0 * (1d + CU428_A * t + CU428_B * t * (t - 100) + CU428_C * Math.Pow(t, 2) * (t - 100));
            return r;
        }

        /// <summary>
        /// 铜电阻 电阻换算为温度
        /// </summary> 
        /// <param name="r">当前的电阻值</param>
        /// <param name="R0">参考阻值</param> 
        /// <returns>温度值</returns>
        public static double Cu428_RtoT(double r, double R0)
        {
            // Uses the same -60..160 °C bracket and halving loop as Cu428_2009_RtoT, but bisects
            // Cu428_TtoR.
            double resultTMax = 160.0D;
            double resultTMin = -60.0D;

            double tResult = (resultTMax + resultTMin) / 2;
            double rResult = Cu428_TtoR(tResult, R0);

            int iCnt = 0;
            while (Math.Abs(r - rResult) >= ErrorTol)
            {
                if (r > rResult) resultTMin = tResult;
                else resultTMax = tResult;

                tResult = (resultTMax + resultTMin) / 2;
                rResult = Cu428_TtoR(tResult, R0);
                if (iCnt++ > 100) break;    //尝试不查出最优解，只获得满足精度的解
            }
            return tResult;
        }

        #endregion

        #endregion

        #endregion
    }
}
