using ProtoBuf;
using ALVENEX.Documenting.TxFunctions;

namespace ALVENEX.Documenting.Serialization.DITxFunctions
{
    /// <summary>
    /// The stored transfer function of an instrument: its kind; the ranges come from the instrument.
    /// </summary>
    [ProtoContract]
    public class DIXferFunction
    {
        private XferFunType _functionType;

        [ProtoMember(1, IsRequired = true)]
        public XferFunType FunctionType
        {
            get { return _functionType; }
            set { _functionType = value; }
        }

        public DIXferFunction()
        {
        }

        public DIXferFunction(XferFunType functionType)
        {
            FunctionType = functionType;
        }
    }
}
