/*
 * Edits the two electric measurement channels and their display and stability settings in a
 * scrolling list, holding every change in pending fields until the bottom tool-bar button commits
 * them. The constructor snapshots the shared Electricity entity and ElectricitySettings into those
 * fields, and RelayOut stacks the rows, hiding the CH2 row when channels are attached or CH1 is
 * RTD. Row taps open modal dialogs (channel, resolution, numeric) that update the pending fields
 * and row texts, and the mA/V and temperature resolution taps also push decimal counts to the
 * entity at once. BottomButton_Click derives CH2 from CH1, reloads channels only when they differ
 * and writes the settings back on success.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ALVENEX.Core;
using ALVENEX.Core.Settings;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using ALVENEX.UI.Components;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.UI.Base.Main.ElectricChannels;
using ALVENEX.Windows;
using SelreFen.OS;

namespace ALVENEX.UI.Base.Main
{
    public partial class ElectricitySettingsForm : ucForm
    {
        /// <summary>
        /// Shared entity whose CHA and CHB channels hold the committed state; BottomButton_Click
        /// compares the pending channels against them.
        /// </summary>
        private Electricity _Electricity = Electricity.Entity;

        /// <summary>
        /// Pending resolution indexes into the matching string arrays below; they reach
        /// ElectricitySettings only when the bottom button succeeds.
        /// </summary>
        private int _TemperatureResolution = 0;

        private int _CurrentVoltageResolution = 0;

        private int _RTDSignalResolution = 0;

        /// <summary>
        /// The index equals the number of decimal places, e.g. index 2 is "0.01"; the index, not
        /// the string, is stored and passed to the decimals setters.
        /// </summary>
        private static readonly string[] TemperatureResolutions = new string[] { "1", "0.1", "0.01", "0.001" };

        private static readonly string[] CurrentVoltageResolutions = new string[] { "1", "0.1", "0.01", "0.001", "0.0001" };

        private static readonly string[] RTDResolutions = new string[] { "1", "0.1", "0.01", "0.001", "0.0001" };

        /// <summary>
        /// Decimal places used both to round the stability tolerance for display and to edit it.
        /// </summary>
        private int StabilityDecimal = 3;

        /// <summary>
        /// Pending attach state: true when CH1 and CH2 act together; it drives CH2 row visibility
        /// and how CH2 is derived on commit.
        /// </summary>
        private bool _IsAttached;

        /// <summary>
        /// Pending channel and parameter pairs; the channel dialogs replace them, and they are
        /// loaded into the entity only on commit.
        /// </summary>
        private ElectricalChannel _CH1;

        private ElectricChannelParams _CH1Params;

        private ElectricalChannel _CH2;

        private ElectricChannelParams _CH2Params;

        private ElectricityStabilityOptions _TemperatureStabilityOptions;

        /// <summary>
        /// Passed through unchanged to every channel settings dialog.
        /// </summary>
        private bool _isApp = false;

        public ElectricitySettingsForm(bool isApp)
            : base()
        {
            this.InitializeComponent();

            // Section title labels are drawn opaque in the theme's title colours so they stand
            // apart from the list rows.
            this.lblSensorTitle.Transparent = false;
            this.lblSensorTitle.BackColor = ALVENEX.Resources.ThemesManager.Theme.LableTitleBackColor;
            this.lblSensorTitle.ForeColor = ALVENEX.Resources.ThemesManager.Theme.LableTitleForeColor;

            this.lblElectricSignalTitle.Transparent = false;
            this.lblElectricSignalTitle.BackColor = ALVENEX.Resources.ThemesManager.Theme.LableTitleBackColor;
            this.lblElectricSignalTitle.ForeColor = ALVENEX.Resources.ThemesManager.Theme.LableTitleForeColor;

            // Snapshot of the committed state; every later edit works on these fields.
            this._IsAttached = ElectricitySettings.ElectricChannelsAttached;
            this._CH1 = this._Electricity.CHA;
            this._CH1Params = this._CH1.ChannelParams;
            this._CH2 = this._Electricity.CHB;
            this._CH2Params = this._CH2.ChannelParams;

            this._TemperatureResolution = ElectricitySettings.CHTemperatureResolution;
            // Cloned so that closing the form without committing leaves the stored stability
            // options untouched.
            this._TemperatureStabilityOptions = ElectricitySettings.ChannelStabilityOptions.Clone();
            this._CurrentVoltageResolution = ElectricitySettings.CurrentVoltageResolution;
            this._RTDSignalResolution = ElectricitySettings.RTDSignalResolution;

            // Option 0 is the attached image and option 1 the unattached one; the options handler
            // relies on this order.
            this.liChannelAttachableOptions.OptionImages = new Image[] { ImagesManager.Ch_Attached, ImagesManager.Ch_UnAttached };
            this.liChannelAttachableOptions.OptionCount = 2;
            this.liChannelAttachableOptions.SelectedIndex = this._IsAttached ? 0 : 1;

            this.liTemperatureResolution.TailText = Helper.GetResolutionText(this._TemperatureResolution);

            // Shown with at most StabilityDecimal places, e.g. 0.12345 becomes ±0.123, followed by
            // the system temperature unit.
            this.liStabilityTolerance.TailText = string.Format("±{0}", Math.Round(this._TemperatureStabilityOptions.StabilityTolerance, StabilityDecimal));
            this.liStabilityTolerance.TailAdditionalText = SystemSettings.SystemTemperatureUnit.Name;
            this.liStabilityTime.TailText = this._TemperatureStabilityOptions.StabilizationTime.ToString();
            this.liStabilityTime.TailAdditionalText = "min";

            this.liElectricSignalResolution.TailText = Helper.GetResolutionText(ElectricitySettings.CurrentVoltageResolution);
            // Indexes the array directly, so the stored RTD resolution must be 0 to 4 or this
            // throws.
            this.liRTDSignalResolution.TailText = RTDResolutions[ElectricitySettings.RTDSignalResolution];

            // With DialogResult None the button does not close the form by itself;
            // BottomButton_Click sets OK only after a successful commit.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Click);
            this._isApp = isApp;

            // Positions the rows before first display without forcing a layout pass.
            this.RelayOut(false);
        }
        /// <summary>
        /// Same as passing false for isApp.
        /// </summary>
        public ElectricitySettingsForm()
            : this(false)
        { }

        /// <summary>
        /// Stacks the visible rows starting at the negated scroll position, so the current scroll
        /// offset is kept, then updates the panel's scroll range. Scrolled to 0, unattached, CH1
        /// not RTD and 55-pixel rows: rows land at 0, 55, 110, title 170, 205, 260, 315, title 375,
        /// 410 and 465, ending at 520. It must run again whenever the attach state or CH1's RTD
        /// status changes.
        /// </summary>
        private void RelayOut(bool performLayout)
        {
            this.SuspendLayout();
            int i = this.pnlList.GetScrollInfo().nPos;
            int top = -i;

            this.liChannelAttachableOptions.Top = top;
            top += this.liChannelAttachableOptions.Height;

            this.liCH1.Top = top;
            top += this.liCH1.Height;
            // The CH1 row's tail is owner-drawn from the pending channel and parameters, so a
            // repaint shows dialog changes.
            this.liCH1.OnDrawItem = liCH1_OnDrawItem;

            // A hidden CH2 row does not advance top, so the rows below close the gap.
            if (this._IsAttached)
            {
                this.liCH1.HeadText = StringsManager.GetString("ATC_Electricity_Settings_CH12Items");
                this.liCH2.Visible = false;
            }
            else
            {
                // An RTD on CH1 also hides CH2; BottomButton_Click then takes CH2 from CH1's
                // attached channel.
                if (this._CH1.Item != ElectricalChannelItem.RTD)
                {
                    this.liCH1.HeadText = StringsManager.GetString("ATC_Electricity_Settings_CH1Item");
                    this.liCH2.Top = top;
                    top += this.liCH2.Height;
                    this.liCH2.OnDrawItem = liCH2_OnDrawItem;
                    this.liCH2.Visible = true;
                }
                else
                {
                    this.liCH1.HeadText = StringsManager.GetString("ATC_Electricity_Settings_CH1Item");
                    this.liCH2.Visible = false;
                }
            }

            // 5-pixel gap before each section title.
            top += 5;
            this.lblSensorTitle.Top = top;
            top += this.lblSensorTitle.Height;

                this.liTemperatureResolution.Top = top;
                top += this.liTemperatureResolution.Height;

                this.liStabilityTolerance.Top = top;
                top += this.liStabilityTolerance.Height;

                this.liStabilityTime.Top = top;
                top += this.liStabilityTime.Height;

            top += 5;
            this.lblElectricSignalTitle.Top = top;
            top += this.lblElectricSignalTitle.Height;

            this.liElectricSignalResolution.Top = top;
            top += this.liElectricSignalResolution.Height;

            this.liRTDSignalResolution.Top   = top;
            top += this.liRTDSignalResolution.Height;
            // Because top started at -i, i + top is the full content height, 520 in the example
            // above, so the scroll range covers every row.
            this.pnlList.SetScrollInfo(new SCROLLINFO(i, this.pnlList.Height, 0, i + top));

            this.ResumeLayout(performLayout);
        }
        /// <summary>
        /// Draws the standard head, then the pending CH1 channel's image and parameter text.
        /// </summary>
        private void liCH1_OnDrawItem(ucListItem listItem, Graphics g)
        {
            listItem.OnDrawListHead(g);
            DrawItemTailText(listItem, g, this._CH1, this._CH1Params, true);
        }
        private void liCH2_OnDrawItem(ucListItem listItem, Graphics g)
        {
            listItem.OnDrawListHead(g);
            ElectricitySettingsForm.DrawItemTailText(listItem, g, this._CH2, this._CH2Params, true);
        }

        /// <summary>
        /// Draws a channel's small image near the right edge of a list row and, when there is
        /// parameter text to show, the parameters beneath it. A null chParams, an empty ToString
        /// result or bShowParamsInfo false gives the image alone, centred vertically.
        /// </summary>
        internal static void DrawItemTailText(ucListItem listItem, Graphics g, ElectricalChannel ch, ElectricChannelParams chParams, bool bShowParamsInfo)
        {
            Image img = ch.SmallImage;
            string s = chParams != null ? chParams.ToString() : string.Empty;
            // Fixed image box of 33 by 30 pixels, placed 12 pixels in from the row's Right.
            int imageHeight = 30;
            int imageWidth = 33;

            if (string.IsNullOrEmpty(s) || !bShowParamsInfo)
            {
                // Centred: on a 55-pixel row the image top is (55 - 30) / 2 = 12.
                GraphicsHelper.DrawImageWithDefaultColorKey(g, img,
                    new Rectangle(listItem.Right - 12 - imageWidth, (listItem.Height - imageHeight) / 2, imageWidth, imageHeight),
                    new Rectangle(0, 0, img.Width, img.Height));
            }
            else
            {
                // The image moves up to y = 2 to leave room for the text line.
                GraphicsHelper.DrawImageWithDefaultColorKey(g, img,
                    new Rectangle(listItem.Right - 12 - imageWidth, 2, imageWidth, imageHeight),
                    new Rectangle(0, 0, img.Width, img.Height));

                Font parametersFont = new Font(listItem.TextFont.Name, 13f, FontStyle.Bold);
                // The text area starts 32 pixels down; on a 55-pixel row it is 23 pixels tall,
                // with the text right-aligned.
                GraphicsHelper.DrawString(g, s, parametersFont, listItem.TailTextColor,
                    new Rectangle(0, imageHeight + 2, listItem.Width, listItem.Height - (imageHeight + 2)),
                    Alignment.MiddleRight, true);
                // The font is created on each draw, so it is disposed here.
                parametersFont.Dispose();
            }
        }

        /// <summary>
        /// Opens the channel dialog on the pending CH1 values; on OK the returned channel and
        /// parameters replace them and the row repaints.
        /// </summary>
        private void liCH1_Click(object sender, EventArgs e)
        {
            using (var Form = new ElectricChannelSettingForm(this._IsAttached, this._CH1, this._CH1Params, this._isApp))
            {
                if (Form.ShowDialog() == DialogResult.OK)
                {
                    ElectricalChannel originalCH1 = this._CH1;
                    this._CH1 = Form.CH;
                    this._CH1Params = Form.CHParams;
                    this.liCH1.Invalidate();

                    // Relayout when unattached and CH1 is now RTD, or was RTD and no longer is,
                    // since either case can change whether the CH2 row is shown.
                    if (!this._IsAttached && this._CH1.Item == ElectricalChannelItem.RTD)
                    {
                        this.RelayOut(true);
                    }
                    else if (originalCH1.Item == ElectricalChannelItem.RTD && this._CH1.Item != ElectricalChannelItem.RTD && !this._IsAttached)
                    {
                        this.RelayOut(true);
                    }
                }
            }
        }

        /// <summary>
        /// CH2's own choice never affects row visibility, so only a repaint follows OK.
        /// </summary>
        private void liCH2_Click(object sender, EventArgs e)
        {
            using (var Form = new ElectricChannelSettingForm(this._IsAttached, this._CH2, this._CH2Params, this._isApp))
            {
                if (Form.ShowDialog() == DialogResult.OK)
                {
                    this._CH2 = Form.CH;
                    this._CH2Params = Form.CHParams;
                    this.liCH2.Invalidate();
                }
            }
        }

        private void liChannelAttachableOptions_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Index 0 is the attached option set in the constructor; relaying out at once shows or
            // hides the CH2 row.
            this._IsAttached = this.liChannelAttachableOptions.SelectedIndex == 0 ? true : false;
            this.RelayOut(true);
        }

        /// <summary>
        /// Finds valueText in options ignoring case to preselect a row, defaulting to index 0 on no
        /// match or null options. Returns the dialog's choice on OK, otherwise the preselected
        /// index; e.g. row text "0.01" against TemperatureResolutions preselects 2, and Cancel
        /// returns 2.
        /// </summary>
        private int ShowResolutionForm(string title, string valueText, string[] options)
        {
            int selectedIndex = 0;

            if (options != null)
            {
                int index = 0;

                foreach (var s in options)
                {
                    if (string.Equals(s, valueText, StringComparison.OrdinalIgnoreCase))
                    {
                        selectedIndex = index;
                        break;
                    }
                    index++;
                }
            }

            using (var Form = new RadioListForm(title, options, selectedIndex))
            {
                if (Form.ShowDialog() == DialogResult.OK)
                {
                    return Form.SelectedIndex;
                }
                return selectedIndex;
            }
        }

        /// <summary>
        /// Applies the chosen decimals to both channels on the entity each time, even when the
        /// index is unchanged or the dialog was cancelled; ElectricitySettings gets the index only
        /// on commit.
        /// </summary>
        private void liTemperatureResolution_Click(object sender, EventArgs e)
        {
            int originalTemperatureResolution = ElectricitySettings.CHTemperatureResolution;
            int curTempResolutionIndex = this.ShowResolutionForm(this.liTemperatureResolution.HeadText, this.liTemperatureResolution.TailText, TemperatureResolutions);
            this._TemperatureResolution = curTempResolutionIndex;
            this.liTemperatureResolution.TailText = TemperatureResolutions[curTempResolutionIndex];
            Electricity.Entity.SetCH1TempDecimals(curTempResolutionIndex);
            Electricity.Entity.SetCH2TempDecimals(curTempResolutionIndex);
        }

        private void liStabilityTolerance_Click(object sender, EventArgs e)
        {
            using (var Form = new NumericBox())
            {
                Form.Value = (float)Math.Round(this._TemperatureStabilityOptions.StabilityTolerance, StabilityDecimal);
                Form.Decimals = StabilityDecimal;
                Form.Title = this.liStabilityTolerance.HeadText;
                // The lower limit is a 0.005 °C difference in the system unit, rounded to 3
                // places; in Fahrenheit that is 0.009.
                Form.LowLimit = Math.Round(TemperatureUnit.ConvertDiffFromCelsius(0.005, SystemSettings.SystemTemperatureUnit), StabilityDecimal);

                Form.TextSelected = true;
                // The prompt states the minimum with its unit; only OK updates the pending
                // tolerance and the row text.
                Form.Message = string.Format(">={0}{1}", TextConverter.Format(Form.LowLimit, StabilityDecimal), SystemSettings.SystemTemperatureUnit.Name);
                if (Form.ShowDialog() == DialogResult.OK)
                {
                    this._TemperatureStabilityOptions.StabilityTolerance = Form.Value;
                    this.liStabilityTolerance.TailText = Form.ValueText;
                }
                
            }
        }

        private void liStabilityTime_Click(object sender, EventArgs e)
        {
            using (var Form = new NumericBox())
            {
                // Whole minutes from 1 to 120; the value is cast to int when stored.
                Form.Style = TextStyle.Integer;
                Form.Value = this._TemperatureStabilityOptions.StabilizationTime;
                Form.Decimals = 0;
                Form.LowLimit = 1;
                Form.HighLimit = 120;
                Form.TextSelected = true;

                Form.Message = string.Format("({0}~{1}){2}", TextConverter.Format(Form.LowLimit, 3), TextConverter.Format(Form.HighLimit, 3), this.liStabilityTime.TailAdditionalText);
                if (Form.ShowDialog() == DialogResult.OK)
                {
                    this._TemperatureStabilityOptions.StabilizationTime = (int)Form.Value;
                    this.liStabilityTime.TailText = Form.ValueText;
                }
            }
        }

        private void liElectricSignalResolution_Click(object sender, EventArgs e)
        {
            int originalCurrentVoltageResolution = this._CurrentVoltageResolution;
            int curResolutionIndex = this.ShowResolutionForm(this.liElectricSignalResolution.HeadText, this.liElectricSignalResolution.TailText, CurrentVoltageResolutions);

            // The row text and the mA and voltage decimals change only for an index that differs
            // from the pending setting.
            if (originalCurrentVoltageResolution != curResolutionIndex)
            {
                this._CurrentVoltageResolution = curResolutionIndex;
                this.liElectricSignalResolution.TailText = CurrentVoltageResolutions[curResolutionIndex];
                Electricity.Entity.SetMilliAmpereDecimals(curResolutionIndex);
                Electricity.Entity.SetVoltageDecimals(curResolutionIndex);
            }
        }

        /// <summary>
        /// Commits the pending edits. CH2 is first derived from CH1 where the mode requires it,
        /// then the attach flag is written and channels are reloaded only if any channel or
        /// parameter object differs from the entity's. On success the remaining settings are saved
        /// and the form closes with OK; on a failed load the attach flag is restored, an error
        /// sound plays and the form stays open.
        /// </summary>
        private void BottomButton_Click(object sender, EventArgs e)
        {
            // Stays true when nothing needs reloading, so the settings are still saved.
            bool needLoadChannels = true;

            if (this._IsAttached)
            {
                // Attached: CH2 is CH1's attached channel; non-RTD parameters are copied from CH1
                // for the CHB group, while RTD keeps that channel's own parameters.
                this._CH2 = this._CH1.AttachedChannel;
                if (this._CH1.Item != ElectricalChannelItem.RTD)
                {
                    this._CH2Params = this._CH1Params.Copy(ChannelGroup.CHB);
                }
                else
                {
                    this._CH2Params = this._CH2.ChannelParams;
                }
            }
            else
            {
                // An unattached RTD also pairs CH2 with CH1's attached channel, matching the
                // hidden CH2 row.
                if (this._CH1.Item == ElectricalChannelItem.RTD)
                {
                    this._CH2  = this._CH1.AttachedChannel;
                    this._CH2Params = this._CH2.ChannelParams;
                }
            }

            // Kept so the flag can be rolled back if LoadChannels fails.
            bool originalState = ElectricitySettings.ElectricChannelsAttached;
            ElectricitySettings.ElectricChannelsAttached = this._IsAttached;

            // Channels are compared by reference and parameters with !=, so untouched dialogs skip
            // the reload.
            if (!object.ReferenceEquals(this._CH1, this._Electricity.CHA) || this._CH1Params != this._Electricity.CHA.ChannelParams ||
                !object.ReferenceEquals(this._CH2, this._Electricity.CHB) || this._CH2Params != this._Electricity.CHB.ChannelParams)
            {
                needLoadChannels = this._Electricity.LoadChannels(this._CH1, this._CH1Params, this._CH2, this._CH2Params);
            }

            // For an RTD on CH1 the 24 V supply is switched on, only after a successful load and
            // only if it is off.
            if (this._CH1.Item == ElectricalChannelItem.RTD && needLoadChannels)
            {
                if (!this._Electricity.Supply24VEnabled)
                {
                    this._Electricity.SetSupply24VState(true);
                }
            }

            if (needLoadChannels)
            {
                    // Resolution and stability values are stored before samples are re-updated on
                    // the entity.
                    ElectricitySettings.CHTemperatureResolution = this._TemperatureResolution;
                    ElectricitySettings.ChannelStabilityOptions = this._TemperatureStabilityOptions;
                    Electricity.Entity.ReUpdateSamples();
                ElectricitySettings.CurrentVoltageResolution = this._CurrentVoltageResolution;
                ElectricitySettings.RTDSignalResolution = this._RTDSignalResolution;
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                ElectricitySettings.ElectricChannelsAttached = originalState;
                Core.Sound.Error();
            }
        }

        /// <summary>
        /// Only the pending index and row text change here; the value reaches ElectricitySettings
        /// on commit, and no entity decimals are set.
        /// </summary>
        private void liRTDSignalResolution_Tapped(object sender, EventArgs e)
        {
            int originalRTDSignalResolution =  this._RTDSignalResolution;
            int curResolutionIndex = this.ShowResolutionForm(this.liRTDSignalResolution.HeadText, this.liRTDSignalResolution.TailText, CurrentVoltageResolutions);

            if (originalRTDSignalResolution != curResolutionIndex)
            {
                this._RTDSignalResolution = curResolutionIndex;
                this.liRTDSignalResolution.TailText = RTDResolutions[curResolutionIndex];
            }
        }
    }
}
