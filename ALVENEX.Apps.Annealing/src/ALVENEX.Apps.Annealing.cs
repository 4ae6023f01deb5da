/*
 * Registers the annealing application, which is enabled only for a high-temperature dry-block
 * controller. Opening it prepares the config folder and built-in sensor configs. It then forces
 * the controller's temperature reference while a modal sensor-selection dialog runs and restores
 * the previous reference afterwards.
 */
namespace ALVENEX.Apps.Annealing
{
	using ALVENEX.Apps.AppBase;

	using ALVENEX.Core;
	using ALVENEX.Core.Module;
	using ALVENEX.Module.Controller;
	using ALVENEX.Resources;

	using System.IO;
	using System.Windows.Forms;

	public class AnnealingApp
	:
	ApplicationBase
	{
		public override string AppName
		{
			get { return StringsManager.GetString("Applications_Annealing"); }
		}

		public override System.Drawing.Image AppImage
		{
			get { return ImagesManager.Annealing; }
		}

		public override bool Enable
		{
			get { return Controller.Entity.ControllerType == ControllerType.HighTemperatureDryBlock; }
		}

		public override void Open()
		{
			CreatePath();
			try { AnnealingConfig.CreateDefaultConfig(); } catch { }

			// The reference and the auto-source flag are captured before the forced switch, so
			// both can be restored once the dialog closes.
			TemperatureReference oldTempRef = Controller.Entity.TempReference;
			bool oldIsAutoSource = ControlConfigSettings.IsAutoExtRefSource;
			Controller.Entity.SetControlTemperatureReferenceIntForce();

			using(SensorSelectForm form = new SensorSelectForm())
			{
				form.ShowDialog();
			}

			Controller.Entity.RecoverControlTemperatureReference(oldIsAutoSource, oldTempRef);
		}

		public void CreatePath()
		{
			if(!Directory.Exists(AnnealingConfig.DirPath)) { Directory.CreateDirectory(AnnealingConfig.DirPath); }
		}
	}
}
