/*
 * Edits the sensor, serial number and wire count for two RTD channels. The constructor copies the
 * two given parameter objects into new ones, and the user's picks are kept in separate fields. OK
 * writes those picks into the copies, so the caller's objects are never changed. One wire count
 * applies to both channels. The form returns OK only when both channels have a sensor, and the
 * caller then reads RTDConfiguration1 and RTDConfiguration2.
 */
using ALVENEX.Core;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Components;
using System;
using System.Windows.Forms;
using SelreFen.Formulae.Temperature;
using ALVENEX.Core.Module;
using ALVENEX.Module.Electric.Enums;

namespace ALVENEX.UI.Base.Main.ChannelChange
{
    public partial class RTDAttachSetupForm : ucForm
    {
        private RTDParams _rConfiguragion1 = null;

        private RTDParams _rConfiguragion2 = null;

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        public RTDParams RTDConfiguration1
        {
            get { return _rConfiguragion1; }
            private set { _rConfiguragion1 = value; }
        }

        public RTDParams RTDConfiguration2
        {
            get { return _rConfiguragion2; }
            private set { _rConfiguragion2 = value; }
        }

        TemperatureSensor sensor1 = null;
        public TemperatureSensor Sensor1
        {
            get { return sensor1; }
            private set { sensor1 = value; }
        }

        TemperatureSensor sensor2 = null;

        string sn1 = string.Empty;
        string sn2 = string.Empty;
        public TemperatureSensor Sensor2
        {
            get { return sensor2; }
            private set { sensor2 = value; }
        }

        /// <summary>
        /// A single wire count is shared by both channels. OnOk_Click writes it into each
        /// configuration it updates.
        /// </summary>
        Wires wire = Wires.Two;

        /// <summary>
        /// Init constructor
        /// </summary>
        public RTDAttachSetupForm(RTDParams rConfiguration1, RTDParams rConfiguration2)
        {
            InitializeComponent();

            // New objects are built so the caller's parameter objects stay untouched whatever
            // happens in the dialog.
            RTDConfiguration1 = new RTDParams(rConfiguration1.IsCHAGroup, rConfiguration1.Wire);
            RTDConfiguration1.Sensor = rConfiguration1.Sensor;
            RTDConfiguration1.SensorSN = rConfiguration1.SensorSN;

            RTDConfiguration2 = new RTDParams(rConfiguration2.IsCHAGroup, rConfiguration2.Wire);
            RTDConfiguration2.Sensor = rConfiguration2.Sensor;
            RTDConfiguration2.SensorSN = rConfiguration2.SensorSN;

            Sensor1 = RTDConfiguration1.Sensor;
            Sensor2 = RTDConfiguration2.Sensor;
            sn1 = RTDConfiguration1.SensorSN;
            sn2 = RTDConfiguration2.SensorSN;

            liRTDSensor1.TailText = GetSesnorTailText(Sensor1);
            liRTDSensor2.TailText = GetSesnorTailText(Sensor2);
            // The initial wire count is taken from channel 1 only.
            wire = RTDConfiguration1.Wire;

            liRTDSensor1.HeadImage = ImagesManager.Ch_CH1;
            liRTDSensor2.HeadImage = ImagesManager.Ch_CH2;
            // Maps the wire count to the option index. Integer values 2, 3 and 4 become indexes 0,
            // 1 and 2, matching the option texts "2", "3" and "4".
            liWires.SelectedIndex = (int)(wire) - 2;

            SuspendLayout();

            // Keeps the bottom button from closing the form, so OnOk_Click decides whether the
            // dialog ends.
            toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;

            toolBar.BottomButton.Tapped += new EventHandler(OnOk_Click);

            ResumeLayout(false);
        }


        /// <summary>
        /// Each channel that has a sensor is written into its copy, even if the other channel has
        /// none. The dialog closes with OK only when both channels have a sensor; otherwise the
        /// error sound plays and the form stays open.
        /// </summary>
        private void OnOk_Click(object sender, EventArgs e)
        {
            if (Sensor1 != null)
            {
                RTDConfiguration1.Sensor = Sensor1;
                RTDConfiguration1.Wire = wire;
                RTDConfiguration1.SensorSN = sn1;
            }
            if (Sensor2 != null)
            {
                RTDConfiguration2.Sensor = Sensor2;
                RTDConfiguration2.Wire = wire;
                RTDConfiguration2.SensorSN = sn2;
            }

            if (Sensor1 != null && Sensor2 != null)
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                Sound.Error();
            }
        }

        private void lstWires_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Inverse of the constructor mapping: index 1 gives the Wires value whose integer is
            // 3.
            wire = (Wires)(liWires.SelectedIndex + 2);
        }

        /// <summary>
        /// The picks are kept only when the selection form returns OK, so cancelling leaves the
        /// current sensor and serial number as they were.
        /// </summary>
        private void liRTDSensor1_Click(object sender, EventArgs e)
        {
            using (RTDSensorSelectForm cf = new RTDSensorSelectForm(false))
            {
                if (cf.ShowDialog() == DialogResult.OK)
                {
                    Sensor1 = cf.Sensor;
                    sn1 = cf.SN;
                    liRTDSensor1.TailText = GetSesnorTailText(Sensor1);
                }
            }
        }

        private void liRTDSensor2_Click(object sender, EventArgs e)
        {
            using (RTDSensorSelectForm cf = new RTDSensorSelectForm(true))
            {
                if (cf.ShowDialog() == DialogResult.OK)
                {
                    Sensor2 = cf.Sensor;
                    sn2 = cf.SN;
                    liRTDSensor2.TailText = GetSesnorTailText(Sensor2);
                }
            }
        }

        /// <summary>
        /// One selection is applied to both channels, giving them the same sensor and serial
        /// number.
        /// </summary>
        private void btnAttach_Click(object sender, EventArgs e)
        {
            using (RTDSensorSelectForm cf = new RTDSensorSelectForm(false))
            {
                if (cf.ShowDialog() == DialogResult.OK)
                {
                    Sensor1 = cf.Sensor;
                    Sensor2 = cf.Sensor;
                    sn1 = cf.SN;
                    sn2 = cf.SN;
                    liRTDSensor1.TailText = GetSesnorTailText(Sensor1);
                    liRTDSensor2.TailText = GetSesnorTailText(Sensor2);
                }
            }
        }

        private static string GetSesnorTailText(TemperatureSensor Sensor)
        {
            return ALVENEX.Core.Module.SensorInfosMgr.GetSensorShowStr(Sensor);
        }
    }
}
