/*
 * Opens one HART device dialog, chosen by name, for the electricity entity's CHA channel when that
 * channel is an ElectricalHartChannel. ProcessForm, ServiceForm and ItemList get the matching
 * child menu of the online device's menu. Null is returned when the channel is not HART, the name
 * is unknown, or the form gives no result.
 */
using ALVENEX.FieldBus.HART.Inst.Forms;
using ALVENEX.FieldBus.HARTDD.Parser.Common;
using ALVENEX.Module.Electric;
using System.Windows.Forms;

namespace ALVENEX.UI.HART
{
	public  class HartFormsManager
	{
		public static object ShowHartForms(string formName)
		{
			object resultV = null;
			ElectricalHartChannel _channel = Electricity.Entity.CHA as ElectricalHartChannel;
			if (_channel != null)
			{
				switch (formName)
				{
					case "ProcessForm":
						string hashcode = string.Empty;
                        // The hash code is returned only when the process dialog closes with OK.
                        if (ProcessForm.ShowProcessForm(HartMenu.FindChildMenu("ProcessMenu", _channel.HART.OnlineHartDDDevice.Menu), true, _channel, out hashcode) == System.Windows.Forms.DialogResult.OK)
						{
							resultV = hashcode;                          
						}
						break;
					case "ServiceForm":
                        ServiceForm.ShowServiceForm(HartMenu.FindChildMenu("ServiceMenu", _channel.HART.OnlineHartDDDevice.Menu), _channel);
						break;
					case "PollingForm":
                        // Whatever the polling box returns is passed back unchanged.
                        resultV = PollingForm.ShowBox(_channel, null);
						break;
                    case "ItemList":
                        ItemList.ShowSetupForm(HartMenu.FindChildMenu("SetupMenu", _channel.HART.OnlineHartDDDevice.Menu), _channel);
                        break;
				}
			}

			return resultV;
		}
	}
}
