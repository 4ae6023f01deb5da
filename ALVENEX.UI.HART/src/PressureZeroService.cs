/*
 * Shows a HART zero-trim page for the device on one electrical HART channel. The constructor binds
 * the PV display control to that channel so it shows the live primary variable. OnLoad then sets
 * the display's decimal count, the HART range caption and a target value of zero. Tapping the zero
 * button looks up the device-description parameter named PressureZero and sends its write command,
 * and a failed send is turned into a localized message box. Closing the page also closes any
 * splash box.
 */
using System;
using System.Data;
using System.Drawing;
using ALVENEX.FieldBus.HART;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.FieldBus.HARTDD.Parser.Common;
using ALVENEX.UI.Components;
using ALVENEX.Core.Module;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.Formulae;
using SelreFen.IO.Log;
using System.Windows.Forms;
using Entity = ALVENEX.Module.Controller.Controller;
using Unit = SelreFen.Application.Core.Unit;


namespace ALVENEX.UI.HART
{
    public class PressureZeroService : ucForm
    {
        /// <summary>
        /// Exposes the zero target held in targetValue. OnLoad resets it to 0 each time the form
        /// loads, replacing any value set before, unless an earlier step in OnLoad throws.
        /// </summary>
        public double TargetValue
        {
            get { return targetValue; }
            set { targetValue = value; }
        }
        private float _TargetValueLower;
        private float _TargetValueUpper;

        private bool _EntryFlag = false;

        private Electricity _Electricity = Electricity.Entity;

        private Unit _pvUnit = null;

        private bool _HartUnitAvailable = false;

        private double targetValue = 0;

        private ElectricalHartChannel hartChannel = null;

          /// <summary>
          /// The channel must not be null, because its HART object and PV unit are read here. The
          /// display is pointed at the channel's PV process value with 4 decimals, a count that
          /// OnLoad later replaces with the channel's own PvDecimal.
          /// </summary>
          public PressureZeroService(ElectricalHartChannel channel)
          {
              InitializeComponent();

              hartChannel = channel;

              tmPV.HartChannel = channel;
              tmPV.Hart = channel.HART;
              tmPV.HartProcessName = "PV";
              tmPV.Decimal = 4;
              tmPV.DataBits = 6;
              tmPV.SwitchSize(true);
              this.Refresh();

              _pvUnit = hartChannel.PVUnit;
              this.SuspendLayout();

              ucPanel1.BackColor = ALVENEX.Resources.ThemesManager.Theme.KeyPadBackColor;
              this.ResumeLayout(false);
          }

        protected override void OnLoad(System.EventArgs e)
        {
            try
            {
                Unit pvUnit = null;

                tmPV.Decimal = hartChannel.PvDecimal;
                double lowhartRange, upphartRange, pvVal, extraValue;
                // GetHartRange returns the lower and upper range values, the current PV, an extra
                // value and the unit. Only the two range bounds are used below.
                hartChannel.GetHartRange(out lowhartRange, out upphartRange, out pvVal, out extraValue, out pvUnit);

                // With bounds 0 and 100 and the localized PV text, the caption reads HART-PV(0 ~
                // 100).
                tmPV.btnRange.Text = string.Format("HART-{2}({0} ~ {1})", lowhartRange, upphartRange, StringsManager.GetString("PV"));

                targetValue = 0;

                // The target label is formatted with the controller entity's Decimals setting, not
                // with the channel's PV decimals set above.
                tmPV.lblTargetValue.Text = TextConverter.Format(targetValue, Entity.Entity.Decimals);
                tmPV.lblTargetValue.Visible = true;
            }
            catch
            {
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Closes any splash box that is still showing when this page closes.
            ISplashingBox.CloseBox();
        }

        private void btnFetch_Click(object sender, EventArgs e)
        {
            
            // The zero action is a write command defined in the online device description. No
            // request data is edited here, so the command is sent with whatever GetRequestData
            // builds from the parameter.
            Param param = hartChannel.HART.OnlineHartDDDevice.FindParam("PressureZero");

            if (param == null)
            {
                IMessageBox.Show(StringsManager.GetString("ATC_HART_Param_Null"),
                 StringsManager.GetString("ATC_HART"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var err = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.WriteCommand, param.WriteCommand.GetRequestData());

            if (!err.IsNoError)
            {
                // On failure the error is mapped to the command's response code. Its description
                // is used as an ATC_HART_Error_ key suffix to find localized text, and the raw
                // description is shown when that lookup returns an empty string. Error-class codes
                // get the Information icon and all other codes get Warning. A successful send
                // shows nothing.
                var rescode = hartChannel.HART.OnlineHartDDDevice.GetResponseCode(err, param.WriteCommand);

                var errDesc = StringsManager.GetString("ATC_HART_Error_" + rescode.Description);

                IMessageBox.Show(string.IsNullOrEmpty(errDesc) ? rescode.Description : errDesc,
                    StringsManager.GetString("HPC_HART"), MessageBoxButtons.OK,
                    rescode.CodeType == ResponseCodeClass.Error ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
            }
              
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucButton btnFetch;
        private ALVENEX.Windows.Forms.ucPanel ucPanel1;
        private ALVENEX.UI.HART.Components.ucHartPV tmPV;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.btnFetch = new ALVENEX.Windows.Forms.ucButton();
            this.ucPanel1 = new ALVENEX.Windows.Forms.ucPanel();
            this.tmPV = new ALVENEX.UI.HART.Components.ucHartPV();
            this.ucPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.LocalizableTitleKeyword = "ATC_HART_Sensor_Trim";
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            // 
            // btnFetch
            // 
            this.btnFetch.Border = true;
            this.btnFetch.Font = new System.Drawing.Font("Lucida Sans Unicode", 15F, System.Drawing.FontStyle.Regular);
            this.btnFetch.LocalizableTextKeyword = "ATC_Hart_Zero";
            this.btnFetch.Location = new System.Drawing.Point(158, 240);
            this.btnFetch.Name = "btnFetch";
            this.btnFetch.Size = new System.Drawing.Size(225, 50);
            this.btnFetch.TabIndex = 20;
            this.btnFetch.Text = "Fetch";
            this.btnFetch.TransParent = false;
            this.btnFetch.Tapped += new System.EventHandler(this.btnFetch_Click);
            // 
            // ucPanel1
            // 
            this.ucPanel1.AutoScroll = true;
            this.ucPanel1.Controls.Add(this.tmPV);
            this.ucPanel1.Controls.Add(this.btnFetch);
            this.ucPanel1.Location = new System.Drawing.Point(0, 0);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(540, 480);
            this.ucPanel1.TransParent = true;
            // 
            // tmPV
            // 
            this.tmPV.DataBits = 6;
            this.tmPV.Decimal = -1;
            this.tmPV.Hart = null;
            this.tmPV.HartProcessName = null;
            this.tmPV.Location = new System.Drawing.Point(0, 0);
            this.tmPV.Name = "tmPV";
            this.tmPV.Size = new System.Drawing.Size(270, 155);
            this.tmPV.TabIndex = 21;
            // 
            // PressureZeroService
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.ucPanel1);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PressureZeroService";
            this.Text = "SensorTrim";
            this.ucPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion  
    }
}
