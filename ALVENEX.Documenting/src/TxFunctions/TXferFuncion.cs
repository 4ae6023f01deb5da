using ALVENEX.Documenting.Serialization.DITxFunctions;

namespace ALVENEX.Documenting.TxFunctions
{
    /// <summary>
    /// The transfer function of an instrument: the output it should give for an input, and back.
    /// </summary>
    public abstract class TXferFuncion
    {
        private XferFunType _functionType;

        public XferFunType FunctionType
        {
            get { return _functionType; }
            protected set { _functionType = value; }
        }

        public abstract double GetNominalOutput(double input);

        public abstract double GetNominalInput(double output);

        public static implicit operator DIXferFunction(TXferFuncion xferFunction)
        {
            return xferFunction == null ? null : new DIXferFunction(xferFunction.FunctionType);
        }
    }
}
