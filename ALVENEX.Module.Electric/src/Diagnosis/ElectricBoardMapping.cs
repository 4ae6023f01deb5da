/*
 * Defines nine electric-board health checks, one per function ID from 304 to 312, and each
 * compares a live reading from Electricity.Entity with low and high limits from DiagnosisParams.
 * The static constructor hands the shared _diagItems list to DiagnosisManager.Register once, and
 * only when Electricity.Enabled is true at that moment. InitItems then fills that same list object
 * with DiagnosisItem entries, each bound to one private callback. When a callback runs, it stores
 * a SingleDiagnosisResult on the item and returns true for pass or false for fault. The three 24V
 * callbacks also read and clear flags on Electricity.Entity that can mask one out-of-range
 * reading.
 */
using System.Collections.Generic;
using ALVENEX.Diagnosis;
using ALVENEX.Resources;
using SelreFen.Application.Core;
using System.Windows.Forms;
using SelreFen.Application.ExceptionV2;

namespace ALVENEX.Module.Electric.Diagnosis
{
    /// <summary>
    /// Holds only static state, so every caller shares one item list and one set of callbacks.
    /// </summary>
    public class ElectricBoardMapping
    {
        private static int _decimals = 3;
        // item collection
        private static List<IDiagnosisable> _diagItems = new List<IDiagnosisable>();

        /// <summary>
        /// Initializes the <see cref="ElectricBoardMapping"/> class.
        /// </summary>
        static ElectricBoardMapping()
        {
            // The list reference handed over here is never replaced later; InitItems only clears
            // and refills the same object.
            if (Electricity.Enabled) DiagnosisManager.Register(_diagItems);
        }

        /// <summary>
        /// Initializes the items.
        /// </summary>
        public static void InitItems()
        {
            // Because the list is emptied first and the nine function IDs are all different, each
            // Find below returns null. Each call therefore ends with exactly nine items, in order
            // 304 to 312.
            _diagItems.Clear();
            // +24V
            var item24V = _diagItems.Find(existing => (existing as DiagnosisItem).FuncID == 304) as DiagnosisItem;
            if (item24V == null)
            {
                // The board type, function ID and callback identify the check; the same 10000 is
                // passed to every item.
                item24V = new DiagnosisItem(BoardType.ElectricBoard, 304, 10000, Vol_24VItemCallback);
                _diagItems.Add(item24V);
            }
            //+5V_2
            var item5V = _diagItems.Find(existing => (existing as DiagnosisItem).FuncID == 305) as DiagnosisItem;
            if (item5V == null)
            {
                item5V = new DiagnosisItem(BoardType.ElectricBoard, 305, 10000, Vol_5VItemCallback);
                _diagItems.Add(item5V);
            }
            //-5V_2
            var itemNeg5V = _diagItems.Find(existing => (existing as DiagnosisItem).FuncID == 306) as DiagnosisItem;
            if (itemNeg5V == null)
            {
                itemNeg5V = new DiagnosisItem(BoardType.ElectricBoard, 306, 10000, Vol_Neg_5VItemCallback);
                _diagItems.Add(itemNeg5V);
            }
            //+2.5V
            var item2_5V = _diagItems.Find(existing => (existing as DiagnosisItem).FuncID == 307) as DiagnosisItem;
            if (item2_5V == null)
            {
                item2_5V = new DiagnosisItem(BoardType.ElectricBoard, 307, 10000, Vol_2_5VItemCallback);
                _diagItems.Add(item2_5V);
            }
            //-2.5V
            var itemNeg2_5V = _diagItems.Find(existing => (existing as DiagnosisItem).FuncID == 308) as DiagnosisItem;
            if (itemNeg2_5V == null)
            {
                itemNeg2_5V = new DiagnosisItem(BoardType.ElectricBoard, 308, 10000, Vol_Neg_2_5VItemCallback);
                _diagItems.Add(itemNeg2_5V);
            }
            //CH1+24V
            var itemCHA24V = _diagItems.Find(existing => (existing as DiagnosisItem).FuncID == 309) as DiagnosisItem;
            if (itemCHA24V == null)
            {
                itemCHA24V = new DiagnosisItem(BoardType.ElectricBoard, 309, 10000, Vol_CHA_24VItemCallback);
                _diagItems.Add(itemCHA24V);
            }
            //CH2+24V
            var itemCHB24V = _diagItems.Find(existing => (existing as DiagnosisItem).FuncID == 310) as DiagnosisItem;
            if (itemCHB24V == null)
            {
                itemCHB24V = new DiagnosisItem(BoardType.ElectricBoard, 310, 10000, Vol_CHB_24VItemCallback);
                _diagItems.Add(itemCHB24V);
            }
			//CHA--5.8V
			var item5_8V = _diagItems.Find(existing => (existing as DiagnosisItem).FuncID == 311) as DiagnosisItem;
			if (item5_8V == null)
			{
				item5_8V = new DiagnosisItem(BoardType.ElectricBoard, 311, 10000, Vol_5_8VItemCallback);
				_diagItems.Add(item5_8V);
			}
			//CHA--AD7190温度
			var itemAD7190 = _diagItems.Find(existing => (existing as DiagnosisItem).FuncID == 312) as DiagnosisItem;
			if (itemAD7190 == null)
			{
				itemAD7190 = new DiagnosisItem(BoardType.ElectricBoard, 312, 10000, AD7190ItemCallback);
				_diagItems.Add(itemAD7190);
			}
        }

        /// <summary>
        /// Checks the total 24V reading, using the open limits when Supply24VEnabled is true and
        /// the closed limits otherwise. The check fails only if the reading is out of range and
        /// Supply24VOperatedCH is false.
        /// </summary>
        private static bool Vol_24VItemCallback(DiagnosisItem item)
        {
            var v = Electricity.Entity.Total24VValue;
            var highLimit = Electricity.Entity.Supply24VEnabled ? DiagnosisParams.EBOpen24VHighLimit : DiagnosisParams.EBClose24VHighLimit;
            var lowLimit = Electricity.Entity.Supply24VEnabled ? DiagnosisParams.EBOpen24VLowLimit : DiagnosisParams.EBClose24VLowLimit;
            // Both bounds count as passing: with limits 22 and 26, a reading of 26 passes and
            // 26.001 fails.
            bool isError = (v > highLimit || v < lowLimit);
            ushort funcID = 304;
            // A set Supply24VOperatedCH flag turns one out-of-range reading into a pass. The else
            // branch then clears the flag, so the next out-of-range reading fails.
            if (isError && !Electricity.Entity.Supply24VOperatedCH)
            {
                TExceptionOption exceptionOption = SelfTestManager.LogOption;
                // The localized template gets the reading with three decimals, so 24.5 becomes
                // "24.500".
                string msg = string.Format(StringsManager.GetString("DiagnosisALVENEX_304"), v.ToString("0.000"));
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funcID, exceptionOption, true, msg, "", ""));
                return false;
            }
            else
            {
                // Cleared on every pass, whether the reading was in range or was masked by the
                // flag.
                Electricity.Entity.Supply24VOperatedCH = false;
                // On a pass the result holds only the function ID, with no option or message.
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funcID));
                return true;
            }
        }

        /// <summary>
        /// Fixed limits apply here, with no supply-state switch and no masking flag. Any reading
        /// outside the closed range from EB5VLowLimit to EB5VHighLimit fails.
        /// </summary>
        private static bool Vol_5VItemCallback(DiagnosisItem item)
        {
            var v = Electricity.Entity.VoltageValue.PositiveV5;
            var highLimit = DiagnosisParams.EB5VHighLimit;
            var lowLimit = DiagnosisParams.EB5VLowLimit;
            bool isError = (v > highLimit || v < lowLimit);
            ushort funcID = 305;
            if (isError)
            {
                TExceptionOption exceptionOption = SelfTestManager.LogOption;
                string msg = StringsManager.GetString("DiagnosisALVENEX_305");
                msg = string.Format(msg, v.ToString("0.000"));
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funcID, exceptionOption, true, msg, "", ""));
                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funcID));
                return true;
            }
        }

        /// <summary>
        /// Same pattern as the +5V check, but on the NegativeV5 reading. With a negative range, the
        /// high limit is the value closer to zero.
        /// </summary>
        private static bool Vol_Neg_5VItemCallback(DiagnosisItem item)
        {
            var v = Electricity.Entity.VoltageValue.NegativeV5;
            var highLimit = DiagnosisParams.EBNeg5VHighLimit;
            var lowLimit = DiagnosisParams.EBNeg5VLowLimit;
            bool isError = (v > highLimit || v < lowLimit);
            ushort funcID = 306;
            if (isError)
            {
                TExceptionOption exceptionOption = SelfTestManager.LogOption;
                string msg = StringsManager.GetString("DiagnosisALVENEX_306");
                msg = string.Format(msg, v.ToString("0.000"));
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funcID, exceptionOption, true, msg, "", ""));
                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funcID));
                return true;
            }
        }

        /// <summary>
        /// Same pattern on PositiveV2_5, using its own pair of limits.
        /// </summary>
        private static bool Vol_2_5VItemCallback(DiagnosisItem item)
        {
            var v = Electricity.Entity.VoltageValue.PositiveV2_5;
            var highLimit = DiagnosisParams.EB2_5VHighLimit;
            var lowLimit = DiagnosisParams.EB2_5VLowLimit;
            bool isError = (v > highLimit || v < lowLimit);
            ushort funcID = 307;
            if (isError)
            {
                TExceptionOption exceptionOption = SelfTestManager.LogOption;
                string msg = StringsManager.GetString("DiagnosisALVENEX_307");
                msg = string.Format(msg, v.ToString("0.000"));
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funcID, exceptionOption, true, msg, "", ""));
                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funcID));
                return true;
            }
        }

        /// <summary>
        /// Same pattern on NegativeV2_5; a failure reports ID 308 with the reading in the message.
        /// </summary>
        private static bool Vol_Neg_2_5VItemCallback(DiagnosisItem item)
        {
            var v = Electricity.Entity.VoltageValue.NegativeV2_5;
            var highLimit = DiagnosisParams.EBNeg2_5VHighLimit;
            var lowLimit = DiagnosisParams.EBNeg2_5VLowLimit;
            bool isError = (v > highLimit || v < lowLimit);
            ushort funcID = 308;
            if (isError)
            {
                TExceptionOption exceptionOption = SelfTestManager.LogOption;
                string msg = StringsManager.GetString("DiagnosisALVENEX_308");
                msg = string.Format(msg, v.ToString("0.000"));
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funcID, exceptionOption, true, msg, "", ""));
                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funcID));
                return true;
            }
        }

        /// <summary>
        /// Checks the first channel's 24V reading. When the supply is enabled it uses the
        /// per-channel _CH limits; when disabled it uses the same closed limits as the total 24V
        /// check.
        /// </summary>
        private static bool Vol_CHA_24VItemCallback(DiagnosisItem item)
        {
            var v = Electricity.Entity.VoltageValue.ChaV24Value;
            var highLimit = Electricity.Entity.Supply24VEnabled ? DiagnosisParams.EBOpen24VHighLimit_CH : DiagnosisParams.EBClose24VHighLimit;
            var lowLimit = Electricity.Entity.Supply24VEnabled ? DiagnosisParams.EBOpen24VLowLimit_CH : DiagnosisParams.EBClose24VLowLimit;
            bool isError = (v > highLimit || v < lowLimit);
            ushort funcID = 309;
            // The non-short-circuit & gives the same true/false result as && here. The fault is
            // masked while Supply24VOperatedCH1 is set.
            if (isError & !Electricity.Entity.Supply24VOperatedCH1)
            {
                TExceptionOption exceptionOption = SelfTestManager.LogOption;
                string msg = StringsManager.GetString("DiagnosisALVENEX_309");
                msg = string.Format(msg, v.ToString("0.000"));
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funcID, exceptionOption, true, msg, "", ""));
                return false;
            }
            else
            {
                // Clearing the channel flag on each pass means it masks at most one out-of-range
                // reading.
                Electricity.Entity.Supply24VOperatedCH1 = false;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funcID));
                return true;
            }
        }

        /// <summary>
        /// Mirrors the channel-one check on ChbV24Value, with Supply24VOperatedCH2 as its masking
        /// flag and ID 310.
        /// </summary>
        private static bool Vol_CHB_24VItemCallback(DiagnosisItem item)
        {
            var v = Electricity.Entity.VoltageValue.ChbV24Value;
            var highLimit = Electricity.Entity.Supply24VEnabled ? DiagnosisParams.EBOpen24VHighLimit_CH : DiagnosisParams.EBClose24VHighLimit;
            var lowLimit = Electricity.Entity.Supply24VEnabled ? DiagnosisParams.EBOpen24VLowLimit_CH : DiagnosisParams.EBClose24VLowLimit;
            bool isError = (v > highLimit || v < lowLimit);
            ushort funcID = 310;
            if (isError & !Electricity.Entity.Supply24VOperatedCH2)
            {
                TExceptionOption exceptionOption = SelfTestManager.LogOption;
                string msg = StringsManager.GetString("DiagnosisALVENEX_310");
                msg = string.Format(msg, v.ToString("0.000"));
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funcID, exceptionOption, true, msg, "", ""));
                return false;
            }
            else
            {
                Electricity.Entity.Supply24VOperatedCH2 = false;
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funcID));
                return true;
            }
        }

        /// <summary>
        /// Checks the V5_8 reading against fixed limits, reported as ID 311.
        /// </summary>
        private static bool Vol_5_8VItemCallback(DiagnosisItem item)
        {
            var v = Electricity.Entity.VoltageValue.V5_8;
            var highLimit = DiagnosisParams.EB5_8VHighLimit;
            var lowLimit = DiagnosisParams.EB5_8VLowLimit;
            bool isError = (v > highLimit || v < lowLimit);
            ushort funcID = 311;
            if (isError)
            {
                TExceptionOption exceptionOption = SelfTestManager.LogOption;
                string msg = StringsManager.GetString("DiagnosisALVENEX_311");
                msg = string.Format(msg, v.ToString("0.000"));
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funcID, exceptionOption, true, msg, "", ""));
                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funcID));
                return true;
            }
        }

        /// <summary>
        /// Checks ADTemperature rather than a voltage, using the same closed-range rule. The
        /// message still formats the value with three decimals.
        /// </summary>
        private static bool AD7190ItemCallback(DiagnosisItem item)
        {
            var v = Electricity.Entity.ADTemperature;
            var highLimit = DiagnosisParams.EBAD7190TemHighLimit;
            var lowLimit = DiagnosisParams.EBAD7190TemLowLimit;
            bool isError = (v > highLimit || v < lowLimit);
            ushort funcID = 312;
            if (isError)
            {
                TExceptionOption exceptionOption = SelfTestManager.LogOption;
                string msg = StringsManager.GetString("DiagnosisALVENEX_312");
                msg = string.Format(msg, v.ToString("0.000"));
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funcID, exceptionOption, true, msg, "", ""));
                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funcID));
                return true;
            }
        }
    }
}
