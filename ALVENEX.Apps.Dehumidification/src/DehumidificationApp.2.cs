/*
 * Gives the application a display name, read as a localized string, and the shared maintenance
 * image; Open and FactoryRestore have empty bodies, so calling them does nothing.
 */
using System.Text;
using ALVENEX.Apps.AppBase;
using ALVENEX.Resources;
using System.Drawing;
using SelreFen.Application.Core;

namespace ALVENEX.Apps.Dehumidification
{
	public class DehumidificationApp : ApplicationBase
	{
		public override string AppName
		{
			get
			{
				// The lookup runs on every read, because the getter keeps no cached value.
				return StringsManager.GetString("ATC_Applications_Dehumidification");
			}
		}

		public override Image AppImage
		{
			get { return ImagesManager.Maintenance; }
		}


		public override void Open()
		{
		}


		public override void FactoryRestore(Roles role)
		{
		}
	}
}
