/*
 * Builds, draws and edits the list rows that several instrument categories share on the task
 * detail form: basic info, control settings, setpoints and the contact-device rows. InitialForm
 * picks a per-category initializer from _taskCategory, and RefreshItems picks a per-category
 * relayout the same way. Each section creates a title label and one or more ucListItem rows
 * parented to pnl. Owner-draw handlers render the form's private fields into the rows, and Tapped
 * handlers open a config dialog that is seeded from those fields and writes them back only when it
 * closes with OK. The helpers in the Common region convert values between Celsius and
 * _instrumentUnit and round them to three decimals.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

using SelreFen.Conversion;
using SelreFen.Formulae;
using SelreFen.IO.Log;
using SelreFen.IO.Profile;
using SelreFen.Application.Core;

using ALVENEX.Core;
using ALVENEX.Windows;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Types;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Tools;

namespace ALVENEX.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm : ucForm
    {
        /// <summary>
        /// A category with no case here creates no rows, but ContinueControlStyle still runs
        /// afterwards, and its null checks skip every row that was never built.
        /// </summary>
        private void InitialForm()
        {
            switch (_taskCategory)
            {
                case InstrumentCategory.RTD:
                    InitializeRTDComponent();
                    break;
                case InstrumentCategory.TC:
                    InitializeTCComponent();
                    break;
                case InstrumentCategory.Thermister:
                    InitializeThermisterComponent();
                    break;
                case InstrumentCategory.Liquid:
                    InitializeLiquidComponent();
                    break;
                case InstrumentCategory.Surface:
                    InitializeSurfaceComponent();
                    break;
                case InstrumentCategory.Transmitter:
                    InitializeTransmitterComponent();
                    break;
                case InstrumentCategory.Bimetal:
                    InitializeBimetalComponent();
                    break;
                case InstrumentCategory.Filled:
                    InitializeFilledComponent();
                    break;
                case InstrumentCategory.TemController:
                    InitializeTemControllerComponent();
                    break;
                case InstrumentCategory.TransformerWind:
                    InitializeTransformerWindComponent();
                    break;
                case InstrumentCategory.Digital:
                    InitializeDigitalComponent();
                    break;
                case InstrumentCategory.Switch:
                    InitializeSwitchComponent();
                    break;
                case InstrumentCategory.DoubleContactSwitch:
                    InitializeDoubleContactSwitchComponent();
                    break;
                case InstrumentCategory.RTDDialGauge:
                    InitializeRTDDialGaugeComponent();
                    break;
                case InstrumentCategory.None:
                    InitializeEmptyComponent();
                    break;
            }
            // The rows draw their tail image (the arrow of a row that opens a dialog) in every mode.
            ContinueControlStyle();
        }
        /// <summary>
        /// None, DoubleContactSwitch and RTDDialGauge have no case here, so for them this call does
        /// nothing and no relayout method runs.
        /// </summary>
        private void RefreshItems()
        {
            switch (_taskCategory)
            {
                case InstrumentCategory.Bimetal:
                    BimetalRelayout();
                    break;
                case InstrumentCategory.Filled:
                    FilledRelayout();
                    break;
                case InstrumentCategory.TemController:
                    TemControllerRelayout();
                    break;
                case InstrumentCategory.TransformerWind:
                    TransformerWindRelayout();
                    break;
                case InstrumentCategory.Digital:
                    DigitalRelayout();
                    break;
                case InstrumentCategory.RTD:
                    RTDRelayout();
                    break;
                case InstrumentCategory.TC:
                    TCRelayout();
                    break;
                case InstrumentCategory.Thermister:
                    ThermisterRelayout();
                    break;
                case InstrumentCategory.Liquid:
                    LiquidRelayout();
                    break;
                case InstrumentCategory.Surface:
                    SurfaceRelayout();
                    break;
                case InstrumentCategory.Transmitter:
                    TransmitterRelayout();
                    break;
                case InstrumentCategory.Switch:
                    SwitchRelayout();
                    break;
            }
        }

        #region Common
        /// <summary>
        /// Each row is null-checked because only the rows created by the current category's
        /// initializer exist, so any of these fields may still be null. Most rows get
        /// ListItemStyle.Next, but the two channel selectors are ucListOptionsItem and take
        /// ListOptionsItemStyle.TextEdit instead.
        /// </summary>
        private void ContinueControlStyle()
        {
            if (liBasicInfo != null) liBasicInfo.ItemStyle = ListItemStyle.Next;
            if (liControlSetting != null) liControlSetting.ItemStyle = ListItemStyle.Next;
            if (liDevice1 != null) liDevice1.ItemStyle = ListItemStyle.Next;
            if (liDevice2 != null) liDevice2.ItemStyle = ListItemStyle.Next;
            if (liDeviceSetting != null) liDeviceSetting.ItemStyle = ListItemStyle.Next;
            if (liDevice1CH != null) liDevice1CH.ItemStyle = ListOptionsItemStyle.TextEdit;
            if (liDevice2CH != null) liDevice2CH.ItemStyle = ListOptionsItemStyle.TextEdit;
            if (liSetpoints != null) liSetpoints.ItemStyle = ListItemStyle.Next;
        }
        /// <summary>
        /// Converts from Celsius to _instrumentUnit through the Diff variant of TemperatureUnit and
        /// rounds to three decimals, so a result of 12.34567 is stored as 12.346.
        /// </summary>
        private double ConvertDiffToInsUnit(double value)
        {
            return Math.Round(TemperatureUnit.ConvertDiffFromCelsius(value, _instrumentUnit), 3);
        }
        /// <summary>
        /// This is the reverse of ConvertDiffToInsUnit: it converts from _instrumentUnit back to
        /// Celsius with the same three-decimal rounding.
        /// </summary>
        private double ConvertDiffToCelsius(double value)
        {
            return Math.Round(TemperatureUnit.ConvertDiffToCelsius(value, _instrumentUnit), 3);
        }
        /// <summary>
        /// Converts through TemperatureUnit's plain (non-Diff) conversion from Celsius, then rounds
        /// to three decimals.
        /// </summary>
        private double ConverToInsUnit(double value)
        {
            return Math.Round(TemperatureUnit.ConvertFromCelsius(value, _instrumentUnit), 3);
        }
        /// <summary>
        /// This is the reverse of ConverToInsUnit and keeps three decimals.
        /// </summary>
        private double ConverToCelsius(double value)
        {
            return Math.Round(TemperatureUnit.ConvertToCelsius(value, _instrumentUnit), 3);
        }
        #endregion
        #region Basic Info
        private void InitialBasicInfoComponent()
        {
            #region Initial Component
            // Opaque title bar for the section, drawn in the theme's title colours across the full
            // 530-pixel row width.
            lblBasicInfo = new ucLabel();
            lblBasicInfo.Size = new Size(530, 30);
            lblBasicInfo.Text = StringsManager.GetString("ATC_Task_BasicInfo");
            lblBasicInfo.Alignment = Alignment.MiddleCenter;
            lblBasicInfo.Transparent = false;
            lblBasicInfo.BackColor = ThemesManager.Theme.LableTitleBackColor;
            lblBasicInfo.ForeColor = ThemesManager.Theme.LableTitleForeColor;
            lblBasicInfo.Parent = this.pnl;

            // The 60-pixel height leaves room for two text lines, which liBasicInfo_OnDraw splits
            // at halfHeight.
            liBasicInfo = new ucListItem();
            liBasicInfo.Size = new Size(530, 60);
            liBasicInfo.OnDrawItem += new ucListItem.OnDrawItemHandler(liBasicInfo_OnDraw);
            liBasicInfo.Tapped += new EventHandler(liBasicInfo_Tapped);
            liBasicInfo.Parent = this.pnl;
            #endregion
        }
        private void liBasicInfo_OnDraw(ucListItem item, Graphics g)
        {
            // Narrows the drawing area by 10 pixels on the right so the text keeps a margin from
            // the edge.
            Rectangle r = new Rectangle(item.ClientRectangle.X, item.ClientRectangle.Y, item.ClientRectangle.Width - 10, item.ClientRectangle.Height);
            Font textFont = item.TextFont;
            Brush textBrush = new SolidBrush(item.ForeColor);
            string strControlSetting = "";


            // The text area is split into four cells. With a 530-pixel item and a 20-pixel tail
            // image, r.Width is 520, so halfWidth is (520 - 20) / 2 = 250 and halfHeight is 60 / 2
            // = 30.
            int halfWidth = (r.Width - item.TailImage.Width) / 2;
            int halfHeight = r.Height / 2;
            #region draw items
            // Switch tasks show only the name and note on the top line and the repeat count on the
            // bottom left; stroke, dwell and reading settings are not drawn for them.
            if (_taskCategory == InstrumentCategory.Switch
                || _taskCategory == InstrumentCategory.DoubleContactSwitch)
            {
                g.DrawString(_taskName, textFont, textBrush,
                    new Rectangle(r.Left + 4, r.Top, halfWidth, halfHeight),
                    ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
                g.DrawString(_taskNote, textFont, textBrush,
                    new Rectangle(r.Left + halfWidth, r.Top, halfWidth, halfHeight),
                    ucGenericPageList<TInstrument, TInstrument>.MiddleRightFormat);
                strControlSetting = string.Format("{0}", _repeat);
                g.DrawString(strControlSetting, textFont, textBrush,
                    new Rectangle(r.Left + 4, r.Top + halfHeight, halfWidth, halfHeight),
                    ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
            }
            else
            {
                // The stroke enum's description is looked up as a string key and localized.
                // _dwellTime is divided by 60 and shown in minutes, so 300 appears as 5min.
                strControlSetting = string.Format("{0} , {1} , {2}min",
                    StringsManager.GetString(EnumDescription.GetEnumDescription(_stroke)),
                    _repeat,
                    _dwellTime / 60);
                // The reading count and the interval, shown in seconds, go in the bottom-right
                // cell.
                string strOtherSetting = string.Format("{0} , {1}s", _readingTimes, _readingInterval);
                g.DrawString(_taskName, textFont, textBrush,
                    new Rectangle(r.Left + 4, r.Top, halfWidth, halfHeight),
                    ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
                g.DrawString(strControlSetting, textFont, textBrush,
                    new Rectangle(r.Left + 4, r.Top + halfHeight, halfWidth, halfHeight),
                    ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
                g.DrawString(_taskNote, textFont, textBrush,
                    new Rectangle(r.Left + halfWidth, r.Top, halfWidth, halfHeight),
                    ucGenericPageList<TInstrument, TInstrument>.MiddleRightFormat);
                g.DrawString(strOtherSetting, textFont, textBrush,
                    new Rectangle(r.Left + halfWidth, r.Top + halfHeight, halfWidth, halfHeight),
                    ucGenericPageList<TInstrument, TInstrument>.MiddleRightFormat);
            }
            #endregion
            // The tail image is right-aligned 1 pixel inside the item and centred vertically; for
            // a 60-pixel row and a 20-pixel image it starts at y = 20.
            if (item.TailImage != null)
            {
                Rectangle destRect = new Rectangle(item.Width - 1 - item.TailImage.Width,
                        (item.Height - item.TailImage.Height) / 2,
                        item.TailImage.Width,
                        item.TailImage.Height);

                GraphicsHelper.DrawImageWithDefaultColorKey(g, item.TailImage, destRect, new Rectangle(0, 0, item.TailImage.Width, item.TailImage.Height));
            }
        }
        private void liBasicInfo_Tapped(object sender, EventArgs e)
        {
            // The dialog is seeded with the current values, so it opens showing what the row
            // displays.
            ConfigBasicInfosForm frm = new ConfigBasicInfosForm(_taskCategory, _taskName, _taskNote, _stroke, _repeat, _dwellTime, _readingTimes, _readingInterval);
            // Only OK copies the edited values back; any other result leaves every field
            // unchanged.
            if (DialogResult.OK == frm.ShowDialog())
            {
                _taskName = frm.TaskName;
                _taskNote = frm.TaskNote;
                _stroke = frm.Stroke;
                _repeat = frm.Repeat;
                _dwellTime = frm.DwellTime;
                _readingTimes = frm.ReadingTimes;
                _readingInterval = frm.ReadingInterval;
            }
            // The dialog is disposed whatever result it returned.
            frm.Dispose();
        }
        #endregion
        #region Control Settings
        private void InitialControlSettingComponent()
        {
            #region Initial Component
            lblControlSetting = new ucLabel();
            lblControlSetting.Size = new Size(530, 30);
            lblControlSetting.Text = StringsManager.GetString("ATC_Task_ControlSetting");
            lblControlSetting.Alignment = Alignment.MiddleCenter;
            lblControlSetting.Transparent = false;
            lblControlSetting.BackColor = ThemesManager.Theme.LableTitleBackColor;
            lblControlSetting.ForeColor = ThemesManager.Theme.LableTitleForeColor;
            lblControlSetting.Parent = this.pnl;

            liControlSetting = new ucListItem();
            liControlSetting.Size = new Size(530, 40);
            liControlSetting.OnDrawItem += new ucListItem.OnDrawItemHandler(liControlSettings_OnDraw);
            liControlSetting.Tapped += new EventHandler(liControlSetting_Tapped);
            liControlSetting.Parent = this.pnl;
            #endregion
        }
        void liControlSettings_OnDraw(ucListItem item, Graphics g)
        {
            Rectangle r = new Rectangle(item.ClientRectangle.X, item.ClientRectangle.Y, item.ClientRectangle.Width - 10, item.ClientRectangle.Height);
            Font textFont = item.TextFont;
            Brush textBrush = new SolidBrush(item.ForeColor);
            #region draw items
            // Stability and control offset are followed by _instrumentUnit, and _stableTime is
            // shown in minutes. With a stability of 0.1, a stable time of 300 and an offset of
            // 0.2, the row reads "±0.1<unit> , 5min , 0.2<unit>".
            string strControlSetting = string.Format("±{0}{1} , {2}min , {3}{1}", _stability, _instrumentUnit, _stableTime / 60, _controlOffset);

            g.DrawString(strControlSetting, textFont, textBrush,
                new Rectangle(r.Left + 4, r.Top, r.Width, r.Height), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
            #endregion
            // A reference type of 0x00 selects Ch_Int_Item and any other value selects
            // Ch_Ext_Item. The image is drawn 20 pixels in from the right edge so it sits left of
            // the tail image.
            Image cmpImage = _controlRefType == 0x00 ? ImagesManager.Ch_Int_Item : ImagesManager.Ch_Ext_Item;
            GraphicsHelper.DrawImageWithDefaultColorKey(g, cmpImage, new Rectangle(item.Width - cmpImage.Width - 20,
                (item.Height - cmpImage.Height) / 2,
                cmpImage.Width,
                cmpImage.Height)
                , new Rectangle(0, 0, cmpImage.Width, cmpImage.Height));
            if (item.TailImage != null)
            {
                Rectangle destRect = new Rectangle(item.Width - 1 - item.TailImage.Width,
                        (item.Height - item.TailImage.Height) / 2,
                        item.TailImage.Width,
                        item.TailImage.Height);

                GraphicsHelper.DrawImageWithDefaultColorKey(g, item.TailImage, destRect, new Rectangle(0, 0, item.TailImage.Width, item.TailImage.Height));
            }
        }
        private void liControlSetting_Tapped(object sender, EventArgs e)
        {
            // _instrumentUnit is passed in only for display inside the dialog; it is not read
            // back, so this dialog never changes the unit.
            ConfigControlForm frm = new ConfigControlForm(_controlRefType, _stability, _stableTime, _controlOffset, _instrumentUnit);
            if (DialogResult.OK == frm.ShowDialog())
            {
                _controlRefType = frm.ControlRef;
                _stability = frm.StableTolerance;
                _stableTime = frm.StableDwellTime;
                _controlOffset = frm.TargetTolerance;
            }
            frm.Dispose();
        }
        #endregion
        #region Setpoints
        private void InitialSetpointsComponent()
        {
            lblSetpoints = new ucLabel();
            lblSetpoints.Size = new Size(530, 30);
            lblSetpoints.Text = StringsManager.GetString("ATC_Task_Setpoints");
            lblSetpoints.Alignment = Alignment.MiddleCenter;
            lblSetpoints.Transparent = false;
            lblSetpoints.BackColor = ThemesManager.Theme.LableTitleBackColor;
            lblSetpoints.ForeColor = ThemesManager.Theme.LableTitleForeColor;
            lblSetpoints.Parent = this.pnl;

            liSetpoints = new ucListItem();
            liSetpoints.Size = new Size(530, 80);
            liSetpoints.OnDrawItem += new ucListItem.OnDrawItemHandler(liSetpoints_OnDraw);
            liSetpoints.Tapped += new EventHandler(liSetpoints_Tapped);

            // With two instruments, each setpoint list is filtered against its own instrument's
            // Lrv..Urv range before the lists are compared or merged.
            if (_secondInstrument != null)
            {
                // Clear followed by AddRange keeps the same list instance, so any other holder of
                // _firstSetpoints sees the filtered points.
                List<TPoint> tempPoints = FilterSetpoints(_firstSetpoints, _firstInstrument.InputInfo.Lrv, _firstInstrument.InputInfo.Urv);
                _firstSetpoints.Clear();
                _firstSetpoints.AddRange(tempPoints);
                tempPoints = FilterSetpoints(_secondSetpoints, _secondInstrument.InputInfo.Lrv, _secondInstrument.InputInfo.Urv);
                _secondSetpoints.Clear();
                _secondSetpoints.AddRange(tempPoints);
                // Merging happens only for tasks created locally; other tasks keep the two
                // filtered lists as they are.
                if (_task.CreationFlag == CreationFlag.Local)
                {
                    List<TPoint> firstMergy = null;
                    List<TPoint> secondMergy = null;
                    //when createflag is local,we need merge setpoints
                    MergeSetpoints(_firstSetpoints, _secondSetpoints, out firstMergy, out secondMergy);
                    _firstSetpoints.Clear();
                    _firstSetpoints.AddRange(firstMergy);
                    _secondSetpoints.Clear();
                    _secondSetpoints.AddRange(secondMergy);
                }
                // Identical lists are shown once. Otherwise the row shows two lines, each prefixed
                // with its instrument's name, which is why the row is 80 pixels tall.
                if (IsSetpointSame())
                    liSetpoints.HeadText = TaskHelper.ConvertToText(_firstSetpoints, ", ");
                else
                    liSetpoints.HeadText = string.Format("{0}:{1}\n{2}:{3}", _firstInstrument.Name, TaskHelper.ConvertToText(_firstSetpoints, ", ")
                        , _secondInstrument.Name, TaskHelper.ConvertToText(_secondSetpoints, ", "));
            }
            else
            {
                // With one instrument only the first list is filtered and shown. _firstInstrument
                // must be non-null in both branches.
                List<TPoint> tempPoints = FilterSetpoints(_firstSetpoints, _firstInstrument.InputInfo.Lrv, _firstInstrument.InputInfo.Urv);
                _firstSetpoints.Clear();
                _firstSetpoints.AddRange(tempPoints);
                liSetpoints.HeadText = TaskHelper.ConvertToText(_firstSetpoints, ", ");
            }
            liSetpoints.Parent = this.pnl;
        }
        #endregion
        #region Contact Devices
        private void InitialContactDeviceComponent()
        {
            // This header is a ucListItem rather than a ucLabel, so it can receive taps, unlike
            // the other section titles.
            lblDeviceSetting = new ucListItem();
            lblDeviceSetting.Size = new Size(530, 55);
            lblDeviceSetting.HeadText = StringsManager.GetString("ATC_Task_DeviceSetting");
            lblDeviceSetting.Tapped += new EventHandler(lblDeviceSetting_Tapped);
            lblDeviceSetting.BackColor = ThemesManager.Theme.LabelBackClr;
            lblDeviceSetting.Parent = this.pnl;

            liDevice1 = new ucListItem();
            liDevice1.Size = new Size(530, 60);
            // Device rows use the shared handlers liDevice_OnDraw and liDevice_Tapped, and
            // BindingObject attaches _firstInstrument to this row. Only liDevice1 is created here,
            // even though ContinueControlStyle also styles liDevice2.
            liDevice1.BindingObject = _firstInstrument;
            liDevice1.OnDrawItem += new ucListItem.OnDrawItemHandler(liDevice_OnDraw);
            liDevice1.Tapped += new EventHandler(liDevice_Tapped);

            liDevice1.Parent = this.pnl;

            liDeviceSetting = new ucListItem();
            liDeviceSetting.Size = new Size(530, 40);
            liDeviceSetting.OnDrawItem += new ucListItem.OnDrawItemHandler(liDeviceSetting_OnDraw);
            liDeviceSetting.Tapped += new EventHandler(liDeviceSetting_Tapped);
            liDeviceSetting.Parent = this.pnl;

            liContactEnable = new ucListItem();
            liContactEnable.Size = new Size(530, 40);
            liContactEnable.OnDrawItem += new ucListItem.OnDrawItemHandler(liContactEnable_OnDrawItem);
            liContactEnable.HeadText = StringsManager.GetString("ATC_Task_ContactTest");
            liContactEnable.Tapped += new EventHandler(liContactEnable_Tapped);
            liContactEnable.BackColor = ThemesManager.Theme.ListDarkBackClr;
            liContactEnable.Parent = this.pnl;

            // The two-option selector offers CH1 and CH2 for the first device.
            liDevice1CH = new ucListOptionsItem();
            liDevice1CH.Size = new Size(530, 55);
            liDevice1CH.OptionCount = 2;
            liDevice1CH.Border = true;
            liDevice1CH.OptionsTexts = new string[2] { "CH1", "CH2" };
            // The two selectors start out complementary: when _isFirstCH1 is true, device 1 shows
            // CH1 (index 0) and device 2 shows CH2 (index 1); when it is false, the two are
            // swapped.
            liDevice1CH.SelectedIndex = _isFirstCH1 ? 0 : 1;
            liDevice1CH.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liDevice1CH_OnOptionsSelectedChanged);
            liDevice1CH.Parent = this.pnl;

            liDevice2CH = new ucListOptionsItem();
            liDevice2CH.Size = new Size(530, 55);
            liDevice2CH.OptionCount = 2;
            liDevice2CH.Border = true;
            liDevice2CH.OptionsTexts = new string[2] { "CH1", "CH2" };
            liDevice2CH.SelectedIndex = _isFirstCH1 ? 1 : 0;
            liDevice2CH.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liDevice2CH_OnOptionsSelectedChanged);
            liDevice2CH.Parent = this.pnl;

            liControlSlewRate = new ucListItem();
            liControlSlewRate.Size = new Size(530, 55);
            liControlSlewRate.HeadText = StringsManager.GetString("ATC_Controller_TRate");
            // The slew rate is labelled with the first instrument's input unit rather than
            // _instrumentUnit, so a rate of 2 reads as "2<input unit>/min".
            liControlSlewRate.TailText = string.Format("{0}{1}/min", _controlSlewRate, _firstInstrument.InputInfo.Unit);
            liControlSlewRate.Tapped += new EventHandler(liControlSlewRate_Tapped);
            liControlSlewRate.Parent = this.pnl;

            // The indication-error row uses the same dark background and the same
            // owner-draw-plus-tap pattern as the contact-test row above it.
            liIndicationEnable = new ucListItem();
            liIndicationEnable.Size = new Size(530, 40);
            liIndicationEnable.OnDrawItem += new ucListItem.OnDrawItemHandler(liIndicationErrorEnable_OnDrawItem);
            liIndicationEnable.HeadText = StringsManager.GetString("ATC_Task_IndicationErrorTest");
            liIndicationEnable.Tapped += new EventHandler(liIndicationErrorEnable_Tapped);
            liIndicationEnable.BackColor = ThemesManager.Theme.ListDarkBackClr;
            liIndicationEnable.Parent = this.pnl;
        }
        #endregion
    }
}
