/*
 * Describes a temperature sensor that carries three coefficients, a, b and c. The constructor
 * fixes its type to SensorType.NTC_SH2Sensor and passes the shared fields to
 * TemperatureSensorInfo. protobuf-net serializes the coefficients under tags 1 to 3.
 */
using System;

using ProtoBuf;

using SelreFen.SensorLib.Enums;

namespace SelreFen.SensorLib.Sensors
{
	/// <summary>
	/// SH_2温度传感器
	/// </summary>
	[ProtoContract()]
	public class NTC_SH2Sensor : TemperatureSensorInfo	
	{
		private double _a;
		private double _b;
		private double _c;

		[ProtoMember(1)]
		public double a
		{
			get { return _a; }
			set{ _a = value;}
		}

		[ProtoMember(2)]
		public double b
		{
			get { return _b; }
			set { _b = value;}
		}

		[ProtoMember(3)]
		public double c
		{
			get { return _c; }
			set { _c = value; }
		}

		/// <summary>
		/// protobuf-net uses the parameterless constructor by default when it creates instances
		/// during deserialization.
		/// </summary>
		public NTC_SH2Sensor()
			: base()
		{ }
		
		public NTC_SH2Sensor(Guid id, string name, int electricalUnitId, int temperatureUnitId, 
			double tmin, double tmax, DateTime calibrateDate, int indateDays, string sn, 
			string note, double a, double b,double c)
			: base(id, name, SensorType.NTC_SH2Sensor, electricalUnitId, temperatureUnitId, 
		    tmin,  tmax,  calibrateDate,  indateDays,  sn, note)	
		{
			this.a = a;
			this.b = b;
			this.c = c;
		}
	}
}
