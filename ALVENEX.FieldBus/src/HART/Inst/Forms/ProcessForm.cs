using ALVENEX.FieldBus.HARTDD.Parser.Common;
using ALVENEX.Module.Electric;

namespace ALVENEX.FieldBus.HART.Inst.Forms
{
    /// <summary>
    /// The process variables of a device with their values. When selectable, tapping one makes it the
    /// selected item (SelectItem, its name) and closes the form with OK.
    /// </summary>
    public class ProcessForm : ItemList
    {
        private readonly bool isSelectable;

        public ProcessForm(HartMenu menu, bool isSelectable, ElectricalHartChannel channel)
            : base(menu, channel)
        {
            this.isSelectable = isSelectable;
        }

        /// <summary>The name of the selected process variable, e.g. "PV".</summary>
        public string SelectItem { get; set; }

        protected override void OnItemClicked(Param param)
        {
            if (!isSelectable) return;
            SelectItem = param.Name;
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>Shows the form; on OK hashcode is the hash code of the form that was shown.</summary>
        public static System.Windows.Forms.DialogResult ShowProcessForm(HartMenu menu, bool isSelectable, ElectricalHartChannel channel, out string hashcode)
        {
            using (ProcessForm form = new ProcessForm(menu, isSelectable, channel))
            {
                System.Windows.Forms.DialogResult result = form.ShowDialog();
                hashcode = result == System.Windows.Forms.DialogResult.OK ? form.GetHashCode().ToString() : string.Empty;
                return result;
            }
        }
    }
}
