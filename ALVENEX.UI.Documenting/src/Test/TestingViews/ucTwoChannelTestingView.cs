/*
 * Lays out a test screen for two device-under-test channels. A test info bar sits at the top, then
 * one electric channel control per channel stacked downward, then the reference channel control.
 * Each control is placed directly on the test form. A running top coordinate chains the vertical
 * positions, and the view's Visible setter passes visibility changes on to the second channel
 * control.
 */
using System.Windows.Forms;
using ALVENEX.Module.Electric;
using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.UI.Components;
using SelreFen.Formulae;
using SelreFen.OS;
using SelreFen.Conversion;
using ALVENEX.UI.Base;
using SelreFen.IO.Profile;
using ALVENEX.Resources.Themes;
using SelreFen.Application.Core;
using System.Drawing;

namespace ALVENEX.UI.Documenting.Test.TestingViews
{
	internal class ucTwoChannelTestingView : ucSingleElecticChannelTestingView
	{
		#region Property

		public override bool Visible
		{
			get
			{
				return base.Visible;
			}

			set
			{
				// Only a real change is forwarded, so setting the same value again leaves the
				// second control untouched.
				if (base.Visible != value)
				{
					base.Visible = value;
					// The second control exists only once InitializeComponents has found an
					// electric second channel, so it can be null here.
					if (this.SeondElectricChannelControl != null)
					{
						this.SeondElectricChannelControl.Visible = base.Visible;
					}
				}
			}
		}

		protected ucElectricChannelControl SeondElectricChannelControl
		{
			get;
			private set;
		}

		protected TestChannel SecondUUTChannel
		{
			get;

			private set;
		}

		#endregion

		#region Constructors

		public ucTwoChannelTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel, TestChannel secondUUTChannel)
			: base(testForm, refChannel, uutChannel)
		{
			// Kept for InitializeComponents, which builds the second channel control from it.
			SecondUUTChannel = secondUUTChannel;

		}

		#endregion


		protected override void InitializeComponents()
		{
			//--------------------------------------------------
			// Test info bar
			//--------------------------------------------------
			TestInfoBar = new ucTestInfoBar();
			TestInfoBar.Location = new System.Drawing.Point(0, 1);
			TestInfoBar.Visible = this.Visible;
			TestInfoBar.Parent = this.TestForm;
			TestInfoBar.RunningPointList = this.RunningInfo.RunningPoints;
			// Each control is placed at the current top and then moves top to its own Bottom, so a
			// channel that is not electric leaves no gap. For example, with the bar ending at 40,
			// the first control spans 40 to 190 and the second starts at 190.
			int top = TestInfoBar.Bottom;

			//--------------------------------------------------
			// UUT Channel control
			//--------------------------------------------------
			if (this.UUTChannel is ElectricTestChannel)
			{
				this.ElectricChannelControl = new ucElectricChannelControl(this.UUTChannel as ElectricTestChannel);
				this.ElectricChannelControl.Location = new System.Drawing.Point(0, top);
				this.ElectricChannelControl.Size = new System.Drawing.Size(538, 150);
				this.ElectricChannelControl.Visible = this.Visible;
				this.ElectricChannelControl.Parent = this.TestForm;
				if (this.RunningInfo.Task.Instruments[0] != null)
				{
					this.ElectricChannelControl.DUTName = this.RunningInfo.Task.Instruments[0].Name;
				}
				top = this.ElectricChannelControl.Bottom;
			}

			if (this.SecondUUTChannel is ElectricTestChannel)
			{
				this.SeondElectricChannelControl = new ucElectricChannelControl(this.SecondUUTChannel as ElectricTestChannel);
				this.SeondElectricChannelControl.Location = new System.Drawing.Point(0, top);
				this.SeondElectricChannelControl.Size = new System.Drawing.Size(538, 150);
				this.SeondElectricChannelControl.Visible = this.Visible;
				this.SeondElectricChannelControl.Parent = this.TestForm;
				// Instrument index 1 pairs with the second channel as index 0 pairs with the
				// first; a null entry leaves DUTName unset.
				if (this.RunningInfo.Task.Instruments[1] != null)
				{
					this.SeondElectricChannelControl.DUTName = this.RunningInfo.Task.Instruments[1].Name;
				}
				top = this.SeondElectricChannelControl.Bottom;
			}

			//--------------------------------------------------
			// Standard Channel control
			//--------------------------------------------------
			this.RefChannelControl = new ucRefChannelControl(this.RefChannel);
			this.RefChannelControl.Location = new System.Drawing.Point(0, top);
			this.RefChannelControl.Size = new System.Drawing.Size(this.RefChannelControl.Width, 150);
			this.RefChannelControl.Visible = this.Visible;
			this.RefChannelControl.Parent = this.TestForm;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Only references are cleared here; the controls are parented to the test form
				// rather than this view.
				this.SecondUUTChannel = null;
				this.SeondElectricChannelControl = null;
			}

			base.Dispose(disposing);
		}
	}


}
