/*
 * Drives a furnace annealing run and shows its progress on a 640x480 borderless form. The
 * constructor builds every control in code, creates an AnnealingManager from the config, and
 * subscribes to controller PV updates and to the manager's stage and failure events through
 * Register. Each handler marshals its work onto the UI thread with UIHelper.UIThread. Stage events
 * recolor the heat, anneal and cool buttons, and a timer refreshes the remaining anneal time only
 * during the Annealing stage. The back button stops the manager and unsubscribes before setting
 * DialogResult, asking for confirmation first when a run is in progress.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ALVENEX.Apps.Annealing
{
	using ALVENEX.Core.Module;
    using ALVENEX.Module.Controller;
    using ALVENEX.Module.Electric;
    using ALVENEX.Resources;
    using ALVENEX.UI.Components;
    using ALVENEX.Windows.Forms;
    using SelreFen.Application.Core;
    using SelreFen.OS;


    public class AnnealingForm : ucForm
    {

        #region Fields

        private ucToolBar toolBar;
        private ucNumericLabel lblPV;
        private ucLabel lblUnit;
        private ucLabel lblIntTemperature;
        private ucProgressFanButton btnStatus;
        private ucButton btnHeat;
        private ucButton btnAnnealing;
        private ucButton btnCooling;
        private ucToolButton btnStartStop;
        private ucSensorChannel ucCHA;
        private ucSensorChannel ucCHB;
        private ucSensorChannel ucCHRef;
        /// <summary>
        /// Holds the target temperatures and anneal time. TestManager is built from it, and the
        /// manager's Status decides what the start/stop and back buttons do.
        /// </summary>
        private AnnealingConfig Config;
        private AnnealingManager TestManager;
        /// <summary>
        /// The three stage colours: a stage not yet reached, the running stage, and a finished
        /// stage.
        /// </summary>
        private Color BtnBeforeRunClr = Color.FromArgb(0, 110, 190);
        private Color BtnRuningClr = Color.FromArgb(0, 175, 80);
        private Color BtnAfterClr = Color.FromArgb(120, 120, 120);
        /// <summary>
        /// Enabled only when the Annealing stage is reported. Ready and Cooling switch it off
        /// again.
        /// </summary>
        private Timer countdownTimer = null;
        /// <summary>
        /// Read once, when the form is created. The unit label and the heat and cool button texts
        /// are built from it in the constructor, so a later unit change is not reflected on those
        /// controls.
        /// </summary>
        private TemperatureUnit SystemUnit = Controller.Entity.TemperatureUnit;
        /// <summary>
        /// Tick of the last live-data sample used for the fan and progress display. A PV event that
        /// carries no new sample then leaves them untouched.
        /// </summary>
        private long tickCounter = 0L;
        private IContainer components = null;

        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// Create a new instance of AnnealingForm
        /// </summary>
        /// <param name="config">The program config</param>
        public AnnealingForm(AnnealingConfig config)
			: base()
		{
			// Sets the base size and borderless style before any control is added.
			InitializeComponent();
			
			Config = config;
			// The manager must exist before Register(true) runs below, because Register subscribes
			// to its events.
			TestManager = new AnnealingManager(Config);
		    
			this.SuspendLayout();
            this.toolBar = new ucToolBar();
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.TitleButtons = TitleButtons.Back;
            this.toolBar.TopButton.Tapped += new EventHandler(TopButton_Tapped);

            this.btnStartStop = new ucToolButton();
            this.btnStartStop.Size = new Size(90, 80);
            this.btnStartStop.Location = new Point(4, 399);
            this.btnStartStop.IsUpBorder = true;
            this.btnStartStop.Image = ImagesManager.Start;
            this.btnStartStop.Tapped += new EventHandler(btnStartStop_Tapped);
            // The button's parent is the toolbar, so its location is relative to the toolbar,
            // which itself sits at x 540 of the form.
            this.btnStartStop.Parent = this.toolBar; 

            this.lblPV = new ucNumericLabel();
            this.lblPV.Size = new Size(300, 60);
            this.lblPV.Location = new Point(60, 180);
            this.lblPV.Alignment = Alignment.MiddleRight;          
            this.lblPV.Font = new Font("Arial", 45F, FontStyle.Bold);
            // Placeholder text, shown until the first PV event arrives.
            this.lblPV.Text = "------";

            this.lblUnit = new ucLabel();
            this.lblUnit.Size = new Size(40, 20);
            this.lblUnit.Location = new Point(320, 150);
            this.lblUnit.Alignment = Alignment.MiddleRight;         
            this.lblUnit.Font = new Font("Arial", 15F, FontStyle.Bold);
            this.lblUnit.Text = SystemUnit.Name;

            this.lblIntTemperature = new ucLabel();            
            this.lblIntTemperature.Size = new Size(150, 30);
            this.lblIntTemperature.Location = new Point(5, 250);
            this.lblIntTemperature.Alignment = Alignment.MiddleLeft;            
            this.lblIntTemperature.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
            this.lblIntTemperature.Image = ImagesManager.Ch_Int_Item;
            this.lblIntTemperature.Font = new Font("Arial", 16F, FontStyle.Bold);

            this.btnStatus = new ucProgressFanButton();
            this.btnStatus.Location = new Point(400, 180);
            this.btnStatus.FanSpeed = 0;
            this.btnStatus.Progress = 0;

            this.btnHeat = new ucButton();
            this.btnHeat.Location = new Point(0, 0);
            this.btnHeat.Size = new Size(178, 80);            
            this.btnHeat.BackColor = BtnBeforeRunClr;
            // The configured temperature is in Celsius and is converted to the system unit. The
            // text is the stage name, a line break, the converted value and the unit name.
            this.btnHeat.Text = string.Format("{0}{1}{2}{3}", StringsManager.GetString("Applications_Annealing_Heating"), Environment.NewLine, TemperatureUnit.ConvertFromCelsius(Config.AnnealingTemperature,SystemUnit), SystemUnit.Name);
            
            
            this.btnAnnealing = new ucButton();
            this.btnAnnealing.Location = new Point(181, 0);
            this.btnAnnealing.Size = new Size(178, 80);
            this.btnAnnealing.BackColor = BtnBeforeRunClr;
            // Shows the full configured anneal time. The countdown timer later replaces it with
            // the remaining time.
            this.btnAnnealing.Text = string.Format("{0}{1}{2}", StringsManager.GetString("Applications_Annealing_Annealing"), Environment.NewLine, GetTimeStr(Config.AnnealingTime));
            
           
            this.btnCooling = new ucButton();
            this.btnCooling.Location = new Point(362, 0);
            this.btnCooling.Size = new Size(178, 80);
            this.btnCooling.BackColor = BtnBeforeRunClr;
            this.btnCooling.Text = string.Format("{0}{1}{2}{3}", StringsManager.GetString("Applications_Annealing_Cooling"), Environment.NewLine, TemperatureUnit.ConvertFromCelsius(Config.CoolingTemperature, SystemUnit), SystemUnit.Name);
            
            this.ucCHA = new ucSensorChannel();
            this.ucCHA.Location = new Point(0, 300);

            this.ucCHB = new ucSensorChannel();
            this.ucCHB.Location = new Point(180, 300);

            this.ucCHRef = new ucSensorChannel();
            this.ucCHRef.Location = new Point(360, 300);

            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.lblPV);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.btnStatus);
            this.Controls.Add(this.btnHeat);
            this.Controls.Add(this.btnAnnealing);
            this.Controls.Add(this.btnCooling);
            this.Controls.Add(this.ucCHA);
            this.Controls.Add(this.ucCHB);
            this.Controls.Add(this.ucCHRef);
            this.Controls.Add(this.lblIntTemperature);
		    
            // Hidden until the controller reports a furnace status other than Unknow.
            btnStatus.Visible = false;

            this.countdownTimer = new Timer();
            // Polls the manager's countdown every 300 ms, so the displayed seconds lag by at most
            // about that much.
            this.countdownTimer.Interval = 300;
            this.countdownTimer.Enabled= false;
            this.countdownTimer.Tick += new EventHandler(countdownTimer_Tick);
           
            // Binds each channel control to its electrical channel. OnClosing releases these
            // bindings again.
            ucCHA.InitChannel(Electricity.Entity.CHA);
			ucCHB.InitChannel(Electricity.Entity.CHB); 
			ucCHRef.InitChannel(Electricity.Entity.CHRef);
            	
			// With None, tapping back does not close the form by itself. TopButton_Tapped decides
			// whether to set DialogResult.
			this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.Register(true);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Disposes the container only when one was created, then lets the base form release its
        /// own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "AnnealingForm";
            this.Text = "AnnealingForm";
            this.ResumeLayout(false);
        }

        #endregion

        #region Events Register

        /// <summary>
        /// True subscribes and false unsubscribes. Removing each handler before adding it keeps a
        /// repeated call from attaching the same handler twice.
        /// </summary>
        void Register(bool registe)
        {
            if (registe)
            {
                Controller.Entity.OnPVValueChanged -= Entity_OnPVValueChanged;
                Controller.Entity.OnPVValueChanged += Entity_OnPVValueChanged;

                this.TestManager.OnAnnealingProcessChange -= Entity_OnAnnealingProcessChange;
                this.TestManager.OnAnnealingProcessChange += Entity_OnAnnealingProcessChange;

                this.TestManager.OnAnnealingFail -= Entity_OnAnnealingFail;
                this.TestManager.OnAnnealingFail += Entity_OnAnnealingFail;
            }
            else
            {
                this.TestManager.OnAnnealingFail -= Entity_OnAnnealingFail;
                this.TestManager.OnAnnealingProcessChange -= Entity_OnAnnealingProcessChange;
                Controller.Entity.OnPVValueChanged -= Entity_OnPVValueChanged;
            }
        }

        #endregion

        #region countdown

        /// <summary>
        /// Asks the manager for the remaining anneal time and rewrites the annealing button in the
        /// same layout as the constructor.
        /// </summary>
        void countdownTimer_Tick(object sender, EventArgs e)
        {
            var countDown = TestManager.GetCountdown();
            this.btnAnnealing.Text = string.Format("{0}{1}{2}", StringsManager.GetString("Applications_Annealing_Annealing"), Environment.NewLine, GetTimeStr(countDown));
            
        }

        #endregion

        #region Events

        /// <summary>
        /// Updates the PV text, the furnace status button and the internal reference label. The
        /// second delegate passed to UIHelper.UIThread removes this handler from the controller.
        /// </summary>
        void Entity_OnPVValueChanged(IChannel ch, params double[] value)
        {
			UIHelper.UIThread(this, delegate 
            {
				lblPV.Text = Controller.Entity.PVText;
		
				// Hides the status button once status falls back to Unknow and shows it for any
				// known status. When it is hidden and the status is still unknown, nothing
				// changes.
				if (btnStatus.Visible && Controller.Entity.StatusFurnace  ==  ControlFurnaceStatus.Unknow)
					btnStatus.Visible = false;
				else if (Controller.Entity.StatusFurnace != ControlFurnaceStatus.Unknow)
					btnStatus.Visible = true;

				if (btnStatus.Visible)
				{
					btnStatus.Status = Controller.Entity.StatusFurnace;
					if (btnStatus.Status != ControlFurnaceStatus.Unknow)
					{
						// Power and fan percentages are copied only when a new live-data tick is
						// seen. The tick is then remembered for the next comparison.
						if (Controller.Entity.Livedata.TickCounter != tickCounter)
						{
							btnStatus.Progress = Controller.Entity.OutputPowerPercent;
							btnStatus.FanSpeed = Controller.Entity.FanSpeedPercent;
							tickCounter = Controller.Entity.Livedata.TickCounter;
						}
					}
				}
				// The internal reference temperature is shown only when the reference is not Int,
				// and is suffixed with the system unit name.
				if (Controller.Entity.TempReference == TemperatureReference.Int)
					lblIntTemperature.Visible = false;
				else
				{
					lblIntTemperature.Visible = true;
					lblIntTemperature.Text = string.Format("{0}{1}", Controller.Entity.IntRefTemperatureText, SystemUnit.Name);
				}
			}, 
			delegate 
			{
				Controller.Entity.OnPVValueChanged -= Entity_OnPVValueChanged;
			});
        }

		/// <summary>
		/// Maps each reported stage to button colours and timer state. Stages reach their colours
		/// step by step: the current one turns running, earlier ones turn grey.
		/// </summary>
		void Entity_OnAnnealingProcessChange(AnnealingProcess status)
        {
			UIHelper.UIThread(this, delegate 
            {
				switch (status)
				{
					case AnnealingProcess.Ready:
						{
							this.countdownTimer.Enabled = false;
							this.btnAnnealing.BackColor = BtnBeforeRunClr;
							this.btnHeat.BackColor = BtnBeforeRunClr;
							this.btnCooling.BackColor = BtnBeforeRunClr;
							this.btnStartStop.Image = ImagesManager.Start;
							// Restores the full configured time after a countdown has changed the
							// text.
							this.btnAnnealing.Text = string.Format("{0}{1}{2}", StringsManager.GetString("Applications_Annealing_Annealing"), Environment.NewLine, GetTimeStr(Config.AnnealingTime));
            		        
							break;
						}
					case AnnealingProcess.Heating:
						{
							this.btnHeat.BackColor = BtnRuningClr;
							break;
						}
					case AnnealingProcess.Annealing:
						{
							this.countdownTimer.Enabled = true;
							this.btnHeat.BackColor = BtnAfterClr;
							this.btnAnnealing.BackColor = BtnRuningClr;
							break;
						}
					case AnnealingProcess.Coooling:
						{
							this.countdownTimer.Enabled = false;
							// Fixes the text at zero instead of a last countdown value that could
							// be stale.
							this.btnAnnealing.Text = string.Format("{0}{1}00:00:00", StringsManager.GetString("Applications_Annealing_Annealing"), Environment.NewLine);
							this.btnHeat.BackColor = BtnAfterClr;
							this.btnAnnealing.BackColor = BtnAfterClr;
							this.btnCooling.BackColor = BtnRuningClr;
							break;
						}
					// Only shows a message. The stage colours stay as they are until Ready is
					// reported.
					case AnnealingProcess.Compelete:
						{
							IMessageBox.Show(StringsManager.GetString("Applications_Annealing_Complete"), StringsManager.GetString("Applications_Annealing"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							break;
						}
				}
			});
        }

		/// <summary>
		/// Shows the failure message and returns the start/stop button to its Start image. The
		/// stage colours are left unchanged.
		/// </summary>
		void Entity_OnAnnealingFail(AnnealingProcess status, string message)
        {
			UIHelper.UIThread(this, delegate 
            {
				IMessageBox.Show(message, StringsManager.GetString("Applications_Annealing"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				this.btnStartStop.Image = ImagesManager.Start;
				Refresh();
			});
            
        }

        /// <summary>
        /// A run starts only from Ready. In any other status, a tap asks for confirmation and stops
        /// the run only on Yes.
        /// </summary>
        void btnStartStop_Tapped(object sender, EventArgs e)
        {
          
            if (TestManager.Status == AnnealingProcess.Ready)
            {
                TestManager.Start();
                this.btnStartStop.Image = ImagesManager.Stop;
            }
            else
            {
                if (DialogResult.Yes == IMessageBox.Show(StringsManager.GetString("ATC_Applications_MsgStopTest"), StringsManager.GetString("Applications_Annealing"), MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    TestManager.Stop();
                    this.btnStartStop.Image = ImagesManager.Start;
                }               
            }

        }

        /// <summary>
        /// In Ready the manager is stopped without asking. Otherwise the user must confirm. In both
        /// paths the handlers are unsubscribed before DialogResult is set, so no event reaches the
        /// form while it closes.
        /// </summary>
        void TopButton_Tapped(object sender, EventArgs e)
        {
            if (TestManager.Status == AnnealingProcess.Ready)
            {
                TestManager.Stop();
                this.Register(false);
                this.DialogResult = DialogResult.OK;
            }
            else if (DialogResult.Yes == IMessageBox.Show(StringsManager.GetString("ATC_Applications_MsgStopTest"), StringsManager.GetString("Applications_Annealing"), MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                TestManager.Stop();
                this.Register(false);
                this.DialogResult = DialogResult.OK;
            }
            
        }
	        
        /// <summary>
        /// Releases the channel controls before the base class raises Closing.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            ucCHA.OnDispose();
            ucCHB.OnDispose();
            ucCHRef.OnDispose();
            base.OnClosing(e);
        }

        /// <summary>
        /// Formats a duration as hours, minutes and seconds, with days folded into the hours. For
        /// example, 1 day 2 h 5 min 7 s gives 26:05:07 and 3 h gives 03:00:00. Hours of 10 or more
        /// are written unpadded with all their digits.
        /// </summary>
        static string GetTimeStr(TimeSpan ts)
        {
            var hour = (ts.Days * 24) + ts.Hours;
            var min = ts.Minutes;
            var s = ts.Seconds;
            return string.Format("{0}:{1}:{2}",
                hour > 9 ? hour.ToString() : hour.ToString().PadLeft(2, '0'),
                min.ToString().PadLeft(2, '0'),
                s.ToString().PadLeft(2, '0'));
        }

        #endregion
    }
}
