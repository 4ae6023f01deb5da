/*
 * Holds the settings of one electric measurement channel in a step test: the channel item, voltage
 * type, switch category, wiring, the sensor serial number and name, the CJC type and a Celsius
 * value. Each setting has a default set at its declaration and is exposed through a plain get/set
 * property with no checks. The copy constructor builds a new instance from an existing one by
 * copying its properties.
 */
using System;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Core.Module;

namespace ALVENEX.UI.Base.Application.StepTest
{
    public class ElectricChannelInfo
    {
        #region Params

        private ElectricalChannelItem item = ElectricalChannelItem.None;
        private VoltageType volType = VoltageType.Voltage12;
        private SwitchCategory switchType = SwitchCategory.Switch;
        private bool  isUseExternalStandard = false;

        private Wires wire = Wires.Four;

        // for RTD | TC
        private string sensorSN = String.Empty;
        private string sensorName = String.Empty;
        private CJCType cjcType = CJCType.Auto;
        /// <summary>
        /// FxdCelsius starts at 0 and keeps that value until a caller sets it.
        /// </summary>
        private float fxdCelsius = 0.0f;

        #endregion

        #region Ctor
                
        /// <summary>
        /// Leaves every setting at its declared default, for example four wires, Voltage12 and
        /// CJCType.Auto.
        /// </summary>
        public ElectricChannelInfo()
        {

        }

        /// <summary>
        /// Copies through the public properties, so the enum and float values are copied and the
        /// two strings are shared. A null argument throws NullReferenceException on the first read.
        /// </summary>
        public ElectricChannelInfo(ElectricChannelInfo electricChannelInfo)
        {
            Item = electricChannelInfo.Item;
            VolType = electricChannelInfo.VolType;
            SwitchType = electricChannelInfo.SwitchType;
            Wire = electricChannelInfo.Wire;
            SensorSN = electricChannelInfo.SensorSN;
            SensorName = electricChannelInfo.SensorName;
            CjcType = electricChannelInfo.CjcType;
            FxdCelsius = electricChannelInfo.FxdCelsius;
        }


        #endregion

        #region Properties
        public ElectricalChannelItem Item
        {
            get { return item; }
            set { item = value; }
        }

        public VoltageType VolType
        {
            get { return volType; }
            set { volType = value; }
        }

        public SwitchCategory SwitchType
        {
            get { return switchType; }
            set { switchType = value; }
        }

        public Wires Wire
        {
            get { return wire; }
            set { wire = value; }
        }

        public string SensorSN
        {
            get { return sensorSN; }
            set { sensorSN = value; }
        }

        public string SensorName
        {
            get { return sensorName; }
            set { sensorName = value; }
        }

        public CJCType CjcType
        {
            get { return cjcType; }
            set { cjcType = value; }
        }

        public float FxdCelsius
        {
            get { return fxdCelsius; }
            set { fxdCelsius = value; }
        }

        #endregion
    }
}
