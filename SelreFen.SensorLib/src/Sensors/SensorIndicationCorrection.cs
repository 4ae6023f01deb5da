/*
 * Holds calibration points, each pairing a sensor's indicated value with a reference standard
 * value, under one unit id. GetLinearCalCorrectValue turns these points into a lookup from
 * indication to correction, where correction is indication minus standard. It converts both values
 * into a requested unit first. protobuf-net persists both classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
//
using ProtoBuf;
//
using SelreFen.Application.Core;

namespace SelreFen.SensorLib.Sensors
{
	[ProtoContract()]
	public class SensorIndicationCorrection
	{
		private double _indicationValue;
		private double _standardValue;

		[ProtoMember(1)]
		public double IndicationValue
		{ 
			get { return _indicationValue; } 
			set { _indicationValue = value; } 
		}
		[ProtoMember(2)]
		public double StandardValue
		{ 
			get { return _standardValue; } 
			set { _standardValue = value; }
		}

		public SensorIndicationCorrection()
		{
			// NaN marks an unset point. A single such point makes GetLinearCalCorrectValue return
			// an empty map.
			_standardValue = Double.NaN;
			_indicationValue = Double.NaN;
		}
		public SensorIndicationCorrection(double indication, double standard)
		{
			_indicationValue = indication;
			_standardValue = standard;
		}
	}

	[ProtoContract()]
	public class SensorCalibrateDataInfo
	{
		/// <summary>
		/// 1001 is the default unit id. The parameterless and list-only constructors use it, and so
		/// does the one-argument GetLinearCalCorrectValue, which uses it as its target unit.
		/// </summary>
		private int _sensorCalibrateUnitID = 1001;
		private List<SensorIndicationCorrection> _indicationList = null;

		[ProtoMember(1)]
		public int SensorCalibrateUnitID
		{
			get { return _sensorCalibrateUnitID; }
			set { _sensorCalibrateUnitID = value; }
		}

		[ProtoMember(2)]
		public List<SensorIndicationCorrection> IndicationList
		{
			get { return _indicationList; }
			// Assigning null stores an empty list instead, so the list seen through this property
			// is never null after a set.
			set 
			{
				_indicationList = value; 
				if (_indicationList == null) 
					_indicationList = new List<SensorIndicationCorrection>();
			}
		}

		public SensorCalibrateDataInfo()
			: this(1001)
		{
		}
		public SensorCalibrateDataInfo(int unitID)
		{
			_sensorCalibrateUnitID = unitID;
			if (_indicationList == null)
				_indicationList = new List<SensorIndicationCorrection>();
		}
		public SensorCalibrateDataInfo(List<SensorIndicationCorrection> list)
			: this(1001, list)
		{
		}
		public SensorCalibrateDataInfo(int unitID, List<SensorIndicationCorrection> list)
		{
			_sensorCalibrateUnitID = unitID;
			// Assigned through the property so that a null list is replaced by an empty one.
			IndicationList = list;
			if (_indicationList == null)
				_indicationList = new List<SensorIndicationCorrection>();
		}


		public static Dictionary<double, double> GetLinearCalCorrectValue(SensorCalibrateDataInfo probeCalibrationInfo)
		{
			return GetLinearCalCorrectValue(1001, probeCalibrationInfo);
		}
		/// <summary>
		/// Builds a lookup from indication values to their corrections, with the calibration points converted
		/// into the specified unitID.
		/// </summary>
		/// <param name="unitID">UnitId to which the correction correctes</param>
		public static Dictionary<double, double> GetLinearCalCorrectValue(int unitID, SensorCalibrateDataInfo probeCalibrationInfo)
		{
			Dictionary<double, double> linearCalibration = new Dictionary<double, double>();
			if (probeCalibrationInfo == null || probeCalibrationInfo.IndicationList == null)
				return linearCalibration;

			List<SensorIndicationCorrection> indicationList = probeCalibrationInfo.IndicationList;
			foreach (var Item in indicationList)
			{
				// All or nothing: if any point has a NaN or infinite value, the method returns an
				// empty map, even when the other points are valid.
				if (Double.IsNaN(Item.StandardValue) || Double.IsNaN(Item.IndicationValue) || Double.IsInfinity(Item.StandardValue) || Double.IsInfinity(Item.IndicationValue))//有不正常的数据
					return linearCalibration;
			}
			// When the stored unit already matches the target, values are used as they are,
			// without calling Units.Convert.
			bool equalUnits = (unitID == probeCalibrationInfo.SensorCalibrateUnitID);
			foreach(SensorIndicationCorrection indication in indicationList)
			{
				double indicationValue = equalUnits ? indication.IndicationValue : 
					Application.Core.Units.Convert(indication.IndicationValue, Application.Core.Units.GetUnitById(probeCalibrationInfo.SensorCalibrateUnitID), Application.Core.Units.GetUnitById(unitID));
				double actualValue = equalUnits ? indication.StandardValue : 
					Application.Core.Units.Convert(indication.StandardValue, Application.Core.Units.GetUnitById(probeCalibrationInfo.SensorCalibrateUnitID), Application.Core.Units.GetUnitById(unitID));
				// For duplicate indications, the first point wins. For example, points (10, 9.8)
				// and (10, 9.9) give {10: about 0.2}. With equal units, (25.3, 25.0) maps 25.3 to
				// about 0.3.
				if (indication != null && !linearCalibration.ContainsKey(indicationValue))
				{
					linearCalibration.Add(indicationValue, indicationValue - actualValue);
				}
			}
			return linearCalibration;
		}
	}
}
