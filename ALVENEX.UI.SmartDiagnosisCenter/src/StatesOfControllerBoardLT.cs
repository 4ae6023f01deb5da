/*
 * Adds two ComplexType slots to the controller board states, for the 30V state and the total DC
 * current. Both start as default ComplexType instances rather than null.
 */
using System.Windows.Forms;
using ALVENEX.Module.Electric;
using ALVENEX.UI.SmartDiagnosisCenter.NewTypes;

namespace ALVENEX.UI.SmartDiagnosisCenter
{
    public class StatesOfControllerBoardLT : StatesOfControllerBoard
    {
        private ComplexType stateOf30V = new ComplexType();

        public ComplexType StateOf30V
            {get{return stateOf30V;}set{stateOf30V = value;}}

        public ComplexType StateOfTotalDCCurrent
            {get{return stateOfTotalDCCurrent;}set{stateOfTotalDCCurrent = value;}}

        private ComplexType stateOfTotalDCCurrent = new ComplexType();

    }
}
