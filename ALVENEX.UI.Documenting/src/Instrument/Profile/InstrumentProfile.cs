namespace ALVENEX.UI.Documenting.Instrument.Profile
{
    /// <summary>
    /// What every instrument profile keeps: the name of a new instrument, its input and output
    /// ranges (limits, digits, unit id), the transfer function code, the accuracy and the
    /// tolerance of each segment between the segment points. Each category's profile adds its
    /// own settings and is saved as JSON under Profiles\task\instrument.
    /// </summary>
    public abstract class InstrumentProfile
    {
        private string _name;
        public string Name { get { return _name; } set { _name = value; } }

        private double _inputLRV;
        public double InputLRV { get { return _inputLRV; } set { _inputLRV = value; } }

        private double _inputURV;
        public double InputURV { get { return _inputURV; } set { _inputURV = value; } }

        private int _inputDigits;
        public int InputDigits { get { return _inputDigits; } set { _inputDigits = value; } }

        private int _inputUnitId;
        public int InputUnitId { get { return _inputUnitId; } set { _inputUnitId = value; } }

        private double _outputLRV;
        public double OutputLRV { get { return _outputLRV; } set { _outputLRV = value; } }

        private double _outputURV;
        public double OutputURV { get { return _outputURV; } set { _outputURV = value; } }

        private int _outputDigits;
        public int OutputDigits { get { return _outputDigits; } set { _outputDigits = value; } }

        private int _outputUnitId;
        public int OutputUnitId { get { return _outputUnitId; } set { _outputUnitId = value; } }

        private int _transferFunctionCode;
        public int TransferFunctionCode { get { return _transferFunctionCode; } set { _transferFunctionCode = value; } }

        private string _accuracy;
        public string Accuracy { get { return _accuracy; } set { _accuracy = value; } }

        private double[] _segmentPoints;
        public double[] SegmentPoints { get { return _segmentPoints; } set { _segmentPoints = value; } }

        private string[] _toleranceStrs;
        public string[] ToleranceStrs { get { return _toleranceStrs; } set { _toleranceStrs = value; } }

        private string[] _displayToleranceStrs;
        public string[] DisplayToleranceStrs { get { return _displayToleranceStrs; } set { _displayToleranceStrs = value; } }
    }
}
