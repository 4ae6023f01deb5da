/*
 * Handles the task detail form's list rows. Owner-draw routines paint each row from the form's
 * shared fields, and tap handlers open dialogs or flip flags, then write the results back into
 * those fields. Tapping an instrument can change its input range; its setpoint list is then cut to
 * the new range and the setpoint header text is rebuilt. The setpoint row replaces the lists from
 * a dialog: one for two instruments, or an even-spacing dialog for one. The contact, indication
 * and output rows are check toggles whose changes each depend on the state of another flag. Each
 * toggle redraws its own row, then calls RefreshItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Tools;
using ALVENEX.Documenting.Types;
using ALVENEX.UI.Documenting.Instrument.Creation;
using ALVENEX.UI.Documenting.Common;
using ALVENEX.Windows.Forms;
using System.Drawing;
using SelreFen.OS;
using ALVENEX.UI.Components;
using SelreFen.Application.Core;
using ALVENEX.Resources;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;

namespace ALVENEX.UI.Documenting.Tasks.TaskDetail {
    /// <summary>
    /// 任务详情窗口
    /// </summary>
    public partial class TaskDetailForm : ucForm {
        /// <summary>
        /// Draws a two-line summary of the instrument bound to the row. The category-specific
        /// fields are read by casting to the subclass chosen by the form's _taskCategory, not by
        /// testing the instrument's own type. So every row in this list is read as that one
        /// category.
        /// </summary>
        private void liDevice_OnDraw(ucListItem item, Graphics g) {
            TInstrument instrument = item.BindingObject as TInstrument;
            // Ten pixels are taken off the right so the text boxes stop short of the row edge.
            Rectangle rect = new Rectangle(item.ClientRectangle.X, item.ClientRectangle.Y,
                item.ClientRectangle.Width - 10, item.ClientRectangle.Height);
            Font font = item.TextFont;
            Brush brush = new SolidBrush(item.ForeColor);
            // The row is split into two equal columns after taking out the tail image width. The
            // top half holds the name and serial number, the bottom half holds the extension and
            // type text. A missing tail image counts as zero width.
            Int32 halfWidth = (rect.Width - (item.TailImage != null ? item.TailImage.Width : 0)) / 2;
            // Example: a 400-pixel row gives a rect width of 390. With a 30-pixel tail image,
            // halfWidth is (390 - 30) / 2 = 180. The name box spans x 4..184 and the serial box
            // spans 180..360, which leaves the right edge for the image.
            Int32 halfHeight = rect.Height / 2;
            //第一排绘制名称和序列号
            g.DrawString(instrument.Name, font, brush,
                new Rectangle(rect.Left + 4, rect.Top, halfWidth, halfHeight), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
            // The serial number is right-aligned in the second column, so its right edge sits at
            // rect.Left + 2 * halfWidth and not at the full rect width.
            g.DrawString(instrument.SN, font, brush,
                new Rectangle(rect.Left + halfWidth, rect.Top, halfWidth, halfHeight), ucGenericPageList<TInstrument, TInstrument>.MiddleRightFormat);
            //第二排绘制类型和扩展
            string strExtend = "";
            string strType = "";
            switch (_taskCategory) {
                case InstrumentCategory.None:
                    break;
                case InstrumentCategory.RTD:
                    // Shows the RTD sensor's R0 resistance with an ohm sign, for example
                    // "R0:100Ω". The wiring type goes on the right.
                    strExtend = string.Format("R0:{0}Ω", (instrument as RTDInstrument).SensorInfo.R0);
                    strType = StringsManager.GetString(EnumDescription.GetEnumDescription((instrument as RTDInstrument).RTDWiredType));
                    break;
                case InstrumentCategory.TC:
                    // A fixed cold-junction type also shows the fixed CJC value in the input unit,
                    // for example "<CJC name>:0<unit>". Any other type shows only its localized
                    // name.
                    if ((instrument as TCInstrument).CJCType == CJCType.Fixed)
                        strExtend = string.Format("{0}:{1}{2}",
                            StringsManager.GetString(EnumDescription.GetEnumDescription((instrument as TCInstrument).CJCType)),
                            (instrument as TCInstrument).FixedCJC, instrument.InputInfo.Unit);
                    else
                        strExtend = StringsManager.GetString(EnumDescription.GetEnumDescription((instrument as TCInstrument).CJCType));
                    break;
                case InstrumentCategory.Thermister:
                    // Thermistor rows fill only the left text; the right side stays empty.
                    strExtend = StringsManager.GetString(EnumDescription.GetEnumDescription((instrument as ThermistorInstrument).WiredType));
                    break;
                case InstrumentCategory.Liquid:
                    // Liquid, Surface, Bimetal, Filled, TemController, TransformerWind and Digital
                    // all show the same "scale interval label:interval unit" text on the left.
                    strExtend = String.Format("{0}:{1}{2}", StringsManager.GetString("ATC_Task_ScaleInterval"),
                        (instrument as GaugeInstrument).ScaleInterval,
                        instrument.InputInfo.Unit);
                    break;
                case InstrumentCategory.Surface:
                    strExtend = String.Format("{0}:{1}{2}", StringsManager.GetString("ATC_Task_ScaleInterval"),
                        (instrument as SurfaceInstrument).ScaleInterval,
                        instrument.InputInfo.Unit);
                    break;
                case InstrumentCategory.Transmitter:
                    // An analog transmitter shows its output range text. Any other type shows
                    // "HART:" followed by the localized HART process type.
                    if ((instrument as TransmitterInstrument).TransmitterType == TransmitterType.Analog)
                        strExtend = instrument.OutputInfo.ToString();
                    else
                        strExtend = String.Format("HART:{0}",
                            StringsManager.GetString(EnumDescription.GetEnumDescription((instrument as TransmitterInstrument).HartProcessType)));
                    // For every transmitter, the right text is the transfer function type,
                    // whichever output branch ran above.
                    strType = StringsManager.GetString(EnumDescription.GetEnumDescription(instrument.XferFunction.FunctionType));
                    break;
                case InstrumentCategory.Switch:
                    // Shows the switch type with its set point and unit on the left and the switch
                    // category on the right.
                    strExtend = string.Format("{0}:{1}{2}",
                        StringsManager.GetString(EnumDescription.GetEnumDescription((instrument as SwitchInstrument).SwitchType)),
                        (instrument as SwitchInstrument).SetPoint, instrument.InputInfo.Unit);
                    strType = StringsManager.GetString(EnumDescription.GetEnumDescription((instrument as SwitchInstrument).SwitchCatgory));
                    break;
                case InstrumentCategory.DoubleContactSwitch:
                    // Shows both set points separated by a comma and followed by one unit, for
                    // example "<type>:30,60<unit>".
                    strExtend = string.Format("{0}:{1},{2}{3}",
                        StringsManager.GetString(EnumDescription.GetEnumDescription((instrument as DoubleContactSwitchInstrument).SwitchType)),
                        (instrument as DoubleContactSwitchInstrument).FirstSetpoint, (instrument as DoubleContactSwitchInstrument).SecondSetpoint, instrument.InputInfo.Unit);
                    strType = StringsManager.GetString(EnumDescription.GetEnumDescription((instrument as DoubleContactSwitchInstrument).SwitchCatgory));
                    break;
                case InstrumentCategory.Bimetal:
                    strExtend = String.Format("{0}:{1}{2}", StringsManager.GetString("ATC_Task_ScaleInterval"),
                        (instrument as BimetallicThermometerInstrument).ScaleInterval,
                        instrument.InputInfo.Unit);
                    // The form-level _contactCount picks the text, not a count read from this
                    // instrument. A value of 1 shows the first contact and 2 shows both, for
                    // example "80<unit>,95<unit>". Any other value leaves the right text empty.
                    if (_contactCount == 1)
                        strType = String.Format("{0}{1}", (instrument as BimetallicThermometerInstrument).FirstContact, instrument.InputInfo.Unit);
                    else if (_contactCount == 2)
                        strType = String.Format("{0}{1},{2}{3}"
                            , (instrument as BimetallicThermometerInstrument).FirstContact, instrument.InputInfo.Unit
                            , (instrument as BimetallicThermometerInstrument).SecondContact, instrument.InputInfo.Unit);
                    break;
                case InstrumentCategory.Filled:
                    strExtend = String.Format("{0}:{1}{2}", StringsManager.GetString("ATC_Task_ScaleInterval"),
                        (instrument as FilledSystemThermometerInstrument).ScaleInterval,
                        instrument.InputInfo.Unit);
                    if (_contactCount == 1)
                        strType = String.Format("{0}{1}", (instrument as FilledSystemThermometerInstrument).FirstContact, instrument.InputInfo.Unit);
                    else if (_contactCount == 2)
                        strType = String.Format("{0}{1},{2}{3}"
                            , (instrument as FilledSystemThermometerInstrument).FirstContact, instrument.InputInfo.Unit
                            , (instrument as FilledSystemThermometerInstrument).SecondContact, instrument.InputInfo.Unit);
                    break;
                case InstrumentCategory.TemController:
                    strExtend = String.Format("{0}:{1}{2}", StringsManager.GetString("ATC_Task_ScaleInterval"),
                        (instrument as TemperatureControllerInstrument).ScaleInterval,
                        instrument.InputInfo.Unit);
                    if (_contactCount == 1)
                        strType = String.Format("{0}{1}", (instrument as TemperatureControllerInstrument).FirstContact, instrument.InputInfo.Unit);
                    else if (_contactCount == 2)
                        strType = String.Format("{0}{1},{2}{3}"
                            , (instrument as TemperatureControllerInstrument).FirstContact, instrument.InputInfo.Unit
                            , (instrument as TemperatureControllerInstrument).SecondContact, instrument.InputInfo.Unit);
                    break;
                case InstrumentCategory.TransformerWind:
                    strExtend = String.Format("{0}:{1}{2}", StringsManager.GetString("ATC_Task_ScaleInterval"),
                        (instrument as ThermometersForTransformerWindingsInstrument).ScaleInterval,
                        instrument.InputInfo.Unit);
                    if (_contactCount == 1)
                        strType = String.Format("{0}{1}", (instrument as ThermometersForTransformerWindingsInstrument).FirstContact, instrument.InputInfo.Unit);
                    else if (_contactCount == 2)
                        strType = String.Format("{0}{1},{2}{3}"
                            , (instrument as ThermometersForTransformerWindingsInstrument).FirstContact, instrument.InputInfo.Unit
                            , (instrument as ThermometersForTransformerWindingsInstrument).SecondContact, instrument.InputInfo.Unit);
                    break;
                case InstrumentCategory.Digital:
                    // A digital gauge with contacts shows contact values, again chosen by the
                    // form's _contactCount. With no contacts, it shows the analog output range,
                    // but only when its output is enabled.
                    if ((instrument as DigitGaugeInstrument).ContactCount > 0) {
                        if (_contactCount == 1)
                            strType = String.Format("{0}{1}", (instrument as DigitGaugeInstrument).FirstContact, instrument.InputInfo.Unit);
                        else if (_contactCount == 2)
                            strType = String.Format("{0}{1},{2}{3}"
                                , (instrument as DigitGaugeInstrument).FirstContact, instrument.InputInfo.Unit
                                , (instrument as DigitGaugeInstrument).SecondContact, instrument.InputInfo.Unit);
                    }
                    else {
                        if ((instrument as DigitGaugeInstrument).IsOutEnable)
                            strType = (instrument as DigitGaugeInstrument).AnalogOutputInfo.ToString();
                    }
                    // The scale interval text is set after the contact or output text, so both
                    // sides get filled for digital gauges.
                    strExtend = String.Format("{0}:{1}{2}", StringsManager.GetString("ATC_Task_ScaleInterval"),
                        (instrument as DigitGaugeInstrument).ScaleInterval,
                        instrument.InputInfo.Unit);
                    break;
            }
            // The bottom row reuses the two column boxes from the top row, moved down by
            // halfHeight.
            g.DrawString(strExtend, font, brush,
                new Rectangle(rect.Left + 4, rect.Top + halfHeight, halfWidth, halfHeight), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
            g.DrawString(strType, font, brush,
                new Rectangle(rect.Left + halfWidth, rect.Top + halfHeight, halfWidth, halfHeight), ucGenericPageList<TInstrument, TInstrument>.MiddleRightFormat);
            // The tail image is placed from the full item width, not the trimmed rect: 1 pixel
            // from the right edge and centred vertically. Example: a 400x60 item with a 30x20
            // image draws it at x 369, y 20.
            if (item.TailImage != null) {
                var tailImageRect = new Rectangle(item.Width - 1 - item.TailImage.Width, (item.Height - item.TailImage.Height) / 2,
                    item.TailImage.Width, item.TailImage.Height);
                GraphicsHelper.DrawImageWithDefaultColorKey(g, item.TailImage, tailImageRect, new Rectangle(0, 0, item.TailImage.Width, item.TailImage.Height));
            }
        }

        /// <summary>
        /// Opens the edit dialog for the tapped instrument. Afterwards it updates the display unit
        /// and, if the input info changed, cuts the matching setpoint list to the new range. The
        /// placeholder EmptyInstrument rows do nothing.
        /// </summary>
        private void liDevice_Tapped(object sender, EventArgs e) {
            ucListItem item = sender as ucListItem;
            TInstrument instrument = item.BindingObject as TInstrument;
            /* 点击空项 */
            if (instrument is EmptyInstrument)
                return;
            // The input info is captured before the dialog so that, once it closes, != shows
            // whether the range needs re-filtering.
            var inputInfoBefore = instrument.InputInfo;
            using (InstrumentInfoForm form = CategoryForm.CreateCreationForm(instrument, CreationMode.TaskEdit)) {
                form.ShowDialog();
            }
            // The unit is taken on every tap, changed or not; the device setting row and its
            // dialog show it.
            _instrumentUnit = (TemperatureUnit)instrument.InputInfo.Unit;
            if (instrument.InputInfo != inputInfoBefore) {//设定点需要重新过滤
                // The tapped instrument decides which list is filtered: the first list for the
                // first instrument, otherwise the second list if a second instrument exists. The
                // shared decimal count becomes the larger of the two instruments' decimals.
                if (instrument == _firstInstrument) {
                    _instrumentDecimal = _secondInstrument == null ? _firstInstrument.InputInfo.Decimals : Math.Max(_firstInstrument.InputInfo.Decimals, _secondInstrument.InputInfo.Decimals);
                    var filteredPoints = FilterSetpoints(_firstSetpoints, instrument.InputInfo.Lrv, instrument.InputInfo.Urv);
                    // FilterSetpoints returns a new list, so clearing the field list here does not
                    // empty the filtered result before AddRange copies it back.
                    _firstSetpoints.Clear();
                    _firstSetpoints.AddRange(filteredPoints);
                }
                else if (_secondInstrument != null) {
                    _instrumentDecimal = Math.Max(_firstInstrument.InputInfo.Decimals, _secondInstrument.InputInfo.Decimals);
                    var filteredPoints = FilterSetpoints(_secondSetpoints, instrument.InputInfo.Lrv, instrument.InputInfo.Urv); ;
                    _secondSetpoints.Clear();
                    _secondSetpoints.AddRange(filteredPoints);
                }
                // With two instruments, one combined line is shown when their setpoints match;
                // otherwise each instrument gets its own line, prefixed by its name.
                if (_secondInstrument != null) {
                    if (IsSetpointSame())
                        liSetpoints.HeadText = TaskHelper.ConvertToText(_firstSetpoints, ", ");
                    else
                        liSetpoints.HeadText = string.Format("{0}:{1}\n{2}:{3}", _firstInstrument.Name, TaskHelper.ConvertToText(_firstSetpoints, ", "),
                            _secondInstrument.Name, TaskHelper.ConvertToText(_secondSetpoints, ", "));
                }
                else
                    liSetpoints.HeadText = TaskHelper.ConvertToText(_firstSetpoints, ", ");
            }
            // Rows are refreshed after every non-empty tap, even when the dialog changed nothing.
            RefreshItems();
        }

        /// <summary>
        /// Keeps, in their original order, the points whose value lies within [lrv, urv], with both
        /// ends included and compared as floats. It never returns an empty list. Example: points 0,
        /// 50 and 100 with range 20..80 give [50]. With range 200..300 none survive, so two new
        /// points at 200 and 300 are returned, each with a fresh Guid.
        /// </summary>
        private List<TPoint> FilterSetpoints(List<TPoint> orgPoints, TValue lrv, TValue urv) {
            var filteredPoints = new List<TPoint>();
            foreach (var pt in orgPoints)
                if ((float)pt.SetValue >= (float)lrv && (float)pt.SetValue <= (float)urv)
                    filteredPoints.Add(pt);
            if (filteredPoints.Count == 0) {
                filteredPoints.Add(new TPoint(Guid.NewGuid(), lrv));
                filteredPoints.Add(new TPoint(Guid.NewGuid(), urv));
            }
            return filteredPoints;
        }

        /* 设备设定 */
        private void liDeviceSetting_OnDraw(ucListItem item, Graphics g) {
            // Draws the device stability row as one left-aligned line in the same trimmed rect as
            // the instrument rows.
            Rectangle rect = new Rectangle(item.ClientRectangle.X, item.ClientRectangle.Y,
                item.ClientRectangle.Width - 10, item.ClientRectangle.Height);
            Font font = item.TextFont;
            Brush brush = new SolidBrush(item.ForeColor);
            // Shows the tolerance with the current instrument unit, then the dwell time divided by
            // 60 as minutes; for example, 300 gives "5min".
            String text = string.Format("±{0}{1} , {2}min", _deviceStability, _instrumentUnit, _deviceStableTime / 60);

            g.DrawString(text, font, brush,
                new Rectangle(rect.Left + 4, rect.Top, rect.Width, rect.Height), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
            if (item.TailImage != null) {
                var tailImageRect = new Rectangle(item.Width - 1 - item.TailImage.Width, (item.Height - item.TailImage.Height) / 2,
                    item.TailImage.Width, item.TailImage.Height);
                GraphicsHelper.DrawImageWithDefaultColorKey(g, item.TailImage, tailImageRect, new Rectangle(0, 0, item.TailImage.Width, item.TailImage.Height));
            }
        }

        /// <summary>
        /// Opens the stability dialog with the current tolerance, dwell time and unit. Only OK
        /// writes the two values back; the unit is passed for display and is not read back.
        /// </summary>
        private void liDeviceSetting_Tapped(object sender, EventArgs e) {
            using (ConfigDeviceForm form = new ConfigDeviceForm(_deviceStability, _deviceStableTime, _instrumentUnit)) {
                if (form.ShowDialog() == DialogResult.OK) {
                    _deviceStability = form.StableTolerance;
                    _deviceStableTime = form.StableDwellTime;
                }
            }
        }

        #region 装置通道选项事件
        /// <summary>
        /// 双通道装置第一通道放置的选项发生变化，同步第二通道的选项
        /// </summary>
        private void liDevice1CH_OnOptionsSelectedChanged(object sender, EventArgs e) {
            // Index 0 on the first-channel selector means the first instrument is on channel 1.
            // The second selector is then set to the opposite index, so the two always name
            // different instruments.
            _isFirstCH1 = liDevice1CH.SelectedIndex == 0 ? true : false;
            if (liDevice2CH != null)
                liDevice2CH.SelectedIndex = _isFirstCH1 ? 1 : 0;
        }

        /// <summary>
        /// 双通道装置第二通道放置的选项发生变化，同步第一通道的选项
        /// </summary>
        private void liDevice2CH_OnOptionsSelectedChanged(object sender, EventArgs e) {
            // Index 0 on the second-channel selector means the second instrument is on channel 1.
            // The flag is inverted compared with the first selector, and the first selector is
            // mirrored to match.
            _isFirstCH1 = liDevice2CH.SelectedIndex == 0 ? false : true;
            liDevice1CH.SelectedIndex = _isFirstCH1 ? 0 : 1;
        }
        #endregion

        /// <summary>
        /// 点击设定点列表
        /// </summary>
        private void liSetpoints_Tapped(object sender, EventArgs e) {
            // With two instruments, one dialog edits both lists together. Only OK replaces the
            // lists and rebuilds the header; cancel leaves everything as it was.
            if (_secondInstrument != null) {
                using (var form = new ConfigSetpointsForm(_firstInstrument, _firstSetpoints, _secondInstrument, _secondSetpoints)) {//设置设定点
                    if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                        _firstSetpoints.Clear();
                        _firstSetpoints.AddRange(form.First);
                        _secondSetpoints.Clear();
                        _secondSetpoints.AddRange(form.Second);
                        // Matching lists collapse to one comma-separated line. Otherwise two lines
                        // are built in the form "name:points".
                        if (IsSetpointSame())
                            liSetpoints.HeadText = TaskHelper.ConvertToText(_firstSetpoints, ", ");
                        else
                            liSetpoints.HeadText = string.Format("{0}:{1}\n{2}:{3}", _firstInstrument.Name, TaskHelper.ConvertToText(_firstSetpoints, ", "),
                                _secondInstrument.Name, TaskHelper.ConvertToText(_secondSetpoints, ", "));
                    }
                }
            }
            else {//等间隔设置
                // With one instrument, the setpoints come from an even-spacing dialog. It is given
                // the input range, decimals and unit, plus the current values as doubles so it can
                // show them.
                double lrv = (double)_firstInstrument.InputInfo.Lrv, urv = (double)_firstInstrument.InputInfo.Urv;
                int decimals = _firstInstrument.InputInfo.Decimals;
                Unit unit = _firstInstrument.InputInfo.Unit;
                using (var form = new SetpointsAvgConfigForm(lrv, urv, decimals, unit,
                    _firstSetpoints.ConvertAll(x => (double)x.SetValue))) {
                    if (form.ShowDialog() == DialogResult.OK) {
                        _firstSetpoints.Clear();
                        // Each returned value is read as a float and stored with the form's
                        // _instrumentDecimal, not the local decimals value. Every point gets a
                        // fresh Guid, so earlier point identities are not kept.
                        foreach (float v in form.Points) {
                            _firstSetpoints.Add(new TPoint(Guid.NewGuid(), new TValue(v, _instrumentDecimal)));
                        }
                        liSetpoints.HeadText = TaskHelper.ConvertToText(_firstSetpoints, ", ");
                    }
                }
            }
        }

        /// <summary>
        /// 设定点显示
        /// </summary>
        private void liSetpoints_OnDraw(ucListItem item, Graphics g) {
            // Draws the setpoint header text centred in the row. The font shrinks one point at a
            // time until the measured height fits within 95% of the row height. Example: a
            // 60-pixel row allows 57 pixels, so a 12-point font that measures 70 drops to 11, then
            // 10, and so on.
            string text = item.HeadText;
            Rectangle rect = item.ClientRectangle;
            if (!String.IsNullOrEmpty(text)) {
                var font = item.Font;
                //.自动计算高度
                Size textSize = Native.MeasureString(item.Handle, text, rect, font);
                // The first font belongs to the item and must not be disposed. The flag turns on
                // once a font has been created here, and only fonts created here are disposed.
                bool disponseFont = false;
                while (textSize.Height > item.Height * 0.95f) {
                    // Once the size is below 9, shrinking stops after one final measure, so long
                    // text can still be taller than the row.
                    if (font.Size < 9) {
                        textSize = Native.MeasureString(item.Handle, text, rect, font);
                        break;
                    }
                    else {
                        Font oldFont = font;
                        font = new Font(oldFont.Name, oldFont.Size - 1, oldFont.Style);
                        // Each smaller font replaces the previous one. The previous one is
                        // disposed only if this method created it, so the item's own font is never
                        // released.
                        if (disponseFont) {
                            oldFont.Dispose(); oldFont = null;
                        }
                        else
                            disponseFont = true;
                        textSize = Native.MeasureString(item.Handle, text, rect, font);
                    }
                }
                //.计算横向显示起始位置
                int left = (rect.Width - textSize.Width) / 2,
                    top = (rect.Height - textSize.Height) / 2;
                // The width is capped at the row width, but the height is not. Together with
                // NoClip, extra lines can draw past the row.
                rect = new Rectangle(rect.Left + left, rect.Top + top,
                    rect.Width > textSize.Width ? textSize.Width : rect.Width, textSize.Height);

                StringFormat format = new StringFormat();
                format.FormatFlags = StringFormatFlags.NoClip;
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Near;
                SolidBrush foreBrush = new SolidBrush(item.ForeColor);
                g.DrawString(text, font, foreBrush, rect, format);
                foreBrush.Dispose();
                if (disponseFont) {
                    font.Dispose(); font = null;
                }
            }
        }

        /// <summary>
        /// Draws a check toggle row: a checked or unchecked image on the left, and a spin arrow on
        /// the right that points down when enabled. The label sits between them. The indication and
        /// output rows use the same layout.
        /// </summary>
        private void liContactEnable_OnDrawItem(ucListItem listItem, Graphics g) {
            Rectangle rect = new Rectangle(listItem.ClientRectangle.X, listItem.ClientRectangle.Y,
                listItem.ClientRectangle.Width - 10, listItem.ClientRectangle.Height);
            Font font = listItem.TextFont;
            Brush brush = new SolidBrush(listItem.ForeColor);
            Image img = _contactEnable ? ImagesManager.List_Checked : ImagesManager.List_UnChecked;
            GraphicsHelper.DrawImageWithDefaultColorKey(g, img,
                new Rectangle
                    (rect.Left + 4, (listItem.Height - img.Height) / 2, img.Width, img.Height),
                new Rectangle(0, 0, img.Width, img.Height));
            Image spinImg = _contactEnable ? ImagesManager.SpinDown : ImagesManager.SpinUp;
            GraphicsHelper.DrawImageWithDefaultColorKey(g, spinImg,
                new Rectangle
                    (rect.Left + rect.Width - spinImg.Width - 6, (listItem.Height - spinImg.Height) / 2, spinImg.Width, spinImg.Height),
                new Rectangle(0, 0, spinImg.Width, spinImg.Height));
            /* 显示文字 */
            g.DrawString(listItem.HeadText, font, brush,
                new Rectangle(rect.Left + img.Width + 10, rect.Top,
                    rect.Width - img.Width - spinImg.Width - 4, rect.Height), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
        }

        /// <summary>
        /// Contact alarming can be switched either way only while indication alarming is on.
        /// Otherwise the tap is ignored and nothing is redrawn.
        /// </summary>
        private void liContactEnable_Tapped(object sender, EventArgs e) {
            if (_indicationEnable) {
                /* 报警开启才允许触点报警 */
                _contactEnable = !_contactEnable;
                // The row is redrawn first so its check image follows the flag; RefreshItems then
                // updates the other rows that depend on it.
                liContactEnable.Refresh();
                RefreshItems();
            }
        }

        private void liIndicationErrorEnable_OnDrawItem(ucListItem listItem, Graphics g) {
            Rectangle rect = new Rectangle(listItem.ClientRectangle.X, listItem.ClientRectangle.Y,
                listItem.ClientRectangle.Width - 10, listItem.ClientRectangle.Height);
            Font font = listItem.TextFont;
            Brush brush = new SolidBrush(listItem.ForeColor);
            Image img = _indicationEnable ? ImagesManager.List_Checked : ImagesManager.List_UnChecked;
            GraphicsHelper.DrawImageWithDefaultColorKey(g, img,
                new Rectangle
                    (rect.Left + 4, (listItem.Height - img.Height) / 2, img.Width, img.Height),
                new Rectangle(0, 0, img.Width, img.Height));
            Image spinImg = _indicationEnable ? ImagesManager.SpinDown : ImagesManager.SpinUp;
            GraphicsHelper.DrawImageWithDefaultColorKey(g, spinImg,
                new Rectangle
                    (rect.Left + rect.Width - spinImg.Width - 6, (listItem.Height - spinImg.Height) / 2, spinImg.Width, spinImg.Height),
                new Rectangle(0, 0, spinImg.Width, spinImg.Height));
            /* 显示文字 */
            g.DrawString(listItem.HeadText, font, brush,
                new Rectangle(rect.Left + img.Width + 10, rect.Top,
                    rect.Width - img.Width - spinImg.Width - 4, rect.Height), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
        }

        /// <summary>
        /// Indication alarming can be switched only while contact alarming is on and the form's
        /// contact count is above zero. Because the contact toggle in turn needs indication on,
        /// neither flag can be switched on from these two handlers while both are off.
        /// </summary>
        private void liIndicationErrorEnable_Tapped(object sender, EventArgs e) {
            if (_contactEnable && _contactCount > 0) {
                /* 触点监控开启才允许报警功能 */
                _indicationEnable = !_indicationEnable;
                liIndicationEnable.Refresh();
                RefreshItems();
            }
        }

        /// <summary>
        /// 电压类型选项发生变化
        /// </summary>
        private void liVoltageType_OnOptionsSelectedChanged(object sender, EventArgs e) {
            // Index 0 selects 12 V; any other index selects 30 V.
            this._voltageType = liVoltageType.SelectedIndex == 0 ? VoltageType.Voltage12 : VoltageType.Voltage30;
        }

        private void liOutputEnable_OnDrawItem(ucListItem listItem, Graphics g) {
            Rectangle rect = new Rectangle(listItem.ClientRectangle.X, listItem.ClientRectangle.Y,
                listItem.ClientRectangle.Width - 10, listItem.ClientRectangle.Height);
            Font font = listItem.TextFont;
            Brush brush = new SolidBrush(listItem.ForeColor);
            Image img = _analogOutEnable ? ImagesManager.List_Checked : ImagesManager.List_UnChecked;
            GraphicsHelper.DrawImageWithDefaultColorKey(g, img,
                new Rectangle
                    (rect.Left + 4, (listItem.Height - img.Height) / 2, img.Width, img.Height),
                new Rectangle(0, 0, img.Width, img.Height));
            Image spinImg = _analogOutEnable ? ImagesManager.SpinDown : ImagesManager.SpinUp;
            GraphicsHelper.DrawImageWithDefaultColorKey(g, spinImg,
                new Rectangle
                    (rect.Left + rect.Width - spinImg.Width - 6, (listItem.Height - spinImg.Height) / 2, spinImg.Width, spinImg.Height),
                new Rectangle(0, 0, spinImg.Width, spinImg.Height));
            /* 显示文字 */
            g.DrawString(listItem.HeadText, font, brush,
                new Rectangle(rect.Left + img.Width + 10, rect.Top,
                    rect.Width - img.Width - spinImg.Width - 4, rect.Height), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
        }

        /// <summary>
        /// The analog output flag changes only while indication alarming is on, and each accepted
        /// tap redraws this row and then the others.
        /// </summary>
        private void liOutputEnable_Tapped(object sender, EventArgs e) {
            /* 需要先打开报警 */
            if (_indicationEnable) {
                _analogOutEnable = !_analogOutEnable;
                liOutputEnable.Refresh();
                RefreshItems();
            }
        }
    }
}
