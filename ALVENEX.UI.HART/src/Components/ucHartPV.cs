/*
 * Shows one variable of a HART device as a large value with its unit, refreshed by a repeating
 * asynchronous call on the shared AsyncHartWorker. Setting Hart or HartProcessName drops the
 * current call. A new one is queued only when the device is online and the variable exists with a
 * read command. The worker runs ReadValue, which sends the read command, formats the value and
 * unit, and posts both labels through UIHelper.UIThreadSafe. Dispose drops the call as well;
 * btnRange and lblTargetValue are public and are not filled here.
 */
using System;
using System.Drawing;
using ALVENEX.FieldBus.HART;
using ALVENEX.FieldBus.HARTDD.Parser.Common;
using ALVENEX.Module.Electric;
using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;
using SelreFen.OS.Async;

namespace ALVENEX.UI.HART.Components
{
    /// <summary>
    /// Panel showing one process value of the connected HART device (HartProcessName, e.g. "PV") with its
    /// unit, read over and over on the HART worker while Hart and HartProcessName are set; the range text
    /// and a target value are set by the form that holds it.
    /// </summary>
    public class ucHartPV : ucUserControl
    {
        public ucLabel btnRange;
        public ucLabel lblTargetValue;
        protected ucNumericLabel lblValue;
        protected ucLabel lblUnit;

        private System.ComponentModel.IContainer components = null;
        private Hart hart = null;
        private string hartProcessName = null;
        private XAsyncCall readCall = null;

        public ucHartPV()
        {
            InitializeComponent();
            // A negative Decimal makes ReadValue use the fixed four-decimal format rather than
            // TextConverter.
            this.Decimal = -1;
            this.DataBits = 6;
        }

        /// <summary>The channel whose HART device is shown; its unit is shown until the device's is read.</summary>
        public ElectricalHartChannel HartChannel { get; set; }

        public Hart Hart
        {
            get { return this.hart; }
            set
            {
                // Every assignment restarts reading, even with the same device, and a null device
                // just stops it.
                this.hart = value;
                StartReading();
            }
        }

        /// <summary>The name of the device variable shown, e.g. "PV".</summary>
        public string HartProcessName
        {
            get { return this.hartProcessName; }
            set
            {
                this.hartProcessName = value;
                StartReading();
            }
        }

        /// <summary>Decimals of the value; a negative value shows four.</summary>
        public int Decimal { get; set; }

        /// <summary>The number of characters the value field is made for.</summary>
        public int DataBits { get; set; }

        /// <summary>true: the value in the large font over the whole panel; false: the compact layout.</summary>
        public void SwitchSize(bool isLarge)
        {
            // Each label is placed right under the one above, so the value's height moves both
            // below it. For example, the large layout puts the value at top 50 with height 60, the
            // unit at 110, and the target value at 140.
            this.lblValue.Font = new Font("Arial Narrow", isLarge ? 36F : 24F, FontStyle.Bold);
            this.lblValue.Size = new Size(this.Width - 10, isLarge ? 60 : 40);
            this.lblUnit.Top = this.lblValue.Bottom;
            this.lblTargetValue.Top = this.lblUnit.Bottom;
        }

        /// <summary>Queues the cyclic read of the variable on the HART worker, replacing an earlier one.</summary>
        private void StartReading()
        {
            // Stopping first keeps at most one live call per panel, even when a check below
            // returns early and nothing new is queued.
            StopReading();
            if (this.hart == null || string.IsNullOrEmpty(this.hartProcessName) || this.hart.OnlineHartDDDevice == null)
                return;
            Param param = this.hart.OnlineHartDDDevice.FindParam(this.hartProcessName);
            if (param == null || param.ReadCommand == null)
                return;
            // The unit variable's name is the process name with "Unit" appended, e.g. "PV" becomes
            // "PVUnit". If that variable is not yet good, it is read once here, before the worker
            // is started. It is then passed as the call's user data so ReadValue can show it.
            Param unit = this.hart.OnlineHartDDDevice.FindParam(this.hartProcessName + "Unit");
            if (unit != null && unit.ReadCommand != null && !unit.IsGood)
                this.hart.OnlineHartDDDevice.SendCommand(unit.ReadCommand, null);
            this.readCall = new XAsyncCall(param, new XAsyncCallBack(ReadValue), -1, unit);
            AsyncHartWorker.Entity.AddA(this.readCall);
            AsyncHartWorker.Entity.Start();
        }

        private void StopReading()
        {
            if (this.readCall != null)
            {
                // The call object stays with the worker; only its RequiredToCall flag is cleared,
                // and the panel drops its reference so that a second stop does nothing.
                this.readCall.RequiredToCall = false;
                this.readCall = null;
            }
        }

        /// <summary>Reads the variable and shows it; "----" when the device does not answer.</summary>
        private void ReadValue(XAsyncCall call, out XAsyncCallResult callResult)
        {
            // These defaults remain when the command reports an error, when the parameter is not
            // good, or when a HartException is thrown. They are "----" and the channel's unit
            // name, or an empty unit when there is no channel.
            string valueText = "----";
            string unitText = HartChannel != null ? HartChannel.UnitName : string.Empty;
            callResult = XAsyncCallResult.Failed;
            try
            {
                Param param = (Param)call.Param;
                HartError error = this.hart.OnlineHartDDDevice.SendCommand(param.ReadCommand, null);
                if (error.IsNoError && param.IsGood)
                {
                    double value = Convert.ToDouble(((PropertyParam)param).Value);
                    // For example, 12.3456789 shows as 12.3457 when Decimal is negative, or goes
                    // through TextConverter with two decimals when Decimal is 2.
                    valueText = this.Decimal >= 0 ? TextConverter.Format(value, this.Decimal) : value.ToString("F04");
                    Param unit = call.UserData as Param;
                    if (unit != null && unit.IsGood) unitText = unit.ToString();
                    callResult = XAsyncCallResult.Succeed;
                }
            }
            catch (HartException)
            {
                callResult = XAsyncCallResult.Failed;
            }
            // The labels are written on failure too, so a failed read brings the value back to
            // "----".
            UIHelper.UIThreadSafe(this, () =>
            {
                this.lblValue.Text = valueText;
                this.lblUnit.Text = unitText;
            });
        }

        protected override void Dispose(bool disposing)
        {
            // Reading is stopped whatever the disposing flag says; only the component container
            // depends on it.
            StopReading();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnRange = new ALVENEX.Windows.Forms.ucLabel();
            this.lblValue = new ALVENEX.Windows.Forms.ucNumericLabel();
            this.lblUnit = new ALVENEX.Windows.Forms.ucLabel();
            this.lblTargetValue = new ALVENEX.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // btnRange
            // 
            this.btnRange.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleCenter;
            this.btnRange.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.btnRange.Location = new System.Drawing.Point(4, 2);
            this.btnRange.Name = "btnRange";
            this.btnRange.Size = new System.Drawing.Size(230, 40);
            this.btnRange.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblValue
            // 
            this.lblValue.Font = new System.Drawing.Font("Arial Narrow", 24F, System.Drawing.FontStyle.Bold);
            this.lblValue.Location = new System.Drawing.Point(4, 50);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(230, 40);
            this.lblValue.Text = "----";
            this.lblValue.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblUnit
            // 
            this.lblUnit.Alignment = ALVENEX.Windows.Forms.Alignment.TopCenter;
            this.lblUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F);
            this.lblUnit.Location = new System.Drawing.Point(4, 95);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(230, 30);
            this.lblUnit.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblTargetValue
            // 
            this.lblTargetValue.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleCenter;
            this.lblTargetValue.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F);
            this.lblTargetValue.Location = new System.Drawing.Point(4, 125);
            this.lblTargetValue.Name = "lblTargetValue";
            this.lblTargetValue.Size = new System.Drawing.Size(230, 27);
            this.lblTargetValue.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblTargetValue.Visible = false;
            // 
            // ucHartPV
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnRange);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblTargetValue);
            this.Name = "ucHartPV";
            this.Size = new System.Drawing.Size(240, 155);
            this.ResumeLayout(false);
        }
    }
}
