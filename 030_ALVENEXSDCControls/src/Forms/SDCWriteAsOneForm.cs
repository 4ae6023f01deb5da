using System.Windows.Forms;

namespace ALVENEX.SDCControls.Forms
{
    /// <summary>
    /// Edits the variables of a write-as-one relation together. The description SDCModule loads gives its
    /// variables no such relation, so there is nothing to show and InitialForm is false.
    /// </summary>
    public class SDCWriteAsOneForm : SDCBaseUpdateForm
    {
        private readonly uint waoID;

        public SDCWriteAsOneForm(uint waoID)
        {
            this.waoID = waoID;
        }

        public bool InitialForm()
        {
            return waoID != 0 && activeVariableList.Count > 0;
        }
    }
}
