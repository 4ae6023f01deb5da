/*
 * Controller-related SCPI command handlers. Each static method takes a parsed CommandInfo and
 * reads positional values from ParamInfo. A query formats a comma-separated reply and writes it to
 * ScpiListener's output buffer. A setter converts and range-checks its input, then pushes the
 * result to the shared Controller.Entity. Setters that validate report bad input by queuing an
 * ExecutionError with AddMessageToErrorQueue and returning false. Most option setters copy the
 * current CtrlOptions into a new ControlOptions, change one field and hand the copy to
 * SetControlParams, so nothing changes unless the call is reached. Temperatures arrive with a unit
 * id and are converted to Celsius; replies append the controller unit id, or the Celsius id for
 * feature limits.
 */
namespace ALVENEX.SCPI
{
    using ALVENEX.Apps.AppBase;
    using ALVENEX.Communication;
    using ALVENEX.Core;
    using ALVENEX.Core.Module;
    using ALVENEX.Core.Settings;
    using ALVENEX.FieldBus.HART;
    using ALVENEX.Module.Controller;
    using ALVENEX.Module.Electric;
    using ALVENEX.Wlan;
    using System;
    using System.Media;
    using System.Windows.Forms;
    using SelreFen.Application.Core;
    using SelreFen.Comm;
    using SelreFen.IO.Profile;
    using SelreFen.OS;
    using SelreFen.Protocols;
    using SelreFen.Protocols.SCPI;

    public partial class SCPICommand
    {
        #region Controller

        /// <summary>
        /// Handles a target given as value and unit id. The value is converted to Celsius and then
        /// into the controller's own unit, and the result must lie within
        /// SetpointLower..SetpointUpper, the bounds GetControllerSetpointLimits reports;
        /// SetTargetValue checks LRV..URV instead. Example: 212 sent in a Fahrenheit unit becomes
        /// 100 Celsius, stored as 100 when the controller runs in Celsius.
        /// </summary>
        private static bool SetTargetTemperature(CommandInfo commandInfo)
        {
            // NaN marks "not parsed". Any exception in the try leaves it NaN, and the check below
            // turns that into an error. If only the unit fails to parse, unitId keeps the Celsius
            // id.
            float targetTemp = float.NaN;
            int unitId = TemperatureUnit.C.Id;

            try
            {
                targetTemp = float.Parse(commandInfo.ParamInfo[0].Value);
                unitId = int.Parse(commandInfo.ParamInfo[1].Value);
            }
            catch
            {

            }

            // float.Parse can return NaN or infinity for the culture's NaN and infinity symbols,
            // so both are rejected along with the unparsed case.
            if (float.IsNaN(targetTemp) || float.IsInfinity(targetTemp))
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);

                return false;
            }

            // Parse returns null for an unknown id, which is checked before any conversion uses
            // the unit.
            TemperatureUnit tu = TemperatureUnit.Parse(unitId);
            if (tu == null)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);

                return false;
            }

            float targetCelsius = TemperatureUnit.ConvertToCelsius(targetTemp, tu);
            float targetValue = TemperatureUnit.ConvertFromCelsius(targetCelsius, ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit);

            // Both sides are in the controller's unit, because targetValue has already been
            // converted into it.
            if (targetValue < ALVENEX.Module.Controller.Controller.Entity.SetpointLower ||
                targetValue > ALVENEX.Module.Controller.Controller.Entity.SetpointUpper)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);

                return false;
            }

            return ALVENEX.Module.Controller.Controller.Entity.SetTargetValue(targetValue);
        }

        /// <summary>
        /// Reply is "target,unitId". The target is the entity's preformatted text, in the
        /// controller unit.
        /// </summary>
        private static bool GetTargetTemperature(CommandInfo commandInfo)
        {
            string text = string.Format("{0},{1}",
                ALVENEX.Module.Controller.Controller.Entity.TargetValueText,
                ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit.Id);
            ScpiListener.Entity.WriteToOutBuffer(text);

            return true;
        }

        private static bool SetManualStatus(CommandInfo commandInfo)
        {
            // The seventh value, heatingPiecePwm, is optional and defaults to 0. The other six are required,
            // and a missing one throws into the catch block.
            float extHeating = float.NaN, intHeating = float.NaN, propellerSpeed = float.NaN, blowerSpeed = float.NaN, fanSpeed = float.NaN, compressorFrequency = float.NaN, heatingPiecePwm = 0;
            try
            {
                extHeating = float.Parse(commandInfo.ParamInfo[0].Value);
                intHeating = float.Parse(commandInfo.ParamInfo[1].Value);
                propellerSpeed = float.Parse(commandInfo.ParamInfo[2].Value);
                blowerSpeed = float.Parse(commandInfo.ParamInfo[3].Value);
                fanSpeed = float.Parse(commandInfo.ParamInfo[4].Value);
                compressorFrequency = float.Parse(commandInfo.ParamInfo[5].Value);

                // An empty seventh entry counts as absent, so a trailing empty field does not make
                // the command fail.
                if (commandInfo.ParamInfo.Length > 6 && !string.IsNullOrEmpty(commandInfo.ParamInfo[6].Value))
                {
                    heatingPiecePwm = float.Parse(commandInfo.ParamInfo[6].Value);
                }
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);

                return false;
            }

            // Because float.Parse accepts NaN and infinity symbols, every value, including the
            // optional seventh, is checked for finiteness before anything reaches the controller.
            if (!IsFiniteParam(extHeating) || !IsFiniteParam(intHeating) || !IsFiniteParam(propellerSpeed) ||
                !IsFiniteParam(blowerSpeed) || !IsFiniteParam(fanSpeed) || !IsFiniteParam(compressorFrequency) || !IsFiniteParam(heatingPiecePwm))
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);

                return false;
            }

            return ALVENEX.Module.Controller.Controller.Entity.SetManualControl(extHeating, intHeating, propellerSpeed, blowerSpeed, fanSpeed, compressorFrequency, heatingPiecePwm);
        }

        /// <summary>
        /// Shared finiteness test used by SetManualStatus and SetTargetValue.
        /// </summary>
        private static bool IsFiniteParam(float value)
        {
            return !float.IsNaN(value) && !float.IsInfinity(value);
        }

        /// <summary>
        /// Parses kp, ki and kd and applies them with ControlStatus.SemiAutoControl. Only kd is
        /// converted, as a temperature difference from the controller unit to Celsius; kp and ki
        /// pass through unchanged. A missing or unparseable value queues InvalidParameterValue.
        /// </summary>
        private static bool SetSemiAutoStatus(CommandInfo commandInfo)
        {
            float kp = float.NaN, ki = float.NaN, kd = float.NaN;
            try
            {
                kp = float.Parse(commandInfo.ParamInfo[0].Value);
                ki = float.Parse(commandInfo.ParamInfo[1].Value);
                kd = float.Parse(commandInfo.ParamInfo[2].Value);
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);

                return false;
            }

            return ALVENEX.Module.Controller.Controller.Entity.SetAutoControlParam(new AutoControlParams(ControlStatus.SemiAutoControl, kp, ki, TemperatureUnit.ConvertDiffToCelsius(kd, ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit)));
        }

        /// <summary>
        /// Sets a target bounded by LRV..URV and optionally a slew rate. Params: 0 target, 1 unit
        /// id, 2 slew mode (may be empty), 3 slew value. An entry for index 2 must exist, because
        /// it is read unguarded and a missing one lands in the catch. Mode 1 takes an absolute rate
        /// per minute in the given unit; any other mode byte takes a percentage of the feature's
        /// rate span.
        /// </summary>
        private static bool SetTargetValue(CommandInfo commandInfo)
        {
            float targetValue = float.NaN;
            // Starts from the current per-second slew, so an empty mode leaves the controller's
            // slew as it is.
            double slew = ALVENEX.Module.Controller.Controller.Entity.CtrlOptions.SlewRateCelsiusPerSeconds;
            int unitId = TemperatureUnit.C.Id;
            TemperatureUnit unit = TemperatureUnit.C;
            try
            {
                targetValue = float.Parse(commandInfo.ParamInfo[0].Value);
                unitId = int.Parse(commandInfo.ParamInfo[1].Value);
                unit = TemperatureUnit.Parse(unitId);
                if (!string.IsNullOrEmpty(commandInfo.ParamInfo[2].Value))
                {
                    var slewMode = Byte.Parse(commandInfo.ParamInfo[2].Value);
                    if (slewMode == 1)
                    {
                        // The rate is converted as a difference, checked in Celsius against
                        // MinControlSpeed..MaxControlSpeed, then divided by 60 for the per-second
                        // field. Example: 6 per minute becomes 0.1 per second.
                        double tempSlew = double.Parse(commandInfo.ParamInfo[3].Value);
                        double tempCelsiusSlew = TemperatureUnit.ConvertDiffToCelsius(tempSlew, unit);
                        if (tempCelsiusSlew < ALVENEX.Module.Controller.Controller.Entity.MinControlSpeed ||
                            tempCelsiusSlew > ALVENEX.Module.Controller.Controller.Entity.MaxControlSpeed)
                        {
                            AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                            return false;
                        }
                        slew = tempCelsiusSlew / 60;
                    }
                    else
                    {
                        // Percent outside 0..100 is rejected.
                        float tempSlew = float.Parse(commandInfo.ParamInfo[3].Value);
                        if (tempSlew < 0.0f || tempSlew > 100.0f)
                        {
                            AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                            return false;
                        }
                        // Percent maps linearly onto MinControlRate..MaxControlRate and is then
                        // divided by 60. Example with Min 1 and Max 11: 50 % gives 1 + 10 * 0.5 =
                        // 6 per minute, stored as 0.1 per second.
                        slew = (ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.MinControlRate + (ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.MaxControlRate - ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.MinControlRate) * tempSlew / 100.0f) / 60;
                    }
                    // The new slew is written straight to CtrlOptions, not through
                    // SetControlParams. SystemSettings.SlewRateLimit is refreshed from the feature
                    // at the same time.
                    ALVENEX.Module.Controller.Controller.Entity.CtrlOptions.SlewRateCelsiusPerSeconds = slew;
                    SystemSettings.SlewRateLimit = ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.SlewRateLimit;
                }
                else
                {
                    slew = ALVENEX.Module.Controller.Controller.Entity.CtrlOptions.SlewRateCelsiusPerSeconds;
                }

            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);

                return false;
            }
            // unit is null here when the id was unknown to TemperatureUnit.Parse.
            if (!IsFiniteParam(targetValue) || unit == null)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);

                return false;
            }

            // As in SetTargetTemperature, the target goes to Celsius and then into the controller
            // unit. The finiteness test on the result guards the conversion's output, not just the
            // input.
            float targetCelsius = TemperatureUnit.ConvertToCelsius(targetValue, unit);
            float targetInUnit = TemperatureUnit.ConvertFromCelsius(targetCelsius, ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit);

            if (!IsFiniteParam(targetInUnit) ||
                targetInUnit < Convert.ToDouble(ALVENEX.Module.Controller.Controller.Entity.LRV) ||
                targetInUnit > Convert.ToDouble(ALVENEX.Module.Controller.Controller.Entity.URV))
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);

                return false;
            }

            // Unlike SetTargetTemperature, this path does not consult SetpointLower/SetpointUpper;
            // only the LRV..URV check above bounds the value.
            return ALVENEX.Module.Controller.Controller.Entity.SetTargetValueWithoutLimit(targetInUnit, slew);
        }

        /// <summary>
        /// The command's parameters are ignored; the result is whatever SetMeasure returns.
        /// </summary>
        private static bool SetMeasureStatus(CommandInfo commandInfo)
        {
            return ALVENEX.Module.Controller.Controller.Entity.SetMeasure();
        }

        /// <summary>
        /// Reply is the numeric value of the Status enum.
        /// </summary>
        private static bool GetControllerStatus(CommandInfo commandInfo)
        {
            string text = string.Format("{0}",
                (int)ALVENEX.Module.Controller.Controller.Entity.Status);
            ScpiListener.Entity.WriteToOutBuffer(text);

            return true;
        }

        /// <summary>
        /// Reads the command header's numeric suffix, not a parameter. Suffix 1 enables and any
        /// other value disables; the handler reports success either way.
        /// </summary>
        private static bool SetControllerSemiAutoVisible(CommandInfo commandInfo)
        {
            bool on = commandInfo.NumericSuffix[0] == 1 ? true : false;
            ALVENEX.Module.Controller.Controller.Entity.CtrlOptions.SetSemiAutoControl(on);

            return true;
        }

        /// <summary>
        /// Convert.ToByte throws for non-numeric text or values outside 0..255, and with no catch
        /// here the exception leaves this handler.
        /// </summary>
        private static bool SetTestMode(CommandInfo commandInfo)
        {
            byte mode = Convert.ToByte(commandInfo.ParamInfo[0].Value);

            return Electricity.Commands.SetTestMode(mode);
        }

        /// <summary>
        /// Reply has eleven fields: unit id, stability tolerance, dwell minutes, target tolerance,
        /// slew as percent, slew per minute, limits enabled (1/0), lower, upper, temperature
        /// reference, cooling mode. Fields 0–9 line up with SetControllerOptions' parameters,
        /// except that the setter takes a rate type at 4 where this reply gives the percent.
        /// </summary>
        private static bool GetControllerOptions(CommandInfo commandInfo)
        {
            int decimals = ALVENEX.Module.Controller.Controller.Entity.Decimals;
            var options = ALVENEX.Module.Controller.Controller.Entity.CtrlOptions;
            string text = string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}",
                ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit.Id,
                options.StabilityTolerance,
                options.StabilizationDwellMinutes,
                options.TargetTolerance,
                (options.SlewRatePerMintue - ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.MinControlRate) * 100 / (ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.MaxControlRate - ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.MinControlRate),
                options.SlewRatePerMintue,
                options.SetpointLimits.Enabled ? "1" : "0",
                options.SetpointLimits.Lower,
                options.SetpointLimits.Upper,
                (int)ALVENEX.Module.Controller.Controller.Entity.TempReference,
                options.CoolingMode);
            ScpiListener.Entity.WriteToOutBuffer(text);

            return true;
        }

        /// <summary>
        /// Applies a whole option set from ten positional params. Range failures queue
        /// InvalidParameterRepresentation. Anything thrown, such as a missing index or bad number,
        /// lands in the outer catch as InvalidParameterValue. All edits go into a copy of
        /// CtrlOptions, so nothing is applied unless every check passes.
        /// </summary>
        private static bool SetControllerOptions(CommandInfo commandInfo)
        {
            try
            {
                int unitId = int.Parse(commandInfo.ParamInfo[0].Value);
                TemperatureUnit unit = TemperatureUnit.Parse(unitId);
                ControlOptions options = new ControlOptions(ALVENEX.Module.Controller.Controller.Entity.CtrlOptions);
                // Tolerances are temperature differences, so they go through ConvertDiffToCelsius
                // and are compared in Celsius against the feature limits. Dwell is plain minutes,
                // bounded 1 to 120 inclusive.
                options.StabilityToleranceCelsius = TemperatureUnit.ConvertDiffToCelsius(float.Parse(commandInfo.ParamInfo[1].Value), unit);
                options.StabilizationDwellMinutes = float.Parse(commandInfo.ParamInfo[2].Value);
                options.TargetToleranceCelsius = TemperatureUnit.ConvertDiffToCelsius(float.Parse(commandInfo.ParamInfo[3].Value), unit);
                if (options.StabilityToleranceCelsius < ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.StabilityLowLimit ||
                    options.StabilityToleranceCelsius > ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.StabilityHightLimit ||
                    options.StabilizationDwellMinutes < 1 || options.StabilizationDwellMinutes > 120 ||
                    options.TargetToleranceCelsius < ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.TargetToleranceLowerLimit ||
                    options.TargetToleranceCelsius > ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.TargetToleranceUpperLimit || unit == null)
                {
                    AddMessageToErrorQueue(ExecutionError.InvalidParameterRepresentation, commandInfo);

                    return false;
                }

                // Rate type 1 means an absolute per-minute rate in the given unit; any other byte
                // means a percentage.
                byte ratetype = Byte.Parse(commandInfo.ParamInfo[4].Value);
                if (ratetype == 1)
                {
                    options.SlewRatePerMintue = TemperatureUnit.ConvertDiffToCelsius(float.Parse(commandInfo.ParamInfo[5].Value), unit);
                    // A converted rate of exactly 100 skips the speed range check.
                    // SetControlSlewMax stores this value, and so does SetControlSlewPercent for
                    // inputs above 100 %.
                    if (options.SlewRatePerMintue != 100)
                    {
                        if (options.SlewRatePerMintue < ALVENEX.Module.Controller.Controller.Entity.MinControlSpeed ||
                            options.SlewRatePerMintue > ALVENEX.Module.Controller.Controller.Entity.MaxControlSpeed)
                        {
                            AddMessageToErrorQueue(ExecutionError.InvalidParameterRepresentation, commandInfo);

                            return false;
                        }
                    }
                }
                else
                {
                    float rate = float.Parse(commandInfo.ParamInfo[5].Value);
                    // A value outside 0..100 is rejected unless it lies strictly between 1004 and
                    // 1005. Such a value still goes through the same linear mapping below.
                    if (rate < 0.0 || rate > 100.0f)
                    {
                        if(!(rate < 1005 && rate > 1004))
                        {
                            AddMessageToErrorQueue(ExecutionError.InvalidParameterRepresentation, commandInfo);
                            return false;
                        }
                    }
                    options.SlewRatePerMintue = ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.MinControlRate +
                        (ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.MaxControlRate - ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.MinControlRate) * rate / 100;
                }

                bool enable = false;
                // Exact, case-sensitive match on "1" or "ON"; anything else leaves the limits
                // disabled.
                if (commandInfo.ParamInfo[6].Value == "1" || commandInfo.ParamInfo[6].Value == "ON")
                {
                    enable = true;
                }
                SetpointLimits setpointLimits = new SetpointLimits();
                setpointLimits.Enabled = enable;
                // Limits are stored as sent, without unit conversion, and bounded only by the
                // feature's no-limit values. Unlike SetSetpointLimits, Lower < Upper is not
                // required here.
                setpointLimits.Lower = float.Parse(commandInfo.ParamInfo[7].Value);
                setpointLimits.Upper = float.Parse(commandInfo.ParamInfo[8].Value);
                if (setpointLimits.Lower < ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.SetpointLowerNoLimit ||
                    setpointLimits.Upper > ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.SetpointUpperNoLimit)
                {
                    AddMessageToErrorQueue(ExecutionError.InvalidParameterRepresentation, commandInfo);

                    return false;
                }
                options.SetpointLimits = setpointLimits;

                TemperatureReference tr = (TemperatureReference)int.Parse(commandInfo.ParamInfo[9].Value);

                // && short-circuits, so the reference is applied only if SetControlParams
                // succeeded. The result is true only when both calls succeed.
                return ALVENEX.Module.Controller.Controller.Entity.SetControlParams(options) &&
                    ALVENEX.Module.Controller.Controller.Entity.SetControlTemperatureReference(tr);
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);

                return false;
            }
        }

        /// <summary>
        /// The range check uses the number as sent; conversion to Celsius happens after it. Only
        /// StabilityToleranceCelsius is replaced in the copied options.
        /// </summary>
        private static bool SetControllerStabilityTolerance(CommandInfo commandInfo)
        {
            try
            {
                double tolerance = double.Parse(commandInfo.ParamInfo[0].Value); ;
                if (tolerance > ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.StabilityHightLimit ||
                    tolerance < ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.StabilityLowLimit)
                {
                    AddMessageToErrorQueue(ExecutionError.InvalidParameterRepresentation, commandInfo);

                    return false;
                }

                int unitId = int.Parse(commandInfo.ParamInfo[1].Value);
                TemperatureUnit unit = TemperatureUnit.Parse(unitId);
                ControlOptions options = new ControlOptions(ALVENEX.Module.Controller.Controller.Entity.CtrlOptions);
                options.StabilityToleranceCelsius = TemperatureUnit.ConvertDiffToCelsius(tolerance, unit);
                ALVENEX.Module.Controller.Controller.Entity.SetControlParams(options);

                return true;
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);

                return false;
            }
        }

        /// <summary>
        /// Reply is the tolerance, rounded to the entity's Decimals, plus the controller unit id.
        /// </summary>
        private static bool GetStabilityTolerance(CommandInfo commandInfo)
        {
            string text = string.Format("{0},{1}",
                Math.Round(ALVENEX.Module.Controller.Controller.Entity.CtrlOptions.StabilityTolerance, ALVENEX.Module.Controller.Controller.Entity.Decimals),
                ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit.Id);
            ScpiListener.Entity.WriteToOutBuffer(text);

            return true;
        }

        /// <summary>
        /// These limits are tagged with the Celsius id because SetControllerOptions compares them
        /// against Celsius-converted tolerances.
        /// </summary>
        private static bool GetStabilityToleranceLimit(CommandInfo commandInfo)
        {
            string text = string.Format("{0},{1},{2}",
                Math.Round(ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.StabilityLowLimit, ALVENEX.Module.Controller.Controller.Entity.Decimals),
                Math.Round(ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.StabilityHightLimit, ALVENEX.Module.Controller.Controller.Entity.Decimals),
                TemperatureUnit.C.Id);
            ScpiListener.Entity.WriteToOutBuffer(text);

            return true;
        }

        /// <summary>
        /// Dwell is in minutes and carries no temperature unit, so no unit id is appended.
        /// </summary>
        private static bool GetDwellMinutes(CommandInfo commandInfo)
        {
            string text = string.Format("{0}",
                ALVENEX.Module.Controller.Controller.Entity.CtrlOptions.StabilizationDwellMinutes);
            ScpiListener.Entity.WriteToOutBuffer(text);

            return true;
        }

        /// <summary>
        /// Accepts 1 to 120 minutes inclusive, the same bounds SetControllerOptions uses.
        /// </summary>
        private static bool SetDwellMinutes(CommandInfo commandInfo)
        {
            try
            {
                float dwellMinutes = float.Parse(commandInfo.ParamInfo[0].Value);
                // NaN must be tested explicitly, because every comparison with NaN is false and
                // NaN would slip past both bounds. Infinity fails the range test on its own.
                if (float.IsNaN(dwellMinutes) || dwellMinutes < 1 || dwellMinutes > 120)
                {
                    AddMessageToErrorQueue(ExecutionError.InvalidParameterRepresentation, commandInfo);

                    return false;
                }

                ControlOptions options = new ControlOptions(ALVENEX.Module.Controller.Controller.Entity.CtrlOptions);
                options.StabilizationDwellMinutes = dwellMinutes;

                return ALVENEX.Module.Controller.Controller.Entity.SetControlParams(options);
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);

                return false;
            }
        }

        /// <summary>
        /// Reply is "tolerance,unitId" with the stored tolerance unrounded.
        /// </summary>
        private static bool GetTargetTolerance(CommandInfo commandInfo)
        {
            string text = string.Format("{0},{1}",
                ALVENEX.Module.Controller.Controller.Entity.CtrlOptions.TargetTolerance,
                ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit.Id);
            ScpiListener.Entity.WriteToOutBuffer(text);

            return true;
        }

        private static bool SetTargetTolerance(CommandInfo commandInfo)
        {
            try
            {
                double tolerance = double.Parse(commandInfo.ParamInfo[0].Value); ;
                // Limits are rounded to 6 decimals before comparing. If the lower limit is held as
                // 0.1f, it widens to 0.100000001490116 as a double and would reject an input of
                // 0.1; after rounding it is 0.1 and the input passes.
                if (tolerance > Math.Round(ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.TargetToleranceUpperLimit, 6) ||
                    tolerance < Math.Round(ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.TargetToleranceLowerLimit, 6))
                {
                    AddMessageToErrorQueue(ExecutionError.InvalidParameterRepresentation, commandInfo);

                    return false;
                }

                int unitId = int.Parse(commandInfo.ParamInfo[1].Value);
                TemperatureUnit unit = TemperatureUnit.Parse(unitId);
                ControlOptions options = new ControlOptions(ALVENEX.Module.Controller.Controller.Entity.CtrlOptions);
                options.TargetToleranceCelsius = TemperatureUnit.ConvertDiffToCelsius(tolerance, unit);

                return ALVENEX.Module.Controller.Controller.Entity.SetControlParams(options);
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);

                return false;
            }
        }

        /// <summary>
        /// Accepts 5 to 20 as sent. The Celsius-converted difference is then assigned directly to
        /// CtrlOptions.SetpointTrunOffDiffCelsius, without a ControlOptions copy or
        /// SetControlParams.
        /// </summary>
        private static bool SetOverShotTolerance(CommandInfo commandInfo)
        {
            try
            {
                double tolerance = double.Parse(commandInfo.ParamInfo[0].Value);
                int unitId = int.Parse(commandInfo.ParamInfo[1].Value);
                TemperatureUnit unit = TemperatureUnit.Parse(unitId);
                double tempCelsius = TemperatureUnit.ConvertDiffToCelsius(tolerance, unit);

                if (tolerance > 20 ||
                    tolerance < 5)
                {
                    AddMessageToErrorQueue(ExecutionError.InvalidParameterRepresentation, commandInfo);

                    return false;
                }
                ALVENEX.Module.Controller.Controller.Entity.CtrlOptions.SetpointTrunOffDiffCelsius = tempCelsius;

                return true;
            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);

                return false;
            }
        }

        /// <summary>
        /// Reports the raw, unrounded limits with the Celsius id.
        /// </summary>
        private static bool GetTargetToleranceLimit(CommandInfo commandInfo)
        {
            string text = string.Format("{0},{1},{2}",
                ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.TargetToleranceLowerLimit,
                ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.TargetToleranceUpperLimit,
                TemperatureUnit.C.Id);
            ScpiListener.Entity.WriteToOutBuffer(text);

            return true;
        }

        /// <summary>
        /// Reports SetpointLower/SetpointUpper, the bounds SetTargetTemperature enforces, rounded
        /// to Decimals and tagged with the controller unit.
        /// </summary>
        private static bool GetControllerSetpointLimits(CommandInfo commandInfo)
        {
            string text = string.Format("{0},{1},{2}",
                Math.Round(ALVENEX.Module.Controller.Controller.Entity.SetpointLower, ALVENEX.Module.Controller.Controller.Entity.Decimals),
                Math.Round(ALVENEX.Module.Controller.Controller.Entity.SetpointUpper, ALVENEX.Module.Controller.Controller.Entity.Decimals),
                ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit.Id);
            ScpiListener.Entity.WriteToOutBuffer(text);

            return true;
        }

        /// <summary>
        /// Reports LRV/URV, the bounds SetTargetValue enforces.
        /// </summary>
        private static bool GetControllerLimits(CommandInfo commandInfo)
        {
            string text = string.Format("{0},{1},{2}",
                Math.Round(ALVENEX.Module.Controller.Controller.Entity.LRV, ALVENEX.Module.Controller.Controller.Entity.Decimals),
                Math.Round(ALVENEX.Module.Controller.Controller.Entity.URV, ALVENEX.Module.Controller.Controller.Entity.Decimals),
                ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit.Id);
            ScpiListener.Entity.WriteToOutBuffer(text);

            return true;
        }

        /// <summary>
        /// Reports the configured SetpointLimits as stored, enabled flag first.
        /// GetControllerSetpointLimits reports the entity's SetpointLower/SetpointUpper instead.
        /// </summary>
        private static bool GetSetpointLimits(CommandInfo commandInfo)
        {
            SetpointLimits setpointLimits = ALVENEX.Module.Controller.Controller.Entity.CtrlOptions.SetpointLimits;
            string text = string.Format("{0},{1},{2},{3}",
                setpointLimits.Enabled ? "1" : "0",
                setpointLimits.Lower,
                setpointLimits.Upper,
                ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit.Id);
            ScpiListener.Entity.WriteToOutBuffer(text);

            return true;
        }

        /// <summary>
        /// Params: enable ("1" or "ON"), lower, upper.
        /// </summary>
        private static bool SetSetpointLimits(CommandInfo commandInfo)
        {
            try
            {
                SetpointLimits setpointLimits = new SetpointLimits();
                setpointLimits.Enabled = false;
                if (commandInfo.ParamInfo[0].Value == "1" || commandInfo.ParamInfo[0].Value == "ON")
                {
                    setpointLimits.Enabled = true;
                }
                setpointLimits.Lower = float.Parse(commandInfo.ParamInfo[1].Value);
                setpointLimits.Upper = float.Parse(commandInfo.ParamInfo[2].Value);

                // Lower must be strictly below Upper and both must lie inside
                // ALVENEXHost.RangeLow..RangeHigh, so equal bounds such as 10,10 are rejected.
                // Both this failure and a parse failure queue InvalidParameterValue.
                if (setpointLimits.Lower < setpointLimits.Upper &&
                    setpointLimits.Lower >= ALVENEXHost.RangeLow &&
                    setpointLimits.Upper <= ALVENEXHost.RangeHigh)
                {
                    ControlOptions options = new ControlOptions(ALVENEX.Module.Controller.Controller.Entity.CtrlOptions);
                    options.SetpointLimits = setpointLimits;

                    return ALVENEX.Module.Controller.Controller.Entity.SetControlParams(options);
                }
                else
                {
                    AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);

                    return false;
                }

            }
            catch
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);

                return false;
            }
        }

        /// <summary>
        /// Sets an absolute slew per minute from value and unit id. If the unit fails to parse, the
        /// Celsius id is kept.
        /// </summary>
        private static bool SetControlSlew(CommandInfo commandInfo)
        {
            float slew = float.NaN;
            int unitId = TemperatureUnit.C.Id;

            try
            {
                slew = float.Parse(commandInfo.ParamInfo[0].Value);
                unitId = int.Parse(commandInfo.ParamInfo[1].Value);
            }
            catch
            {
            }

            if (float.IsNaN(slew))
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);

                return false;
            }

            TemperatureUnit tu = TemperatureUnit.Parse(unitId);
            ControlOptions options = new ControlOptions(ALVENEX.Module.Controller.Controller.Entity.CtrlOptions);

            // The rate is converted as a difference and checked in Celsius against
            // MinControlSpeed..MaxControlSpeed. Out-of-range input queues
            // InvalidParameterRepresentation rather than InvalidParameterValue.
            float slewCelsiusPerMinute = TemperatureUnit.ConvertDiffToCelsius(slew, tu);
            if (slewCelsiusPerMinute > ALVENEX.Module.Controller.Controller.Entity.MaxControlSpeed || slewCelsiusPerMinute < ALVENEX.Module.Controller.Controller.Entity.MinControlSpeed)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterRepresentation, commandInfo);
                return false;
            }
            options.SlewRatePerMintue = slewCelsiusPerMinute;

            return ALVENEX.Module.Controller.Controller.Entity.SetControlParams(options);
        }

        /// <summary>
        /// Stores 100 as the per-minute slew. SetControllerOptions exempts this value from the
        /// speed range check, and GetControlSlew reports it as is.
        /// </summary>
        private static bool SetControlSlewMax(CommandInfo commandInfo)
        {
            ControlOptions options = new ControlOptions(ALVENEX.Module.Controller.Controller.Entity.CtrlOptions);
            options.SlewRatePerMintue = 100;

            return ALVENEX.Module.Controller.Controller.Entity.SetControlParams(options);
        }

        private static bool GetControlSlew(CommandInfo commandInfo)
        {
            string text = string.Format("{0},{1}",
                Math.Round(ALVENEX.Module.Controller.Controller.Entity.CtrlOptions.SlewRatePerMintue, ALVENEX.Module.Controller.Controller.Entity.Decimals),
                ALVENEX.Module.Controller.Controller.Entity.TemperatureUnit.Id);
            ScpiListener.Entity.WriteToOutBuffer(text);

            return true;
        }

        /// <summary>
        /// Percent input is clamped: negative input stores 0 and input above 100 stores a raw 100,
        /// and neither passes through the linear mapping. So 0 % gives MinControlRate but -1 %
        /// gives 0. Example with Min 1 and Max 11: 30 % gives 1 + 10 * 0.3 = 4.
        /// </summary>
        private static bool SetControlSlewPercent(CommandInfo commandInfo)
        {
            float slew = float.NaN;
            int unitId = TemperatureUnit.C.Id;

            double slewPerMinute = double.NaN;
            try
            {
                slew = float.Parse(commandInfo.ParamInfo[0].Value);
                if (slew < 0.0f)
                {
                    slewPerMinute = 0;
                }
                else if (slew > 100.0f)
                {
                    slewPerMinute = 100.0f;
                }
                else
                {
                    slewPerMinute = ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.MinControlRate + (ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.MaxControlRate - ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.MinControlRate) * slew / 100;
                }
            }
            catch
            {

            }

            // A parsed NaN fails both comparisons and falls into the mapping branch, producing NaN
            // there too. The check on slew rejects it here along with the unparsed case.
            if (float.IsNaN(slew))
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);

                return false;
            }
            ControlOptions options = new ControlOptions(ALVENEX.Module.Controller.Controller.Entity.CtrlOptions);
            options.SlewRatePerMintue = slewPerMinute;
            return ALVENEX.Module.Controller.Controller.Entity.SetControlParams(options);
        }

        private static bool GetControlSlewPercent(CommandInfo commandInfo)
        {
            // Inverse of the percent mapping: (rate - Min) * 100 / (Max - Min). Example with Min 1
            // and Max 11: a rate of 4 gives 3 * 100 / 10 = 30. With the same numbers, the 100
            // stored by SetControlSlewMax reports 990.
            string text = string.Format("{0}", (ALVENEX.Module.Controller.Controller.Entity.CtrlOptions.SlewRatePerMintue - ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.MinControlRate) * 100 / (ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.MaxControlRate - ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.MinControlRate));
            ScpiListener.Entity.WriteToOutBuffer(text);

            return true;
        }

        /// <summary>
        /// Bounds of the percent mapping, tagged with the Celsius id.
        /// </summary>
        private static bool GetControlSlewLimits(CommandInfo commandInfo)
        {
            string text = string.Format("{0},{1},{2}",
                ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.MinControlRate,
                ALVENEX.Module.Controller.Controller.Entity.CtrlFeature.MaxControlRate,
                TemperatureUnit.C.Id);
            ScpiListener.Entity.WriteToOutBuffer(text);
            return true;
        }

        /// <summary>
        /// Fixed 0,100 reply: the percent range that SetControlSlewPercent scales across.
        /// </summary>
        private static bool GetControlSlewPercentLimit(CommandInfo commandInfo)
        {
            string text = string.Format("{0},{1}",
                0,
                100);
            ScpiListener.Entity.WriteToOutBuffer(text);
            return true;
        }

        /// <summary>
        /// Same TempReference value as field 9 of GetControllerOptions; it is set through parameter
        /// 9 of SetControllerOptions.
        /// </summary>
        private static bool GetControllerMeasureConfig(CommandInfo commandInfo)
        {
            string text = string.Format("{0}",
                (int)ALVENEX.Module.Controller.Controller.Entity.TempReference);
            ScpiListener.Entity.WriteToOutBuffer(text);

            return true;
        }

        #endregion
    }
}
