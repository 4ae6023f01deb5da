/*
 * Lets the user set up a combination function: the calculation, its unit, its resolution, and the
 * two input channels shown as CH-A and CH-B. The constructor loads the stored values from
 * CombinationFuncProfile into the Function, UnitName and Decimals properties, and each setter
 * copies its value into the tail text of its list row. Tapping a row opens a dialog, and the
 * result goes back into the same property. The channel rows are read from the shared Electricity
 * entity, and are read again whenever the channel-select dialog returns OK. Nothing is written
 * back to the profile until the toolbar's bottom button runs OnOk_Click.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

using SelreFen.Application.Core;
using SelreFen.OS;

namespace ALVENEX.UI.Base.Main.ElectricSettings
{
    public partial class SetCombinationFuncForm : ucForm
    {
        /// <summary>
        /// Forwards straight to the title bar, so the shown text and this property can never
        /// differ.
        /// </summary>
        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }

        /// <summary>
        /// Position of the chosen calculation in CombinationFuncProfile.Functions. It is loaded in
        /// the constructor, replaced when the calculation dialog returns OK, and saved in
        /// OnOk_Click.
        /// </summary>
        private int selectIndex = 0;

        private string function = string.Empty;
        public string Function
        {
            get { return function; }
            set 
            {
                function = value;
                this.liFuncInfo.TailText = value;
            }
        }

        private string unitName = string.Empty;
        public string UnitName
        {
            get { return unitName; }
            set 
            {
                unitName = value;
                this.liCombineUnit.TailText = value;
            }
        }

        private int decimals = 0;
        /// <summary>
        /// Number of decimal places. The row shows it as a step of 10 to the power of minus that
        /// number, so 0 shows "1", 2 shows "0.01" and 3 shows "0.001".
        /// </summary>
        public int Decimals
        {
            get { return decimals; }
            set 
            {
                decimals = value;
                this.liCombineDecimals.TailText = Math.Pow(10, -1 * value).ToString();
            }
        }


        /// <summary>
        /// A shared instance. Both channel rows read CHA and CHB from it, so any channel change
        /// made elsewhere appears the next time SetChannelInfo runs.
        /// </summary>
        private ALVENEX.Module.Electric.Electricity electricity = ALVENEX.Module.Electric.Electricity.Entity;

        /// <summary>
        /// The order must match the name array in btn_Click, because the picked index is used to
        /// look up this list. For example, picking the second name gives the F id. EUnitIds follows
        /// the same rule for the electric names.
        /// </summary>
        private List<int> TUnitIds = new List<int>() { 
            TemperatureUnit.C.Id,
            TemperatureUnit.F.Id,
            TemperatureUnit.K.Id };
        private List<int> EUnitIds = new List<int>() {
            ElectricUnit.mA.Id,
            ElectricUnit.mV.Id,
            ElectricUnit.ohm.Id,
            ElectricUnit.V.Id };

        public SetCombinationFuncForm()
        {
            InitializeComponent();
            this.SuspendLayout();
            // Set to None so that tapping the button does not close the form by itself. OnOk_Click
            // saves the settings first and then sets OK.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(OnOk_Click);
            this.Title = StringsManager.GetString("ATC_ElectricSettings_CombinationFunc");
            this.SetChannelInfo(this.electricity.CHA, this.electricity.CHA.ChannelParams, true);
            this.SetChannelInfo(this.electricity.CHB, this.electricity.CHB.ChannelParams, false);
            this.UnitName = CombinationFuncProfile.Unit;
            this.Decimals = CombinationFuncProfile.Decimals;
            this.selectIndex = CombinationFuncProfile.SelectIndex;
            // Relies on the stored SelectIndex being a valid index into Functions; an index
            // outside the list throws here.
            this.Function = CombinationFuncProfile.Functions[CombinationFuncProfile.SelectIndex];
            this.ResumeLayout(false);
        }

        private void OnOk_Click(object sender, EventArgs e)
        {
            CombinationFuncProfile.SelectIndex = selectIndex;
            // Only indices above 3 have this form's function text written back into the profile's
            // list. For lower indices, only the index itself is stored.
            if (selectIndex > 3)
            {
                CombinationFuncProfile.Functions[selectIndex] = this.Function;
            }
            CombinationFuncProfile.Decimals = Decimals;
            CombinationFuncProfile.Unit = UnitName;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Builds both texts with GetChannelInfo. The upper text goes to TailAdditionalText and the
        /// lower text to TailText, on the CH-A row when the flag is true and on the CH-B row
        /// otherwise.
        /// </summary>
        private void SetChannelInfo(ALVENEX.Module.Electric.ElectricalChannel channel, ALVENEX.Module.Electric.Parameters.ElectricChannelParams channelParams, bool isCHAGroup)
        {
            string upInfo, lowerInfo;
            GetChannelInfo(channel, channelParams, out upInfo, out lowerInfo);
            if (isCHAGroup)
            {
                liCHAInfo.TailAdditionalText = upInfo;
                liCHAInfo.TailText = lowerInfo;
            }
            else
            {
                liCHBInfo.TailAdditionalText = upInfo;
                liCHBInfo.TailText = lowerInfo;
            }
        }

        /// <summary>
        /// Both outputs start empty, so a branch that sets only one of them leaves the other blank.
        /// RTD gives only a lower "sensor,wire" text. TC gives the sensor name above and the
        /// cold-junction text below. Any other parameter type shows the channel's range text.
        /// </summary>
        private static void GetChannelInfo(ALVENEX.Module.Electric.ElectricalChannel channel, ALVENEX.Module.Electric.Parameters.ElectricChannelParams channelParams, out string upInfo, out string lowerInfo)
        {
            upInfo = string.Empty;
            lowerInfo = string.Empty;

            if (channelParams is ALVENEX.Module.Electric.Parameters.RTDParams)
            {
                var rtd = channelParams as Module.Electric.Parameters.RTDParams;
                lowerInfo = string.Format("{0},{1}", rtd.SensorName, rtd.Wire);
            }
            else if (channelParams is ALVENEX.Module.Electric.Parameters.TCParams)
            {
                var tc = channelParams as Module.Electric.Parameters.TCParams;
                upInfo = tc.SensorName;
                lowerInfo = GetCJCInfo(tc, channel.Unit);
            }
            else
            {
                lowerInfo = channel.RangeText;
            }
        }

        /// <summary>
        /// The label starts as the automatic text and changes to the fixed text only for Fixed.
        /// Fixed also appends the fixed Celsius value and the unit's name. For example, Fixed with
        /// FixedCelsius 25 gives the fixed label, a space, then "25" directly followed by the unit
        /// name. Any other type gives the auto label plus a trailing space.
        /// </summary>
        private static string GetCJCInfo(ALVENEX.Module.Electric.Parameters.TCParams tcc, Unit unit)
        {
            string auto = StringsManager.GetString("ATC_Sensor_TCAuto");
            switch (tcc.CJCType)
            {
                case Module.Electric.CJCType.Auto:
                    break;
                case Module.Electric.CJCType.Fixed:
                    auto = StringsManager.GetString("ATC_Sensor_TCFixed");
                    break;
            }
            string strRet = string.Format("{0} {1}{2}", auto,
                tcc.CJCType == ALVENEX.Module.Electric.CJCType.Fixed ? tcc.FixedCelsius.ToString() : string.Empty,
                tcc.CJCType == ALVENEX.Module.Electric.CJCType.Fixed ? unit.Name : string.Empty);
            return strRet;
        }



        private void liCHAInfo_Click(object sender, EventArgs e)
        {
            // True selects CH-A. After OK, the row is rebuilt on the UI thread from the entity's
            // current CHA parameters.
            using (var frmChannelSelect = new ALVENEX.UI.Base.Main.ChannelChange.ChannelSelectForm(true))
            {
                if (frmChannelSelect.ShowDialog() == DialogResult.OK)
                {
                    UIHelper.UIThread(this, delegate
                    {
                        this.SetChannelInfo(this.electricity.CHA, this.electricity.CHA.ChannelParams, true);
                    });
                }
            }
        }

        private void liCHBInfo_Click(object sender, EventArgs e)
        {
            // The same as the CH-A handler, but false selects CH-B, and the CH-B row is refreshed.
            using (var frmChannelSelect = new ALVENEX.UI.Base.Main.ChannelChange.ChannelSelectForm(false))
            {
                if (frmChannelSelect.ShowDialog() == DialogResult.OK)
                {
                    UIHelper.UIThread(this, delegate
                    {
                        this.SetChannelInfo(this.electricity.CHB, this.electricity.CHB.ChannelParams, false);
                    });
                }
            }
        }

        private void liFuncInfo_Click(object sender, EventArgs e)
        {
            using (CalculationSelectForm calcForm = new CalculationSelectForm(this.Function))
            {
                calcForm.Title = this.liFuncInfo.HeadText;
                if (calcForm.ShowDialog() == DialogResult.OK)
                {
                    this.Function = calcForm.Function;
                    this.liFuncInfo.TailText = calcForm.Function;
                    // Stored so that OnOk_Click can save the new position; the Function text alone
                    // does not record it.
                    selectIndex = calcForm.SelectIndex;
                }
            }
        }

        private void liCombineUnit_Click(object sender, EventArgs e)
        {
            // The keypad gets two extra buttons. Tag 0 opens the temperature-unit list and tag 1
            // the electric-unit list. Both go through btn_Click, which fills the keypad text and
            // closes the keypad with OK.
            var frmUnitEdit = new KeypadBox();
            for (int i = 0; i < 2; i++)
            {
                var btn = new ucToolButton();
                btn.Parent = frmUnitEdit;
                btn.IsDownBorder = true;
                // Stacks the buttons 62 pixels apart, so button 0 sits at y 85 and button 1 at y
                // 147.
                btn.Location = new System.Drawing.Point(543, 85 + i * 62);
                btn.Size = new System.Drawing.Size(88, 60);
                btn.AutoAdjustmentFont = true;
                btn.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Bold);
                btn.Tapped += new EventHandler(btn_Click);
                btn.Tag = i;
                btn.TransParent = true;
                btn.BringToFront();
                if (i == 0)
                    btn.Text = StringsManager.GetString("ATC_ElectricSettings_Scale_TemperatureUnits");
                else
                    btn.Text = StringsManager.GetString("ATC_ElectricSettings_Scale_ElectricUnits");
            }
            frmUnitEdit.PadText = UnitName;
            frmUnitEdit.MaxLength = 10;
            frmUnitEdit.Title = StringsManager.GetString("ATC_ElectricSettings_Scale_EditUnit");
            if (frmUnitEdit.ShowDialog() == DialogResult.OK)
            {
                // An empty entry keeps the previous unit instead of clearing it.
                if (string.IsNullOrEmpty(frmUnitEdit.PadText))
                    return;
                else
                {
                    UnitName = frmUnitEdit.PadText;
                }
            }
            frmUnitEdit.Dispose();
        }

        private void btn_Click(object sender, EventArgs e)
        {
            // The tag set in liCombineUnit_Click picks the list. The chosen index is mapped
            // through TUnitIds or EUnitIds to a unit, whose name is put into the parent keypad.
            // The keypad's DialogResult is then set to OK, so the keypad closes as if confirmed
            // and liCombineUnit_Click takes that name as the new unit.
            if ((int)((ucToolButton)sender).Tag == 0)
            {
                using (var frm = new ALVENEX.UI.Components.RadioListForm(
                             StringsManager.GetString("ATC_ElectricSettings_Scale_TemperatureUnits"),
                             new string[] { TemperatureUnit.C.Name,
                                            TemperatureUnit.F.Name, 
                                            TemperatureUnit.K.Name }))
                {
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        (((ucToolButton)sender).Parent as KeypadBox).PadText = ((TemperatureUnit)Units.GetUnitById(TUnitIds[frm.SelectedIndex])).Name;
                        (((ucToolButton)sender).Parent as ucForm).DialogResult = DialogResult.OK;
                    }
                }
            }
            else
            {
                using (var frm = new ALVENEX.UI.Components.RadioListForm(
                    StringsManager.GetString("ATC_ElectricSettings_Scale_ElectricUnits"),
                    new string[] { 
                        ElectricUnit.mA.Name,
                        ElectricUnit.mV.Name,
                        ElectricUnit.ohm.Name,
                        ElectricUnit.V.Name }))
                {
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        (((ucToolButton)sender).Parent as KeypadBox).PadText = ((ElectricUnit)Units.GetUnitById(EUnitIds[frm.SelectedIndex])).Name;
                        (((ucToolButton)sender).Parent as ucForm).DialogResult = DialogResult.OK;
                    }
                }
            }
        }

        private void liCombineDecimals_Click(object sender, EventArgs e)
        {
            // The option index equals the number of decimal places: "0.01" is index 2, so Decimals
            // becomes 2. The current Decimals value preselects the matching option.
            using (var frm = new ALVENEX.UI.Components.RadioListForm(liCombineDecimals.HeadText, new string[] { "1", "0.1", "0.01", "0.001" }, Decimals, false))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    Decimals = frm.SelectedIndex;
                    liCombineDecimals.TailText = Math.Pow(10, -1 * frm.SelectedIndex).ToString();
                }
            }
        }
    }
}
