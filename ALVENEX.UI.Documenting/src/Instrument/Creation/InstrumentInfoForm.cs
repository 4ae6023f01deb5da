/*
 * Edits one instrument's details in a scrolling list of rows, where each row opens a keypad, a
 * numeric box or an option strip, and stores the result in the instruments table when OK is
 * tapped. The constructor loads the category's defaults and copies either those or the given
 * instrument into private fields. Only then does it build the rows, because the row handlers and
 * ShowValues read those fields. Each edit writes a field and calls ShowValues to refresh the tail
 * text of every row. Save turns the fields into ranges, an error description and category
 * settings, adds or updates the instrument, and in New mode writes the fields back as the next
 * defaults.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using SelreFen.Application.Core;
using ALVENEX.Documenting.DataAccess;
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Serialization.DIInstruments;
using ALVENEX.Documenting.Serialization.DITxFunctions;
using ALVENEX.Documenting.Tools;
using ALVENEX.Documenting.TxFunctions;
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.UI.Documenting.Common;
using ALVENEX.UI.Documenting.Instrument.Profile;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// An instrument's details for its category: name, serial number, input range, its tolerance (one segment over
    /// the range: a fixed part and a part per |t|) and, for an RTD, a thermocouple and a transmitter, what they add.
    /// New starts from the category's saved defaults (its Instrument/Profile class, saved again on OK) and stores a
    /// new instrument; Edit and TaskEdit change the instrument given and store it again. OK gives Instrument.
    /// </summary>
    public class InstrumentInfoForm : ucForm
    {
        private readonly InstrumentCategory category;
        private readonly CreationMode mode;
        private readonly InstrumentProfile profile;
        private readonly string profilePath;
        /// <summary>
        /// Rows are stacked by control count, so the order of the Row and Options calls is the
        /// order on screen.
        /// </summary>
        private ucPanel pnl;
        /// <summary>
        /// liR0, liOutLrv and liOutUrv stay null unless the category adds them; ShowValues checks
        /// for that.
        /// </summary>
        private ucListItem liName, liSN, liLrv, liUrv, liFixed, liPerT, liR0, liOutLrv, liOutUrv;
        private string name, sn;
        /// <summary>
        /// These starting values hold only where nothing overwrites them: ReadProfile and
        /// ReadInstrument set lrv, urv and both output values, and set r0 only for RTDs.
        /// </summary>
        private double lrv, urv, outLrv = 4, outUrv = 20, r0 = 100;
        /// <summary>
        /// Only ReadInstrument changes decimals, so a new instrument always gets 2.
        /// </summary>
        private int decimals = 2;
        private Unit unit = TemperatureUnit.C;
        /// <summary>
        /// Holds one segment from lrv to urv: FixedError is the fixed part and Tolerance is the
        /// part per |t|.
        /// </summary>
        private ToleranceSegmentInfo tolerance;
        private RTDSensorType sensorType;
        private Wire wire = Wire.Three;
        private TCType tcType;
        private CJCType cjcType;
        private TransmitterType transmitterType;
        private HartProcessType hartProcessType;

        /// <summary>
        /// Null until Save stores a new instrument; in Edit it is the instrument passed in, which
        /// Save changes in place.
        /// </summary>
        public TInstrument Instrument { get; private set; }

        public InstrumentInfoForm(InstrumentCategory category, TInstrument instrument, CreationMode mode)
        {
            this.category = category;
            this.mode = mode;
            Instrument = instrument;
            // Loaded in every mode: Save takes Accuracy, the RTD coefficients and the switch set
            // points from it, and writes it back in New mode.
            profile = LoadProfile(category, out profilePath);
            // Without an instrument the fields come from the defaults; otherwise they come from
            // the instrument.
            if (instrument == null)
                ReadProfile();
            else
                ReadInstrument(instrument);
            pnl = new ucPanel() { Location = new Point(0, 55), Size = new Size(540, 425), AutoScroll = true };
            ucToolBar toolBar = new ucToolBar() { Location = new Point(540, 0), TitleButtons = TitleButtons.BackOk };
            // The OK button does not close the form by itself; the handler runs Save first and
            // only then sets DialogResult, so the form closes after Save returns.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += delegate { Save(); DialogResult = DialogResult.OK; };
            ClientSize = new Size(640, 480);
            FormBorderStyle = FormBorderStyle.None;
            Controls.Add(pnl);
            Controls.Add(toolBar);
            Controls.Add(new ucTitleBar() { Location = new Point(0, 0), Title = StringsManager.GetString(EnumDescription.GetEnumDescription(category)) });

            liName = Row("ATC_Task_InstrumentName", delegate { EditText(liName, ref name, false); });
            liSN = Row("ATC_Task_SN", delegate { EditText(liSN, ref sn, true); });
            // Bounds are read when the row is tapped, so LRV can't go above the current URV nor
            // URV below the current LRV; the outer limits are fixed and ignore the unit.
            liLrv = Row("ATC_Task_LRV", delegate { EditNumber(liLrv, ref lrv, -273.15, urv); });
            liUrv = Row("ATC_Task_URV", delegate { EditNumber(liUrv, ref urv, lrv, 3000); });
            // The fixed part is edited through a local copy and then written back. EditNumber has
            // already refreshed the rows before that write-back, so ShowValues runs again to show
            // the new value.
            liFixed = Row("ATC_Task_ToleranceFixed", delegate { double v = tolerance.FixedError; EditNumber(liFixed, ref v, 0, 100); tolerance.FixedError = v; ShowValues(); });
            // The part per |t| is limited to 0 through 1.
            liPerT = Row("ATC_Task_TolerancePerT", delegate { double v = tolerance.Tolerance; EditNumber(liPerT, ref v, 0, 1); tolerance.Tolerance = v; ShowValues(); });
            if (category == InstrumentCategory.RTD)
            {
                // Option indexes are cast straight to the enum, so this works when the enum values
                // run 0, 1, 2 and so on without gaps.
                Options("ATC_Task_SensorType", Enum.GetNames(typeof(RTDSensorType)), (int)sensorType, i => sensorType = (RTDSensorType)i);
                liR0 = Row("ATC_Task_R0", delegate { EditNumber(liR0, ref r0, 1, 10000); });
                // Option 0, shown as 2, is stored as the Wire with value 2; the stored value minus
                // 2 picks the option back.
                Options("ATC_Task_Wires", new string[] { "2", "3", "4" }, (int)wire - 2, i => wire = (Wire)(i + 2));
            }
            else if (category == InstrumentCategory.TC)
            {
                // The letters must follow the order of TCType's values, since index i becomes
                // TCType i; the CJC options below follow the same rule.
                Options("ATC_Task_TCType", new string[] { "K", "R", "S", "B" }, (int)tcType, i => tcType = (TCType)i);
                Options("ATC_Sensor_TCCJCType", new string[] { "Auto", "Fixed" }, (int)cjcType, i => cjcType = (CJCType)i);
            }
            else if (category == InstrumentCategory.Transmitter)
            {
                Options("ATC_Task_TransmitterType", Enum.GetNames(typeof(TransmitterType)), (int)transmitterType, i => transmitterType = (TransmitterType)i);
                Options("ATC_Task_HartProcessType", Enum.GetNames(typeof(HartProcessType)), (int)hartProcessType, i => hartProcessType = (HartProcessType)i);
                // The output limits chain the same way as the input limits, inside 0 to 24.
                liOutLrv = Row("ATC_Task_OutputLRV", delegate { EditNumber(liOutLrv, ref outLrv, 0, outUrv); });
                liOutUrv = Row("ATC_Task_OutputURV", delegate { EditNumber(liOutUrv, ref outUrv, outLrv, 24); });
            }
            // Runs after all rows exist, because it writes into every row that was created.
            ShowValues();
        }

        private void ReadProfile()
        {
            // The default name goes through TaskHelper.GenerateNameIncreasedByNumber; the serial
            // number always starts empty.
            name = TaskHelper.GenerateNameIncreasedByNumber(profile.Name);
            sn = string.Empty;
            lrv = profile.InputLRV;
            urv = profile.InputURV;
            // An unknown unit id falls back to °C.
            unit = Units.GetUnitById(profile.InputUnitId) ?? TemperatureUnit.C;
            outLrv = profile.OutputLRV;
            outUrv = profile.OutputURV;
            // Needs lrv and urv set first, because ToSegment uses them as the ends of the segment
            // and as the span for a span-based tolerance; with no saved tolerance the fixed
            // default text is used.
            tolerance = ToSegment(profile.ToleranceStrs == null || profile.ToleranceStrs.Length == 0 ? "± 0.1 °C" : profile.ToleranceStrs[0], urv - lrv);
            RTDProfile rtd = profile as RTDProfile;
            // Each cast picks up the defaults of its own category; other profile classes leave
            // these fields at their starting values.
            if (rtd != null) { sensorType = rtd.SensorType; r0 = rtd.R0; wire = rtd.RTDWiredType; }
            TCProfile tc = profile as TCProfile;
            if (tc != null) { tcType = tc.TCType; cjcType = tc.CJCType; }
            TransmitterProfile transmitter = profile as TransmitterProfile;
            if (transmitter != null) { transmitterType = transmitter.TransmitterType; hartProcessType = transmitter.TransmitterProcessType; }
        }

        private void ReadInstrument(TInstrument instrument)
        {
            name = instrument.Name;
            sn = instrument.SN;
            lrv = instrument.InputInfo.Lrv;
            urv = instrument.InputInfo.Urv;
            // Only an existing instrument supplies decimals, and it keeps its own unit.
            decimals = instrument.InputInfo.Decimals;
            unit = instrument.InputInfo.Unit;
            outLrv = instrument.OutputInfo.Lrv;
            outUrv = instrument.OutputInfo.Urv;
            // Only the first stored error is read; Save later rebuilds ErrorInfo from this single
            // segment.
            tolerance = ToSegment(instrument.ErrorInfo == null || instrument.ErrorInfo.ErrorDataInfo.Errors.Count == 0
                ? "± 0.1 °C" : instrument.ErrorInfo.ErrorDataInfo.Errors[0].ToString(), urv - lrv);
            RTDInstrument rtd = instrument as RTDInstrument;
            if (rtd != null) { sensorType = rtd.SensorInfo.SensorType; r0 = rtd.SensorInfo.R0; wire = rtd.RTDWiredType; }
            TCInstrument tc = instrument as TCInstrument;
            if (tc != null) { tcType = tc.TCType; cjcType = tc.CJCType; }
            TransmitterInstrument transmitter = instrument as TransmitterInstrument;
            if (transmitter != null) { transmitterType = transmitter.TransmitterType; hartProcessType = transmitter.HartProcessType; }
        }

        /// <summary>
        /// The segment of a stored tolerance text: an absolute one is all fixed, one of the reading has both parts,
        /// one of the span becomes its fixed share of span.
        /// </summary>
        private ToleranceSegmentInfo ToSegment(string text, double span)
        {
            // Parses the text with the same helper that Save uses, so a text made by ToleranceText
            // comes back as one error.
            TBaseError error = TErrorHelper.ConvertErrorStrToBaseError(new string[] { text })[0];
            double fix = error.Tolerance, perT = 0;
            // For example, a span error of 0.5 over lrv 0 and urv 200 gives a fix of 0.5 / 100 *
            // 200 = 1 and no part per |t|; any other kind of error keeps its Tolerance as the
            // fixed part.
            if (error is TReadingError) { fix = ((TReadingError)error).FixValue; perT = error.Tolerance; }
            else if (error is TSpanError) fix = error.Tolerance / 100 * span;
            // The segment covers the current lrv to urv; Save resets its ends in case the range
            // has changed since.
            return new ToleranceSegmentInfo(lrv, urv, fix, perT);
        }

        private string ToleranceText()
        {
            // With no part per |t| the text is absolute, such as ± 0.2 °C; otherwise a fixed part
            // of 0.15 and 0.002 per |t| give ± (0.15+0.002*|t|) °C.
            if (tolerance.Tolerance == 0)
                return string.Format("± {0} {1}", tolerance.FixedError, unit.Name);
            return string.Format("± ({0}+{1}*|t|) {2}", tolerance.FixedError, tolerance.Tolerance, unit.Name);
        }

        private void ShowValues()
        {
            liName.TailText = name;
            liSN.TailText = sn;
            liLrv.TailText = string.Format("{0} {1}", lrv, unit.Name);
            liUrv.TailText = string.Format("{0} {1}", urv, unit.Name);
            // The fixed row shows the whole tolerance text, while the per-|t| row shows only its
            // coefficient.
            liFixed.TailText = ToleranceText();
            liPerT.TailText = tolerance.Tolerance.ToString();
            if (liR0 != null) liR0.TailText = r0 + " Ω";
            // liOutUrv is created together with liOutLrv, so one null check covers both.
            if (liOutLrv != null) { liOutLrv.TailText = outLrv + " mA"; liOutUrv.TailText = outUrv + " mA"; }
        }

        private ucListItem Row(string keyword, EventHandler tapped)
        {
            ucListItem item = new ucListItem() { Size = new Size(530, 55), HeadText = StringsManager.GetString(keyword), Border = true, ItemStyle = ListItemStyle.Next };
            item.Tapped += tapped;
            // The y position is the number of controls already in the panel times 55, so the third
            // row lands at 110; Row and Options share this count.
            item.Location = new Point(5, pnl.Controls.Count * 55);
            pnl.Controls.Add(item);
            return item;
        }

        private void Options(string keyword, string[] texts, int selected, Action<int> changed)
        {
            ucListOptionsItem item = new ucListOptionsItem()
            {
                Size = new Size(530, 55),
                Border = true,
                HeadText = StringsManager.GetString(keyword),
                OptionCount = texts.Length,
                OptionsTexts = texts,
                SelectedIndex = selected,
                Location = new Point(5, pnl.Controls.Count * 55)
            };
            // The closure writes the chosen index back through changed; no ShowValues call
            // follows, because no tail text depends on these options.
            item.OnOptionsSelectedChanged += delegate { changed(item.SelectedIndex); };
            pnl.Controls.Add(item);
        }

        private void EditText(ucListItem item, ref string value, bool emptyable)
        {
            using (KeypadBox key = new KeypadBox())
            {
                key.Title = item.HeadText;
                // A null value opens an empty pad; text is limited to 16 characters, and emptyable
                // decides whether empty text is accepted.
                key.PadText = value ?? string.Empty;
                key.MaxLength = 16;
                key.IsEmptyable = emptyable;
                // On cancel the value stays as it was; the rows are refreshed either way.
                if (key.ShowDialog() == DialogResult.OK)
                    value = key.PadText;
            }
            ShowValues();
        }

        /// <summary>
        /// NumericBox refuses a value outside low to high.
        /// </summary>
        private void EditNumber(ucListItem item, ref double value, double low, double high)
        {
            using (NumericBox box = new NumericBox())
            {
                box.Title = item.HeadText;
                // Three decimals are allowed whatever the instrument's own decimals are.
                box.Decimals = 3;
                box.LowLimit = low;
                box.HighLimit = high;
                // The limits are also shown as a hint, such as (0~24).
                box.Message = string.Format("({0}~{1})", low, high);
                box.Value = value;
                box.TextSelected = true;
                if (box.ShowDialog() == DialogResult.OK)
                    value = box.Value;
            }
            ShowValues();
        }

        private void Save()
        {
            // A switch gets a switch-type input and every other category gets a temperature input;
            // the range takes its decimals and unit from the fields.
            TRange input = new TRange(category == InstrumentCategory.Switch ? IOType.Switch : IOType.Temperature, lrv, urv, decimals, 6, 0.1, unit);
            // Only a transmitter has a separate current output; for any other category the output
            // is the same object as the input.
            TRange output = category == InstrumentCategory.Transmitter
                ? new TRange(IOType.Current, outLrv, outUrv, 3, 6, 0.001, ElectricUnit.mA) : input;
            // The ends of the segment follow the range, in case LRV or URV changed after the
            // segment was built.
            tolerance.Low = lrv;
            tolerance.High = urv;
            // The stored error comes from ToleranceText, the same text that ToSegment parses when
            // the instrument is opened again.
            TErrorDataInfo errorData = new TErrorDataInfo(ErrorMode.Input, TErrorHelper.ConvertErrorStrToBaseError(new string[] { ToleranceText() }));
            TInstrument instrument = Instrument;
            // Only the New path builds a stored instrument. Its class is chosen by category, and
            // the fields set here are not touched again by later edits.
            if (instrument == null)
            {
                DIInstrument di = NewStoredForm();
                di.Id = Guid.NewGuid();
                di.Category = category;
                di.InputInfo = input;
                di.OutputInfo = output;
                di.XferFunction = new DIXferFunction(XferFunType.Linear);
                di.Accuracy = profile.Accuracy;
                di.CreateTime = di.UpdateTime = DateTime.Now;
                di.CreationFlag = CreationFlag.Local;
                di.Resolution = 0.1;
                instrument = di;
            }
            instrument.Name = name;
            instrument.SN = sn ?? string.Empty;
            // The input range is replaced only when lrv or urv differ, so an edited instrument
            // otherwise keeps its own decimals, unit and other range settings; the output range
            // follows the same rule.
            if (instrument.InputInfo == null || instrument.InputInfo.Lrv != lrv || instrument.InputInfo.Urv != urv)
                instrument.InputInfo = input;
            if (instrument.OutputInfo == null || instrument.OutputInfo.Lrv != output.Lrv || instrument.OutputInfo.Urv != output.Urv)
                instrument.OutputInfo = output;
            // Built after the ranges are settled, so the error info sees the ranges and transfer
            // function the instrument ends up with.
            instrument.ErrorInfo = new TErrorInfo(errorData, instrument.InputInfo, instrument.OutputInfo, instrument.XferFunction);
            instrument.UpdateTime = DateTime.Now;
            ApplyCategory(instrument);
            // Tests the property, not the local, so a new instrument is added and an existing one
            // is updated.
            if (Instrument == null)
                TableInstruments.Add(instrument);
            else
                TableInstruments.Update(instrument);
            Instrument = instrument;
            // Edit and TaskEdit never change the category defaults.
            if (mode == CreationMode.New)
                SaveProfile();
        }

        private void ApplyCategory(TInstrument instrument)
        {
            RTDInstrument rtd = instrument as RTDInstrument;
            if (rtd != null)
            {
                // The sensor info is rebuilt on each save; its A, B and C come from the RTD
                // profile, or are 0 when the profile isn't one.
                rtd.SensorInfo = new DIRTDSensorInfo() { Name = sensorType.GetEnumDescription(), SensorType = sensorType, R0 = r0, A = RTDCoefficientA, B = RTDCoefficientB, C = RTDCoefficientC };
                rtd.RTDWiredType = wire;
            }
            TCInstrument tc = instrument as TCInstrument;
            if (tc != null) { tc.TCType = tcType; tc.CJCType = cjcType; }
            TransmitterInstrument transmitter = instrument as TransmitterInstrument;
            if (transmitter != null) { transmitter.TransmitterType = transmitterType; transmitter.HartProcessType = hartProcessType; }
            // A new switch takes its set point and the range its contact is searched in from the switch defaults.
            SwitchInstrument sw = instrument as SwitchInstrument;
            SwitchProfile swProfile = profile as SwitchProfile;
            // The defaults are copied only when the upper set point isn't above the lower one, so
            // a switch with a usable range keeps it.
            if (sw != null && swProfile != null && sw.SetpointUpper <= sw.SetpointLower)
            {
                sw.SwitchType = swProfile.SwitchType;
                sw.SetPoint = swProfile.SetPoint;
                sw.SetpointLower = swProfile.SetpointLower;
                sw.SetpointUpper = swProfile.SetpointUpper;
            }
        }

        private double RTDCoefficientA { get { RTDProfile p = profile as RTDProfile; return p == null ? 0 : p.A; } }
        private double RTDCoefficientB { get { RTDProfile p = profile as RTDProfile; return p == null ? 0 : p.B; } }
        private double RTDCoefficientC { get { RTDProfile p = profile as RTDProfile; return p == null ? 0 : p.C; } }

        /// <summary>
        /// The category's defaults become what was entered, for the next new instrument.
        /// </summary>
        private void SaveProfile()
        {
            profile.Name = name;
            profile.InputLRV = lrv;
            profile.InputURV = urv;
            // For any category but a transmitter, the saved output range mirrors the input range,
            // as Save does.
            profile.OutputLRV = category == InstrumentCategory.Transmitter ? outLrv : lrv;
            profile.OutputURV = category == InstrumentCategory.Transmitter ? outUrv : urv;
            // Both saved lists hold the single text that ReadProfile will parse next time.
            profile.ToleranceStrs = profile.DisplayToleranceStrs = new string[] { ToleranceText() };
            RTDProfile rtd = profile as RTDProfile;
            if (rtd != null) { rtd.SensorType = sensorType; rtd.R0 = r0; rtd.RTDWiredType = wire; }
            TCProfile tc = profile as TCProfile;
            if (tc != null) { tc.TCType = tcType; tc.CJCType = cjcType; }
            TransmitterProfile transmitter = profile as TransmitterProfile;
            if (transmitter != null) { transmitter.TransmitterType = transmitterType; transmitter.TransmitterProcessType = hartProcessType; }
            // The file at profilePath is overwritten with the whole profile as JSON.
            using (StreamWriter writer = new StreamWriter(profilePath))
                new JsonSerializer().Serialize(writer, profile);
        }

        private DIInstrument NewStoredForm()
        {
            // Any category not listed, such as None, gets the RTD dial gauge form, matching the
            // default in LoadProfile.
            switch (category)
            {
                case InstrumentCategory.RTD: return new DIInstrumentRTD();
                case InstrumentCategory.TC: return new DIInstrumentTC();
                case InstrumentCategory.Thermister: return new DIInstrumentThermistor();
                case InstrumentCategory.Transmitter: return new DIInstrumentTransmitter();
                case InstrumentCategory.Liquid: return new DIInstrumentGauge();
                case InstrumentCategory.Bimetal: return new DIInstrumentBimetallicThermometer();
                case InstrumentCategory.Digital: return new DIInstrumentDigitGauge();
                case InstrumentCategory.Surface: return new DIInstrumentSurface();
                case InstrumentCategory.Switch: return new DIInstrumentSwitch();
                case InstrumentCategory.Filled: return new DIInstrumentFilledSystemThermometer();
                case InstrumentCategory.TemController: return new DIInstrumentTemperatureController();
                case InstrumentCategory.TransformerWind: return new DIInstrumentThermometersForTransformerWindings();
                case InstrumentCategory.DoubleContactSwitch: return new DIIstrumentDoubleContactSwitch();
                default: return new DIInstrumentRTDDialGauge();
            }
        }

        /// <summary>
        /// The category's saved defaults, or the profile's own defaults when none are saved yet.
        /// </summary>
        private static InstrumentProfile LoadProfile(InstrumentCategory category, out string path)
        {
            InstrumentProfile profile;
            switch (category)
            {
                case InstrumentCategory.RTD: profile = new RTDProfile(); path = RTDProfile.FILEPATH; break;
                case InstrumentCategory.TC: profile = new TCProfile(); path = TCProfile.FILEPATH; break;
                case InstrumentCategory.Thermister: profile = new ThermistorProfile(); path = ThermistorProfile.FILEPATH; break;
                case InstrumentCategory.Transmitter: profile = new TransmitterProfile(); path = TransmitterProfile.FILEPATH; break;
                case InstrumentCategory.Liquid: profile = new LiquidInGlassThermometerProfile(); path = LiquidInGlassThermometerProfile.FILEPATH; break;
                case InstrumentCategory.Bimetal: profile = new BimetallicThermometerProfile(); path = BimetallicThermometerProfile.FILEPATH; break;
                case InstrumentCategory.Digital: profile = new DigitalThermometerProfile(); path = DigitalThermometerProfile.FILEPATH; break;
                case InstrumentCategory.Surface: profile = new SurfaceThermometerProfile(); path = SurfaceThermometerProfile.FILEPATH; break;
                case InstrumentCategory.Switch: profile = new SwitchProfile(); path = SwitchProfile.FILEPATH; break;
                case InstrumentCategory.Filled: profile = new FilledSystemThermometerProfile(); path = FilledSystemThermometerProfile.FILEPATH; break;
                case InstrumentCategory.TemController: profile = new TemperatureControllerProfile(); path = TemperatureControllerProfile.FILEPATH; break;
                case InstrumentCategory.TransformerWind: profile = new ThermometersForTransformerWindingsProfile(); path = ThermometersForTransformerWindingsProfile.FILEPATH; break;
                case InstrumentCategory.DoubleContactSwitch: profile = new DoubleContactSwitchProfile(); path = DoubleContactSwitchProfile.FILEPATH; break;
                default: profile = new RTDDialGaugeProfile(); path = RTDDialGaugeProfile.FILEPATH; break;
            }
            // The JSON is read as the category's concrete class, so its extra fields load too;
            // without a file, or when the serializer returns null, the fresh profile's own
            // defaults stand.
            if (File.Exists(path))
                using (StreamReader reader = new StreamReader(path))
                    profile = (InstrumentProfile)new JsonSerializer().Deserialize(reader, profile.GetType()) ?? profile;
            return profile;
        }
    }
}
