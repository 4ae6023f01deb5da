/*
 * Lets the user choose the controller's temperature rate, either the fastest setting or a custom
 * value entered in a nested rate dialog. The chosen rate is kept in Celsius per minute in
 * currentTRate, and the controller's display unit is applied only when showing or reading values.
 * Either choice sets DialogResult to OK, which closes the form when it is shown modally, and
 * callers then read CurrentTRateCelsiusPerMin.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ALVENEX.Module.Controller;
using ALVENEX.Resources;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace ALVENEX.UI.Base.Main
{
    public class ControllerTRateSettingForm : ALVENEX.Windows.Forms.ucForm
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Field initializers run before the constructor body, so _unit is already set when the
        /// constructor formats the custom label.
        /// </summary>
        private double currentTRate = Controller.Entity.MaxControlSpeed;
        private TemperatureUnit _unit = Controller.Entity.TemperatureUnit;

        public ControllerTRateSettingForm( double currentTRateCelsiusPerMin )
        {            
            InitializeComponent();
            this.SuspendLayout();

            this.CurrentTRateCelsiusPerMin = currentTRateCelsiusPerMin;
            // The label caps the shown value at the controller maximum: a passed rate above
            // MaxControlSpeed is shown as that maximum in the display unit, while the stored rate
            // keeps the passed value unchanged.
            double value = currentTRateCelsiusPerMin > Controller.Entity.MaxControlSpeed
                ? TemperatureUnit.ConvertDiffFromCelsius( Controller.Entity.MaxControlSpeed, _unit )
                : this.CurrentTRatePerMin;
            this.liCustom.Text = string.Format( "{0}:{1} {2}/min",
                StringsManager.GetString( "ATC_Custom" ),
                TextConverter.Format( value, 2 ),
                _unit.Name );            
           
            this.ResumeLayout( false );
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();            
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.liFastest = new ALVENEX.Windows.Forms.ucRadioButton();
            this.liCustom = new ALVENEX.Windows.Forms.ucRadioButton();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point( 0, 0 );
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";     
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;            
            this.toolBar.Location = new System.Drawing.Point( 540, 0 );
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;            
            // 
            // liFastest
            // 
            this.liFastest.Image = null;
            this.liFastest.LocalizableTextKeyword = "ATC_Controller_MaxSpeed";
            this.liFastest.Location = new System.Drawing.Point( 5, 65 );
            this.liFastest.Name = "liFastest";
            this.liFastest.Size = new System.Drawing.Size( 530, 60 );
            this.liFastest.TabIndex = 2;
            this.liFastest.Text = "Fastest";            
            this.liFastest.Tapped += new System.EventHandler( this.liFastest_Tapped );
            // 
            // liCustom
            // 
            this.liCustom.Image = null;            
            this.liCustom.Location = new System.Drawing.Point( 5, 135 );
            this.liCustom.Name = "liCustom";
            this.liCustom.Size = new System.Drawing.Size( 530, 60 );
            this.liCustom.TabIndex = 3;
            
            this.liCustom.Tapped += new System.EventHandler( this.liCustom_Tapped );
            // 
            // ControllerTRateSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size( 640, 480 );
            this.Controls.Add( this.liCustom );
            this.Controls.Add( this.liFastest );
            this.Controls.Add( this.toolBar );
            this.Controls.Add( this.titleBar );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ControllerTRateSettingForm";
            this.Text = "ControllerTRateSettingForm";
            this.ResumeLayout( false );
        }

        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucRadioButton liFastest;
        private ALVENEX.Windows.Forms.ucRadioButton liCustom;
        
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        public double CurrentTRateCelsiusPerMin
        {
            get { return this.currentTRate; }
            private set { this.currentTRate = value; }
        }

        /// <summary>
        /// This is the same stored rate in the display unit, and the private setter converts back,
        /// so currentTRate stays in Celsius per minute whichever property writes it.
        /// </summary>
        public double CurrentTRatePerMin
        {
            get { return TemperatureUnit.ConvertDiffFromCelsius( CurrentTRateCelsiusPerMin, _unit); }
            private set { currentTRate = TemperatureUnit.ConvertDiffToCelsius(value, _unit); }
        }
       
        private void liFastest_Tapped( object sender, EventArgs e )
        {
            // The controller's fastest rate value is stored directly with no unit conversion, and
            // the form closes with OK.
            CurrentTRateCelsiusPerMin = Controller.Entity.CtrlFeature.SendToControllerMaxControlRateCelsiusPerMin;
            this.DialogResult = DialogResult.OK;
        }

        private void liCustom_Tapped( object sender, EventArgs e )
        {
            // When the controller is flagged as running at its maximum rate, the editor starts at
            // the maximum speed rather than at the stored rate.
            double trate = Controller.Entity.CtrlFeature.IsMaxControlRate ?
                TemperatureUnit.ConvertDiffFromCelsius( Controller.Entity.MaxControlSpeed, _unit )
                : this.CurrentTRatePerMin;
            // The editor's lower bound, upper bound and start value are all in the display unit,
            // and its result is converted back to Celsius by the CurrentTRatePerMin setter.
            using ( var form = new ALVENEX.UI.Components.TemperatureRateForm(
                ( double ) TemperatureUnit.ConvertDiffFromCelsius( Controller.Entity.MinControlSpeed, _unit ),
                ( double ) TemperatureUnit.ConvertDiffFromCelsius( Controller.Entity.MaxControlSpeed, _unit ),
                ( double ) trate ) )
            {
                form.Title = StringsManager.GetString( "ATC_Controller_TRate" );
                // A cancelled editor leaves DialogResult unset, so this form stays open for
                // another choice.
                if ( form.ShowDialog() == DialogResult.OK )
                {
                    CurrentTRatePerMin = form.ProgressBarValue;
                    this.DialogResult = DialogResult.OK;
                    return;
                }
            }            
        }
    }
}
