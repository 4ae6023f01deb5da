using System.Windows.Forms;
using ALVENEX.FieldBus.HARTDD.Parser.Common;
using ALVENEX.Module.Electric;
using ALVENEX.Resources;
using ALVENEX.UI.Components;

namespace ALVENEX.FieldBus.HART.Inst.Forms
{
    /// <summary>
    /// The service menu of a device: a variable that is a command without a value (e.g. set the present
    /// PV as zero) is sent after a confirmation; the others are edited as in ItemList.
    /// </summary>
    public class ServiceForm : ItemList
    {
        public ServiceForm(HartMenu menu, ElectricalHartChannel channel)
            : base(menu, channel)
        {
        }

        protected override void OnItemClicked(Param param)
        {
            if (param.IsCanWrite && param.WriteCommand.RequestParams.Count == 0)
            {
                if (IMessageBox.Show(StringsManager.GetString("ATC_HART_Confirm"), StringsManager.GetString("ATC_HART"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    Write(param, 0);
                pageList.Update();
                return;
            }
            base.OnItemClicked(param);
        }

        public static void ShowServiceForm(HartMenu menu, ElectricalHartChannel channel)
        {
            using (ServiceForm form = new ServiceForm(menu, channel))
            {
                form.ShowDialog();
            }
        }
    }
}
