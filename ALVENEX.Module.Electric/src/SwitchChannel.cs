/*
 * Represents a switch input channel that reports open or closed from its process value and
 * remembers the last two switch actions. It accepts only SwitchParams as configuration. Its
 * channel code, range text and type name are all read from those parameters. Test and set values
 * use kohm, the display is fixed at 4 digits with 1 decimal, and both the live status and recorded
 * actions map to open or closed images.
 */
using System.Collections.Generic;
using ALVENEX.Module.Electric.Parameters;
using SelreFen.Application.Core;
using ALVENEX.Module.Electric.Enums;

namespace ALVENEX.Module.Electric
{
    public class SwitchChannel : ElectricalChannel
    {      
        public override ElectricChannelParams ChannelParams
        {
            get
            {
                return base.ChannelParams;
            }
            set
            {
                // Any other parameter type, including null, is ignored and the previous parameters
                // stay in place.
                if (value is SwitchParams)
                {
                    base.ChannelParams = value;
                }
            }
        }
        public SwitchParams SwitchParams
        {
            get
            {
                // Null when no SwitchParams has been assigned, for example at design time, where
                // the constructor skips creating them.
                return ChannelParams as SwitchParams;
            }
        }
        
        public override ElectricalChannelCode ChannelCode
        {
            get
            {
                // Depends on ChannelParams being set, which the constructor does outside design
                // time.
                return ChannelParams.ChannelCode;
            }
        }

        public override int TVDigits
        {
            get
            {
                // The getter ignores whatever the setter stored and always reports 4; TVDecimals
                // works the same way with 1.
                return 4;
            }
            protected set
            {
                base.TVDigits = value;
            }
        }
        public override int TVDecimals
        {
            get
            {
                return 1;
            }
            protected set
            {
                base.TVDecimals = value;
            }
        }

        public override string RangeText
        {
            get
            {
                return SwitchTypeName;
            }
        }

        #region private fields
        /// <summary>
        /// Holds at most two actions, oldest first; AddSwitchAction enforces that limit.
        /// </summary>
        List<ALVENEX.Core.Module.SwitchAction> _switchValue = new List<ALVENEX.Core.Module.SwitchAction>();
        #endregion

        #region 公共方法
        /// <summary>
        /// 返回开关动作次数
        /// </summary>
        /// <returns></returns>
        public int GetSwitchValueCount()
        {
            return _switchValue.Count;
        }
        /// <summary>
        /// 返回第一次开关动作
        /// </summary>
        /// <returns></returns>
        public ALVENEX.Core.Module.SwitchAction GetSwitchActionFirst()
        {
            // With no action recorded, a default-constructed action is returned instead of null.
            if (_switchValue.Count >= 1) 
            {
                return _switchValue[0];
            }
            return new ALVENEX.Core.Module.SwitchAction();
        }
        /// <summary>
        /// 返回第二次开关动作
        /// </summary>
        /// <returns></returns>
        public ALVENEX.Core.Module.SwitchAction GetSwitchActionSecond()
        {
            // A second action exists only when two are recorded; with one, a new default action is
            // returned.
            if (_switchValue.Count == 2)
            {
                return _switchValue[1];
            }
            return new ALVENEX.Core.Module.SwitchAction();
        }
        /// <summary>
        /// 添加开关动作
        /// </summary>
        /// <param name="status"></param>
        /// <param name="value"></param>
        /// <param name="decimals"></param>
        /// <param name="unit"></param>
        public void AddSwitchAction(ALVENEX.Core.Module.SwitchStatus status, double value, int decimals, TemperatureUnit unit)
        {
            // Convenience overload that builds the action and goes through the same two-entry
            // limit.
            this.AddSwitchAction(new ALVENEX.Core.Module.SwitchAction(status, value, decimals, unit));
        }
        /// <summary>
        /// 添加开关动作
        /// </summary>
        /// <param name="sw"></param>
        public void AddSwitchAction(ALVENEX.Core.Module.SwitchAction sw)
        {
            //如果当前保存了两次开关动作记录则清除第一次动作记录
            if (_switchValue.Count == 2)
                _switchValue.RemoveAt(0);
            // e.g. after actions A and B, adding C leaves B then C, so First always returns the
            // older of the two most recent actions.
            _switchValue.Add(sw);
        }
        /// <summary>
        /// 清空开关动作记录
        /// </summary>
        public void ClearSwitchAction()
        {
            _switchValue.Clear();
        }
        #endregion

        public string SwitchTypeName
        {
            get { return SwitchParams.SwitchTypeName; }
        }

        public SwitchCategory SwitchType
        {
            get { return SwitchParams.SwitchType; }
        }

        public ALVENEX.Core.Module.SwitchStatus SwichStatu
        {
            get 
            {
                ALVENEX.Core.Module.SwitchStatus status;
                // Exactly zero, NaN or either infinity counts as open; any other value, including
                // negatives, counts as closed, so PV 0.5 reads as closed.
                if(PV==0)
                {
                    status=ALVENEX.Core.Module.SwitchStatus.Open;
                }
                else if(double.IsNaN(PV)||double.IsNegativeInfinity(PV)||double.IsPositiveInfinity(PV))
                {
                    status=ALVENEX.Core.Module.SwitchStatus.Open;
                }
                else
                {
                    status=ALVENEX.Core.Module.SwitchStatus.Closed;
                }
                return status; 
            }
        }

        public System.Drawing.Image SwitchStatusImage
        {
            get
            {
                return GetSwitchStatusImage(SwichStatu);
            }
        }      

        public SwitchChannel(Enums.ChannelGroup isCHAGroup, string name, short unitId
            , double lrv, double urv, double lowerLimit, double upperLimit
            , int digits, int minDigits, int maxDigits, int deciamls, string accuracy
            , System.Drawing.Image img, System.Drawing.Image smallImg)
            : base(    ElectricalChannelItem.Switch, isCHAGroup 
                , name, unitId
                , lrv, urv, lowerLimit, upperLimit
                , digits, minDigits, maxDigits, deciamls, accuracy
                , img, smallImg)
        {
            // Test and set values are in kohm, while FV is given no unit below.
            TVUnit = SVUnit = ElectricUnit.kohm;
            // At design time no parameters are created or loaded, so SwitchParams stays null
            // there.
            if (!SelreFen.OS.Utility.IsDesignTime)
            {
                // Built as two-wire and loaded from the profile right away; the setter accepts it
                // because it is SwitchParams.
                ChannelParams = new SwitchParams(isCHAGroup, Wires.Two);
                SwitchParams.Load();
            }
            FVUnit = SelreFen.Application.Core.Unit.Empty;//FV
        }
        public static System.Drawing.Image GetSwitchStatusImage(ALVENEX.Core.Module.SwitchStatus status)
        {
            // Every status other than Closed uses the open image; the action images below follow
            // the same rule.
            return status == ALVENEX.Core.Module.SwitchStatus.Closed ? ALVENEX.Resources.ImagesManager.MainScreen_SwitchClosed : ALVENEX.Resources.ImagesManager.MainScreen_SwitchOpen;
        }
        public static System.Drawing.Image GetSwitchActionStatusImage(ALVENEX.Core.Module.SwitchStatus status)
        {
            return status == ALVENEX.Core.Module.SwitchStatus.Closed ? ALVENEX.Resources.ImagesManager.MainScreen_SwitchClosedAction : ALVENEX.Resources.ImagesManager.MainScreen_SwitchOpenAction;
        }
    }
}
