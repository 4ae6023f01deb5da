/*
 * A dialog that edits the sensor and wire count of an RTD channel on its own copy of the params
 * passed in. The constructor copies IsCHAGroup, Wire, Sensor and SensorSN into a new RTDParams and
 * fills both rows from that copy. Tapping the sensor row opens RTDSensorSelectForm to pick a
 * sensor, and the wire list updates the wire field. Only the bottom toolbar button writes the
 * sensor, its Sn and the wire into RTDConfiguration, then closes with OK.
 */
using System;
using System.Text;
using System.Windows.Forms;
using ALVENEX.Resources; 
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;

using ALVENEX.Core;
using ALVENEX.Module.Electric.Parameters ;
using ALVENEX.Module.Electric ;
using ALVENEX.Module.Electric.Enums;

namespace ALVENEX.UI.Base.Main.ChannelChange
{
    public partial class RTDSetupForm : Windows.Forms.ucForm
    {
        /// <summary>
        /// rConfiguration must not be null, because its members are read directly;
        /// isNotFindElectricalSensorType is only handed on to the sensor picker.
        /// </summary>
        public RTDSetupForm(RTDParams rConfiguration, bool isNotFindElectricalSensorType)
            : base()
        {
            InitializeComponent();

            _isNotFindElectricalSensorType = isNotFindElectricalSensorType;
            this.SuspendLayout();

            // Working on a new RTDParams leaves the caller's object untouched, so the caller reads
            // the result from RTDConfiguration after OK.
            this.RTDConfiguration = new RTDParams(rConfiguration.IsCHAGroup, rConfiguration.Wire);

            this.RTDConfiguration.Sensor = rConfiguration.Sensor;
            this.RTDConfiguration.SensorSN = rConfiguration.SensorSN;

            this.Sensor = this.RTDConfiguration.Sensor;
            this.liRTDSensor.TailText = GetSesnorTailText(this.Sensor);
            this.wire = this.RTDConfiguration.Wire;

            toolBar.BottomButton.Tapped += new EventHandler(OnOk_Click);
            
            // With DialogResult None the button cannot close the form by itself, so OnOk_Click
            // alone decides whether the dialog closes.
            toolBar.BottomButton.DialogResult = DialogResult.None;


            //初始化控件值
            liRTDSensor.HeadText = StringsManager.GetString("ATC_Sensor_SensorType");
            liWires.HeadText = StringsManager.GetString("ATC_Sensor_Wires");
            //Wire 从2开始 所以必须减2
            liWires.SelectedIndex = (int)wire-2;
            this.ResumeLayout(false);
        }
        #region 共有属性
        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }

        public RTDParams RTDConfiguration
        {
            get
            {
                return this._rConfiguragion;
            }
            private set
            {
                this._rConfiguragion = value;
            }
        }

        TemperatureSensor Sensor
        {
            get
            {
                return this.sensor;
            }
            set
            {
                this.sensor = value;
            }
        }

        #endregion
        #region 成员变量
        private RTDParams _rConfiguragion = null;
        private TemperatureSensor sensor = null;
        private Wires wire = Wires.Two;
        private bool _isNotFindElectricalSensorType = false;
        #endregion
        #region 界面相应代码
        private void lstWires_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // This reverses the constructor's mapping: option index 0, 1 or 2 becomes Wires value
            // 2, 3 or 4, matching the texts "2", "3" and "4". RTDConfiguration is not touched
            // until OK.
            wire = (Wires)(liWires.SelectedIndex + 2);    
        }
        private void OnOk_Click(object sender, EventArgs e)
        {
                        
            // With no sensor picked, the dialog stays open and only an error sound plays.
            if (Sensor != null)
            {
                this.RTDConfiguration.Sensor = this.Sensor;
                this.RTDConfiguration.Wire = this.wire;

                // The serial is taken from the chosen sensor, so SensorSN always belongs to the
                // sensor stored just above.
                this.RTDConfiguration.SensorSN = Sensor.Sn;

                this.DialogResult = DialogResult.OK;
            }
            else 
            {
                Sound.Error();
            }
        }
        #endregion

        void liRTDSensor_Click(object sender, EventArgs e)
        {
            // The picker is disposed on exit, and Sensor and the row text change only when it
            // returns OK.
            using (RTDSensorSelectForm rtd = new RTDSensorSelectForm(_isNotFindElectricalSensorType))
            {
                if (rtd.ShowDialog() == DialogResult.OK)            
                {
                    this.Sensor = rtd.Sensor;
                    this.liRTDSensor.TailText = GetSesnorTailText(this.Sensor);
                }
            }
        }

        private static string GetSesnorTailText(TemperatureSensor Sensor)
        {
            // The constructor and the picker handler both build the row text here, so the text
            // looks the same either way.
            return Core.Module.SensorInfosMgr.GetSensorShowStr(Sensor);
        }
    }
}
