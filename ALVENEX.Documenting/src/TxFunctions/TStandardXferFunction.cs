/*
 * A linear transfer function. GetNominalOutput maps an input's position in the input range onto
 * the output range, and GetNominalInput does the reverse. For example, with an input range of 4 to
 * 20 and an output range of 0 to 100, an input of 12 gives an output of 50, and 50 gives back 12.
 */
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.TxFunctions
{
    /// <summary>
    /// A transfer function that maps the input range onto the output range.
    /// </summary>
    public class TStandardXferFunction : TXferFuncion
    {
        private readonly TRange _inputRange;
        private readonly TRange _outputRange;

        public TStandardXferFunction(XferFunType functionType, TRange inputRange, TRange outputRange)
        {
            FunctionType = functionType;
            _inputRange = inputRange;
            _outputRange = outputRange;
        }

        public override double GetNominalOutput(double input)
        {
            // A zero input span divides by zero here and gives an infinite or NaN double, not an
            // exception.
            return _outputRange.Lrv + (input - _inputRange.Lrv) * _outputRange.Span / _inputRange.Span;
        }

        public override double GetNominalInput(double output)
        {
            return _inputRange.Lrv + (output - _outputRange.Lrv) * _inputRange.Span / _outputRange.Span;
        }
    }
}
