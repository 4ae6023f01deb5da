/*
 * Shows live control readings as a list of rows and refreshes them whenever the controller reports
 * a process value change. The constructor subscribes Entity_OnPVValueChanged to
 * Controller.Entity.OnPVValueChanged, and each event rewrites the tail text of every row from
 * LiveData.ControlRelatedData.
 */
using System.Windows.Forms;
using ALVENEX.Core;
using ALVENEX.Windows.Forms;
using ALVENEX.Module;
using ALVENEX.Module.Controller;
using ALVENEX.Resources;
using SelreFen.Formulae;

namespace ALVENEX.UI.Setup.Service.Update.ControllingInfo
{
    public partial class ControllingInfoForm : ucForm
    {

        public ControllingInfoForm()
        {
            InitializeComponent();
			this.SuspendLayout();

			// Removing before adding keeps at most one subscription of this handler for this form.
			Controller.Entity.OnPVValueChanged -= new ALVENEX.Core.Module.OnPVValueChangedEventHandler(Entity_OnPVValueChanged);
			Controller.Entity.OnPVValueChanged += new ALVENEX.Core.Module.OnPVValueChangedEventHandler(Entity_OnPVValueChanged);

			this.ResumeLayout(false);
		}

		/// <summary>
		/// The channel and values passed in are ignored, so any change refreshes all nine rows at
		/// once.
		/// </summary>
		private void Entity_OnPVValueChanged(ALVENEX.Core.Module.IChannel ch, params double[] value)
		{
			SelreFen.OS.UIHelper.UIThread(this, delegate()
			{
				this.liExpansionValveOpening.TailText = LiveData.ControlRelatedData.ExpansionValveOpening.ToString();
				this.liMainFanSpeed.TailText = LiveData.ControlRelatedData.MainFanSpeed.ToString();
				this.liSuctionPressure.TailText = LiveData.ControlRelatedData.SuctionPressureByCompressor.ToString();
				this.liExhaustPressure.TailText = LiveData.ControlRelatedData.ExhaustPressureByCompressor.ToString();
				this.liSuctionTemp.TailText = LiveData.ControlRelatedData.SuctionTemp.ToString();
				this.liExhaustTemp.TailText = LiveData.ControlRelatedData.ExhaustTemp.ToString();
				// The pump inlet row shows RehydrationTemp.
				this.liPumpInletTemp.TailText = LiveData.ControlRelatedData.RehydrationTemp.ToString();
				this.liAirInletTemp.TailText = LiveData.ControlRelatedData.AirInletTemp.ToString();
                this.liAPM.TailText = LiveData.ControlRelatedData.APM.ToString();
            },
			delegate()
			{
                // This second delegate given to UIHelper.UIThread only detaches the handler from
                // the controller event.
                Controller.Entity.OnPVValueChanged -= new ALVENEX.Core.Module.OnPVValueChangedEventHandler(Entity_OnPVValueChanged);
			});
		}
    }
}
