/*
 * Models a temperature controller instrument on top of TInstrument, adding a contact count, two
 * contact setpoints each with lower and upper bounds, and a scale interval. The public constructor
 * passes the output range to the base as both input and output, with a linear standard transfer
 * function between them. Both constructors then copy the contact fields and, when ErrorInfo
 * exists, fill its tolerances from GetAllTErrorTolerances. ConverToDIInstrument and the internal
 * constructor convert to and from DIInstrumentTemperatureController, the serialized DIInstrument
 * form. Edit copies fields from another controller, and IsSupportContactAndIndicationTest depends
 * on the contact count.
 */
namespace ALVENEX.Documenting.Instruments
{
	using System;

	using SelreFen.Application.Core;
	using SelreFen.Formulae;

	using ALVENEX.Documenting.TxFunctions;
	using ALVENEX.Documenting.Errors;
	using ALVENEX.Documenting.Serialization.DIInstruments;
	using ALVENEX.Documenting.Types;

	/// <summary>
	/// 温控器类
	/// </summary>
	[Serializable]
	public class TemperatureControllerInstrument : TInstrument
	{
		/// <summary>
		/// 准确度等级
		/// </summary>
		public static readonly double[] AccuracyArray =  {
			1,
			1.5,
			2,
            2.5,
            4
		};

		/// <summary>
		/// Defaults to 1.0 until a constructor or Edit assigns it.
		/// </summary>
		private double _scaleInterval = 1.0;

		/// <summary>
		/// outputInfo is used as both input and output range, so the linear transfer function maps
		/// between two identical ranges.
		/// </summary>
		public TemperatureControllerInstrument(
			InstrumentCategory category,
			string name,
			string sn,
			string location,
			string owner,
			string note,
			CreationFlag creationFlag,
			TRange outputInfo,
			string accuracy,
			TErrorDataInfo errorDataInfo,
			DateTime createTime,
			DateTime updateTime,
			int contactCount,
			double firstContact,
			double firstContactLower,
			double firstContactUpper,
			double secondContact,
			double secondContactLower,
			double secondContactUpper,
			double scaleInterval,
			double resolution)
				: base(category, name, sn, location, owner, note, creationFlag, outputInfo, outputInfo,
					new TStandardXferFunction(XferFunType.Linear, outputInfo, outputInfo), accuracy, errorDataInfo,
					createTime, updateTime, resolution)
		{
			this.ContactCount = contactCount;
			this.FirstContact = firstContact;
			this.FirstContactLower = firstContactLower;
			this.FirstContactUpper = firstContactUpper;
			this.SecondContact = secondContact;
			this.SecondContactLower = secondContactLower;
			this.SecondContactUpper = secondContactUpper;
			this.ScaleInterval = scaleInterval;
			// Tolerances are derived from ErrorInfo.MaxTolerance, which exists only after base
			// construction; this step is skipped when ErrorInfo is null.
			if (this.ErrorInfo != null)
				this.ErrorInfo.ErrorDataInfo.ErrorTolerances = GetAllTErrorTolerances(this.ErrorInfo.MaxTolerance);
		}

		/// <summary>
		/// Rebuilds from the stored form. Tolerances are recomputed rather than read, so they
		/// follow whatever MaxTolerance the base restored.
		/// </summary>
		internal TemperatureControllerInstrument(DIInstrumentTemperatureController diInstrument)
			: base(diInstrument)
		{
			this.ContactCount = diInstrument.ContactCount;
			this.FirstContact = diInstrument.FirstContact;
			this.SecondContact = diInstrument.SecondContact;
			this.ScaleInterval = diInstrument.ScaleInterval;
			this.FirstContactLower = diInstrument.FirstContactLower;
			this.FirstContactUpper = diInstrument.FirstContactUpper;
			this.SecondContactLower = diInstrument.SecondContactLower;
			this.SecondContactUpper = diInstrument.SecondContactUpper;

			if (this.ErrorInfo != null)
				this.ErrorInfo.ErrorDataInfo.ErrorTolerances = GetAllTErrorTolerances(this.ErrorInfo.MaxTolerance);
		}

		public double ScaleInterval
		{
			get { return _scaleInterval; }
			set { _scaleInterval = value; }
		}

		private int _contactCount = 0;

		public int ContactCount
		{
			get { return _contactCount; }
			set { _contactCount = value; }
		}

		private double _firstContact;

		public double FirstContact
		{
			get { return (_firstContact); }
			set
			{
				_firstContact = value;
			}
		}

		private double _secondContact;

		public double SecondContact
		{
			get { return (_secondContact); }
			set
			{
				_secondContact = value;
			}
		}

		private double _firstContactLower;

		public double FirstContactLower
		{
			get { return (_firstContactLower); }
			set
			{
				_firstContactLower = value;
			}
		}

		private double _firstContactUpper;

		public double FirstContactUpper
		{
			get { return (_firstContactUpper); }
			set
			{
				_firstContactUpper = value;
			}
		}

		private double _secondContactLower;

		public double SecondContactLower
		{
			get { return (_secondContactLower); }
			set
			{
				_secondContactLower = value;
			}
		}

		private double _secondContactUpper;

		public double SecondContactUpper
		{
			get { return (_secondContactUpper); }
			set
			{
				_secondContactUpper = value;
			}
		}

		protected override DIInstrument ConverToDIInstrument()
		{
			return new DIInstrumentTemperatureController(this);
		}

		/// <summary>
		/// Copies only when the source is also a temperature controller; otherwise nothing changes,
		/// not even the base fields.
		/// </summary>
		public override void Edit(TInstrument srcInstrument)
		{
			TemperatureControllerInstrument ti = srcInstrument as TemperatureControllerInstrument;

			if (ti != null)
			{
				base.Edit(srcInstrument);
				this.ContactCount = ti.ContactCount;
				this.FirstContact = ti.FirstContact;
				this.SecondContact = ti.SecondContact;
				this.ScaleInterval = ti.ScaleInterval;
				this.FirstContactLower = ti.FirstContactLower;
				this.FirstContactUpper = ti.FirstContactUpper;
				this.SecondContactLower = ti.SecondContactLower;
				this.SecondContactUpper = ti.SecondContactUpper;
			}
		}


		/// <summary>
		/// Each tolerance is a multiple of maxTolerance. With maxTolerance 2, indication,
		/// hysteresis and setpoint get 2, repeatability and deadband repeatability get 1, and the
		/// deadband window runs from -1 to 1.
		/// </summary>
		public override TErrorTolerances GetAllTErrorTolerances(TValue maxTolerance)
		{
			return new TErrorTolerances()
			{
				MaxIndicationTolerance = maxTolerance,
				HysteresisTolerance = maxTolerance,
				RepeatabilityTolerance = 0.5 * maxTolerance,
				SetpointTolerance = maxTolerance,
				DeadbandToleranceLow = -0.5 * maxTolerance,
				DeadbandToleranceHigh = 0.5 * maxTolerance,
				DeadbandRepeatabilityTolerance = 0.5 * maxTolerance,
			};
		}

		/// <summary>
		/// The test applies only when at least one contact is configured; a count of zero or below
		/// returns false.
		/// </summary>
		public override Boolean IsSupportContactAndIndicationTest()
		{
			if (this.ContactCount > 0)
				return true;
			return false;
		}

	}
}
