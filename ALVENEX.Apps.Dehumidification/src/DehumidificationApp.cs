/*
 * Plugs the dehumidification tool into the application base: it supplies a localized name and the
 * maintenance image, shows a modal form when opened, and resets dehumidification settings on
 * factory restore.
 */
using System.Text;
using System.Drawing;
using ALVENEX.Apps.AppBase;
using ALVENEX.UI.Base;
using ALVENEX.Resources;
using SelreFen.Application.Core;

namespace ALVENEX.Apps.Dehumidification
{
    public class DehumidificationApp : ApplicationBase
    {
        public override string AppName
        {
            get
            {
                return StringsManager.GetString("ATC_Applications_Dehumidification");
            }
        }

        public override Image AppImage
        {
            get
            {
                return ImagesManager.Maintenance;
            }
        }

        public override void Open()
        {
            // ShowDialog blocks until the form closes, and the using block then disposes it.
            using (DehumidificationForm form = new DehumidificationForm())
            {
                form.ShowDialog();
            }
        }

        public override void FactoryRestore(Roles role)
        {
            // The role is not consulted, so every role triggers the same reset.
            DehumidificationSettings.FactoryRestore();
        }
    }
}
