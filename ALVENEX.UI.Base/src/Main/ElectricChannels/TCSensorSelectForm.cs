/*
 * Dialog listing temperature sensors in a radio-style grid. Custom TC and custom RTD sensors from
 * the sensor database come first, followed by the built-in TCs. Picking an item stores the chosen
 * sensor in Sensor and closes the dialog with OK.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using System.Drawing;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using SelreFen.Formulae.Temperature.TCS;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Module.Electric;
using SelreFen.Formulae.Temperature;
using SelreFen.SensorLib;
using SelreFen.SensorLib.Enums;

namespace ALVENEX.UI.Base.Main.ElectricChannels
{
    public partial class TCSensorSelectForm : ucForm
    {
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        private TemperatureSensor _sensor = null;
        public TemperatureSensor Sensor
        {
            get { return _sensor; }
            private set { _sensor = value; }
        }
        /// <summary>
        /// Bound objects for the grid, in the same order as the names passed to Initialize; the two
        /// lists must stay parallel by index.
        /// </summary>
        private List<object> sensors = new List<object>();
        ucGridView grid = new ucGridView();

        public TCSensorSelectForm(bool isTemperatureConvertible)
        {
            InitializeComponent();
            SuspendLayout();

            // Restricts the database query to the two custom sensor types listed below instead of
            // all sensors.
            SearchCondition condition = new SearchCondition() { SearchAll = false };
            condition.Types = new List<SensorType>()
            {
                SensorType.CustomTCSensor,
                SensorType.Custom_RTD
            };

            List<TemperatureSensorInfo> sensorInfos = SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensorInfo(condition);

            List<string> sensorNames = new List<string>();

            this.sensors.AddRange(sensorInfos.ConvertAll(x => (object)x));
            sensorNames.AddRange(sensorInfos.ConvertAll(x => x.Name));

            foreach (TC sensor in TC.InnerTCs)
            {
                // With isTemperatureConvertible false every built-in TC is listed; with true only
                // those whose IsTemperatureConvertible is set are listed.
                if (!isTemperatureConvertible || sensor.IsTemperatureConvertible)
                {
                    sensors.Add(sensor);
                    sensorNames.Add(sensor.Name);
                }
            }

            grid.Location = new System.Drawing.Point(0, 55);
            grid.Parent = this;
            grid.Size = new System.Drawing.Size(540, 420);
            grid.OnSingleSelectedChanged += new OnSingleSelectedChangedHandler(grid_OnSingleSelectedChanged);
            grid.Style = GVStyle.Radio;
            grid.MarginLeft = 5;
            grid.MarginTop = 5;
            grid.MarginBottom = 5;
            grid.MarginRight = 5;
            // Three columns 170 wide plus 5 margins on each side take 520 of the grid's 540-pixel
            // width.
            grid.Columns = 3;
            grid.ItemHeight = 55;
            grid.ItemWidth = 170;
            grid.Font = new Font("Lucida Sans Unicode", 18, FontStyle.Bold);
            grid.Initialize(sensorNames, sensors,
                -1);
            ResumeLayout(false);
        }
        /// <summary>
        /// Lists every built-in TC, without the convertibility filter.
        /// </summary>
        public TCSensorSelectForm()
            : this(false)
        {
        }

        /// <summary>
        /// Reads the bound object from the item's BindingContext; for a type matching neither
        /// branch, Sensor is unchanged and the dialog stays open.
        /// </summary>
        void grid_OnSingleSelectedChanged(ucGridView sender, GVItem selItem, GVItem prevItem)
        {
            if (selItem.BindingContext is TemperatureSensor)
            {
                Sensor = (selItem.BindingContext as TemperatureSensor);
                DialogResult = DialogResult.OK;
            }
            else if (selItem.BindingContext is TemperatureSensorInfo)
            {
               // The listed info object is not used directly: the record is read again by its Id
               // and passed to SensorInfosMgr.GetSensor to obtain the sensor assigned to Sensor.
               TemperatureSensorInfo info = 
                   SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensor( 
                                        (selItem.BindingContext as TemperatureSensorInfo).Id);

               Sensor = ALVENEX.Core.Module.SensorInfosMgr.GetSensor(info);

               DialogResult = DialogResult.OK;
            }
        }
    }
}
