/*
 * Holds the thermocouple parameters of an electric channel: the selected TemperatureSensor on top
 * of what the base parameters hold. The sensor's name is copied into a profile-keyed property only
 * when Save runs, so that property reflects the sensor at the last save. Equality requires both
 * the same sensor and equal base parameters.
 */
using System;
using SelreFen.IO.Profile;
using SelreFen.Formulae;
using SelreFen.Formulae.Temperature;
using ALVENEX.Module.Electric.Enums;
namespace ALVENEX.Module.Electric.Parameters
{
    /// <summary>
    /// 热电偶参数
    /// </summary>
    [iProfileContract]
    public class TemperatureParams : ElectricChannelParams
    {
        private TemperatureSensor sensor = null;
        /// <summary>
        /// 获取或者设置热电偶
        /// </summary>
        public virtual TemperatureSensor Sensor
        {
            get { return sensor; }
            set
            {
                // Null is ignored, so a sensor cannot be cleared through this setter once it is
                // set.
                if (sensor != value  && value != null)
                {
                    sensor = value;
                }
            }
        }

        /// <summary>
        /// 热电偶名字
        /// </summary>
        protected string tSensorName
        {
            // Empty when no sensor is set; ToString and Save both depend on this.
            get { return Sensor != null ? Sensor.Name : string.Empty; }
        }

        /// <summary>
        /// 热电偶名字
        /// </summary>
        public virtual string SensorName
        {
            get { return tSensorName; }
        }
        /// <summary>
        /// Backing value for the profile key SensorName; within this class, only Save writes it.
        /// </summary>
        string sensorNameInProfile = string.Empty;
        /// <summary>
        /// 热电偶名字
        /// </summary>
        [iProfileKey(Key = "SensorName")]
        protected string SensorNameInProfile
        {
            get { return sensorNameInProfile; }
            private set { sensorNameInProfile = value; }
        }




        #region Constructors
        /// <summary>
        /// 新建一个热电偶参数
        /// </summary>
        /// <param name="isChAGroup">自建选择其参数是为A组还是为B组</param>
        public TemperatureParams(ChannelGroup isChAGroup,Wires wire)
            : base(isChAGroup,wire)
        {
        }

        /// <summary>
        /// 新建一个热电偶参数
        /// </summary>
        /// <param name="isChAGroup">选择热电偶位于A组还是B组</param>
        /// <param name="sensor"> 热电偶信息</param>
        public TemperatureParams(ChannelGroup isChAGroup,Wires wire, TemperatureSensor sensor)
            : base(isChAGroup,wire)
        {
            // Goes through the Sensor setter, so a null sensor leaves the field null.
            Sensor = sensor;
        }
        /// <summary>
        /// Passes no wire to the base, unlike the public constructors.
        /// </summary>
        protected TemperatureParams(ChannelGroup isChAGroup)
            : base(isChAGroup)
        {
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// save
        /// </summary>
        /// <returns></returns>
        public override bool Save()
        {
            // Copies the current name first so it is up to date when base.Save runs; with no
            // sensor, an empty name is copied.
            SensorNameInProfile = tSensorName;
            return base.Save();
        }
        #endregion

        #region Override methods
        /// <summary>
        /// 显示温度信息列表中该条温度的名称描述
        /// </summary>
        /// <returns>如果存在温度，将返回传感器名称；如果不存在，将返回空字符串</returns>
        public override string ToString()
        {
            if (Sensor != null)
                return string.Format("{0}", SensorName);
            else
                return string.Empty;
        }
        /// <summary>
        /// 获取哈希码
        /// </summary>
        /// <returns>哈希码</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// 比较两个热电偶参数
        /// </summary>
        /// <param name="obj">参与比较的热电偶参数</param>
        /// <returns>如果相同，将返回true，否则返回false</returns>
        public override bool Equals(object obj)
        {
            TemperatureParams param = obj as TemperatureParams;
            // Sensors are compared with == before the base comparison runs; an argument that is
            // not a TemperatureParams gives false.
            if (param != null && this.Sensor == param.Sensor)
                return base.Equals(obj);
            else
                return false;
        }
        #endregion

        /// <summary>
        /// 电气通道
        /// </summary>
        public virtual ElectricalChannel ElecChannel
        {
            // Returns null here, so the channel's SV limit check skips its range test for plain
            // TemperatureParams.
            get { return null; }
        }

    }

}
