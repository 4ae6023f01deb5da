/*
 * Method attribute that tags a method with a ControllerType. AllowMultiple lets one method carry
 * several tags, and Inherited = false keeps overriding methods from picking them up.
 */
using System;
using ALVENEX.Module.Controller;
using ALVENEX.UI.Components;
using ALVENEX.Resources.Themes;

namespace ALVENEX.UI.SmartDiagnosisCenter.DiagnosisFuncs
{
    #region 控制器类型检测

    [AttributeUsage(AttributeTargets.Method, Inherited = false,
        AllowMultiple = true)]
    public class ControllerTypeAttribute : Attribute
    {
        /// <summary>
        /// The Unknown default is always overwritten, because the only constructor assigns its
        /// argument here.
        /// </summary>
        private ControllerType mType = ControllerType.Unknown;

        public ControllerTypeAttribute(ControllerType type)
        {
            this.mType = type;
        }

        public ControllerType MType
        {
            set { this.mType = value; }
            get { return this.mType; }
        }
    }

    #endregion

}
