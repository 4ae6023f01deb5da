/*
 * Describes a thermocouple sensor derived from a named base thermocouple. Its correction is the
 * cubic A·x³ + B·x² + C·x + D. Update fills the coefficients in one of two ways, chosen by
 * ParamType. With value pairs, it least-squares fits a polynomial whose degree comes from
 * OffsetOrOrder. Otherwise, the constant term is OffsetOrOrder, used as a plain offset. The
 * parameter constructors call Update after every input is set. The parameterless constructor does
 * not, so a deserialized instance keeps the A–D values stored under tags 5–8.
 */
using System;
using System.Collections.Generic;
using SelreFen.SensorLib.Enums;
using SelreFen.Formulae;
using SelreFen.Formulae.MathMethod;
using SelreFen.CRC;
using ProtoBufEx = ProtoBuf;

namespace SelreFen.SensorLib.Sensors
{
    [ProtoBufEx::ProtoContract]
    public class CustomTCSensor : TemperatureSensorInfo
    {
        private string _baseTCName;
        private Dictionary<double, double> _sensorParameter = new Dictionary<double, double>();
        private byte parmType;
        private double offsetOrOrder;
		private double a;
		private double b;
		private double c;
		private double d;

        public CustomTCSensor()
        {

        }

        public CustomTCSensor(Guid id, string name, SensorType type, int electiricalUnitId, int temperatrueUnitId, double tmin, double tmax,
                          DateTime calibrateDate, int inDateDays,string sn,string note, byte paramType, string tc, Dictionary<double, double> sensorParam, double offsetOrOrder)
            : base(id, name, type, electiricalUnitId, temperatrueUnitId, tmin, tmax,calibrateDate,inDateDays,sn,note)
        {
            // Update reads ParamType, OffsetOrOrder and SensorParameter, so all three must be
            // assigned before it is called.
            this.ParamType = paramType;
            this.OffsetOrOrder = offsetOrOrder;
            this.BaseTCName = tc;
            this.SensorParameter = sensorParam;
            this.Update();
        }

        public CustomTCSensor(Guid id, string name, SensorType type, int electiricalUnitId, int temperatrueUnitId, double tmin, double tmax,
                          DateTime calibrateDate, int inDateDays, string sn, string note, byte paraType, string tc, Dictionary<double, double> sensorParam, 
                          double offsetOrOrder, bool isReadOnly)
            :this(id, name, type, electiricalUnitId,temperatrueUnitId,tmin, tmax,
                          calibrateDate, inDateDays, sn, note,paraType, tc, sensorParam, offsetOrOrder)
        {
            // Set after the chained constructor has already run Update. The flag plays no part in
            // the coefficients.
            IsReadOnly = isReadOnly;
        }

        [ProtoBufEx::ProtoMember(1)]
        public string BaseTCName
        {
            get
            {
                return _baseTCName;
            }

            set
            {
                _baseTCName = value;
            }
        }

        [ProtoBufEx::ProtoMember(2)]
        public Dictionary<double, double> SensorParameter
        {
            get
            {
                return _sensorParameter;
            }

            set
            {
                _sensorParameter = value;
            }
        }

        [ProtoBufEx::ProtoMember(3)]
        public byte ParamType
        {
            get
            {
                return parmType;
            }

            set
            {
                parmType = value;
            }
        }

        /// <summary>
        /// Holds the polynomial degree in pair mode and the constant offset in the other mode.
        /// </summary>
        [ProtoBufEx::ProtoMember(4)]
        public double OffsetOrOrder
        {
            get
            {
                return offsetOrOrder;
            }

            set
            {
                offsetOrOrder = value;
            }
        }

		[ProtoBufEx::ProtoMember(5)]
		public double A
        {
            get
            {
                return a;
            }

            set
            {
                a = value;
            }
        }

		[ProtoBufEx::ProtoMember(6)]
		public double B
		{
			get
			{
				return b;
			}

			set
			{
				b = value;
			}
		}

		[ProtoBufEx::ProtoMember(7)]
		public double C
		{
			get
			{
				return c;
			}

			set
			{
				c = value;
			}
		}

		[ProtoBufEx::ProtoMember(8)]
		public double D
		{
			get
			{
				return d;
			}

			set
			{
				d = value;
			}
		}

        /// <summary>
        /// Recomputes A–D from the current parameters. Call it again after changing ParamType,
        /// OffsetOrOrder or SensorParameter. A null SensorParameter throws in pair mode.
        /// </summary>
        public void Update()
        {            
            if (ParamType == (byte)CustomTCSensorParamType.TemperatureEmfPair)
            {
                // Each pair (k, v) becomes (v, k − v), so the fit maps the stored value to its
                // difference from the key. For example, (100.5, 100.0) becomes (100.0, 0.5). Two
                // pairs with the same value throw ArgumentException from Add.
                Dictionary<double, double> sensorParamReverse = new Dictionary<double, double>();
                foreach (var item in SensorParameter)
                {
                    sensorParamReverse.Add(item.Value, item.Key - item.Value);
                }

				// Row index shared by whichever branch runs, one row per transformed pair.
				int i = 0;
				double[,] leftMatrix ;
				double[] rightMatrix;
				double[] Result;
				// The cast truncates, so 1.9 selects case 1. Any value other than 1 or 2,
				// including 0 and negatives, falls to the cubic fit.
				switch ((int)this.offsetOrOrder)
				{
					case 1:
						A = 0;
						B = 0;
						// The system has one row per pair, and at least one per coefficient.
						leftMatrix = new double[Math.Max(2, sensorParamReverse.Count), 2];
						rightMatrix = new double[Math.Max(2, sensorParamReverse.Count)];
						Result = new Double[2];
						foreach (var item in sensorParamReverse)
						{
							leftMatrix[i, 0] = item.Key;
							leftMatrix[i, 1] = 1;
							rightMatrix[i] = item.Value;
							i++;
						}
						// If the solver reports failure, C and D keep their earlier values while A
						// and B are already zero.
						if (Matrix.ResolveOverdeterminedEquations(leftMatrix, rightMatrix, ref Result))
						{
							C = Result[0];
							D = Result[1];
						}
						break;
					case 2:
						A = 0;
						leftMatrix = new double[Math.Max(3, sensorParamReverse.Count), 3];
						rightMatrix = new double[Math.Max(3, sensorParamReverse.Count)];
						Result = new Double[3];
						foreach (var item in sensorParamReverse)
						{
							// Columns run from the highest power down. Result[0] therefore goes to
							// B, keeping B on the square term as in the cubic branch.
							leftMatrix[i, 0] = Math.Pow(item.Key, 2);
							leftMatrix[i, 1] = item.Key;
							leftMatrix[i, 2] = 1;
							rightMatrix[i] = item.Value;
							i++;
						}
						if (Matrix.ResolveOverdeterminedEquations(leftMatrix, rightMatrix, ref Result))
						{
							B = Result[0];
							C = Result[1];
							D = Result[2];
						}
						break;
					default:
						// A full cubic fit needs at least four rows. A failed solve leaves all
						// four coefficients unchanged.
						leftMatrix = new double[Math.Max(4, sensorParamReverse.Count), 4];
						rightMatrix = new double[Math.Max(4, sensorParamReverse.Count)];
						Result = new Double[4];
						foreach (var item in sensorParamReverse)
						{
							leftMatrix[i, 0] = Math.Pow(item.Key, 3);
							leftMatrix[i, 1] = Math.Pow(item.Key, 2);
							leftMatrix[i, 2] = item.Key;
							leftMatrix[i, 3] = 1;
							rightMatrix[i] = item.Value;
							i++;
						}
						if (Matrix.ResolveOverdeterminedEquations(leftMatrix, rightMatrix, ref Result))
						{
							A = Result[0];
							B = Result[1];
							C = Result[2];
							D = Result[3];
						}
						break;
				}
            }
            else
            {
                // Outside pair mode the polynomial collapses to the constant D = OffsetOrOrder.
                A = 0;
                B = 0;
                C = 0;
                D = offsetOrOrder;
            }
        }
    }
}
