/*
 * Handles SCPI commands that set the controller's temperature reference, switch and read the 24V
 * supply, and read or write the comparison RTD value. Each handler reads ParamInfo values by
 * position and calls the Controller.Entity or Electricity.Entity singleton. It then either writes
 * a reply to ScpiListener.Entity's output buffer or queues an error with AddMessageToErrorQueue
 * and returns false. Both comparison handlers apply the same password test to the first parameter
 * before doing anything else.
 */
using System;
using SelreFen.Protocols.SCPI;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Controller;
using ALVENEX.Core;

namespace ALVENEX.SCPI
{
    public partial class SCPICommand
    {
        #region 控制器;
        private static bool SetControllerMeasureConfig(CommandInfo commandInfo) {
            try {
                try {
                    // The first parameter must be an integer. It is cast to TemperatureReference
                    // with no range check, so "1" selects whichever member has the value 1.
                    ALVENEX.Core.Module.TemperatureReference hrt =(Core.Module.TemperatureReference)int.Parse(commandInfo.ParamInfo[0].Value);
                    return Controller.Entity.SetControlTemperatureReference(hrt);
                }
                catch { 
                    // A parse failure or an exception thrown by the controller ends here,
                    // returning false with nothing queued.
                    return false; 
                }
            }
            catch{
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
        }
        #endregion
        #region 电源模块;
        /// <summary>
        /// 设置24V电源的工作状态
        /// </summary>
        private static bool Set24VState(CommandInfo commandInfo)
        {
            bool state = false;
            // Only the exact texts "ON"/"1" and "OFF"/"0" are accepted. Texts such as "on" or "2"
            // fall through to the parameter error below.
            if (commandInfo.ParamInfo[0].Value == "ON" || commandInfo.ParamInfo[0].Value=="1")
            {
                state = true;
            }
            else if (commandInfo.ParamInfo[0].Value == "OFF" || commandInfo.ParamInfo[0].Value=="0")
            {
                state = false;
            }
            else
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            // When the supply refuses the switch, CustomError.Execution_Error is queued, which is
            // a different error from the parameter error above.
            if (!Electricity.Entity.SetSupply24VState(state)) {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取24V电源的工作状态
        /// </summary>
        private static bool Get24VState(CommandInfo commandInfo)
        {
            // A parameter of "1" makes GetSupply24VState fill its out value, and that value is
            // reported. Any other parameter, or none, reports the Supply24VEnabled flag. The reply
            // is always "1" or "0".
            if (commandInfo.ParamInfo.Length > 0 && commandInfo.ParamInfo[0].Value == "1")
            {
                bool withSensor = false;
                Electricity.Entity.GetSupply24VState(out withSensor);
                ScpiListener.Entity.WriteToOutBuffer(withSensor ? "1" : "0");
                return true;
            }
            else
            {
                ScpiListener.Entity.WriteToOutBuffer(Electricity.Entity.Supply24VEnabled?"1":"0");
                return true;
            }
        }
        #endregion
        #region 比较仪;
        /// <summary>
        /// 获取实际测量值和探头电阻值
        /// 1；密码，明文或者MD5；
        /// </summary>
        private static bool GetComparisonRTD(CommandInfo commandInfo) {
            // The first parameter passes if it equals FacturerAdminPassword exactly. It also
            // passes if the MD5 from GetPasswordMD5 equals DataPassword, ignoring case. Otherwise
            // a parameter error is queued.
            if(!commandInfo.ParamInfo[0].Value.Equals(AuthorityManager.FacturerAdminPassword)&&
               !AuthorityManager.DataPassword.Equals(AuthorityManager.GetPasswordMD5(commandInfo.ParamInfo[0].Value),StringComparison.OrdinalIgnoreCase)){
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            float rtd = float .NaN ;
            if (!Controller.Entity.GetComparisonRTDData(out rtd)) {
                AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                return false;
            }
            // The value is written with float's default ToString, which follows the current
            // culture.
            ScpiListener.Entity.WriteToOutBuffer(rtd.ToString()) ;
            return true;
        }
        /// <summary>
        /// 设置测量值和探头电阻值;
        /// 1；密码，明文或者MD5；
        /// 2；测量值和探头电阻值;
        /// </summary>
        private static bool SetComparisonRTD(CommandInfo commandInfo)
        {
            if (!commandInfo.ParamInfo[0].Value.Equals(AuthorityManager.FacturerAdminPassword) &&
               !AuthorityManager.DataPassword.Equals(AuthorityManager.GetPasswordMD5(commandInfo.ParamInfo[0].Value), StringComparison.OrdinalIgnoreCase))
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            try {
                // The second parameter must parse as a float. A parse failure or a missing
                // parameter is caught below as a parameter error. A refusal by the controller
                // queues Execution_error instead.
                float rtd = float.Parse(commandInfo.ParamInfo[1].Value);
                if (Controller.Entity.SetComparisonRTDData(rtd)) {
                    return true;
                }
                AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                return false;
            }
            catch {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
        }
        #endregion
    }
}
