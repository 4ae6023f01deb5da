/*
 * Groups the diagnostic readings of one electric board into a single object, with each reading
 * held as a NewTypes.ComplexType behind a plain get/set property. The readings cover supply rails,
 * a HART value, a resistance reference, TC millivolt and cold-end values, two mA inputs, 400Ω and
 * 4KΩ resistance in 2-, 3- and 4-wire forms, and 12VDC and 30VDC values, many of them split into
 * channel 1 and channel 2. Every backing field is created in its declaration, so a fresh instance
 * already holds a default-constructed value for all 30 readings. The class does no computing,
 * checking or change signalling, so callers may fill and read the properties in any order.
 */
namespace ALVENEX.UI.SmartDiagnosisCenter
{
    /// <summary>
    /// 电气插卡各状态值
    /// </summary>
    public class StatesOfElectricBoard
    {
        /// <summary>
        /// The class declares no constructor, so the implicit parameterless one runs these field
        /// initialisers in declaration order before the object is handed to the caller.
        /// </summary>
        private NewTypes.ComplexType stateOfTotal24V = new NewTypes.ComplexType();
        /// <summary>
        /// 总电源24V数据
        /// </summary>
        public NewTypes.ComplexType StateOfTotal24V
        {
            // Returns the stored field as it is, with no recalculation in the getter.
            get { return stateOfTotal24V; }
            // Replaces the stored value without checking it against the per-channel 24V readings
            // below, so the total and the channel values can disagree.
            set { stateOfTotal24V = value; }
        }

        /// <summary>
        /// The channel 1 and channel 2 24V values are separate fields, so setting one never changes
        /// the other or the total above.
        /// </summary>
        private NewTypes.ComplexType stateOf24VOfCH1 = new NewTypes.ComplexType();
        /// <summary>
        /// 24V(通道1)数据
        /// </summary>
        public NewTypes.ComplexType StateOf24VOfCH1
        {
            get { return stateOf24VOfCH1; }
            set { stateOf24VOfCH1 = value; }
        }

        private NewTypes.ComplexType stateOf24VOfCH2 = new NewTypes.ComplexType();
        /// <summary>
        /// 24V(通道2)数据
        /// </summary>
        public NewTypes.ComplexType StateOf24VOfCH2
        {
            get { return stateOf24VOfCH2; }
            set { stateOf24VOfCH2 = value; }
        }

        /// <summary>
        /// The 5V field and the -5V, 2.5V, -2.5V and 5.8V fields after it each hold one reading
        /// with no channel split, unlike the 24V group.
        /// </summary>
        private NewTypes.ComplexType stateOf5V = new NewTypes.ComplexType();
        /// <summary>
        /// 5V数据
        /// </summary>
        public NewTypes.ComplexType StateOf5V
        {
            get { return stateOf5V; }
            set { stateOf5V = value; }
        }

        private NewTypes.ComplexType stateOfNeg5V = new NewTypes.ComplexType();
        /// <summary>
        /// -5V数据
        /// </summary>
        public NewTypes.ComplexType StateOfNeg5V
        {
            get { return stateOfNeg5V; }
            set { stateOfNeg5V = value; }
        }

        /// <summary>
        /// Negative rails are marked with a Neg prefix and a decimal point with an underscore, so
        /// 2.5V becomes 2_5V and -2.5V becomes Neg2_5V.
        /// </summary>
        private NewTypes.ComplexType stateOf2_5V = new NewTypes.ComplexType();
        /// <summary>
        /// 2.5V数据
        /// </summary>
        public NewTypes.ComplexType StateOf2_5V
        {
            get { return stateOf2_5V; }
            set { stateOf2_5V = value; }
        }

        private NewTypes.ComplexType stateOfNeg2_5V = new NewTypes.ComplexType();
        /// <summary>
        /// -2.5V数据
        /// </summary>
        public NewTypes.ComplexType StateOfNeg2_5V
        {
            get { return stateOfNeg2_5V; }
            set { stateOfNeg2_5V = value; }
        }

        private NewTypes.ComplexType stateOf5_8V = new NewTypes.ComplexType();
        /// <summary>
        /// 5.8V数据
        /// </summary>
        public NewTypes.ComplexType StateOf5_8V
        {
            get { return stateOf5_8V; }
            set { stateOf5_8V = value; }
        }

        /// <summary>
        /// Holds the HART value as one ComplexType like the voltage readings, with no separate
        /// structure for communication data.
        /// </summary>
        private NewTypes.ComplexType stateOfHart = new NewTypes.ComplexType();
        /// <summary>
        /// HART通讯数据
        /// </summary>
        public NewTypes.ComplexType StateOfHart
        {
            get { return stateOfHart; }
            set { stateOfHart = value; }
        }

        /// <summary>
        /// Stands apart from the twelve resistance fields further down; nothing in this class links
        /// them to this reference.
        /// </summary>
        private NewTypes.ComplexType stateOfRef = new NewTypes.ComplexType();
        /// <summary>
        /// 电阻基准
        /// </summary>
        public NewTypes.ComplexType StateOfRef
        {
            get { return stateOfRef; }
            set { stateOfRef = value; }
        }

        /// <summary>
        /// The two TC fields are independent, and nothing here combines the millivolt value with
        /// the cold-end value.
        /// </summary>
        private NewTypes.ComplexType stateOfMVOfTC = new NewTypes.ComplexType();
        /// <summary>
        /// TC毫伏数据
        /// </summary>
        public NewTypes.ComplexType StateOfMVOfTC
        {
            get { return stateOfMVOfTC; }
            set { stateOfMVOfTC = value; }
        }

        private NewTypes.ComplexType stateOfColdOfTC = new NewTypes.ComplexType();
        /// <summary>
        /// TC冷端数据
        /// </summary>
        public NewTypes.ComplexType StateOfColdOfTC
        {
            get { return stateOfColdOfTC; }
            set { stateOfColdOfTC = value; }
        }

        /// <summary>
        /// The two mA readings are numbered 1 and 2 instead of carrying a CH1 or CH2 suffix, so
        /// this class does not express how they pair with the channel fields.
        /// </summary>
        private NewTypes.ComplexType stateOfMA1 = new NewTypes.ComplexType();
        /// <summary>
        /// 1#mA
        /// </summary>
        public NewTypes.ComplexType StateOfMA1
        {
            get { return stateOfMA1; }
            set { stateOfMA1 = value; }
        }

        private NewTypes.ComplexType stateOfMA2 = new NewTypes.ComplexType();
        /// <summary>
        /// 2#mA
        /// </summary>
        public NewTypes.ComplexType StateOfMA2
        {
            get { return stateOfMA2; }
            set { stateOfMA2 = value; }
        }

        /// <summary>
        /// The twelve resistance fields follow one naming scheme: range (400Ohm or 4KOhm), then
        /// wiring (2, 3 or 4 wire), then channel. For example, 400Ω 3-wire on channel 2 is
        /// StateOf400Ohm3wireOfCH2.
        /// </summary>
        private NewTypes.ComplexType stateOf400Ohm2wireOfCH1 = new NewTypes.ComplexType();
        /// <summary>
        /// 400Ω 2线制数据(通道1)
        /// </summary>
        public NewTypes.ComplexType StateOf400Ohm2wireOfCH1
        {
            get { return stateOf400Ohm2wireOfCH1; }
            set { stateOf400Ohm2wireOfCH1 = value; }
        }

        private NewTypes.ComplexType stateOf400Ohm2wireOfCH2 = new NewTypes.ComplexType();
        /// <summary>
        /// 400Ω 2线制数据(通道2)
        /// </summary>
        public NewTypes.ComplexType StateOf400Ohm2wireOfCH2
        {
            get { return stateOf400Ohm2wireOfCH2; }
            set { stateOf400Ohm2wireOfCH2 = value; }
        }

        private NewTypes.ComplexType stateOf400Ohm3wireOfCH1 = new NewTypes.ComplexType();
        /// <summary>
        /// 400Ω 3线制数据(通道1)
        /// </summary>
        public NewTypes.ComplexType StateOf400Ohm3wireOfCH1
        {
            get { return stateOf400Ohm3wireOfCH1; }
            set { stateOf400Ohm3wireOfCH1 = value; }
        }

        private NewTypes.ComplexType stateOf400Ohm3wireOfCH2 = new NewTypes.ComplexType();
        /// <summary>
        /// 400Ω 3线制数据(通道2)
        /// </summary>
        public NewTypes.ComplexType StateOf400Ohm3wireOfCH2
        {
            get { return stateOf400Ohm3wireOfCH2; }
            set { stateOf400Ohm3wireOfCH2 = value; }
        }

        /// <summary>
        /// Finishes the 400Ω block with its 4-wire pair. This gives six fields for that range:
        /// three wirings times two channels.
        /// </summary>
        private NewTypes.ComplexType stateOf400Ohm4wireOfCH1 = new NewTypes.ComplexType();
        /// <summary>
        /// 400Ω 4线制数据(通道1)
        /// </summary>
        public NewTypes.ComplexType StateOf400Ohm4wireOfCH1
        {
            get { return stateOf400Ohm4wireOfCH1; }
            set { stateOf400Ohm4wireOfCH1 = value; }
        }

        private NewTypes.ComplexType stateOf400Ohm4wireOfCH2 = new NewTypes.ComplexType();
        /// <summary>
        /// 400Ω 4线制数据(通道2)
        /// </summary>
        public NewTypes.ComplexType StateOf400Ohm4wireOfCH2
        {
            get { return stateOf400Ohm4wireOfCH2; }
            set { stateOf400Ohm4wireOfCH2 = value; }
        }

        /// <summary>
        /// Repeats the six-field layout of the 400Ω block for the 4KΩ range, in the same order of
        /// wiring and channel.
        /// </summary>
        private NewTypes.ComplexType stateOf4KOhm2wireOfCH1 = new NewTypes.ComplexType();
        /// <summary>
        /// 4KΩ 2线制数据(通道1)
        /// </summary>
        public NewTypes.ComplexType StateOf4KOhm2wireOfCH1
        {
            get { return stateOf4KOhm2wireOfCH1; }
            set { stateOf4KOhm2wireOfCH1 = value; }
        }

        private NewTypes.ComplexType stateOf4KOhm2wireOfCH2 = new NewTypes.ComplexType();
        /// <summary>
        /// 4KΩ 2线制数据(通道2)
        /// </summary>
        public NewTypes.ComplexType StateOf4KOhm2wireOfCH2
        {
            get { return stateOf4KOhm2wireOfCH2; }
            set { stateOf4KOhm2wireOfCH2 = value; }
        }

        private NewTypes.ComplexType stateOf4KOhm3wireOfCH1 = new NewTypes.ComplexType();
        /// <summary>
        /// 4KΩ 3线制数据(通道1)
        /// </summary>
        public NewTypes.ComplexType StateOf4KOhm3wireOfCH1
        {
            get { return stateOf4KOhm3wireOfCH1; }
            set { stateOf4KOhm3wireOfCH1 = value; }
        }

        private NewTypes.ComplexType stateOf4KOhm3wireOfCH2 = new NewTypes.ComplexType();
        /// <summary>
        /// 4KΩ 3线制数据(通道2)
        /// </summary>
        public NewTypes.ComplexType StateOf4KOhm3wireOfCH2
        {
            get { return stateOf4KOhm3wireOfCH2; }
            set { stateOf4KOhm3wireOfCH2 = value; }
        }

        private NewTypes.ComplexType stateOf4KOhm4wireOfCH1 = new NewTypes.ComplexType();
        /// <summary>
        /// 4KΩ 4线制数据(通道1)
        /// </summary>
        public NewTypes.ComplexType StateOf4KOhm4wireOfCH1
        {
            get { return stateOf4KOhm4wireOfCH1; }
            set { stateOf4KOhm4wireOfCH1 = value; }
        }

        private NewTypes.ComplexType stateOf4KOhm4wireOfCH2 = new NewTypes.ComplexType();
        /// <summary>
        /// 4KΩ 4线制数据(通道2)
        /// </summary>
        public NewTypes.ComplexType StateOf4KOhm4wireOfCH2
        {
            get { return stateOf4KOhm4wireOfCH2; }
            set { stateOf4KOhm4wireOfCH2 = value; }
        }

        /// <summary>
        /// The 12VDC and 30VDC readings each come as a channel 1 and channel 2 pair, and the 30VDC
        /// pair ends the list of 30 properties.
        /// </summary>
        private NewTypes.ComplexType stateOfV12OfCH1 = new NewTypes.ComplexType();
        /// <summary>
        /// 12VDC(通道1)数据
        /// </summary>
        public NewTypes.ComplexType StateOfV12OfCH1
        {
            get { return stateOfV12OfCH1; }
            set { stateOfV12OfCH1 = value; }
        }

        private NewTypes.ComplexType stateOfV12OfCH2 = new NewTypes.ComplexType();
        /// <summary>
        /// 12VDC(通道2)数据
        /// </summary>
        public NewTypes.ComplexType StateOfV12OfCH2
        {
            get { return stateOfV12OfCH2; }
            set { stateOfV12OfCH2 = value; }
        }

        private NewTypes.ComplexType stateOfV30OfCH1 = new NewTypes.ComplexType();
        /// <summary>
        /// 30VDC(通道1)数据
        /// </summary>
        public NewTypes.ComplexType StateOfV30OfCH1
        {
            get { return stateOfV30OfCH1; }
            set { stateOfV30OfCH1 = value; }
        }

        /// <summary>
        /// Last field in declaration order, so it is also the last one initialised when an instance
        /// is built.
        /// </summary>
        private NewTypes.ComplexType stateOfV30OfCH2 = new NewTypes.ComplexType();
        /// <summary>
        /// 30VDC(通道2)数据
        /// </summary>
        public NewTypes.ComplexType StateOfV30OfCH2
        {
            get { return stateOfV30OfCH2; }
            // As with every other setter here, assignment is the only effect, so callers that need
            // to react to a new reading must do so themselves.
            set { stateOfV30OfCH2 = value; }
        }
    }
}
