/*
 * Wraps the optional temperature sensor of the external reference channel; the sensor is fixed at
 * construction and may be null.
 */
using SelreFen.Formulae.Temperature;

namespace ALVENEX.Module.Controller
{
    /// <summary>
    /// 外部参考通道的传感器参数
    /// </summary>
    public class ExternalRefTemperatureParams
    {
        /// <summary>
        /// 传感器，null表示无传感器
        /// </summary>
        public TemperatureSensor Sensor { get; private set; }

        /// <summary>
        /// 传感器名称
        /// </summary>
        public string SensorName
        {
            // A null sensor gives an empty name, so this property never returns null.
            get { return Sensor != null ? Sensor.Name : string.Empty; }
        }

        public ExternalRefTemperatureParams(TemperatureSensor sensor)
        {
            Sensor = sensor;
        }
    }
}
