/*
 * Adds two rows to the parent settings form for an RTD channel: sensor type and wire count. Both
 * edit the RTDParams passed in directly, and CHParams exposes that same object. The rows sit at
 * the component's Left and Top, with the wires row directly under the sensor row. Each change
 * invalidates the parent and its children so they redraw. Dispose detaches and disposes the rows
 * before the base cleanup.
 */
using System;
using System.Drawing;

using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.UI.Base.Main.ChannelChange;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Base.Main.ElectricChannels
{
    /// <summary>
    /// RTD参数设置组件: sensor and wires of one RTD channel, as stacked 530 x 55 rows.
    /// </summary>
    internal class RTDParamSettingComponent : ParamSettingComponent
    {
        /// <summary>
        /// This is the caller's object, changed in place; no copy is made.
        /// </summary>
        private RTDParams RTDParam { get; set; }
        public override ElectricChannelParams CHParams { get { return RTDParam; } }

        private ucListItem liSensor = null;
        private ucListOptionsItem liWires = null;

        public RTDParamSettingComponent(ElectricChannelSettingForm parent, int left, int top, RTDParams chParams)
            : base(parent, left, top)
        {
            RTDParam = chParams;
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            liSensor = new ucListItem();
            liSensor.LocalizableHeadTextKeyword = "ATC_Sensor_SensorType";
            liSensor.Location = new Point(Left, Top);
            liSensor.Name = "liSensor";
            liSensor.Size = new Size(530, 55);
            liSensor.Tapped += new EventHandler(liSensor_Click);
            liSensor.Parent = Parent;

            liWires = new ucListOptionsItem();
            liWires.LocalizableHeadTextKeyword = "ATC_Sensor_Wires";
            liWires.Location = new Point(Left, liSensor.Bottom);
            liWires.Name = "liWires";
            liWires.Size = new Size(530, 55);
            // Index 0, 1 and 2 stand for 2, 3 and 4 wires.
            liWires.OptionsTexts = new string[] { "2", "3", "4" };
            liWires.OptionCount = 3;
            liWires.Parent = Parent;

            liSensor.TailText = RTDParam.SensorName;
            // Wires start at 2, so the option index is the wire count minus 2.
            liWires.SelectedIndex = (int)RTDParam.Wire - 2;
            // The handler is attached after the initial SelectedIndex is set, so loading the
            // current value does not run it.
            liWires.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liWires_OnOptionsSelectedChanged);
        }

        private void liWires_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // This is the reverse of the mapping used at load. Example: index 2 gives (Wires)4.
            RTDParam.Wire = (Wires)(liWires.SelectedIndex + 2);
            // The form's channel row shows the wires and sensor of these parameters.
            Parent.Invalidate(true);
        }

        private void liSensor_Click(object sender, EventArgs e)
        {
            using (RTDSensorSelectForm dialog = new RTDSensorSelectForm(false))
            {
                // When the user presses OK without choosing a sensor, the parameters and the row
                // stay as they were.
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && dialog.Sensor != null)
                {
                    RTDParam.Sensor = dialog.Sensor;
                    liSensor.TailText = RTDParam.SensorName;
                    Parent.Invalidate(true);
                }
            }
        }

        public override void Dispose()
        {
            if (liSensor != null)
            {
                // Clearing Parent first removes the row from the parent's controls before it is
                // disposed.
                liSensor.Parent = null;
                liSensor.Dispose();
                liSensor = null;
            }

            if (liWires != null)
            {
                liWires.Parent = null;
                liWires.Dispose();
                liWires = null;
            }

            base.Dispose();
        }
    }
}
