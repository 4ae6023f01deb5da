/*
 * Edits a ScaleProfile for one electrical channel through a touch form. Callers pass the channel
 * to the constructor and then assign TScaleConfig, which fills the tail texts of the four list
 * items. Tapping an item opens a modal picker; on confirmation the handler writes the new value
 * straight into that same ScaleProfile object and refreshes only that item's text. The scale-range
 * dialog chains further: its unit button opens a temperature-unit list with extra buttons for
 * electric units or a typed custom unit, and those nested choices reach the range box through the
 * list form's Tag. The handlers read tScaleConfig without null checks, so it must be assigned
 * before any item is tapped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.OS;
using SelreFen.Conversion;
using ALVENEX.Core;
using ALVENEX.Communication;
using ALVENEX.Core.Module;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using ALVENEX.Module.Electric;

namespace ALVENEX.UI.Base.Main.ElectricSettings
{
    /// <summary>
    /// Electric 설정화면에서 Scale Range 설정하는 윈도우
    /// </summary>
    public class SetScaleForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liMeasureRange;
        private ucListItem liScaleRange;
        private ucListItem liTransferFunction;
        private ucListItem liResolution;

        /// <summary>
        /// Title Text를 설정한다.
        /// </summary>
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// Supplies the unit, unit name and decimal count for the measure range. It is set only in
        /// the constructor and read by the TScaleConfig setter, so a null channel fails there.
        /// </summary>
        private ElectricalChannel _channel = null;

        private ScaleProfile tScaleConfig = null;
        /// <summary>
        /// ScaleConfig를 설정 및 반환한다.
        /// </summary>
        public ScaleProfile TScaleConfig
        {
            get { return tScaleConfig; }
            // A null assignment clears the field but skips the refresh, so the previous tail texts
            // stay on screen. The refresh runs through UIHelper.UIThread, so the setter can be
            // called from a non-UI thread.
            set
            {
            	tScaleConfig = value;
            	if(tScaleConfig != null)
            	UIHelper.UIThread(this, delegate
                        {
                        	// The resolution is shown as 10 to the minus decimals. For example,
                        	// ScaleDecimals 2 gives Math.Pow(10, -2) = 0.01.
                        	liResolution.TailText = Math.Pow(10, -1 * value.ScaleDecimals).ToString();
                            liMeasureRange.TailText = string.Format("({0} ~ {1}) {2}", value.ChannelLrv, value.ChannelUrv, _channel.Unit.Name);
                            liScaleRange.TailText = string.Format("({0} ~ {1}) {2}", value.ScaleLrv, value.ScaleUrv, value.ScaleUnit);
                            // A TransferFunc of 0 shows the linear text; any other value shows
                            // square root.
                            liTransferFunction.TailText = value.TransferFunc == 0 ? StringsManager.GetString("ATC_Xfunc_Linear") : StringsManager.GetString("ATC_Xfunc_SquareRoot");
                        });
            }
        }
	
        /// <summary>
        /// The order must match the name array built in OnUnit_Click, because the selected radio
        /// index is used directly as an index into this list.
        /// </summary>
        List<TemperatureUnit> TUnits = new List<TemperatureUnit> { TemperatureUnit.C, TemperatureUnit.F, TemperatureUnit.K };
        /// <summary>
        /// The order must match the EUs name array in btn_Click: index 0 → mA, 1 → mV, 2 → ohm, 3 →
        /// V.
        /// </summary>
        List<int> EUnitIds = new List<int> { ElectricUnit.mA.Id, ElectricUnit.mV.Id, ElectricUnit.ohm.Id, ElectricUnit.V.Id };

        private IContainer components = null;

        /// <summary>
        /// Defines <see cref="SetScaleForm"/> object.
        /// </summary>
        public SetScaleForm(ElectricalChannel channel)
        {
            InitializeComponent();
            _channel = channel;
        }

        /// <summary>
        /// The option index equals the number of decimals: 0 → "1", 1 → "0.1", 2 → "0.01", 3 →
        /// "0.001". The scale bounds are then re-rounded to the new precision, so they change when
        /// they have more digits. For example, choosing "0.1" turns 12.345 into 12.3.
        /// </summary>
        void liResolution_Click(object sender, EventArgs e)
        {
            using (RadioListForm rlf = new RadioListForm(liResolution.HeadText, new string[] { "1", "0.1", "0.01", "0.001" }, tScaleConfig.ScaleDecimals, false))
            {
                if (rlf.ShowDialog() == DialogResult.OK) 
                {
                    tScaleConfig.ScaleDecimals = rlf.SelectedIndex;
                    liResolution.TailText = Math.Pow(10, -1 * rlf.SelectedIndex).ToString();
                    tScaleConfig.ScaleLrv = Math.Round(tScaleConfig.ScaleLrv, tScaleConfig.ScaleDecimals);
                    tScaleConfig.ScaleUrv = Math.Round(tScaleConfig.ScaleUrv, tScaleConfig.ScaleDecimals);
                    liScaleRange.TailText = string.Format("({0} ~ {1}) {2}", TextConverter.Format(tScaleConfig.ScaleLrv, tScaleConfig.ScaleDecimals), TextConverter.Format(tScaleConfig.ScaleUrv, tScaleConfig.ScaleDecimals), tScaleConfig.ScaleUnit);
                }
            }
        }

        /// <summary>
        /// The radio index is stored as TransferFunc: 0 means linear and 1 means square root, the
        /// same mapping the TScaleConfig setter uses for display.
        /// </summary>
        void liTransferFunction_Click(object sender, EventArgs e)
        {
            using (RadioListForm rlf = new RadioListForm(liTransferFunction.HeadText, new string[] { StringsManager.GetString("ATC_Xfunc_Linear"), StringsManager.GetString("ATC_Xfunc_SquareRoot") }, tScaleConfig.TransferFunc, false))
            {
                if (rlf.ShowDialog() == DialogResult.OK) 
                {
                    tScaleConfig.TransferFunc = rlf.SelectedIndex;
                    liTransferFunction.TailText = rlf.SelectedIndex == 0 ? StringsManager.GetString("ATC_Xfunc_Linear") : StringsManager.GetString("ATC_Xfunc_SquareRoot");
                }
            }
        }

        /// <summary>
        /// Edits the channel's raw measure range in the channel's own unit, bounded to ±9999999.
        /// Accepted bounds are rounded to the channel's decimals before they are stored; Cancel
        /// leaves the profile untouched.
        /// </summary>
        void liMeasureRange_Click(object sender, EventArgs e)
        {
            using (NumericRangeBox rangeBox = new NumericRangeBox())
            {
                rangeBox.Title = liMeasureRange.HeadText;
                rangeBox.LowLimit = -9999999; rangeBox.HighLimit = 9999999;
                rangeBox.Unit = _channel.Unit;
                rangeBox.Message = string.Format("({0} ~ {1}) {2}", -9999999, 9999999, _channel.Unit.Name);
                rangeBox.Lower = tScaleConfig.ChannelLrv;
                rangeBox.Upper = tScaleConfig.ChannelUrv;
                rangeBox.Decimals = _channel.Decimals;
                rangeBox.IsLRVLessThanURV = false;
                if (rangeBox.ShowDialog() == DialogResult.OK)
                {
                    tScaleConfig.ChannelLrv = Math.Round(rangeBox.Lower, _channel.Decimals);
                    tScaleConfig.ChannelUrv = Math.Round(rangeBox.Upper, _channel.Decimals);
                    liMeasureRange.TailText = string.Format("({0} ~ {1}) {2}", TextConverter.Format(tScaleConfig.ChannelLrv, _channel.Decimals), TextConverter.Format(tScaleConfig.ChannelUrv, _channel.Decimals), _channel.UnitName);
                }
            }
        }

        /// <summary>
        /// Edits the scaled output range and its unit. OnUnit_Click is attached so the box's unit
        /// button can open the unit picker, and the unit the box ends with is copied into ScaleUnit
        /// by name.
        /// </summary>
        void liScaleRange_Click(object sender, EventArgs e)
        {
            using (NumericRangeBox rangeBox = new NumericRangeBox())
            {
                rangeBox.Title = liScaleRange.HeadText;
                rangeBox.LowLimit = -9999999; rangeBox.HighLimit = 9999999;
                rangeBox.Unit = new TextualUnit(tScaleConfig.ScaleUnit);
                rangeBox.UnitClickHandle += OnUnit_Click;
                rangeBox.Message = string.Format("({0} ~ {1})", -9999999, 9999999);
                rangeBox.Lower = tScaleConfig.ScaleLrv;
                rangeBox.Upper = tScaleConfig.ScaleUrv;
                rangeBox.Decimals = tScaleConfig.ScaleDecimals;
                rangeBox.IsLRVLessThanURV = false;
                // OK and Yes both commit, so either result from the range box applies the bounds
                // and unit; any other result discards them.
                switch (rangeBox.ShowDialog())
                {
                    case System.Windows.Forms.DialogResult.OK:
                    case System.Windows.Forms.DialogResult.Yes:
                        tScaleConfig.ScaleLrv = Math.Round(rangeBox.Lower, tScaleConfig.ScaleDecimals);
                        tScaleConfig.ScaleUrv = Math.Round(rangeBox.Upper, tScaleConfig.ScaleDecimals);
                        tScaleConfig.ScaleUnit = rangeBox.Unit.Name;
                        liScaleRange.TailText = string.Format("({0} ~ {1}) {2}", TextConverter.Format(tScaleConfig.ScaleLrv, tScaleConfig.ScaleDecimals), TextConverter.Format(tScaleConfig.ScaleUrv, tScaleConfig.ScaleDecimals), tScaleConfig.ScaleUnit);

                        break;
                }
            }
        }

        /// <summary>
        /// Handles the range box's unit button. The current unit is preselected when it is a
        /// temperature unit, otherwise index 0 (°C). The range box is stored in the list form's Tag
        /// so that btn_Click can reach it from the injected buttons.
        /// </summary>
        void OnUnit_Click(Form owner, ucButton btnUnit, Unit unit)
        {
            NumericRangeBox rangeBox = (NumericRangeBox)owner;
            rangeBox.IsLRVLessThanURV = false;
            string title = StringsManager.GetString("ATC_ElectricSettings_Scale_TemperatureUnits");
            string[] eus = new string[] { TemperatureUnit.C.Name, TemperatureUnit.F.Name, TemperatureUnit.K.Name };
            int idx = 0;
            if (unit is TemperatureUnit) idx = TUnits.IndexOf(unit as TemperatureUnit);

            RadioListForm rlf = new RadioListForm(title, eus, idx, false);
            rlf.Tag = rangeBox;

            // Adds two extra buttons to the list form: i = 0 lands at (543, 81) for electric units
            // and i = 1 at (543, 161) for a custom unit. Each button's Tag holds i, which
            // btn_Click uses to tell them apart.
            for (int i = 0; i < 2; i++)
            {
                ucToolButton btnEU = new ucToolButton();
                btnEU.Parent = rlf;
                btnEU.IsDownBorder = true;
                btnEU.Location = new Point(543, 81 + i * 80);
                btnEU.Size = new Size(88, 79);
                btnEU.AutoAdjustmentFont = true;
                btnEU.Font = new Font("Lucida Sans Unicode", 14F, FontStyle.Bold);
                btnEU.Tapped += btn_Click;
                btnEU.Tag = i;
                btnEU.TransParent = true;
                btnEU.BringToFront();
                if (i == 0) btnEU.Text = StringsManager.GetString("ATC_ElectricSettings_Scale_ElectricUnits");
                else btnEU.Text = StringsManager.GetString("ATC_Custom");
            }
            // Only OK assigns a temperature unit. When btn_Click closes the list with Yes, this
            // step is skipped, so the electric or custom unit it already set on the range box
            // stays.
            if (rlf.ShowDialog() == DialogResult.OK)
            {
                rangeBox.Unit = TUnits[rlf.SelectedIndex];
            }
            rlf.Dispose();
        }

        /// <summary>
        /// Handles the two injected buttons inside the temperature list. The sender's Parent is the
        /// RadioListForm, and that form's Tag is the NumericRangeBox. A chosen unit is written to
        /// the range box, and setting the list's DialogResult to Yes closes it without triggering
        /// the temperature assignment in OnUnit_Click.
        /// </summary>
        void btn_Click(object sender, EventArgs e)
        {
            if ((int)(sender as ucToolButton).Tag == 0)
            {
                string Title = StringsManager.GetString("ATC_ElectricSettings_Scale_ElectricUnits");
                // The selected index maps through EUnitIds to a unit id. For example, index 3 →
                // ElectricUnit.V.Id.
                string[] EUs = new string[] { ElectricUnit.mA.Name, ElectricUnit.mV.Name, ElectricUnit.ohm.Name, ElectricUnit.V.Name };
                using (RadioListForm rlf = new RadioListForm(Title, EUs))
                {
                    if (rlf.ShowDialog() == DialogResult.OK)
                    {
                        (((sender as ucToolButton).Parent as RadioListForm).Tag as NumericRangeBox).Unit = Units.GetUnitById(EUnitIds[rlf.SelectedIndex]) as ElectricUnit;
                        ((sender as ucToolButton).Parent as RadioListForm).DialogResult = System.Windows.Forms.DialogResult.Yes;
                    }
                }
            }
            else
            {
                // The keypad is prefilled with the range box's current unit name and allows at
                // most 10 characters.
                using (KeypadBox kb = new KeypadBox())
                {
                    kb.Title = string.Format("{0}{1}", StringsManager.GetString("ATC_Custom"), StringsManager.GetString("ATC_Unit"));
                    kb.MaxLength = 10;
                    kb.PadText = (((sender as ucToolButton).Parent as RadioListForm).Tag as NumericRangeBox).Unit.Name;
                    if (kb.ShowDialog() == DialogResult.OK)
                    {
                        // An empty entry plays the error sound and returns without setting a
                        // DialogResult, so the temperature list stays open.
                        if (string.IsNullOrEmpty(kb.PadText))
                        {
                            Sound.Error();
                            return;
                        }
                        (((sender as ucToolButton).Parent as RadioListForm).Tag as NumericRangeBox).Unit = new TextualUnit(kb.PadText);
                        ((sender as ucToolButton).Parent as RadioListForm).DialogResult = System.Windows.Forms.DialogResult.Yes;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The four list items are stacked 55 px apart from y 55, in the order measure, scale,
        /// resolution, transfer. The tool bar is docked right at 100 px of the 640×480 client area,
        /// which leaves 530 px for each item.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.liMeasureRange = new ucListItem();
            this.liScaleRange = new ucListItem();
            this.liTransferFunction = new ucListItem();
            this.liResolution = new ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.Dock = DockStyle.Right;
            this.toolBar.ForeColor = Color.FromArgb(150, 150, 150);
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new Size(100, 480);
            this.toolBar.TabIndex = 1;
            // 
            // liMeasureRange
            // 
            this.liMeasureRange.HeadText = "Measure Range";
            this.liMeasureRange.LocalizableHeadTextKeyword = "ATC_ElectricSettings_Scale_MeasureRange";
            this.liMeasureRange.Location = new Point(5, 55);
            this.liMeasureRange.Name = "liMeasureRange";
            this.liMeasureRange.Size = new Size(530, 55);
            this.liMeasureRange.TabIndex = 2;
            this.liMeasureRange.Text = "ucListItem1";
            this.liMeasureRange.Tapped += new EventHandler(this.liMeasureRange_Click);
            // 
            // liScaleRange
            // 
            this.liScaleRange.HeadText = "Scale Range";
            this.liScaleRange.LocalizableHeadTextKeyword = "ATC_ElectricSettings_Scale_ScaleRange";
            this.liScaleRange.Location = new Point(5, 110);
            this.liScaleRange.Name = "liScaleRange";
            this.liScaleRange.Size = new Size(530, 55);
            this.liScaleRange.TabIndex = 3;
            this.liScaleRange.Text = "ucListItem1";
            this.liScaleRange.Tapped += new EventHandler(this.liScaleRange_Click);
            // 
            // liTransferFunction
            // 
            this.liTransferFunction.HeadText = "Transfer Function";
            this.liTransferFunction.LocalizableHeadTextKeyword = "ATC_Xfunc_Transfer_Function";
            this.liTransferFunction.Location = new Point(5, 220);
            this.liTransferFunction.Name = "liTransferFunction";
            this.liTransferFunction.Size = new Size(530, 55);
            this.liTransferFunction.TabIndex = 5;
            this.liTransferFunction.Text = "ucListItem1";
            this.liTransferFunction.Tapped += new EventHandler(this.liTransferFunction_Click);
            // 
            // liResolution
            // 
            this.liResolution.HeadText = "Resolution";
            this.liResolution.LocalizableHeadTextKeyword = "ATC_Resolution";
            this.liResolution.Location = new Point(5, 165);
            this.liResolution.Name = "liResolution";
            this.liResolution.Size = new Size(530, 55);
            this.liResolution.TabIndex = 4;
            this.liResolution.Text = "ucListItem1";
            this.liResolution.Tapped += new EventHandler(this.liResolution_Click);
            // 
            // SetScaleForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.liTransferFunction);
            this.Controls.Add(this.liResolution);
            this.Controls.Add(this.liScaleRange);
            this.Controls.Add(this.liMeasureRange);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SetScaleForm";
            this.Text = "SetScaleForm";
            this.ResumeLayout(false);
        }

    }
}
